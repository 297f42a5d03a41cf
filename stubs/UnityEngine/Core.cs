// Stands in for the Unity engine: objects, game objects, components, transforms, behaviours, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // == compares like Unity's, Equals stays by reference
    public class Object
    {
        string _name = "";
        internal bool destroyed;
        public virtual string name { get => _name; set => _name = value; }

        // A destroyed object equals null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            if (a is null) return b is null || b.destroyed;
            if (b is null) return a.destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static T Instantiate<T>(T original) where T : Object => Host.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Host.Clone(original, parent);
        public static void Destroy(Object obj) { if (!(obj is null)) Host.doomed.Add(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            var t = (target as GameObject)?.transform ?? (target as Component)?.transform;
            while (!(t.par is null)) t = t.par;
            t.go.keep = true;
        }
        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly RectTransform tr = new RectTransform();
        internal bool active = true, inScene, keep;

        public GameObject(string name = "New Game Object") : this(name, true) { }
        internal GameObject(string name, bool scene)
        {
            this.name = name;
            tr.go = this;
            components.Add(tr);
            if (scene) Host.AddRoot(this);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (tr.par is null ? inScene : tr.par.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (value) Host.Awaken(this);
            else if (was) Host.Deactivated(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        internal Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return tr;
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            Host.Awaken(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t && !c.destroyed) return t;
            return default;
        }
        internal Component GetComponent(Type type) => components.Find(c => type.IsInstanceOfType(c) && !c.destroyed);

        // Calls the method on every MonoBehaviour of this object, as Unity's SendMessage does.
        public void SendMessage(string methodName, object value = null) => Host.Send(this, methodName, value);
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.tr;
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal Transform par;
        internal readonly List<Transform> kids = new List<Transform>();
        internal Quaternion local = Quaternion.identity;
        internal Vector3 euler;

        public Transform parent => par;
        public int childCount => kids.Count;
        public Transform GetChild(int index) => kids[index];

        // "a/b/c": children by name, inactive ones included.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
                if ((t = t.kids.Find(k => k.name == part)) is null) return null;
            return t;
        }

        public Vector3 localEulerAngles { get => euler; set { euler = value; local = Quaternion.Euler(value); } }
        public Quaternion rotation
        {
            get => par is null ? local : par.rotation * local;
            set { local = par is null ? value : Quaternion.Inverse(par.rotation) * value; euler = local.eulerAngles; }
        }
        public Vector3 up => rotation * Vector3.up;
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoke, started;
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal Coroutine waitFor;
        internal int frame;
        internal double at;
        internal bool done;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
