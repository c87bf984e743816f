/*
 * Runs a crater's fireball: the crater mesh shows for 0.7 seconds at start, then once the player
 * is within 40 units the fireball moves toward this object's origin at a speed tied to the car's,
 * and on arrival the bomb effect plays and the crater reappears. BombObj being active marks the
 * sequence finished and stops further updates.
 */
using UnityEngine;
using System.Collections;

public class Crater : MonoBehaviour {

	public GameObject BombObj;

	public Transform FireBallTransform;

	public GameObject CraterObj;

	private CarManager m_CarManager;

	private Transform m_PlayerTransform;

	private Transform m_MyTransform;

	// Use this for initialization
	IEnumerator Start () {
		m_MyTransform = transform;
		BombObj.active = false;
		FireBallTransform.gameObject.SetActiveRecursively(false);
		yield return new WaitForSeconds(0.7f);
		CraterObj.active = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (m_CarManager == null && GameManager.Instance.Player != null)
		{
			m_PlayerTransform = GameManager.Instance.Player.transform;
			m_CarManager = GameManager.Instance.Player.GetComponent<CarManager>();
		}

		if (m_CarManager != null && !BombObj.active)
		{
			if ((m_PlayerTransform.position - m_MyTransform.position).sqrMagnitude < 1600)
			{
				if (!FireBallTransform.gameObject.active)
				{
					FireBallTransform.gameObject.SetActiveRecursively(true);
				}
				// Move speed reaches 50 when CurrentSpeed is 150; anything below 7 is raised to 7
				// so a slow car still sees the fireball land.
				float movespeed = Mathf.Lerp(0,50,m_CarManager.CurrentSpeed / 150);
				if (movespeed <= 7)
				{
					movespeed = 7;
				}
				FireBallTransform.localPosition = Vector3.MoveTowards(FireBallTransform.localPosition,Vector3.zero,Time.deltaTime * movespeed);
				// Arrival means within 0.1 units of the local origin.
				if (FireBallTransform.localPosition.sqrMagnitude <= 0.01)
				{
					BombObj.active = true;
					BombObj.particleEmitter.emit = true;
					GameManager.Instance.GameAudioManager.PlayCraterBombSound();
					StartCoroutine(NotEmit());
					CraterObj.active = true;
				}

			}

		}

	}

	/// <summary>
	/// Stops the bomb emitting one second after it starts while leaving the object active.
	/// </summary>
	IEnumerator NotEmit()
	{
		yield return new WaitForSeconds(1);
		BombObj.particleEmitter.emit = false;
	}

}
