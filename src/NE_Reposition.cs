/*
 * Moves this object to the camera's top-right viewport corner on Awake, keeping its own z.
 */
using UnityEngine;

public class NE_Reposition : MonoBehaviour
{
    public Camera cam;
    void Awake()
    {
        Vector3 pos = cam.ViewportToWorldPoint(new Vector3(1, 1, 0));
        pos.z = transform.position.z;
        transform.position = pos;
    }
}
