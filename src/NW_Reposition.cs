using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NW_Reposition : MonoBehaviour
{
    public Camera cam;
    // Start is called before the first frame update
    IEnumerator Start()
    {
        // Waits for the end of the first frame so that any camera size set in another Start has
        // already been applied.
        yield return new WaitForEndOfFrame();
        Vector3 pos = cam.ViewportToWorldPoint(new Vector3(0, 1, 0));
        pos.z = transform.localPosition.z;
        transform.position = pos;
    }
}
