/*
 * Removes the combo popup once its Combo_Animation clip has played through.
 */
using UnityEngine;
using System.Collections;

public class HitAchievement : MonoBehaviour {

	public UILabel HitCountLabel;

	// Use this for initialization
	IEnumerator Start () {
		yield return new WaitForSeconds(animation.GetClip("Combo_Animation").length);
		Destroy(gameObject);
	}
}
