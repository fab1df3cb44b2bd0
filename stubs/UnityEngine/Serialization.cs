// Stand-in for the engine's serializer (UnityEngine): a new component's serialized arrays, lists,
// strings and [Serializable] classes start empty rather than null, and Instantiate copies the
// serialized fields, pointing references inside the copied hierarchy at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// These constructors drop their arguments, whereas Unity's Range, Space, Header and Tooltip
    /// attributes keep them in public fields (min and max, height, header, tooltip).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { }

    static class Serialization
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        static bool EngineType(Type t) { return t.Namespace != null && t.Namespace.StartsWith("UnityEngine"); }

        // Serialized fields: public or [SerializeField] ones of the scripts, and all the state of the
        // engine's own components, below the object model's base classes.
        static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] fields;
            if (cache.TryGetValue(type, out fields)) return fields;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || EngineType(t)))
                        list.Add(f);
            return cache[type] = list.ToArray();
        }

        static bool Serializable(Type t)
        {
            return t.IsClass && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t);
        }

        internal static void FillDefaults(object target)
        {
            if (EngineType(target.GetType())) return;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (Serializable(t) && t.GetConstructor(Type.EmptyTypes) != null) { object v = Activator.CreateInstance(t); FillDefaults(v); f.SetValue(target, v); }
            }
        }

        internal static void CopyFields(object source, object copy, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(source.GetType())) f.SetValue(copy, Remap(f.GetValue(source), map));
            Behaviour b = source as Behaviour;
            if (b != null) ((Behaviour)copy).enabledFlag = b.enabledFlag;
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            object mapped;
            if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
            Type t = value.GetType();
            if (t.IsArray)
            {
                Array source = (Array)value, copy = Array.CreateInstance(t.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++) copy.SetValue(Remap(source.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) copy.Add(Remap(item, map));
                return copy;
            }
            if (value is Events.UnityEventBase) return ((Events.UnityEventBase)value).CopyFor(map);
            if (Serializable(t))
            {
                object copy = Activator.CreateInstance(t, true);
                // Every instance field of a nested [Serializable] value is copied here, private
                // ones without [SerializeField] too, whereas Unity's Instantiate copies only that
                // value's serialized fields.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(copy, Remap(f.GetValue(value), map));
                return copy;
            }
            return value;
        }
    }
}
