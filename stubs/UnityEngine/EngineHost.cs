// Stands in for the Unity engine: the player loop that the host program drives. It loads scenes,
// sends Awake, OnEnable, Start, Update and LateUpdate, clones objects and fills fields as Unity's
// serializer does, and holds the input that the host gives for one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        private static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static List<GameObject> objects = new List<GameObject>();
        private static bool building;
        private static int? pendingScene;
        private static double levelTime;

        // Input for the next frame; the buttons, the key and the UI pointer last one frame.
        public static Vector3 MousePosition;
        public static bool MouseButtonDown;
        public static bool MouseButtonUp;
        public static KeyCode? KeyUp;
        public static bool PointerOverUI;

        public static bool QuitRequested;

        /// <summary>Registers a scene under the next build index, or replaces one of that name.</summary>
        public static void AddScene(string name, Action build)
        {
            var index = scenes.FindIndex(scene => scene.name == name);
            if (index >= 0)
            {
                scenes[index] = (name, build);
            }
            else
            {
                scenes.Add((name, build));
            }
        }

        /// <summary>The running scene's objects without a parent, in creation order.</summary>
        public static IEnumerable<GameObject> Roots => objects.Where(o => o.transform.parent == null);

        /// <summary>Runs one frame of the given real time, then any scene load it asked for; true if one loaded.</summary>
        public static bool Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            levelTime += Time.deltaTime;
            Time.timeSinceLevelLoad = (float)levelTime;

            var behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (var behaviour in behaviours.Where(b => !b.started && Runs(b)))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (var message in new[] { "Update", "LateUpdate" })
            {
                foreach (var behaviour in behaviours.Where(b => b.started && Runs(b)))
                {
                    Send(behaviour, message);
                }
            }

            MouseButtonDown = MouseButtonUp = PointerOverUI = false;
            KeyUp = null;
            if (pendingScene is int index)
            {
                pendingScene = null;
                Load(index);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Takes any index; an index with no scene throws when Load runs, while Unity logs an error
        /// and loads nothing.
        /// </summary>
        internal static void LoadLater(int index) => pendingScene = index;

        internal static void LoadLater(string name)
        {
            var index = scenes.FindIndex(scene => scene.name == name);
            if (index < 0)
            {
                Debug.Log($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pendingScene = index;
        }

        private static void Load(int index)
        {
            objects = new List<GameObject>();
            levelTime = 0;
            Time.timeSinceLevelLoad = 0;
            building = true;
            try
            {
                scenes[index].build();
            }
            finally
            {
                building = false;
            }
            for (int i = 0; i < objects.Count; i++)
            {
                if (objects[i].activeInHierarchy)
                {
                    Wake(objects[i]);
                }
            }
        }

        private static bool Runs(MonoBehaviour behaviour) => behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        internal static IEnumerable<Component> ActiveComponents() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components);

        internal static void Register(GameObject gameObject) => objects.Add(gameObject);

        internal static void Added(GameObject gameObject)
        {
            if (!building && gameObject.activeInHierarchy)
            {
                Wake(gameObject);
            }
        }

        internal static void ActiveChanged(GameObject gameObject)
        {
            if (building)
            {
                return;
            }
            foreach (var o in Subtree(gameObject))
            {
                if (o.activeInHierarchy)
                {
                    Wake(o);
                }
                else
                {
                    // Deactivation only clears the flag and sends no OnDisable, unlike Unity,
                    // which calls OnDisable on the scripts of an object that becomes inactive.
                    o.components.ForEach(component => component.enabledSent = false);
                }
            }
        }

        private static IEnumerable<GameObject> Subtree(GameObject root) =>
            new[] { root }.Concat(root.transform.children.ToList().SelectMany(child => Subtree(child.gameObject)));

        /// <summary>Awake the first time an object is active, then OnEnable each time it becomes so.</summary>
        private static void Wake(GameObject gameObject)
        {
            foreach (var component in gameObject.components.ToList())
            {
                if (!component.awoken)
                {
                    component.awoken = true;
                    Send(component, "Awake");
                }
                if (component is Behaviour behaviour && behaviour.enabled && !component.enabledSent && gameObject.activeInHierarchy)
                {
                    component.enabledSent = true;
                    Send(component, "OnEnable");
                }
            }
        }

        private static void Send(Component component, string message)
        {
            var key = (component.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var type = component.GetType(); type != null && method == null; type = type.BaseType)
                {
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[key] = method;
            }
            // An exception here is logged with Debug.Log, at plain log level, where Unity reports
            // a script's exception as an error.
            try
            {
                method?.Invoke(component, null);
            }
            catch (TargetInvocationException e)
            {
                // As in Unity, a script's exception is logged and the frame goes on.
                Debug.Log(e.InnerException);
            }
        }

        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var root = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copy = CopyTree(root, map);
            copy.name = root.name + "(Clone)";
            foreach (var pair in map.Where(pair => pair.Key is Component).ToList())
            {
                foreach (var field in SerializedFields(pair.Key.GetType()))
                {
                    field.SetValue(pair.Value, CopyValue(field.GetValue(pair.Key), map));
                }
            }
            copy.transform.SetParent(parent);
            ActiveChanged(copy);
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.activeSelf = original.activeSelf;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var component in original.components)
            {
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (var child in original.transform.children)
            {
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform);
            }
            return copy;
        }

        /// <summary>Copies a field's value as the serializer does: references into the cloned tree point at the clone.</summary>
        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object reference:
                    return map.TryGetValue(reference, out var cloned) ? cloned : reference;
                case string _:
                case Enum _:
                    return value;
                case Array array:
                    var arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        arrayCopy.SetValue(CopyValue(array.GetValue(i), map), i);
                    }
                    return arrayCopy;
                case IList list:
                    var listCopy = (IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list)
                    {
                        listCopy.Add(CopyValue(item, map));
                    }
                    return listCopy;
            }
            var type = value.GetType();
            if (type.IsPrimitive || !(type.IsValueType || IsSerializableClass(type)))
            {
                return value;
            }
            var copy = Activator.CreateInstance(type);
            foreach (var field in SerializedFields(type))
            {
                field.SetValue(copy, CopyValue(field.GetValue(value), map));
            }
            return copy;
        }

        /// <summary>Gives null lists, arrays and [Serializable] class fields an empty value, as the serializer does.</summary>
        internal static void Fill(object target, int depth)
        {
            foreach (var field in SerializedFields(target.GetType()).Where(field => field.GetValue(target) == null))
            {
                var type = field.FieldType;
                if (type.IsArray)
                {
                    field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    field.SetValue(target, Activator.CreateInstance(type));
                }
                else if (IsSerializableClass(type) && depth < 7)
                {
                    var value = Activator.CreateInstance(type);
                    Fill(value, depth + 1);
                    field.SetValue(target, value);
                }
            }
        }

        private static bool IsSerializableClass(Type type) =>
            type.IsClass && !type.IsAbstract && type != typeof(string) && !typeof(Object).IsAssignableFrom(type)
            && !typeof(Delegate).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false);

        /// <summary>
        /// Only public fields count: private fields marked [SerializeField], which Unity's
        /// serializer keeps, are neither copied by Clone nor filled here.
        /// </summary>
        private static IEnumerable<FieldInfo> SerializedFields(Type type) =>
            type.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(field => !field.IsDefined(typeof(NonSerializedAttribute)) && !field.IsInitOnly);
    }
}
