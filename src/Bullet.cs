/*
 * Homes a bullet onto its target each frame and, on arrival, hands it to the target's ShotAction.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

	private Transform m_MyTransform;

	[HideInInspector]
	public Transform TargetTransform;

	private bool m_ReachPos;

	// Use this for initialization
	void Start () {
		m_MyTransform = transform;
	
	}
	
	// Update is called once per frame
	void Update () {
		if (TargetTransform && GameManager.Instance.Player)
		{
			// Speed is the player car's speed plus 60 units per second, so the bullet outruns the
			// car.
			m_MyTransform.position = Vector3.MoveTowards(m_MyTransform.position,TargetTransform.position,Time.deltaTime * (GameManager.Instance.Player.rigidbody.velocity.magnitude + 60));
			if (!m_ReachPos)
			{
				// Within 0.1 units counts as arrival; m_ReachPos makes ShotAction run only once.
				if ((m_MyTransform.position - TargetTransform.position).sqrMagnitude <= 0.01)
				{
					m_ReachPos = true;
					TargetTransform.gameObject.GetComponent<ShotBase>().ShotAction(gameObject);
				}
			}
		}
		else
		{
			// A lost target or missing player removes the bullet.
			Destroy(gameObject);
		}
	}

}
