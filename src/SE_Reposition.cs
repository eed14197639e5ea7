using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SE_Reposition : MonoBehaviour
{
    public Camera cam;
    // Start is called before the first frame update
    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        // Viewport (1,0) is the bottom-right corner. Waiting first lets any camera size set in
        // Start apply.
        Vector3 pos = cam.ViewportToWorldPoint(new Vector3(1, 0, 0));
        pos.z = transform.localPosition.z;
        transform.position = pos;
    }
}
