using UnityEngine;

/// <summary>
/// Uses ZomebieBase behaviour unchanged.
/// </summary>
public class RobotZombie : ZomebieBase {

	// Use this for initialization
	void Start () {
	
	}
}
