// Stand-in for the Unity engine (UnityEngine.AudioSource, AudioClip, AudioListener): plain headless version for running the game's scripts.
namespace UnityEngine
{
    // No sound: the source keeps its clip, settings and play state.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        bool playing;

        public bool isPlaying { get { return playing; } }

        public void Play()
        {
            playing = clip != null;
        }

        public void Stop()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }
}
