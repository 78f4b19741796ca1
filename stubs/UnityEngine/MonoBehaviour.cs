// Stand-in for the game engine's API (UnityEngine): Behaviour, MonoBehaviour, coroutines and Invoke.
using System.Collections;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                Engine.Sync(this);
            }
        }

        internal override bool enabledSelf
        {
            get { return _enabled; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs the routine at once up to its first yield; returns null (with an error) on an inactive object.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.coroutines.ForEach(c =>
            {
                if (c.owner == this && c.routine == routine)
                {
                    c.done = true;
                }
            });
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine is not null && routine.owner == this)
            {
                routine.done = true;
            }
        }

        public void Invoke(string methodName, float time)
        {
            Engine.Later(this, methodName, time, () =>
            {
                if (!Engine.CallByName(this, methodName, null, 0))
                {
                    Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                }
            });
        }

        public void CancelInvoke(string methodName)
        {
            Engine.timers.RemoveAll(t => t.owner == this && t.name == methodName);
        }

        public void CancelInvoke()
        {
            Engine.timers.RemoveAll(t => t.owner == this);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Coroutine.Step does not handle this, so yielding it waits until the next frame like any
    /// other value. Unity resumes it at the end of the same frame.
    /// </summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// Yielding this waits one frame here, not until any operation completes.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        private double _resumeAt;
        private int _resumeFrame;
        private Coroutine _waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready
        {
            get { return !done && Time.frameCount >= _resumeFrame && Time.timeExact + 1e-5 >= _resumeAt && (_waitFor is null || _waitFor.done); }
        }

        // Advances to the next yield and records what it waits for.
        internal void Step()
        {
            _waitFor = null;
            _resumeAt = 0;
            _resumeFrame = Time.frameCount + 1;
            bool more = false;
            Engine.Run(() => more = routine.MoveNext());
            if (!more || owner.destroyed)
            {
                done = true;
                // A coroutine waiting for this one goes on at once.
                Engine.coroutines.FindAll(c => c._waitFor == this && !c.done).ForEach(c => c.Step());
                return;
            }
            switch (routine.Current)
            {
                case WaitForSeconds w:
                    _resumeAt = Time.timeExact + w.seconds;
                    break;
                case Coroutine c:
                    _waitFor = c;
                    break;
                case IEnumerator nested:
                    _waitFor = owner.StartCoroutine(nested);
                    break;
            }
        }
    }
}
