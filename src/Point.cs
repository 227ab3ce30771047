using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// One stop on a platform's path, with the events fired when the platform reaches it.
/// </summary>
[Serializable]
public class Point
{
    public Transform PointTransform;
    public UnityEvent OnPointReachedUnityEvent, OnPointReachedGoingUpUnityEvent, OnPointReachedGoingDownUnityEvent;
}
