// Stand-in for the game engine's API (UnityEngine): the legacy Animation component with host-given clips.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

        public float length { get; set; }

        public void AddEvent(AnimationEvent evt)
        {
            events.Add(evt);
            events.Sort((a, b) => a.time.CompareTo(b.time));
        }
    }

    public class AnimationEvent
    {
        public float time { get; set; }
        public string functionName { get; set; }
    }

    public class AnimationState
    {
        internal readonly AnimationClip clip;
        internal int nextEvent;

        internal AnimationState(AnimationClip clip, string name)
        {
            this.clip = clip;
            this.name = name;
        }

        public string name { get; }
        public float length => clip.length;
        public float time { get; set; }
    }

    // Play records the clip name in PlayedClips; each Engine.Step advances the playing clip, sends its
    // events (SendMessage to the GameObject) and stops it at its length.
    public class Animation : Behaviour
    {
        private Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
        private AnimationState _playing;

        public List<string> PlayedClips { get; private set; } = new List<string>();

        public bool isPlaying => _playing is not null;

        public AnimationState this[string name] => _states.TryGetValue(name, out var s) ? s : null;

        public void AddClip(AnimationClip clip, string newName)
        {
            _states[newName] = new AnimationState(clip, newName);
        }

        public bool Play(string animation)
        {
            var s = this[animation];
            if (s is null)
            {
                return false;
            }
            PlayedClips.Add(animation);
            s.time = 0f;
            s.nextEvent = 0;
            _playing = s;
            return true;
        }

        public void Stop()
        {
            _playing = null;
        }

        public bool IsPlaying(string name)
        {
            return _playing?.name == name;
        }

        internal void Advance(float deltaTime)
        {
            var s = _playing;
            if (s is null)
            {
                return;
            }
            s.time += deltaTime;
            var events = s.clip.events;
            while (_playing == s && s.nextEvent < events.Count && events[s.nextEvent].time <= s.time + 1e-5f)
            {
                var e = events[s.nextEvent++];
                gameObject.SendMessage(e.functionName, e);
            }
            // Every clip stops here once its length is reached, whatever its wrap mode; Unity's
            // legacy Animation keeps playing a clip whose wrap mode is WrapMode.Loop.
            if (_playing == s && s.time + 1e-5f >= s.length)
            {
                _playing = null;
            }
        }

        internal override void OnCloned()
        {
            var states = new Dictionary<string, AnimationState>();
            foreach (var pair in _states)
            {
                states[pair.Key] = new AnimationState(pair.Value.clip, pair.Key);
            }
            _states = states;
            _playing = null;
            PlayedClips = new List<string>();
        }
    }
}
