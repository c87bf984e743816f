using UnityEngine;

/// <summary>
/// Uses ZomebieBase behaviour unchanged.
/// </summary>
public class MediumZombie : ZomebieBase {

	// Use this for initialization
	void Start () {
	
	}
}
