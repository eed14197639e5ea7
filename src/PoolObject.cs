/*
 * Re-randomises a pool segment every time it is enabled. It hides every child, then picks the
 * configured numbers of obstacles and coins. Each is chosen by drawing random indices until it
 * finds an inactive entry. A power appears with a one-in-ten chance. Each selection loop ends only
 * if its count is no larger than its list. setTree separately pushes the current tree sprite into
 * every obstacle.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolObject : MonoBehaviour
{
    public int NumberOfObstacles;
    public int NumberofCoins;
    public int NumberofPower;
    public List<GameObject> Obstacles;
    public List<GameObject> Coin;
    public List<GameObject> Powers;

    private int count;
    public float minScale = .9f;
    public float maxScale= 1.0f;

    private void Awake()
    {
        
    }

    private void OnEnable()
    {
        ActivateAtEnable();
    }

    private void ActivateAtEnable()
    {
        Debug.Log("On Enable called");
        count = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            // Starting from all children hidden lets the activeSelf checks below find free
            // entries.
            transform.GetChild(i).gameObject.SetActive(false);
        }

        int placed = 0;
        while (placed != NumberOfObstacles)
        {
            int index = Random.Range(0, Obstacles.Count);
            
            if (!Obstacles[index].activeSelf)
            {
                Obstacles[index].SetActive(true);
                // Random.Range(0, 3) yields 0, 1 or 2, so above level 10 two thirds of obstacles
                // use the Holo variant instead of the tree.
                if (GameManagerScript._instance.CurrentLeval > 10 && Random.Range(0, 3) != 1)
                {
                    Obstacles[index].transform.Find("Holo").GetComponent<Collider2D>().enabled = true;
                    Obstacles[index].transform.Find("Holo").gameObject.SetActive(true);
                    Obstacles[index].transform.Find("Tree").gameObject.SetActive(false);
                }
                else
                {
                    Obstacles[index].transform.Find("Tree").gameObject.SetActive(true);
                    Obstacles[index].transform.Find("Obs_Collider").GetComponent<Collider2D>().enabled = true;
                }
                // Each obstacle is scaled uniformly between 0.7 and 1 on x and y, keeping z at 1.
                float randomScale = Random.Range(.7f, 1f);
                Obstacles[index].transform.localScale = new Vector3(randomScale, randomScale, 1);
                placed++;
            }
        }
        placed = 0;
        while (placed != NumberofCoins)
        {
            int index = Random.Range(0, Coin.Count);
            if (!Coin[index].activeSelf)
            {
                Coin[index].SetActive(true);
                placed++;
            }
        }

        placed = 0;
        // The integer range 0 to 9 makes this true one time in ten. Only one index is tried.
        if(Random.Range(0,10)== 1)
        {
            int index = Random.Range(0, Powers.Count);
            if (!Powers[index].activeSelf)
            {
                Powers[index].SetActive(true);
                placed++;
            }
        }


    }
    public void setTree()
    {
        for (int i = 0; i < Obstacles.Count; i++)
        {
            // Overwrites slot 5 of each obstacle's sprite array with the current tree, so the
            // array needs at least six entries.
            Obstacles[i].transform.GetChild(0).GetComponent<ObstacleGenerateRandom>().obstacleSprites[5] = GameManagerScript._instance.currentTree;
        }
    }
}
