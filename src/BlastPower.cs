/*
 * Hides the parent object of any trigger collider entering this one whose name starts with
 * Obs_Collider or Stone.
 */
using UnityEngine;

public class BlastPower : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}

	void OnTriggerEnter2D(Collider2D col) {
		if (col.name.StartsWith ("Obs_Collider") || col.name.StartsWith ("Stone")) {
			col.transform.parent.gameObject.SetActive (false);
		}
	}
}
