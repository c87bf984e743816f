/*
 * When a car enters this trigger, marks RoadMain as entered and hands that road to the car.
 */
using UnityEngine;

public class RoadEnter : MonoBehaviour {
	public Road RoadMain;
	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter(Collider other)
	{
		CarManager car=other.gameObject.GetComponent<CarManager>();
		
		if (car != null && RoadMain != null)
		{
			RoadMain.IsEnter = true;
			car.RoadEnter(RoadMain);
		}
	}
}
