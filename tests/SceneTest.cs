using System;
using UnityEngine;
using UnityEngine.Events;

// The stand-in's world is static, so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The host's part for a test: a fresh world, objects wired while inactive and then activated, as
/// a scene loads, and frames run one at a time.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        PlayerLoop.Reset();
    }

    /// <summary>A new inactive object at a position, to wire before Activate.</summary>
    protected static GameObject Make(string name, float x = 0f, float y = 0f, Transform parent = null)
    {
        var gameObject = new GameObject(name);
        gameObject.SetActive(false);
        if (parent) gameObject.transform.SetParent(parent);
        gameObject.transform.position = new Vector2(x, y);
        return gameObject;
    }

    /// <summary>Adds a component and sets its serialized fields from name, value pairs.</summary>
    protected static T Add<T>(GameObject gameObject, params object[] fields) where T : Component
    {
        T component = gameObject.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2) component.Set((string)fields[i], fields[i + 1]);
        return component;
    }

    /// <summary>Adds a component, sets its fields and activates its object.</summary>
    protected static T Live<T>(GameObject gameObject, params object[] fields) where T : Component
    {
        T component = Add<T>(gameObject, fields);
        gameObject.SetActive(true);
        return component;
    }

    protected static UnityEvent Event(Action action)
    {
        var unityEvent = new UnityEvent();
        unityEvent.AddListener(() => action());
        return unityEvent;
    }

    protected static void Run(int frames, float deltaTime = 0.25f)
    {
        for (int i = 0; i < frames; i++) PlayerLoop.Step(deltaTime);
    }

    /// <summary>A main camera at the origin, which InputManager needs.</summary>
    protected static InputManager AddInput()
    {
        GameObject camera = Make("Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.SetActive(true);
        GameObject input = Make("Input");
        InputManager manager = input.AddComponent<InputManager>();
        input.SetActive(true);
        return manager;
    }

    /// <summary>Puts the pointer on a world position, held or not.</summary>
    protected static void Touch(Vector2 world, bool held)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(world);
        Input.SetMouseButton(0, held);
    }
}
