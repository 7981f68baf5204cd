using UnityEngine;

/// <summary>
/// The outside camera: orbits the target at the distance; a one-finger drag turns it unless an
/// on-screen control is held.
/// </summary>
public class CamMouseOrbit : MonoBehaviour {
	
	public Transform target;
	public float distance = 10f;
	public float distMinLimit = 3f;
	public float yMinLimit = -20f;
	
	private float x = 0f;
	private float y = 20f;
	
	void LateUpdate ()
	{
		if (target == null)
			return;
		
		if (Input.touchCount == 1 && !InputController.CheckSomethingPressed ())
		{
			Touch touch = Input.GetTouch (0);
			if (touch.phase == TouchPhase.Moved)
			{
				x += touch.deltaPosition.x / 4;
				y -= touch.deltaPosition.y / 4;
			}
		}
		
		if (y < yMinLimit)
			y = yMinLimit;
		if (distance < distMinLimit)
			distance = distMinLimit;
		
		Quaternion rotation = Quaternion.Euler (y, x, 0f);
		transform.rotation = rotation;
		transform.position = target.position + rotation * new Vector3 (0f, 0f, -distance);
	}
}
