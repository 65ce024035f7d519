// Part of a stand-in for the Unity engine that lets the game's scripts run here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    // Calls the scripts' methods by name, whatever their access, as the engine does. An exception
    // in one is logged and the engine carries on.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> found = new Dictionary<(Type, string), MethodInfo[]>();

        // An engine message taking no parameter (Awake, Start, Update, OnDestroy, ...).
        internal static void Call(Component component, string name)
        {
            MonoBehaviour script = component as MonoBehaviour;
            if (script is null)
            {
                return;
            }
            foreach (MethodInfo method in Methods(script.GetType(), name))
            {
                if (method.GetParameters().Length == 0)
                {
                    Invoke(script, method, new object[0]);
                    return;
                }
            }
        }

        // To every script on an active scene object; true if one had the method.
        internal static bool Send(GameObject go, string name, object value)
        {
            if (!go.InScene || !go.active)
            {
                return false;
            }
            bool received = false;
            foreach (Component component in go.components.ToArray())
            {
                if (component is MonoBehaviour script && !script.destroyed && Send(script, name, value))
                {
                    received = true;
                }
            }
            return received;
        }

        // The method with one parameter taking the value, or else the one with none.
        internal static bool Send(MonoBehaviour script, string name, object value)
        {
            MethodInfo[] methods = Methods(script.GetType(), name);
            foreach (MethodInfo method in methods)
            {
                ParameterInfo[] parameters = method.GetParameters();
                if (parameters.Length == 1 && Accepts(parameters[0].ParameterType, value))
                {
                    Invoke(script, method, new object[] { value });
                    return true;
                }
            }
            foreach (MethodInfo method in methods)
            {
                if (method.GetParameters().Length == 0)
                {
                    Invoke(script, method, new object[0]);
                    return true;
                }
            }
            return false;
        }

        static bool Accepts(Type type, object value)
        {
            if (value == null)
            {
                return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
            }
            return type.IsInstanceOfType(value);
        }

        // The most derived first.
        static MethodInfo[] Methods(Type type, string name)
        {
            MethodInfo[] methods;
            if (found.TryGetValue((type, name), out methods))
            {
                return methods;
            }
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (method.Name == name && !method.IsAbstract && !method.IsGenericMethodDefinition && method.GetParameters().Length <= 1)
                    {
                        list.Add(method);
                    }
                }
            }
            methods = list.ToArray();
            found[(type, name)] = methods;
            return methods;
        }

        // A method returning IEnumerator runs as a coroutine.
        static void Invoke(MonoBehaviour script, MethodInfo method, object[] arguments)
        {
            object result;
            try
            {
                result = method.Invoke(script, arguments);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return;
            }
            // Any message returning IEnumerator becomes a coroutine here, Update and FixedUpdate
            // included; Unity refuses those as coroutines.
            if (result is IEnumerator routine)
            {
                script.StartCoroutine(routine);
            }
        }
    }
}
