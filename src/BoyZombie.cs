using UnityEngine;

/// <summary>
/// Uses ZomebieBase behaviour unchanged.
/// </summary>
public class BoyZombie : ZomebieBase {

	// Use this for initialization
	void Start () {
	
	}
}
