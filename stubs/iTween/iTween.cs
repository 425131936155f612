// Replacement for the iTween tweening library (not served by any package registry): only the
// members the game calls. A tween is a component on the tweened object that moves, scales or
// colours it over "time" seconds of frames, then sends it the "oncomplete" message.
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInOutBack
    }

    enum Kind
    {
        Move,
        Scale,
        Color
    }

    Kind kind;
    Vector3 from, to;
    Color fromColor, toColor;
    float duration, elapsed;
    EaseType ease;
    bool local;
    string oncomplete;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[((string)args[i]).ToLower()] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        bool local = args.ContainsKey("islocal") && (bool)args["islocal"];
        Add(target, args, Kind.Move, local ? target.transform.localPosition : target.transform.position, (Vector3)args["position"]);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Add(target, args, Kind.Scale, target.transform.localScale, (Vector3)args["scale"]);
    }

    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        Vector3 scale = target.transform.localScale;
        target.transform.localScale = (Vector3)args["scale"];
        Add(target, args, Kind.Scale, (Vector3)args["scale"], scale);
    }

    public static void ColorTo(GameObject target, Hashtable args)
    {
        iTween tween = Add(target, args, Kind.Color, Vector3.zero, Vector3.zero);
        Graphic graphic = target.GetComponent<Graphic>();
        tween.fromColor = graphic != null ? graphic.color : Color.white;
        tween.toColor = (Color)args["color"];
    }

    /// <summary>A new tween of a kind replaces the one of that kind still running on the object.</summary>
    static iTween Add(GameObject target, Hashtable args, Kind kind, Vector3 from, Vector3 to)
    {
        foreach (iTween old in target.GetComponents<iTween>().Where(t => t.kind == kind))
        {
            old.enabled = false;
            Destroy(old);
        }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.from = from;
        tween.to = to;
        tween.duration = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
        // Without an easetype, the stub eases with easeInOutBack, while iTween's default is
        // easeOutExpo.
        tween.ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.easeInOutBack;
        tween.local = args.ContainsKey("islocal") && (bool)args["islocal"];
        tween.oncomplete = args["oncomplete"] as string;
        return tween;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
        float k = ease == EaseType.linear ? t : EaseInOutBack(t);
        Vector3 value = from + (to - from) * k;
        if (kind == Kind.Move && local)
        {
            transform.localPosition = value;
        }
        else if (kind == Kind.Move)
        {
            transform.position = value;
        }
        else if (kind == Kind.Scale)
        {
            transform.localScale = value;
        }
        else if (GetComponent<Graphic>() != null)
        {
            GetComponent<Graphic>().color = Color.Lerp(fromColor, toColor, k);
        }
        if (t >= 1)
        {
            enabled = false;
            Destroy(this);
            if (oncomplete != null)
            {
                gameObject.SendMessage(oncomplete);
            }
        }
    }

    static float EaseInOutBack(float t)
    {
        float s = 1.70158f * 1.525f;
        t *= 2;
        if (t < 1)
        {
            return 0.5f * (t * t * ((s + 1) * t - s));
        }
        t -= 2;
        return 0.5f * (t * t * ((s + 1) * t + s) + 2);
    }
}
