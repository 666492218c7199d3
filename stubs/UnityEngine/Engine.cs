// Stand-in for the Unity engine's player loop: the life cycle of scripts (Awake, OnEnable, Start,
// Update, LateUpdate, OnDisable, OnDestroy), coroutines, deferred destroys and the frame order.
// Engine itself is the stand-in's one entry for the host: Reset, Step and the scene builder hold.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Animator> animators = new List<Animator>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Action> nextFrame = new List<Action>();
        internal static int frameCount;
        /// <summary>
        /// While above zero (a scene or a clone being built), new scripts wait for their Awake.
        /// </summary>
        internal static int hold;

        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Forgets every object, scene, input, time and saved-data state: a fresh engine.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            behaviours.Clear();
            animators.Clear();
            colliders.Clear();
            pendingDestroy.Clear();
            nextFrame.Clear();
            frameCount = 0;
            hold = 0;
            Time.Reset();
            Input.Reset();
            Physics.Reset();
            PlayerPrefs.Unload();
            SceneManagement.SceneManager.Reset();
            AndroidJavaObject.ResetSide();
            Random.InitState(Environment.TickCount);
        }

        /// <summary>
        /// Builds a scene: objects made inside get Awake and OnEnable once the whole scene is built.
        /// </summary>
        public static void BuildScene(Action builder)
        {
            int first = objects.Count;
            hold++;
            try
            {
                builder();
            }
            finally
            {
                hold--;
            }
            foreach (GameObject go in objects.Skip(first).ToArray())
            {
                if (!go.destroyed && go.activeInHierarchy)
                {
                    foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                    {
                        Activate(mb);
                    }
                }
            }
        }

        /// <summary>
        /// One frame of the given length: scene load, time, physics, Starts, Update, animation,
        /// coroutines, LateUpdate, deferred destroys.
        /// </summary>
        public static void Step(float deltaTime)
        {
            SceneManagement.SceneManager.ProcessPendingLoad();
            Time.Advance(deltaTime);
            Physics.Step();
            foreach (Action action in nextFrame.ToArray())
            {
                nextFrame.Remove(action);
                action();
            }
            RunStarts();
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (Runs(mb))
                {
                    Invoke(mb, "Update", null);
                }
            }
            // Animators tick here before coroutines resume, whereas Unity resumes yielded
            // coroutines after Update and runs its internal animation update after them, just
            // before LateUpdate.
            foreach (Animator animator in animators.ToArray())
            {
                if (!animator.destroyed && animator.gameObject.activeInHierarchy)
                {
                    animator.Tick(deltaTime);
                }
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                foreach (Coroutine co in mb.coroutines.ToArray())
                {
                    if (!co.done && co.startFrame < frameCount && Ready(co))
                    {
                        Advance(mb, co);
                    }
                }
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (Runs(mb))
                {
                    Invoke(mb, "LateUpdate", null);
                }
            }
            ProcessDestroys();
            Input.EndFrame();
            frameCount++;
        }

        private static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.started && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        private static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    // As in Unity, a script whose object is destroyed before its first frame (in
                    // Awake, say) never starts.
                    if (!mb.started && mb.awoken && !mb.destroyed && !pendingDestroy.Contains(mb.gameObject) && mb.enabled && mb.gameObject.activeInHierarchy)
                    {
                        mb.started = true;
                        any = true;
                        Invoke(mb, "Start", null);
                    }
                }
            }
        }

        internal static void Activate(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!mb.awoken)
            {
                mb.awoken = true;
                Invoke(mb, "Awake", null);
            }
            if (mb.enabled && !mb.enableCalled && mb.gameObject.activeInHierarchy)
            {
                mb.enableCalled = true;
                Invoke(mb, "OnEnable", null);
            }
        }

        private static void Deactivate(MonoBehaviour mb)
        {
            if (mb.enableCalled)
            {
                mb.enableCalled = false;
                Invoke(mb, "OnDisable", null);
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (hold > 0 || !mb.awoken || !mb.gameObject.activeInHierarchy)
            {
                return;
            }
            if (mb.enabled)
            {
                Activate(mb);
            }
            else
            {
                Deactivate(mb);
            }
        }

        /// <summary>
        /// Sends OnEnable or OnDisable down the hierarchy when the object's active state in the
        /// hierarchy changed; deactivated objects lose their coroutines.
        /// </summary>
        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (hold > 0 || wasActive == now)
            {
                return;
            }
            Propagate(go, now);
        }

        private static void Propagate(GameObject go, bool active)
        {
            if (!go.activeSelf && active)
            {
                return;
            }
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (active)
                {
                    Activate(mb);
                }
                else
                {
                    Deactivate(mb);
                    mb.StopAllCoroutines();
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Propagate(child.gameObject, active);
                }
            }
        }

        private static bool Ready(Coroutine co)
        {
            object wait = co.waitingFor;
            if (wait is Coroutine inner)
            {
                return inner.done;
            }
            if (wait is AsyncOperation op)
            {
                return op.isDone;
            }
            if (wait is WaitForSeconds)
            {
                return Time.exactTime >= co.resumeAt - 1e-6;
            }
            return true;
        }

        internal static void Advance(MonoBehaviour mb, Coroutine co)
        {
            while (co.stack.Count > 0 && !co.done)
            {
                IEnumerator top = co.stack.Peek();
                if (!top.MoveNext())
                {
                    co.stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitingFor = current;
                if (current is WaitForSeconds wait)
                {
                    co.resumeAt = Time.exactTime + wait.seconds;
                }
                co.startFrame = frameCount;
                return;
            }
            co.done = true;
            mb.coroutines.Remove(co);
        }

        internal static void ProcessDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object obj = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (go.activeInHierarchy)
                    {
                        Deactivate(mb);
                    }
                    if (mb.awoken)
                    {
                        Invoke(mb, "OnDestroy", null);
                    }
                    mb.StopAllCoroutines();
                }
                go.transform.Detach();
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
                objects.Remove(go);
                behaviours.RemoveAll(b => b.owner == go);
                animators.RemoveAll(a => a.owner == go);
                colliders.RemoveAll(a => a.owner == go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.owner.activeInHierarchy)
                    {
                        Deactivate(mb);
                    }
                    // Destroying a lone script here sends it OnDisable but never OnDestroy, unlike
                    // Unity, which calls OnDestroy on a destroyed component that has had its
                    // Awake.
                    mb.StopAllCoroutines();
                    behaviours.Remove(mb);
                }
                c.owner.components.Remove(c);
                c.destroyed = true;
                animators.Remove(c as Animator);
                colliders.Remove(c as Collider);
            }
        }

        /// <summary>
        /// Calls a message method by name, private ones too; false when the script has none.
        /// </summary>
        internal static bool Invoke(MonoBehaviour mb, string name, object argument)
        {
            MethodInfo method = Find(mb.GetType(), name);
            if (method == null)
            {
                return false;
            }
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = null;
            if (parameters.Length == 1)
            {
                Type type = parameters[0].ParameterType;
                args = new object[] { argument ?? (type.IsValueType ? Activator.CreateInstance(type) : null) };
            }
            try
            {
                object result = method.Invoke(mb, args);
                if (result is IEnumerator routine && mb.gameObject.activeInHierarchy)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                // An exception from a script is rethrown here, so it leaves Step and the rest of
                // the frame does not run. Unity logs such an exception and goes on with the other
                // scripts.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }

        private static MethodInfo Find(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo found))
            {
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1)
                        .OrderByDescending(m => m.GetParameters().Length)
                        .FirstOrDefault();
                }
                methods[(type, name)] = found;
            }
            return found;
        }
    }
}
