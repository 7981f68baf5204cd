using UnityEngine;

/// <summary>
/// Speed in km/h from gas (-1 brake to 1 throttle); the bike moves along its forward axis and turns
/// by steering (-1 to 1) while it moves.
/// </summary>
public class BikeControl : MonoBehaviour {
	
	public MainGameplay main;
	
	public float gas = 0f;
	public float steering = 0f;
	public float speed = 0f;
	
	public bool cruise = false;
	public bool first_touch = false;
	public bool stopped = false;
	
	private float top_speed = 120f;
	private float acceleration = 10f;
	private float brake_force = 30f;
	private float drag = 3f;
	private float turn_speed = 60f;
	
	/// <summary>
	/// Switched on, it holds the speed that the bike has until it is switched off.
	/// </summary>
	public void CruiseSwitch (bool on)
	{
		cruise = on;
	}
	
	void FixedUpdate ()
	{
		if (!cruise)
		{
			if (gas > 0)
				speed = Mathf.MoveTowards (speed, top_speed, acceleration * gas * Time.deltaTime);
			else if (gas < 0)
				speed = Mathf.MoveTowards (speed, 0f, brake_force * -gas * Time.deltaTime);
			else
				speed = Mathf.MoveTowards (speed, 0f, drag * Time.deltaTime);
		}
		
		if (speed > 0)
		{
			transform.Rotate (0f, steering * turn_speed * Time.deltaTime, 0f);
			transform.position = transform.position + transform.forward * (speed / 3.6f * Time.deltaTime);
		}
	}
}
