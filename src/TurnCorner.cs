/*
 * Tells a car when it enters or leaves this trigger. Entering only counts while the camera is not
 * turning, but leaving always counts.
 */
using UnityEngine;

public class TurnCorner : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter(Collider other)
	{
		CarManager car=other.gameObject.GetComponent<CarManager>();
		
		if (car != null && !Camera.main.GetComponent<CemaraFollow>().isTurn)
		{
			car.EnterTurnCollider();
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		CarManager car=other.gameObject.GetComponent<CarManager>();
		
		if (car != null)
		{
			car.ExitTurnCollider();
		}
	}
}
