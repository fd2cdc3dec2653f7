// Stand-in for the Unity engine (not the engine): scene objects, components and the MonoBehaviour
// calls the game's scripts make, run by the loop in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object obj) => ((obj as Component)?.gameObject ?? (GameObject)obj).keep = true;
        /// <summary>
        /// Only a GameObject can be copied here, so passing a component throws an
        /// InvalidCastException, unlike Unity, which copies the component's object and returns the
        /// copied component.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Instantiate((GameObject)original, position, rotation);
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool active = true, asset, keep;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            tr = (Transform)Attach(new RectTransform());
            Engine.roots.Add(this);
        }

        internal GameObject(string name, Transform t)
        {
            this.name = name;
            tr = t;
        }

        public Transform transform => tr;
        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && active && (tr.parentT == null ? !asset : tr.parentT.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value && !active) GetComponent<Animation>()?.Play();
            active = value;
            if (value) Engine.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (components.All(c => !req.type.IsInstanceOfType(c))) AddComponent(req.type);
            var component = (Component)Activator.CreateInstance(type, true);
            // What the engine's serializer gives a component loaded from a scene.
            foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (f.FieldType == typeof(string) && f.GetValue(component) == null) f.SetValue(component, string.Empty);
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) && f.GetValue(component) == null)
                    f.SetValue(component, Activator.CreateInstance(f.FieldType));
            }
            Attach(component);
            if (component is MonoBehaviour mb && activeInHierarchy) Engine.Awake(mb);
            return component;
        }

        internal Component Attach(Component component)
        {
            component.go = this;
            components.Add(component);
            if (component is MonoBehaviour mb) Engine.behaviours.Add(mb);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>()
        {
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in tr.children)
                if (child.gameObject.activeInHierarchy && child.gameObject.GetComponentInChildren<T>() is T found) return found;
            return default;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.tr;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);

        public Coroutine StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)Engine.FindMethod(GetType(), methodName).Invoke(this, null));

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent => parentT;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only a direct child's exact name is matched, unlike Unity, which also takes a path such
        /// as "a/b" down the hierarchy.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);

        public void SetParent(Transform p) => SetParent(p, true);

        /// <summary>
        /// worldPositionStays is ignored and position is left as it is, unlike Unity, which with
        /// false keeps the local position so that the world position moves with the new parent.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (parentT != null) parentT.children.Remove(this);
            else Engine.roots.Remove(go);
            parentT = p;
            if (p != null) p.children.Add(this);
            else Engine.roots.Add(go);
            Engine.AwakeTree(go);
        }

        public void Rotate(float x, float y, float z) => rotation = rotation * Quaternion.Euler(x, y, z);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);

        // Bottom left, top left, top right, bottom right, around a centred pivot.
        public void GetWorldCorners(Vector3[] corners)
        {
            // Rotation, parents and scales above this transform are ignored, unlike Unity, whose
            // corners follow the full world transform.
            float w = sizeDelta.x * localScale.x / 2, h = sizeDelta.y * localScale.y / 2;
            corners[0] = new Vector3(position.x - w, position.y - h, position.z);
            corners[1] = new Vector3(position.x - w, position.y + h, position.z);
            corners[2] = new Vector3(position.x + w, position.y + h, position.z);
            corners[3] = new Vector3(position.x + w, position.y - h, position.z);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
