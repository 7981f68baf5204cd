/*
 * Pans the camera over X and Z by half the first touch's drag each frame, so 20 pixels moves 10
 * units. With no drag, pos is zero.
 */
using UnityEngine;

public class FlyCamera : MonoBehaviour {

	Vector2 pos = new Vector2();

	
	void Update() {
		pos = new Vector2();
		if (Input.touchCount > 0)   
		{
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Moved)       
			{
				pos.x = touch.deltaPosition.x/2;
				pos.y = touch.deltaPosition.y/2;
			}
		}
		
		transform.position= new Vector3(pos.x + transform.position.x,transform.position.y,pos.y + transform.position.z);
	}
}
