// Not a Unity type: the stand-in's run time, the part of the Unity player that the host drives.
// It keeps the scene's objects, runs the frame loop and the components' life cycle as Unity does
// (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy), the coroutines,
// the end-of-frame destruction and the scene loads that the host registered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each RunFrame advances Time.time and unscaledTime by exactly this sixtieth of a second,
        /// whatever real time has passed, where Unity measures each frame's elapsed time.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Stack<List<Component>> buildScopes = new Stack<List<Component>>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        internal static int makingAssets;
        private static float fixedAccumulator;
        private static bool inEndOfFrame;
        private static string projectPath;

        public static bool QuitRequested { get; internal set; }
        public static string PersistentDataPath { get; set; }

        // The folder that holds Resources/ and ProjectSettings/, found upward from the program.
        public static string ProjectPath
        {
            get
            {
                if (projectPath == null)
                {
                    for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                    {
                        if (Directory.Exists(Path.Combine(dir.FullName, "Resources")) && Directory.Exists(Path.Combine(dir.FullName, "ProjectSettings")))
                        {
                            projectPath = dir.FullName;
                            break;
                        }
                    }
                }
                return projectPath;
            }
        }

        #region scenes
        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
            SceneManager.buildOrder.Add(name);
        }

        public static void LoadScene(string name, bool additive = false)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError(string.Format("Scene '{0}' couldn't be loaded because it has not been added to the build settings", name));
                return;
            }
            if (!additive)
            {
                foreach (GameObject go in objects.ToArray())
                {
                    if (go.transform.parent == null && !go.keepOnLoad)
                    {
                        DestroyNow(go);
                    }
                }
                SceneManager.loaded.Clear();
            }
            SceneManager.loaded.Add(name);
            BeginBuild();
            build();
            EndBuild();
        }

        // While a scene or a copy is being built, Awake waits until it is whole.
        public static void BeginBuild()
        {
            buildScopes.Push(new List<Component>());
        }

        public static void EndBuild()
        {
            foreach (Component c in buildScopes.Pop())
            {
                if (c is MonoBehaviour mb && !mb.destroyed && mb.gameObject.activeInHierarchy)
                {
                    Wake(mb);
                }
            }
        }
        #endregion

        #region frame loop
        public static void RunFrame()
        {
            Time.frameCount++;
            Time.unscaledTime += FrameTime;
            Time.scaledDelta = FrameTime * Time.timeScale;
            Time.time += Time.scaledDelta;
            Input.NextFrame();

            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started && mb.awoken && Running(mb, false))
                {
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator routine)
                    {
                        StartCoroutine(mb, routine, null);
                    }
                }
            }

            fixedAccumulator += Time.scaledDelta;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }

            Broadcast("Update");
            ResumeCoroutines(false);
            Broadcast("LateUpdate");
            ResumeCoroutines(true);

            foreach (Object obj in destroyQueue.ToArray())
            {
                DestroyNow(obj);
            }
            destroyQueue.Clear();
            SceneManager.EndOfFrame();
        }

        private static bool Running(MonoBehaviour mb, bool needStarted)
        {
            return (mb.started || !needStarted) && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (Running(mb, true))
                {
                    Call(mb, message);
                }
            }
        }
        #endregion

        #region life cycle
        internal static IReadOnlyList<GameObject> LiveObjects()
        {
            return objects;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.isAsset)
            {
                return;
            }
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
            }
            else if (c is Collider col)
            {
                colliders.Add(col);
            }
            else if (c is Rigidbody body)
            {
                bodies.Add(body);
            }
            else if (c is Camera cam)
            {
                cameras.Add(cam);
            }

            if (buildScopes.Count > 0)
            {
                buildScopes.Peek().Add(c);
            }
            else if (c is MonoBehaviour added && c.gameObject.activeInHierarchy)
            {
                Wake(added);
            }
        }

        private static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.enableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.enableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        private static void Sleep(MonoBehaviour mb)
        {
            if (mb.enableCalled)
            {
                mb.enableCalled = false;
                Call(mb, "OnDisable");
            }
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            bool active = go.activeInHierarchy;
            if (go.isAsset || wasActive == active)
            {
                return;
            }
            if (!active)
            {
                Deactivate(go, true);
            }
            else if (buildScopes.Count == 0)
            {
                Activate(go, true);
            }
        }

        private static void Activate(GameObject go, bool root)
        {
            if (!root && !go.activeSelf)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy)
                {
                    Wake(mb);
                }
            }
            foreach (Transform child in go.transform)
            {
                Activate(child.gameObject, false);
            }
        }

        // All of an object's coroutines stop when it is deactivated.
        private static void Deactivate(GameObject go, bool root)
        {
            if (!root && !go.activeSelf)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Sleep(mb);
                    StopCoroutines(mb, co => true);
                }
            }
            foreach (Transform child in go.transform)
            {
                Deactivate(child.gameObject, false);
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.enabled)
            {
                Sleep(mb);
            }
            else if (mb.awoken && mb.gameObject.activeInHierarchy && buildScopes.Count == 0)
            {
                Wake(mb);
            }
        }

        internal static void DestroyLater(Object obj)
        {
            if (obj != null && !destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    Deactivate(go, true);
                }
                DestroyTree(go);
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb)
                {
                    Sleep(mb);
                    StopCoroutines(mb, co => true);
                }
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform)
            {
                DestroyTree(child.gameObject);
            }
            foreach (Component c in go.components.ToArray())
            {
                DestroyComponent(c);
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb && mb.awoken)
            {
                Call(mb, "OnDestroy");
            }
            behaviours.Remove(c as MonoBehaviour);
            colliders.Remove(c as Collider);
            bodies.Remove(c as Rigidbody);
            cameras.Remove(c as Camera);
            c.destroyed = true;
        }
        #endregion

        #region messages
        // Unity finds message methods by name, private ones too, the most derived class first.
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            MethodInfo found;
            if (methods.TryGetValue((type, name, argCount), out found))
            {
                return found;
            }
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == argCount)
                    {
                        found = m;
                        break;
                    }
                }
            }
            methods[(type, name, argCount)] = found;
            return found;
        }

        internal static object Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
            return m == null ? null : Invoke(mb, m, args);
        }

        // An exception in a callback is logged and the frame goes on, as in Unity.
        private static object Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static bool Send(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 1);
            if (m != null)
            {
                Type parameter = m.GetParameters()[0].ParameterType;
                if (value == null ? !parameter.IsValueType : parameter.IsInstanceOfType(value))
                {
                    Invoke(mb, m, new[] { value });
                    return true;
                }
            }
            m = FindMethod(mb.GetType(), name, 0);
            if (m == null)
            {
                return false;
            }
            Invoke(mb, m, new object[0]);
            return true;
        }
        #endregion

        #region coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError(string.Format("Coroutine couldn't be started because the the game object '{0}' is inactive!", owner.name));
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == owner && match(co))
                {
                    co.done = true;
                }
            }
        }

        private static void Step(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                co.done = true;
                return;
            }
            if (co.done)
            {
                return;
            }
            if (!more)
            {
                co.done = true;
                return;
            }
            co.wait = co.routine.Current;
            co.yieldFrame = Time.frameCount;
            co.yieldedAtEndOfFrame = inEndOfFrame;
            if (co.wait is WaitForSeconds seconds)
            {
                co.resumeTime = Time.time + seconds.seconds;
            }
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (co.wait is WaitForEndOfFrame)
            {
                return endOfFrame && (Time.frameCount > co.yieldFrame || !co.yieldedAtEndOfFrame);
            }
            if (endOfFrame || Time.frameCount <= co.yieldFrame)
            {
                return false;
            }
            if (co.wait is WaitForSeconds)
            {
                return Time.time >= co.resumeTime - 1e-5f;
            }
            if (co.wait is Coroutine nested)
            {
                return nested.done;
            }
            // Any other yielded value, null or an IEnumerator alike, resumes the coroutine on the
            // next frame; Unity instead runs a yielded IEnumerator as a nested coroutine and waits
            // for it to finish.
            return true;
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            inEndOfFrame = endOfFrame;
            int count = coroutines.Count;
            for (int i = 0; i < count; i++)
            {
                Coroutine co = coroutines[i];
                if (co.done)
                {
                    continue;
                }
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                }
                else if (Ready(co, endOfFrame))
                {
                    Step(co);
                }
            }
            coroutines.RemoveAll(co => co.done);
            inEndOfFrame = false;
        }
        #endregion
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal object wait;
        internal int yieldFrame;
        internal bool yieldedAtEndOfFrame;
        internal float resumeTime;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
