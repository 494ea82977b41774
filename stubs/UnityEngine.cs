// Stand-in for the Unity engine (UnityEngine): the members that the plugin and the game's stand-in use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        /// <summary>
        /// The copy is shallow, so a cloned GameObject shares its original's components list,
        /// unlike Unity, which also clones a GameObject's components and children.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)original.Copy();
        protected virtual Object Copy() => (Object)MemberwiseClone();
    }

    public class Component : Object { public GameObject gameObject; }
    public class MonoBehaviour : Component { }
    public class Renderer : Component { }
    public class Texture : Object { }
    public class Sprite : Object { }
    public class Mesh : Object { }

    // Flat: its components stand for those of its whole hierarchy.
    public class GameObject : Object
    {
        public readonly List<Component> components = new List<Component>();
        /// <summary>
        /// includeInactive is ignored in this stub, whereas Unity leaves out inactive objects when
        /// it is false.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive) => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => components.OfType<T>().FirstOrDefault();
    }

    /// <summary>
    /// Never assigned, so white holds the default value here, while Unity's Color.white is opaque
    /// white.
    /// </summary>
    public struct Color { public static readonly Color white; }

    public class Material : Object
    {
        private Dictionary<string, object> properties = new Dictionary<string, object>();

        public void SetColor(string property, Color value) => properties[property] = value;
        public void SetFloat(string property, float value) => properties[property] = value;
        public void SetTexture(string property, Texture value) => properties[property] = value;
        public Texture GetTexture(string property) => properties.TryGetValue(property, out var value) ? value as Texture : null;

        protected override Object Copy() => new Material { name = name, properties = new Dictionary<string, object>(properties) };
    }

    // Filled by the game's stand-in.
    public static class Resources
    {
        public static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out var asset) ? asset as T : null;
    }

    public class AssetBundle
    {
        private readonly List<Object> assets = new List<Object>();

        // A text bundle, one asset a line: Type name [property=texture ...]
        public static AssetBundle LoadFromStream(Stream stream)
        {
            var bundle = new AssetBundle();
            foreach (var line in new StreamReader(stream).ReadToEnd().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var words = line.Split(' ');
                var asset = (Object)Activator.CreateInstance(Type.GetType("UnityEngine." + words[0], true));
                asset.name = words[1];
                foreach (var pair in words.Skip(2).Select(word => word.Split('=')))
                    ((Material)asset).SetTexture(pair[0], new Texture { name = pair[1] });
                bundle.assets.Add(asset);
            }
            return bundle;
        }

        public T LoadAsset<T>(string name) where T : Object => assets.OfType<T>().FirstOrDefault(asset => asset.name == name);
    }
}

namespace UnityEngine.Rendering { public enum ShadowCastingMode { Off, On } }
