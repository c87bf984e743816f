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
		// isFont chooses between a UILabel and a UISprite. Alpha is set to startAlpha before the
		// delayed tween, so the element starts at startAlpha.
		if(!isFont)
		{
			_ColorAlpha();
			// iTween calls the onupdate method by name on each tween step, so the string must
			// match the method name exactly.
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
	
	/// <summary>
	/// Waits until the fade has finished. After toggling the object off and on, it destroys only
	/// this component.
	/// </summary>
	IEnumerator timeOut ()
	{
		yield return new WaitForSeconds(delayTime + playTime);
		gameObject.SetActiveRecursively(false);
		gameObject.SetActiveRecursively(true);
		Destroy(this);
	}
	public bool isOne = true;
	void fontAlpha0()
	{
		UILabel color = gameObject.GetComponent<UILabel>();
		Color a = color.color;
		a.a = startAlpha;
		color.color = a;
	}
	void AlphaChangeFont(float values)
	{
		UILabel color = gameObject.GetComponent<UILabel>();
		Color a = color.color;
		a.a = values;
		color.color = a;
	}
	void AlphaChange(float values)
	{
		UISprite color = gameObject.GetComponent<UISprite>();
		Color a = color.color;
		a.a = values;
		color.color = a;
	}
	
	void _ColorAlpha(){
		UISprite color_texture = gameObject.GetComponent<UISprite>();
		
		Color _color = color_texture.color;
		_color.a = startAlpha;
		color_texture.color = _color;
	}
}
