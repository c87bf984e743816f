/*
 * Fades the alpha of a UISprite, or of a UILabel when isFont is set, from startAlpha to endAlpha
 * over playTime after delayTime. iTween calls AlphaChange or AlphaChangeFont with each value. The
 * start alpha is applied at once. With isOne set, the object is toggled off and on when the fade
 * ends, and this component then removes itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MyPlayAlpahaT : MonoBehaviour {
	public float startAlpha;
	public float endAlpha;
	public float playTime;
	public float delayTime;
	public iTween.EaseType types = iTween.EaseType.easeOutCirc;
	public bool isFont;
	
	// Use this for initialization
	void Start () {
		if(!isFont)
		{
			_ColorAlpha();
			iTween.ValueTo(gameObject,iTween.Hash("from",startAlpha,"to",endAlpha,"onupdate","AlphaChange","time",playTime,"delay", delayTime));
		}
		else
		{
			fontAlpha0();
			iTween.ValueTo(gameObject,iTween.Hash("from",startAlpha,"to",endAlpha,"onupdate","AlphaChangeFont","time",playTime,"delay", delayTime));
		}
		if(isOne)
			StartCoroutine(timeOut());
	}
	
	IEnumerator timeOut ()
	{
		yield return new WaitForSeconds(delayTime + playTime);
		// Deactivating and then reactivating the hierarchy before Destroy makes its components run
		// OnDisable and OnEnable again.
		gameObject.SetActiveRecursively(false);
		gameObject.SetActiveRecursively(true);
		Destroy(this);
	}
	public bool isOne = true;
	void fontAlpha0()
	{
		UILabel label = gameObject.GetComponent<UILabel>();
		Color _color = label.color;
		_color.a = startAlpha;
		label.color = _color;
	}
	void AlphaChangeFont(float values)
	{
		UILabel label = gameObject.GetComponent<UILabel>();
		Color _color = label.color;
		_color.a = values;
		label.color = _color;
	}
	void AlphaChange(float values)
	{
		UISprite sprite = gameObject.GetComponent<UISprite>();
		Color _color = sprite.color;
		_color.a = values;
		sprite.color = _color;
	}
	
	void _ColorAlpha(){
		UISprite sprite = gameObject.GetComponent<UISprite>();
		
		Color _color = sprite.color;
		_color.a = startAlpha;
		sprite.color = _color;
	}
}
