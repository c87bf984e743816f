// Replaces iTween: a small replacement written from the game's calls (ValueTo, MoveFrom, RotateFrom, ScaleFrom, Stop); defaults are time 1 and easeOutCirc.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutCirc, easeInOutExpo }

    // What the tween drives: "value", "move", "rotate" or "scale".
    string type;
    float time = 1f;
    float delay;
    EaseType easeType = EaseType.easeOutCirc;
    float elapsed;
    float fromValue, toValue;
    string onUpdate;
    Vector3 fromVector, toVector;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        // In this stub an odd trailing argument is dropped without a word, whereas iTween's Hash
        // logs an error and returns null when it gets an odd number of arguments.
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        iTween tween = Create(target, "value", args);
        tween.fromValue = Convert.ToSingle(args["from"]);
        tween.toValue = Convert.ToSingle(args["to"]);
        tween.onUpdate = (string)args["onupdate"];
    }

    public static void MoveFrom(GameObject target, Hashtable args)
    {
        iTween tween = Create(target, "move", args);
        tween.toVector = target.transform.position;
        tween.fromVector = (Vector3)args["position"];
        target.transform.position = tween.fromVector;
    }

    public static void RotateFrom(GameObject target, Hashtable args)
    {
        iTween tween = Create(target, "rotate", args);
        tween.toVector = target.transform.eulerAngles;
        tween.fromVector = (Vector3)args["rotation"];
        target.transform.eulerAngles = tween.fromVector;
    }

    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        iTween tween = Create(target, "scale", args);
        tween.toVector = target.transform.localScale;
        tween.fromVector = (Vector3)args["scale"];
        target.transform.localScale = tween.fromVector;
    }

    // Removes the object's tweens of that type ("value", "move", "rotate", "scale").
    public static void Stop(GameObject target, string type)
    {
        foreach (iTween tween in Engine.FindAll<iTween>(false))
        {
            if (tween.gameObject == target && string.Equals(tween.type, type, StringComparison.OrdinalIgnoreCase))
            {
                tween.enabled = false;
                Destroy(tween);
            }
        }
    }

    static iTween Create(GameObject target, string type, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.type = type;
        if (args.ContainsKey("time")) tween.time = Convert.ToSingle(args["time"]);
        if (args.ContainsKey("delay")) tween.delay = Convert.ToSingle(args["delay"]);
        // An ease named by a string fails this cast with an InvalidCastException, while iTween
        // also accepts the ease type's name as a string.
        if (args.ContainsKey("easetype")) tween.easeType = (EaseType)args["easetype"];
        return tween;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        float t = time > 0f ? (elapsed - delay) / time : 1f;
        // The small margin absorbs the rounding of summed frame times, so a tween ends on its own frame.
        if (t >= 0.9999f)
        {
            Apply(1f, true);
            enabled = false;
            Destroy(this);
            return;
        }
        Apply(Ease(easeType, t), false);
    }

    void Apply(float e, bool end)
    {
        switch (type)
        {
            case "value":
                if (onUpdate != null) gameObject.SendMessage(onUpdate, end ? toValue : fromValue + (toValue - fromValue) * e);
                break;
            case "move":
                transform.position = end ? toVector : fromVector + (toVector - fromVector) * e;
                break;
            case "rotate":
                // Each angle turns the short way round.
                transform.eulerAngles = end ? toVector : new Vector3(
                    Mathf.LerpAngle(fromVector.x, toVector.x, e),
                    Mathf.LerpAngle(fromVector.y, toVector.y, e),
                    Mathf.LerpAngle(fromVector.z, toVector.z, e));
                break;
            case "scale":
                transform.localScale = end ? toVector : fromVector + (toVector - fromVector) * e;
                break;
        }
    }

    static float Ease(EaseType ease, float t)
    {
        switch (ease)
        {
            case EaseType.easeOutCirc:
                return (float)Math.Sqrt(1.0 - (t - 1.0) * (t - 1.0));
            case EaseType.easeInOutExpo:
                if (t <= 0f) return 0f;
                if (t >= 1f) return 1f;
                if (t < 0.5f) return 0.5f * (float)Math.Pow(2.0, 20.0 * t - 10.0);
                return 1f - 0.5f * (float)Math.Pow(2.0, -20.0 * t + 10.0);
            default:
                return t;
        }
    }
}
