/*
 * Sits on each barrier piece and turns its physics contacts into effects on the parent Barrier,
 * which all pieces share. Trigger contacts happen while the pieces are intact; collision contacts
 * happen after HitAction has made them solid.
 */
using UnityEngine;

public class BarrierCollider : MonoBehaviour {

	[HideInInspector]
	public Barrier BarrierParent;

	private Transform m_MyTransform;

	// Use this for initialization
	void Start () {

		m_MyTransform = transform;
	
	}

	/// <summary>
	/// After scattering, a piece striking the car plays the hit sound and may set off the oil bomb,
	/// then ignores that collider pair so it reacts only once.
	/// </summary>
	void OnCollisionEnter(Collision collision)
	{
		CarManager carManager = collision.gameObject.GetComponent<CarManager>();
		if (carManager != null)
		{
			GameManager.Instance.GameAudioManager.PlayHitBarrer(BarrierParent.HitBarrierAudioClips);
			if (carManager.CurrentSpeed > 30 && BarrierParent.BarrierType == BarrierTypes.Oil)
			{
				StartCoroutine(BarrierParent.ShowBomb(true));
				GameManager.Instance.GameAudioManager.PlayOilBombSound();
			}
			Physics.IgnoreCollision(collision.collider,collider);
		}
	}

	void OnTriggerEnter(Collider hitCollider)
	{
		// IsHit lives on the parent, so the first piece touched handles the hit for the whole
		// barrier.
		if (BarrierParent.IsHit)
		{
			return;
		}

		CarManager carManager = hitCollider.gameObject.GetComponent<CarManager>();
		Bullet bullet = hitCollider.gameObject.GetComponent<Bullet>();
		if (carManager != null)
		{		
			// Craters stay in place but still damage the car.
			if (BarrierParent.BarrierType != BarrierTypes.Crater)
			{
				BarrierParent.HitAction(hitCollider);
			}
			BarrierParent.IsHit = true;
			carManager.HitBarrier(BarrierParent.DamageValue);
			GameManager.Instance.GameAudioManager.PlayHitBarrer(BarrierParent.HitBarrierAudioClips);
			if (carManager.CurrentSpeed > 30 && BarrierParent.BarrierType == BarrierTypes.Oil)
			{
				StartCoroutine(BarrierParent.ShowBomb(true));
				GameManager.Instance.GameAudioManager.PlayOilBombSound();
			}
			if (BarrierParent.BarrierType == BarrierTypes.Oil || BarrierParent.BarrierType == BarrierTypes.Crater)
			{
				// Oil and crater hits shake the camera only when the car is not boosting.
				if (!carManager.IsBoost)
				{
					Camera.main.GetComponent<CameraShake>().Shake();
				}
			}
		}
		else if (bullet != null)
		{
			// A bullet scatters the barrier and is destroyed; oil explodes here regardless of
			// speed.
			BarrierParent.HitAction(hitCollider);
			BarrierParent.IsHit = true;
			Destroy(hitCollider.gameObject);
			if (BarrierParent.BarrierType == BarrierTypes.Oil)
			{
				StartCoroutine(BarrierParent.ShowBomb(true));
				GameManager.Instance.GameAudioManager.PlayOilBombSound();
			}
		}
	}

}
