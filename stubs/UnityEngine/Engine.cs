// Stand-in engine loop (not part of Unity's API): what the Unity player does between the scripts.
// Tests and the example call Engine.Frame(deltaTime) to run one frame: Start for new components,
// Update, Invoke timers, coroutines, LateUpdate, then the end-of-frame destroys and scene loads.
// Engine.Reset() empties the scene, PlayerPrefs and the clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<(float time, Action action)> delays = new List<(float, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Every GameObject alive, active or not, in creation order.</summary>
        public static IEnumerable<GameObject> AllObjects() => objects.Where(o => !o.destroyed && !o.transform.root.gameObject.asset).ToList();

        /// <summary>A prefab asset: outside the scene, never run, kept across scene loads; Instantiate makes live copies.
        /// Children parented to it belong to the prefab.</summary>
        public static GameObject Prefab(string name) => new GameObject(name, false) { asset = true, keepOnLoad = true };

        /// <summary>Empties the scene, PlayerPrefs, time and the scene name, as a fresh start of the player.</summary>
        public static void Reset(string sceneName = "")
        {
            foreach (var go in objects.ToList()) if (!go.destroyed) DestroyNow(go);
            objects.Clear(); pendingDestroy.Clear(); coroutines.Clear(); invokes.Clear(); delays.Clear();
            PlayerPrefs.DeleteAll();
            Time.Reset();
            SceneManager.Reset(sceneName);
            Input.Reset();
            Application.Reset();
        }

        /// <summary>Runs one frame of deltaTime seconds (scaled by Time.timeScale).</summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            Time.Advance(deltaTime);
            // An object destroyed before its first frame (in its own Awake) gets no Start.
            foreach (var mb in Behaviours()) if (!mb.started && Runs(mb) && !DestroyPending(mb)) { mb.started = true; Call(mb, "Start", null); }
            foreach (var mb in Behaviours()) if (mb.started && Runs(mb)) Call(mb, "Update", null);
            foreach (var d in delays.Where(d => d.time <= Time.time).ToList()) { delays.Remove(d); d.action(); }
            foreach (var inv in invokes.Where(i => i.time <= Time.time).ToList())
            {
                if (inv.repeat >= 0f) inv.time += Math.Max(inv.repeat, 1e-6f); else invokes.Remove(inv);
                if (!inv.owner.destroyed) Call(inv.owner, inv.method, null);
            }
            foreach (var c in coroutines.ToList()) if (!c.done && c.Ready(false)) c.Step();
            foreach (var mb in Behaviours()) if (mb.started && Runs(mb)) Call(mb, "LateUpdate", null);
            foreach (var c in coroutines.ToList()) if (!c.done && c.Ready(true)) c.Step();
            coroutines.RemoveAll(c => c.done);
            EndOfFrame();
            Input.EndFrame();
        }

        /// <summary>Runs frames until the given seconds have passed.</summary>
        public static void Run(float seconds, float deltaTime = 0.1f)
        {
            for (float t = 0f; t < seconds - 1e-4f; t += deltaTime) Frame(deltaTime);
        }

        internal static void EndOfFrame()
        {
            FlushDestroys();
            SceneManager.ApplyPending();
        }
        internal static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToList();
                pendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => !o.destroyed).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        static bool DestroyPending(MonoBehaviour mb)
        {
            if (pendingDestroy.Contains(mb)) return true;
            for (Transform t = mb.transform; t != null; t = t.parent) if (pendingDestroy.Contains(t.gameObject)) return true;
            return false;
        }
        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.enabled_ && mb.awoken && mb.gameObject_.activeInHierarchy;

        internal static int RootIndex(Transform t) => objects.Where(o => !o.destroyed && o.transform.parent == null).ToList().IndexOf(t.gameObject);

        // ---- activation ----
        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToList()) if (!c.destroyed) Awaken(c);
            foreach (Transform child in go.transform.children.ToList()) Activate(child.gameObject);
        }
        internal static void Awaken(Component c)
        {
            if (c is ParticleSystem ps && !c.destroyed && c.gameObject_.activeInHierarchy) ps.Awaken();
            if (!(c is MonoBehaviour mb) || c.destroyed || !c.gameObject_.activeInHierarchy) return;
            // Unity sends OnApplicationPause(false) to every MonoBehaviour as it initializes, just after Awake.
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null); if (!mb.destroyed) Call(mb, "OnApplicationPause", false); }
            if (mb.enabled_ && !mb.onEnabled && !mb.destroyed && mb.gameObject_.activeInHierarchy) Enable(mb);
        }
        internal static void Enable(MonoBehaviour mb) { mb.onEnabled = true; Call(mb, "OnEnable", null); }
        internal static void Disable(MonoBehaviour mb) { if (!mb.onEnabled) return; mb.onEnabled = false; Call(mb, "OnDisable", null); }
        internal static void Deactivate(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                foreach (var c in coroutines.Where(c => c.owner == mb).ToList()) c.Stop();
                Disable(mb);
            }
            foreach (Transform child in go.transform.children.ToList()) if (child.gameObject.activeSelf_) Deactivate(child.gameObject);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) DestroyComponent(c);
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c && !(c is Transform)) DestroyComponent(c);
            else obj.destroyed = true;
        }
        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                foreach (var co in coroutines.Where(x => x.owner == mb).ToList()) co.Stop();
                invokes.RemoveAll(i => i.owner == mb);
                if (c.gameObject_.activeInHierarchy) Disable(mb);
                if (mb.awoken) Call(mb, "OnDestroy", null);
            }
            c.destroyed = true;
            if (!(c is Transform)) c.gameObject_.components.Remove(c);
        }

        // ---- messages ----
        /// <summary>Calls a message method (public or not, inherited too) if the component has it.</summary>
        public static bool Call(MonoBehaviour target, string method, object arg)
        {
            var m = Method(target.GetType(), method, arg);
            if (m == null) return false;
            object result;
            // As Unity does, an exception thrown from a message is logged and the frame goes on.
            try { result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return true; }
            if (result is IEnumerator en && target.gameObject_.activeInHierarchy) StartCoroutine(target, en);
            return true;
        }
        internal static object Invoke(MonoBehaviour target, string method, object arg)
        {
            var m = Method(target.GetType(), method, arg);
            return m?.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
        }
        static MethodInfo Method(Type type, string name, object arg)
        {
            var key = (type, name + (arg == null ? "" : "#1"));
            if (methods.TryGetValue(key, out var found)) return found;
            MethodInfo best = null;
            for (Type t = type; t != null && best == null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethod) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0 && (best == null || arg == null)) best = m;
                    else if (n == 1 && arg != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)) best = m;
                }
            methods[key] = best;
            return best;
        }

        /// <summary>Sends OnApplicationPause(paused) to every active component, as the player does.</summary>
        public static void Pause(bool paused) { foreach (var mb in Behaviours()) if (mb.isActiveAndEnabled) Call(mb, "OnApplicationPause", paused); }
        /// <summary>Sends OnApplicationQuit to every active component.</summary>
        public static void Quit() { foreach (var mb in Behaviours()) if (mb.isActiveAndEnabled) Call(mb, "OnApplicationQuit", null); }
        /// <summary>A click released over the object's collider: OnMouseUp on its components, as Unity sends it
        /// only to an active object whose collider is enabled.</summary>
        public static void MouseUp(GameObject go) => Mouse(go, "OnMouseUp");
        /// <summary>A press over the object's collider: OnMouseDown on its components.</summary>
        public static void MouseDown(GameObject go) => Mouse(go, "OnMouseDown");
        static void Mouse(GameObject go, string message)
        {
            if (!go.activeInHierarchy || !go.GetComponents<Behaviour>().Any(b => (b is Collider2D || b is Collider) && b.enabled)) return;
            foreach (var mb in go.GetComponents<MonoBehaviour>()) if (mb.isActiveAndEnabled) Call(mb, message, null);
        }

        // ---- timers ----
        /// <summary>Runs the action during the next frame, as an outside service's callback arrives after the call that asked for it.</summary>
        public static void Later(Action action) => Delay(0f, action);
        internal static void Delay(float seconds, Action action) => delays.Add((Time.time + seconds, action));
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat) =>
            invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time, repeat = repeat });
        internal class InvokeEntry { public MonoBehaviour owner; public string method; public float time; public float repeat; }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal string method;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waiting;
        float until;
        int frame = -1;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; root = routine; stack.Push(routine); }
        internal void Stop() { done = true; stack.Clear(); }

        internal bool Ready(bool endOfFrame)
        {
            if (frame == Time.frameCount && !(waiting is WaitForEndOfFrame)) return false;
            switch (waiting)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds w: return !endOfFrame && Time.time >= until;
                case WaitForSecondsRealtime w: return !endOfFrame && Time.realtimeSinceStartup >= until;
                case Coroutine c: return !endOfFrame && c.done;
                case AsyncOperation a: return !endOfFrame && a.isDone;
                case CustomYieldInstruction y: return !endOfFrame && !y.keepWaiting;
                default: return !endOfFrame;
            }
        }

        internal void Step()
        {
            frame = Time.frameCount;
            while (!done && stack.Count > 0)
            {
                var top = stack.Peek();
                bool more;
                // An exception stops the coroutine and is logged, as in Unity.
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (!more) { stack.Pop(); continue; }
                object y = top.Current;
                waiting = y;
                if (y is WaitForSecondsRealtime r) until = Time.realtimeSinceStartup + r.waitTime;
                else if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { stack.Push(nested); continue; }
                if (y is WaitForSeconds w) until = Time.time + w.seconds;
                return;
            }
            done = true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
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
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        /// <summary>
        /// Always false here, unlike Unity, where it stays true until the real-time wait has
        /// passed. In this stub, Coroutine.Step and Ready time the wait through until instead.
        /// </summary>
        public override bool keepWaiting => false;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public bool isDone => done;
        /// <summary>
        /// Jumps straight from 0 to 1 here, while Unity reports intermediate values as the
        /// operation runs.
        /// </summary>
        public float progress => done ? 1f : 0f;
        /// <summary>
        /// Stored but never read here, while in Unity it orders queued asynchronous operations.
        /// </summary>
        public int priority { get; set; }
        /// <summary>
        /// A handler added after Complete has run is never called here, while Unity calls a handler
        /// registered after completion right away.
        /// </summary>
        public event Action<AsyncOperation> completed;
        internal void Complete() { done = true; completed?.Invoke(this); }
    }
}
