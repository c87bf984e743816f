/*
 * Moves a UITexture in from startPos and fades it by changing the alpha of its material's colour,
 * starting from zero.
 */
using UnityEngine;

public class MyPlayMoveUITexture : MonoBehaviour {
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
		// The UITexture is looked up on every callback, so both methods need one on this object.
		Material material = gameObject.GetComponent<UITexture>().material;
		
		Color _color = material.color;
		_color.a = values;
		material.color=_color;
	}
	
	void _ColorAlpha(){
		Material material = gameObject.GetComponent<UITexture>().material;
		
		Color _color = material.color;
		_color.a = 0;
		material.color=_color;
	}
}
