// Stand-in for the Unity engine (not the engine): objects, components, the hierarchy and assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        static bool Alive(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        /// <summary>
        /// Unity's Equals compares the way == does, so a destroyed object equals null there, but
        /// here it falls back to plain reference equality.
        /// </summary>
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Unity appends the type in brackets after the name, while this returns the bare name.
        /// </summary>
        public override string ToString() => name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => Instantiate(original, position, rotation, null);

        /// <summary>Clones the object with its children and components; references into the original's hierarchy point at the clone's parts.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone = original.CloneTree(map);
            clone.name = original.name + "(Clone)";
            clone.transform.SetParent(parent, false);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (var pair in map.Where(p => p.Key is Component && p.Key is not Transform))
                Component.CopyFields((Component)pair.Key, (Component)pair.Value, map);
            if (clone.activeInHierarchy && !Engine.loading) clone.AwakeTree();
            return clone;
        }

        /// <summary>Removes the object at the end of the frame, or once the delay has passed.</summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.destroying.Add((obj, Time.now + t));
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T));
    }

    public class GameObject : Object
    {
        /// <summary>
        /// Unity throws when a tag is set that is not defined in its tag list, but this field takes
        /// any string.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        bool active = true;
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>A Transform type among the components (RectTransform) replaces the plain Transform.</summary>
        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            transform = (Transform)Attach(components.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform));
            Engine.objects.Add(this);
            foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
                AddComponent(type);
        }

        Component Attach(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes<RequireComponent>(true))
                if (components.All(c => !required.type.IsInstanceOfType(c))) AddComponent(required.type);
            Component component = Attach(type);
            if (activeInHierarchy && !Engine.loading) Engine.Awake(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.ToList().SelectMany(c => c.gameObject.Tree()));

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy && !Engine.loading) AwakeTree();
        }

        internal void AwakeTree()
        {
            foreach (Component c in Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList()) Engine.Awake(c);
        }

        /// <summary>Calls the named method, public or not, on each component, the overload that fits the value.</summary>
        public void SendMessage(string methodName) => Send(methodName);
        public void SendMessage(string methodName, object value) => Send(methodName, value);

        void Send(string methodName, params object[] args)
        {
            if (!Engine.SendAll(this, methodName, args)) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// Unity also accepts a path such as parent/child, but here the whole string must equal one
        /// object's name.
        /// </summary>
        public static GameObject Find(string name) => Engine.Active().FirstOrDefault(g => g.name == name);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        /// <summary>
        /// A tag that no object carries gives null here, unlike Unity, which throws when the tag is
        /// not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Active().FirstOrDefault(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Active().Where(g => g.tag == tag).ToArray();

        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            var clone = new GameObject(name, transform.GetType()) { tag = tag, layer = layer, active = active };
            map[this] = clone;
            map[transform] = clone.transform;
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localScale = transform.localScale;
            clone.transform.rotation = transform.rotation;
            if (transform is RectTransform rect) ((RectTransform)clone.transform).sizeDelta = rect.sizeDelta;
            foreach (Component c in components.Where(c => c is not Transform)) map[c] = clone.Attach(c.GetType());
            foreach (Transform child in transform.children) child.gameObject.CloneTree(map).transform.SetParent(clone.transform, false);
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);

        /// <summary>Copies the serialized fields (public or [SerializeField]), pointing references into the original's hierarchy at the clone's.</summary>
        internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                    {
                        object value = field.GetValue(from);
                        field.SetValue(to, value is Object o && map.TryGetValue(o, out Object mapped) ? mapped : value);
                    }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.timers.Add(new Engine.Timer { owner = this, method = methodName, at = Time.now + time, repeat = repeatRate });
        public void CancelInvoke() => Engine.timers.RemoveAll(t => ReferenceEquals(t.owner, this) && t.method != null);

        /// <summary>Runs the routine to its first yield; the frames resume it after a WaitForSeconds, or next frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var timer = new Engine.Timer { owner = this, routine = routine };
            if (Engine.Resume(timer)) Engine.timers.Add(timer);
            return new Coroutine();
        }
    }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>World position is the parent's world position plus localPosition; scale and rotation do not carry down.</summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) position = world;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public static class Resources
    {
        /// <summary>Reads Resources/PATH.asset beside the program: each "field: value" line sets that field ("m_Name" the name).</summary>
        public static T Load<T>(string path) where T : ScriptableObject
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".asset");
            if (!File.Exists(file)) return null;
            T asset = ScriptableObject.CreateInstance<T>();
            foreach (string line in File.ReadLines(file).Where(l => l.Contains(':')))
            {
                string key = line.Substring(0, line.IndexOf(':')).Trim(), value = line.Substring(line.IndexOf(':') + 1).Trim();
                if (key == "m_Name") asset.name = value;
                else if (typeof(T).GetField(key) is FieldInfo field) field.SetValue(asset, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
            }
            return asset;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenu : Attribute { public string menuName; }
    /// <summary>
    /// Unity keeps the text in a readonly tooltip field (header for HeaderAttribute), but these
    /// stubs drop it.
    /// </summary>
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
}
