/*
 * Blocks clicks by shrinking the BoxCollider to zero in Start, then restores its saved size after
 * delay seconds.
 */
using UnityEngine;
using System.Collections;

public class MyButtonActive : MonoBehaviour {
	
	public float delay;
	// Use this for initialization
	void Start () {
		bc = gameObject.GetComponent<BoxCollider>();
		_scale = bc.size;
		bc.size = new Vector3(0,0,0);
		StartCoroutine(timeOutScale());
	}
	
	IEnumerator timeOutScale ()
	{
		yield return new WaitForSeconds(delay);
		bc.size = _scale;
	}
	private Vector3 _scale;
	private BoxCollider bc;
}
