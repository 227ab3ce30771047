// A stand-in for the Unity engine, not Unity itself: the base of every engine object, with
// Instantiate and Destroy as the game's scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextInstanceId;
        readonly int instanceId = ++nextInstanceId;
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public int GetInstanceID() => instanceId;

        public override string ToString() => name;

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => instanceId;

        /// <summary>Unity's "fake null": a destroyed object converts to false and equals null.</summary>
        public static implicit operator bool(Object exists) => !ReferenceEquals(exists, null) && !exists.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            if (!a || !b) return !a && !b;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>Removes the object at the end of the frame, as Unity does.</summary>
        public static void Destroy(Object obj)
        {
            if (obj) PlayerLoop.pendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject gameObject)
            {
                if (gameObject.activeInHierarchy) gameObject.Propagate(false);
                gameObject.transform.Detach();
                MarkDestroyed(gameObject);
            }
            else if (obj is Component component)
            {
                // A Transform also reaches this branch and is removed like any other component,
                // whereas Unity refuses to destroy a Transform and logs an error.
                if (component.gameObject.activeInHierarchy) component.Deactivate();
                component.gameObject.components.Remove(component);
                PlayerLoop.components.Remove(component);
                component.destroyed = true;
            }
        }

        static void MarkDestroyed(GameObject gameObject)
        {
            gameObject.destroyed = true;
            foreach (Component component in gameObject.components)
            {
                component.destroyed = true;
                PlayerLoop.components.Remove(component);
            }
            foreach (Transform child in gameObject.transform.children) MarkDestroyed(child.gameObject);
        }

        /// <summary>Copies the object, its children and its components' serialized fields into the scene.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Clone(original, null, root => { root.position = position; root.rotation = rotation; });
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Clone(original, parent, root => { });
        }

        static T Clone<T>(T original, Transform parent, Action<Transform> place) where T : Object
        {
            // An original that is neither a GameObject nor a Component fails this cast, whereas
            // Unity's Instantiate also copies such objects.
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(source, map);
            root.name = source.name + "(Clone)";
            root.activeSelf = false;
            if (parent) root.transform.Attach(parent);
            place(root.transform);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            }
            root.SetActive(source.activeSelf);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.eulerAngles = source.transform.eulerAngles;
            foreach (Component component in source.components)
            {
                if (!(component is Transform)) map[component] = copy.Create(component.GetType());
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, map).transform.Attach(copy.transform);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // The engine's own components copy their whole state; scripts copy what Unity serializes.
                    if (type.Assembly == typeof(Object).Assembly || Inspector.IsSerialized(field))
                        field.SetValue(to, Remap(field.GetValue(from), map));
                }
            }
            if (from is Behaviour behaviour) ((Behaviour)to).isEnabled = behaviour.isEnabled;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj) return map.TryGetValue(obj, out Object copy) ? copy : obj;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Any other reference, such as an instance of a [Serializable] class, ends up shared
            // by the original and the copy, whereas Unity gives the copy its own instance of each
            // serialized class field.
            return value;
        }
    }
}
