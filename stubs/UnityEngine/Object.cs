// Unity engine stand-in (plain stand-in): Object with Unity's null semantics, Instantiate, Destroy and the scene searches.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityStandIn;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;
        readonly int instanceId = nextId++;
        internal bool destroyed;

        public virtual string name { get; set; }


        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        public override int GetHashCode() { return instanceId; }
        public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (ReferenceEquals(a, null)) return b.destroyed;
            if (ReferenceEquals(b, null)) return a.destroyed;
            return false;
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.ScheduleDestroy(obj, Time.time + t);
        }

        public static void DestroyObject(Object obj) { Destroy(obj); }
        public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }

        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

        public static Object Instantiate(Object original) { return Instantiate(original, null, false); }
        public static Object Instantiate(Object original, Transform parent) { return Instantiate(original, parent, false); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Instantiate(original, position, rotation, null); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Clone(original, parent, go =>
            {
                go.transform.position = position;
                go.transform.rotation = rotation;
            });
        }

        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            return Clone(original, parent, null);
        }

        static Object Clone(Object original, Transform parent, Action<GameObject> place)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(original.GetType());
                Cloner.CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var sourceGo = original as GameObject ?? ((Component)original).gameObject;
            GameObject clone;
            using (Engine.DeferAwake())
            {
                clone = Cloner.CloneHierarchy(sourceGo, out var map);
                clone.name = sourceGo.name + "(Clone)";
                if (parent != null) clone.transform.SetParent(parent, false);
                place?.Invoke(clone);
                Engine.Refresh(clone);
                if (original is Component) return map[original];
            }
            return clone;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
                found.AddRange(go.components.Where(c => type.IsInstanceOfType(c) && !c.destroyed));
            }
            return found.ToArray();
        }
    }


    static class Cloner
    {
        public static GameObject CloneHierarchy(GameObject source, out Dictionary<Object, Object> map)
        {
            map = new Dictionary<Object, Object>();
            var clone = CopyObjects(source, null, map);
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            return clone;
        }

        static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            go.tag = source.tag;
            go.layer = source.layer;
            go.activeSelfValue = source.activeSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.CopyFrom(source.transform);
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                var copy = go.AddComponentUninitialised(c.GetType());
                map[c] = copy;
            }
            foreach (Transform child in source.transform)
            {
                CopyObjects(child.gameObject, go.transform, map);
            }
            foreach (var c in go.components)
            {
                if (c is Behaviour b) b.enabledValue = ((Behaviour)map.First(p => p.Value == c).Key).enabledValue;
            }
            return go;
        }

        public static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (var field in SerializedFields.Fields(source.GetType(), true))
            {
                field.SetValue(target, CopyValue(field.GetValue(source), map, 0));
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object uo)
            {
                return map.TryGetValue(uo, out var mapped) ? mapped : uo;
            }
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType && !SerializedFields.IsSerializable(type)) return value;
            if (depth > 7) return value;
            if (type.IsArray)
            {
                var array = (Array)value;
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list) copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            if (SerializedFields.IsSerializable(type))
            {
                var copy = type.IsValueType ? value : Activator.CreateInstance(type, true);
                foreach (var field in SerializedFields.Fields(type, true))
                {
                    field.SetValue(copy, CopyValue(field.GetValue(value), map, depth + 1));
                }
                return copy;
            }
            return value;
        }
    }

    static class SerializedFields
    {
        public static bool IsSerializable(Type type)
        {
            return type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type) && type.Namespace != "System";
        }

        public static IEnumerable<FieldInfo> Fields(Type type, bool walkBase)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = walkBase ? t.BaseType : null)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || typeof(Collider).IsAssignableFrom(t)) yield return f;
                }
                if (!walkBase) yield break;
            }
        }

        /// <summary>As Unity's serializer: the parameterless constructor where the class has one, else no constructor at all.</summary>
        public static object Create(Type type)
        {
            if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null) return Activator.CreateInstance(type, true);
            return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
        }

        public static void FillDefaults(object target, int depth)
        {
            if (depth > 7) return;
            foreach (var field in Fields(target.GetType(), true))
            {
                if (field.GetValue(target) != null) continue;
                var type = field.FieldType;
                object value = null;
                if (type == typeof(string)) value = "";
                else if (type.IsArray) value = Array.CreateInstance(type.GetElementType(), 0);
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(type);
                else if (IsSerializable(type) && !type.IsAbstract && !typeof(Object).IsAssignableFrom(type))
                {
                    value = Create(type);
                    FillDefaults(value, depth + 1);
                }
                if (value != null) field.SetValue(target, value);
            }
        }
    }
}
