using UnityEngine;

/// <summary>
/// The scene's inventory holder.
/// </summary>
public class InventoryManager : MonoBehaviour
{
    public static InventoryManager Instance;
    public Inventory Inventory;

    private void Awake()
    {
        Instance = this;
    }
}
