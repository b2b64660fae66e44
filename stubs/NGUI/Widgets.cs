// Stand-in for NGUI's widgets and helpers: UIWidget (colour), UILabel, UISprite, UITexture,
// UIInput, UIToggle, UISlider, UITweener, HUDText, NGUITools.AddChild and Localization.language.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIInput : MonoBehaviour
{
    private string text = "";

    /// <summary>The typed text; like NGUI's, it is never null, so null sets it empty.</summary>
    public string value { get { return text; } set { text = value ?? ""; } }
}

public class UIToggle : MonoBehaviour
{
    public bool value;
}

public class UISlider : MonoBehaviour
{
    public float value;
}

/// <summary>Moves tweenFactor towards 1 (forward) or 0 (reverse) over duration seconds.</summary>
public class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float tweenFactor;
    private int direction;

    public void PlayForward() { direction = 1; }
    public void PlayReverse() { direction = -1; }

    void Update()
    {
        if (direction == 0) return;
        tweenFactor = System.Math.Clamp(tweenFactor + direction * Time.deltaTime / duration, 0f, 1f);
        if (tweenFactor == 0f || tweenFactor == 1f) direction = 0;
    }
}

/// <summary>Floating texts: each is shown with its colour until its time is up.</summary>
public class HUDText : MonoBehaviour
{
    public class Entry
    {
        public string text;
        public Color color;
        public float until;
    }

    public readonly List<Entry> entries = new List<Entry>();

    public void Add(object text, Color color, float stayDuration)
    {
        entries.Add(new Entry { text = System.Convert.ToString(text), color = color, until = Time.time + stayDuration });
    }

    public IEnumerable<Entry> Shown { get { return entries.Where(e => Time.time < e.until); } }
}

public static class NGUITools
{
    /// <summary>A copy of the prefab under the parent, at the parent's origin.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        go.transform.SetParent(parent.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = new Vector3(1, 1, 1);
        return go;
    }
}

public static class Localization
{
    public static string language
    {
        get { return StandInSettings.Language; }
        set { StandInSettings.Language = value; }
    }
}
