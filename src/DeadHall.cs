/*
 * A car entering this trigger while the camera is not turning fails the game, and the trigger
 * shows fire, plays a hit sound and shakes the camera. Each frame it also finds the player once
 * one exists. While the player is alive, it shows the turn-left or turn-right guide that matches
 * this road's allowed direction, if that guide is still needed, and hides it again when the car
 * turns away.
 */
using UnityEngine;

public class DeadHall : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		m_Road = transform.root.GetComponent<Road>();
		m_MyTransform = transform;
	}

	void OnCollisionEnter(Collision collision)
	{

	}

	void OnTriggerEnter(Collider collision)
	{
		CarManager car = collision.gameObject.GetComponent<CarManager>();
		if (car != null && !Camera.main.GetComponent<CemaraFollow>().isTurn)
		{
			car.GameFail(true);
			car.FireEffect.active = true;
			GameManager.Instance.GameAudioManager.PlayHitHallSound();

			Camera.main.GetComponent<CameraShake>().Shake();
		}
	}

	private Road m_Road;
	private CarManager m_CarManager;
	private Transform m_MyTransform;
	private Transform m_PlayerTransform;

	void Update()
	{
		if (m_CarManager == null && GameManager.Instance.Player != null)
		{
			m_CarManager = GameManager.Instance.Player.GetComponent<CarManager>();
			m_PlayerTransform = GameManager.Instance.Player.transform;
		}

		if (m_CarManager != null && m_CarManager.IsAlive())
		{
			if (m_Road.CanTurnDirection == AllowTurnDirection.Left)
			{
				if (GameManager.Instance.NewPlayerGuideManager.DicIsNeedGuide[NewerGuides.Guide_TurnLeft])
				{
					ShowTurnGuide(NewerGuides.Guide_TurnLeft);
				}
			}
			else if (m_Road.CanTurnDirection == AllowTurnDirection.Right || m_Road.CanTurnDirection == AllowTurnDirection.Both)
			{
				if (GameManager.Instance.NewPlayerGuideManager.DicIsNeedGuide[NewerGuides.Guide_TurnRight])
				{
					ShowTurnGuide(NewerGuides.Guide_TurnRight);
				}
			}
		}
	}

	private bool m_IsShow = false;
	private void ShowTurnGuide(NewerGuides guide)
	{
		if (!m_IsShow)
		{
			// The guide shows only when the player is within about 26.5 units (squared distance
			// under 700) and is heading along this object's forward axis with a dot product above
			// 0.6.
			if ((m_MyTransform.position - m_PlayerTransform.position).sqrMagnitude < 700 && Vector3.Dot(m_MyTransform.forward, m_CarManager.GetCarMoveDirection()) > 0.6f)
			{
				m_IsShow = true;
				GameManager.Instance.NewPlayerGuideManager.ShowNewerGuide(guide, true, 0f);
			}
		}
		else
		{
			// The guide hides once the heading dot product drops under 0.6. There is no distance
			// check here, so the guide stays up until the car turns.
			if (Vector3.Dot(m_MyTransform.forward, m_CarManager.GetCarMoveDirection()) < 0.6f)
			{
				GameManager.Instance.NewPlayerGuideManager.ShowNewerGuide(guide, false, 0f);
				m_IsShow = false;
			}
		}
	}
}
