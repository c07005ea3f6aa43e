// Stand-in for UnityEngine.GameObject, Component, Behaviour and MonoBehaviour: components on objects,
// activation with Awake/OnEnable/OnDisable, Find by name, path and tag, SendMessage, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf_ = true;
        internal bool keepOnLoad, asset;
        internal Scene scene_;
        readonly Transform transform_;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { Engine.Activate(this); }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var t in components) AddComponent(t);
            Engine.Activate(this);
        }
        internal GameObject(string name, bool clone)
        {
            this.name = name;
            // Every GameObject gets a RectTransform in this stub, while Unity gives a plain
            // Transform to objects that are not UI.
            transform_ = new RectTransform();
            transform_.gameObject_ = this;
            components.Add(transform_);
            scene_ = SceneManager.GetActiveScene();
            Engine.objects.Add(this);
        }

        public Transform transform => transform_;
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept here, while Unity accepts only layers 0 to 31 and logs an error for
        /// other values.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => activeSelf_;
        public bool activeInHierarchy => !destroyed && !asset && activeSelf_ && (transform_.parent == null || transform_.parent.gameObject.activeInHierarchy);
        public Scene scene => scene_;

        public void SetActive(bool value)
        {
            if (destroyed || activeSelf_ == value) return;
            bool wasActive = activeInHierarchy;
            activeSelf_ = value;
            if (!wasActive && activeInHierarchy) Engine.Activate(this);
            else if (wasActive && !activeInHierarchy) Engine.Deactivate(this);
        }
        /// <summary>
        /// A plain string comparison here, while Unity reports an error for a tag that is not
        /// defined.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            // A TextMesh brings the MeshRenderer that draws it, as Unity adds a required component.
            if (type == typeof(TextMesh) && GetComponent<MeshRenderer>() == null) AddComponent<MeshRenderer>();
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject_ = this;
            InitSerialized(c);
            components.Add(c);
            if (activeInHierarchy) Engine.Awaken(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public Component GetComponent(string type) => components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
        public Component[] GetComponents(Type type) => components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public Component GetComponentInChildren(Type type) => GetComponentsInChildren(type, false).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            Collect(this, type, includeInactive, list);
            return list.ToArray();
        }
        static void Collect(GameObject go, Type type, bool includeInactive, List<Component> list)
        {
            if (go.destroyed || !includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.components.Where(c => !c.destroyed && type.IsInstanceOfType(c)));
            foreach (Transform child in go.transform.children.ToList()) Collect(child.gameObject, type, includeInactive, list);
        }
        public T GetComponentInParent<T>() => GetComponentsInParent<T>().FirstOrDefault();
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (Transform t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (var c in components.OfType<MonoBehaviour>().ToList())
                if (Engine.Call(c, methodName, value)) any = true;
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        /// <summary>
        /// The options argument is ignored and nothing is logged when no component answers, while
        /// Unity logs an error under RequireReceiver.
        /// </summary>
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (var c in GetComponentsInChildren<MonoBehaviour>(false)) Engine.Call(c, methodName, value);
        }

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            string[] parts = name.Trim('/').Split('/');
            bool rooted = name.StartsWith("/");
            foreach (var go in Engine.AllObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                Transform t = go.transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.parent;
                    ok = t != null && t.name == parts[i];
                }
                if (ok && (!rooted || t.parent == null)) return go;
            }
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.AllObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal GameObject gameObject_;
        public GameObject gameObject => gameObject_;
        public Transform transform => gameObject_?.transform;
        public override string name { get => gameObject_ != null ? gameObject_.name : base.name; set { if (gameObject_ != null) gameObject_.name = value; else base.name = value; } }
        public string tag { get => gameObject_.tag; set => gameObject_.tag = value; }
        public bool CompareTag(string t) => gameObject_.tag == t;
        public T GetComponent<T>() => gameObject_.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject_.GetComponent(type);
        public Component GetComponent(string type) => gameObject_.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => gameObject_.TryGetComponent(out component);
        public T[] GetComponents<T>() => gameObject_.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject_.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => gameObject_.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => gameObject_.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject_.GetComponentsInChildren<T>(includeInactive);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => gameObject_.GetComponentsInChildren(type, includeInactive);
        public T GetComponentInParent<T>() => gameObject_.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => gameObject_.GetComponentsInParent<T>(includeInactive);
        public void SendMessage(string methodName) => gameObject_.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => gameObject_.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObject_.SendMessage(methodName, value, options);
        public void SendMessage(string methodName, SendMessageOptions options) => gameObject_.SendMessage(methodName, options);
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject_.BroadcastMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        internal bool enabled_ = true;
        public bool enabled
        {
            get => enabled_;
            set
            {
                if (enabled_ == value) return;
                enabled_ = value;
                if (this is MonoBehaviour mb && gameObject_ != null && gameObject_.activeInHierarchy && mb.awoken)
                {
                    if (value) Engine.Enable(mb); else Engine.Disable(mb);
                }
            }
        }
        public bool isActiveAndEnabled => enabled_ && gameObject_ != null && gameObject_.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (gameObject_ == null || !gameObject_.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine);
        }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Invoke(this, methodName, null));
        public Coroutine StartCoroutine(string methodName, object value) => StartCoroutine((IEnumerator)Engine.Invoke(this, methodName, value));
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in Engine.coroutines.Where(c => c.owner == this && c.root == routine).ToList()) c.Stop(); }
        public void StopCoroutine(string methodName) { foreach (var c in Engine.coroutines.Where(c => c.owner == this && c.method == methodName).ToList()) c.Stop(); }

        /// <summary>
        /// When the time comes, a method the component lacks is skipped silently here, while Unity
        /// logs an error for it.
        /// </summary>
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        public bool IsInvoking() => Engine.invokes.Any(i => i.owner == this);
        public bool IsInvoking(string methodName) => Engine.invokes.Any(i => i.owner == this && i.method == methodName);
    }
}
