// Stand-in for the iTween tween library: a small working replacement. Each call adds a tween to the object that
// moves its value to the target over `time` on the engine loop, then sends `oncomplete` (to `oncompletetarget`
// where given, with `oncompleteparams`); `looptype` loop starts it again.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum LoopType { none, loop, pingPong }
    public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuint, easeOutQuint, easeInOutQuint, easeOutBack, spring, punch }

    enum Kind { Move, Rotate, RotateAdd, Scale, Fade }

    Kind m_Kind;
    Hashtable m_Args;
    float m_Time, m_Elapsed;
    bool m_Loop;
    Vector3[] m_Path;
    Vector3 m_FromV, m_ToV;
    float m_ToA;
    Material[] m_Faded;
    float[] m_FromAs;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i].ToString().ToLowerInvariant()] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
    public static void RotateTo(GameObject target, Vector3 rotation, float time) { Launch(target, Kind.Rotate, Hash("rotation", rotation, "time", time)); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args); }
    public static void RotateAdd(GameObject target, Vector3 amount, float time) { Launch(target, Kind.RotateAdd, Hash("amount", amount, "time", time)); }
    public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, Kind.RotateAdd, args); }
    public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, Kind.Scale, Hash("scale", scale, "time", time)); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }
    public static void FadeTo(GameObject target, float alpha, float time) { Launch(target, Kind.Fade, Hash("alpha", alpha, "time", time)); }
    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, Kind.Fade, args); }

    /// <summary>Stops every tween on the object without sending its oncomplete.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>()) { t.enabled = false; Destroy(t); }
    }

    static void Launch(GameObject target, Kind kind, Hashtable args)
    {
        iTween t = target.AddComponent<iTween>();
        t.m_Kind = kind;
        t.m_Args = args;
        t.m_Time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        object loop = args["looptype"];
        // Only looptype loop repeats; pingPong, like none, ends after one pass and sends
        // oncomplete.
        t.m_Loop = loop != null && loop.ToString().Trim() == "loop";
        t.Begin();
    }

    float Float(string key, float dflt) { return m_Args.ContainsKey(key) ? Convert.ToSingle(m_Args[key]) : dflt; }

    Vector3 Vec(string key, Vector3 from)
    {
        object v = m_Args[key];
        if (v is Vector3) return (Vector3)v;
        if (v is Transform) return key == "position" ? ((Transform)v).position : ((Transform)v).eulerAngles;
        return new Vector3(Float("x", from.x), Float("y", from.y), Float("z", from.z));
    }

    void Begin()
    {
        m_Elapsed = 0;
        switch (m_Kind)
        {
            case Kind.Move:
                m_FromV = transform.position;
                m_Path = m_Args["path"] as Vector3[];
                m_ToV = m_Path != null && m_Path.Length > 0 ? m_Path[m_Path.Length - 1] : Vec("position", m_FromV);
                break;
            case Kind.Rotate: m_FromV = transform.eulerAngles; m_ToV = Vec("rotation", m_FromV); break;
            case Kind.RotateAdd:
                m_FromV = transform.localEulerAngles;
                m_ToV = m_FromV + (m_Args.ContainsKey("amount") ? Vec("amount", Vector3.zero) : new Vector3(Float("x", 0), Float("y", 0), Float("z", 0)));
                break;
            case Kind.Scale: m_FromV = transform.localScale; m_ToV = Vec("scale", m_FromV); break;
            case Kind.Fade: // every material of the renderers, each from its own alpha, as iTween's ColorTo does
                bool children = !m_Args.ContainsKey("includechildren") || (bool)m_Args["includechildren"];
                m_Faded = (children ? GetComponentsInChildren<Renderer>(true) : GetComponents<Renderer>()).SelectMany(r => r.materials).ToArray();
                m_FromAs = m_Faded.Select(m => m.color.a).ToArray();
                m_ToA = Float("alpha", 0f);
                break;
        }
    }

    void Update()
    {
        m_Elapsed += Time.deltaTime;
        // easetype and delay are never read, so every tween starts at once and moves linearly with
        // elapsed game time; a time of 0 or less finishes on the first frame.
        float p = m_Time <= 0 ? 1f : Mathf.Clamp01(m_Elapsed / m_Time);
        Apply(p);
        if (p < 1f) return;
        if (m_Loop) { Begin(); return; }
        enabled = false;
        Destroy(this);
        string method = m_Args["oncomplete"] as string;
        if (method == null) return;
        GameObject target = m_Args["oncompletetarget"] as GameObject ?? gameObject;
        target.SendMessage(method, m_Args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
    }

    void Apply(float p)
    {
        switch (m_Kind)
        {
            case Kind.Move:
                transform.position = m_Path != null && m_Path.Length > 1 ? OnPath(p) : Vector3.Lerp(m_FromV, m_ToV, p);
                break;
            case Kind.Rotate: transform.rotation = Quaternion.Lerp(Quaternion.Euler(m_FromV), Quaternion.Euler(m_ToV), p); break;
            case Kind.RotateAdd: transform.localEulerAngles = Vector3.Lerp(m_FromV, m_ToV, p); break;
            case Kind.Scale: transform.localScale = Vector3.Lerp(m_FromV, m_ToV, p); break;
            case Kind.Fade:
                for (int i = 0; i < m_Faded.Length; i++)
                {
                    Color c = m_Faded[i].color;
                    c.a = Mathf.Lerp(m_FromAs[i], m_ToA, p);
                    m_Faded[i].color = c;
                }
                break;
        }
    }

    /// <summary>
    /// Straight lines between path points at equal shares of the progress, not iTween's curve
    /// through them: with three points and p 0.75, f is 1.5 and i is 1, so the result is halfway
    /// from point 1 to point 2.
    /// </summary>
    Vector3 OnPath(float p)
    {
        float f = p * (m_Path.Length - 1);
        int i = Mathf.Min((int)f, m_Path.Length - 2);
        return Vector3.Lerp(m_Path[i], m_Path[i + 1], f - i);
    }
}
