// Replaces iTween: MoveTo and ShakePosition, run over frames by an iTween component added to the target, with arguments from Hash.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Shape of the progress over the tween's time; linear keeps a constant speed.
    /// </summary>
    public enum EaseType
    {
        linear,
        easeInQuad,
        easeOutQuad,
        easeInOutQuad,
    }

    public enum LoopType
    {
        none,
        loop,
        pingPong,
    }

    private enum TweenKind
    {
        Move,
        Shake,
    }

    private const float DefaultTime = 1f;
    private const EaseType DefaultEase = EaseType.easeOutQuad;

    private TweenKind _kind;
    private Hashtable _args;

    private bool _isLocal;
    private bool _orientToPath;
    private EaseType _easeType;
    private LoopType _loopType;
    private float _duration;
    private float _elapsed;
    private bool _reverse;

    // Move: the points passed through, in order, and the length of the whole line.
    private Vector3[] _points;
    private float _length;

    // Shake: the local position shaken around and the largest offset on each axis.
    private Vector3 _origin;
    private Vector3 _amount;

    /// <summary>
    /// Pairs of name and value, e.g. Hash("time", 0.5f, "islocal", true).
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    /// <summary>
    /// Moves to "position", or along "path" (Vector3[], or Transform[] with "pathparent"), taking
    /// "time" seconds or going at "speed" units a second.
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, TweenKind.Move, args);
    }

    /// <summary>
    /// Shakes the local position by up to "amount" on each axis, fading out over "time" seconds, then
    /// puts it back.
    /// </summary>
    public static void ShakePosition(GameObject target, Hashtable args)
    {
        Launch(target, TweenKind.Shake, args);
    }

    private static void Launch(GameObject target, TweenKind kind, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween._kind = kind;
        tween._args = args;
    }

    private static T Arg<T>(Hashtable args, string name, T fallback)
    {
        object value = args[name];
        return value is T ? (T)value : fallback;
    }

    private void Start()
    {
        _isLocal = Arg(_args, "islocal", false);
        _orientToPath = Arg(_args, "orienttopath", false);
        _easeType = Arg(_args, "easetype", DefaultEase);
        _loopType = Arg(_args, "looptype", LoopType.none);
        _duration = Arg(_args, "time", DefaultTime);

        if (_kind == TweenKind.Shake)
        {
            _origin = transform.localPosition;
            _amount = Arg(_args, "amount", Vector3.zero);
            return;
        }

        _points = MovePoints();
        for (int i = 1; i < _points.Length; i++)
        {
            _length += Vector3.Distance(_points[i - 1], _points[i]);
        }
        float speed = Arg(_args, "speed", 0f);
        if (speed > 0f)
        {
            _duration = _length / speed;
        }
    }

    /// <summary>
    /// "movetopath" true puts the target on the path's first point at once; otherwise it goes there
    /// from where it stands.
    /// </summary>
    private Vector3[] MovePoints()
    {
        List<Vector3> path = new List<Vector3>();
        object pathArg = _args["path"];
        if (pathArg is Vector3[])
        {
            path.AddRange((Vector3[])pathArg);
        }
        else if (pathArg is Transform[])
        {
            Transform pathParent = Arg<Transform>(_args, "pathparent", null);
            foreach (Transform node in (Transform[])pathArg)
            {
                path.Add(NodePoint(node, pathParent));
            }
        }
        else
        {
            path.Add(Arg(_args, "position", GetPosition()));
        }

        if (pathArg != null && Arg(_args, "movetopath", false))
        {
            SetPosition(path[0]);
        }
        else
        {
            path.Insert(0, GetPosition());
        }
        return path.ToArray();
    }

    /// <summary>
    /// World position of the node, or with "islocal" its position in the path parent's space (its
    /// local position when there is no path parent).
    /// </summary>
    private Vector3 NodePoint(Transform node, Transform pathParent)
    {
        if (!_isLocal)
        {
            return node.position;
        }
        return pathParent != null ? pathParent.InverseTransformPoint(node.position) : node.localPosition;
    }

    private void Update()
    {
        _elapsed += Time.deltaTime;
        float t = _duration > 0f ? Mathf.Clamp01(_elapsed / _duration) : 1f;
        Apply(_reverse ? 1f - t : t);
        if (t < 1f)
        {
            return;
        }

        if (_loopType == LoopType.none)
        {
            Destroy(this);
            Complete();
            return;
        }
        _elapsed = 0f;
        if (_loopType == LoopType.pingPong)
        {
            _reverse = !_reverse;
        }
    }

    private void Apply(float t)
    {
        if (_kind == TweenKind.Shake)
        {
            float fade = 1f - t;
            Vector3 offset = new Vector3(
                Random.Range(-_amount.x, _amount.x),
                Random.Range(-_amount.y, _amount.y),
                Random.Range(-_amount.z, _amount.z));
            transform.localPosition = _origin + offset * fade;
            return;
        }

        Vector3 before = transform.position;
        SetPosition(PointAt(Ease(_easeType, t) * _length));
        Vector3 after = transform.position;
        if (_orientToPath && after != before)
        {
            transform.LookAt(after + (after - before));
        }
    }

    /// <summary>
    /// The point at the given distance along the line through the points.
    /// </summary>
    private Vector3 PointAt(float distance)
    {
        for (int i = 1; i < _points.Length; i++)
        {
            float segment = Vector3.Distance(_points[i - 1], _points[i]);
            if (distance <= segment && segment > 0f)
            {
                return Vector3.Lerp(_points[i - 1], _points[i], distance / segment);
            }
            distance -= segment;
        }
        return _points[_points.Length - 1];
    }

    private static float Ease(EaseType type, float t)
    {
        switch (type)
        {
            case EaseType.easeInQuad:
                return t * t;
            case EaseType.easeOutQuad:
                return t * (2f - t);
            case EaseType.easeInOutQuad:
                return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
            default:
                return t;
        }
    }

    private Vector3 GetPosition()
    {
        return _isLocal ? transform.localPosition : transform.position;
    }

    private void SetPosition(Vector3 value)
    {
        if (_isLocal)
        {
            transform.localPosition = value;
        }
        else
        {
            transform.position = value;
        }
    }

    /// <summary>
    /// Sends "oncomplete" to "oncompletetarget", or to the tweened object when none is given.
    /// </summary>
    private void Complete()
    {
        string method = Arg<string>(_args, "oncomplete", null);
        if (method == null)
        {
            return;
        }
        GameObject receiver = Arg<GameObject>(_args, "oncompletetarget", null);
        if (receiver == null)
        {
            receiver = gameObject;
        }
        receiver.SendMessage(method);
    }
}
