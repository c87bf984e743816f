/*
 * Slides the object from its scene position plus startAddPos back to that scene position, using
 * iTween easing and delay.
 */
using UnityEngine;

public class MyPlayGameObjectMove : MonoBehaviour {
	public Vector3 startAddPos;
	public float playTime;
	public float delayTime;
	public iTween.EaseType types = iTween.EaseType.easeOutCirc;
	// Use this for initialization
	void Start () 
	{
		Vector3 endpos = transform.position+startAddPos;
		iTween.MoveFrom(gameObject, iTween.Hash("position",endpos,"time",playTime,"delay",delayTime,"easetype",types));
	}
}
