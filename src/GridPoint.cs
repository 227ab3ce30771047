using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A grid position, by zero-based column and row, whose creation fires an event and can snap an
/// object onto the item made there.
/// </summary>
[Serializable]
public class GridPoint
{
    public int ColNum, RowNum;
    public UnityEvent OnPointCreate;
    public GameObject ObjectToSnapToThisPosition;
}
