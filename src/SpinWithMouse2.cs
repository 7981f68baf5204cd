/*
 * Turns this object about its local z axis to follow a touch dragged over a collider on layer 8.
 * OnPress records the hit point projected onto the object's local z = 0 plane. Each OnDrag
 * projects the new hit, rotates by the angle between the old and new directions from the centre,
 * and keeps the new point for the next drag. Start stores the initial right and up axes that the
 * sign tests use.
 */
using UnityEngine;

public class SpinWithMouse2 : MonoBehaviour 
{
	public Camera Cam;
	private Vector3 currentLoc;
	
	private float dotUp; // Is angle positive?
	private float dotRight; // is angle > 180?
	
	void Start ()
	{
		Right = transform.right;
		Up = transform.up;
	}
	
	private Vector3 Right;
	private Vector3 Up;
	
	private float lastAngle;
	private float newAngle;
	
	private float totAngle;
	
	public void OnPress ()
	{
		Ray ray2 = Cam.ScreenPointToRay(UICamera.currentTouch.pos);
		RaycastHit hit2;
	
		if (Physics.Raycast(ray2, out hit2, Mathf.Infinity, 1 << 8))
		{
			lastAngle = transform.eulerAngles.z;
			
			currentLoc = transform.InverseTransformPoint(hit2.point);
			
			currentLoc.z = 0;
			
			currentLoc = transform.TransformPoint(currentLoc);
			
			dotUp = Vector3.Dot(Up.normalized, (currentLoc - transform.position).normalized);
		    dotRight = Vector3.Dot(Right.normalized, (currentLoc - transform.position).normalized);
		}
	}
	
	public void OnDrag()
	{
		Ray ray2 = Cam.ScreenPointToRay(UICamera.currentTouch.pos);
		RaycastHit hit2;
		
		if (Physics.Raycast(ray2, out hit2, Mathf.Infinity, 1 << 8))
		{
			lastAngle = transform.eulerAngles.z;
			
			Vector3 newLoc = transform.InverseTransformPoint(hit2.point);
			
			newLoc.z = 0;
			
			newLoc = transform.TransformPoint(newLoc);
			
			float dotUp2 = Vector3.Dot(Up.normalized, (newLoc - transform.position).normalized);
			float dotRight2 = Vector3.Dot(Right.normalized, (newLoc - transform.position).normalized);
			
			#region Diffrent Logic
			
			// The angle is unsigned, so the sign comes from the previous point's side of Up and
			// whether the new point lies further toward Right. In the upper half, moving right
			// turns by -angle; in the lower half, it turns by +angle.
			float angle = Vector3.Angle(currentLoc - transform.position, newLoc - transform.position);
			
			if (dotUp2 >= 0)
			{
				if (dotUp >= 0)
				{
					if (dotRight2 > dotRight)
					{
						transform.Rotate (0, 0, -angle);
					}
					
					else
					{
						transform.Rotate (0, 0, angle);
					}
				}
				
				else
				{
					if (dotRight2 > dotRight)
					{
						transform.Rotate (0, 0, angle);
					}
					
					else
					{
						transform.Rotate (0, 0, -angle);
					}
				}
			}
			
			else
			{
				if (dotUp >= 0)
				{
					if (dotRight2 > dotRight)
					{
						transform.Rotate (0, 0, -angle);
					}
					
					else
					{
						transform.Rotate (0, 0, angle);
					}
				}
				
				else
				{
					if (dotRight2 > dotRight)
					{
						transform.Rotate (0, 0, angle);
					}
					
					else
					{
						transform.Rotate (0, 0, -angle);
					}
				}
			}
			
			#endregion
			
			newAngle = transform.eulerAngles.z;
			// DeltaAngle wraps each change into -180 to 180, so crossing 0/360 is not counted as a
			// full turn; 350 to 10 adds 20. The sum is logged in half-turns.
			totAngle += Mathf.DeltaAngle(lastAngle, newAngle);
			
			
			Debug.Log (totAngle / 180f);
			
			currentLoc = newLoc;
			
			dotUp = dotUp2;
			dotRight = dotRight2;
		}
	}
}
