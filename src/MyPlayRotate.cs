using UnityEngine;

public class MyPlayRotate : MonoBehaviour {
	public Vector3 startRotate;
	public float playTime;
	public float delayTime;
	public iTween.EaseType types = iTween.EaseType.easeOutCirc;
	// Use this for initialization
	void Start () 
	{
		// Starts at startRotate Euler angles and turns back to the rotation set in the scene after delayTime.
		iTween.RotateFrom(gameObject, iTween.Hash("rotation",startRotate,"easetype",types,"time",playTime,"delay",delayTime));
	}
}
