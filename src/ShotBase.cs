/*
 * Base for things the gun can target; by default nothing is shootable and a shot does nothing.
 */
using UnityEngine;

public class ShotBase : MonoBehaviour {

	[HideInInspector]
	public bool IsShoted;

	// Use this for initialization
	void Start () {
	}

	public virtual bool IsCanShot()
	{
		return false;
	}

	public virtual void ShotAction(GameObject bullet)
	{
		
	}
}
