/*
 * Drives a car from its two front WheelColliders. Each frame it sets torque through the current
 * gear ratio, steers from device tilt, derives engine RPM from wheel speed, and switches gear when
 * that RPM leaves the Min to Max band. Torque is set before ShiftGears runs, so a new gear only
 * takes effect on the next frame.
 */
using UnityEngine;

public class CarController : MonoBehaviour
{
	// Car object
	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	public FingerEvent MobileInput;
	// Engine RPM for gear switching
	public float[] GearRatio;
	public int CurrentGear;
	public float EngineTorque = 600.0f;
	public float MaxEngineRPM = 3000.0f;
	public float MinEngineRPM = 1000.0f;
	private float m_EngineRPM;
	private FingerGestures.SwipeDirection m_CurrentSwipeDirection;

	void Awake()
	{
	}
	// Use this for initialization
	void Start()
	{
		GetComponent<Rigidbody>().centerOfMass = new Vector3(GetComponent<Rigidbody>().centerOfMass.x, GetComponent<Rigidbody>().centerOfMass.y - 0.9f, GetComponent<Rigidbody>().centerOfMass.z);
	}

	// Update is called once per frame
	void Update()
	{
		PlayerInput();
		GetComponent<Rigidbody>().drag = GetComponent<Rigidbody>().velocity.magnitude / 250.0f;
		// This is the average front-wheel rpm times the current ratio: wheels at 400 rpm in ratio
		// 5 give 2000.
		m_EngineRPM = ((FrontLeftWheel.rpm + FrontRightWheel.rpm) / 2 * GearRatio[CurrentGear]);
		ShiftGears();
	}

	void PlayerInput()
	{
		FrontLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * 1f;
		FrontRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * 1f;
		FrontLeftWheel.steerAngle = 10.0f * -Input.acceleration.y;
		FrontRightWheel.steerAngle = 10.0f * -Input.acceleration.y;
	}

	// Gear up or gear down at proper engine RPM
	void ShiftGears()
	{
		if (m_EngineRPM >= MaxEngineRPM)
		{
			int nextGear = CurrentGear;

			// Takes the first index whose ratio keeps the left wheel under MaxEngineRPM; with no
			// match the gear stays as it was.
			for (int i = 0; i < GearRatio.Length; i++)
			{
				if (FrontLeftWheel.rpm * GearRatio[i] < MaxEngineRPM)
				{
					nextGear = i;
					break;
				}
			}

			CurrentGear = nextGear;
		}

		if (m_EngineRPM <= MinEngineRPM)
		{
			int prevGear = CurrentGear;

			for (int i = GearRatio.Length - 1; i >= 0; i--)
			{
				if (FrontLeftWheel.rpm * GearRatio[i] > MinEngineRPM)
				{
					prevGear = i;
					break;
				}
			}

			CurrentGear = prevGear;
		}
	}
}
