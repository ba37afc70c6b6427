// Stand-in for the Unity 4 engine: objects, the scene and components (shared/STANDINS.md). Not Unity's code.
using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

[assembly: InternalsVisibleTo("Plugins")]

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static Object Instantiate(Object original)
        {
            if (original is GameObject go) return go.CloneTree(true);
            if (original is Component c) return c.gameObject.CloneTree(true).components[c.gameObject.components.IndexOf(c)];
            if (original is Material m) return new Material(m);
            // Other kinds come back as the same object, where Unity makes a copy.
            return original;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object clone = Instantiate(original);
            Transform t = clone is GameObject g ? g.transform : (clone as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return clone;
        }

        public static void Destroy(Object obj) { if (!IsNull(obj)) PlayerLoop.destroyQueue.Add(obj); }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool inScene;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent(typeof(Transform));
            inScene = true;
            PlayerLoop.scene.Add(this);
        }
        GameObject(bool detached) { }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool active
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.active); }
            set { activeSelf = value; }
        }
        public void SetActiveRecursively(bool state)
        {
            activeSelf = state;
            foreach (Transform child in transform.children.ToArray()) child.gameObject.SetActiveRecursively(state);
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
        public Component GetComponent(string typeName) { return components.FirstOrDefault(c => c.GetType().Name == typeName && !c.destroyed); }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type).FirstOrDefault(); }
        public Component[] GetComponentsInChildren(Type type)
        {
            var list = new List<Component>();
            if (active) list.AddRange(components.Where(c => type.IsInstanceOfType(c) && !c.destroyed));
            foreach (Transform child in transform.children) list.AddRange(child.gameObject.GetComponentsInChildren(type));
            return list.ToArray();
        }

        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        internal static IEnumerable<GameObject> ActiveInScene() { return PlayerLoop.scene.Where(g => !g.destroyed && g.active).ToList(); }
        /// <summary>
        /// Only an exact name matches, where Unity also follows a path with slashes.
        /// </summary>
        public static GameObject Find(string name) { return ActiveInScene().FirstOrDefault(g => g.name == name); }
        /// <summary>
        /// A tag that is not defined gives null in this stub, where Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return ActiveInScene().FirstOrDefault(g => g.tag == tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return ActiveInScene().Where(g => g.tag == tag).ToArray(); }

        internal IEnumerable<GameObject> Tree() { yield return this; foreach (Transform c in transform.children) foreach (GameObject g in c.gameObject.Tree()) yield return g; }

        internal void SetInScene(bool value)
        {
            foreach (GameObject g in Tree())
            {
                if (g.inScene && !value) PlayerLoop.scene.Remove(g);
                if (!g.inScene && value) PlayerLoop.scene.Add(g);
                g.inScene = value;
            }
        }

        // Clones the whole tree; references to parts of the original tree point at the clone's parts.
        internal GameObject CloneTree(bool rename)
        {
            var map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(map, null);
            if (rename) root.name = name + "(Clone)";
            foreach (GameObject g in root.Tree())
                foreach (Component c in g.components) RemapFields(c, map);
            root.SetInScene(true);
            return root;
        }

        GameObject CopyTree(Dictionary<Object, Object> map, Transform parent)
        {
            var copy = new GameObject(false) { tag = tag, layer = layer, activeSelf = activeSelf };
            copy.name = name;
            map[this] = copy;
            foreach (Component c in components)
            {
                Component cc = c.CloneFor(copy);
                map[c] = cc;
                copy.components.Add(cc);
            }
            copy.transform.parentTransform = parent;
            if (parent != null) parent.children.Add(copy.transform);
            foreach (Transform child in transform.children) child.gameObject.CopyTree(map, copy.transform);
            return copy;
        }

        static void RemapFields(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                    else if (v is Material m) f.SetValue(c, new Material(m));
                    else if (v is Array a && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        Array na = (Array)a.Clone();
                        for (int i = 0; i < na.Length; i++)
                            if (na.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) na.SetValue(me, i);
                        f.SetValue(c, na);
                    }
                }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awoken, started;

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public Animation animation { get { return gameObject.animation; } }
        public AudioSource audio { get { return gameObject.audio; } }
        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
        public Collider collider { get { return gameObject.collider; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public Camera camera { get { return gameObject.camera; } }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public Component GetComponent(string typeName) { return gameObject.GetComponent(typeName); }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public Component GetComponentInChildren(Type type) { return gameObject.GetComponentInChildren(type); }
        public Component[] GetComponentsInChildren(Type type) { return gameObject.GetComponentsInChildren(type); }

        internal virtual Component CloneFor(GameObject owner)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = owner;
            c.awoken = c.started = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine_Auto(routine); }
        public Coroutine StartCoroutine_Auto(IEnumerator routine)
        {
            var co = new Coroutine(routine);
            coroutines.Add(co);
            co.Step();
            return co;
        }

        internal override Component CloneFor(GameObject owner)
        {
            var c = (MonoBehaviour)base.CloneFor(owner);
            c.coroutines = new List<Coroutine>();
            return c;
        }

        // Lifecycle and message methods are found by name, public or not.
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        internal bool Send(string message, params object[] args)
        {
            MethodInfo m = Method(GetType(), message);
            if (m == null) return false;
            object result;
            try { result = m.Invoke(this, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            if (result is IEnumerator routine) StartCoroutine(routine);
            return true;
        }
    }

    public class Coroutine
    {
        readonly IEnumerator routine;
        object waiting;
        double resumeAt;
        internal bool done;

        internal Coroutine(IEnumerator routine) { this.routine = routine; }

        internal bool Due()
        {
            if (waiting is Coroutine other) return other.done;
            return PlayerLoop.time >= resumeAt - 1e-6;
        }

        internal void Step()
        {
            if (!routine.MoveNext()) { done = true; return; }
            waiting = routine.Current;
            resumeAt = waiting is WaitForSeconds w ? PlayerLoop.time + w.seconds : PlayerLoop.time + Time.deltaTime;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        Quaternion localRot = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Quaternion localRotation { get { return localRot; } set { localRot = value.Normalized(); } }
        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value.x, value.y, value.z); } }

        internal Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        internal Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, l = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : l.x / s.x, s.y == 0 ? 0 : l.y / s.y, s.z == 0 ? 0 : l.z / s.z);
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 pos = position;
                Quaternion rot = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = pos;
                rotation = rot;
            }
        }

        public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }

        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir.magnitude > 0) rotation = Quaternion.LookRotation(dir);
        }
        public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles.x, eulerAngles.y, eulerAngles.z); }
        public void Rotate(float x, float y, float z) { localRotation = localRot * Quaternion.Euler(x, y, z); }
        public void Translate(Vector3 translation) { position = position + rotation * translation; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string name) { return Find(name); }

        internal override Component CloneFor(GameObject owner)
        {
            var t = (Transform)base.CloneFor(owner);
            t.children = new List<Transform>();
            t.parentTransform = null;
            return t;
        }
    }
}
