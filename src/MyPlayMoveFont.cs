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
		// Needs a UILabel. Text stays at alpha 0 until the delayed fade starts.
		_ColorAlpha();
		// startPos is an absolute position, not an offset from the current one.
		iTween.MoveFrom(gameObject, iTween.Hash("position",startPos,"time",playTime,"delay",delayTime,"easetype",types));
		iTween.ValueTo(gameObject,iTween.Hash("from",startAlpha,"to",endAlpha,"onupdate","AlphaChange","time",playTime,"delay", delayTime));
	}
	
	void AlphaChange(float values){
		UILabel color_texture = gameObject.GetComponent<UILabel>();
		
		Color _color = color_texture.color;
		_color.a = values;
		color_texture.color=_color;
	}
	
	void _ColorAlpha(){
		UILabel color_texture = gameObject.GetComponent<UILabel>();
		
		Color _color = color_texture.color;
		_color.a = 0;
		color_texture.color=_color;
	}
}
