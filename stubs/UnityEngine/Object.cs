// Stand-in for the Unity engine: objects, components, transforms and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string _name;
        public virtual string name { get { return _name; } set { _name = value; } }

        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static implicit operator bool(Object o) { return Alive(o); }
        public static bool operator ==(Object a, Object b) { return Alive(a) ? ReferenceEquals(a, b) : !Alive(b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)(Object)Engine.Clone((GameObject)(Object)original, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            Action<GameObject> place = (GameObject copy) => { copy.transform.position = position; copy.transform.rotation = rotation; };
            return (T)(Object)Engine.Clone((GameObject)(Object)original, place);
        }

        public static void Destroy(Object obj) { Engine.destroyQueue.Add((GameObject)obj); }
        public static void DontDestroyOnLoad(Object obj) { ((GameObject)obj).keep = true; }
        public static T FindObjectOfType<T>() where T : Object { return Engine.components.OfType<T>().FirstOrDefault(c => (c as Component).gameObject.activeInHierarchy); }
    }

    public class GameObject : Object
    {
        internal bool inScene = true, keep, active = true;
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (inScene && !Engine.building) Engine.Print(value ? "show" : "hide", name);
        }

        public T AddComponent<T>() where T : Component { return (T)Engine.Attach(this, Activator.CreateInstance<T>()); }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public IEnumerable<T> GetComponentsInChildren<T>()
        {
            if (!activeInHierarchy) return Enumerable.Empty<T>();
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>()));
        }

        public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.inScene && o.name == name && o.activeInHierarchy); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) { Engine.StartRoutine(this, routine); }

        public void StartCoroutine(string methodName)
        {
            StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));
        }

        public void Invoke(string methodName, float time) { StartCoroutine(InvokeLater(methodName, time)); }

        IEnumerator InvokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Method(GetType(), methodName).Invoke(this, null);
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public float localAngle;
        internal List<Transform> children = new List<Transform>();
        Transform _parent;

        public Transform parent { get { return _parent; } set { SetParent(value); } }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            float angle = eulerAngles.z;
            if (_parent != null) _parent.children.Remove(this);
            _parent = newParent;
            if (newParent != null) newParent.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                eulerAngles = new Vector3(0, 0, angle);
            }
        }

        float ParentAngle { get { return _parent == null ? 0 : _parent.eulerAngles.z; } }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + Rotate(Vector3.Scale(_parent.lossyScale, localPosition), ParentAngle); }
            set { localPosition = _parent == null ? value : Vector3.Unscale(Rotate(value - _parent.position, -ParentAngle), _parent.lossyScale); }
        }

        public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

        public Vector3 eulerAngles
        {
            get { return new Vector3(0, 0, ((ParentAngle + localAngle) % 360 + 360) % 360); }
            set { localAngle = value.z - ParentAngle; }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(0, 0, eulerAngles.z); }
            set { eulerAngles = new Vector3(0, 0, 2 * Mathf.Atan2(value.z, value.w) * Mathf.Rad2Deg); }
        }

        public Vector3 up { get { return Rotate(new Vector3(0, 1, 0), eulerAngles.z); } }

        static Vector3 Rotate(Vector3 v, float degrees)
        {
            float rad = degrees * Mathf.Deg2Rad;
            return new Vector3(v.x * Mathf.Cos(rad) - v.y * Mathf.Sin(rad), v.x * Mathf.Sin(rad) + v.y * Mathf.Cos(rad), v.z);
        }
    }
}
