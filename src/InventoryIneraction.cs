using UnityEngine;

public static class InventoryIneraction
{
	// Hides the inventory panel that holds the ally buttons.
	public static void CloseInventory()
	{
		GameObject.Find("Inventory").SetActive(false);
	}
}
