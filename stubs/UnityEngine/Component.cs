// A stand-in for the Unity engine, not Unity itself: components, behaviours with their messages,
// and coroutines stepped by PlayerLoop.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        /// <summary>Its object became active in the scene (or it was added to an active object).</summary>
        internal virtual void Activate() { }

        /// <summary>Its object left the active scene, by deactivation or destruction.</summary>
        internal virtual void Deactivate() { }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                EnabledChanged();
            }
        }

        public bool isActiveAndEnabled => isEnabled && gameObject.activeInHierarchy;

        internal virtual void EnabledChanged() { }
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly ConcurrentDictionary<(Type, string), MethodInfo> messages = new ConcurrentDictionary<(Type, string), MethodInfo>();
        bool awoken, onEnableCalled;
        internal bool started;

        public static void print(object message) => Debug.Log(message);

        /// <summary>
        /// Calls a message as Unity does: found by name on the behaviour's own type first, private
        /// ones too, so a base's method runs only where no derived type declares its own.
        /// </summary>
        internal void Send(string message, params object[] args)
        {
            MethodInfo method = messages.GetOrAdd((GetType(), message), key =>
            {
                for (Type type = key.Item1; type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    foreach (MethodInfo candidate in type.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (candidate.Name == key.Item2) return candidate;
                    }
                }
                return null;
            });
            // A thrown exception escapes to the caller here, because of DoNotWrapExceptions,
            // whereas Unity logs an exception from a message and keeps running the other scripts.
            if (method != null && method.GetParameters().Length == args.Length)
                method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal override void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (isEnabled && !onEnableCalled && gameObject.activeInHierarchy)
            {
                onEnableCalled = true;
                Send("OnEnable");
            }
        }

        void CallOnDisable()
        {
            if (!onEnableCalled) return;
            onEnableCalled = false;
            Send("OnDisable");
        }

        internal override void Deactivate()
        {
            CallOnDisable();
            StopAllCoroutines();
        }

        internal override void EnabledChanged()
        {
            if (!gameObject.activeInHierarchy) return;
            if (isEnabled) Activate();
            else CallOnDisable();
        }

        /// <summary>Runs the routine up to its first yield now; on an inactive object it starts nothing, as in Unity.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy) return null;
            var coroutine = new Coroutine { owner = this, routine = routine };
            PlayerLoop.coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in PlayerLoop.coroutines)
            {
                if (coroutine.owner == this) coroutine.done = true;
            }
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done, realtime;
        internal float resumeAt;
        internal int lastFrame;

        /// <summary>Resumes once a frame, after its wait: null waits a frame, WaitForSeconds game time, WaitForSecondsRealtime real time.</summary>
        internal void Resume()
        {
            if (done || lastFrame == Time.frameCount || (realtime ? Time.realtimeSinceStartup : Time.time) < resumeAt) return;
            Advance();
        }

        internal void Advance()
        {
            lastFrame = Time.frameCount;
            if (!routine.MoveNext())
            {
                done = true;
                return;
            }
            object wait = routine.Current;
            realtime = wait is WaitForSecondsRealtime;
            // Any other yielded value, a nested Coroutine included, resumes on the next frame
            // here, whereas Unity waits for a yielded Coroutine to finish.
            resumeAt = wait is WaitForSecondsRealtime real ? Time.realtimeSinceStartup + real.seconds
                : wait is WaitForSeconds seconds ? Time.time + seconds.seconds
                : float.NegativeInfinity;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }
}
