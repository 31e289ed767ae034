// Stand-in for the Unity engine (UnityEngine): Instantiate's cloning and Resources' prefabs, read from plain data files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// A prefab is a file Resources/&lt;path&gt;.prefab holding one object as JSON: "name", "layer"
    /// (a name), "components" (each a "type" and the values of its fields: numbers, booleans,
    /// vectors as [x, y], arrays) and "children". A string given to a field of GameObject or component
    /// type is a path from the prefab's root ("" is the root, "A/B" a grandchild); one given to an
    /// asset field (AudioClip) names a blank placeholder asset. Other files load as TextAssets.
    /// </summary>
    internal static class Assets
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string), Object> placeholders = new Dictionary<(Type, string), Object>();
        static readonly object Keep = new object();
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static Object Load(string path)
        {
            if (!cache.TryGetValue(path, out Object asset))
            {
                // Files come from a Resources folder beside the running program, not from the
                // packed assets of a built game as in Unity.
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                if (File.Exists(file + ".prefab"))
                {
                    asset = LoadPrefab(File.ReadAllText(file + ".prefab"));
                }
                else if (File.Exists(file))
                {
                    asset = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
                cache[path] = asset;
            }
            return asset;
        }

        static GameObject LoadPrefab(string json)
        {
            var values = new List<(Component, JsonElement)>();
            World.buildingAsset = true;
            try
            {
                GameObject root = Create(JsonDocument.Parse(json).RootElement, null, values);
                foreach (var (component, element) in values)
                {
                    foreach (JsonProperty p in element.EnumerateObject().Where(p => p.Name != "type"))
                    {
                        SetMember(component, p.Name, p.Value, root);
                    }
                }
                return root;
            }
            finally
            {
                World.buildingAsset = false;
            }
        }

        static GameObject Create(JsonElement e, Transform parent, List<(Component, JsonElement)> values)
        {
            var go = new GameObject(e.TryGetProperty("name", out JsonElement n) ? n.GetString() : "GameObject");
            if (e.TryGetProperty("layer", out JsonElement layer))
            {
                go.layer = LayerMask.NameToLayer(layer.GetString());
            }
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            if (e.TryGetProperty("components", out JsonElement components))
            {
                foreach (JsonElement c in components.EnumerateArray())
                {
                    values.Add((go.AddComponent(FindType(c.GetProperty("type").GetString())), c));
                }
            }
            if (e.TryGetProperty("children", out JsonElement children))
            {
                foreach (JsonElement c in children.EnumerateArray())
                {
                    Create(c, go.transform, values);
                }
            }
            return go;
        }

        static Type FindType(string name) =>
            AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                .First(t => (t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t));

        static void SetMember(object target, string name, JsonElement value, GameObject root)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Members | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    f.SetValue(target, Convert(value, f.FieldType, root));
                    return;
                }
            }
            throw new MissingMemberException(target.GetType().Name, name);
        }

        static object Convert(JsonElement v, Type t, GameObject root)
        {
            if (typeof(Object).IsAssignableFrom(t) && v.ValueKind == JsonValueKind.String)
            {
                return Reference(v.GetString(), t, root);
            }
            if (t.IsPrimitive)
            {
                return System.Convert.ChangeType(v.ValueKind == JsonValueKind.Number ? v.GetDouble() : (object)v.GetBoolean(), t);
            }
            var items = v.EnumerateArray().ToList();
            if (t == typeof(Vector2))
            {
                return new Vector2(items[0].GetSingle(), items[1].GetSingle());
            }
            var array = Array.CreateInstance(t.GetElementType(), items.Count);
            for (int i = 0; i < items.Count; i++)
            {
                array.SetValue(Convert(items[i], t.GetElementType(), root), i);
            }
            return array;
        }

        static Object Reference(string path, Type t, GameObject root)
        {
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                Transform at = root.transform;
                foreach (string part in path.Split('/').Where(s => s.Length > 0))
                {
                    at = at.Find(part) ?? throw new ArgumentException("No object " + path + " in prefab " + root.name);
                }
                return t == typeof(GameObject) ? at.gameObject : at.GetComponent(t);
            }
            if (!placeholders.TryGetValue((t, path), out Object asset))
            {
                asset = (Object)Activator.CreateInstance(t, true);
                asset.name = path;
                placeholders[(t, path)] = asset;
            }
            return asset;
        }

        /// <summary>Clones the whole tree; references inside it point at the clones. Awake runs once
        /// the fields are set.</summary>
        internal static GameObject Instantiate(GameObject source)
        {
            var map = new Dictionary<object, object>();
            World.deferDepth++;
            try
            {
                GameObject root = Create(source, null, map);
                foreach (var pair in map.Where(p => p.Key is Component).ToArray())
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
                root.name = source.name + "(Clone)";
                root.transform.localPosition = source.transform.position;
                root.transform.localRotation = source.transform.rotation;
                return root;
            }
            finally
            {
                World.EndDefer();
            }
        }

        static GameObject Create(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { layer = source.layer, activeField = source.activeField };
            if (source.transform is RectTransform)
            {
                go.AddComponent<RectTransform>();
            }
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null)
            {
                go.transform.parentField = parent;
                parent.children.Add(go.transform);
            }
            foreach (Component c in source.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                Create(child.gameObject, go.transform, map);
            }
            return go;
        }

        /// <summary>Unity's serialized fields: every field of an engine type; public or [SerializeField]
        /// fields of a script.</summary>
        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(Members | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)
                        || !(engineType || f.IsPublic || f.IsDefined(typeof(SerializeField))))
                    {
                        continue;
                    }
                    object value = CloneValue(f.GetValue(source), map);
                    if (value != Keep)
                    {
                        f.SetValue(target, value);
                    }
                }
            }
        }

        static object CloneValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType)
            {
                return v;
            }
            if (map.TryGetValue(v, out object mapped))
            {
                return mapped;
            }
            if (v is Object)
            {
                return v;
            }
            if (v is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    copy.SetValue(CloneValue(a.GetValue(i), map), i);
                }
                return copy;
            }
            // Other reference values, such as a List<T> or a [Serializable] class, give Keep, so
            // the clone keeps whatever its own field initializer made; Unity would copy their
            // contents into the clone instead.
            return Keep;
        }
    }
}
