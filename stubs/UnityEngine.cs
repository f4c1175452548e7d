// Stand-in for the Unity engine (UnityEngine): only the members that the project calls, and a small
// player loop (Player) that does what the engine does for them: Awake/OnEnable/OnDisable, Update,
// Invoke, Destroy at the end of a frame, and one frame's input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;

        /// <summary>
        /// Only a GameObject original is copied, its whole hierarchy with inner references pointed
        /// at the copies; a component original fails here, whereas Unity copies the component's
        /// GameObject and returns the matching component.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            source.func_collect(copies);
            foreach (Object copy in copies.Values)
            {
                copy.func_remap(copies);
            }
            GameObject result = (GameObject)copies[source];
            result.transform.SetParent(parent, false);
            return result as T;
        }

        public static void Destroy(Object obj)
        {
            Player._pending_destroys.Add(obj);
        }

        /// <summary>
        /// Only a GameObject can be passed, and no OnDestroy is sent, whereas Unity also destroys a
        /// lone component and calls OnDestroy. Here the object's behaviours get OnDisable and it
        /// leaves its parent's children.
        /// </summary>
        public static void DestroyImmediate(Object obj)
        {
            GameObject gameObject = (GameObject)obj;
            gameObject._destroyed = true;
            gameObject.func_refresh();
            gameObject.transform._parent?._children.Remove(gameObject.transform);
        }

        internal Object func_copy()
        {
            return (Object)MemberwiseClone();
        }

        // points the copy's fields that referred inside the original at the copies
        private void func_remap(Dictionary<Object, Object> copies)
        {
            for (Type type = GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(this);
                    if (value is Object obj && copies.TryGetValue(obj, out Object copy))
                        field.SetValue(this, copy);
                    else if (value is List<Component> components)
                        field.SetValue(this, components.ConvertAll(c => (Component)copies[c]));
                    else if (value is List<Transform> children)
                        field.SetValue(this, children.ConvertAll(c => (Transform)copies[c]));
                }
            }
            if (this is MonoBehaviour behaviour)
            {
                behaviour._awoken = false;
                behaviour._on = false;
            }
        }
    }

    public class GameObject : Object
    {
        public string name;
        public Transform transform;
        private List<Component> _components = new List<Component>();
        private bool _active_self = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)AddComponent(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform));
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform))
                    AddComponent(type);
            }
        }

        public bool activeInHierarchy
        {
            get { return !_destroyed && _active_self && (transform._parent == null || transform._parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            _active_self = value;
            func_refresh();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            _components.Add(component);
            (component as MonoBehaviour)?.func_setLive(activeInHierarchy);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in _components)
            {
                if (component is T found)
                    return found;
            }
            return default;
        }

        internal void func_collect(Dictionary<Object, Object> copies)
        {
            copies[this] = func_copy();
            foreach (Component component in _components)
            {
                copies[component] = component.func_copy();
            }
            foreach (Transform child in transform._children)
            {
                child.gameObject.func_collect(copies);
            }
        }

        // calls Awake, OnEnable and OnDisable where a behaviour's activity in the hierarchy changed
        internal void func_refresh()
        {
            bool active = activeInHierarchy;
            foreach (Component component in _components.ToArray())
            {
                (component as MonoBehaviour)?.func_setLive(active);
            }
            foreach (Transform child in transform._children.ToArray())
            {
                child.gameObject.func_refresh();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// Inactive children are searched too, whereas Unity's overload without includeInactive
        /// skips components on inactive GameObjects.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            T own = GetComponent<T>();
            if (own != null)
                found.Add(own);
            foreach (Transform child in transform._children)
            {
                found.AddRange(child.GetComponentsInChildren<T>());
            }
            return found.ToArray();
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal List<Transform> _children = new List<Transform>();

        public Transform parent
        {
            get { return _parent; }
        }

        public int childCount
        {
            get { return _children.Count; }
        }

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        public int GetSiblingIndex()
        {
            return _parent == null ? 0 : _parent._children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            _parent._children.Remove(this);
            _parent._children.Insert(index, this);
        }

        /// <summary>
        /// worldPositionStays is ignored, since the stub keeps no positions.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            _parent?._children.Remove(this);
            _parent = parent;
            parent?._children.Add(this);
            gameObject.func_refresh();
        }

        // walks the children by index as they stand, so removing one while walking skips the next
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < _children.Count; ++i)
            {
                yield return _children[i];
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin;
        public Vector2 anchorMax;
        public Vector2 pivot;
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
        public Vector2 offsetMin;
        public Vector2 offsetMax;
    }

    public class MonoBehaviour : Component
    {
        internal bool _awoken;
        internal bool _on;

        public void Invoke(string methodName, float time)
        {
            Player._invokes.Add((this, methodName, Time.unscaledTime + time));
        }

        internal void func_setLive(bool live)
        {
            if (live == _on)
                return;
            _on = live;
            if (live)
            {
                Player._live.Add(this);
                if (!_awoken)
                {
                    _awoken = true;
                    func_call("Awake");
                }
                func_call("OnEnable");
            }
            else
            {
                Player._live.Remove(this);
                func_call("OnDisable");
            }
        }

        // an exception from a message is logged and the loop goes on, as in the engine
        internal void func_call(string methodName)
        {
            try
            {
                GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                Debug.Log(e.GetType().Name + ": " + e.Message);
            }
        }
    }

    public static class Player
    {
        internal static List<MonoBehaviour> _live = new List<MonoBehaviour>();
        internal static List<(MonoBehaviour behaviour, string methodName, float time)> _invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<Object> _pending_destroys = new List<Object>();

        public static void func_run(float seconds)
        {
            for (float t = 0.0f; t < seconds; t += 1.0f / 60.0f)
            {
                func_frame(1.0f / 60.0f);
            }
        }

        private static void func_frame(float deltaTime)
        {
            Time.unscaledTime += deltaTime;
            foreach (MonoBehaviour behaviour in _live.ToArray())
            {
                if (behaviour._on)
                    behaviour.func_call("Update");
            }
            foreach (var invoke in _invokes.ToArray())
            {
                if (invoke.time > Time.unscaledTime)
                    continue;
                _invokes.Remove(invoke);
                if (invoke.behaviour.gameObject.activeInHierarchy)
                    invoke.behaviour.func_call(invoke.methodName);
            }
            foreach (Object obj in _pending_destroys.ToArray())
            {
                Object.DestroyImmediate(obj);
            }
            _pending_destroys.Clear();
            Input.func_clear();
        }
    }

    public static class Input
    {
        private static HashSet<KeyCode> _keys_down = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _keys_up = new HashSet<KeyCode>();

        public static Vector2 mouseScrollDelta { get; private set; }

        public static bool GetKeyDown(KeyCode key)
        {
            return _keys_down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return _keys_up.Contains(key);
        }

        public static void func_setKey(KeyCode key, bool down)
        {
            (down ? _keys_down : _keys_up).Add(key);
        }

        public static void func_scroll(float notches)
        {
            mouseScrollDelta = new Vector2(0.0f, notches);
        }

        internal static void func_clear()
        {
            _keys_down.Clear();
            _keys_up.Clear();
            mouseScrollDelta = Vector2.zero;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Advances only by the fixed 1/60 s steps of Player frames, unlike Unity's unscaledTime,
        /// which follows real time since startup.
        /// </summary>
        public static float unscaledTime { get; internal set; }
    }

    public static class Mathf
    {
        public static int Max(int a, int b)
        {
            return Math.Max(a, b);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            // The working directory, not Unity's per-user application data folder, so the profile
            // file lands where the program is run.
            get { return Directory.GetCurrentDirectory(); }
        }
    }

    public static class Resources
    {
        // a blank placeholder for the engine's built-in art
        public static T GetBuiltinResource<T>(string path) where T : Object, new()
        {
            return new T();
        }
    }

    // public fields only, as the engine's serializer
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions _options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { func_fieldsOnly } }
        };
        private static readonly JsonSerializerOptions _options_pretty = new JsonSerializerOptions(_options) { WriteIndented = true };

        public static string ToJson(object obj, bool prettyPrint = false)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? _options_pretty : _options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, _options);
        }

        private static void func_fieldsOnly(JsonTypeInfo typeInfo)
        {
            if (typeInfo.Kind != JsonTypeInfoKind.Object)
                return;
            for (int i = typeInfo.Properties.Count - 1; i >= 0; --i)
            {
                if (typeInfo.Properties[i].AttributeProvider is PropertyInfo)
                    typeInfo.Properties.RemoveAt(i);
            }
        }
    }

    public class Sprite : Object
    {
    }

    public struct Vector2
    {
        public static readonly Vector2 zero = new Vector2(0.0f, 0.0f);
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Color
    {
        public static readonly Color white = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Backslash = 92, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }
}
