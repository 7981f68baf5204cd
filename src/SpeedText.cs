/*
 * Chooses a unit string, KmH or MPH, from Level.GetSpeed at start.
 */
using UnityEngine;

public class SpeedText : MonoBehaviour {
	public UILabel t;
	
	private string measureUnit = "Km/H";
	
	void Start ()
	{
		if (Level.GetSpeed () == 0)
		{
			measureUnit = "KmH";
		}
		else
		{
			measureUnit = "MPH";
		}
	}

	void FixedUpdate ()
	{	
	}
}
