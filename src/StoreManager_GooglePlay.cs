/*
 * Adds a public key and a list of consumable product ids to StoreManager_None.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreManager_GooglePlay : StoreManager_None
{
	public string publicKey;

	// Consumable products
	public List<string> consumableProductIds = new List<string>();
}
