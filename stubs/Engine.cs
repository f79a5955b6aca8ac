// Stand-in for the Unity engine's objects and for the host loop that the engine runs: not the
// engine, which is not to be had here, but the members that the game's scripts call, doing that
// work plainly. Engine.Step is the host's frame; Engine.Clear empties the scene.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Removes at once, unlike Unity, where Destroy takes effect at the end of the frame. Here
        /// a destroyed object is gone from Find and the tag search within the same frame, and a
        /// destroyed component is gone from GetComponent.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Component component = obj as Component;
            if (component != null)
            {
                component.gameObject.components.Remove(component);
                return;
            }
            GameObject go = (GameObject)obj;
            foreach (Transform child in go.transform.children.ToArray()) { Destroy(child.gameObject); }
            go.transform.parent = null;
            GameObject.scene.Remove(go);
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        // Awake runs as the component is added, as the engine does.
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Engine.Call(component, "Awake");
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component component in components)
            {
                if (component is T) { return component as T; }
            }
            return null;
        }

        /// <summary>
        /// Only the flag changes here; Unity also sends OnEnable or OnDisable to the object's
        /// scripts when its activity changes.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        // Reaches every method of that name on the object's components, private ones too.
        public void SendMessage(string methodName)
        {
            // Components without the method are skipped silently here, whereas Unity's SendMessage
            // by default logs an error when no component receives the message.
            foreach (Component component in components.ToArray()) { Engine.Call(component, methodName); }
        }

        string path { get { return transform.parent == null ? name : transform.parent.gameObject.path + "/" + name; } }

        // A name with '/' is a path: "Content/menu" finds menu whose parent is Content.
        public static GameObject Find(string name)
        {
            return scene.Find(g => g.activeInHierarchy && (g.path == name || g.path.EndsWith("/" + name)));
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return scene.FindAll(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Engine.invocations.Add((Time.time + time, this, methodName));
        }
    }

    // Translation and scale only: no rotation.
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        // The world position stays when the parent changes.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                if (parentTransform != null) { parentTransform.children.Remove(this); }
                parentTransform = value;
                if (value != null) { value.children.Add(this); }
                position = world;
            }
        }

        public Vector3 lossyScale
        {
            get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
            set
            {
                if (parent == null) { localPosition = value; return; }
                Vector3 scale = parent.lossyScale, offset = value - parent.position;
                localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }

        public Matrix4x4 worldToLocalMatrix
        {
            get
            {
                Vector3 scale = lossyScale, origin = position;
                return new Matrix4x4
                {
                    m00 = 1 / scale.x, m11 = 1 / scale.y, m22 = 1 / scale.z,
                    m03 = -origin.x / scale.x, m13 = -origin.y / scale.y, m23 = -origin.z / scale.z
                };
            }
        }

        public Transform GetChild(int index) { return children[index]; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    // The host's part: what the engine does to a scene each frame.
    public static class Engine
    {
        internal static List<(float time, MonoBehaviour target, string methodName)> invocations =
            new List<(float time, MonoBehaviour target, string methodName)>();

        // One frame of the given span: Start before a script's first Update, then every Update,
        // then the Invoke calls that have come due.
        public static void Step(float seconds)
        {
            Time.deltaTime = seconds;
            Time.time += seconds;
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject go in GameObject.scene.ToArray())
            {
                if (go.activeInHierarchy) { scripts.AddRange(go.components.OfType<MonoBehaviour>()); }
            }
            foreach (MonoBehaviour script in scripts)
            {
                if (!script.started) { script.started = true; Call(script, "Start"); }
            }
            foreach (MonoBehaviour script in scripts) { Call(script, "Update"); }
            foreach (var due in invocations.FindAll(i => i.time <= Time.time))
            {
                invocations.Remove(due);
                Call(due.target, due.methodName);
            }
        }

        public static void Clear()
        {
            GameObject.scene.Clear();
            invocations.Clear();
            Time.time = 0;
        }

        internal static void Call(object target, string methodName)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null) { method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null); }
        }
    }
}
