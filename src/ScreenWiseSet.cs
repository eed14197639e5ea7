using UnityEngine;

public class ScreenWiseSet : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Half-width equals size × aspect, so it stays 75. For example, 1080x1920 gives 75 /
        // 0.5625 ≈ 133.3.
        transform.GetComponent<Camera>().orthographicSize = 75f / ((float)Screen.width / Screen.height);
    }
}
