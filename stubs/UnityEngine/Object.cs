// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Transform, MonoBehaviour): a hierarchy of named objects with Unity's null rules for destroyed
// objects and its messages (Awake, OnEnable, OnDisable) as objects become active or inactive.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed object equals null and tests as false, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aDead = a is null || a.Dead;
            bool bDead = b is null || b.Dead;
            return aDead || bDead ? aDead && bDead : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && Dead;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        internal virtual bool Dead => destroyed;

        public static void Destroy(Object obj)
        {
            // Only a GameObject is destroyed here, and at once, so it equals null right after the
            // call; Unity also destroys components and waits until the frame ends.
            if (obj is GameObject go && !go.destroyed)
            {
                go.transform.Detach();
                Engine.roots.Remove(go);
                go.MarkDestroyed();
                Engine.Refresh(go);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            Engine.keep.Add(go.transform.root.gameObject);
        }

        // Clones a prefab (or scene object) with its children and components; the copy joins the
        // scene under the parent, or as a root, and gets its messages there.
        public static T Instantiate<T>(T original, Transform parent = null) where T : Object
        {
            // A component passed as the original throws here; Unity clones its GameObject and
            // returns the copy's matching component.
            GameObject copy = ((GameObject)(Object)original).Clone();
            if (parent != null)
            {
                copy.transform.SetParent(parent);
            }
            else
            {
                Engine.roots.Add(copy);
                Engine.Refresh(copy);
            }
            return (T)(Object)copy;
        }

        public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object
        {
            foreach (Component c in Engine.SceneComponents())
            {
                if (c is T found && (includeInactive || c.gameObject.activeInHierarchy))
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public string tag = "Untagged";

        public GameObject(string name) : this(name, true)
        {
        }

        private GameObject(string name, bool inScene)
        {
            this.name = name;
            AddComponent<Transform>();
            if (inScene)
            {
                Engine.roots.Add(this);
            }
        }

        public Transform transform => (Transform)components[0];

        public GameObject gameObject => this;

        public bool activeSelf => active;

        public bool activeInHierarchy => active && !destroyed && (transform.parent != null ? transform.parent.gameObject.activeInHierarchy : Engine.roots.Contains(this));

        public void SetActive(bool value)
        {
            active = value;
            Engine.Refresh(this);
        }

        // Host side: takes the object out of the scene, as a prefab asset that only Instantiate uses.
        public void MakePrefab()
        {
            Engine.roots.Remove(this);
        }

        public static GameObject Find(string path)
        {
            GameObject go = Engine.Find(path);
            return go != null && go.activeInHierarchy ? go : null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.owner = this;
            components.Add(c);
            Engine.Refresh(this);
            return c;
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            foreach (Transform child in transform.children)
            {
                child.gameObject.MarkDestroyed();
            }
        }

        internal GameObject Clone()
        {
            // The instantiated root's name gets no "(Clone)" suffix here, unlike Unity.
            GameObject copy = new GameObject(name, false) { tag = tag, active = active };
            // Rotation is not copied, so every copy starts unrotated, where Unity keeps the
            // original's rotation.
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            for (int i = 1; i < components.Count; i++)
            {
                copy.components.Add(components[i].CloneFor(copy));
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Clone().transform.SetParent(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;

        public Transform transform => owner.transform;

        public string tag => owner.tag;

        public override string name { get => owner.name; set => owner.name = value; }

        internal override bool Dead => destroyed || owner.destroyed;

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        internal virtual Component CloneFor(GameObject go)
        {
            // A shallow copy: fields that point at objects in the cloned hierarchy still point at
            // the originals, where Unity remaps them to the copies.
            Component c = (Component)MemberwiseClone();
            c.owner = go;
            return c;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 euler;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get; private set; }

        public Transform root => parent == null ? this : parent.root;

        public int childCount => children.Count;

        // Parents add their offsets; their rotation and scale don't carry to children here.
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Vector3 forward
        {
            get
            {
                float yaw = euler.y * MathF.PI / 180;
                float pitch = euler.x * MathF.PI / 180;
                return new Vector3(MathF.Sin(yaw) * MathF.Cos(pitch), -MathF.Sin(pitch), MathF.Cos(yaw) * MathF.Cos(pitch));
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // Finds a descendant by a path of names, hidden ones included.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t?.children.Find(c => c.name == part);
            }
            return t;
        }

        // Keeps the local position; the object joins the parent's scene or prefab.
        public void SetParent(Transform newParent)
        {
            Detach();
            Engine.roots.Remove(gameObject);
            parent = newParent;
            // A null parent throws here, where Unity makes the object a root; Unity's one-argument
            // SetParent also keeps the world position rather than the local one.
            newParent.children.Add(this);
            Engine.Refresh(gameObject);
        }

        internal void Detach()
        {
            parent?.children.Remove(this);
            parent = null;
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            float flat = MathF.Sqrt(d.x * d.x + d.z * d.z);
            euler = new Vector3(-MathF.Atan2(d.y, flat) * 180 / MathF.PI, MathF.Atan2(d.x, d.z) * 180 / MathF.PI, euler.z);
        }

        public void Rotate(Vector3 eulers)
        {
            euler = euler + eulers;
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool live;

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Call { target = this, method = methodName, due = Time.time + time });
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(c => c.target == this && c.method == methodName);
        }

        public void StartCoroutine(string methodName)
        {
            Engine.StartCoroutine(this, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.coroutines.RemoveAll(c => c.owner == (object)this && c.method == methodName);
        }

        internal override Component CloneFor(GameObject go)
        {
            MonoBehaviour c = (MonoBehaviour)base.CloneFor(go);
            c.awoken = c.started = c.live = false;
            return c;
        }
    }
}
