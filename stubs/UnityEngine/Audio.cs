// Stand-in for the Unity engine's audio: clips hold samples, a source plays them against the
// frame clock, and a mixer remembers the snapshot it went to. No sound is made.
using System;
using System.Collections.Generic;

namespace UnityEngine {

    public class AudioClip : Object {
        float[] data = new float[0];
        internal int samples, channels, frequency;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
        }

        public bool SetData(float[] data, int offsetSamples) {
            Array.Copy(data, 0, this.data, offsetSamples * channels, Math.Min(data.Length, this.data.Length - offsetSamples * channels));
            return true;
        }

        internal float Sample(long index, int channel) { return data[index % samples * channels + channel]; }
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public bool mute, loop;
        [NonSerialized] double startedAt = -1;
        [NonSerialized] internal List<AudioClip> oneShots = new List<AudioClip>();

        long Position { get { return (long)((Time.realtimeAsDouble - startedAt) * clip.frequency); } }

        public bool isPlaying {
            get { return startedAt >= 0 && clip != null && clip.samples > 0 && enabled && (loop || Position < clip.samples); }
        }

        public void Play() { startedAt = Time.realtimeAsDouble; }

        /// <summary>
        /// The clip is only kept in oneShots, where Unity would play it once through this source.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { oneShots.Add(clip); }

        // The samples at the play position of the playing clip; silence when nothing plays.
        public void GetOutputData(float[] samples, int channel) {
            bool playing = isPlaying && !mute;
            for (int i = 0; i < samples.Length; i++)
                samples[i] = playing ? clip.Sample(Position + i, channel) : 0;
        }
    }
}

namespace UnityEngine.Audio {

    public class AudioMixer : Object {
        internal AudioMixerSnapshot current;
    }

    public class AudioMixerSnapshot : Object {
        public AudioMixer audioMixer { get; private set; }

        public AudioMixerSnapshot(AudioMixer mixer, string name) {
            audioMixer = mixer;
            this.name = name;
        }

        /// <summary>
        /// timeToReach is ignored and the snapshot becomes current at once, where Unity blends to
        /// it over that many seconds.
        /// </summary>
        public void TransitionTo(float timeToReach) { audioMixer.current = this; }
    }
}
