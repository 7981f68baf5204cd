/*
 * Deactivates the assigned object when called, if one is assigned.
 */
using UnityEngine;

public class SensUnic : MonoBehaviour {
	public GameObject interzi_to_disable;
	
	public void DisableIntersiz ()
	{
		if (interzi_to_disable != null)
		interzi_to_disable.SetActive (false);
	}
}
