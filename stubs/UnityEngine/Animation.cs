// Stand-in for UnityEngine's legacy Animation: named clips with lengths and play bookkeeping, nothing is posed (engine not rebuilt here).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    public class AnimationState
    {
        internal AnimationState() { }
    }

    public class Animation : Behaviour
    {
        List<AnimationClip> _clips = new List<AnimationClip>();
        List<string> _queue = new List<string>();
        string _playing;
        float _time;
        int _owner;

        public WrapMode wrapMode { get; set; }

        // A copy made by Instantiate starts with its own lists and nothing playing.
        void Own()
        {
            if (_owner == GetInstanceID()) return;
            _owner = GetInstanceID();
            _clips = new List<AnimationClip>(_clips);
            _queue = new List<string>();
            _playing = null;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            Own();
            clip.name = newName;
            _clips.RemoveAll(c => c.name == newName);
            _clips.Add(clip);
        }

        public AnimationClip GetClip(string name) { Own(); return _clips.Find(c => c.name == name); }

        public bool isPlaying { get { Own(); return _playing != null; } }

        public bool IsPlaying(string name) { Own(); return _playing == name; }

        public bool Play(string animation)
        {
            if (GetClip(animation) == null) return false;
            _queue.Clear();
            _playing = animation;
            _time = 0;
            return true;
        }

        /// <summary>
        /// The switch happens at once, exactly like Play, with no blending over fadeLength as Unity
        /// does.
        /// </summary>
        public void CrossFade(string animation, float fadeLength = 0.3f) => Play(animation);

        public AnimationState PlayQueued(string animation)
        {
            AnimationClip c = GetClip(animation);
            if (c == null) return null;
            if (_playing == null) { _playing = animation; _time = 0; }
            else _queue.Add(animation);
            // The returned state carries no data, whereas Unity's AnimationState exposes the
            // queued clip's time, speed and weight.
            return new AnimationState();
        }

        public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f) => PlayQueued(animation);

        public void Stop() { Own(); _queue.Clear(); _playing = null; }

        void Advance(float dt)
        {
            Own();
            if (_playing == null) return;
            _time += dt;
            AnimationClip c = GetClip(_playing);
            WrapMode w = c == null ? WrapMode.Once : c.wrapMode == WrapMode.Default ? wrapMode : c.wrapMode;
            if (c != null && (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever || _time < c.length)) return;
            _playing = null;
            if (_queue.Count > 0) { _playing = _queue[0]; _queue.RemoveAt(0); _time = 0; }
        }

        internal static void Simulate(float dt)
        {
            foreach (Animation a in Engine.ActiveComponents<Animation>())
                if (a.enabled) a.Advance(dt);
        }
    }
}
