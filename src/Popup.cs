/*
 * Shows one floating message at a time. Go starts a message or, while one is running, stores it in
 * a single pending slot that replaces any earlier pending message. LateUpdate grows the label,
 * then lifts it, then hides and resets it and starts the pending message.
 */
using UnityEngine;

public class Popup : MonoBehaviour {
	public UILabel popup;
	
	private string next_msg;
	private int next_col;
	private bool isNext = false;
	
	private bool go = false;
	private bool go_up = false;
	
	private float target_scale = 2f;
	private float scale_speed = 0.6f;
	
	public void Go (string m, int c)
	{
		if (!go)
		{
			popup.text = m;
			// Colour code: 1 is green, 0 is red, and any other value is blue.
			if (c == 1)
				popup.color = Color.green;
			else if (c == 0)
				popup.color = Color.red;
			else
				popup.color = Color.blue;
			
			popup.gameObject.SetActive (true);
			go = true;
		}
		
		else
		{
			next_msg = m;
			next_col = c;
			
			isNext = true;
		}
	}
	
	private void LateUpdate ()
	{
		if (go)
		{
			// Scale eases toward 2 at a rate of deltaTime*0.6, slowing as it nears the target;
			// once x passes 1.5, the rise begins.
			popup.gameObject.transform.localScale = new Vector3( Mathf.Lerp (popup.gameObject.transform.localScale.x, target_scale, Time.deltaTime*scale_speed),
			                                               Mathf.Lerp (popup.gameObject.transform.localScale.y, target_scale, Time.deltaTime*scale_speed),
			                                               popup.gameObject.transform.localScale.z);
				
			if (popup.gameObject.transform.localScale.x > target_scale - 0.5f)
				go_up = true;
		}
		
		if (go_up)
		{
			popup.transform.position = new Vector3 (0f,
			                                        Mathf.Lerp (popup.transform.position.y, 2f, Time.deltaTime*1f),
			                                        0f);
		
			// Reaching y 1.3 ends the popup and resets position to the origin and scale to 1.2,
			// ready for the next message.
			if (popup.transform.position.y >= 1.3f)
			{
				popup.transform.position = new Vector3 (0f, 0f, 0f);
				popup.gameObject.transform.localScale = new Vector3 (1.2f, 1.2f, 0f);
				
				go = false;
				go_up = false;
				popup.gameObject.SetActive (false);
			}
		}
		
		if (isNext && !go)
		{
			isNext = false;
			
			popup.text = next_msg;
			if (next_col == 1)
				popup.color = Color.green;
			else if (next_col == 0)
				popup.color = Color.red;
			else
				popup.color = Color.blue;
			
			popup.gameObject.SetActive (true);
			go = true;
		}
	}
}
