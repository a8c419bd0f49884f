// Stand-in for the Unity engine: the frame loop that calls the scripts' messages by name as Unity
// does (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy,
// OnApplicationQuit), coroutines, Invoke, Destroy at the end of the frame, and Instantiate's copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation { public string method; public float at; public float repeat; }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Queue<Action> posted = new Queue<Action>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static readonly Stopwatch clock = Stopwatch.StartNew();
        internal static float lastFrame;
        public static int frameCount;
        public static bool quitRequested;
        /// <summary>Called once a frame after the scripts' Update (the tween engine advances here).</summary>
        public static event Action<float> onUpdate;

        /// <summary>Runs an action on the main thread at the start of the next frame (for other threads).</summary>
        public static void Post(Action a) { lock (posted) posted.Enqueue(a); }

        public static IEnumerable<GameObject> AllGameObjects()
        {
            Stack<Transform> stack = new Stack<Transform>(roots.Select(r => r.transform).Reverse());
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                yield return t.gameObject;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        /// <summary>Removes every object of the scene (as loading an empty scene would).</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray()) DestroyNow(go);
            roots.Clear(); behaviours.Clear(); toDestroy.Clear();
            lock (posted) posted.Clear();
            quitRequested = false;
        }

        public static void Frame()
        {
            float now = (float)clock.Elapsed.TotalSeconds;
            Time.deltaTime = Math.Max(0f, now - lastFrame);
            lastFrame = now;
            Time.time = now;
            frameCount++;
            while (true)
            {
                Action a;
                lock (posted) { if (posted.Count == 0) break; a = posted.Dequeue(); }
                Guard(a);
            }
            MonoBehaviour[] list = behaviours.ToArray();
            foreach (MonoBehaviour mb in list)
                if (Live(mb) && !mb.started) { mb.started = true; CallStart(mb); }
            // FixedUpdate runs exactly once per frame here, just before Update, unlike Unity,
            // which calls it on its fixed timestep, zero or several times a frame.
            foreach (string message in new[] { "FixedUpdate", "Update" })
                foreach (MonoBehaviour mb in list) if (Live(mb) && mb.started) Call(mb, message);
            foreach (MonoBehaviour mb in behaviours.ToArray()) RunInvokes(mb);
            foreach (MonoBehaviour mb in behaviours.ToArray()) StepAll(mb, false);
            foreach (MonoBehaviour mb in list) if (Live(mb) && mb.started) Call(mb, "LateUpdate");
            if (onUpdate != null) Guard(() => onUpdate(Time.deltaTime));
            foreach (MonoBehaviour mb in behaviours.ToArray()) StepAll(mb, true);
            Input.EndFrame();
            foreach (KeyValuePair<Object, float> d in toDestroy.ToArray())
                if (d.Value <= Time.time) { toDestroy.Remove(d); DestroyNow(d.Key); }
        }

        public static void Quit()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (!mb.destroyed) Call(mb, "OnApplicationQuit");
        }

        static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

        static void CallStart(MonoBehaviour mb)
        {
            MethodInfo m = FindMethod(mb.GetType(), "Start");
            if (m == null) return;
            object r = Guard(() => m.Invoke(mb, null));
            if (r is IEnumerator && mb.gameObject.activeInHierarchy) mb.StartCoroutine((IEnumerator)r);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo m;
            lock (methods)
            {
                if (methods.TryGetValue(key, out m)) return m;
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                        .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                methods[key] = m;
            }
            return m;
        }

        static object Call(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message);
            if (m == null || m.GetParameters().Length != 0) return null;
            return Guard(() => m.Invoke(mb, null));
        }

        internal static void CallMessage(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { value == null || ps[0].ParameterType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, ps[0].ParameterType) };
            object r = Guard(() => m.Invoke(mb, args));
            if (r is IEnumerator) mb.StartCoroutine((IEnumerator)r);
        }

        static object Guard(Func<object> f)
        {
            try { return f(); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); return null; }
        }
        static void Guard(Action a) { Guard(() => { a(); return null; }); }

        internal static void Awaken(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.awoken) return;
            mb.awoken = true;
            behaviours.Add(mb);
            Call(mb, "Awake");
            if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            // children a script shows from its OnEnable are activated by that call, not again here
            Transform[] kids = go.transform.children.Where(c => c.gameObject.m_Active).ToArray();
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed || !go.activeInHierarchy) continue;
                if (!mb.awoken) Awaken(mb);
                else if (mb.enabled) Call(mb, "OnEnable");
            }
            foreach (Transform child in kids) if (child.gameObject.m_Active && child.parent == go.transform) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            Transform[] kids = go.transform.children.Where(c => c.gameObject.m_Active).ToArray();
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed || !mb.awoken) continue;
                mb.StopAllCoroutines();
                if (mb.enabled) Call(mb, "OnDisable");
            }
            foreach (Transform child in kids) if (child.parent == go.transform) Deactivate(child.gameObject);
        }

        internal static void EnableChanged(MonoBehaviour mb, bool enabled)
        {
            if (!mb.awoken) { Awaken(mb); return; }
            Call(mb, enabled ? "OnEnable" : "OnDisable");
        }

        internal static void Track(MonoBehaviour mb) { if (!behaviours.Contains(mb)) behaviours.Add(mb); }

        static void RunInvokes(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            foreach (Invocation inv in mb.invokes.ToArray())
            {
                if (inv.at > Time.time || !mb.invokes.Contains(inv)) continue;
                if (inv.repeat > 0) inv.at += inv.repeat; else mb.invokes.Remove(inv);
                CallMessage(mb, inv.method, null);
            }
        }

        static void StepAll(MonoBehaviour mb, bool endOfFrame)
        {
            // a coroutine that already ran this frame (started in Update, say) goes on next frame
            foreach (Coroutine c in mb.coroutines.ToArray())
                if (!c.done && c.endOfFrame == endOfFrame && (endOfFrame || c.lastStep != frameCount)) Step(mb, c);
            mb.coroutines.RemoveAll(c => c.done);
        }

        internal static void Step(MonoBehaviour mb, Coroutine c)
        {
            if (c.done || mb.destroyed) return;
            if (c.waitUntil > (float)clock.Elapsed.TotalSeconds) return;
            object w = c.waitFor;
            if (w is Coroutine && !((Coroutine)w).done) return;
            if (w is CustomYieldInstruction && ((CustomYieldInstruction)w).keepWaiting) return;
            c.waitFor = null; c.waitUntil = 0; c.endOfFrame = false;
            c.lastStep = frameCount;
            bool more = false;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); }
            if (!more) { c.done = true; return; }
            object y = c.routine.Current;
            if (y is WaitForSeconds) c.waitUntil = (float)clock.Elapsed.TotalSeconds + ((WaitForSeconds)y).seconds;
            else if (y is WaitForEndOfFrame) c.endOfFrame = true;
            else if (y is IEnumerator) c.waitFor = mb.StartCoroutine((IEnumerator)y);
            else c.waitFor = y;
        }

        internal static void ScheduleDestroy(Object obj, float at)
        {
            toDestroy.Add(new KeyValuePair<Object, float>(obj, at));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy) Deactivate(go);
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                go.destroyed = true;
                if (go.transform.m_Parent != null) go.transform.m_Parent.children.Remove(go.transform);
                roots.Remove(go);
                return;
            }
            Component comp = obj as Component;
            if (comp is Transform) { DestroyNow(comp.gameObject); return; }
            if (comp != null)
            {
                MonoBehaviour mb = comp as MonoBehaviour;
                if (mb != null && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) { mb.StopAllCoroutines(); Call(mb, "OnDisable"); }
                DestroyComponent(comp);
                comp.gameObject.components.Remove(comp);
                return;
            }
            obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && mb.awoken) Call(mb, "OnDestroy");
            if (mb != null) { mb.invokes.Clear(); behaviours.Remove(mb); }
            c.destroyed = true;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly IEnumerator routine;
        internal string methodName;
        internal bool done, endOfFrame;
        internal int lastStep = -1;
        internal float waitUntil;
        internal object waitFor;
        internal Coroutine(IEnumerator routine) { this.routine = routine; methodName = routine.GetType().Name; int i = methodName.IndexOf('>'); if (methodName.StartsWith("<") && i > 0) methodName = methodName.Substring(1, i - 1); }
    }
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get { return (float)Engine.clock.Elapsed.TotalSeconds; } }
        public static int frameCount { get { return Engine.frameCount; } }
    }

    static class Cloner
    {
        static readonly Assembly stubs = typeof(Object).Assembly;
        static readonly HashSet<string> internals = new HashSet<string> { "m_GameObject", "m_Parent", "children", "components", "coroutines", "invokes", "awoken", "started", "destroyed", "m_Active" };

        internal static Object Clone(Object original, Transform parent)
        {
            GameObject go = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            // An Object that is neither a GameObject nor a Component is copied shallowly with
            // MemberwiseClone here, so its reference fields stay shared with the original, whereas
            // Unity copies it through serialization.
            if (go == null) return original.MemberwiseCopy();
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(go, map);
            copy.name = go.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> p in map.ToArray())
                if (p.Key is Component) { CopyFields(p.Key, p.Value, map); p.Value.Cloned(); }
            if (parent != null) { copy.transform.m_Parent = parent; parent.children.Add(copy.transform); }
            else Engine.roots.Add(copy);
            if (copy.activeInHierarchy) Engine.Activate(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject go, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(go.name, false) { tag = go.tag, m_Active = go.m_Active };
            map[go] = copy;
            map[go.transform] = copy.transform;
            foreach (Component c in go.components.Skip(1))
            {
                if (c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in go.transform.children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.m_Parent = copy.transform;
                copy.transform.children.Add(cc.transform);
            }
            return copy;
        }

        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(Object) && t != null; t = t.BaseType)
            {
                bool own = t.Assembly == stubs || t.Assembly.GetName().Name == "DOTween" || t.Assembly.GetName().Name == "MediaPlayerCtrl";
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (internals.Contains(f.Name) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    // For types from this stub assembly and the two named assemblies, every
                    // instance field is copied, private ones included, whereas Unity's Instantiate
                    // copies only serialized fields and leaves the rest at their defaults.
                    if (!own && !((f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), false))) continue;
                    if (!own && !Serializable(f.FieldType)) continue;
                    object v = f.GetValue(src);
                    // UnityEvent fields are not copied in this stub, so the clone keeps the event
                    // that its own initializer made, without the original's listeners, whereas
                    // Unity copies the serialized persistent listeners.
                    if (v is Events.UnityEventBase) continue;
                    f.SetValue(dst, Remap(v, map));
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            // Any struct counts as serializable here, while Unity serializes only its built-in
            // structs and those marked [Serializable].
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t) || t.IsSerializable && !t.IsGenericType;
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            Object o = v as Object;
            if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            Array a = v as Array;
            if (a != null)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            IList l = v as IList;
            if (l != null && v.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) n.Add(Remap(e, map));
                return n;
            }
            return v;
        }
    }
}
