using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small builders for the objects a scene file would hold.
/// </summary>
public static class Kit
{
    public static GameObject Go(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.SetActive(active);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    /// <summary>A child object holding one component.</summary>
    public static T Child<T>(string name, Transform parent, bool active = true) where T : Component
    {
        GameObject go = Go(name, null, false);
        T c = go.AddComponent<T>();
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return c;
    }

    public static Text Text(string name, Transform parent)
    {
        return Child<Text>(name, parent);
    }

    public static Image Image(string name, Transform parent)
    {
        return Child<Image>(name, parent);
    }

    /// <summary>A window: an inactive object under the canvas with its component, filled in by fill before it ever wakes.</summary>
    public static T Window<T>(string name, Transform canvas, System.Action<T> fill) where T : MonoBehaviour
    {
        GameObject go = Go(name, canvas, false);
        T w = go.AddComponent<T>();
        fill(w);
        return w;
    }
}
