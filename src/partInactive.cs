/*
 * Provides a public method that deactivates the GameObject this component is attached to.
 */
using UnityEngine;


public class partInactive : MonoBehaviour
{
	public void Deactivate()
	{
		gameObject.SetActive(false); 
	}
}
