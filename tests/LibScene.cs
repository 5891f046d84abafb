using System;
using System.Collections.Generic;
using UnityEngine;

// Scene pieces for the library tests: a main camera at the origin looking down +z that carries
// TouchInput and UIManager, boxes with colliders, taps and drags in screen pixels.
static class Lib
{
    public static Camera Scene()
    {
        World.Fresh();
        GameObject go = new GameObject("camera");
        go.tag = "MainCamera";
        Camera cam = go.AddComponent<Camera>();
        go.AddComponent<AudioSource>();
        go.AddComponent<TouchInput>();
        go.AddComponent<UIManager>();
        Engine.Step(); // one frame, so every Start has run
        return cam;
    }

    public static GameObject Box(string name, Vector3 pos, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        go.transform.position = pos;
        go.AddComponent<BoxCollider>();
        go.AddComponent<MeshRenderer>();
        return go;
    }

    public static GameObject Child(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    // Builds an object as an asset (no Awake), so its fields can be set first; returns the scene copy.
    public static GameObject Spawn(Func<GameObject> build)
    {
        return GameObject.Instantiate(Asset(build)) as GameObject;
    }

    public static GameObject Asset(Func<GameObject> build)
    {
        Engine.AssetMode = true;
        try { return build(); }
        finally { Engine.AssetMode = false; }
    }

    public static Vector2 Px(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }

    public static void Tap(Vector3 world)
    {
        Vector2 p = Px(world);
        Engine.Touch(TouchPhase.Began, p);
        Engine.Step();
        Engine.Touch(TouchPhase.Ended, p);
        Engine.Step();
    }

    // Finger down on from, a move to each point but the last, lift at the last.
    public static void Drag(Vector3 from, params Vector2[] points)
    {
        Engine.Touch(TouchPhase.Began, Px(from));
        Engine.Step();
        for (int i = 0; i < points.Length - 1; i++)
        {
            Engine.Touch(TouchPhase.Moved, points[i]);
            Engine.Step();
        }
        Engine.Touch(TouchPhase.Ended, points[points.Length - 1]);
        Engine.Step();
    }

    public static void Near(Vector3 want, Vector3 got, float tolerance = 0.01f)
    {
        if (Vector3.Distance(want, got) > tolerance)
            throw new Xunit.Sdk.XunitException("expected " + want.ToString() + " got (" + got.x + ", " + got.y + ", " + got.z + ")");
    }
}

// Receives the messages the library parts send by name, and records them.
public class LibProbe : MonoBehaviour
{
    public List<string> calls = new List<string>();
    public object arg;
    void rec(string name, object a) { calls.Add(name); arg = a; }
    void onClick(object a) { rec("onClick", a); }
    void OnClick(object a) { rec("OnClick", a); }
    void onExit(object a) { rec("onExit", a); }
    void OnSelect(object a) { rec("OnSelect", a); }
    void onListItemClick(object a) { rec("onListItemClick", a); }
    void OnRingListItemClick(object a) { rec("OnRingListItemClick", a); }
    void onMoveBegin(object a) { rec("onMoveBegin", a); }
    void onMove(object a) { rec("onMove", a); }
    void onMoveEnd(object a) { rec("onMoveEnd", a); }
    void OnEnterKey(object a) { rec("OnEnterKey", a); }
    void onMsgBoxClickFunction(object a) { rec("onMsgBoxClickFunction", a); }
    void OnTriggerEnter(Collider a) { rec("OnTriggerEnter", a); }
}
