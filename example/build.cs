// Scene building for the host: the plainest objects, named as the scripts look them up.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class build
{
    public static GameObject obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static T add<T>(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) where T : Component =>
        obj(name, parent, x, y, z).AddComponent<T>();

    public static GameObject off(GameObject go) { go.SetActive(false); return go; }

    public static TMPro.TextMeshProUGUI label(string name, GameObject parent, string text = "")
    {
        var t = add<TMPro.TextMeshProUGUI>(name, parent);
        t.text = text;
        return t;
    }

    // A button with the methods its onClick is bound to in the scene.
    public static UnityEngine.UI.Button button(string name, GameObject parent, params UnityEngine.Events.UnityAction[] onclick)
    {
        var b = add<UnityEngine.UI.Button>(name, parent);
        foreach (var a in onclick) b.onClick.AddListener(a);
        return b;
    }

    // The object's collider is a trigger the player walks into.
    public static T trigger<T>(T c) where T : Component
    {
        c.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        return c;
    }

    // Numbered children name0..nameN-1 (or name1..nameN).
    public static GameObject[] row(string name, GameObject parent, int count, int first = 0, Type with = null) =>
        Enumerable.Range(first, count).Select(i => { var g = obj(name + i, parent, i); if (with != null) g.AddComponent(with); return g; }).ToArray();

    // Prefabs are kept under an inactive root, out of the running scene, as Unity keeps assets.
    public static GameObject prefabs(string scene) => Engine.all.FirstOrDefault(g => g.name == "prefabs " + scene) ?? off(obj("prefabs " + scene));

    // What the scene's inspector would have filled and the builder left out: every serialized
    // field still empty gets the scene's one component of its type, or a plain child object
    // named after the field; strings, arrays and lists start empty, as Unity gives them.
    public static void wire(string scene)
    {
        for (int done = 0, pass = 0; pass < 5; pass++)
        {
            var objects = Engine.all.Where(g => g.scene.name == scene).ToList();
            if (objects.Count == done) break;
            done = objects.Count;
            foreach (var c in objects.SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(c => c.GetType().Assembly == typeof(main).Assembly).ToList())
                for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((f.IsPublic && !f.IsNotSerialized) || f.GetCustomAttribute<SerializeField>() != null)
                            if (f.GetValue(c) == null) fill(c, f, scene);
        }
    }

    static void fill(MonoBehaviour owner, FieldInfo f, string scene)
    {
        var type = f.FieldType;
        if (type == typeof(string)) f.SetValue(owner, "");
        else if (type.IsArray) f.SetValue(owner, Array.CreateInstance(type.GetElementType(), 0));
        else if (typeof(IList).IsAssignableFrom(type)) f.SetValue(owner, Activator.CreateInstance(type));
        else if (type == typeof(GameObject)) f.SetValue(owner, obj(f.Name, owner.gameObject));
        else if (type == typeof(Transform)) f.SetValue(owner, obj(f.Name, owner.gameObject).transform);
        else if (typeof(Component).IsAssignableFrom(type))
        {
            var found = type.Assembly != typeof(main).Assembly ? null :
                Engine.all.OrderBy(g => g.scene.name == scene ? 0 : 1).SelectMany(g => g.GetComponents<Component>()).FirstOrDefault(type.IsInstanceOfType);
            f.SetValue(owner, found ?? obj(f.Name, owner.gameObject).AddComponent(type));
        }
    }
}
