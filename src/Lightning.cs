/*
 * Spawns short-lived lightning ahead of the living player, checked once a second after a start
 * delay of 2 to 4 seconds.
 */
using UnityEngine;

public class Lightning : MonoBehaviour {

	private int m_NextInstanteTime;

	// Use this for initialization
	void Start () {
		InvokeRepeating("CreateLightning",Random.Range(2,5),1);
	}

	private void CreateLightning()
	{
		if (GameManager.Instance.Player != null && GameManager.Instance.Player.GetComponent<CarManager>().IsAlive())
		{
			if (m_NextInstanteTime <= 0)
			{
				// A random point up to 25 units to either side and 30 to 80 ahead, dropped to
				// ground height.
				Vector3 effectPos = GameManager.Instance.Player.transform.TransformPoint(Random.Range(-25f,25f),0,Random.Range(30f,80f));
				GameObject effect = Instantiate(GameManager.Instance.Pre_Lightning) as GameObject;
				effect.transform.position =  new Vector3(effectPos.x,0,effectPos.z);
				Destroy(effect,0.7f);
				
				// The counter of 3 to 6 falls by one per tick, so strikes land 4 to 7 seconds
				// apart.
				m_NextInstanteTime = Random.Range(3,7);
			}
			else
			{
				m_NextInstanteTime -= 1;
			}
		}
	}

}
