/*
 * Pairs a GameObject with a Sprite and gives itself to EnableObjectFromList.Instance as its target
 * when SetListTarget is called.
 */
using UnityEngine;

public class ObjectTarget : MonoBehaviour
{
    public GameObject Object;
    public Sprite Sprite;

    public void SetListTarget()
    {
        EnableObjectFromList.Instance.SetTarget(this);
    }
}
