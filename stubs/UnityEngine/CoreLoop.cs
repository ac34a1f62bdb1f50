// Stand-in for Unity's player loop (UnityEngine): EngineLoop is what the start and the tests step, one frame at a
// time, in Unity's order (Start, 2D physics, Update, coroutines and Invokes, LateUpdate, end of frame, destruction,
// scene loads). Also Time and the coroutine yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// These are plain writable fields, unlike Unity's read-only properties. Step advances them by
    /// the fixed frameTime, so realtimeSinceStartup counts simulated frames rather than wall-clock
    /// time as in Unity.
    /// </summary>
    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float unscaledTime;
        public static float unscaledDeltaTime;
        public static float timeScale = 1f;
        public static float realtimeSinceStartup;
        public static float timeSinceLevelLoad;
        public static int frameCount;
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal IEnumerator Root;
        internal string MethodName;
        internal bool done;
        internal object waitingFor;
        internal int waitFrame;
        internal float resumeAt;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < until;
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Stays 0 until Complete sets it to 1, unlike Unity, which reports partial progress during
        /// a load and holds at 0.9 while allowSceneActivation is false.
        /// </summary>
        public float progress { get; internal set; }
        public bool allowSceneActivation = true;
        public event Action<AsyncOperation> completed;
        internal void Complete() { isDone = true; progress = 1f; completed?.Invoke(this); }
    }

    /// <summary>The engine's part: the frame loop that the start and the tests step, and the registries of the
    /// scenes and resources they build in code.</summary>
    public static class EngineLoop
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> startPending = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float time, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object obj, float time)> toDestroy = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static int deferAwake;
        static bool inStep;
        static (string name, AsyncOperation op, int frame)? pendingLoad;

        /// <summary>Seconds of game time one Step advances.</summary>
        public static float frameTime = 0.02f;
        /// <summary>Exceptions the game's code threw inside engine calls; Unity logs them and goes on, so does this.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        internal static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed).ToList();
        internal static IEnumerable<T> Live<T>() =>
            Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.ToList()).Where(c => !c.destroyed).OfType<T>();

        public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }
        /// <summary>Registers an asset; a GameObject registered as a prefab leaves the world, as a prefab asset is in
        /// no scene: no messages, no lookups, not unloaded, active as its own flags say.</summary>
        public static void RegisterResource(string path, Object asset)
        {
            resources[path.Replace('\\', '/')] = asset;
            if (asset is GameObject prefab) LeaveWorld(prefab);
        }

        static void LeaveWorld(GameObject go)
        {
            objects.Remove(go);
            startPending.RemoveAll(c => c.gameObject == go);
            foreach (Transform child in go.transform.children) LeaveWorld(child.gameObject);
        }

        /// <summary>Runs a builder as a scene load does: every object it creates is awoken when it is done, so Awake
        /// finds the whole scene and the fields the builder set.</summary>
        public static void Build(Action builder)
        {
            deferAwake++;
            try { builder(); }
            finally { deferAwake--; }
            if (deferAwake > 0) return;
            foreach (GameObject go in Objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToList()) Awaken(c);
        }

        /// <summary>Destroys every object and forgets scenes, resources, Input and time: a fresh engine.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) if (go.transform.parent == null) DestroyNow(go);
            objects.Clear(); startPending.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear();
            scenes.Clear(); resources.Clear(); errors.Clear(); pendingLoad = null;
            SceneManager.active = new Scene { name = "", buildIndex = -1 };
            Time.time = Time.unscaledTime = Time.realtimeSinceStartup = Time.timeSinceLevelLoad = 0f;
            Time.frameCount = 0; Time.timeScale = 1f;
            Input.ResetAll();
            Physics2D.Reset();
        }

        public static void Run(int frames) { for (int i = 0; i < frames; i++) Step(); }

        public static void Step()
        {
            inStep = true;
            try
            {
                Time.frameCount++;
                Time.unscaledDeltaTime = frameTime;
                Time.deltaTime = frameTime * Time.timeScale;
                Time.time += Time.deltaTime;
                Time.unscaledTime += frameTime;
                Time.realtimeSinceStartup += frameTime;
                Time.timeSinceLevelLoad += Time.deltaTime;

                foreach (Component c in startPending.ToList())
                {
                    if (c.destroyed) { startPending.Remove(c); continue; }
                    if (!c.gameObject.activeInHierarchy || (c is Behaviour b && !b.enabled)) continue;
                    startPending.Remove(c);
                    c.startDone = true;
                    Send(c, "Start", null);
                }
                Physics2D.StepFrame();
                Broadcast("Update");
                foreach (Coroutine co in coroutines.ToList()) if (!co.done && !(co.waitingFor is WaitForEndOfFrame) && Ready(co)) Advance(co);
                RunInvokes();
                Broadcast("LateUpdate");
                foreach (Coroutine co in coroutines.ToList()) if (!co.done && co.waitingFor is WaitForEndOfFrame) Advance(co);
                coroutines.RemoveAll(co => co.done);
                foreach (var d in toDestroy.ToList())
                    if (d.time <= Time.time) { toDestroy.Remove(d); DestroyNow(d.obj); }
                if (pendingLoad != null && (pendingLoad.Value.op == null || (pendingLoad.Value.frame < Time.frameCount && pendingLoad.Value.op.allowSceneActivation)))
                {
                    var load = pendingLoad.Value;
                    pendingLoad = null;
                    LoadNow(load.name);
                    load.op?.Complete();
                }
            }
            finally
            {
                inStep = false;
                Input.EndFrame();
            }
        }

        static void Broadcast(string message)
        {
            foreach (GameObject go in Objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToList())
                    if (c is MonoBehaviour m && m.enabled && m.startDone && !m.destroyed && go.activeInHierarchy) Send(m, message, null);
            }
        }

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToList())
            {
                if (!invokes.Contains(inv)) continue;
                if (inv.owner == null) { invokes.Remove(inv); continue; }
                if (inv.time > Time.time) continue;
                int i = invokes.IndexOf(inv);
                if (inv.repeat > 0f) invokes[i] = (inv.owner, inv.method, inv.time + inv.repeat, inv.repeat);
                else invokes.RemoveAt(i);
                Send(inv.owner, inv.method, null);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat) =>
            invokes.Add((owner, method, Time.time + delay, repeat));
        internal static void CancelInvokes(MonoBehaviour owner, string method) =>
            invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour owner, string method) =>
            invokes.Any(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));

        // ---- objects and lifecycle ----

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void Awaken(Component c)
        {
            if (deferAwake > 0 || c.awakeDone || c.destroyed) return;
            c.awakeDone = true;
            Send(c, "Awake", null);
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (c is Behaviour b && b.enabled) Send(c, "OnEnable", null);
            if (c is MonoBehaviour && !c.startDone) startPending.Add(c);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (deferAwake > 0 && active) return;
            foreach (Component c in go.components.ToList())
            {
                if (c.destroyed) continue;
                if (active)
                {
                    if (!c.awakeDone) Awaken(c);
                    else if (c is Behaviour b && b.enabled) Send(c, "OnEnable", null);
                }
                else if (c.awakeDone)
                {
                    if (c is Behaviour b && b.enabled) Send(c, "OnDisable", null);
                    if (c is MonoBehaviour m) StopCoroutines(m, co => true);
                }
                if (go.activeInHierarchy != active) return;
            }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, active);
        }

        internal static void ScheduleDestroy(Object obj, float time)
        {
            if (!toDestroy.Any(d => ReferenceEquals(d.obj, obj))) toDestroy.Add((obj, time));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                bool active = go.activeInHierarchy;
                foreach (Component c in go.components.ToList()) DestroyComponent(c, active);   // before the children, still under it
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                go.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Transform) { }
            else if (obj is Component c)
            {
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c.destroyed) return;
            if (c.awakeDone && active && c is Behaviour b && b.enabled) Send(c, "OnDisable", null);
            if (c.awakeDone) Send(c, "OnDestroy", null);
            c.destroyed = true;
            if (c is MonoBehaviour m) { StopCoroutines(m, co => true); CancelInvokes(m, null); }
            startPending.Remove(c);
        }

        /// <summary>As Unity does when the player quits: OnApplicationQuit on every live object, then the scene's
        /// objects and then the kept ones are destroyed (OnDisable, OnDestroy).</summary>
        public static void Quit()
        {
            foreach (GameObject go in Objects)
                foreach (Component c in go.components.ToList()) if (c is MonoBehaviour) Send(c, "OnApplicationQuit", null);
            foreach (bool kept in new[] { false, true })
                foreach (GameObject go in Objects)
                    if (go.transform.parent == null && go.keptOnLoad == kept) DestroyNow(go);
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a Unity message (Awake, Update, OnTriggerEnter2D...) by name, with or without its argument;
        /// an IEnumerator result is started as a coroutine. Returns whether the component has that method.</summary>
        internal static bool Send(Component c, string message, object arg)
        {
            MethodInfo m = FindMethod(c.GetType(), message, 1);
            object[] args = m != null ? new[] { arg } : null;
            if (m == null || (arg == null && FindMethod(c.GetType(), message, 0) != null))
            {
                m = FindMethod(c.GetType(), message, 0);
                args = null;
            }
            if (m == null) return false;
            try
            {
                object result = m.Invoke(c, args);
                if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { Fail(e.InnerException); }
            catch (ArgumentException e) { Fail(e); }
            return true;
        }

        internal static void Fail(Exception e)
        {
            errors.Add(e);
            Debug.LogException(e);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, Root = routine, MethodName = MethodNameOf(routine) };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static string MethodNameOf(IEnumerator routine)
        {
            string n = routine.GetType().Name;
            int a = n.IndexOf('<'), b = n.IndexOf('>');
            return a >= 0 && b > a ? n.Substring(a + 1, b - a - 1) : n;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines.ToList())
                if (ReferenceEquals(co.owner, owner) && which(co)) co.done = true;
        }

        static bool Ready(Coroutine co)
        {
            if (co.owner == null || !co.owner.gameObject.activeInHierarchy) return false;
            switch (co.waitingFor)
            {
                case null: return Time.frameCount > co.waitFrame;
                case WaitForSeconds _: return Time.time >= co.resumeAt;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                case CustomYieldInstruction y: return !y.keepWaiting;
                default: return Time.frameCount > co.waitFrame;
            }
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { co.done = true; Fail(e); return; }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; return; }
                    continue;
                }
                object current = top.Current;
                co.waitFrame = Time.frameCount;
                co.waitingFor = null;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
                co.waitingFor = current;
                if (current is WaitForSeconds ws) co.resumeAt = Time.time + ws.seconds;
                return;
            }
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // This is a shallow copy, so reference fields such as lists and arrays stay shared
                // with the original. Unity's Instantiate copies an asset's serialized data into
                // new objects.
                Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.NewInstanceId();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneStructure(srcGo, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map, from.GetType());
            clone.name = srcGo.name + "(Clone)";
            if (parent != null) clone.transform.SetParent(parent, worldPositionStays);
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            SetActiveFlags(srcGo, map);
            clone.activeSelfFlag = false;
            clone.SetActive(srcGo.activeSelf);
            return (Object)map[original];
        }

        static GameObject CloneStructure(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.activeSelfFlag = false;
            map[src] = go;
            foreach (Component c in src.components)
            {
                if (c.destroyed) continue;
                Component n = c is Transform ? go.AddComponent(c.GetType()) : (Component)Activator.CreateInstance(c.GetType());
                if (!(c is Transform)) { n.Attach(go); go.components.Add(n); }
                if (c is Behaviour b) ((Behaviour)n).enabledRaw = b.enabled;
                map[c] = n;
            }
            Transform t = go.transform, st = src.transform;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            foreach (Transform child in st.children)
            {
                GameObject cc = CloneStructure(child.gameObject, map);
                cc.transform.SetParent(t, false);
            }
            return go;
        }

        static void SetActiveFlags(GameObject src, Dictionary<object, object> map)
        {
            ((GameObject)map[src]).activeSelfFlag = src.activeSelf;
            foreach (Transform child in src.transform.children) SetActiveFlags(child.gameObject, map);
        }

        /// <summary>
        /// Every auto-property backing field counts as serialized here, private ones included,
        /// while Unity serializes a backing field only when it carries [field: SerializeField].
        /// </summary>
        static bool Serialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized &&
            (f.IsPublic || f.IsDefined(typeof(SerializeField)) || f.Name.EndsWith("k__BackingField"));

        static void CopyFields(object from, object to, Dictionary<object, object> map, Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f)) continue;
                    if (CopyValue(f.GetValue(from), f.FieldType, map, out object v)) f.SetValue(to, v);
                }
        }

        static bool CopyValue(object value, Type type, Dictionary<object, object> map, out object result)
        {
            result = value;
            // A null list, array or serializable class stays null in the clone, whereas Unity's
            // serializer puts an empty list or array, or a new default instance, in its place.
            if (value == null || type.IsPrimitive || type.IsEnum || value is string) return true;
            if (value is Object o) { result = map.TryGetValue(o, out object m) ? m : o; return true; }
            if (type.IsValueType) return true;
            if (value is Array arr)
            {
                Type et = type.GetElementType() ?? typeof(object);
                Array copy = Array.CreateInstance(et, arr.Length);
                for (int i = 0; i < arr.Length; i++) if (CopyValue(arr.GetValue(i), et, map, out object e)) copy.SetValue(e, i);
                result = copy;
                return true;
            }
            Type vt = value.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = vt.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(vt);
                foreach (object e in (IList)value) { CopyValue(e, et, map, out object ce); list.Add(ce); }
                result = list;
                return true;
            }
            if (vt.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(vt))
            {
                object copy = Activator.CreateInstance(vt, true);
                CopyFields(value, copy, map, vt);
                result = copy;
                return true;
            }
            return false;
        }

        // ---- scenes ----

        internal static void RequestLoad(string name, AsyncOperation op)
        {
            pendingLoad = (name, op, Time.frameCount);
            // A plain load outside Step happens at once here, while Unity's SceneManager.LoadScene
            // takes effect in the next frame. Inside Step, the load waits for the end of that
            // Step.
            if (op == null && !inStep) { pendingLoad = null; LoadNow(name); }
        }

        static void LoadNow(string name)
        {
            if (!scenes.TryGetValue(name, out Action builder))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in Objects)
                if (go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
            // buildIndex is the scene's place among the registered names, where Unity takes it
            // from the build settings list.
            SceneManager.active = new Scene { name = name, buildIndex = scenes.Keys.ToList().IndexOf(name) };
            Time.timeSinceLevelLoad = 0f;
            Build(builder);
        }
    }
}
