// Stand-in for Unity's audio: sources print what they would play instead of sounding it.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1f;
        [NonSerialized] bool m_Playing;
        [NonSerialized] float m_StartTime;

        // A clip that does not loop ends after its length (in game time).
        public bool isPlaying
        {
            get { return m_Playing && clip != null && (loop || Time.time - m_StartTime < clip.length); }
        }

        // Plays clip from the start; a disabled source or one on an inactive object stays silent, as in Unity.
        public void Play()
        {
            if (clip == null || !CanPlay) return;
            m_Playing = true;
            m_StartTime = Time.time;
            Console.WriteLine("audio: " + gameObject.name + " plays " + clip.name);
        }

        public void Pause()
        {
            m_Playing = false;
        }

        public void Stop()
        {
            m_Playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null || !CanPlay) return;
            Console.WriteLine("audio: " + gameObject.name + " plays " + clip.name);
        }

        bool CanPlay
        {
            get
            {
                if (enabled && gameObject.activeInHierarchy) return true;
                Debug.LogWarning("Can not play a disabled audio source");
                return false;
            }
        }
    }
}
