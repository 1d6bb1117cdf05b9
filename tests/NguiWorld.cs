using System;
using UnityEngine;
using UnityEngine.StandIn;

/// An empty scene with what an NGUI scene holds: a root 1080 units high and a UI camera; builds widgets in code.
public abstract class NguiWorld : StandInWorld
{
    protected readonly UIRoot Root;
    protected readonly GameObject Prefabs;

    protected NguiWorld()
    {
        UICamera.StandInReset();
        NGUIDebug.Clear();
        Resources.StandInClear();
        var root = new GameObject("UI Root");
        Root = root.AddComponent<UIRoot>();
        Root.scalingStyle = UIRoot.Scaling.Constrained;
        Root.manualHeight = 1080;
        var cam = new GameObject("Camera");
        cam.transform.parent = root.transform;
        cam.AddComponent<Camera>();
        cam.AddComponent<UICamera>();
        // Prefabs and templates sit under an inactive holder, as assets outside the scene would.
        Prefabs = new GameObject("Prefabs");
        Prefabs.SetActive(false);
    }

    public override void Dispose()
    {
        UICamera.StandInReset();
        Resources.StandInClear();
        base.Dispose();
    }

    /// A new object under the parent (the root when null), inactive when asked, so that fields can be set before Awake.
    protected GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        go.transform.parent = parent != null ? parent : Root.transform;
        go.transform.localScale = Vector3.one;
        return go;
    }

    protected T Widget<T>(string name, Transform parent = null, int width = 100, int height = 40) where T : UIWidget
    {
        var w = Obj(name, parent).AddComponent<T>();
        w.width = width;
        w.height = height;
        return w;
    }

    /// A component on a new inactive object, set up by the caller before the object wakes.
    protected T Scripted<T>(string name, Action<T> setup, Transform parent = null) where T : Component
    {
        var go = Obj(name, parent, false);
        var c = go.AddComponent<T>();
        setup?.Invoke(c);
        go.SetActive(true);
        return c;
    }

    /// A button that calls target.BtnClick(its own name) when clicked, as a scene's UIButton event would.
    protected UIButton Button(string name, MonoBehaviour target, Transform parent = null)
    {
        var go = Obj(name, parent);
        go.AddComponent<BoxCollider>();
        var btn = go.AddComponent<UIButton>();
        var del = new EventDelegate(target, "BtnClick");
        del.parameters[0] = new EventDelegate.Parameter(go, "name");
        btn.onClick.Add(del);
        return btn;
    }

    protected static void Seconds(float s) => Player.RunFor(s);
}
