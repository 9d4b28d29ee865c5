// Stand-in for Unity's audio: AudioSource, AudioClip and Audio.AudioMixer. No sound is made; a
// source keeps its settings and its playback state on the game's unscaled clock (audio plays on
// while Time.timeScale is 0): after Play it plays until Stop, or until its clip's length has passed
// at its pitch (looping clips play on), PlayDelayed waits first, PlayOneShot plays a clip alongside.
// A mixer keeps the values set on its exposed parameters.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine {
    public sealed class AudioClip : Object {
        private int _samples, _channels, _frequency;
        private AudioClip() { }

        /// <summary>Samples per channel.</summary>
        public int samples => _samples;
        public int channels => _channels;
        public int frequency => _frequency;
        /// <summary>Length in seconds.</summary>
        public float length => _samples / (float)_frequency;

        /// <summary>A blank clip. (A clip of 0 samples, which Unity refuses, is allowed here: it has no length and plays until stopped.)</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
            if (lengthSamples < 0) throw new ArgumentException("Length of created clip must not be negative");
            if (channels < 1) throw new ArgumentException("Number of channels in created clip must be greater than 0");
            if (frequency < 1) throw new ArgumentException("Frequency in created clip must be greater than 0");
            return new AudioClip { name = name, _samples = lengthSamples, _channels = channels, _frequency = frequency };
        }
    }

    public sealed class AudioSource : Behaviour {
        private float _volume = 1f, _pitch = 1f, _spatialBlend, _dopplerLevel = 1f;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float volume { get => _volume; set => _volume = Mathf.Clamp01(value); }
        public float pitch {
            get => _pitch;
            set { anchor(); _pitch = Mathf.Clamp(value, -3f, 3f); }
        }
        public float spatialBlend { get => _spatialBlend; set => _spatialBlend = Mathf.Clamp01(value); }
        public float dopplerLevel { get => _dopplerLevel; set => _dopplerLevel = Mathf.Clamp(value, 0f, 5f); }

        // playback: the clip position (seconds) at the moment 'since' on the unscaled clock
        [NonSerialized] private bool playing;
        [NonSerialized] private float position, since, oneShotsEnd = float.NegativeInfinity;
        [NonSerialized] internal AudioClip lastPlayed;

        static float now => Time.unscaledTime;
        float clipLength => clip == null ? 0f : clip.length;

        float currentPosition() {
            if (!playing || now <= since) return position;
            float p = position + (now - since) * Math.Abs(_pitch);
            float length = clipLength;
            if (length > 0f && p >= length) {
                if (loop) return p % length;
                playing = false;   // the clip has ended
                position = 0f;
                return 0f;
            }
            return p;
        }

        // restarts the clock from the current position (before the pitch or the position changes)
        void anchor() {
            float p = currentPosition();
            if (playing && now > since) { position = p; since = now; }
        }

        public bool isPlaying {
            get {
                currentPosition();
                return playing || now < oneShotsEnd;
            }
        }

        /// <summary>The playback position in seconds.</summary>
        public float time {
            get => currentPosition();
            set {
                anchor();
                float length = clipLength;
                position = length > 0f ? Mathf.Clamp(value, 0f, length) : Math.Max(0f, value);
            }
        }

        /// <summary>The playback position in samples of the clip.</summary>
        public int timeSamples {
            get => clip == null ? 0 : (int)(currentPosition() * clip.frequency);
            set { if (clip != null) time = value / (float)clip.frequency; }
        }

        public void Play() => PlayDelayed(0f);

        public void PlayDelayed(float delay) {
            if (clip == null || !isLive) return;
            if (playing) position = 0f;   // playing again restarts the clip
            if (clipLength > 0f && position >= clipLength) position = 0f;
            playing = true;
            since = now + Math.Max(0f, delay);
            lastPlayed = clip;
        }

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale) {
            if (clip == null) { Debug.LogError("PlayOneShot was called with a null AudioClip."); return; }
            if (!isLive) return;
            float end = _pitch == 0f ? float.PositiveInfinity : now + clip.length / Math.Abs(_pitch);
            oneShotsEnd = Math.Max(oneShotsEnd, end);
            lastPlayed = clip;
        }

        public void Stop() {
            playing = false;
            position = 0f;
            oneShotsEnd = float.NegativeInfinity;
        }

        void OnEnable() { if (playOnAwake) Play(); }
        void OnDisable() => Stop();
    }
}

namespace UnityEngine.Audio {
    public class AudioMixer : Object {
        [Serializable]
        struct Parameter { public string name; public float value; }
        private List<Parameter> parameters = new List<Parameter>();
        internal AudioMixer() { }

        /// <summary>Sets an exposed parameter; every name is exposed here.</summary>
        public bool SetFloat(string name, float value) {
            parameters.RemoveAll(p => p.name == name);
            parameters.Add(new Parameter { name = name, value = value });
            return true;
        }

        /// <summary>The value last set on the parameter; false if it was never set.</summary>
        public bool GetFloat(string name, out float value) {
            foreach (var p in parameters)
                if (p.name == name) { value = p.value; return true; }
            value = 0f;
            return false;
        }
    }
}

namespace StandIn {
    public static partial class Blank {
        /// <summary>An audio mixer with that name (Unity makes mixers in its editor only).</summary>
        public static UnityEngine.Audio.AudioMixer AudioMixer(string name) => new UnityEngine.Audio.AudioMixer { name = name };
    }

    /// <summary>What the tests may ask of the audio stand-in.</summary>
    public static class Sounds {
        /// <summary>The clip that the source last played, with Play, PlayDelayed or PlayOneShot.</summary>
        public static UnityEngine.AudioClip LastPlayed(UnityEngine.AudioSource source) => source.lastPlayed;
    }
}
