// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// ScriptableObject): a plain version that runs the game's scripts here, not the engine itself.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

    public class Object {
        [NonSerialized] internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b) {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public override bool Equals(object o) { return o is Object other ? this == other : o == null && this == null; }

        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object o) {
            if (o) World.destroyQueue.Add(o);
        }

        public static void DontDestroyOnLoad(Object o) {
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            // Unity's DontDestroyOnLoad keeps only root objects and warns when given a child. This
            // stub instead marks the root of the object's hierarchy, so the whole tree it sits in
            // is kept.
            go.transform.root.gameObject.kept = true;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject clone = World.Clone(source, position, rotation);
            if (original is GameObject) return clone as T;
            return (T)(Object)clone.components[source.components.IndexOf((Component)(Object)original)];
        }

        public static T FindObjectOfType<T>() where T : Object {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object {
            var found = new List<T>();
            foreach (GameObject go in World.objects.ToArray()) {
                if (!go.activeInHierarchy) continue;
                if (go is T t) found.Add(t);
                foreach (Component c in go.components)
                    if (c is T tc && !c.destroyed) found.Add(tc);
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true, kept, asset;
        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] components) {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            World.Register(this);
            foreach (Type t in components)
                if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) {
            if (active == value) return;
            bool wasActive = activeInHierarchy;
            active = value;
            if (!wasActive && activeInHierarchy) World.Activate(this);
            if (wasActive && !activeInHierarchy) World.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type) {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy) World.Wake(c);
            return c;
        }

        public T GetComponent<T>() {
            foreach (Component c in components)
                if (c is T t && !c.destroyed) return t;
            return default(T);
        }

        public T GetComponentInChildren<T>() {
            if (!activeInHierarchy) return default(T);
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform) {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }
    }

    public class Component : Object {
        [NonSerialized] internal GameObject gameObjectField;

        public GameObject gameObject { get { return gameObjectField; } internal set { gameObjectField = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }

        /// <summary>
        /// Unity's GetComponentInParent skips inactive game objects unless asked to include them.
        /// This walk checks every parent whatever its active state.
        /// </summary>
        internal T GetComponentInParent<T>() where T : Component {
            for (Transform t = transform; t != null; t = t.parent) {
                T found = t.gameObject.GetComponent<T>();
                if (found) return found;
            }
            return null;
        }
    }

    public class Behaviour : Component {
        bool isEnabled = true;

        public bool enabled {
            get { return isEnabled; }
            set {
                if (isEnabled == value) return;
                isEnabled = value;
                // Turning a behaviour off here only stores the flag and sends no message. Unity
                // calls OnDisable when a behaviour on an active game object is disabled.
                if (value && gameObject.activeInHierarchy) World.Wake(this);
            }
        }
    }

    public class ScriptableObject : Object {
        /// <summary>
        /// This only constructs the object. Unity's CreateInstance also calls the new object's
        /// Awake and OnEnable.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
    }
}
