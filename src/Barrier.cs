/*
 * Builds a breakable obstacle out of child pieces: after a short delay each piece gets a
 * BarrierCollider and a kinematic trigger rigidbody, and those colliders report car and bullet
 * hits back to this component. A hit scatters the pieces away from the player, removes the barrier
 * from GameManager's target list and sets IsHit, which IsCanShot and every piece read. Update also
 * shows and hides the wave guide as the player approaches.
 */
using UnityEngine;
using System.Collections;

public class Barrier : ShotBase {

	/// <summary>
	/// Each entry must carry its own Collider, since AttachRighbody and HitAction use it directly.
	/// </summary>
	public GameObject[] AttachRighbodyObjects;

	public GameObject BombEffect;

	public GameObject FireEffect;

	public AudioClip[] HitBarrierAudioClips;

	[HideInInspector]
	public BarrierTypes BarrierType;

	public int DamageValue;

	[HideInInspector]
	public bool IsHit;
	
	/// <summary>
	/// Copied onto every piece's rigidbody when the pieces are set up.
	/// </summary>
	public float Mass = 200;

	private Transform m_PlayerTransform;

	private Transform m_MyTransform;

	[HideInInspector]
	public bool IsNeedNewerGuide;

	private bool m_IsShowGuide;

	private CarManager m_CarManager;

	// Use this for initialization
	void Awake () {
	
		if (BombEffect != null)
		{
			BombEffect.active = false;
		}
		if (FireEffect != null)
		{
			FireEffect.active = false;
		}
		StartCoroutine(AttachRighbody());

		m_MyTransform = transform;
	}

	/// <summary>
	/// Runs once from Awake: it waits 0.8 seconds before removing the root Rigidbody and wiring up
	/// the pieces, so no hit can register during that window.
	/// </summary>
	IEnumerator AttachRighbody()
	{
		yield return new WaitForSeconds(0.8f);
		Destroy(gameObject.GetComponent<Rigidbody>());

		for (int i = 0 ; i < AttachRighbodyObjects.Length ; i++)
		{
			BarrierCollider newCollider = AttachRighbodyObjects[i].AddComponent<BarrierCollider>();
			newCollider.BarrierParent = this;
			Rigidbody newRigidbody = AttachRighbodyObjects[i].AddComponent<Rigidbody>();
			newRigidbody.mass = Mass;
			// Drag 7 makes scattered pieces slow down quickly after HitAction launches them.
			newRigidbody.drag = 7;
			// Pieces start as kinematic triggers so the car passes through and only OnTriggerEnter
			// fires.
			AttachRighbodyObjects[i].collider.isTrigger = true;
			newRigidbody.isKinematic = true;

		}

	}

	public void ShowFire()
	{
		if (FireEffect != null)
		{
			FireEffect.active = true;
			FireEffect.particleEmitter.emit = true;
		}
	}

	/// <summary>
	/// Takes the barrier out of the gun target list, then turns every piece into a free solid body
	/// that ignores the player's collider and flies away from the player.
	/// </summary>
	public void HitAction(Collider hitCollider)
	{
		GameManager.Instance.AllBarrierList.Remove(gameObject);
		for (int i = 0 ; i < AttachRighbodyObjects.Length ; i++)
		{
			GameObject piece = AttachRighbodyObjects[i];
			piece.rigidbody.isKinematic = false;
			piece.collider.isTrigger = false;

			Physics.IgnoreCollision(GameManager.Instance.Player.collider,piece.collider);

			Vector3 dir = (piece.transform.position - GameManager.Instance.Player.transform.position).normalized;
			CarManager carManager = hitCollider.gameObject.GetComponent<CarManager>();
			if (carManager != null)
			{
				// Speed scales with the car: Random.Range(30,80) gives 30 to 79, so at
				// CurrentSpeed 50 a piece leaves at 15 to 39.5.
				piece.rigidbody.velocity = dir * Random.Range(30,80) * carManager.CurrentSpeed /100;
			}
			else
			{
				// Any other hitter, such as a bullet, gets a fixed speed of 80.
				piece.rigidbody.velocity = dir * 80;
			}
		}
	}

	/// <summary>
	/// Shows the bomb particles for one second, then hides them again; with isShow false it does
	/// nothing.
	/// </summary>
	public IEnumerator ShowBomb(bool isShow)
	{
		if (isShow)
		{
			if (BombEffect != null)
			{
				BombEffect.active = true;
				BombEffect.particleEmitter.emit = true;
				yield return new WaitForSeconds(1);
				BombEffect.active = false;
			}
		}
	}

	void Update()
	{
		// The player may appear after this barrier, so the lookup repeats each frame until it
		// succeeds.
		if (m_PlayerTransform == null && GameManager.Instance.Player != null)
		{
			m_PlayerTransform = GameManager.Instance.Player.transform;
			m_CarManager = GameManager.Instance.Player.GetComponent<CarManager>();
		}

		if (m_CarManager != null)
		{
			if (IsNeedNewerGuide && GameManager.Instance.NewPlayerGuideManager.DicIsNeedGuide[NewerGuides.Guide_Wave])
			{
				if (!m_IsShowGuide)
				{
					// A squared distance under 700 is roughly 26.5 units, so the guide appears
					// once as the player nears.
					if ((m_PlayerTransform.position - m_MyTransform.position).sqrMagnitude < 700)
					{
						m_IsShowGuide = true;
						GameManager.Instance.NewPlayerGuideManager.ShowNewerGuide(NewerGuides.Guide_Wave,true,0);
					}
				}
				else
				{
					// Under 20 squared is about 4.5 units; hiding here also marks the guide done
					// and bumps its stored count, so the outer check stops passing.
					if ((m_PlayerTransform.position - m_MyTransform.position).sqrMagnitude < 20)
					{
						m_IsShowGuide = false;
						GameManager.Instance.NewPlayerGuideManager.ShowNewerGuide(NewerGuides.Guide_Wave,false,0);
					}
				}
			}
		}
	}

	public override bool IsCanShot ()
	{
		if (m_PlayerTransform != null)
		{
			Vector3 playerForward = m_PlayerTransform.TransformDirection(Vector3.forward);
			Vector3 playerTargetDir = m_MyTransform.position - m_PlayerTransform.position;
			// The dot of the player's unit forward with the raw offset is how far ahead the
			// barrier lies; it must be more than 0.05 units in front.
			if (Vector3.Dot(playerForward, playerTargetDir) <= 0.05)
			{
				return false;
			}
			// Barriers already hit or already claimed by a gun are refused.
			return !IsHit && !IsShoted;
		}
		return false;
	}

}
