/*
 * Moves a UILabel in from the absolute position startPos and fades its alpha from startAlpha to
 * endAlpha over the same time and delay.
 */
using UnityEngine;

public class MyPlayMoveFont : MonoBehaviour {
	public Vector3 startPos;
	public float playTime;
	public float delayTime;
	public iTween.EaseType types;
	public float startAlpha;
	public float endAlpha;
	// Use this for initialization
	void Start () {
		_ColorAlpha();
		iTween.MoveFrom(gameObject, iTween.Hash("position",startPos,"time",playTime,"delay",delayTime,"easetype",types));
		iTween.ValueTo(gameObject,iTween.Hash("from",startAlpha,"to",endAlpha,"onupdate","AlphaChange","time",playTime,"delay", delayTime));
	}
	
	void AlphaChange(float values){
		UILabel label = gameObject.GetComponent<UILabel>();
		
		Color _color = label.color;
		_color.a = values;
		label.color=_color;
	}
	
	void _ColorAlpha(){
		UILabel label = gameObject.GetComponent<UILabel>();
		
		Color _color = label.color;
		// The label starts fully transparent, so it is invisible until the fade begins calling
		// AlphaChange.
		_color.a = 0;
		label.color=_color;
	}
}
