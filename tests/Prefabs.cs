using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Builds the objects that Unity prefabs would carry: the components with their inspector fields set.</summary>
public static class Prefabs
{
    /// <summary>Adds a component as its prefab holds it: art on a SpriteRenderer, buttons with a label.</summary>
    internal static Component Add(GameObject go, Type type)
    {
        // Reuses a component already present, so a type passed both beside and as T is added once.
        Component component = go.GetComponent(type) ?? go.AddComponent(type);
        if (type == typeof(GameImage) || type == typeof(CustomSpriteAnimator))
        {
            (go.GetComponent<SpriteRenderer>() ?? go.AddComponent<SpriteRenderer>()).sprite = Resources.Load<Sprite>("Face_01_Hair06_Kit05");
            if (go.GetComponent<GameImage>() == null) go.AddComponent<GameImage>();
        }
        // Buttons without a label get a Text so their text can be read and set.
        if (component is UIButton button && button.ButtonText == null) button.ButtonText = go.AddComponent<Text>();
        return component;
    }

    /// <summary>Fills the inspector fields a prefab sets: child objects, components, sprites and (empty) arrays.</summary>
    internal static void Fill(Component component, int depth = 0)
    {
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Fields already set are kept. A destroyed object compares equal to null under Unity's
            // ==, so it is refilled.
            if (field.GetValue(component) != null && !(field.GetValue(component) is UnityEngine.Object set && set == null)) continue;
            // A SpriteBuilder field is filled with a PlayerBuilder.
            Type type = field.FieldType == typeof(SpriteBuilder) ? typeof(PlayerBuilder) : field.FieldType;
            // Arrays start empty; tests assign their own elements.
            if (type.IsArray) { field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0)); continue; }
            if (type == typeof(Sprite)) { field.SetValue(component, Resources.Load<Sprite>(field.Name)); continue; }
            // Only GameObjects, transforms and concrete components are built. Depth 4 ends the
            // recursion when component fields refer to one another.
            if (type != typeof(GameObject) && type != typeof(Transform) && type != typeof(RectTransform)
                && (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || depth >= 4)) continue;
            GameObject child = new GameObject(field.Name);
            // The child stays inactive while it is filled, and is activated once the field is set.
            child.SetActive(false);
            child.transform.SetParent(component.transform);
            object part = type == typeof(GameObject) ? child : type == typeof(Transform) || type == typeof(RectTransform) ? child.transform : Add(child, type);
            if (part is Component filled && !(part is Transform)) Fill(filled, depth + 1);
            field.SetValue(component, part);
            child.SetActive(true);
        }
    }

    internal static T Make<T>(params Type[] beside) where T : Component
    {
        return Make<T>(true, beside);
    }

    internal static T Make<T>(bool active, params Type[] beside) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        // Components beside T are filled from depth 1, so their children nest one level less deep.
        foreach (Type type in beside) Fill(Add(go, type), 1);
        T component = (T)Add(go, typeof(T));
        Fill(component);
        go.SetActive(active);
        // Kept across scene loads, as the test objects outlive any scene change.
        UnityEngine.Object.DontDestroyOnLoad(go);
        return component;
    }

    /// <summary>A prefab asset: built as its prefab holds it, under an inactive holder, it runs no lifecycle of its own, as in Unity; its clones do.</summary>
    internal static T Asset<T>(params Type[] beside) where T : Component
    {
        GameObject assets = new GameObject("assets");
        assets.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(assets);
        T prefab = Make<T>(false, beside);
        prefab.transform.SetParent(assets.transform);
        // The prefab is active itself but inactive in the hierarchy, so it never wakes, while its
        // clones start active.
        prefab.gameObject.SetActive(true);
        return prefab;
    }

    /// <summary>Gives the audio database its clips, as the inspector does: each a second long.</summary>
    internal static void Sounds()
    {
        foreach (FieldInfo field in typeof(AudioDatabase).GetFields())
        {
            AudioClip clip = Resources.Load<AudioClip>(field.Name);
            // Every clip lasts 1 second.
            clip.length = 1f;
            if (field.FieldType == typeof(AudioClip)) field.SetValue(Singleton<AudioDatabase>.Instance, clip);
            // List fields get a one-clip list.
            if (field.FieldType == typeof(System.Collections.Generic.List<AudioClip>))
                field.SetValue(Singleton<AudioDatabase>.Instance, new System.Collections.Generic.List<AudioClip> { clip });
        }
    }
}
