/*
 * Fires one of two inspector events depending on whether the shared inventory holds an item whose
 * name exactly matches the argument; the first match ends the search.
 */
using UnityEngine;
using UnityEngine.Events;

public class InvokeEventIfHasItem : MonoBehaviour
{
    [SerializeField] UnityEvent onHasItemUnityEvent;
    [SerializeField] UnityEvent onMissingItemUnityEvent;

	public void CheckForItem(string itemName)
	{
		foreach(InventoryItemInfo item in InventoryManager.Instance.Inventory.Items)
		{
			if(item.itemName == itemName)
			{
				this.onHasItemUnityEvent.Invoke();
                return;
			}
		}

		this.onMissingItemUnityEvent.Invoke();
	}
}
