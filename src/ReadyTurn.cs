/*
 * Calls EnterReadyTurn on any CarManager whose collider enters this trigger.
 */
using UnityEngine;

public class ReadyTurn : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter(Collider other)
	{
		CarManager car=other.gameObject.GetComponent<CarManager>();
		
		if (car != null)
		{
			car.EnterReadyTurn();
		}
	}
}
