// Stand-in for NGUI, the user-interface plug-in, which is not available here: the widgets keep
// their values (nothing is drawn), UITable lays out its children, TweenAlpha fades widgets over
// frames, and NGUITools adds and removes children. A click is the host sending OnClick.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
    /// <summary>The part of the texture shown, 0 to 1 from the bottom left.</summary>
    public Rect uvRect = new Rect(0, 0, 1, 1);

    /// <summary>Sizes the widget to its texture in NGUI; nothing is drawn here.</summary>
    public void MakePixelPerfect()
    {
    }
}

public class UISprite : UIWidget
{
    public enum Type
    {
        Simple,
        Tiled,
    }

    public virtual Type type { get { return Type.Simple; } }
}

public class UISlicedSprite : UISprite
{
}

public class UIRoot : MonoBehaviour
{
}

public class UISlider : MonoBehaviour
{
    public int numberOfSteps;
    public float sliderValue;
}

public class TweenPosition : MonoBehaviour
{
}

/// <summary>
/// Lays out the children side by side, one cell apart, in their order.
/// </summary>
public class UITable : MonoBehaviour
{
    private float cellWidth = 200f;

    void Start()
    {
        Reposition();
    }

    public void Reposition()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).localPosition = new Vector3(i * cellWidth, 0, 0);
        }
    }
}

/// <summary>
/// Moves the alpha of every widget on the object and under it to the target over the duration.
/// </summary>
public class TweenAlpha : MonoBehaviour
{
    private float from;
    private float to;
    private float duration;
    private float startTime;

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = go.GetComponent<TweenAlpha>();
        if (tween == null) tween = go.AddComponent<TweenAlpha>();
        UIWidget widget = go.GetComponentInChildren<UIWidget>();
        tween.from = widget != null ? widget.alpha : 1f;
        tween.to = alpha;
        tween.duration = duration;
        tween.startTime = Time.time;
        tween.enabled = true;
        return tween;
    }

    void Update()
    {
        float t = duration > 0 ? (Time.time - startTime) / duration : 1f;
        setAlpha(transform, Mathf.Lerp(from, to, t));
        if (t >= 1f) enabled = false;
    }

    private static void setAlpha(Transform t, float alpha)
    {
        foreach (UIWidget widget in t.GetComponents<UIWidget>()) widget.alpha = alpha;
        for (int i = 0; i < t.childCount; i++) setAlpha(t.GetChild(i), alpha);
    }
}

public static class NGUITools
{
    /// <summary>A copy of the prefab under the parent, at the parent's origin.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        return go;
    }

    /// <summary>Takes the object out of its parent at once, then destroys it.</summary>
    public static void Destroy(Object obj)
    {
        GameObject go = obj as GameObject;
        if (go != null) go.transform.parent = null;
        Object.Destroy(obj);
    }
}
