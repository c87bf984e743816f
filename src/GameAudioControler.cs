using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 游戏内声音播放类
/// </summary>
public class GameAudioControler : MonoBehaviour
{
    public AudioSource BackGroundSource;//背景音乐音源
    public AudioSource EngineSource;//引擎音源
    public AudioSource NitrogenSource;//氮气音源
    public AudioSource HitBarrierSource;//撞击障碍物音源
    public AudioSource HitZombieSource;//撞击僵尸音源
    public AudioSource BarrierBombSource;//油桶爆炸音源
    public AudioSource CraterBombSource;//陨石爆炸音源
    public AudioSource OilAlarmSource;//油耗报警音源
    public AudioSource TurnSource;//跳跃音源
    public AudioSource HitHallSource;//撞击大厅音源
    public AudioSource GunSource;//枪发射音源
    public AudioSource DeadSource;//僵尸死亡音源
    public AudioClip NitrogenClip;//氮气发射音效
    public AudioClip[] BackGroundClip;//背景音乐片段
    public AudioClip OilAlarmClip;//油耗报警片段
    public AudioClip TurnClip;//跳跃音效
    public AudioClip HitHallClip;//撞击大厅音效
    public AudioClip[] OilBombClips;//油桶爆炸音效
    public AudioClip CraterBombClip;//陨石爆炸音效
    public AudioClip Gun_SmallClip;//发射音效-小
    public AudioClip Gun_MidClip;//发射音效-中
    public AudioClip Gun_BigClip;//发射音效-大
    public AudioClip DeadClip;//僵尸死亡片段
    public AudioClip HitZombieClip;//撞击僵尸片段
    public AudioSource[] AllAudioSources;//所有音源集合
    [HideInInspector]
    public List<AudioSource> PausedSources = new List<AudioSource>();//关闭声音时正在播放的音源
    public bool isSoundOn = true;//是否开启游戏音效
    /// <summary>
    /// 初始化
    /// </summary>
    void Start()
    {
    }
    /// <summary>
    /// 开始游戏后播放背景音乐
    /// </summary>
    public void GameBGMusicPlay()
    {
        // Index 1 is the in-game track and index 0 the menu track, so BackGroundClip needs at
        // least two entries. The clip is swapped even while sound is off, so turning sound on
        // plays the right track.
        BackGroundSource.clip = BackGroundClip[1];
        if (!isSoundOn)
        {
            return;
        }
        BackGroundSource.Play();
    }
    /// <summary>
    /// 游戏开始界面播放背景音乐
    /// </summary>
    public void GUIBGMusicPlay()
    {
        BackGroundSource.clip = BackGroundClip[0];
        if (!isSoundOn)
        {
            return ;
        }
        BackGroundSource.Play();
    }
    /// <summary>
    /// 播放背景音乐
    /// </summary>
    public void BGMusicPlay(bool play)
    {
        if (!isSoundOn)
        {
            return;
        }
        // Resumes or pauses the current clip without changing it; does nothing while sound is off.
        if (play)
        {
            BackGroundSource.Play();
        }
        else
        {
            BackGroundSource.Pause();
        }
    }
    /// <summary>
    /// 设置声音的播放情况
    /// </summary>
    public void SoundEnable(UICheckbox check)
    {
        // A checked box means sound off, so the flag is the inverse of isChecked.
        if (!check.isChecked)
        {
            isSoundOn = true;
            // Only the sources that were playing when sound went off start again.
            foreach (AudioSource temp in PausedSources)
            {
                temp.Play();
            }
            PausedSources.Clear();
        }
        else
        {
            isSoundOn=false;
            foreach (AudioSource temp in AllAudioSources)
            {
                if (temp.isPlaying)
                {
                    PausedSources.Add(temp);
                }
                temp.Pause();
            }
        }
    }
    /// <summary>
    /// 播放引擎声音
    /// </summary>
    public void PlayEngineSound(AudioClip engineClip)
    {
        // The clip and loop flag are set even while sound is off, so a later Play on EngineSource,
        // as in GameResume, uses the right clip.
        EngineSource.audio.clip = engineClip;
        EngineSource.loop = true;
        if (!isSoundOn)
        {
            return;
        }
        EngineSource.audio.Play();
    }
    /// <summary>
    /// 停止播放引擎声音
    /// </summary>
    public void StopEngineSound()
    {
        EngineSource.audio.Stop();
    }
    /// <summary>
    /// 播放氮气声音
    /// </summary>
    public void PlayNitrogenSound()
    {
        if (!isSoundOn)
        {
            return;
        }
        NitrogenSource.audio.PlayOneShot(NitrogenClip);
    }
    /// <summary>
    /// 停止播放氮气声音
    /// </summary>
    public void StopNitrogenSound()
    {
        NitrogenSource.audio.Stop();
    }
    /// <summary>
    /// 播放车撞到障碍后的声音
    /// </summary>
    public void PlayHitBarrer(AudioClip[] audioClips)
    {
        if (!isSoundOn)
        {
            return;
        }
        // An empty array plays nothing; Random.Range with int bounds excludes the upper bound, so
        // the index stays in range.
        if (audioClips.Length > 0)
        {
            int index = UnityEngine.Random.Range(0, audioClips.Length);
            HitBarrierSource.audio.PlayOneShot(audioClips[index]);
        }
    }
    /// <summary>
    /// 播放撞到僵尸声音
    /// </summary>
    public void PlayHitZombie()
    {
        if (!isSoundOn)
        {
            return;
        }
        HitZombieSource.audio.PlayOneShot(HitZombieClip);
    }
    /// <summary>
    /// 播放僵尸死亡声音
    /// </summary>
    public void PlayDeadSound()
    {
        if (!isSoundOn)
        {
            return;
        }
        DeadSource.audio.PlayOneShot(DeadClip);
    }
    /// <summary>
    /// 播放油桶爆炸声音
    /// </summary>
    public void PlayOilBombSound()
    {
        if (!isSoundOn)
        {
            return;
        }
        // No length check here, so OilBombClips must not be empty.
        int index = UnityEngine.Random.Range(0, OilBombClips.Length);
        BarrierBombSource.audio.PlayOneShot(OilBombClips[index]);
    }
    /// <summary>
    /// 播放陨石撞击地面声音
    /// </summary>
    public void PlayCraterBombSound()
    {
        if (!isSoundOn)
        {
            return;
        }
        CraterBombSource.audio.PlayOneShot(CraterBombClip);
    }
    /// <summary>
    /// 播放油量报警
    /// </summary>
    public IEnumerator PlayAlarmOilSound()
    {
        // Run as a coroutine; the alarm loops for three clip lengths, e.g. a 0.8 s clip sounds for
        // 2.4 s, then stops.
        if (isSoundOn)
        {
            OilAlarmSource.audio.clip = OilAlarmClip;
            OilAlarmSource.audio.loop = true;
            OilAlarmSource.audio.Play();
            yield return new WaitForSeconds(OilAlarmClip.length * 3);
            OilAlarmSource.audio.Stop();
        }      
    }
    /// <summary>
    /// 播放跳跃声音效果
    /// </summary>
    public void PlayTurnSound()
    {
        if (!isSoundOn)
        {
            return;
        }
        TurnSource.audio.PlayOneShot(TurnClip);
    }
    /// <summary>
    /// 播放撞到大厅时的播放效果
    /// </summary>
    public void PlayHitHallSound()
    {
        if (!isSoundOn)
        {
            return;
        }
        HitHallSource.audio.PlayOneShot(HitHallClip);
    }
    /// <summary>
    /// 子弹射出音效
    /// </summary>
    public void PlayShotGunSound(GunTypes gunType)
    {
        if (!isSoundOn)
        {
            return;
        }
        AudioClip ac;
        // Any gun type other than Small or Mid uses the big clip.
        if (gunType == GunTypes.Small)
        {
            ac = Gun_SmallClip;
        }
        else if (gunType == GunTypes.Mid)
        {
            ac = Gun_MidClip;
        }
        else
        {
            ac = Gun_BigClip;
        }
        GunSource.audio.PlayOneShot(ac);
    }
}
