// Stands in for the iTween tweening plug-in: Hash, MoveTo, ScaleTo, RotateTo, Stop and EaseType, as the scripts call them.
// Keys read: position, scale or rotation (a Vector3; world position and rotation, local scale), path (a Vector3[]),
// time, easetype (an EaseType), oncomplete, oncompletetarget, oncompleteparams. Each tween is an iTween behaviour
// added to the moved object; it eases the transform each frame and, at its end, sends "oncomplete" (with
// "oncompleteparams") to "oncompletetarget" (the moved object by default).
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInOutSine,
        easeOutCubic,
        easeOutExpo,
    }

    private enum Kind
    {
        Move,
        Scale,
        Rotate,
    }

    private Kind _kind;
    private Vector3? _to;
    private Vector3[] _path;
    private float _time = 1f;
    private EaseType _ease = EaseType.easeOutExpo;
    private string _onComplete;
    private GameObject _onCompleteTarget;
    private object _onCompleteParams;

    private bool _started;
    private float _elapsed;
    private Vector3 _from;
    private Vector3 _end;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable ht = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            ht[args[i]] = args[i + 1];
        }
        return ht;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Move, "position");
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Scale, "scale");
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Rotate, "rotation");
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            Destroy(tween);
        }
    }

    // The arguments are read at once: callers may clear and reuse the table right after the call.
    private static void Launch(GameObject target, Hashtable args, Kind kind, string toKey)
    {
        Hashtable a = new Hashtable();
        foreach (DictionaryEntry entry in args)
        {
            a[entry.Key.ToString().ToLower()] = entry.Value;
        }
        iTween tween = target.AddComponent<iTween>();
        tween._kind = kind;
        if (a[toKey] != null)
        {
            tween._to = (Vector3)a[toKey];
        }
        if (a["path"] is Vector3[])
        {
            tween._path = (Vector3[])((Vector3[])a["path"]).Clone();
        }
        tween._time = ToFloat(a["time"]) ?? 1f;
        if (a["easetype"] is EaseType)
        {
            tween._ease = (EaseType)a["easetype"];
        }
        tween._onComplete = a["oncomplete"] as string;
        tween._onCompleteTarget = a["oncompletetarget"] as GameObject ?? target;
        tween._onCompleteParams = a["oncompleteparams"];
    }

    private static float? ToFloat(object value)
    {
        if (value == null)
        {
            return null;
        }
        return System.Convert.ToSingle(value);
    }

    void Update()
    {
        if (!_started)
        {
            Begin();
        }
        _elapsed += Time.deltaTime;
        float t = _time > 0 ? Mathf.Clamp01(_elapsed / _time) : 1f;
        Apply(Ease(t));
        if (t >= 1f)
        {
            Destroy(this);
            if (_onComplete != null && _onCompleteTarget != null)
            {
                if (_onCompleteParams == null)
                {
                    _onCompleteTarget.SendMessage(_onComplete);
                }
                else
                {
                    _onCompleteTarget.SendMessage(_onComplete, _onCompleteParams);
                }
            }
        }
    }

    // The start values are taken in the tween's first frame.
    private void Begin()
    {
        _started = true;
        _from = Current();
        _end = _to ?? _from;
    }

    private Vector3 Current()
    {
        switch (_kind)
        {
            case Kind.Scale:
                return transform.localScale;
            case Kind.Rotate:
                return transform.eulerAngles;
            default:
                return transform.position;
        }
    }

    private void Apply(float e)
    {
        Vector3 v = _kind == Kind.Move && _path != null && _path.Length > 0 ? OnPath(e) : _from + (_end - _from) * e;
        switch (_kind)
        {
            case Kind.Scale:
                transform.localScale = v;
                break;
            case Kind.Rotate:
                transform.eulerAngles = v;
                break;
            default:
                transform.position = v;
                break;
        }
    }

    // The point at fraction e of the path's length, the path being straight lines between its points.
    private Vector3 OnPath(float e)
    {
        float total = 0f;
        for (int i = 1; i < _path.Length; i++)
        {
            total += Vector3.Distance(_path[i - 1], _path[i]);
        }
        float left = total * e;
        for (int i = 1; i < _path.Length; i++)
        {
            float length = Vector3.Distance(_path[i - 1], _path[i]);
            if (left <= length && length > 0f)
            {
                return _path[i - 1] + (_path[i] - _path[i - 1]) * (left / length);
            }
            left -= length;
        }
        return _path[_path.Length - 1];
    }

    private float Ease(float t)
    {
        switch (_ease)
        {
            case EaseType.easeInOutSine:
                return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
            case EaseType.easeOutCubic:
                return 1f - Mathf.Pow(1f - t, 3f);
            case EaseType.easeOutExpo:
                return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
            default:
                return t;
        }
    }
}
