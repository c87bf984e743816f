/*
 * Drives the boost exhaust effect: StartUpNitrogen and ReduceNitrogen share one repeating
 * SetNitrogen call every 0.3 seconds that ramps a level up or down in 0.5 steps, and the level
 * becomes the start speed of up to three particle systems. At level zero the effects and the GUI
 * speed effect are turned off; StopNitrogen does this at once and resets the level.
 */
using UnityEngine;

public class Nitrogen : MonoBehaviour {

	public GameObject NitrogenObj1;

	public GameObject NitrogenObj2;

	public GameObject NitrogenObj3;

	private float m_CurrentNitrogenValue;

	private bool m_IsAdd;

	// Use this for initialization
	void Start () {
		SetNitrogenParticle(0);
	
	}

	public void StartUpNitrogen()
	{
		m_IsAdd = true;
		// If a ramp is already running only the direction flag changes, so switching direction
		// never stacks a second repeat.
		if (!IsInvoking("SetNitrogen"))
		{
			InvokeRepeating("SetNitrogen",0,0.3f);
		}
		GameManager.Instance.GameAudioManager.PlayNitrogenSound();
	}

	public void ReduceNitrogen()
	{
		m_IsAdd = false;
		if (!IsInvoking("SetNitrogen"))
		{
			InvokeRepeating("SetNitrogen",0,0.3f);
		}
	}

	public void StopNitrogen()
	{
		if (IsInvoking("SetNitrogen"))
		{
			CancelInvoke("SetNitrogen");
		}
		GameManager.Instance.GameAudioManager.StopNitrogenSound();
		m_CurrentNitrogenValue = 0;
		SetNitrogenParticle(0);
	}

	private void SetNitrogen()
	{
		if (m_IsAdd)
		{
			// Climbs 0, 0.5, 1, 1.5, 2 and then holds at 2 while the repeat keeps running.
			if (m_CurrentNitrogenValue < 2)
			{
				m_CurrentNitrogenValue += 0.5f;
			}
		}
		else
		{
			// From 2 it reaches 0 in four ticks and the particles hide; the next tick goes below
			// 0, clamps, stops the sound and cancels the repeat.
			m_CurrentNitrogenValue -= 0.5f;
			if (m_CurrentNitrogenValue < 0)
			{
				m_CurrentNitrogenValue = 0;
				GameManager.Instance.GameAudioManager.StopNitrogenSound();
				CancelInvoke("SetNitrogen");
			}
		}

		SetNitrogenParticle(m_CurrentNitrogenValue);
	}

	/// <summary>
	/// Null objects are skipped, so fewer than three emitters can be assigned.
	/// </summary>
	private void SetNitrogenParticle(float nitrogenValue)
	{
		if (nitrogenValue <= 0)
		{
			if (NitrogenObj1 != null && NitrogenObj1.active)
			{
				NitrogenObj1.active = false;
			}
			if (NitrogenObj2 != null && NitrogenObj2.active)
			{
				NitrogenObj2.active = false;
			}
			if (NitrogenObj3 != null && NitrogenObj3.active)
			{
				NitrogenObj3.active = false;
			}
			if (GameManager.Instance.GameGUIManager.PlayingGUI != null)
			{
				GameManager.Instance.GameGUIManager.PlayingGUI.ShowSpeedEffect(false);
			}
		}
		else
		{
			if (NitrogenObj1 != null)
			{
				if (!NitrogenObj1.active)
				{
					NitrogenObj1.active = true;
				}
				NitrogenObj1.GetComponent<ParticleSystem>().startSpeed = nitrogenValue;
			}

			if (NitrogenObj2 != null)
			{
				if (!NitrogenObj2.active)
				{
					NitrogenObj2.active = true;
				}
				NitrogenObj2.GetComponent<ParticleSystem>().startSpeed = nitrogenValue;
			}

			if (NitrogenObj3 != null)
			{
				if (!NitrogenObj3.active)
				{
					NitrogenObj3.active = true;
				}
				NitrogenObj3.GetComponent<ParticleSystem>().startSpeed = nitrogenValue;
			}
			if (GameManager.Instance.GameGUIManager.PlayingGUI != null)
			{
				GameManager.Instance.GameGUIManager.PlayingGUI.ShowSpeedEffect(true);
			}
		}
	}
}
