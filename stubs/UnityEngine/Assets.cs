// Stand-in for the Unity engine (UnityEngine): assets and asset bundles. A bundle is a folder;
// a GameObject asset is built from its prefab description (prefabs/<Name>.json), sprites and clips
// are the blank placeholder files, texts are the data files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string m_Text;
        public TextAsset(string text) { m_Text = text; }
        public string text { get { return m_Text; } }
    }

    public class Sprite : Object
    {
        internal Sprite(string name, float width, float height) { this.name = name; textureRect = new Rect(0, 0, width, height); }
        public Rect textureRect { get; private set; }
    }

    public class AudioClip : Object
    {
        internal AudioClip(string name) { this.name = name; }
    }

    public class Canvas : Behaviour { }
    public class AudioListener : Behaviour { }

    /// <summary>No device here: it keeps what is playing; one-shots are logged.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float pitch { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// No sound is played. isPlaying stays true until Pause, where Unity clears it when a
        /// non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { Debug.Log("[sound] " + (clip == null ? "none" : clip.name)); }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public class AssetBundle : Object
    {
        readonly string m_Folder;
        readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();

        AssetBundle(string folder) { m_Folder = folder; name = Path.GetFileName(folder); }

        public static AssetBundle LoadFromFile(string path)
        {
            // A bundle is a folder here rather than an archive file. A missing folder logs an
            // error and gives null, as Unity does for a missing file.
            if (Directory.Exists(path)) return new AssetBundle(path);
            Debug.LogError("Unable to open archive file: " + path);
            return null;
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            // The request is finished at once and isDone is already true, where Unity completes
            // the load on a later frame.
            return new AssetBundleCreateRequest { assetBundle = LoadFromFile(path), isDone = true };
        }

        public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }

        public Object LoadAsset(string name, Type type)
        {
            string key = type.Name + "/" + name;
            Object asset;
            if (!m_Loaded.TryGetValue(key, out asset))
            {
                asset = AssetFiles.Load(m_Folder, name, type);
                if (asset != null) m_Loaded[key] = asset;
            }
            return asset;
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
        {
            // This request is also finished at once, because the asset is loaded synchronously.
            return new AssetBundleRequest { asset = LoadAsset(name, typeof(T)), isDone = true };
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            // Reads loose files under Assets/Resources beside the program, with the extensions
            // AssetFiles knows, instead of Unity's built-in resources.
            return AssetFiles.Load(Path.Combine(Application.dataPath, "Resources"), path, typeof(T)) as T;
        }
    }

    internal static class AssetFiles
    {
        internal static Object Load(string folder, string name, Type type)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string file = Path.Combine(folder, name);
            if (type == typeof(GameObject) && File.Exists(file + ".json"))
                return PrefabBuilder.Build(JObject.Parse(File.ReadAllText(file + ".json")), name);
            if (type == typeof(TextAsset))
            {
                foreach (var ext in new[] { ".json", ".txt", ".bytes" })
                    if (File.Exists(file + ext)) return new TextAsset(File.ReadAllText(file + ext)) { name = name };
            }
            if (type == typeof(Sprite) && File.Exists(file + ".png")) return LoadSprite(file + ".png", name);
            if (type == typeof(AudioClip) && File.Exists(file + ".wav")) return new AudioClip(name);
            return null;
        }

        static Sprite LoadSprite(string path, string name)
        {
            // The PNG header holds the width and height at bytes 16 to 23.
            byte[] head = new byte[24];
            using (var fs = File.OpenRead(path)) fs.Read(head, 0, 24);
            int w = head[16] << 24 | head[17] << 16 | head[18] << 8 | head[19];
            int h = head[20] << 24 | head[21] << 16 | head[22] << 8 | head[23];
            return new Sprite(name, w, h);
        }

        internal static Object Reference(Type type, string name)
        {
            string folder = Path.Combine(Application.streamingAssetsPath, type == typeof(AudioClip) ? "sounds" : "textures");
            Object asset = Load(folder, name, type);
            if (asset == null)
            {
                Debug.LogWarning("Missing asset " + name + ", a blank placeholder stands in");
                asset = Blank(type, name);
            }
            return asset;
        }

        internal static Object Blank(Type type, string name)
        {
            return type == typeof(Sprite) ? new Sprite(name, 1, 1) : (Object)new AudioClip(name);
        }
    }

    /// <summary>Builds a template object (outside the scene) from a prefab description.</summary>
    internal static class PrefabBuilder
    {
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        internal static GameObject Build(JObject desc, string name)
        {
            return BuildObject(desc, name, null);
        }

        static GameObject BuildObject(JObject d, string defaultName, Transform parent)
        {
            var go = new GameObject((string)d["name"] ?? defaultName, false);
            go.m_ActiveSelf = (bool?)d["active"] ?? true;
            if (parent != null)
            {
                go.transform.m_Parent = parent;
                parent.m_Children.Add(go.transform);
            }
            foreach (var c in (JArray)d["components"] ?? new JArray()) go.AddComponent(ResolveType((string)c));
            foreach (JObject child in (JArray)d["children"] ?? new JArray()) BuildObject(child, "GameObject", go.transform);
            foreach (var pair in (JObject)d["fields"] ?? new JObject()) SetMember(go, pair.Key, pair.Value);
            FillPlaceholders(go);
            return go;
        }

        static Type ResolveType(string name)
        {
            Type t;
            if (s_Types.TryGetValue(name, out t)) return t;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                t = asm.GetType(name) ?? asm.GetType("UnityEngine." + name) ?? asm.GetType("UnityEngine.UI." + name);
                if (t != null && typeof(Component).IsAssignableFrom(t)) break;
                t = null;
            }
            if (t == null) throw new Exception("Prefab description: no component class " + name);
            return s_Types[name] = t;
        }

        static void SetMember(GameObject go, string key, JToken value)
        {
            foreach (var c in go.m_Components)
            {
                FieldInfo f = Cloner.SerializedFields(c.GetType()).FirstOrDefault(x => x.Name == key);
                if (f != null) { f.SetValue(c, Convert(value, f.FieldType, go, key)); return; }
                PropertyInfo p = c.GetType().GetProperty(key, BindingFlags.Instance | BindingFlags.Public);
                if (p != null && p.CanWrite) { p.SetValue(c, Convert(value, p.PropertyType, go, key)); return; }
            }
            throw new Exception("Prefab description: " + go.name + " has no field " + key);
        }

        static object Convert(JToken v, Type type, GameObject go, string key)
        {
            if (type.IsArray && v is JArray arr)
            {
                Type e = type.GetElementType();
                var a = Array.CreateInstance(e, arr.Count);
                for (int i = 0; i < arr.Count; i++) a.SetValue(Convert(arr[i], e, go, key + i), i);
                return a;
            }
            if (type == typeof(Sprite) || type == typeof(AudioClip)) return AssetFiles.Reference(type, (string)v);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject target = v is JObject o ? BuildObject(o, key, go.transform) : (string)v == "." ? go : go.transform.Find((string)v)?.gameObject;
                if (target == null) throw new Exception("Prefab description: " + go.name + " has no child " + v);
                if (type == typeof(GameObject)) return target;
                return target.GetComponent(type) ?? target.AddComponent(type);
            }
            if (type == typeof(Vector2)) return new Vector2((float)v[0], (float)v[1]);
            if (type == typeof(Vector3)) return new Vector3((float)v[0], (float)v[1], (float)v[2]);
            if (type == typeof(Color)) return new Color((float)v[0], (float)v[1], (float)v[2], (float)v[3]);
            if (type.IsEnum) return Enum.Parse(type, (string)v);
            return v.ToObject(type);
        }

        /// <summary>A serialized object field left out gets a blank placeholder; a left-out array is empty.</summary>
        static void FillPlaceholders(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour)) continue;
                foreach (var f in Cloner.SerializedFields(c.GetType()))
                {
                    if (f.GetValue(c) != null || f.DeclaringType.Assembly == typeof(Object).Assembly) continue;
                    Type t = f.FieldType;
                    if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                    else if (t == typeof(string)) f.SetValue(c, string.Empty);
                    else if (t == typeof(Sprite) || t == typeof(AudioClip)) f.SetValue(c, AssetFiles.Blank(t, f.Name));
                    else if (t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract))
                    {
                        var child = new GameObject(f.Name, false);
                        child.transform.m_Parent = go.transform;
                        go.transform.m_Children.Add(child.transform);
                        f.SetValue(c, t == typeof(GameObject) ? child : (object)(child.GetComponent(t) ?? child.AddComponent(t)));
                    }
                }
            }
        }
    }
}
