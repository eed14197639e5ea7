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
        // Hides every child first so a reused piece starts empty before the random picks.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }

        int z = 0;
        // Keeps drawing random slots until enough inactive ones are found; if the count exceeds
        // the list size this loop never ends.
        while (z != NumberOfObstacles)
        {
            int value = Random.Range(0, Obstacles.Count);
            
            if (!Obstacles[value].activeSelf)
            {
                Obstacles[value].SetActive(true);
                // Above level 10, about two in three obstacles use Holo instead of Tree.
                if (GameManagerScript._instance.CurrentLeval > 10 && Random.Range(0, 3) != 1)
                {
                    Obstacles[value].transform.Find("Holo").GetComponent<Collider2D>().enabled = true;
                    Obstacles[value].transform.Find("Holo").gameObject.SetActive(true);
                    Obstacles[value].transform.Find("Tree").gameObject.SetActive(false);
                }
                else
                {
                    Obstacles[value].transform.Find("Tree").gameObject.SetActive(true);
                    Obstacles[value].transform.Find("Obs_Collider").GetComponent<Collider2D>().enabled = true;
                }
                // Obstacle scale is drawn from 0.7 to 1, not minScale to maxScale.
                float ranScale = Random.Range(.7f, 1f);
                Obstacles[value].transform.localScale = new Vector3(ranScale, ranScale, 1);
                z++;
            }
        }
        z = 0;
        while (z != NumberofCoins)
        {
            int value = Random.Range(0, Coin.Count);
            if (!Coin[value].activeSelf)
            {
                Coin[value].SetActive(true);
                z++;
            }
        }

        z = 0;
        // One roll in ten tries to place a single power; an already active pick places none.
        if(Random.Range(0,10)== 1)
        {
            int value = Random.Range(0, Powers.Count);
            if (!Powers[value].activeSelf)
            {
                Powers[value].SetActive(true);
                z++;
            }
        }


    }
    public void setTree()
    {
        for (int i = 0; i < Obstacles.Count; i++)
        {
            // Overwrites slot 5 of each obstacle's sprite array, so each array needs at least six
            // entries.
            Obstacles[i].transform.GetChild(0).GetComponent<ObstacleGenerateRandom>().obstacleSprites[5] = GameManagerScript._instance.currentTree;
        }
    }
}
