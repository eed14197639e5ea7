/*
 * Whenever the object is enabled, shows a random sprite from obstacleSprites and records its index
 * in PowerIndex.
 */
using UnityEngine;

public class ObstacleGenerateRandom : MonoBehaviour {
	public Sprite[] obstacleSprites;
	public int PowerIndex;
	bool isTreeSet;
	// Use this for initialization
	public void Awake () {
	}


	void OnEnable () {
		
		
		PowerIndex = Random.Range (0, obstacleSprites.Length);
		GetComponent<SpriteRenderer> ().sprite = obstacleSprites [PowerIndex];

	}

}
