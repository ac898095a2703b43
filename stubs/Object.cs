// Stand-in for Unity's UnityEngine: Object, GameObject, Component, Behaviour, MonoBehaviour and Transform.
// Not Unity's code: a plain replacement written from what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // Unity's rule: a destroyed object compares equal to null and is false.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public override bool Equals(object other) { return ReferenceEquals(this, other); }

        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Destroy takes effect at once here, unlike Unity, which destroys the object after the
        /// current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj) obj.OnDestroy();
        }

        internal virtual void OnDestroy() { destroyed = true; }

        /// <summary>
        /// The rotation is ignored and original must be a GameObject, unlike Unity, which applies
        /// the rotation and also accepts a Component, copying its GameObject.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = ((GameObject)original).Copy(null);
            copy.transform.position = position;
            return copy;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Host.objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (type.IsInstanceOfType(c)) return c;
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool isActive = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            Host.objects.Add(this);
            Attach(new Transform());
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return isActive; } }
        public bool activeInHierarchy { get { return isActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            isActive = value;
            if (was != activeInHierarchy) Host.Activate(this, !was);
        }

        public void SetActiveRecursively(bool state)
        {
            foreach (Transform child in transform.children.ToArray()) child.gameObject.SetActiveRecursively(state);
            SetActive(state);
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            Host.FillSerializedFields(component);
            Attach(component);
            if (activeInHierarchy) Host.Wake(component);
            return component;
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
                if (c is T) return (T)c;
            return null;
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour) received |= Host.Call((MonoBehaviour)c, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// The name is compared whole here, unlike Unity, which reads a name containing '/' as a
        /// path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Host.objects.Find(go => go.name == name && go.activeInHierarchy);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Host.objects.Find(go => go.tag == tag && go.activeInHierarchy);
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name);
            copy.tag = tag;
            copy.layer = layer;
            copy.isActive = isActive;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.parent = parent;
            foreach (Component c in components)
                if (!(c is Transform)) copy.Attach(c.Clone());
            foreach (Transform child in transform.children) child.gameObject.Copy(copy.transform);
            if (copy.activeInHierarchy)
                foreach (Component c in copy.components.ToArray()) Host.Wake(c);
            return copy;
        }

        internal override void OnDestroy()
        {
            foreach (Transform child in transform.children.ToArray()) child.gameObject.OnDestroy();
            foreach (Component c in components.ToArray())
                if (!(c is Transform)) c.OnDestroy();
            if (transform.parent != null) transform.parent.children.Remove(transform);
            transform.destroyed = true;
            Host.objects.Remove(this);
            base.OnDestroy();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
        public Collider collider { get { return gameObject.collider; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public Animation animation { get { return gameObject.animation; } }
        public Camera camera { get { return gameObject.camera; } }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

        public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            gameObject.SendMessage(methodName, value, options);
        }

        /// <summary>
        /// A memberwise copy shares lists and keeps references to the original's objects, unlike
        /// Unity's Instantiate, which copies serialized fields and points references inside the
        /// copied hierarchy at the copies.
        /// </summary>
        internal virtual Component Clone() { return (Component)MemberwiseClone(); }

        internal override void OnDestroy()
        {
            if (this is MonoBehaviour) ((MonoBehaviour)this).StopAllCoroutines();
            if (gameObject) gameObject.components.Remove(this);
            base.OnDestroy();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Host.Method(GetType(), methodName).Invoke(this, null));
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Host.routines)
                if (c.owner == this) c.done = true;
        }

        internal override Component Clone()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Clone();
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        private Vector3 right = Vector3.right, upAxis = Vector3.up, forwardAxis = Vector3.forward;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// Position adds only the parent's position, unlike Unity, which also applies the parent's
        /// rotation and scale to localPosition. localScale here never affects any position.
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 keep = position;
                bool was = gameObject.activeInHierarchy;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                position = keep;
                if (was != gameObject.activeInHierarchy) Host.Activate(gameObject, !was);
            }
        }

        public Vector3 forward
        {
            get { return forwardAxis; }
            set
            {
                forwardAxis = value.normalized;
                Vector3 side = Vector3.Cross(Vector3.up, forwardAxis);
                right = side.sqrMagnitude > 1e-8f ? side.normalized : Vector3.right;
                upAxis = Vector3.Cross(forwardAxis, right);
            }
        }

        // Setting up turns the identity rotation by the shortest arc from world up to the value, as Unity does.
        public Vector3 up
        {
            get { return upAxis; }
            set
            {
                upAxis = value.normalized;
                Vector3 axis = new Vector3(upAxis.z, 0, -upAxis.x);
                float sin = axis.magnitude, cos = upAxis.y;
                axis = sin > 1e-6f ? axis / sin : Vector3.right;
                if (sin <= 1e-6f) sin = 0;
                right = Rotate(Vector3.right, axis, cos, sin);
                forwardAxis = Rotate(Vector3.forward, axis, cos, sin);
            }
        }

        private static Vector3 Rotate(Vector3 v, Vector3 k, float cos, float sin)
        {
            return v * cos + Vector3.Cross(k, v) * sin + k * (Vector3.Dot(k, v) * (1 - cos));
        }

        public void Translate(Vector3 translation)
        {
            position += right * translation.x + upAxis * translation.y + forwardAxis * translation.z;
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public Transform FindChild(string name)
        {
            return children.Find(t => t.name == name);
        }

        internal override Component Clone() { throw new InvalidOperationException("A Transform is copied with its GameObject."); }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
