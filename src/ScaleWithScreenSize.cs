/*
 * Scales x and y by 1.335 times the aspect ratio; at 1080x1920 that is about 0.75.
 */
using UnityEngine;

public class ScaleWithScreenSize : MonoBehaviour
{
    void Start()
    {
        float scalingFactor = ((float)Screen.width / Screen.height)
            + (((float)Screen.width / Screen.height) * 0.335f);
        transform.localScale = new Vector3(scalingFactor, scalingFactor, 1f);
    }
}
