// Stand-in for the Unity engine: Object, GameObject, Component and Transform, a real object tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int sNextInstanceID;

        int mInstanceID;
        string mName;
        internal bool mDestroyed;

        public Object()
        {
            mInstanceID = ++sNextInstanceID;
        }

        public virtual string name
        {
            get { return mName; }
            set { mName = value; }
        }

        public int GetInstanceID()
        {
            return mInstanceID;
        }

        // Removed at the end of the frame, after OnDisable and OnDestroy.
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj) && !PlayerLoop.sPendingDestroy.Exists(delegate(Object o) { return ReferenceEquals(o, obj); }))
            {
                PlayerLoop.sPendingDestroy.Add(obj);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj))
            {
                obj.DestroyNow();
            }
        }

        internal virtual void DestroyNow()
        {
            mDestroyed = true;
        }

        // Scenes are never unloaded here, so every object already survives.
        public static void DontDestroyOnLoad(Object target)
        {
        }

        // A GameObject (or a component's GameObject) is copied with its whole tree; references
        // that point inside the copied tree are pointed at the copies.
        public static Object Instantiate(Object original)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Component comp = original as Component;
            GameObject go = comp != null ? comp.gameObject : original as GameObject;
            if (go == null)
            {
                Object copy = (Object)original.MemberwiseClone();
                copy.mInstanceID = ++sNextInstanceID;
                copy.mName = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = GameObject.CloneTree(go, null, map);
            clone.name = go.name + "(Clone)";
            clone.transform.localPosition = go.transform.position;
            clone.transform.localRotation = go.transform.rotation;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields((Component)pair.Key, (Component)pair.Value, map);
                }
            }
            if (clone.activeInHierarchy)
            {
                clone.Activate(true);
            }
            return comp != null ? map[comp] : clone;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        // Copies the fields declared below the engine's base classes. Delegates and collections
        // other than arrays and List<> keep the fresh values the clone's constructor gave them.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            Behaviour fromBehaviour = from as Behaviour;
            if (fromBehaviour != null)
            {
                ((Behaviour)to).mEnabled = fromBehaviour.mEnabled;
            }
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                // Every instance field declared in each class is copied, private and
                // [NonSerialized] ones included, with no [SerializeField] check. Unity's
                // Instantiate copies only serialized fields, so there a private or [NonSerialized]
                // field of the clone keeps the value its constructor or initializer gave it.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(from);
                    if (v == null || v is Delegate)
                    {
                        if (v == null) f.SetValue(to, null);
                        continue;
                    }
                    Type vt = v.GetType();
                    if (v is Object)
                    {
                        v = Remap((Object)v, map);
                    }
                    else if (v is Array)
                    {
                        Array src = (Array)v;
                        Array dst = Array.CreateInstance(vt.GetElementType(), src.Length);
                        for (int i = 0; i < src.Length; i++)
                        {
                            object e = src.GetValue(i);
                            dst.SetValue(CopyValue(e, map), i);
                        }
                        v = dst;
                    }
                    else if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        IList dst = (IList)Activator.CreateInstance(vt);
                        foreach (object e in (IList)v)
                        {
                            dst.Add(CopyValue(e, map));
                        }
                        v = dst;
                    }
                    else if (v is IEnumerable && !(v is string))
                    {
                        continue;
                    }
                    else
                    {
                        v = CopyValue(v, map);
                    }
                    f.SetValue(to, v);
                }
            }
        }

        // An engine object remapped; a [Serializable] class of the project copied as Unity copies it,
        // a new one with its fields copied the same way; other values as they are.
        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object)
            {
                return Remap((Object)v, map);
            }
            Type vt = v != null ? v.GetType() : null;
            if (vt == null || !vt.IsClass || vt.Assembly == typeof(object).Assembly || !vt.IsDefined(typeof(SerializableAttribute), false) || vt.GetConstructor(Type.EmptyTypes) == null)
            {
                return v;
            }
            object copy = Activator.CreateInstance(vt);
            foreach (FieldInfo f in vt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                f.SetValue(copy, CopyValue(f.GetValue(v), map));
            }
            return copy;
        }

        static Object Remap(Object o, Dictionary<Object, Object> map)
        {
            Object mapped;
            return map.TryGetValue(o, out mapped) ? mapped : o;
        }

        internal static bool IsNull(Object o)
        {
            return (object)o == null || o.mDestroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object o)
        {
            return this == (o as Object) && (o == null || o is Object);
        }

        public override int GetHashCode()
        {
            return mInstanceID;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }
    }

    public sealed class GameObject : Object
    {
        [ThreadStatic]
        internal static GameObject sAddingTo;

        internal List<Component> mComponents = new List<Component>();
        internal bool mActiveSelf = true;
        internal bool mTemplate;
        Transform mTransform;

        public int layer;
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project's tag list.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object", false)
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        // A template (a loaded prefab) is outside the scene: never active, gets no messages.
        internal GameObject(string name, bool template)
        {
            base.name = name;
            mTemplate = template;
            mTransform = new Transform();
            mTransform.mGameObject = this;
            mComponents.Add(mTransform);
            PlayerLoop.sObjects.Add(this);
        }

        public Transform transform
        {
            get { return mTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return mActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get { return !mDestroyed && ActiveChain && !mTransform.root.gameObject.mTemplate; }
        }

        // Active here and in every parent, whether in the scene or in a template.
        internal bool ActiveChain
        {
            get
            {
                for (Transform t = mTransform; t != null; t = t.mParent)
                {
                    if (!t.mGameObject.mActiveSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public Animation animation
        {
            get { return GetComponent<Animation>(); }
        }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value)
            {
                return;
            }
            bool before = activeInHierarchy;
            mActiveSelf = value;
            if (activeInHierarchy != before)
            {
                Activate(!before);
            }
        }

        // Awake (first time) and OnEnable, or OnDisable, down the part of the tree that follows.
        internal void Activate(bool on)
        {
            foreach (Component c in mComponents.ToArray())
            {
                if (activeInHierarchy != on)
                {
                    return;
                }
                Behaviour b = c as Behaviour;
                if (b != null && !b.mDestroyed)
                {
                    b.OnHierarchyActive(on);
                }
            }
            foreach (Transform child in mTransform.mChildren.ToArray())
            {
                if (child.mGameObject.mActiveSelf && ReferenceEquals(child.mParent, mTransform))
                {
                    child.mGameObject.Activate(on);
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            // Attributes on the type are not read here, so no [RequireComponent] dependencies are
            // added and [DisallowMultipleComponent] is not checked, unlike Unity, which adds the
            // required components and refuses a second disallowed one.
            Component c = CreateComponent(type, this);
            PlayerLoop.Register(c);
            Behaviour b = c as Behaviour;
            if (b != null && activeInHierarchy)
            {
                b.OnHierarchyActive(true);
            }
            return c;
        }

        internal static Component CreateComponent(Type type, GameObject go)
        {
            GameObject prev = sAddingTo;
            sAddingTo = go;
            try
            {
                Component c = (Component)Activator.CreateInstance(type, true);
                c.mGameObject = go;
                go.mComponents.Add(c);
                return c;
            }
            finally
            {
                sAddingTo = prev;
            }
        }

        public T GetOrAddComponent<T>() where T : Component
        {
            T c = GetComponent<T>();
            return c != null ? c : AddComponent<T>();
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in mComponents)
            {
                if (type.IsInstanceOfType(c) && !c.mDestroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in mComponents)
            {
                if (c is T && !c.mDestroyed)
                {
                    list.Add((T)(object)c);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !ActiveChain)
            {
                return;
            }
            list.AddRange(GetComponents<T>());
            foreach (Transform child in mTransform.mChildren)
            {
                child.mGameObject.CollectInChildren(list, includeInactive);
            }
        }

        // Calls the method of that name on every component that has one.
        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in mComponents.ToArray())
            {
                if (!c.mDestroyed)
                {
                    PlayerLoop.Call(c, methodName, value);
                }
            }
        }

        // An active object by name, or by path from a root ("Root/Child").
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split(new char[] { '/' }, 2);
            foreach (GameObject go in PlayerLoop.sObjects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (parts.Length == 1 && go.name == name)
                {
                    return go;
                }
                if (parts.Length == 2 && go.mTransform.mParent == null && go.name == parts[0])
                {
                    Transform t = go.mTransform.Find(parts[1]);
                    if (t != null && t.mGameObject.activeInHierarchy)
                    {
                        return t.mGameObject;
                    }
                }
            }
            return null;
        }

        internal override void DestroyNow()
        {
            if (mDestroyed)
            {
                return;
            }
            Transform parent = mTransform.mParent;
            Kill();
            if (parent != null)
            {
                parent.mChildren.Remove(mTransform);
                mTransform.mParent = null;
            }
        }

        // OnDisable and OnDestroy for the whole tree, then everything is marked destroyed.
        void Kill()
        {
            foreach (Component c in mComponents.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null && !b.mDestroyed)
                {
                    b.Kill();
                }
            }
            foreach (Transform child in mTransform.mChildren.ToArray())
            {
                child.mGameObject.Kill();
            }
            foreach (Component c in mComponents)
            {
                c.mDestroyed = true;
            }
            mDestroyed = true;
        }

        internal void RemoveComponent(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null)
            {
                b.Kill();
            }
            mComponents.Remove(c);
            c.mDestroyed = true;
        }

        // New objects and new components for a tree; the components' fields are copied later.
        internal static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name);
            go.layer = src.layer;
            go.tag = src.tag;
            go.mActiveSelf = src.mActiveSelf;
            map[src] = go;
            map[src.mTransform] = go.mTransform;
            go.mTransform.CopyLocal(src.mTransform);
            if (parent != null)
            {
                go.mTransform.mParent = parent;
                parent.mChildren.Add(go.mTransform);
            }
            foreach (Component c in src.mComponents)
            {
                if (!(c is Transform) && !c.mDestroyed)
                {
                    Component nc = CreateComponent(c.GetType(), go);
                    PlayerLoop.Register(nc);
                    map[c] = nc;
                }
            }
            foreach (Transform child in src.mTransform.mChildren)
            {
                CloneTree(child.mGameObject, go.mTransform, map);
            }
            return go;
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;

        public Component()
        {
            mGameObject = GameObject.sAddingTo;
        }

        public GameObject gameObject
        {
            get { return mGameObject; }
        }

        public Transform transform
        {
            get { return mGameObject != null ? mGameObject.transform : null; }
        }

        public override string name
        {
            get { return mGameObject != null ? mGameObject.name : base.name; }
            set { if (mGameObject != null) mGameObject.name = value; else base.name = value; }
        }

        public string tag
        {
            get { return mGameObject.tag; }
            set { mGameObject.tag = value; }
        }

        public bool active
        {
            get { return mGameObject.activeInHierarchy; }
            set { mGameObject.SetActive(value); }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        public T GetComponent<T>()
        {
            return mGameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return mGameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return mGameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return mGameObject.GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return mGameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return mGameObject.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return mGameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName)
        {
            mGameObject.SendMessage(methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            mGameObject.SendMessage(methodName, value);
        }

        internal override void DestroyNow()
        {
            if (this is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed: " + name);
                return;
            }
            if (mGameObject != null)
            {
                mGameObject.RemoveComponent(this);
            }
            mDestroyed = true;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform mParent;
        internal List<Transform> mChildren = new List<Transform>();
        Vector3 mLocalPosition = Vector3.zero;
        Quaternion mLocalRotation = Quaternion.identity;
        Vector3 mLocalScale = Vector3.one;

        internal void CopyLocal(Transform t)
        {
            mLocalPosition = t.mLocalPosition;
            mLocalRotation = t.mLocalRotation;
            mLocalScale = t.mLocalScale;
        }

        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, mParent))
            {
                return;
            }
            for (Transform t = p; t != null; t = t.mParent)
            {
                if (ReferenceEquals(t, this))
                {
                    return;
                }
            }
            GameObject go = mGameObject;
            bool before = go.activeInHierarchy;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            if (mParent != null)
            {
                mParent.mChildren.Remove(this);
            }
            mParent = p;
            if (p != null)
            {
                p.mChildren.Add(this);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                mLocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (go.activeInHierarchy != before)
            {
                go.Activate(!before);
            }
        }

        static float Div(float a, float b)
        {
            return b != 0f ? a / b : a;
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.mParent != null)
                {
                    t = t.mParent;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return mChildren.Count; }
        }

        public Transform GetChild(int index)
        {
            // An index out of range throws the List's ArgumentOutOfRangeException in this stub,
            // where Unity throws a UnityException.
            return mChildren[index];
        }

        // A child by name, or a path of names separated by '/'.
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform found = null;
                foreach (Transform c in t.mChildren)
                {
                    if (c.name == part)
                    {
                        found = c;
                        break;
                    }
                }
                if (found == null)
                {
                    return null;
                }
                t = found;
            }
            return t;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public IEnumerator GetEnumerator()
        {
            return mChildren.ToArray().GetEnumerator();
        }

        public Vector3 localPosition
        {
            get { return mLocalPosition; }
            set { mLocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return mLocalRotation; }
            set { mLocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return mLocalScale; }
            set { mLocalScale = value; }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 m = Matrix4x4.TRS(mLocalPosition, mLocalRotation, mLocalScale);
                return mParent != null ? mParent.localToWorldMatrix * m : m;
            }
        }

        public Matrix4x4 worldToLocalMatrix
        {
            get { return localToWorldMatrix.inverse; }
        }

        public Vector3 position
        {
            get { return mParent != null ? mParent.localToWorldMatrix.MultiplyPoint3x4(mLocalPosition) : mLocalPosition; }
            set { mLocalPosition = mParent != null ? mParent.worldToLocalMatrix.MultiplyPoint3x4(value) : value; }
        }

        public Quaternion rotation
        {
            get { return mParent != null ? mParent.rotation * mLocalRotation : mLocalRotation; }
            set { mLocalRotation = mParent != null ? Quaternion.Inverse(mParent.rotation) * value : value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        // The product of the scales up the chain (exact while rotations keep the axes apart).
        public Vector3 lossyScale
        {
            get { return mParent != null ? Vector3.Scale(mParent.lossyScale, mLocalScale) : mLocalScale; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            return localToWorldMatrix.MultiplyPoint3x4(p);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            return worldToLocalMatrix.MultiplyPoint3x4(p);
        }
    }
}
