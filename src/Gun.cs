/*
 * Auto-fires the player's gun: every tenth frame, while the car is alive, has ammo and no shot is
 * in progress, it picks a shootable target from GameManager.AllBarrierList, spawns a homing
 * Bullet, spends one round and flags the target IsShoted. A 0.7 second timer then restores the
 * mount's rotation and clears the target so the next search can run.
 */
using UnityEngine;
using System.Collections.Generic;

public class Gun : MonoBehaviour {

	public Transform ShotPoint;

	public GameObject Effect;

	private Transform m_ShotTarget;

	private CarManager TheCarManager;

	private Transform m_MyTransform;

	public GunTypes GunType;

	/// <summary>
	/// Targets farther than this many units are ignored.
	/// </summary>
	private float ShotRange = 25;

	private float m_EffectTime;

	/// <summary>
	/// Rest rotation of the parent mount, taken in Start and restored after each shot.
	/// </summary>
	private Quaternion m_OldQua = Quaternion.identity;

	void Awake()
	{
		Effect.active = false;
	}

	// Use this for initialization
	void Start () {
		// Start needs the player to exist already.
		TheCarManager = GameManager.Instance.Player.GetComponent<CarManager>();
		m_MyTransform = transform;
		m_OldQua = m_MyTransform.parent.localRotation;
	}

	private void Fire()
	{

		if (m_ShotTarget != null && TheCarManager.BulletCount > 0)
		{
			GameObject bullet = Instantiate(GameManager.Instance.Pre_Bullet) as GameObject;
			bullet.transform.position = ShotPoint.position;
			bullet.transform.rotation = ShotPoint.rotation;

			bullet.GetComponent<Bullet>().TargetTransform = m_ShotTarget;
			TheCarManager.BulletCount -=1;

			GameManager.Instance.GameAudioManager.PlayShotGunSound(GunType);

		}
	}
	// Update is called once per frame
	void Update () {
	
		if (TheCarManager.IsAlive() && TheCarManager.BulletCount >0 && m_ShotTarget == null && Time.frameCount % 10 == 0)
		{
			m_ShotTarget = SearchTarget();
			if (m_ShotTarget)
			{
				Fire();
				// Marking the target makes its IsCanShot return false, so it is not picked again.
				m_ShotTarget.GetComponent<ShotBase>().IsShoted = true;
				m_MyTransform.parent.LookAt(m_ShotTarget);
				Effect.active = true;
				m_EffectTime = 0.7f;
			}
		}

		if (m_EffectTime > 0)
		{
			m_EffectTime -= Time.deltaTime;
			// The mount swings back after 0.5 seconds, when 0.2 remain.
			if (m_EffectTime <= 0.2f)
			{
				m_MyTransform.parent.localRotation = m_OldQua;
			}
			if (m_EffectTime <= 0)
			{
				Effect.active = false;
				// Clearing the target is what lets the next search run.
				m_ShotTarget = null;
			}
		}

	}

	void NotFire()
	{
		m_ShotTarget = null;
		CancelInvoke("Fire");
		m_MyTransform.parent.localRotation = m_OldQua;
	}

	/// <summary>
	/// Returns the first entry in list order, not the nearest, lying more than 5 and at most 25
	/// units away that accepts a shot; destroyed entries are skipped and nothing is searched while
	/// the car has no road.
	/// </summary>
	private Transform SearchTarget()
	{
		float distanceToMyCar = 0;
		if (TheCarManager.GetRoad() != null)
		{
			List<GameObject> testPoints = GameManager.Instance.AllBarrierList;
			if (testPoints.Count <= 0)
			{
				return null;
			}

			foreach (GameObject testPoint in testPoints)
			{
				if (!testPoint)
				{
					continue;
				}
				Vector3 distance = m_MyTransform.position - testPoint.transform.position;
				distanceToMyCar = distance.magnitude;
				if (testPoint && distanceToMyCar > 5 && distanceToMyCar <= ShotRange && testPoint.GetComponent<ShotBase>().IsCanShot())
				{
					return testPoint.transform;
				}
			}
		}

		return null;
	}
}
