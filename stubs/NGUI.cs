// Stand-in for NGUI, a Unity add-on that is not here: only the widgets and helpers that src/ calls,
// built on the engine stand-in. A tap is the OnClick message that NGUI's camera sends.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}

public class UISprite : MonoBehaviour
{
    public string spriteName;

    // Sizes a sprite to its art; the art is not here, so the size stays as it is.
    public void MakePixelPerfect()
    {
    }
}

public static class NGUITools
{
    // Passes over an unassigned object.
    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
        {
            go.SetActive(state);
        }
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }

    private void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }
}
