/*
 * Keeps up to max_cars cars driving along the child points of one path object; Update does nothing
 * until Go has set the path and the player. Each Update first moves every car toward its target
 * point and destroys those that Drive gives up on, at the end of an open path or beyond the far
 * distance. It then spawns Traffic/car copies on points within the spawn distances while there is
 * room. cars and targets are parallel lists holding a car and the index of the point it heads for.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps up to max_cars traffic cars on one waypoint path, spawned on points between the two
/// distances from the player and driving from point to point.
/// </summary>
public class AI_Traffic : MonoBehaviour {
	
	private Transform path;
	private Transform player;
	private float spawn_minDist;
	private float spawn_maxDist;
	private bool closed;
	private float car_speed;
	private int max_cars;
	private bool headlights_on;
	
	private List<Transform> cars = new List<Transform> ();
	private List<int> targets = new List<int> ();
	
	public void Go (GameObject path, GameObject player, float spawn_minDist, float spawn_maxDist, bool closed, bool Highway,
		int max_cars, bool unused, bool headlights_on)
	{
		this.path = path.transform;
		this.player = player.transform;
		this.spawn_minDist = spawn_minDist;
		this.spawn_maxDist = spawn_maxDist;
		this.closed = closed;
		this.car_speed = Highway ? 25f : 12f;
		this.max_cars = max_cars;
		this.headlights_on = headlights_on;
	}
	
	void Update ()
	{
		if (path == null || player == null)
			return;
		
		// The loop runs backwards, so RemoveAt never shifts a car that has not been visited yet.
		for (int i = cars.Count - 1; i >= 0; i--)
		{
			if (!Drive (i))
			{
				Destroy (cars[i].gameObject);
				cars.RemoveAt (i);
				targets.RemoveAt (i);
			}
		}
		
		for (int p = 0; p < path.childCount && cars.Count < max_cars; p++)
		{
			Vector3 point = path.GetChild (p).position;
			float d = Vector3.Distance (point, player.position);
			
			// The last point of an open path spawns nothing, having no next point; CarNear keeps a
			// new car 10 units from existing ones.
			if (d >= spawn_minDist && d <= spawn_maxDist && (closed || p + 1 < path.childCount) && !CarNear (point))
			{
				GameObject car = (GameObject)Instantiate (Resources.Load ("Traffic/car"), point, Quaternion.identity);
				Light lights = (Light)car.GetComponent (typeof(Light));
				if (lights != null)
					lights.enabled = headlights_on;
				
				cars.Add (car.transform);
				// With six points on a closed path, a car spawned on point 5 heads for point 0.
				targets.Add ((p + 1) % path.childCount);
			}
		}
	}
	
	/// <summary>
	/// Moves car i toward its point; false when it has left the path or gone beyond the far distance.
	/// </summary>
	private bool Drive (int i)
	{
		Transform car = cars[i];
		Vector3 target = path.GetChild (targets[i]).position;
		Vector3 dir = target - car.position;
		
		if (dir.magnitude > 0.01f)
			car.rotation = Quaternion.Euler (0f, Mathf.Atan2 (dir.x, dir.z) * Mathf.Rad2Deg, 0f);
		car.position = Vector3.MoveTowards (car.position, target, car_speed * Time.deltaTime);
		
		if (Vector3.Distance (car.position, target) < 0.01f)
		{
			targets[i]++;
			if (targets[i] == path.childCount)
			{
				if (!closed)
					return false;
				targets[i] = 0;
			}
		}
		
		return Vector3.Distance (car.position, player.position) <= spawn_maxDist;
	}
	
	private bool CarNear (Vector3 point)
	{
		foreach (Transform car in cars)
		{
			if (Vector3.Distance (car.position, point) < 10f)
				return true;
		}
		return false;
	}
}
