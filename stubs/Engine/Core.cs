// Plain stand-in for Unity's object model (UnityEngine): objects, components, hierarchy, messages, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    /// <summary>
    /// GameObjects add themselves to Engine.objects, and every lookup here (Find,
    /// FindGameObjectWithTag, FindObjectsOfType) walks that list, passing over destroyed and
    /// inactive objects. Adding a component or making its object active sends Awake once. After
    /// that, a change to a Behaviour's enabled flag or to its object's active state sends OnEnable
    /// or OnDisable each time the two together flip, except while Engine.loading is set or on
    /// prefabs. Instantiate clones the hierarchy with loading on. It copies fields, pointing
    /// references into the copied hierarchy at their clones, then wakes the clone. Destroy only
    /// queues the object with a due time. DestroyNow marks it dead and detaches it, and Purge drops
    /// dead objects and finished work from the lists.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public abstract class PropertyAttribute : Attribute { }
    public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }

    public class Object {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool Dead(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b) { bool da = Dead(a), db = Dead(b); return da || db ? da && db : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public override bool Equals(object o) { return o is Object x ? this == x : o == null && destroyed; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// This stub gives the bare name, unlike Unity, which adds the type in brackets after the
        /// name.
        /// </summary>
        public override string ToString() { return name; }

        public static void Destroy(Object obj, float t = 0f) { if (obj) Engine.Destroy(obj, t); }
        public static void DestroyObject(Object obj, float t = 0f) { Destroy(obj, t); }
        public static void DontDestroyOnLoad(Object obj) { Engine.Root(obj).dontDestroy = true; }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, position, rotation); }
        public static Object[] FindObjectsOfType(Type type) {
            var found = new List<Object>();
            foreach (var go in Engine.objects)
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (var c in go.components) if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
            var array = (Object[])Array.CreateInstance(type, found.Count);
            found.CopyTo(array);
            return array;
        }
    }

    public class Component : Object {
        [NonSerialized] internal GameObject go;
        [NonSerialized] internal bool awoken, started, notified;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component {
        bool enabledSelf = true;
        public bool enabled { get { return enabledSelf; } set { if (enabledSelf == value) return; enabledSelf = value; Engine.Refresh(this); } }
        public bool isActiveAndEnabled { get { return enabledSelf && go.activeInHierarchy; } }
    }

    public sealed class GameObject : Object {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool selfActive = true, prefab, dontDestroy;
        [NonSerialized] Transform trans;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] components) {
            this.name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            trans = (Transform)Engine.Add(this, rect ? typeof(RectTransform) : typeof(Transform), false);
            Engine.objects.Add(this);
            foreach (var t in components) if (t != typeof(RectTransform)) AddComponent(t);
        }
        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return trans; } }
        public bool activeSelf { get { return selfActive; } }
        public bool activeInHierarchy { get { return selfActive && (trans.parentT == null || trans.parentT.go.activeInHierarchy); } }
        public void SetActive(bool value) {
            if (selfActive == value) return;
            bool was = activeInHierarchy;
            selfActive = value;
            Engine.ActiveChanged(this, was);
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type) { return Engine.Add(this, type, true); }
        public T GetComponent<T>() { foreach (var c in components) if (c is T t && !c.destroyed) return t; return default(T); }
        public T[] GetComponents<T>() { var list = new List<T>(); foreach (var c in components) if (c is T t && !c.destroyed) list.Add(t); return list.ToArray(); }
        public T GetComponentInChildren<T>() { var all = GetComponentsInChildren<T>(); return all.Length > 0 ? all[0] : default(T); }
        public T GetComponentInParent<T>() {
            for (var t = trans; t != null; t = t.parentT) { if (!t.go.activeInHierarchy) continue; var c = t.go.GetComponent<T>(); if (c != null) return c; }
            return default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { var list = new List<T>(); Collect(trans, includeInactive, list); return list.ToArray(); }
        static void Collect<T>(Transform t, bool inactive, List<T> list) {
            if (!inactive && !t.go.activeInHierarchy) return;
            list.AddRange(t.go.GetComponents<T>());
            foreach (var child in t.children) Collect(child, inactive, list);
        }
        /// <summary>
        /// A name containing '/' is compared whole here, so a path gives null in this stub. Unity's
        /// Find instead walks such a name as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) {
            foreach (var go in Engine.objects) if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) {
            foreach (var go in Engine.objects) if (!go.destroyed && go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }
        internal void Send(string method, object arg) {
            foreach (var c in components.ToArray()) {
                var m = Engine.Method(c.GetType(), method, -1);
                if (m != null && !c.destroyed) Engine.Call(c, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
        }
    }

    public class Transform : Component, IEnumerable {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPos;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = Vector3.one;

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }
        public Vector3 lossyScale { get { return parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); } }
        public Vector3 position {
            get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
            set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation {
            get { return parentT == null ? localRot : parentT.rotation * localRot; }
            set { localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Transform parent { get { return parentT; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public Transform Find(string name) {
            var t = this;
            foreach (var part in name.Split('/')) { t = t.children.Find(c => c.go.name == part); if (t == null) return null; }
            return t;
        }
        public Transform FindChild(string name) { return Find(name); }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
        public void Rotate(Vector3 axis, float angle) { localRot = localRot * Quaternion.AngleAxis(angle, axis); }

        public Vector3 TransformPoint(Vector3 p) {
            var q = localPos + localRot * Vector3.Scale(localScl, p);
            return parentT == null ? q : parentT.TransformPoint(q);
        }
        public Vector3 InverseTransformPoint(Vector3 p) {
            var q = Quaternion.Inverse(localRot) * ((parentT == null ? p : parentT.InverseTransformPoint(p)) - localPos);
            return new Vector3(q.x / localScl.x, q.y / localScl.y, localScl.z == 0 ? 0 : q.z / localScl.z);
        }
        public void SetParent(Transform newParent, bool worldPositionStays) {
            if (worldPositionStays) { SetParent(newParent); return; }
            bool was = go.activeInHierarchy;
            Attach(newParent);
            Engine.ActiveChanged(go, was);
        }
        public void SetParent(Transform newParent) {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool was = go.activeInHierarchy;
            Attach(newParent);
            position = pos;
            rotation = rot;
            var ps = newParent == null ? Vector3.one : newParent.lossyScale;
            localScl = new Vector3(scale.x / ps.x, scale.y / ps.y, ps.z == 0 ? scale.z : scale.z / ps.z);
            Engine.ActiveChanged(go, was);
        }
        internal void Attach(Transform newParent) {
            if (parentT != null) parentT.children.Remove(this);
            parentT = newParent;
            if (newParent != null) newParent.children.Add(this);
        }
    }

    public class RectTransform : Transform {
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector2 anchoredPosition { get { return localPos; } set { localPos = new Vector3(value.x, value.y, localPos.z); } }
    }

    public class MonoBehaviour : Behaviour {
        public static void print(object message) { Debug.Log(message); }
        public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.time + time, rate = -1f }); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.time + time, rate = repeatRate }); }
        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName); }
        public bool IsInvoking(string methodName) { return Engine.invokes.Exists(i => i.owner == (object)this && i.method == methodName); }
        public Coroutine StartCoroutine(IEnumerator routine) { var c = new Coroutine { owner = this, routine = routine }; Engine.Resume(c); return c; }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value) {
            var m = Engine.Method(GetType(), methodName, value == null ? 0 : 1);
            return StartCoroutine((IEnumerator)m.Invoke(this, value == null ? null : new[] { value }));
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal float wakeTime;
        internal bool endOfFrame, done;
        internal WWW www;
    }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    /// <summary>
    /// isDone is always true in this stub, unlike Unity, where it turns true only once the
    /// operation has finished.
    /// </summary>
    public class AsyncOperation : YieldInstruction { public bool isDone { get { return true; } } }

    // The engine's own bookkeeping: live objects, message dispatch, invokes, coroutines, destroy queue.
    internal static class Engine {
        internal class Invocation { internal MonoBehaviour owner; internal string method; internal float due, rate; }
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        internal static bool loading;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static GameObject Root(Object o) { var go = o as GameObject ?? ((Component)o).go; while (go.transform.parentT != null) go = go.transform.parentT.go; return go; }

        // Finds a message by name on the type and its bases, most-derived first, any access; argc -1 takes 0 or 1 parameter.
        internal static MethodInfo Method(Type type, string name, int argc) {
            var key = (type, name, argc);
            if (methods.TryGetValue(key, out var found)) return found;
            for (var t = type; found == null && t != null && t != typeof(Object); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
                    int n = m.GetParameters().Length;
                    if (m.Name == name && (argc < 0 ? n <= 1 : n == argc)) { found = m; break; }
                }
            return methods[key] = found;
        }
        internal static void Call(Component c, string name) { var m = Method(c.GetType(), name, 0); if (m != null) Call(c, m, null); }
        internal static void Call(Component c, MethodInfo m, object[] args) {
            try { m.Invoke(c, args); } catch (TargetInvocationException e) { Host.Report(e.InnerException); }
        }

        internal static Component Add(GameObject go, Type type, bool live) {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            if (live && !loading && !go.prefab && go.activeInHierarchy) { c.awoken = true; Call(c, "Awake"); Refresh(c); }
            return c;
        }
        static bool Enabled(Component c) { return !(c is Behaviour b) || b.enabled; }
        internal static void Refresh(Component c) {
            if (loading || c.destroyed || c.go.prefab || !c.awoken) return;
            bool on = Enabled(c) && c.go.activeInHierarchy;
            if (on == c.notified) return;
            c.notified = on;
            Call(c, on ? "OnEnable" : "OnDisable");
        }
        internal static void ActiveChanged(GameObject go, bool was) { if (!loading && !go.prefab && was != go.activeInHierarchy) Activate(go); }
        static void Activate(GameObject go) {
            foreach (var c in go.components.ToArray()) {
                if (c.destroyed) continue;
                if (!c.awoken && go.activeInHierarchy) { c.awoken = true; Call(c, "Awake"); }
                Refresh(c);
            }
            foreach (var child in go.transform.children.ToArray()) Activate(child.go);
        }
        internal static void AwakeScene() { foreach (var go in objects.ToArray()) if (!go.destroyed && go.activeInHierarchy) Activate(go); }

        internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            var map = new Dictionary<Object, Object>();
            var source = original as GameObject ?? ((Component)original).go;
            bool wasLoading = loading;
            loading = true;
            var clone = Clone(source, map);
            foreach (var pair in map) if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            loading = wasLoading;
            clone.name = source.name + "(Clone)";
            clone.transform.localPos = position;
            clone.transform.localRot = rotation;
            if (!loading && clone.activeInHierarchy) Activate(clone);
            return map[original];
        }
        static GameObject Clone(GameObject source, Dictionary<Object, Object> map) {
            var st = source.transform;
            var clone = new GameObject(source.name, st is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            clone.tag = source.tag; clone.layer = source.layer; clone.selfActive = source.selfActive;
            var ct = clone.transform;
            ct.localPos = st.localPos; ct.localRot = st.localRot; ct.localScl = st.localScl;
            if (st is RectTransform sr) ((RectTransform)ct).sizeDelta = sr.sizeDelta;
            map[source] = clone; map[st] = ct;
            foreach (var c in source.components) if (!(c is Transform) && !c.destroyed) map[c] = Add(clone, c.GetType(), false);
            foreach (var child in st.children) Clone(child.go, map).transform.Attach(ct);
            return clone;
        }
        // Game scripts keep their public and [SerializeField] fields, as Unity serializes them; stand-in components keep all their state.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    if (t.Assembly != typeof(Engine).Assembly && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField))))) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }
        static object Remap(object value, Dictionary<Object, Object> map) {
            if (value is Object o) return map.TryGetValue(o, out var clone) ? clone : o;
            if (value is Array array) {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType) {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Any other reference, such as an instance of a serializable class, is shared between
            // original and clone in this stub. Unity gives the clone its own copy.
            return value;
        }

        internal static void Destroy(Object obj, float t) { doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
        internal static void DestroyNow(Object obj) {
            if (obj.destroyed) return;
            if (obj is GameObject go) {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.go);
                foreach (var c in go.components.ToArray()) DestroyNow(c);
                go.destroyed = true;
                go.transform.Attach(null);
            } else {
                var c = (Component)obj;
                // OnDisable is the only message a destroyed component gets in this stub. Unity
                // also sends OnDestroy to a destroyed script whose object had been active.
                if (c.notified && !c.go.prefab) { c.notified = false; Call(c, "OnDisable"); }
                c.destroyed = true;
                if (!(c is Transform)) c.go.components.Remove(c);
            }
        }
        internal static void Purge() {
            objects.RemoveAll(o => o.destroyed);
            invokes.RemoveAll(i => !i.owner);
            coroutines.RemoveAll(c => c.done || !c.owner);
        }

        internal static void Resume(Coroutine c) {
            c.frame = Time.frameCount;
            object current;
            try {
                if (!c.routine.MoveNext()) { c.done = true; return; }
                current = c.routine.Current;
            } catch (Exception e) { Host.Report(e); c.done = true; return; }
            c.www = current as WWW;
            c.endOfFrame = current is WaitForEndOfFrame;
            c.wakeTime = current is WaitForSeconds w ? Time.time + w.seconds : 0f;
            if (!coroutines.Contains(c)) coroutines.Add(c);
        }
        internal static void RunCoroutines(bool endOfFrame) {
            foreach (var c in coroutines.ToArray()) {
                if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (c.endOfFrame != endOfFrame || (!endOfFrame && c.frame == Time.frameCount) || Time.time < c.wakeTime) continue;
                // A coroutine waiting on a WWW resumes in this same pass once WaitUntilDone
                // returns. Unity resumes it in a later frame, after the download is done.
                if (c.www != null) c.www.WaitUntilDone();
                Resume(c);
            }
        }
        internal static void RunInvokes() {
            foreach (var i in invokes.ToArray()) {
                if (!invokes.Contains(i) || !i.owner || i.due > Time.time) continue;
                if (i.rate < 0f) invokes.Remove(i); else i.due += Math.Max(i.rate, 1e-4f);
                var m = Method(i.owner.GetType(), i.method, 0);
                if (m != null) Call(i.owner, m, null);
            }
        }
        static bool Live(Component c) { return !c.destroyed && c.awoken && Enabled(c) && c.go.activeInHierarchy; }
        // Start goes to every live component not started yet, also to those that other Starts create, before any Update.
        internal static void RunStarts() {
            for (bool any = true; any; ) {
                any = false;
                foreach (var go in objects.ToArray())
                    foreach (var c in go.components.ToArray())
                        if (Live(c) && !c.started) { c.started = any = true; Call(c, "Start"); }
            }
        }
        internal static void RunUpdates() {
            foreach (var go in objects.ToArray())
                foreach (var c in go.components.ToArray()) if (Live(c) && c.started) Call(c, "Update");
        }
    }
}
