using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one object of a list at a time, with the target's sprite on an image.
/// </summary>
public class EnableObjectFromList : MonoBehaviour
{
    public static EnableObjectFromList Instance;
    [SerializeField] private List<GameObject> objects;
    [SerializeField] private Image image;

    private void Awake()
    {
        Instance = this;
    }

    public void SetTarget(ObjectTarget target)
    {
        foreach (GameObject listObject in this.objects)
        {
            if (listObject != target.Object)
            {
                listObject.SetActive(false);
            }
        }
        target.Object.SetActive(true);
        this.image.sprite = target.Sprite;
    }
}
