/*
 * Zombie behaviour shared by the zombie subclasses: each starts waiting or walking at random,
 * wanders between four points around where it stood while the walk clip plays, and is removed when
 * the car drives into it or a bullet reaches it. Both paths credit ZombieGoldPoint to the car,
 * take the zombie out of GameManager's target list and destroy it after its clip. IsCanShot lets
 * the gun choose only zombies ahead of the car and facing against its travel.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZomebieBase : ShotBase {

	public AnimationClip AniWalk;

	public AnimationClip AniWait;

	public AnimationClip AniDead;

	public AnimationClip AniShot;

	/// <summary>
	/// The order matters: directions are picked by casting the integers 0 to 3 held in m_RandList.
	/// </summary>
	private enum MoveDirection{
		Forward,
		Right,
		Back,
		Left
	}

	public enum ZombieState
	{
		Wait,
		Walk,
		ReadyAttack,
		Attack,
		OnCar,
		Dead,
		AwayCar
	}

	public float Force = 400000;

	/// <summary>
	/// Radius of the wander points around the starting position.
	/// </summary>
	protected float Distance = 0.3f;

	private Vector3 m_LeftPosition = Vector3.zero;

	private Vector3 m_RightPosition = Vector3.zero;

	private Vector3 m_ForwardPosition = Vector3.zero;

	protected Vector3 m_BackPosition  = Vector3.zero;

	private Vector3 m_CurrentMovePosition = Vector3.zero;

	private Vector3 m_HitDirection = Vector3.zero;

	private Vector3 m_HitRotateDirection = Vector3.zero;

	private List<int> m_RandList = new List<int>();

	protected Transform MyTransform;

	private MoveDirection m_CurrentMoveDirection;

	private bool m_CanWalk;

	protected Transform PlayerTransform;

	public ZombieState CurrentState;
	
	protected CarManager TheCarManager;

	public int ZombieGoldPoint = 2;

	void Awake()
	{
		MyTransform = transform;
		// Random.Range(0,2) on integers gives 0 or 1, an even choice between waiting and walking.
		int status = Random.Range(0,2);

		if (status == 0)
		{
			animation.Play(AniWait.name);
			CurrentState = ZombieState.Wait;
		}
		else
		{
			animation.Play(AniWalk.name);
			CurrentState = ZombieState.Walk;
		}
		// Delayed 0.2 seconds, so the points are taken from the position held at that time;
		// m_CanWalk stays false until then.
		Invoke("InitWalkMove",0.2f);
	}

	private void InitWalkMove()
	{
		m_LeftPosition 		= MyTransform.position - MyTransform.right * Distance;
		m_RightPosition 	= MyTransform.position + MyTransform.right * Distance;
		m_ForwardPosition 	= MyTransform.position + MyTransform.forward * Distance;
		m_BackPosition 		= MyTransform.position - MyTransform.forward * Distance;
		// The default direction value is Forward, matching this first target.
		m_CurrentMovePosition = m_ForwardPosition;
		m_RandList.Add(0);
		m_RandList.Add(1);
		m_RandList.Add(2);
		m_RandList.Add(3);
		m_CanWalk = true;
	}

	public void Update()
	{
		if (PlayerTransform == null && GameManager.Instance.Player != null)
		{
			PlayerTransform = GameManager.Instance.Player.transform;
			TheCarManager = GameManager.Instance.Player.GetComponent<CarManager>();
		}

		if (CurrentState == ZombieState.Dead)
		{
			// A dead zombie slides against its parent's forward at the player's speed.
			transform.Translate(-transform.parent.forward * Time.deltaTime * GameManager.Instance.Player.rigidbody.velocity.magnitude,Space.World);
		}
		else if (animation.IsPlaying(AniWalk.name))
		{
			if (m_CanWalk)
			{
				// Fixed step of 0.01 units per frame.
				MyTransform.position = Vector3.MoveTowards(MyTransform.position,m_CurrentMovePosition,0.01f);
				if ((m_CurrentMovePosition - MyTransform.position).magnitude < 0.001f)
				{
					// Removing the current direction leaves three entries, so Random.Range(0,3)
					// always indexes a valid one and the next leg never repeats the last
					// direction.
					List<int> tempList = new List<int>(m_RandList);
					tempList.Remove((int)m_CurrentMoveDirection);
					int i = Random.Range(0,3);
					int finalDir = tempList[i];
					m_CurrentMoveDirection = (MoveDirection)finalDir;
					if (m_CurrentMoveDirection == MoveDirection.Back)
					{
						m_CurrentMovePosition = m_BackPosition;
					}
					else if(m_CurrentMoveDirection == MoveDirection.Forward)
					{
						m_CurrentMovePosition = m_ForwardPosition;
					}
					else if(m_CurrentMoveDirection == MoveDirection.Left)
					{
						m_CurrentMovePosition = m_LeftPosition;
					}
					else
					{
						m_CurrentMovePosition = m_RightPosition;
					}
					
					// Turns to face the new point.
					Vector3 lookAt = m_CurrentMovePosition - MyTransform.position;
					lookAt = lookAt.normalized;
					MyTransform.rotation = Quaternion.LookRotation(lookAt);
				}
			}
		}
	}

	void OnTriggerEnter(Collider other)
	{
		
		CarManager carManager = other.gameObject.GetComponent<CarManager>();
		if (carManager != null)
		{
			CurrentState = ZombieState.Dead;
			carManager.HitZombie(ZombieGoldPoint);
			animation.Play(AniDead.name);
			// Ignoring the pair stops the car hitting the body again while the death clip plays.
			Physics.IgnoreCollision(other,collider);
			GameManager.Instance.GameAudioManager.PlayHitZombie();
			// Removal keeps guns from picking this zombie.
			GameManager.Instance.AllBarrierList.Remove(gameObject);
			Destroy(gameObject,animation[AniDead.name].length);
		}
	}

	/// <summary>
	/// Called by Bullet on arrival.
	/// </summary>
	public override void ShotAction (GameObject bullet)
	{
		GameManager.Instance.Player.GetComponent<CarManager>().HitZombie(ZombieGoldPoint);
		GameManager.Instance.AllBarrierList.Remove(gameObject);
		Physics.IgnoreCollision(collider,GameManager.Instance.Player.collider);
		Destroy(bullet);
		animation.Play(AniShot.name);
		Destroy(gameObject,animation[AniShot.name].length);
	}

	public override bool IsCanShot ()
	{
		if (PlayerTransform != null)
		{
			Vector3 playerForward = PlayerTransform.TransformDirection(Vector3.forward);
			Vector3 playerTargetDir = MyTransform.position - PlayerTransform.position;
			// Must be more than 0.05 units ahead of the player, as for barriers.
			if (Vector3.Dot(playerForward, playerTargetDir) <= 0.05)
			{
				return false;
			}

			// The parent's forward must point against the car's direction: the dot must be -0.5 or
			// lower, which is more than 120 degrees apart if the car direction is unit length.
			if ((Vector3.Dot(MyTransform.parent.TransformDirection(Vector3.forward),TheCarManager.GetCarMoveDirection()) > -0.5))
			{
				return false;
			}

			// Dead or already targeted zombies are refused.
			return CurrentState != ZombieState.Dead && !IsShoted;
		}
		return false;
	}
}
