/*
 * Grows or shrinks the object from startScale back to its scene scale, with iTween easing after
 * delayTime.
 */
using UnityEngine;

public class MyPlayScale : MonoBehaviour {
	public Vector3 startScale;
	public float playTime;
	public float delayTime;
	public iTween.EaseType types = iTween.EaseType.easeOutCirc;
	// Use this for initialization
	void Start () {
		iTween.ScaleFrom(gameObject, iTween.Hash("scale",startScale,"time",playTime,"delay",delayTime,"easetype",types));
	}
}
