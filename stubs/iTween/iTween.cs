// Stand-in for the iTween engine plug-in (global class iTween): RotateTo and MoveTo as the game calls
// them. Each call adds an iTween to the target that waits "delay", then turns it to "rotation"
// (Euler angles, the short way round) or moves it along "path" (at even speed through the points in
// order) over "time" on the frame loop, lands exactly on the end and removes itself. "islocal" works
// on the local values. Every tween runs linear.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear
    }

    private float _delay;
    private float _time;
    private bool _isLocal;
    private Vector3? _rotation;
    private Vector3[] _path;
    private float _elapsed;
    private bool _started;
    private Vector3 _fromEuler;

    public static void RotateTo(GameObject target, Hashtable args)
    {
        target.AddComponent<iTween>().Setup(args)._rotation = (Vector3)args["rotation"];
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        target.AddComponent<iTween>().Setup(args)._path = (Vector3[])args["path"];
    }

    private iTween Setup(Hashtable args)
    {
        _delay = Get(args, "delay", 0f);
        _time = Get(args, "time", 1f);
        _isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
        return this;
    }

    private static float Get(Hashtable args, string key, float fallback)
    {
        return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : fallback;
    }

    private void Update()
    {
        _elapsed += Time.deltaTime;
        if (_elapsed < _delay)
        {
            return;
        }
        if (!_started)
        {
            _started = true;
            _fromEuler = _isLocal ? transform.localEulerAngles : transform.eulerAngles;
            var from = _isLocal ? transform.localPosition : transform.position;
            if (_path != null && (_path.Length == 0 || _path[0] != from))
            {
                var path = new Vector3[_path.Length + 1];
                path[0] = from;
                _path.CopyTo(path, 1);
                _path = path;
            }
        }

        float t = _time <= 0f ? 1f : Mathf.Clamp01((_elapsed - _delay) / _time);
        if (_rotation.HasValue)
        {
            Vector3 to = _rotation.Value;
            Vector3 euler = t >= 1f ? to : new Vector3(TurnTo(_fromEuler.x, to.x, t), TurnTo(_fromEuler.y, to.y, t), TurnTo(_fromEuler.z, to.z, t));
            if (_isLocal)
            {
                transform.localEulerAngles = euler;
            }
            else
            {
                transform.eulerAngles = euler;
            }
        }
        if (_path != null)
        {
            Vector3 position = t >= 1f ? _path[_path.Length - 1] : PointAlongPath(t);
            if (_isLocal)
            {
                transform.localPosition = position;
            }
            else
            {
                transform.position = position;
            }
        }
        if (t >= 1f)
        {
            Destroy(this);
        }
    }

    private static float TurnTo(float from, float to, float t)
    {
        float delta = ((to - from) % 360f + 540f) % 360f - 180f;
        return from + delta * t;
    }

    private Vector3 PointAlongPath(float t)
    {
        float length = 0f;
        for (int i = 1; i < _path.Length; i++)
        {
            length += Vector3.Distance(_path[i - 1], _path[i]);
        }
        float left = length * t;
        for (int i = 1; i < _path.Length; i++)
        {
            float segment = Vector3.Distance(_path[i - 1], _path[i]);
            if (left <= segment && segment > 0f)
            {
                return Vector3.Lerp(_path[i - 1], _path[i], left / segment);
            }
            left -= segment;
        }
        return _path[_path.Length - 1];
    }
}
