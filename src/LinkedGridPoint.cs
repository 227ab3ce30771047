/*
 * One node of a grid, linked to its four neighbours, with an availability flag that other code
 * sets through SetAvailable. At Start it fires its reached event if it is MoveToGridPoint's
 * current point and its left event otherwise, which gives each node its starting state.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class LinkedGridPoint : MonoBehaviour
{
    public bool isAvailable;
    public LinkedGridPoint topPoint, botPoint, leftPoint, rightPoint;
    public UnityEvent OnPointReachedUnityEvent, OnPointLeftUnityEvent;

    void Start()
    {
        // MoveToGridPoint.Instance has to be set before this Start runs.
        if (MoveToGridPoint.Instance.CurrentGridPoint != this)
        {
            OnPointLeftUnityEvent.Invoke();
        }
        else
        {
            OnPointReachedUnityEvent.Invoke();
        }
    }

    public void SetAvailable(bool available)
    {
        isAvailable = available;
    }
}
