// Stands in for the Unity engine: objects, components and the scene hierarchy, with only the
// members that the game, its example and its tests call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public override string ToString() => $"{name} ({GetType().FullName})";

        /// <summary>
        /// Only a null reference converts to false here, unlike Unity, which also gives false for
        /// an object that has been destroyed.
        /// </summary>
        public static implicit operator bool(Object o) => o is not null;

        public static T Instantiate<T>(T original, Transform parent) where T : Object => EngineHost.Clone(original, parent);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => EngineHost.ActiveComponents().OfType<T>().ToArray();
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var instance = Activator.CreateInstance<T>();
            EngineHost.Fill(instance, 0);
            return instance;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            this.transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            this.transform.gameObject = this;
            EngineHost.Register(this);
            foreach (var type in components.Where(type => type != typeof(RectTransform)))
            {
                this.AddComponent(type);
            }
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => this.activeSelf && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)this.AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (this.GetComponent(required.Required) == null)
                {
                    this.AddComponent(required.Required);
                }
            }

            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            EngineHost.Fill(component, 0);
            this.components.Add(component);
            EngineHost.Added(this);
            return component;
        }

        public T GetComponent<T>() => this.components.OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => this.components.FirstOrDefault(type.IsInstanceOfType);

        public void SetActive(bool value)
        {
            if (this.activeSelf != value)
            {
                this.activeSelf = value;
                EngineHost.ActiveChanged(this);
            }
        }
    }

    public class Component : Object
    {
        internal bool awoken, enabledSent, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => this.gameObject.transform;

        public override string name { get => this.gameObject.name; set => this.gameObject.name = value; }

        public T GetComponent<T>() => this.gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>World position; the stand-in keeps no local offsets.</summary>
        public Vector3 position;

        public int childCount => this.children.Count;

        public Transform parent { get; private set; }

        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here, unlike Unity,
        /// which throws a UnityException.
        /// </summary>
        public Transform GetChild(int index) => this.children[index];

        public void SetParent(Transform newParent)
        {
            this.parent?.children.Remove(this);
            this.parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Rect rect;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type Required;

        public RequireComponent(Type requiredComponent)
        {
            this.Required = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
        public int order;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }
}
