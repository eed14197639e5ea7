/*
 * Gives a clickable collider press feedback: it grows by Scale while the mouse is held, returns to
 * its starting size on release, and fires invoke only on a click released over it.
 */
using UnityEngine;
using UnityEngine.Events;
public class ButtonXX : MonoBehaviour
{
    public UnityEvent invoke;
    Transform _tran;
    public Vector3 Scale;
    Vector3 defaultScale;
    void Start()
    {
        defaultScale = transform.localScale;
        _tran = transform;
    }
    private void OnMouseDown()
    {
        _tran.localScale += Scale;
    }

    private void OnMouseUp()
    {
        _tran.localScale = defaultScale;
    }

    private void OnMouseUpAsButton()
    {
        transform.localScale = defaultScale;
        invoke.Invoke();
    }
}
