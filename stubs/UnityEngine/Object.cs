// Stand-in for UnityEngine.Object: names, Unity's destroyed-equals-null rule, Instantiate, Destroy,
// DontDestroyOnLoad and FindObjectOfType(s), as the Unity scripting reference documents them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }

    public class Object
    {
        internal bool destroyed;
        string _name = "";
        static int nextId;
        readonly int id = ++nextId;

        public virtual string name { get => _name; set => _name = value ?? ""; }
        public override string ToString() => name + " (" + GetType().Name + ")";

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => id;

        // ---- Destroy ----
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (t <= 0f) Engine.pendingDestroy.Add(obj);
            else Engine.Delay(t, () => { if (!IsNull(obj)) Engine.pendingDestroy.Add(obj); });
        }
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        /// <summary>
        /// allowDestroyingAssets is ignored here. Unity refuses to destroy an asset unless it is
        /// true, while this stub destroys whatever it is given.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => Engine.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        // ---- Find ----
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (GameObject go in Engine.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) list.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c)) list.Add(c);
            }
            return list.ToArray();
        }

        // ---- Instantiate ----
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, parent, worldPositionStays, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, false, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, true, position, rotation);
        public static Object Instantiate(Object original) => Clone(original, null, false, null, null);
        public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, false, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Clone(original, parent, true, position, rotation);

        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopySerialized(original, copy, new Dictionary<object, object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(source, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component from) CopySerialized(from, (Component)pair.Value, map);
            clone.name = source.name + "(Clone)";
            var t = clone.transform;
            if (parent != null)
            {
                t.SetParent(parent, false);
                // When worldStays is true, only the world position is kept here. Unity also keeps
                // the original's world rotation and scale, which here stay as the copied local
                // values under the new parent.
                if (worldStays && !position.HasValue) t.position = source.transform.position;
            }
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;
            Engine.Activate(clone);
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, true) { tag = source.tag, layer = source.layer };
            go.activeSelf_ = source.activeSelf;
            map[source] = go;
            var st = source.transform;
            map[st] = go.transform;
            go.transform.localPosition = st.localPosition;
            go.transform.localRotation = st.localRotation;
            go.transform.localScale = st.localScale;
            go.transform.CopyRect(st);
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject_ = go;
                if (c is Behaviour b) ((Behaviour)nc).enabled_ = b.enabled;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in st.children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.SetParent(go.transform, false);
            }
            return go;
        }

        // Unity serializes public and [SerializeField] fields, but not multidimensional arrays or dictionaries.
        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)
            && !(f.FieldType.IsArray && f.FieldType.GetArrayRank() > 1)
            && !(f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(Dictionary<,>));

        internal static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        static void CopySerialized(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in Fields(from.GetType()))
                if (IsSerialized(f) || f.DeclaringType.Assembly == typeof(Object).Assembly)
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType && !t.IsGenericType) return v;
            // Copies are remembered in map, so two fields that shared one plain [Serializable]
            // object or list still share one copy in the clone. Unity's serializer, without
            // [SerializeReference], gives each field its own copy.
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Array arr)
            {
                var na = Array.CreateInstance(t.GetElementType(), arr.Length);
                map[v] = na;
                for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), map), i);
                return na;
            }
            if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (var item in list) nl.Add(CopyValue(item, map));
                return nl;
            }
            if ((t.Attributes & TypeAttributes.Serializable) != 0 && !(v is Delegate) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                var n = Activator.CreateInstance(t, true);
                map[v] = n;
                foreach (var f in Fields(t)) f.SetValue(n, CopyValue(f.GetValue(v), map));
                return n;
            }
            // Any other class object, such as one not marked [Serializable], is shared by the
            // original and the clone here. Unity does not serialize such a field, so its clone
            // keeps its own default value.
            return v;
        }

        // Unity leaves serialized strings "", arrays and lists empty and [Serializable] classes created on a new component.
        internal static void InitSerialized(object target, int depth = 0)
        {
            // Entries nested more than five levels below the target stay null here, a shallower
            // cut than Unity's serialization depth limit of 10.
            if (depth > 4) return;
            foreach (var f in Fields(target.GetType()))
            {
                if (!IsSerialized(f)) continue;
                Type ft = f.FieldType;
                if (f.GetValue(target) is Array existing && IsEntry(ft.GetElementType()))
                {
                    for (int i = 0; i < existing.Length; i++)
                        if (existing.GetValue(i) == null) existing.SetValue(NewEntry(ft.GetElementType(), depth), i);
                    continue;
                }
                if (f.GetValue(target) != null) continue;
                if (ft == typeof(string)) f.SetValue(target, "");
                else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(ft));
                else if (IsEntry(ft))
                    f.SetValue(target, NewEntry(ft, depth));
            }
        }

        // A class Unity serializes inline (never null): [Serializable] plain classes and UnityEvents.
        static bool IsEntry(Type ft) =>
            ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft) && !ft.IsAbstract
            && (ft.Attributes & TypeAttributes.Serializable) != 0 && ft.Namespace != "System"
            && ft.GetConstructor(Type.EmptyTypes) != null;

        static object NewEntry(Type ft, int depth)
        {
            var inst = Activator.CreateInstance(ft);
            InitSerialized(inst, depth + 1);
            return inst;
        }
    }
}
