// Stand-in for the game engine's API (UnityEngine): Animator with parameters, triggers and host-driven states.
using System.Collections.Generic;
using UnityEngine.Experimental.Director;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly string _name;

        internal AnimatorStateInfo(string name, float length, float normalizedTime)
        {
            _name = name;
            this.length = length;
            this.normalizedTime = normalizedTime;
        }

        public float length { get; }
        public float normalizedTime { get; }

        public bool IsName(string name)
        {
            return _name == name;
        }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, AnimatorControllerPlayable controller)
        {
        }
    }

    // Keeps parameters and triggers (Triggers, in order); the host plays the controller's part with
    // AddBehaviour and SetState.
    public class Animator : Behaviour
    {
        private Dictionary<string, object> _parameters = new Dictionary<string, object>();
        private Dictionary<string, List<StateMachineBehaviour>> _behaviours = new Dictionary<string, List<StateMachineBehaviour>>();
        private float _stateLength = 1f;
        private double _stateStart;

        public List<string> Triggers { get; private set; } = new List<string>();
        public string CurrentState { get; private set; }

        public void SetTrigger(string name)
        {
            Triggers.Add(name);
            // The trigger stays true here until it is set again, as no transition consumes it; in
            // Unity a transition that fires on a trigger resets it.
            _parameters[name] = true;
        }

        /// <summary>
        /// Any name is taken here and kept as a new parameter, and a name never set reads as
        /// default through Get; Unity's Animator knows only its controller's parameters and logs a
        /// warning for any other name.
        /// </summary>
        public void SetBool(string name, bool value) => _parameters[name] = value;
        public void SetInteger(string name, int value) => _parameters[name] = value;
        public int GetInteger(string name) => Get<int>(name);
        public void SetFloat(string name, float value) => _parameters[name] = value;
        public float GetFloat(string name) => Get<float>(name);

        private T Get<T>(string name)
        {
            return _parameters.TryGetValue(name, out var v) && v is T t ? t : default;
        }

        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            foreach (var list in _behaviours.Values)
            {
                var found = list.Find(b => b is T);
                if (found is not null)
                {
                    return (T)found;
                }
            }
            return null;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // layerIndex is ignored here: every layer reports the one state SetState last entered,
            // while Unity keeps a state per layer.
            return new AnimatorStateInfo(CurrentState, _stateLength, (float)((Time.timeExact - _stateStart) / _stateLength));
        }

        public void AddBehaviour(string stateName, StateMachineBehaviour behaviour)
        {
            if (!_behaviours.TryGetValue(stateName, out var list))
            {
                _behaviours[stateName] = list = new List<StateMachineBehaviour>();
            }
            list.Add(behaviour);
        }

        // Exits the current state's behaviours (both OnStateExit overloads), then enters the new state's.
        public void SetState(string stateName, float length = 1f)
        {
            if (CurrentState is not null && _behaviours.TryGetValue(CurrentState, out var leaving))
            {
                var info = GetCurrentAnimatorStateInfo(0);
                foreach (var b in leaving.ToArray())
                {
                    Engine.Run(() => b.OnStateExit(this, info, 0));
                    Engine.Run(() => b.OnStateExit(this, info, 0, default));
                }
            }
            CurrentState = stateName;
            _stateLength = length;
            _stateStart = Time.timeExact;
            if (_behaviours.TryGetValue(stateName, out var entering))
            {
                var info = GetCurrentAnimatorStateInfo(0);
                foreach (var b in entering.ToArray())
                {
                    Engine.Run(() => b.OnStateEnter(this, info, 0));
                }
            }
        }

        // The copy gets its own parameters and its own copies of the behaviours, as the engine does.
        internal override void OnCloned()
        {
            _parameters = new Dictionary<string, object>(_parameters);
            Triggers = new List<string>();
            var copies = new Dictionary<StateMachineBehaviour, StateMachineBehaviour>();
            var states = new Dictionary<string, List<StateMachineBehaviour>>();
            foreach (var pair in _behaviours)
            {
                states[pair.Key] = pair.Value.ConvertAll(b =>
                {
                    if (!copies.TryGetValue(b, out var copy))
                    {
                        copies[b] = copy = Instantiate(b);
                    }
                    return copy;
                });
            }
            _behaviours = states;
        }
    }
}

namespace UnityEngine.Experimental.Director
{
    public struct AnimatorControllerPlayable
    {
    }
}
