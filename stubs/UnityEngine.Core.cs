// Stand-in for Unity's object model: Object, GameObject, Component, Transform, RectTransform, Behaviour, MonoBehaviour, Time, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_nNextID;
        internal bool m_bDestroyed;
        internal readonly int m_nID = ++s_nNextID;
        string m_strName = "";

        public virtual string name { get => m_strName; set => m_strName = value ?? ""; }
        public HideFlags hideFlags;
        public int GetInstanceID() => m_nID;

        static bool IsNull(Object o) => (object)o == null || o.m_bDestroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) EngineLoop.s_pDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) EngineLoop.DestroyNow(obj); }
        /// <summary>
        /// Empty body: unlike Unity, which keeps the target alive across scene loads, this stub
        /// does nothing, because it has no scene loading.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static Object Instantiate(Object original) => EngineLoop.Clone(original, null, false, null);
        public static Object Instantiate(Object original, Transform parent) => EngineLoop.Clone(original, parent, false, null);
        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays) => EngineLoop.Clone(original, parent, worldPositionStays, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => EngineLoop.Clone(original, null, false, new KeyValuePair<Vector3, Quaternion>(position, rotation));
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => EngineLoop.Clone(original, parent, false, new KeyValuePair<Vector3, Quaternion>(position, rotation));
        public static T Instantiate<T>(T original) where T : Object => (T)EngineLoop.Clone(original, null, false, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)EngineLoop.Clone(original, parent, false, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)EngineLoop.Clone(original, parent, worldPositionStays, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)EngineLoop.Clone(original, null, false, new KeyValuePair<Vector3, Quaternion>(position, rotation));
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)EngineLoop.Clone(original, parent, false, new KeyValuePair<Vector3, Quaternion>(position, rotation));

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => EngineLoop.AllOfType(typeof(T), false).Cast<T>().ToArray();
        public static Object FindObjectOfType(Type type) => EngineLoop.AllOfType(type, false).FirstOrDefault();
        public static Object[] FindObjectsOfType(Type type) => EngineLoop.AllOfType(type, false).ToArray();
    }

    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 52, HideAndDontSave = 61 }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum Space { World, Self }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_pComponents = new List<Component>();
        internal Transform m_pTransform;
        internal bool m_bActiveSelf = true;

        /// <summary>
        /// Any string is accepted here, unlike Unity, whose tag setter throws for a tag that is not
        /// defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false) { foreach (Type t in components) AddComponent(t); }
        internal GameObject(string name, bool bRect)
        {
            this.name = name;
            m_pTransform = bRect ? new RectTransform() : new Transform();
            m_pTransform.m_pGameObject = this;
            m_pComponents.Add(m_pTransform);
            EngineLoop.s_pObjects.Add(this);
        }

        public Transform transform => m_pTransform;
        public GameObject gameObject => this;
        public bool activeSelf => m_bActiveSelf;
        public bool activeInHierarchy => m_bActiveSelf && (m_pTransform.m_pParent == null || m_pTransform.m_pParent.m_pGameObject.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (m_bDestroyed || m_bActiveSelf == value) return;
            bool bWas = activeInHierarchy;
            m_bActiveSelf = value;
            bool bNow = activeInHierarchy;
            if (bWas != bNow) { if (bNow) EngineLoop.Activate(this); else EngineLoop.Deactivate(this); }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) { if (type == typeof(RectTransform)) MakeRect(); return m_pTransform; }
            if (type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type)) return null;
            // As Unity: a second Animator on one object is refused (logged, null returned).
            if (type == typeof(Animator) && Peek(type) != null) { Debug.LogError("Can't add component 'Animator' to " + name + " because such a component is already added to the game object!"); return null; }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (req != null && Peek(req) == null) AddComponent(req);
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is Behaviour b && activeInHierarchy) EngineLoop.Wake(b);
            return c;
        }
        internal void Attach(Component c)
        {
            c.m_pGameObject = this;
            m_pComponents.Add(c);
            if (c is Behaviour b) EngineLoop.s_pBehaviours.Add(b);
        }
        internal void MakeRect()
        {
            if (m_pTransform is RectTransform) return;
            Transform old = m_pTransform;
            RectTransform r = new RectTransform { m_pGameObject = this, m_pParent = old.m_pParent, m_vLocalPos = old.m_vLocalPos, m_qLocalRot = old.m_qLocalRot, m_vLocalScale = old.m_vLocalScale };
            r.m_pChildren.AddRange(old.m_pChildren);
            foreach (Transform c in r.m_pChildren) c.m_pParent = r;
            if (old.m_pParent != null) old.m_pParent.m_pChildren[old.m_pParent.m_pChildren.IndexOf(old)] = r;
            m_pComponents[m_pComponents.IndexOf(old)] = r;
            m_pTransform = r;
        }
        internal Component Peek(Type t)
        {
            foreach (Component c in m_pComponents) if (!c.m_bDestroyed && t.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        /// <summary>
        /// On a live object a missing component is added and returned, unlike Unity, which returns
        /// null and adds nothing.
        /// </summary>
        public Component GetComponent(Type type) => m_bDestroyed ? Peek(type) : Peek(type) ?? AddComponent(type);
        public Component GetComponent(string type)
        {
            foreach (Component c in m_pComponents) if (!c.m_bDestroyed && c.GetType().Name == type) return c;
            Type t = EngineLoop.FindType(type);
            return t == null ? null : GetComponent(t);
        }
        public T[] GetComponents<T>() => m_pComponents.Where(c => !c.m_bDestroyed && c is T).Cast<T>().ToArray();
        public Component[] GetComponents(Type type) => m_pComponents.Where(c => !c.m_bDestroyed && type.IsInstanceOfType(c)).ToArray();
        /// <summary>
        /// Only this object's own components are searched, and includeInactive is ignored, unlike
        /// Unity, which also searches children depth-first. Because GetComponent adds a missing
        /// component, these overloads never give null on a live object.
        /// </summary>
        public T GetComponentInChildren<T>() => GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponent<T>();
        public Component GetComponentInChildren(Type type) => GetComponent(type);
        /// <summary>
        /// The no-argument overload includes inactive objects, unlike Unity, where it skips them by
        /// default.
        /// </summary>
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(true);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        /// <summary>
        /// includeInactive is ignored, and inactive children are included whatever it says, unlike
        /// Unity.
        /// </summary>
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = true)
        {
            List<Component> l = new List<Component>();
            EngineLoop.Collect(this, type, l);
            return l.ToArray();
        }
        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
        public T GetComponentInParent<T>(bool includeInactive) => GetComponentInParent<T>();
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_pTransform; t != null; t = t.m_pParent) { Component c = t.m_pGameObject.Peek(type); if (c != null) return c; }
            return null;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool bFound = false;
            foreach (Component c in m_pComponents.ToArray())
                if (c is MonoBehaviour mb && !mb.m_bDestroyed) bFound |= EngineLoop.CallByName(mb, methodName, value);
            if (!bFound && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject g in EngineLoop.s_pObjects)
            {
                if (g.name != parts[parts.Length - 1] || !g.activeInHierarchy) continue;
                Transform t = g.m_pTransform;
                bool bOk = true;
                for (int i = parts.Length - 2; i >= 0 && bOk; i--) { t = t.m_pParent; bOk = t != null && t.m_pGameObject.name == parts[i]; }
                if (bOk && (!name.StartsWith("/") || t.m_pParent == null)) return g;
            }
            return null;
        }
        /// <summary>
        /// An unknown tag just matches nothing and gives null, unlike Unity, which throws for a tag
        /// that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => EngineLoop.s_pObjects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => EngineLoop.s_pObjects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        internal GameObject m_pGameObject;
        public GameObject gameObject => m_pGameObject;
        public Transform transform => m_pGameObject?.m_pTransform;
        public override string name { get => m_pGameObject?.name ?? base.name; set { if (m_pGameObject != null) m_pGameObject.name = value; else base.name = value; } }
        public string tag { get => m_pGameObject.tag; set => m_pGameObject.tag = value; }
        public bool CompareTag(string t) => m_pGameObject.tag == t;
        public T GetComponent<T>() => m_pGameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_pGameObject.GetComponent(type);
        public Component GetComponent(string type) => m_pGameObject.GetComponent(type);
        public T[] GetComponents<T>() => m_pGameObject.GetComponents<T>();
        public Component[] GetComponents(Type type) => m_pGameObject.GetComponents(type);
        public T GetComponentInChildren<T>() => m_pGameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => m_pGameObject.GetComponent<T>();
        public Component GetComponentInChildren(Type type) => m_pGameObject.GetComponent(type);
        public T[] GetComponentsInChildren<T>() => m_pGameObject.GetComponentsInChildren<T>(true);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_pGameObject.GetComponentsInChildren<T>(includeInactive);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = true) => m_pGameObject.GetComponentsInChildren(type, includeInactive);
        public T GetComponentInParent<T>() => m_pGameObject.GetComponentInParent<T>();
        public T GetComponentInParent<T>(bool includeInactive) => m_pGameObject.GetComponentInParent<T>();
        public Component GetComponentInParent(Type type) => m_pGameObject.GetComponentInParent(type);
        public void SendMessage(string methodName) => m_pGameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => m_pGameObject.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => m_pGameObject.SendMessage(methodName, value, options);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_pParent;
        internal readonly List<Transform> m_pChildren = new List<Transform>();
        internal Vector3 m_vLocalPos;
        internal Quaternion m_qLocalRot = Quaternion.identity;
        internal Vector3 m_vLocalScale = Vector3.one;

        public Transform parent { get => m_pParent; set => SetParent(value, true); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_pParent)) return;
            for (Transform t = p; t != null; t = t.m_pParent) if (ReferenceEquals(t, this)) { Debug.LogError("SetParent: a transform cannot be its own ancestor"); return; }
            Vector3 vPos = position;
            Quaternion qRot = rotation;
            bool bWas = m_pGameObject.activeInHierarchy;
            m_pParent?.m_pChildren.Remove(this);
            m_pParent = p;
            p?.m_pChildren.Add(this);
            if (worldPositionStays) { position = vPos; rotation = qRot; }
            bool bNow = m_pGameObject.activeInHierarchy;
            if (bWas != bNow) { if (bNow) EngineLoop.Activate(m_pGameObject); else EngineLoop.Deactivate(m_pGameObject); }
        }
        public Transform root { get { Transform t = this; while (t.m_pParent != null) t = t.m_pParent; return t; } }
        public int childCount => m_pChildren.Count;
        public Transform GetChild(int index) => m_pChildren[index];
        public IEnumerator GetEnumerator() => m_pChildren.ToArray().GetEnumerator();
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.m_pParent) if (ReferenceEquals(t, p)) return true; return false; }
        public void DetachChildren() { foreach (Transform c in m_pChildren.ToArray()) c.SetParent(null); }
        public int GetSiblingIndex() => m_pParent == null ? 0 : m_pParent.m_pChildren.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            if (m_pParent == null) return;
            List<Transform> l = m_pParent.m_pChildren;
            l.Remove(this);
            l.Insert(Mathf.Clamp(index, 0, l.Count), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        // No scene is written: a missing child is created.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string s in n.Split('/'))
            {
                if (s.Length == 0) continue;
                Transform c = t.m_pChildren.FirstOrDefault(k => k.m_pGameObject.name == s);
                // Unlike Unity, where Find returns null for a missing path, this stub never
                // returns null. The new child is linked directly, without going through SetParent.
                if (c == null)
                {
                    GameObject g = new GameObject(s, t is RectTransform);
                    c = g.m_pTransform;
                    c.m_pParent = t;
                    t.m_pChildren.Add(c);
                }
                t = c;
            }
            return t;
        }
        public Transform FindChild(string n) => Find(n);

        public Vector3 localPosition { get => m_vLocalPos; set => m_vLocalPos = value; }
        /// <summary>
        /// World position adds the parent's position only, ignoring parent rotation and scale,
        /// unlike Unity. For example, a child at local (1,0,0) under a parent at (5,0,0) that is
        /// rotated 90 degrees reads (6,0,0) here.
        /// </summary>
        public Vector3 position { get => m_pParent == null ? m_vLocalPos : m_pParent.position + m_vLocalPos; set => m_vLocalPos = m_pParent == null ? value : value - m_pParent.position; }
        public Quaternion localRotation { get => m_qLocalRot; set => m_qLocalRot = value; }
        public Quaternion rotation { get => m_pParent == null ? m_qLocalRot : m_pParent.rotation * m_qLocalRot; set => m_qLocalRot = m_pParent == null ? value : Quaternion.Inverse(m_pParent.rotation) * value; }
        public Vector3 localEulerAngles { get => m_qLocalRot.eulerAngles; set => m_qLocalRot = Quaternion.Euler(value); }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localScale { get => m_vLocalScale; set => m_vLocalScale = value; }
        public Vector3 lossyScale => m_pParent == null ? m_vLocalScale : Vector3.Scale(m_pParent.lossyScale, m_vLocalScale);
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;
        public void Translate(Vector3 v) => m_vLocalPos += v;
        /// <summary>
        /// relativeTo is ignored, and the offset is added to the local position unrotated. Unity
        /// instead moves along the transform's own or world axes.
        /// </summary>
        public void Translate(Vector3 v, Space relativeTo) => m_vLocalPos += v;
        public void Translate(float x, float y, float z) => m_vLocalPos += new Vector3(x, y, z);
        public void Rotate(Vector3 euler) => m_qLocalRot = m_qLocalRot * Quaternion.Euler(euler);
        /// <summary>
        /// relativeTo is ignored, and the rotation is always applied in local space. Unity rotates
        /// about world axes for Space.World.
        /// </summary>
        public void Rotate(Vector3 euler, Space relativeTo) => Rotate(euler);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void Rotate(Vector3 axis, float angle) => m_qLocalRot = m_qLocalRot * Quaternion.AngleAxis(angle, axis);
        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 target) => rotation = Quaternion.LookRotation(target - position);
        /// <summary>
        /// Only the position offset is applied, and rotation and scale are ignored, unlike Unity.
        /// TransformDirection below does apply rotation.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) => position + p;
        public Vector3 InverseTransformPoint(Vector3 p) => p - position;
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
    }

    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchoredPosition { get => new Vector2(m_vLocalPos.x, m_vLocalPos.y); set { m_vLocalPos.x = value.x; m_vLocalPos.y = value.y; } }
        public Vector3 anchoredPosition3D { get => m_vLocalPos; set => m_vLocalPos = value; }
        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
            set { Vector2 d = value - offsetMin; sizeDelta -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - pivot); }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
            set { Vector2 d = value - offsetMax; sizeDelta += d; anchoredPosition += Vector2.Scale(d, pivot); }
        }
        /// <summary>
        /// Anchors are ignored, so rect is sized by sizeDelta alone. Unity adds the parent's size
        /// times the anchor spread, so the two agree only when anchorMin equals anchorMax.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
        /// <summary>
        /// The size is written straight into sizeDelta. In Unity this gives the requested size only
        /// when the anchors coincide; with stretched anchors Unity subtracts the anchor spread of
        /// the parent.
        /// </summary>
        public void SetSizeWithCurrentAnchors(Axis axis, float size) { if (axis == Axis.Horizontal) sizeDelta.x = size; else sizeDelta.y = size; }
    }

    public class Behaviour : Component
    {
        internal bool m_bEnabled = true, m_bAwoken, m_bOnEnabled, m_bStarted;
        public bool enabled
        {
            get => m_bEnabled;
            set
            {
                if (m_bEnabled == value) return;
                m_bEnabled = value;
                if (m_pGameObject == null || m_bDestroyed || !m_pGameObject.activeInHierarchy) return;
                if (value) EngineLoop.Wake(this);
                else if (m_bOnEnabled) { m_bOnEnabled = false; EngineLoop.Send(this, "OnDisable"); }
            }
        }
        public bool isActiveAndEnabled => m_bOnEnabled && !m_bDestroyed;
    }

    public class MonoBehaviour : Behaviour
    {
        public bool useGUILayout = true;
        public static void print(object message) => Debug.Log(message);

        public void Invoke(string methodName, float time) => EngineLoop.AddInvoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineLoop.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => EngineLoop.s_pInvokes.RemoveAll(e => e.pOwner == (object)this);
        public void CancelInvoke(string methodName) => EngineLoop.s_pInvokes.RemoveAll(e => e.pOwner == (object)this && e.strMethod == methodName);
        public bool IsInvoking() => EngineLoop.s_pInvokes.Any(e => e.pOwner == (object)this);
        public bool IsInvoking(string methodName) => EngineLoop.s_pInvokes.Any(e => e.pOwner == (object)this && e.strMethod == methodName);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (m_pGameObject != null && !m_pGameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_pOwner = this, m_pRoot = routine };
            co.m_pStack.Push(routine);
            EngineLoop.s_pCoroutines.Add(co);
            EngineLoop.Advance(co);
            return co;
        }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = EngineLoop.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            Coroutine co = m == null ? null : StartCoroutine((IEnumerator)m.Invoke(this, value == null ? null : new[] { value }));
            if (co != null) co.m_strMethod = methodName;
            return co;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) EngineLoop.Finish(routine); }
        public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in EngineLoop.s_pCoroutines.Where(c => c.m_pRoot == routine).ToList()) EngineLoop.Finish(c); }
        public void StopCoroutine(string methodName) { foreach (Coroutine c in EngineLoop.s_pCoroutines.Where(c => c.m_pOwner == (object)this && c.m_strMethod == methodName).ToList()) EngineLoop.Finish(c); }
        public void StopAllCoroutines() { foreach (Coroutine c in EngineLoop.s_pCoroutines.Where(c => c.m_pOwner == (object)this).ToList()) EngineLoop.Finish(c); }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_pOwner;
        internal IEnumerator m_pRoot;
        internal string m_strMethod;
        internal readonly Stack<IEnumerator> m_pStack = new Stack<IEnumerator>();
        internal object m_pWait;
        internal int m_nFrame;
        internal float m_fResumeAt;
        internal bool m_bDone;
    }
    public sealed class WaitForSeconds : YieldInstruction { internal float m_fSeconds; public WaitForSeconds(float seconds) { m_fSeconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_fUntil;
        public WaitForSecondsRealtime(float time) { m_fUntil = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < m_fUntil;
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_pPredicate;
        public WaitUntil(Func<bool> predicate) { m_pPredicate = predicate; }
        public override bool keepWaiting => !m_pPredicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_pPredicate;
        public WaitWhile(Func<bool> predicate) { m_pPredicate = predicate; }
        public override bool keepWaiting => m_pPredicate();
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        /// <summary>
        /// This equals Time.time, since the stub has no level loads to reset it.
        /// </summary>
        public static float timeSinceLevelLoad => time;
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Unlike Unity, there is no smoothing here: this returns the raw deltaTime of the current
        /// frame.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    /// <summary>
    /// The height argument is discarded, unlike Unity's SpaceAttribute, which stores it in a height
    /// field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    /// <summary>
    /// minLines and maxLines are discarded, unlike Unity's TextAreaAttribute, which stores them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}
