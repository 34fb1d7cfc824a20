// Stand-in for the Unity engine (namespace UnityEngine): only what the game's scripts and the example call.
// There is no engine loop: the host calls SendMessage for each frame and each animation event.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject
    {
        private List<Component> _components = new List<Component>();
        private bool _active = true;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            _components.Add(component);
            Call(component, "Awake");
            if (_active)
            {
                Call(component, "OnEnable");
            }
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in _components)
            {
                if (component is T)
                {
                    return (T)component;
                }
            }
            return null;
        }

        public void SetActive(bool value)
        {
            if (_active == value)
            {
                return;
            }
            _active = value;
            foreach (Component component in _components)
            {
                Call(component, value ? "OnEnable" : "OnDisable");
            }
        }

        /// <summary>
        /// A message that no component implements is silently skipped; Unity's SendMessage logs an
        /// error by default when no receiver is found.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (Component component in _components)
            {
                Call(component, methodName);
            }
        }

        // Unity finds its messages by name, private or public.
        private static void Call(Component component, string methodName)
        {
            MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method != null)
            {
                method.Invoke(component, null);
            }
        }
    }

    public class Component
    {
        public GameObject gameObject;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Animator : Component
    {
        private Dictionary<string, int> _integers = new Dictionary<string, int>();

        public void SetInteger(string name, int value)
        {
            _integers[name] = value;
        }

        public int GetInteger(string name)
        {
            int value;
            _integers.TryGetValue(name, out value);
            return value;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>
        /// A settable field here; in Unity this is a read-only property, so assigning it works only
        /// in this stub.
        /// </summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class HideInInspector : Attribute
    {
    }

    public static class Canvas
    {
        // No renderer, so there is nothing to update.
        public static void ForceUpdateCanvases()
        {
        }
    }
}
