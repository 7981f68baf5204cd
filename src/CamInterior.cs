/*
 * Keeps the camera at Pos and eases it toward Pos's angles, with 5 extra degrees of pitch plus a
 * touch-drag yaw, at 15×deltaTime. A 40-pixel drag adds 10 degrees of yaw. Releasing the touch
 * zeroes the offset, and any held driving button blocks it.
 */
using UnityEngine;

public class CamInterior : MonoBehaviour {

  public Transform Pos;

  float rot = 0;
  
  public float moga_hAxis = 0;
  

  void Update(){
    if(Input.touchCount > 0){
      if(!InputController.CheckSomethingPressed()){
        Touch touch = Input.GetTouch(0);
        if (touch.phase == TouchPhase.Moved)       
        {
          rot += touch.deltaPosition.x / 4;  
        }
        else if (touch.phase == TouchPhase.Ended){
          rot = 0;
        }
      }
    }

    transform.position = Pos.position;
    transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(Pos.eulerAngles.x +5,Pos.eulerAngles.y + rot ,0),Time.deltaTime*15);
    
  }
}
