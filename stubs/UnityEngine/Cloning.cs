// Part of a stand-in for the Unity engine that lets the game's scripts run here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // Object.Instantiate: the whole hierarchy is cloned, each component made fresh and given a
    // copy of its serialized fields; references inside the hierarchy point at the clones.
    internal static class Cloning
    {
        internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject;
            if (original is Component component)
            {
                source = component.gameObject;
            }
            if (source is null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> clones = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> made = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(source, null, clones, made);
            root.name = source.name + "(Clone)";
            root.transform.localPosition = place ? position : source.transform.position;
            root.transform.localRotation = place ? rotation : source.transform.rotation;

            foreach (KeyValuePair<Component, Component> pair in made)
            {
                CopyFields(pair.Key, pair.Value, typeof(Component), clones);
            }

            foreach (GameObject go in root.Tree())
            {
                if (go.active)
                {
                    foreach (Component c in go.components.ToArray())
                    {
                        c.Wake();
                    }
                }
            }
            return clones[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> clones, List<KeyValuePair<Component, Component>> made)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.SetActiveFlag(source.active);
            clones[source] = copy;
            clones[source.transform] = copy.transform;
            copy.transform.Link(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components)
            {
                if (!(component is Transform))
                {
                    Component clone = copy.Attach(component.GetType());
                    clones[component] = clone;
                    made.Add(new KeyValuePair<Component, Component>(component, clone));
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, copy.transform, clones, made);
            }
            return copy;
        }

        // The serialized fields declared below `stop`.
        static void CopyFields(object from, object to, Type stop, Dictionary<Object, Object> clones)
        {
            for (Type t = from.GetType(); t != stop && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (Serialized(field))
                    {
                        field.SetValue(to, Copy(field.GetValue(from), clones));
                    }
                }
            }
        }

        static bool Serialized(FieldInfo field)
        {
            return !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false)
                && (field.IsPublic || field.IsDefined(typeof(SerializeField), false))
                && Serializable(field.FieldType, true);
        }

        // Primitives, enums, strings, engine value types, engine objects, [Serializable] classes
        // and structs, and arrays or Lists of these.
        static bool Serializable(Type type, bool allowCollection)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                return allowCollection && type.GetArrayRank() == 1 && Serializable(type.GetElementType(), false);
            }
            if (type.IsGenericType)
            {
                return allowCollection && type.GetGenericTypeDefinition() == typeof(List<>) && Serializable(type.GetGenericArguments()[0], false);
            }
            if (type.IsValueType && type.Assembly == typeof(Object).Assembly)
            {
                return true;
            }
            string assembly = type.Assembly.GetName().Name;
            return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract
                && !typeof(Delegate).IsAssignableFrom(type)
                && !assembly.StartsWith("System") && assembly != "mscorlib" && assembly != "netstandard";
        }

        static object Copy(object value, Dictionary<Object, Object> clones)
        {
            // Structs are returned whole, so Object references or arrays inside a [Serializable]
            // struct still point at the originals, whereas Unity remaps them like any other field.
            // A null [Serializable] class field also stays null here, while Unity's serializer
            // gives the clone a default instance.
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Object o)
            {
                Object clone;
                return clones.TryGetValue(o, out clone) ? clone : o;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Copy(array.GetValue(i), clones), i);
                }
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Copy(item, clones));
                }
                return copy;
            }
            Type type = value.GetType();
            object fresh = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, fresh, typeof(object), clones);
            return fresh;
        }
    }
}
