/*
 * Holds a map's traffic waypoint sets and its spawn distance range.
 */
using UnityEngine;

public class MapSettings : MonoBehaviour {
	public DrawWaypoints[] waypoints;
	
	public float spawn_minDist = 100f;
	public float spawn_maxDist = 250f;
}
