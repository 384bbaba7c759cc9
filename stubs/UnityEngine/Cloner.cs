// Not a Unity type: how the stand-in's Instantiate copies an object as Unity does. The copy gets the
// same tree, tags, layers, active flags and local transforms; serialized fields (public or
// [SerializeField], of serializable types other than lists) are copied, object references unchanged,
// and the rest start at defaults. Awake runs once the copy is whole.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        public static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            Engine.BeginBuild();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = source.transform.position;
            copy.transform.localRotation = source.transform.rotation;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, pair.Value, typeof(Object));
                }
            }
            Engine.EndBuild();
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.SetActive(source.activeSelf);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    var component = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.Attach(component);
                    map[c] = component;
                }
            }
            foreach (Transform child in source.transform)
            {
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        private static void CopyFields(object source, object target, Type stop)
        {
            for (Type t = source.GetType(); t != null && t != stop; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool marked = f.IsPublic ? !f.IsNotSerialized : f.IsDefined(typeof(SerializeField), false);
                    if (marked && !f.IsInitOnly && Serializable(f.FieldType))
                    {
                        f.SetValue(target, CopyValue(f.GetValue(source)));
                    }
                }
            }
        }

        private static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return Serializable(t.GetElementType());
            }
            return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
        }

        private static object CopyValue(object value)
        {
            // A reference to another object of the copied tree keeps pointing at the original's
            // object, while Unity's Instantiate redirects such references to the matching object
            // of the copy.
            if (value == null || value is string || value.GetType().IsValueType || value is Object)
            {
                return value;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i)), i);
                }
                return copy;
            }
            object instance = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, instance, typeof(object));
            return instance;
        }
    }
}
