using UnityEngine;

/// <summary>
/// The bike's lights: turn signals, the headlight switch and the stop lights, shown on main's HUD.
/// </summary>
public class Vehicle : MonoBehaviour {
	
	public MainGameplay main;
	
	public bool leftBlinkers = false;
	public bool rightBlinkers = false;
	
	/// <summary>
	/// 0 off, 1 low beam, 2 high beam.
	/// </summary>
	public int headlight_phase = 0;
	
	public GameObject stop_lights;
	
	/// <summary>
	/// -1 left, 1 right, 0 off.
	/// </summary>
	public void TurnSignals (int dir)
	{
		leftBlinkers = dir == -1;
		rightBlinkers = dir == 1;
		
		main.sprite_blink_left.gameObject.SetActive (leftBlinkers);
		main.sprite_blink_right.gameObject.SetActive (rightBlinkers);
	}
	
	/// <summary>
	/// Steps off, low beam, high beam and back to off; returns the new phase.
	/// </summary>
	public int HeadlightSwitch ()
	{
		headlight_phase = (headlight_phase + 1) % 3;
		
		main.sprite_low_beam.gameObject.SetActive (headlight_phase == 1);
		main.sprite_high_beam.gameObject.SetActive (headlight_phase == 2);
		
		return headlight_phase;
	}
	
	public void StopLights (bool on)
	{
		stop_lights.SetActive (on);
	}
}
