/*
 * Spawns stones from a fixed pool below the player. StoneInvoker starts an endless loop that,
 * every TimeForStone seconds while the game is neither over nor complete, reactivates up to
 * numberOfStoneGenrate inactive entries. Reactivation runs each stone's OnEnable, and StoneOFf
 * hides the whole pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StoneObstacleManager : MonoBehaviour
{
    public GameObject[] StoneObstacles;
    public Transform Player;
    public float TimeForStone;
    public int numberOfStoneGenrate = 2;

    public void StoneInvoker()
    {
        StartCoroutine(StartStoneObstacles());
    }
    IEnumerator StartStoneObstacles()
    {
        while (true)
        {
            int numberofStone = 0;
            yield return new WaitForSeconds(TimeForStone);

            if (!GameManagerScript._instance.isGameOver && !GameManagerScript._instance.isLevelComplet)
                for (int i = 0; i < StoneObstacles.Length; i++)
                {
                    if (!StoneObstacles[i].activeSelf)
                    {
                        StoneObstacles[i].SetActive(false);
                        Vector3 pos = StoneObstacles[i].transform.position;
                        // Each extra stone in a wave goes deeper: 12 to 17, then 19 to 22, then 24
                        // to 29 units below the player, since integer Random.Range excludes the
                        // max; a fourth or later stone keeps its previous y.
                        if (numberofStone == 0)
                        {
                            pos.y = Player.position.y - UnityEngine.Random.Range(12, 18);
                        }
                        else if (numberofStone == 1)
                        {
                            pos.y = Player.position.y - UnityEngine.Random.Range(19, 23);
                        }
                        else if (numberofStone == 2)
                        {
                            pos.y = Player.position.y - UnityEngine.Random.Range(24, 30);

                        }

                        StoneObstacles[i].transform.position = pos;
                        StoneObstacles[i].SetActive(true);
                        numberofStone++;
                        // Stops once the quota is met; a wave with fewer free stones spawns only
                        // those.
                        if (numberofStone == numberOfStoneGenrate)
                        {
                            break;
                        }
                    }
                }

        }
    }
    public void StoneOFf()
    {
        for (int i = 0; i < StoneObstacles.Length; i++)
        {
            StoneObstacles[i].gameObject.SetActive(false);
        }
    }
}
