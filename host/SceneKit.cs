using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Helpers for building scene objects in code, as the engine would load them from a scene file.
/// </summary>
public static class SceneKit
{
    public static GameObject Obj(string name, Transform parent = null, string tag = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        if (tag != null) go.tag = tag;
        if (!active) go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Fills each empty object reference of the component with a new child named after the field,
    /// holding the component of the field's type (assets get a blank placeholder), as the scene's
    /// saved references would.
    /// </summary>
    public static T Fill<T>(T c, params string[] skip) where T : Component
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            object value = f.GetValue(c);
            if (skip.Contains(f.Name) || f.IsDefined(typeof(HideInInspector), false) || (value is UnityEngine.Object o && o)) continue;
            Type t = f.FieldType;
            if (t == typeof(GameObject)) f.SetValue(c, Obj(f.Name, c.transform));
            else if (t == typeof(Transform)) f.SetValue(c, Obj(f.Name, c.transform).transform);
            else if (typeof(Component).IsAssignableFrom(t)) f.SetValue(c, Fill(Obj(f.Name, c.transform).AddComponent(t)));
            else if (t == typeof(Texture2D)) f.SetValue(c, new Texture2D(8, 8) { name = f.Name });
            else if (typeof(UnityEngine.Object).IsAssignableFrom(t))
            {
                UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(t);
                asset.name = f.Name;
                f.SetValue(c, asset);
            }
        }
        return c;
    }

    public static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field).SetValue(target, value);
    }

    public static object Get(object target, string field)
    {
        return target.GetType().GetField(field).GetValue(target);
    }

    /// <summary>Registers every scene and prefab with the engine stand-in.</summary>
    public static void Register()
    {
        Stage.RegisterScene("Connect", () => Obj("ConnectMenu").AddComponent<ConnectMenu>());
        Stage.RegisterScene("Lobby", LobbyScene.Build);
        Stage.RegisterScene("test", MatchScene.Build);
        foreach (object[] map in LobbyScene.Maps) Stage.RegisterScene((string)map[1], MatchScene.Build);
        LobbyScene.Prefabs();
        MatchScene.Prefabs();
    }
}
