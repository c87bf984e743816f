// Stand-in for Unity's legacy animation: clips with lengths and events, states that play on game time; clips move nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length;
        internal List<AnimationEvent> m_Events = new List<AnimationEvent>();

        public void AddEvent(AnimationEvent evt)
        {
            m_Events.Add(evt);
        }
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1f;
        public float time;
        public bool enabled;
        public float weight;

        public float length { get { return clip != null ? clip.length : 0f; } }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }
    }

    public class Animation : Behaviour
    {
        // Persistent (copied on Instantiate): the default clip and the clips with their state names.
        AnimationClip m_Clip;
        List<AnimationClip> m_Clips = new List<AnimationClip>();
        List<string> m_Names = new List<string>();
        [NonSerialized] Dictionary<string, AnimationState> m_States;

        public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; } }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                return States.TryGetValue(name, out state) ? state : null;
            }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState state in States.Values)
                    if (state.enabled) return true;
                return false;
            }
        }

        Dictionary<string, AnimationState> States
        {
            get
            {
                if (m_States == null)
                {
                    m_States = new Dictionary<string, AnimationState>();
                    for (int i = 0; i < m_Clips.Count; i++)
                        m_States[m_Names[i]] = new AnimationState { name = m_Names[i], clip = m_Clips[i] };
                }
                return m_States;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            int i = m_Names.IndexOf(newName);
            if (i >= 0) m_Clips[i] = clip;
            else
            {
                m_Names.Add(newName);
                m_Clips.Add(clip);
            }
            AnimationState state;
            if (States.TryGetValue(newName, out state)) state.clip = clip;
            else m_States[newName] = new AnimationState { name = newName, clip = clip };
        }

        public AnimationClip GetClip(string name)
        {
            int i = m_Names.IndexOf(name);
            return i >= 0 ? m_Clips[i] : null;
        }

        // Plays the default clip, under the name it was added with (or its own name).
        public bool Play()
        {
            if (m_Clip == null) return false;
            int i = m_Clips.IndexOf(m_Clip);
            if (i < 0) AddClip(m_Clip, m_Clip.name);
            return Play(i >= 0 ? m_Names[i] : m_Clip.name);
        }

        public bool Play(string animation)
        {
            AnimationState played = this[animation];
            if (played == null) return false;
            foreach (AnimationState state in States.Values)
            {
                state.enabled = false;
                state.time = 0f;
            }
            played.enabled = true;
            played.weight = 1f;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState state in States.Values)
            {
                state.enabled = false;
                state.time = 0f;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState state = this[name];
            return state != null && state.enabled;
        }

        // Nothing to pose: clips move nothing.
        public void Sample()
        {
        }

        internal static void StepAll(float dt)
        {
            foreach (Animation animation in Engine.FindAll<Animation>(true))
                if (animation.enabled && Engine.IsAlive(animation)) animation.Advance(dt);
        }

        void Advance(float dt)
        {
            List<string> messages = new List<string>();
            foreach (AnimationState state in States.Values)
            {
                if (!state.enabled) continue;
                float from = state.time;
                float to = from + dt * state.speed;
                bool ended = to >= state.length || to < 0f;
                if (ended) to = Math.Max(0f, Math.Min(to, state.length));
                if (state.clip != null)
                    foreach (AnimationEvent evt in state.clip.m_Events)
                        if (evt.time >= from && (evt.time < to || (ended && evt.time <= to)))
                            messages.Add(evt.functionName);
                state.time = ended ? 0f : to;
                if (ended) state.enabled = false;
            }
            foreach (string message in messages)
                Engine.Send(gameObject, message, null);
        }
    }
}
