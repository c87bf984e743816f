/*
 * Pause-screen sound toggle. Start waits for three end-of-frame yields, copies the current sound
 * state into the checkbox, and only then clears m_IsInit, so that setup does not reach
 * GameAudioControler.SoundEnable.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// 处理游戏暂停界面的按钮事件
/// </summary>
public class GamePause : MonoBehaviour
{
    public UICheckbox SoundSwitch;//声音开关
    GameAudioControler m_GameAudioManager;
    private bool m_IsInit = true;//标识是否是游戏启动时在处理事件
    void Awake()
    {
        m_GameAudioManager = Camera.mainCamera.GetComponent<GameManager>().GameAudioManager;
    }
    IEnumerator Start()
    {
        int i = 0;
        while (i < 3)
        {
            yield return new WaitForEndOfFrame();
            i++;
        }
        // A checked box means sound is off, hence the negation.
        SoundSwitch.isChecked = !m_GameAudioManager.isSoundOn;
        m_IsInit = false;
    }
    /// <summary>
    /// 处理音效按钮的监听事件
    /// </summary>
    void GameSoundEffect()
    {
        if (m_IsInit)
            return;
        m_GameAudioManager.SoundEnable(SoundSwitch);
    }
}
