using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SW_Reposition : MonoBehaviour
{
    public Camera cam;
    // Start is called before the first frame update
    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        // Viewport (0,0) is the bottom-left corner. Waiting first lets any camera size set in
        // Start apply.
        Vector3 pos = cam.ViewportToWorldPoint(new Vector3(0, 0, 0));
        pos.z = transform.localPosition.z;
        transform.position = pos;
    }
}
