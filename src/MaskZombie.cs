using UnityEngine;

/// <summary>
/// Uses ZomebieBase behaviour unchanged.
/// </summary>
public class MaskZombie : ZomebieBase {

	// Use this for initialization
	void Start () {
	
	}

}
