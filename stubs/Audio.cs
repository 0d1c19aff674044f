// Stand-in of the Unity engine: sound (AudioClip, AudioSource) and animation (Animator, Animation,
// AnimationClip). Nothing is heard or drawn: a source plays for its clip's length (in real time,
// as audio ignores timeScale), an animation for its clip's length in game time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Blank placeholder sound: a name and a length in seconds.</summary>
    public class AudioClip : Object
    {
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    public class AudioSource : Behaviour
    {
        [NonSerialized] bool playing;
        [NonSerialized] float startedAt;
        [NonSerialized] float offset;
        [NonSerialized] float oneShotEnd;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }

        /// <summary>The playback position in seconds.</summary>
        public float time
        {
            get { return playing ? Time.realtime - startedAt : offset; }
            set
            {
                offset = value;
                startedAt = Time.realtime - value;
            }
        }

        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled)
                {
                    return false;
                }
                bool main = playing && !(clip is null) && (loop || Time.realtime - startedAt < clip.length);
                return main || Time.realtime < oneShotEnd;
            }
        }

        public void Play()
        {
            playing = true;
            startedAt = Time.realtime - offset;
            offset = 0f;
        }

        public void Stop()
        {
            playing = false;
            offset = 0f;
            oneShotEnd = 0f;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (!(clip is null))
            {
                oneShotEnd = Math.Max(oneShotEnd, Time.realtime + clip.length);
            }
        }
    }

    /// <summary>Placeholder animation clip: a name and a length in seconds.</summary>
    public class AnimationClip : Object
    {
        public AnimationClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    /// <summary>
    /// Keeps its parameters. The game's animator controllers are assets, so the host gives the
    /// reaction one would (OnParameterSet: bools with their value, triggers with null; OnPlay: states).
    /// </summary>
    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        /// <summary>Stand-in only: called with (animator, parameter, value) on SetBool and SetTrigger (value null).</summary>
        public Action<Animator, string, object> OnParameterSet;

        /// <summary>Stand-in only: called with (animator, state) on Play.</summary>
        public Action<Animator, string> OnPlay;

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
            OnParameterSet?.Invoke(this, name, value);
        }

        public bool GetBool(string name)
        {
            return parameters.TryGetValue(name, out object v) && v is bool b && b;
        }

        public void SetTrigger(string name)
        {
            parameters[name] = null;
            OnParameterSet?.Invoke(this, name, null);
        }

        public void Play(string stateName)
        {
            OnPlay?.Invoke(this, stateName);
        }

        public void Stop()
        {
        }
    }

    public class Animation : Behaviour
    {
        readonly List<AnimationClip> clips = new List<AnimationClip>();
        [NonSerialized] AnimationClip current;
        [NonSerialized] float startedAt;

        /// <summary>The default clip, played by Play().</summary>
        public AnimationClip clip { get; set; }

        /// <summary>Stand-in only: called with (animation, clip name) when a clip starts.</summary>
        public Action<Animation, string> OnPlay;

        public void AddClip(AnimationClip clip, string newName)
        {
            clips.Add(clip.name == newName ? clip : new AnimationClip(newName, clip.length));
        }

        public bool isPlaying
        {
            get { return !(current is null) && isActiveAndEnabled && Time.time < startedAt + current.length; }
        }

        public bool Play()
        {
            return Begin(clip);
        }

        public bool Play(string animation)
        {
            return Begin(clips.Find(c => c.name == animation) ?? (clip?.name == animation ? clip : null));
        }

        bool Begin(AnimationClip c)
        {
            if (c is null)
            {
                return false;
            }
            current = c;
            startedAt = Time.time;
            OnPlay?.Invoke(this, c.name);
            return true;
        }
    }
}
