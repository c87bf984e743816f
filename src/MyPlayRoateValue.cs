/*
 * Turns the object around its local y axis from startAngle to endAngle over playTime after
 * delayTime. iTween passes each value to AlphaChangeFont, which keeps x and z unchanged.
 */
using UnityEngine;

public class MyPlayRoateValue : MonoBehaviour {
	public float startAngle;
	public float endAngle;
	public float playTime;
	public float delayTime;
	// Use this for initialization
	void Start () {
		iTween.ValueTo(gameObject,iTween.Hash("from",startAngle,"to",endAngle,"onupdate","AlphaChangeFont","time",playTime,"delay", delayTime));
	}
	
	void AlphaChangeFont(float values)
	{
		transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,values,transform.localEulerAngles.z);
	}
}
