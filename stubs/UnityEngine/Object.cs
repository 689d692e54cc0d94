// Stand-in for the Unity engine: objects, game objects, components, behaviours and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName = "";
        public virtual string name { get => objName; set => objName = value; }
        internal virtual bool Alive => !destroyed;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && o.Alive;
        public static bool operator ==(Object a, Object b) => !a || !b ? !a && !b : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && !this;
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Prints the short type name, as in "Player (Transform)", where Unity prints the
        /// namespaced one, as in "Player (UnityEngine.Transform)".
        /// </summary>
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Engine.Clone(original, parent, true, position, rotation);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object => Engine.Clone(original, parent, instantiateInWorldSpace, null, null);

        public static void Destroy(Object obj, float t = 0) { if (obj) Engine.ScheduleDestroy(obj, t); }
        public static T FindObjectOfType<T>() where T : Object => Engine.Live<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live<T>().ToArray();
    }

    public class ScriptableObject : Object { }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, inScene;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { go = this };
            components.Add(transform);
            Engine.Register(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { go = this };
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        /// <summary>
        /// The starting object is searched even when it is inactive, because Tree yields it before
        /// any activity check. Unity returns a component from GetComponentInChildren only when its
        /// object is active.
        /// </summary>
        public T GetComponentInChildren<T>() => Tree(false).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
        public T[] GetComponentsInChildren<T>() => Tree(false).SelectMany(g => g.components.OfType<T>()).ToArray();
        /// <summary>
        /// Parents are walked with no activity check, so inactive objects are searched too. Unity's
        /// GetComponentInParent skips inactive objects unless asked to include them.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<T>() is T c) return c;
            return default;
        }

        /// <summary>This object and its descendants; with includeInactive false, inactive children are left out.</summary>
        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            yield return this;
            foreach (var child in transform.children.ToList())
                if (includeInactive || child.gameObject.active)
                    foreach (var g in child.gameObject.Tree(includeInactive)) yield return g;
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            Engine.ActiveChanged(this, was);
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        /// <summary>
        /// Tags are plain string compares here, so a tag that is not defined gives null or an empty
        /// array, unlike Unity, which throws for an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        internal GameObject go;
        internal override bool Alive => !destroyed && go != null && !go.destroyed;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set { if (isEnabled == value) return; isEnabled = value; Engine.EnabledChanged(this); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);
    }

    public sealed class Coroutine { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        static int changes;
        internal int version;
        Vector3 localPos, scale = Vector3.one;
        Quaternion localRot = Quaternion.identity;
        Transform par;
        internal readonly List<Transform> children = new List<Transform>();

        void Changed() => version = ++changes;
        /// <summary>Changes whenever this transform or any parent moves, so cached world values can be reused.</summary>
        internal int Stamp => par == null ? version : Math.Max(version, par.Stamp);

        public Vector3 localPosition { get => localPos; set { localPos = value; Changed(); } }
        public Quaternion localRotation { get => localRot; set { localRot = Quaternion.Normalize(value); Changed(); } }
        public Vector3 localScale { get => scale; set { scale = value; Changed(); } }
        public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => par == null ? scale : Vector3.Scale(par.lossyScale, scale);

        public Vector3 position
        {
            get => par == null ? localPos : par.position + par.rotation * Vector3.Scale(par.lossyScale, localPos);
            set => localPosition = par == null ? value : Divide(Quaternion.Inverse(par.rotation) * (value - par.position), par.lossyScale);
        }
        public Quaternion rotation
        {
            get => par == null ? localRot : par.rotation * localRot;
            set => localRotation = par == null ? value : Quaternion.Inverse(par.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Matrix4x4 localToWorldMatrix => Matrix4x4.TRS(position, rotation, lossyScale);

        static Vector3 Divide(Vector3 v, Vector3 s) => new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);

        public Transform parent { get => par; set => SetParent(value, true); }
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 p = position, s = lossyScale;
            Quaternion r = rotation;
            par?.children.Remove(this);
            par = newParent;
            newParent?.children.Add(this);
            Engine.structure++;
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
                localScale = newParent == null ? s : Divide(s, newParent.lossyScale);
            }
            Changed();
        }

        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.par) if (t == p) return true; return false; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self) localRotation = localRot * Quaternion.Euler(eulers);
            else rotation = Quaternion.Euler(eulers) * rotation;
        }
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self) => Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self) localRotation = localRot * Quaternion.AngleAxis(angle, axis);
            else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
        public void LookAt(Transform target) => LookAt(target.position);
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    /// <summary>
    /// Header, Range and Tooltip drop their arguments in this stub, whereas Unity's versions keep
    /// them in readonly fields (header, min and max, tooltip).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
