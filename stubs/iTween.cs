// Stand-in for iTween, a Unity add-on that is not here: Hash, and ScaleTo with the one ease that
// src/ asks for, run frame by frame by a component on the tweened object.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInBack
    }

    private Vector3 from;
    private Vector3 to;
    private float time;
    private float elapsed;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    // Eases the object's localScale to "scale" over "time" seconds.
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.from = target.transform.localScale;
        tween.to = (Vector3)args["scale"];
        tween.time = (float)args["time"];
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        float t = System.Math.Min(1f, elapsed / time);
        // easeInBack: pulls back a little before it moves on to the end.
        const float s = 1.70158f;
        transform.localScale = from + (to - from) * (t * t * ((s + 1) * t - s));
        if (t >= 1)
        {
            enabled = false;
        }
    }
}
