/*
 * Destroys its own GameObject whenever it is disabled, so hiding it removes it.
 */
using UnityEngine;

public class ItemFinger : ItemBasic
{
	void OnDisable()
	{
		Destroy(gameObject);
	}
}
