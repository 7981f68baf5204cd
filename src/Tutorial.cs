/*
 * Destroys the assigned tut object when this object receives OnClick.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour 
{
	public GameObject tut;
	
	void OnClick () {
		Destroy (tut);
	}
}
