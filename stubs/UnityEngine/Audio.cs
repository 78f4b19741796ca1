// Stand-in for the game engine's API (UnityEngine): audio clips and sources. Nothing is heard: a
// source keeps the clips it was asked to play (PlayedClips) and whether its own clip is playing.
using System.Collections.Generic;

namespace UnityEngine
{
    // A clip is only its name here: hosts and the game make them with new AudioClip { name = ... }.
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float pitch { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        public List<AudioClip> PlayedClips { get; private set; } = new List<AudioClip>();

        public void Play()
        {
            PlayedClips.Add(clip);
            isPlaying = true;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayedClips.Add(clip);
        }

        public void Stop()
        {
            isPlaying = false;
        }

        internal override void OnCloned()
        {
            PlayedClips = new List<AudioClip>();
            isPlaying = false;
        }
    }
}
