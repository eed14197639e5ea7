/*
 * Sends the player's trigger contacts to GameManagerScript by tag prefix: obstacles end the game,
 * powers pass their index, and coins add one.
 */
using UnityEngine;
using UnityEngine.Events;

public class PlayerManager : MonoBehaviour
{
    public UnityEvent obstacleTouchEvent;
    public UnityEvent PowerTouchEvent;
    public UnityEvent CoinTouchEvent;


    //a obstacle or power is in the collider, and we are trigger the collider (in player)
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag.StartsWith("Obstacle")){
            if (obstacleTouchEvent != null)
            {
                Debug.Log("Col Name : " + col.gameObject.name);
                Debug.Log("Col Parent Name : " + col.transform.parent.gameObject);
                // Switching off the collider stops the same obstacle from firing again before its
                // parent is hidden.
                col.enabled = false;
                GameManagerScript._instance.Action_GameOver(col.gameObject);
                col.transform.parent.gameObject.SetActive(false);
            }
        }
        else if (col.tag.StartsWith("Power"))
        {
            // The power index is read from the ObstacleGenerateRandom on the touched collider.
            GameManagerScript._instance.PowerReciced(col.GetComponent<ObstacleGenerateRandom>().PowerIndex);
            col.gameObject.SetActive(false);
        }
        else if (col.tag.StartsWith("Coin"))
        {
            GameManagerScript._instance.CoinReciced(1, true);
            col.gameObject.SetActive(false);
        }
    }
}
