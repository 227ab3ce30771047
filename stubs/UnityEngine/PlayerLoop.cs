// A stand-in for the Unity engine, not Unity itself: the host's side of it. PlayerLoop runs frames
// and empties the world between tests; Inspector sets serialized fields as Unity's Inspector does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();

        /// <summary>One frame: time, Start, Update, coroutines, the 2D physics step, pending destroys.</summary>
        public static void Step(float deltaTime)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.realtimeSinceStartup += deltaTime;
            MonoBehaviour[] behaviours = components.OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && !behaviour.destroyed && behaviour.isActiveAndEnabled)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started && !behaviour.destroyed && behaviour.isActiveAndEnabled) behaviour.Send("Update");
            }
            foreach (Coroutine coroutine in coroutines.ToArray()) coroutine.Resume();
            coroutines.RemoveAll(coroutine => coroutine.done);
            Physics2D.Simulate(deltaTime);
            while (pendingDestroy.Count > 0)
            {
                Object obj = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                Object.DestroyNow(obj);
            }
            Input.EndFrame();
        }

        /// <summary>Empties the world (running OnDisable as an unloaded scene does) and clears Time, Input, PlayerPrefs and physics settings.</summary>
        public static void Reset()
        {
            foreach (Transform root in components.OfType<Transform>().Where(t => t.parent == null).ToArray()) Object.DestroyNow(root.gameObject);
            components.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            Time.frameCount = 0;
            Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0f;
            Input.Clear();
            PlayerPrefs.DeleteAll();
            Physics2D.Clear();
            LayerMask.Clear();
            SceneManager.LoadScene("");
        }

        /// <summary>An object kept out of the scene as an asset: no lifecycle calls, unseen by physics, copied by Instantiate.</summary>
        public static GameObject CreatePrefab(string name) => new GameObject(name) { isAsset = true };
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Inspector
    {
        /// <summary>Sets a serialized field by name, as the Inspector does, filling what Unity never leaves null inside the value.</summary>
        public static T Set<T>(this T target, string field, object value) where T : Object
        {
            FieldInfo info = Field(target.GetType(), field) ?? throw new MissingFieldException(target.GetType().Name, field);
            if (value != null && !info.FieldType.IsInstanceOfType(value))
                value = info.FieldType == typeof(LayerMask) ? (LayerMask)Convert.ToInt32(value) : Convert.ChangeType(value, info.FieldType);
            Fill(value, 1);
            info.SetValue(target, value);
            return target;
        }

        static FieldInfo Field(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (info != null) return info;
            }
            return null;
        }

        internal static bool IsSerialized(FieldInfo field) =>
            !field.IsStatic && !field.IsInitOnly && (field.Attributes & FieldAttributes.NotSerialized) == 0 && (field.IsPublic || field.IsDefined(typeof(SerializeField)));

        static bool IsSerializableClass(Type type) =>
            type.IsClass && (type.Attributes & TypeAttributes.Serializable) != 0 && !type.IsAbstract && !typeof(Object).IsAssignableFrom(type)
            && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null;

        /// <summary>
        /// Fills the serialized fields that Unity's serializer never leaves null: UnityEvents and other
        /// [Serializable] classes get a new instance, arrays and lists become empty, strings "".
        /// </summary>
        internal static void Fill(object value, int depth)
        {
            if (value == null || depth > 10 || (depth > 0 && value is Object)) return;
            if (value is IList items)
            {
                foreach (object item in items) Fill(item, depth + 1);
                return;
            }
            if (depth > 0 && !IsSerializableClass(value.GetType())) return;
            for (Type type = value.GetType(); type != null && type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!IsSerialized(field)) continue;
                    Type fieldType = field.FieldType;
                    object current = field.GetValue(value);
                    if (current == null)
                    {
                        if (fieldType == typeof(string)) current = "";
                        else if (fieldType.IsArray) current = Array.CreateInstance(fieldType.GetElementType(), 0);
                        else if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>)) current = Activator.CreateInstance(fieldType);
                        else if (IsSerializableClass(fieldType)) current = Activator.CreateInstance(fieldType);
                        field.SetValue(value, current);
                    }
                    Fill(current, depth + 1);
                }
            }
        }
    }
}
