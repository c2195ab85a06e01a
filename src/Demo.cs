/*
 * Holds an inspector-editable pay flag; its Start method is empty.
 */
using UnityEngine;

public class Demo : MonoBehaviour {

	public bool doPay = false;

	private void Start()
	{
	}
}
