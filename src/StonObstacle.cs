/*
 * Animates one stone hazard: on each activation it restarts at StartPos, travels to EndPos over 10
 * seconds while spinning, and switches itself off after 12 seconds so the manager can reuse it.
 */
using DG.Tweening;
using UnityEngine;

public class StonObstacle : MonoBehaviour
{
    public Transform StartPos;
    public Transform EndPos;
    public Transform Stone;
    public Transform StoneParent;
    public bool isLeft;

    public GameObject Trail;
   
    private void OnEnable()
    {
        Trail.SetActive(false);
        StoneParent.position = StartPos.position;
        Trail.SetActive(true);
        StoneParent.DOMove(EndPos.position, 10f);
        CallbackDelay.Instance.CallAndDelay(12f, () =>
         {
             this.gameObject.SetActive(false);
         });
    }
    void Update()
    {
        if (isLeft)
        {
            // Spins 250 degrees per second; isLeft picks the direction.
            Stone.eulerAngles -= new Vector3(0, 0, 250*Time.deltaTime);
        }
        else
        {
            Stone.eulerAngles += new Vector3(0, 0, 250 * Time.deltaTime);
        }
    }
}
