// Stand-in for Unity's Instantiate: copies a whole hierarchy with Unity's serialization rules.
// Serialized fields (public or [SerializeField], not [NonSerialized], of a type Unity serializes)
// are copied, lists and arrays as new ones; references to objects inside the copied hierarchy
// point to their copies, other references stay; everything else starts from its initialiser.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool underParent)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy;
            Engine.hold++;
            try
            {
                copy = CopyObjects(source, map);
                copy.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                {
                    if (pair.Key is Component from && !(from is Transform))
                    {
                        CopyFields(from, pair.Value, map);
                    }
                }
                if (underParent)
                {
                    copy.transform.SetParent(parent, false);
                }
                else
                {
                    copy.transform.localPosition = source.transform.position;
                    copy.transform.localRotation = source.transform.rotation;
                }
            }
            finally
            {
                Engine.hold--;
            }
            Engine.HierarchyChanged(copy, false);
            return map[original];
        }

        private static GameObject CopyObjects(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    Component clone = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.Attach(clone);
                    map[c] = clone;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyObjects(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(field))
                    {
                        field.SetValue(to, CopyValue(field.GetValue(from), map));
                    }
                }
            }
        }

        private static bool IsSerialized(FieldInfo field)
        {
            return (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                && !field.IsNotSerialized && !field.IsInitOnly && IsSerializable(field.FieldType);
        }

        private static bool IsSerializable(Type type)
        {
            if (type.IsArray)
            {
                return IsSerializable(type.GetElementType());
            }
            if (type.IsGenericType)
            {
                return type.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(type.GetGenericArguments()[0]);
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            return type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type) && type.Namespace != "System";
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null)
            {
                // A null list, array, string or serializable class stays null in this stub,
                // whereas Unity's serializer gives an empty list or array, an empty string or a
                // new instance of the class.
                return null;
            }
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out Object copy) ? copy : obj;
            }
            Type type = value.GetType();
            if (value is Array array)
            {
                Array result = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    result.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return result;
            }
            if (value is IList list && type.IsGenericType)
            {
                IList result = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                {
                    result.Add(CopyValue(item, map));
                }
                return result;
            }
            // A struct is copied whole here, with its unserialized fields too, while Unity copies
            // only the serialized fields of a serializable struct.
            if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType)
            {
                return value;
            }
            object nested = RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, nested, map);
            return nested;
        }
    }
}
