// Stand-in for the Unity engine's AudioSource and AudioClip (own code, written from the game's calls).
using System;

namespace UnityEngine
{
    /// <summary>A sound asset; only its length matters here.</summary>
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>
    /// Plays clips silently. isPlaying holds from Play until the clip's length divided by the pitch has
    /// passed (forever when looping), and likewise for each PlayOneShot; Stop ends both.
    /// </summary>
    public class AudioSource : Behaviour
    {
        private bool looping;
        private double playEnd = double.NegativeInfinity;
        private double oneShotEnd = double.NegativeInfinity;

        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public float pitch { get; set; } = 1;

        public bool isPlaying => looping || Time.time < playEnd - 1e-4 || Time.time < oneShotEnd - 1e-4;

        private double EndOf(AudioClip c) => Time.time + (pitch == 0 ? double.PositiveInfinity : c.length / Math.Abs(pitch));

        public void Play()
        {
            if (clip != null)
            {
                looping = loop;
                playEnd = EndOf(clip);
            }
        }

        public void Stop()
        {
            looping = false;
            playEnd = oneShotEnd = double.NegativeInfinity;
        }

        public void PlayOneShot(AudioClip oneShot) => PlayOneShot(oneShot, 1);

        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            if (oneShot != null)
            {
                oneShotEnd = Math.Max(oneShotEnd, EndOf(oneShot));
            }
        }
    }
}
