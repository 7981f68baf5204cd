using UnityEngine;

/// <summary>
/// A waypoint path for AI traffic: its points are its children, in order.
/// </summary>
public class DrawWaypoints : MonoBehaviour {
	public bool closed = false;
	public bool Highway = false;
	public int max_cars = 3;
}
