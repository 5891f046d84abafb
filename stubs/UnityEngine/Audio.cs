// Stand-in for UnityEngine's audio: sources, clips and the listener keep their state, nothing is heard (engine not rebuilt here).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        bool _playing;
        float _started;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        // A clip stops playing once its length has passed in real time, unless it loops.
        public bool isPlaying => _playing && (loop || clip != null && Time.realtimeSinceStartup - _started < clip.length);
        public void Play() { _playing = true; _started = Time.realtimeSinceStartup; }
        public void Stop() { _playing = false; }
        public void Pause() { _playing = false; }
    }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
        public static float volume { get; set; } = 1f;
    }
}
