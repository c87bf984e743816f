/*
 * Tracks which tutorial hints still need showing and toggles their mesh renderers. Each hint's
 * completion count is stored with PlayerPrefsX under the enum name plus key; Awake marks a hint
 * needed while that count is under its limit, and hiding a needed hint clears the flag and
 * increments the count, so each hint counts at most once per load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NewPlayerGuide : MonoBehaviour {

	public GameObject Boost;

	public GameObject Nitrogen;

	public GameObject HP;

	public GameObject TurnLeft;

	public GameObject TurnRight;
	
	public GameObject Wave;

	[HideInInspector]
	public Dictionary<NewerGuides,bool> DicIsNeedGuide = new Dictionary<NewerGuides,bool>();
	
	private Dictionary<NewerGuides,GameObject> m_DicGuideObject = new Dictionary<NewerGuides, GameObject>();

	/// <summary>
	/// Appended to every preference name built from a guide value.
	/// </summary>
	public string key = "22";
	void Awake()
	{
		m_DicGuideObject.Add(NewerGuides.Guide_Boost,Boost);
		m_DicGuideObject.Add(NewerGuides.Guide_HP,HP);
		m_DicGuideObject.Add(NewerGuides.Guide_Nitrogen,Nitrogen);
		m_DicGuideObject.Add(NewerGuides.Guide_TurnLeft,TurnLeft);
		m_DicGuideObject.Add(NewerGuides.Guide_TurnRight,TurnRight);
		m_DicGuideObject.Add(NewerGuides.Guide_Wave,Wave);


		// Every NewerGuides value must have been added to m_DicGuideObject above, or the indexer
		// throws.
		foreach (NewerGuides guideName in System.Enum.GetValues(typeof(NewerGuides)))
		{
			DicIsNeedGuide.Add(guideName,false);
			m_DicGuideObject[guideName].GetComponent<MeshRenderer>().enabled = false;

			// Boost is shown in up to four sessions, the others in two.
			int maxShowTime = 2;
			if (guideName == NewerGuides.Guide_Boost)
			{
				maxShowTime = 4;
			}
			// A missing entry yields an empty array and counts as never shown.
			if (PlayerPrefsX.GetIntArray(guideName.ToString() + key).Length <= 0 || PlayerPrefsX.GetIntArray(guideName.ToString() + key)[0] < maxShowTime)
			{
				DicIsNeedGuide[guideName] = true;
			}
			
		}
	}

	/// <summary>
	/// Only hides renderers; need flags and stored counts stay as they are.
	/// </summary>
	public void HideAllGuideObject()
	{
		foreach(GameObject guideObj in m_DicGuideObject.Values)
		{
			if (guideObj && guideObj.active)
			{
				guideObj.GetComponent<MeshRenderer>().enabled = false;
			}
		}
	}
	
	void AddGuidePlayerPrefsValue(NewerGuides guideName)
	{
		int newGuideTime = 0;
		if (PlayerPrefsX.GetIntArray(guideName.ToString() + key).Length > 0)
		{
			newGuideTime = PlayerPrefsX.GetIntArray(guideName.ToString() + key)[0];
		}
		 
		newGuideTime += 1;

	    // Stored as a one-element array holding the new count.
	    PlayerPrefsX.SetIntArray(guideName.ToString() + key,new int[]{newGuideTime});
	}
	
	public void ShowNewerGuide(NewerGuides guideName,bool isShow,float showTime)
	{
		if (isShow)
		{
			// Showing is skipped when the hint is no longer needed or already visible; a positive
			// showTime schedules the hide that records completion.
			if (DicIsNeedGuide[guideName] && !m_DicGuideObject[guideName].GetComponent<MeshRenderer>().enabled)
			{
				m_DicGuideObject[guideName].GetComponent<MeshRenderer>().enabled = true;
				if (showTime > 0)
				{
					StartCoroutine(HideNewerGuide(guideName, showTime));
				}
			}
		}
		else
		{
			if (DicIsNeedGuide[guideName])
			{
				DicIsNeedGuide[guideName] = false;
				AddGuidePlayerPrefsValue(guideName);
				m_DicGuideObject[guideName].GetComponent<MeshRenderer>().enabled = false;
			}
		}
	}
	
	IEnumerator HideNewerGuide(NewerGuides guideName,float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		ShowNewerGuide(guideName,false,0);
	}

}
