// Stand-in for the Unity engine (UnityEngine): the object model (Object, GameObject, Component, MonoBehaviour).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        internal static bool Alive(Object o) => (object)o != null && !o.destroyed;

        /// <summary>As in Unity, a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !Alive(a), bNull = !Alive(b);
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Destroy(obj, 0);

        /// <summary>Takes effect at the frame's end, or after t seconds of scaled time.</summary>
        public static void Destroy(Object obj, float t)
        {
            if (Alive(obj))
            {
                World.delayedDestroys.Add((obj, Time.time + t));
            }
        }

        public static void DestroyImmediate(Object obj) => World.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (Alive(go))
            {
                go.transform.root.gameObject.keepOnLoad = true;
            }
        }

        /// <summary>
        /// Both overloads cast the original to GameObject, so passing a component throws an
        /// InvalidCastException here. Unity instead copies the component's whole GameObject and
        /// returns the matching component of the copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Assets.Instantiate((GameObject)(Object)original);
        public static Object Instantiate(Object original) => Assets.Instantiate((GameObject)original);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>Components of active objects, in creation order; assets and inactive objects are skipped.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var result = new List<T>();
            foreach (GameObject go in World.objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                result.AddRange(go.components.OfType<T>().Where(c => Alive(c)));
            }
            return result.ToArray();
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver,
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeField = true;
        internal bool isAsset;
        internal bool keepOnLoad, deferred;
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            isAsset = World.buildingAsset;
            deferred = World.Defer(this);
            AddComponent(typeof(Transform));
            if (!isAsset)
            {
                World.objects.Add(this);
            }
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeField;

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || isAsset || !activeField || deferred)
                {
                    return false;
                }
                Transform p = transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (value == activeField)
            {
                return;
            }
            var subtree = transform.Subtree().Select(t => t.gameObject).ToList();
            var before = subtree.Select(g => g.activeInHierarchy).ToList();
            activeField = value;
            for (int i = 0; i < subtree.Count; i++)
            {
                if (before[i] != subtree[i].activeInHierarchy)
                {
                    if (value)
                    {
                        World.Activate(subtree[i]);
                    }
                    else
                    {
                        World.Deactivate(subtree[i]);
                    }
                }
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Honours [RequireComponent]; a RectTransform takes the place of the Transform.
        /// Awake and OnEnable run at once on an active object.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(r.m_Type0) == null)
                {
                    AddComponent(r.m_Type0);
                }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            if (c is Transform t && components.Count > 0)
            {
                if (components[0] is RectTransform || !(c is RectTransform))
                {
                    return components[0];
                }
                ((Transform)components[0]).HandOver(t);
                components[0] = t;
                return t;
            }
            components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy)
            {
                World.Wake(mb);
            }
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && Alive(c));
        public T[] GetComponents<T>() => components.Where(c => c is T && Alive(c)).Cast<T>().ToArray();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            transform.Subtree().Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default;
        }

        public static GameObject Find(string name) =>
            World.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            SendMessage(methodName, null, options);

        /// <summary>
        /// The options argument is never read here, whereas Unity logs an error when
        /// RequireReceiver finds no method with that name.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
            {
                Messages.Send(mb, methodName, value == null ? null : new[] { value });
            }
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject
        {
            get { return go; }
            internal set { go = value; }
        }

        public Transform transform => go.transform;

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(methodName, options);
    }

    public class Behaviour : Component
    {
        bool enabledField = true;

        /// <summary>On an active object, enabling sends OnEnable and disabling OnDisable.</summary>
        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (value == enabledField)
                {
                    return;
                }
                enabledField = value;
                if (this is MonoBehaviour mb && go != null && go.activeInHierarchy && mb.awoken)
                {
                    Messages.Send(mb, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled => enabled && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        /// <summary>Calls the named method after time seconds of scaled time.</summary>
        public void Invoke(string methodName, float time) => World.invokes.Add((this, methodName, Time.time + time));
    }
}
