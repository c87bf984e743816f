/*
 * Start-screen sound toggle that applies the same logic as GameAudioControler.SoundEnable directly
 * to its fields. Unchecking the box resumes the sources paused earlier and empties the list;
 * checking it pauses every source and records the ones that were playing.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// 游戏开始界面处理类
/// </summary>
public class GameStartUI : MonoBehaviour
{
    public UICheckbox SoundCheck;//声音控制开关
    GameAudioControler m_GameAudioControler;
    private bool m_isInit = true;//标识界面是否仍在启动初始化阶段
    void Awake()
    {
        m_GameAudioControler = Camera.mainCamera.GetComponent<GameManager>().GameAudioManager;
    }
    IEnumerator Start()
    {
        int i = 0;
        while (i < 3)
        {
            yield return new WaitForEndOfFrame();
            i++;
        }
        // Checkbox events that arrive during the first three frames after Start are ignored.
        m_isInit = false;
    }
    /// <summary>
    /// 处理游戏开始界面声音按钮事件
    /// </summary>
    public void SoundControl()
    {
        if (m_isInit)
            return;
        // A checked box means sound is off. Clearing the list after resuming keeps a later pause
        // from replaying stale sources.
        if (!SoundCheck.isChecked)
        {
            m_GameAudioControler.isSoundOn = true;
            foreach (AudioSource temp in m_GameAudioControler.PausedSources)
            {
                temp.Play();
            }
            m_GameAudioControler.PausedSources.Clear();
        }
        else
        {
            m_GameAudioControler.isSoundOn = false;
            foreach (AudioSource temp in m_GameAudioControler.AllAudioSources)
            {
                if (temp.isPlaying)
                {
                    m_GameAudioControler.PausedSources.Add(temp);
                }
                temp.Pause();
            }
        }
    }
}
