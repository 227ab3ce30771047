/*
 * A serializable holder for a list of inventory item records.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Inventory
{
    public List<InventoryItemInfo> Items;
}
