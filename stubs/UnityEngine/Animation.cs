// Part of a stand-in for the Unity engine that lets the game's scripts run here.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    // A clip is only a name and a length here: nothing is animated.
    public sealed class AnimationClip : Object
    {
        public float length { get; internal set; }
    }

    // A playing state's time moves by deltaTime × speed each frame; once it leaves
    // [0, length] the state stops and rewinds.
    public sealed class AnimationState
    {
        internal readonly AnimationClip clip;
        internal bool playing;

        internal AnimationState(AnimationClip clip)
        {
            this.clip = clip;
            speed = 1f;
        }

        public float time { get; set; }

        public float speed { get; set; }

        public float length
        {
            get { return clip.length; }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }
    }

    public class Animation : Behaviour
    {
        [SerializeField]
        List<AnimationClip> m_Animations = new List<AnimationClip>();
        readonly List<AnimationState> states = new List<AnimationState>();

        internal void AddClip(AnimationClip clip)
        {
            m_Animations.Add(clip);
        }

        List<AnimationState> States()
        {
            for (int i = states.Count; i < m_Animations.Count; i++)
            {
                states.Add(new AnimationState(m_Animations[i]));
            }
            return states;
        }

        public AnimationState this[string name]
        {
            get { return States().Find(state => state.clip.name == name); }
        }

        public bool isPlaying
        {
            get { return States().Exists(state => state.playing); }
        }

        public bool IsPlaying(string name)
        {
            AnimationState state = this[name];
            return state != null && state.playing;
        }

        // The first clip.
        public bool Play()
        {
            // Unity's parameterless Play plays the default clip held in its clip property; this
            // one takes the first clip in the list.
            return Play(PlayMode.StopSameLayer);
        }

        public bool Play(PlayMode mode)
        {
            return States().Count > 0 && Play(states[0].clip.name, mode);
        }

        public bool Play(string animation)
        {
            return Play(animation, PlayMode.StopSameLayer);
        }

        // Plays from the state's current time; the other states stop (one layer here).
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState played = this[animation];
            if (played == null)
            {
                Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState state in states)
            {
                if (state != played)
                {
                    Stop(state);
                }
            }
            played.playing = true;
            return true;
        }

        // No blending here: the clip simply plays.
        public void CrossFade(string animation, float fadeLength, PlayMode mode)
        {
            Play(animation, mode);
        }

        public void Stop()
        {
            foreach (AnimationState state in States())
            {
                Stop(state);
            }
        }

        static void Stop(AnimationState state)
        {
            state.playing = false;
            state.time = 0f;
        }

        internal void Advance(float deltaTime)
        {
            foreach (AnimationState state in States())
            {
                if (state.playing)
                {
                    state.time += deltaTime * state.speed;
                    // Unlike Unity, where a looping wrap mode keeps a clip running past its end,
                    // every state here stops and rewinds at either end.
                    if (state.time > state.length || state.time < 0f)
                    {
                        Stop(state);
                    }
                }
            }
        }
    }
}
