// Stand-in for the iTween tweening plug-in (own code, written from the game's calls).
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Tweens a GameObject's position, scale, rotation or a float over time. The static calls add
/// this behaviour to the tweened object; it runs at most one tween of each kind, one step a frame.
/// </summary>
public class iTween : MonoBehaviour
{
    #region Types

    /// <summary>Shapes of the easing curve; without "easetype" a tween uses easeOutExpo.</summary>
    public enum EaseType
    {
        easeInQuad,
        easeInExpo,
        easeOutExpo,
        easeInOutSine,
        linear
    }

    private enum Kind { Move, Scale, Rotate, Value }

    private sealed class Tween
    {
        public Vector3 From, To;
        public Quaternion FromRotation, ToRotation;
        public bool Local;
        public float Duration, Elapsed;
        public EaseType Ease;
        public string OnUpdate, OnComplete;
        public GameObject OnUpdateTarget, OnCompleteTarget;
    }

    #endregion

    #region Members

    private readonly Tween[] _tweens = new Tween[4];

    #endregion

    #region Methods

    /// <summary>A Hashtable from alternating keys and values.</summary>
    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Transform t = target.transform;
        bool local = args["islocal"] is bool b && b;
        var tween = new Tween { Local = local, From = local ? t.localPosition : t.position, To = (Vector3)args["position"] };
        Begin(target, Kind.Move, args, tween, Vector3.Distance(tween.From, tween.To));
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        var tween = new Tween { From = target.transform.localScale, To = scale };
        Begin(target, Kind.Scale, Hash("time", time), tween, 0f);
    }

    /// <summary>Turns to "rotation" (Euler angles) along the shortest way.</summary>
    public static void RotateTo(GameObject target, Hashtable args)
    {
        Transform t = target.transform;
        bool local = args["islocal"] is bool b && b;
        var tween = new Tween
        {
            Local = local,
            FromRotation = local ? t.localRotation : t.rotation,
            ToRotation = Quaternion.Euler((Vector3)args["rotation"])
        };
        Begin(target, Kind.Rotate, args, tween, Quaternion.Angle(tween.FromRotation, tween.ToRotation));
    }

    /// <summary>Sends "onupdate" the value running from "from" to "to" each frame.</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        float from = Convert.ToSingle(args["from"]), to = Convert.ToSingle(args["to"]);
        var tween = new Tween { From = new Vector3(from, 0f, 0f), To = new Vector3(to, 0f, 0f) };
        Begin(target, Kind.Value, args, tween, Math.Abs(to - from));
    }

    /// <summary>One step of turning the object to look at lookTarget, smoothed over time seconds.</summary>
    public static void LookUpdate(GameObject target, Vector3 lookTarget, float time)
    {
        Transform t = target.transform;
        Quaternion look = Quaternion.LookRotation(lookTarget - t.position);
        t.rotation = Quaternion.Slerp(t.rotation, look, Time.deltaTime / time);
    }

    /// <summary>Ends all tweens on the object without calling their oncomplete.</summary>
    public static void Stop(GameObject target)
    {
        iTween runner = target.GetComponent<iTween>();
        if (runner)
        {
            Array.Clear(runner._tweens);
        }
    }

    private static void Begin(GameObject target, Kind kind, Hashtable args, Tween tween, float distance)
    {
        object ease = args["easetype"];
        tween.Duration = args["speed"] != null ? distance / Convert.ToSingle(args["speed"])
            : args["time"] != null ? Convert.ToSingle(args["time"]) : 1f;
        tween.Ease = ease == null ? EaseType.easeOutExpo : ease is string name ? Enum.Parse<EaseType>(name) : (EaseType)ease;
        tween.OnUpdate = args["onupdate"] as string;
        tween.OnUpdateTarget = args["onupdatetarget"] as GameObject ?? target;
        tween.OnComplete = args["oncomplete"] as string;
        tween.OnCompleteTarget = args["oncompletetarget"] as GameObject ?? target;

        iTween runner = target.GetComponent<iTween>();
        if (!runner)
        {
            runner = target.AddComponent<iTween>();
        }
        runner._tweens[(int)kind] = tween;
    }

    private static float Eased(EaseType ease, float t)
    {
        switch (ease)
        {
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeInExpo: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
            case EaseType.easeOutExpo: return 1f - (float)Math.Pow(2, -10 * t);
            case EaseType.easeInOutSine: return (1f - (float)Math.Cos(Math.PI * t)) / 2f;
            default: return t;
        }
    }

    private void Apply(Kind kind, Tween tween, float e)
    {
        Transform t = transform;
        Vector3 v = tween.From + (tween.To - tween.From) * e;
        switch (kind)
        {
            case Kind.Move:
                if (tween.Local) t.localPosition = v;
                else t.position = v;
                break;
            case Kind.Scale:
                t.localScale = v;
                break;
            case Kind.Rotate:
                Quaternion r = Quaternion.Slerp(tween.FromRotation, tween.ToRotation, e);
                if (tween.Local) t.localRotation = r;
                else t.rotation = r;
                break;
            case Kind.Value:
                if (tween.OnUpdate != null) tween.OnUpdateTarget.SendMessage(tween.OnUpdate, v.x);
                break;
        }
    }

    #endregion

    #region MonoBehaviour functions

    private void Update()
    {
        for (int i = 0; i < _tweens.Length; i++)
        {
            Tween tween = _tweens[i];
            if (tween == null) continue;

            tween.Elapsed += Time.deltaTime;
            // The tolerance absorbs float drift, so 50 steps of 0.02 end a 1 s tween.
            bool done = tween.Elapsed >= tween.Duration - 1e-4f;
            Apply((Kind)i, tween, done ? 1f : Eased(tween.Ease, tween.Elapsed / tween.Duration));

            // A callback may have stopped or replaced this tween; then it does not complete.
            if (!done || _tweens[i] != tween) continue;
            _tweens[i] = null;
            if (tween.OnComplete != null) tween.OnCompleteTarget.SendMessage(tween.OnComplete);
        }
    }

    #endregion
}
