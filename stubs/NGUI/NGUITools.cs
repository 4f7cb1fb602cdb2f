// Stand-in for NGUI's NGUITools: AddChild clones a template object, as Unity's Instantiate does, under a parent.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

public static class NGUITools
{
    /// <summary>
    /// A copy of prefab, its components with their serialized fields and its children, under parent. References
    /// inside the template point to the copy's own objects; Awake and OnEnable run once the copy is whole.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var map = new Dictionary<Object, Object>();
        var go = Build(prefab, map);
        go.name = prefab.name + "(Clone)";
        foreach (var pair in map)
            if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
        // The clone keeps the prefab's local position, rotation and scale, while NGUI's AddChild
        // resets them to zero, identity and one under the parent and also gives the clone the
        // parent's layer.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.SetActive(prefab.activeSelf);
        return go;
    }

    static GameObject Build(GameObject source, Dictionary<Object, Object> map)
    {
        var go = new GameObject(source.name);
        go.SetActive(false);
        go.tag = source.tag;
        map[source] = go;
        map[source.transform] = go.transform;
        go.transform.localPosition = source.transform.localPosition;
        go.transform.localRotation = source.transform.localRotation;
        go.transform.localScale = source.transform.localScale;
        foreach (var c in source.GetComponents<Component>())
        {
            if (c is Transform) continue;
            map[c] = go.AddComponent(c.GetType());
        }
        foreach (Transform child in source.transform)
        {
            var copy = Build(child.gameObject, map);
            copy.transform.SetParent(go.transform, false);
            copy.SetActive(child.gameObject.activeSelf);
        }
        return go;
    }

    static void CopyFields(object source, object target, Dictionary<Object, Object> map)
    {
        for (var t = source.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
        {
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!Serialized(f)) continue;
                object value;
                if (Copy(f.GetValue(source), map, out value)) f.SetValue(target, value);
            }
        }
    }

    /// <summary>The fields Unity keeps: public or [SerializeField] ones in the game's types; all of the stand-ins' own state.</summary>
    static bool Serialized(FieldInfo f)
    {
        if (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
        if (f.DeclaringType.Assembly == typeof(NGUITools).Assembly) return true;
        return !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
    }

    static bool Copy(object value, Dictionary<Object, Object> map, out object copy)
    {
        copy = value;
        // A null field stays null in the copy, while Unity's Instantiate gives a null field of a
        // [Serializable] class a new instance.
        if (value == null || value is string || value.GetType().IsValueType) return true;
        if (value is Object o)
        {
            Object mapped;
            if (map.TryGetValue(o, out mapped)) copy = mapped;
            return true;
        }
        var vt = value.GetType();
        if (value is Array array)
        {
            var a = Array.CreateInstance(vt.GetElementType(), array.Length);
            for (int i = 0; i < array.Length; i++)
            {
                object item;
                Copy(array.GetValue(i), map, out item);
                a.SetValue(item, i);
            }
            copy = a;
            return true;
        }
        if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
        {
            var list = (IList)Activator.CreateInstance(vt);
            foreach (var element in (IList)value)
            {
                object item;
                Copy(element, map, out item);
                list.Add(item);
            }
            copy = list;
            return true;
        }
        if (vt.IsDefined(typeof(SerializableAttribute), false) && (vt.Namespace == null || !vt.Namespace.StartsWith("System")))
        {
            copy = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(vt, true) : RuntimeHelpers.GetUninitializedObject(vt);
            CopyFields(value, copy, map);
            return true;
        }
        return false;
    }
}
