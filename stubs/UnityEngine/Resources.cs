// Stand-in for Unity's Resources and the assets it loads from the project's Resources/ folder:
// .json .txt .csv as TextAsset, .prefab as a GameObject prefab, .png as Texture2D, .wav as AudioClip.
// A prefab is JSON: {"name", "tag", "layer", "active", "position", "scale",
// "components": [{"type": "BoxCollider", "isTrigger": true, ...}], "children": [...]}; every other key
// of a component sets the field or property of that name. [x,y,z] is a Vector3 and [[t,v],...] an
// AnimationCurve.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Texture : Object
    {
    }

    public enum TextureFormat
    {
        RGB24 = 3
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height)
        {
        }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> componentTypes = new Dictionary<string, Type>();

        public static T Load<T>(string path) where T : Object
        {
            // Only the first file found in the extension order is loaded, and it is then cast to
            // T. So if that first match is of another type, this gives null even when a file of
            // type T exists at the same path; Unity's Load<T> picks the asset of type T.
            return Load(path) as T;
        }

        public static Object Load(string path)
        {
            Object asset;
            if (!loaded.TryGetValue(path, out asset))
            {
                string file = Path.Combine(Engine.ProjectPath, "Resources", path);
                // A .png is not read here: the texture is an empty 0 by 0 one, whereas Unity loads
                // the image's pixels and size.
                asset = File.Exists(file + ".prefab") ? LoadPrefab(file + ".prefab")
                    : File.Exists(file + ".json") ? Text(file + ".json")
                    : File.Exists(file + ".txt") ? Text(file + ".txt")
                    : File.Exists(file + ".csv") ? Text(file + ".csv")
                    : File.Exists(file + ".png") ? new Texture2D(0, 0)
                    : File.Exists(file + ".wav") ? Sound(file + ".wav")
                    : null;
                if (asset != null)
                {
                    asset.name = Path.GetFileName(path);
                }
                loaded[path] = asset;
            }
            return asset;
        }

        private static Object Text(string file)
        {
            return new TextAsset { text = File.ReadAllText(file) };
        }

        // The length is the data size over the byte rate in the WAV header.
        private static Object Sound(string file)
        {
            byte[] b = File.ReadAllBytes(file);
            return new AudioClip { length = (float)(b.Length - 44) / BitConverter.ToInt32(b, 28) };
        }

        #region prefabs
        private static GameObject LoadPrefab(string file)
        {
            var fields = new List<KeyValuePair<Component, JObject>>();
            Engine.makingAssets++;
            GameObject root = Build((JObject)JToken.Parse(File.ReadAllText(file)), null, fields);
            Engine.makingAssets--;
            foreach (KeyValuePair<Component, JObject> pair in fields)
            {
                foreach (JProperty p in pair.Value.Properties().Where(p => p.Name != "type"))
                {
                    SetMember(pair.Key, p.Name, p.Value);
                }
            }
            return root;
        }

        private static GameObject Build(JObject node, Transform parent, List<KeyValuePair<Component, JObject>> fields)
        {
            var go = new GameObject((string)node["name"] ?? "GameObject");
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            go.tag = (string)node["tag"] ?? go.tag;
            JToken layer = node["layer"];
            if (layer != null)
            {
                go.layer = layer.Type == JTokenType.String ? LayerMask.NameToLayer((string)layer) : (int)layer;
            }
            go.SetActive((bool?)node["active"] ?? true);
            if (node["position"] != null)
            {
                go.transform.localPosition = (Vector3)Convert(node["position"], typeof(Vector3));
            }
            if (node["scale"] != null)
            {
                go.transform.localScale = (Vector3)Convert(node["scale"], typeof(Vector3));
            }
            foreach (JObject c in node["components"] ?? new JArray())
            {
                var component = (Component)Activator.CreateInstance(ComponentType((string)c["type"]), true);
                go.Attach(component);
                fields.Add(new KeyValuePair<Component, JObject>(component, c));
            }
            foreach (JObject child in node["children"] ?? new JArray())
            {
                Build(child, go.transform, fields);
            }
            return go;
        }

        // A class name from the game or the stand-ins, looked up in this program's load context.
        private static Type ComponentType(string name)
        {
            Type type;
            if (!componentTypes.TryGetValue(name, out type))
            {
                AssemblyLoadContext context = AssemblyLoadContext.GetLoadContext(typeof(Resources).Assembly);
                string stubs = typeof(Resources).Assembly.GetName().Name;
                type = context.Assemblies
                    .Where(a => a.GetName().Name == stubs || a.GetReferencedAssemblies().Any(r => r.Name == stubs))
                    .SelectMany(a => a.GetTypes())
                    .FirstOrDefault(t => (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t));
                if (type == null)
                {
                    throw new Exception("Unknown component type in a prefab: " + name);
                }
                componentTypes[name] = type;
            }
            return type;
        }

        private static void SetMember(object target, string name, JToken value)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, flags);
                if (f != null)
                {
                    f.SetValue(target, Convert(value, f.FieldType));
                    return;
                }
                PropertyInfo p = t.GetProperty(name, flags);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(target, Convert(value, p.PropertyType));
                    return;
                }
            }
            throw new Exception(string.Format("{0} has no member {1}", target.GetType().Name, name));
        }

        private static object Convert(JToken value, Type type)
        {
            float[] n = value is JArray numbers && numbers.All(v => v.Type == JTokenType.Integer || v.Type == JTokenType.Float)
                ? numbers.Select(v => (float)v).ToArray() : null;
            if (type == typeof(Vector3))
            {
                return new Vector3(n[0], n[1], n[2]);
            }
            if (type == typeof(Vector2))
            {
                return new Vector2(n[0], n[1]);
            }
            if (type == typeof(AnimationCurve))
            {
                return new AnimationCurve(value.Select(k => new Keyframe((float)k[0], (float)k[1])).ToArray());
            }
            return value.ToObject(type);
        }
        #endregion
    }
}
