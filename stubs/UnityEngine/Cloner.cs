// Stand-in for Unity: what Object.Instantiate does. It clones a GameObject, its children and its
// components' state (of the game's scripts, only the fields Unity serializes: public or [SerializeField],
// of the types Unity serializes, [Serializable] classes by value); a reference into the cloned hierarchy points into the clone, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // An Object that is neither a GameObject nor a Component comes back as the same
            // instance in this stub, while Unity returns a copy.
            if (source == null) return original;

            var map = new Dictionary<Object, Object>();
            GameObject root = CloneHierarchy(source, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
            {
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            }
            root.transform.SetParent(parent, false);
            foreach (GameObject go in root.transform.SelfAndDescendants().Select(t => t.gameObject).ToList())
            {
                go.Activate();
            }
            return original is GameObject ? root : map[original];
        }

        private static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name, false);
            clone.SetActiveUnnotified(source.activeSelf);
            clone.tag = source.tag;
            clone.layer = source.layer;
            map[source] = clone;
            Transform st = source.transform, ct = clone.transform;
            map[st] = ct;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            if (st is RectTransform sr && ct is RectTransform cr)
            {
                cr.sizeDelta = sr.sizeDelta;
                cr.pivot = sr.pivot;
            }
            foreach (Component c in source.components.Skip(1))
            {
                if (c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = clone;
                copy.name = clone.name;
                clone.components.Add(copy);
                map[c] = copy;
                if (c is Behaviour b) ((Behaviour)copy).SetEnabledUnnotified(b.enabled);
            }
            foreach (Transform child in st.children)
            {
                GameObject childClone = CloneHierarchy(child.gameObject, map);
                childClone.transform.SetParent(ct, false);
            }
            return clone;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Delegate and UnityEvent fields are never copied here, so listeners set in
                    // the Inspector are missing on the clone. Unity copies a UnityEvent's
                    // persistent listeners.
                    if (f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType) || typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType)) continue;
                    // Unity's own components keep all their state; a script keeps what Unity serializes.
                    if (t.Assembly != typeof(Object).Assembly && (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsNotSerialized || !Serialized(f.FieldType))) continue;
                    f.SetValue(target, Remap(f.GetValue(source), map));
                }
            }
        }

        /// <summary>The field types Unity serializes: primitives, enums, strings, Objects, its own structs, [Serializable] classes, arrays and lists of them.</summary>
        private static bool Serialized(Type type)
        {
            if (type.IsArray) return Serialized(type.GetElementType());
            if (type.IsGenericType) return type.GetGenericTypeDefinition() == typeof(List<>) && Serialized(type.GetGenericArguments()[0]);
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
                || type.IsValueType && type.Namespace == "UnityEngine"
                || Custom(type);
        }

        /// <summary>A [Serializable] class or struct of the game's (Unity copies it by value).</summary>
        private static bool Custom(Type type)
        {
            return type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(type);
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // A null field of a [Serializable] class stays null on the clone in this stub. Unity's
            // serializer does not keep null there and gives a new instance.
            if (value != null && value.GetType().IsClass && Custom(value.GetType()))
            {
                object copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
