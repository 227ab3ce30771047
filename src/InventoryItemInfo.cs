/*
 * A serializable inventory record that holds one item's name as a string.
 */
using System;

[Serializable]
public class InventoryItemInfo
{
    public string itemName;
}
