/*
 * Holds one player Transform reference set in the Inspector, with no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class InputSliderScript : MonoBehaviour {
	public Transform playerTrans;
}
