// Stand-in for the NGUI widget library (UIWidget, UILabel, UITexture, UISprite, UIAtlas, UIButton, UIGrid, UIScrollBar, TweenPosition).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int width = 100, height = 100, depth;
}

public class UILabel : UIWidget { public string text = ""; }

public class UITexture : UIWidget { public Texture mainTexture; }

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName = "";
    public float fillAmount = 1f;
}

public class UIAtlas : MonoBehaviour { }

public class UIButton : MonoBehaviour { public bool isEnabled = true; }

public class UIScrollBar : MonoBehaviour { public float value; }

public class UIGrid : MonoBehaviour
{
    /// <summary>
    /// cellWidth is never read here because Reposition stacks children in one column, whereas
    /// NGUI's grid defaults to a horizontal row spaced by cellWidth.
    /// </summary>
    public float cellWidth = 200f, cellHeight = 200f;

    // One column going down: the n-th active child sits at (0, -n * cellHeight).
    public void Reposition()
    {
        int n = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeSelf) continue;
            t.localPosition = new Vector3(0f, -n * cellHeight, t.localPosition.z);
            n++;
        }
    }
}

public class TweenPosition : MonoBehaviour
{
    Vector3 from, to;
    float duration, elapsed;
    bool running;
    List<Action> onFinished = new List<Action>();

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tp = go.GetComponent<TweenPosition>();
        if (tp == null) tp = go.AddComponent<TweenPosition>();
        tp.from = go.transform.localPosition;
        tp.to = pos;
        tp.duration = duration;
        tp.elapsed = 0f;
        tp.running = true;
        tp.onFinished = new List<Action>();
        return tp;
    }

    public void AddOnFinished(Action callback)
    {
        if (!onFinished.Contains(callback)) onFinished.Add(callback);
    }

    void Update()
    {
        if (!running) return;
        elapsed += Time.deltaTime;
        float k = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
        transform.localPosition = from + (to - from) * k;
        if (k < 1f) return;
        running = false;
        foreach (Action a in onFinished.ToArray()) a();
    }
}
