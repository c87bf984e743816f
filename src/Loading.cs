using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour {
	public UISlider LoadPercentSlider;
	
	public UILabel LoadPercentLabel;
	// Use this for initialization
	private AsyncOperation m_async;

	IEnumerator Start () 
	{
		// Loads the level with build index 1. The first part of Start runs before any Update, so
		// m_async is set.
		m_async = Application.LoadLevelAsync(1);
		yield return m_async;
	}
	
	// Update is called once per frame
	void Update ()
	{
		LoadPercentSlider.sliderValue = m_async.progress;
		// A progress of 0.456 shows as "45%".
		LoadPercentLabel.text = Mathf.FloorToInt(m_async.progress * 100) + "%";
	}
}
