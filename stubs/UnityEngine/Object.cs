// Stand-in for the Unity engine (which can't be had here): objects, game objects, components, transforms and
// behaviours. A destroyed object tests as null; Instantiate makes a deep copy of a hierarchy.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : System.Attribute { }
    public class HideInInspector : System.Attribute { }
    public class Space : System.Attribute { }
    public class Header : System.Attribute { public Header(string header) { } }
    public class Tooltip : System.Attribute { public Tooltip(string tooltip) { } }

    public class Object
    {
        [System.NonSerialized] internal bool destroyed;
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !Dead(o);
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && Dead(this);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public static T Instantiate<T>(T original) where T : Object => Copy(original, null, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Copy(original, null, position, rotation);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Copy(original, parent, null, null);

        public static void Destroy(Object obj, float t = 0) { if (!Dead(obj)) Engine.destroys.Add((obj, t > 0 ? Time.time + t : -1)); }
        /// <summary>
        /// This marks the root of whatever hierarchy the target belongs to, so passing a child
        /// keeps its whole tree; Unity accepts only root objects here and warns for any other.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).transform.root.gameObject.keep = true;
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(System.Type type) =>
            Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);

        // Copies the hierarchy; fields pointing inside it are pointed at the copies, the others stay.
        static T Copy<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(source, parent, map);
            copy.name = source.name + "(Clone)";
            if (position != null) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
            else if (parent == null) { copy.transform.localPosition = source.transform.position; copy.transform.localRotation = source.transform.rotation; }
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                for (var type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsDefined(typeof(System.NonSerializedAttribute))) f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            Engine.Wake(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.name) { layer = source.layer, tag = source.tag, active = source.active };
            g.transform.parent = parent;
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localRotation = source.transform.localRotation;
            g.transform.localScale = source.transform.localScale;
            map[source] = g;
            map[source.transform] = g.transform;
            foreach (var c in source.components.Where(c => !(c is Transform)))
                map[c] = g.Add(c.GetType());
            foreach (var child in source.transform.children.ToList())
                CopyTree(child.gameObject, g.transform, map);
            return g;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out var copy)) return copy;
            if (value is System.Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                var array = (System.Array)a.Clone();
                for (int i = 0; i < array.Length; i++) array.SetValue(Remap(array.GetValue(i), map), i);
                return array;
            }
            return value;
        }
    }

    public class GameObject : Object
    {
        [System.NonSerialized] internal readonly List<Component> components = new List<Component>();
        internal bool active = true, template, keep;
        public int layer;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = (Transform)Add(typeof(Transform));
            Engine.all.Add(this);
        }

        internal bool IsTemplate => transform.root.gameObject.template;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Engine.Wake(this);
        }

        internal Component Add(System.Type type)
        {
            var c = (Component)System.Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Add(typeof(T));
            if (c is MonoBehaviour b && !Engine.loading && !IsTemplate && activeInHierarchy) Engine.Wake(b);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SendMessage(string methodName)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) Engine.Send(b, methodName);
        }
    }

    public class Component : Object
    {
        [System.NonSerialized] internal GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public string tag => owner.tag;
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => Tree(owner).SelectMany(g => g.components.OfType<T>()).ToArray();

        static IEnumerable<GameObject> Tree(GameObject g) =>
            g.activeInHierarchy ? new[] { g }.Concat(g.transform.children.SelectMany(c => Tree(c.gameObject))) : Enumerable.Empty<GameObject>();
    }

    public class Transform : Component, IEnumerable
    {
        [System.NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        // Setting the parent keeps the local values (the start builds its scenes that way).
        public Transform parent
        {
            get => parentTransform;
            // This differs from Unity, where assigning parent keeps the world position and
            // recomputes the local one.
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        public Transform root => parent == null ? this : parent.root;
        internal Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
            set
            {
                if (parent == null) { localPosition = value; return; }
                var s = parent.lossyScale;
                var local = Quaternion.Inverse(parent.rotation) * (value - parent.position);
                localPosition = new Vector3(local.x / s.x, local.y / s.y, s.z == 0 ? local.z : local.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles { set => rotation = Quaternion.Euler(value); }
        public Vector3 right => rotation * Vector3.right;

        // Moves in the object's own space, as Unity's default does.
        public void Translate(Vector3 translation) => position += rotation * translation;
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled here only changes the flag, whereas Unity also calls OnEnable or
        /// OnDisable on the script.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [System.NonSerialized] internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
        public void StopCoroutine(IEnumerator routine) => Engine.routines.RemoveAll(r => r.routine == routine);
        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);
        public void Invoke(string method, float time) => Engine.invokes.Add(new Engine.Call { owner = this, method = method, due = Time.time + time });
        public void InvokeRepeating(string method, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Call { owner = this, method = method, due = Time.time + time, repeat = repeatRate });
        public void CancelInvoke() => Engine.invokes.RemoveAll(c => c.owner == this);
    }
}
