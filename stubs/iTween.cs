// A small working replacement of the iTween tweening library: MoveTo, RotateTo and ScaleTo take an
// object's position, euler angles or local scale to a target over game time; Stop ends them.
using UnityEngine;

public class iTween : MonoBehaviour
{
    string kind;
    Vector3 from, to;
    float duration, elapsed;

    public static void MoveTo(GameObject target, Vector3 position, float time) { Tween(target, "move", target.transform.position, position, time); }
    public static void RotateTo(GameObject target, Vector3 rotation, float time) { Tween(target, "rotate", target.transform.eulerAngles, rotation, time); }
    public static void ScaleTo(GameObject target, Vector3 scale, float time) { Tween(target, "scale", target.transform.localScale, scale, time); }

    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponentsInChildren<iTween>()) if (t.gameObject == target) Destroy(t);
    }

    static void Tween(GameObject target, string kind, Vector3 from, Vector3 to, float time)
    {
        foreach (iTween t in target.GetComponentsInChildren<iTween>()) if (t.gameObject == target && t.kind == kind) Destroy(t);
        iTween tween = (iTween)target.AddComponent(typeof(iTween));
        tween.kind = kind;
        tween.from = from;
        tween.to = to;
        tween.duration = time;
        tween.Update();
    }

    /// <summary>A tween takes its first step when it is made, so one made anew each frame still moves.</summary>
    public virtual void Update()
    {
        elapsed += Time.deltaTime;
        float t = duration > 0 ? elapsed / duration : 1;
        Vector3 value = from + (to - from) * Mathf.Clamp01(t);
        if (kind == "move") transform.position = value;
        else if (kind == "rotate") transform.eulerAngles = value;
        else transform.localScale = value;
        if (t >= 1) Destroy(this);
    }
}
