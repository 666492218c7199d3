// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour): names, tags, components, active states, Unity's null for destroyed
// objects, deferred Destroy, DontDestroyOnLoad, Instantiate with Unity's copy rules, SendMessage and
// coroutines. No rendering, sound or physics simulation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal readonly int instanceId = ++lastInstanceId;
        private static int lastInstanceId;
        [NonSerialized] private string objectName = string.Empty;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !(o is null) && !o.destroyed;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, false);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent, true);
        }

        public static void Destroy(Object obj)
        {
            if (!(obj is null) && !obj.destroyed)
            {
                Engine.pendingDestroy.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject.keepOnLoad = true;
            }
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.destroyed && go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (type.IsInstanceOfType(c))
                        {
                            return c;
                        }
                    }
                }
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            return Engine.objects.ToArray()
                .Where(go => !go.destroyed && (includeInactive || go.activeInHierarchy))
                .SelectMany(go => go.components.OfType<T>())
                .ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool keepOnLoad;
        [NonSerialized] private bool active = true;
        [NonSerialized] private readonly Transform ownTransform;

        /// <summary>
        /// Any string is accepted here, unlike Unity, which throws when the tag is not defined in
        /// the project's tag list.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            ownTransform = new Transform();
            ownTransform.owner = this;
            components.Add(ownTransform);
            Engine.objects.Add(this);
        }

        public Transform transform
        {
            get { return ownTransform; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = ownTransform.parent;
                return active && !destroyed && (parent is null || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool before = activeInHierarchy;
            active = value;
            Engine.HierarchyChanged(this, before);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb && activeInHierarchy && Engine.hold == 0)
            {
                Engine.Activate(mb);
            }
            return c;
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                Engine.behaviours.Add(mb);
            }
            if (c is Animator animator)
            {
                Engine.animators.Add(animator);
            }
            if (c is Collider collider)
            {
                Engine.colliders.Add(collider);
            }
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
            {
                received |= Engine.Invoke(mb, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
            }
        }

        /// <summary>
        /// The first active object with this name, or with this path tail ("Parent/Child").
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.destroyed && go.activeInHierarchy && go.transform.MatchesPath(name))
                {
                    return go;
                }
            }
            return null;
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1,
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return owner.GetComponents<T>();
        }

        public void SendMessage(string methodName, object value)
        {
            owner.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (this is MonoBehaviour mb && owner != null)
                {
                    Engine.EnabledChanged(mb);
                }
            }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        [NonSerialized] internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        [NonSerialized] internal object waitingFor;
        [NonSerialized] internal double resumeAt;
        [NonSerialized] internal int startFrame;
        [NonSerialized] internal bool done;
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool enableCalled;
        [NonSerialized] internal bool started;
        [NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.stack.Push(routine);
            co.startFrame = Engine.frameCount;
            coroutines.Add(co);
            Engine.Advance(this, co);
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in coroutines)
            {
                co.done = true;
            }
            coroutines.Clear();
        }
    }
}
