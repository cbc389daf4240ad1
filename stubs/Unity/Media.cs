// Stand-in for Unity, not the engine itself: sound, animation, sprites and video as state that plays
// for its length on the simulated clock. Nothing is heard or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; }

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        /// <summary>
        /// pitch is never read, so Play always ends clip.length seconds later. In Unity a pitch
        /// other than 1 changes how long the clip plays.
        /// </summary>
        public float pitch = 1f;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        private bool playing;
        private double end;

        public bool isPlaying => playing && clip != null && (loop || Engine.time < end);

        public void Play()
        {
            playing = true;
            end = Engine.time + (clip?.length ?? 0f);
        }

        public void Stop() => playing = false;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        private double changed;

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
            changed = Engine.time;
        }

        /// <summary>
        /// A trigger stays true until it is set again, unlike Unity, which resets it once a
        /// transition uses it.
        /// </summary>
        public void SetTrigger(string name) => SetBool(name, true);
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;

        /// <summary>Every state lasts one second from the last parameter change.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo((float)(Engine.time - changed));

        public bool IsInTransition(int layerIndex) => false;
    }

    public readonly struct AnimatorStateInfo
    {
        public float normalizedTime { get; }
        public AnimatorStateInfo(float normalizedTime) => this.normalizedTime = normalizedTime;
    }

    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;
    }

    public class AudioMixer : Object
    {
        internal readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        /// <summary>
        /// This always returns true, while Unity returns false for a name that is not an exposed
        /// parameter.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler loopPointReached;
        public double length;
        private double end;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            end = Engine.time + length;
        }

        internal void Tick()
        {
            if (!isPlaying || Engine.time < end) return;
            isPlaying = false;
            loopPointReached?.Invoke(this);
        }
    }
}
