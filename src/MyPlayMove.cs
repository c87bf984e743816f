/*
 * Slides the object in from an offset of startAddPos. Unless isContainer is set, it also fades the
 * object's UISprite over the same time and delay.
 */
using UnityEngine;

public class MyPlayMove : MonoBehaviour {
	public Vector3 startAddPos;
	public float playTime;
	public float delayTime;
	public float startAlpha;
	public float endAlpha;
	public bool isContainer;
	public iTween.EaseType types = iTween.EaseType.easeOutCirc;
	// Use this for initialization
	void Start () {
		Vector3 endpos = transform.position+startAddPos;
		iTween.MoveFrom(gameObject, iTween.Hash("position",endpos,"time",playTime,"delay",delayTime,"easetype",types));
		if(!isContainer)
		{
			_ColorAlpha();
			iTween.ValueTo(gameObject,iTween.Hash("from",startAlpha,"to",endAlpha,"onupdate","AlphaChange","time",playTime,"delay", delayTime));
		}
	}
	
	void AlphaChange(float values){
		UISprite sprite = gameObject.GetComponent<UISprite>();
		
		Color _color = sprite.color;
		_color.a = values;
		sprite.color=_color;
	}
	
	void _ColorAlpha(){
		UISprite sprite = gameObject.GetComponent<UISprite>();
		
		Color _color = sprite.color;
		// Alpha is zeroed here rather than set to startAlpha, so the sprite stays transparent
		// until iTween starts calling AlphaChange.
		_color.a = 0;
		sprite.color=_color;
	}
}
