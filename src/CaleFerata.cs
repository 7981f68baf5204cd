/*
 * Runs a level crossing. Initiate lowers both barriers, tags the no-cross colliders
 * "caleferata_stop", clears traffic_go and starts pushing the train. When the train enters this
 * trigger, the barriers rise; at 85 degrees the colliders are tagged "caleferata_go" and
 * traffic_go is set again. When the train leaves the trigger, it stops and is destroyed.
 */
using UnityEngine;

public class CaleFerata : MonoBehaviour {



  public Collider dont_cross0;
  public Collider dont_cross1;

  public Transform bariera0;
  public Transform bariera1;

  public GameObject train;

  /// <summary>
  /// Latches after the first Initiate, so any later call does nothing.
  /// </summary>
  public bool already_done = false;

  private bool close_barriers = false;
  private bool open_barriers = false;

  private bool train_go = false;

  public bool traffic_go = true;

	
  public void Initiate(){
    if(!already_done){
      already_done = true;
      close_barriers = true;
      train_go = true;
      dont_cross0.tag = "caleferata_stop";
      dont_cross1.tag = "caleferata_stop";
      traffic_go = false;
    }
  }

  void OnTriggerEnter(Collider col){
    if(col.tag == "train"){
      open_barriers = true;
    }
  }

  void OnTriggerExit(Collider col){
    if(col.tag == "train"){
      train_go = false;
      Destroy(train);
    }
  }

  void LateUpdate(){
    if(close_barriers){
      // Moves each barrier's z angle a deltaTime fraction of the way to 0, so closing slows near
      // the end. At 60 fps a barrier at 90 drops to about 88.5 in one frame.
      bariera0.localEulerAngles = new Vector3(bariera0.localEulerAngles.x,bariera0.localEulerAngles.y,Mathf.Lerp(bariera0.localEulerAngles.z,0,Time.deltaTime*1));
      bariera1.localEulerAngles = new Vector3(bariera1.localEulerAngles.x,bariera1.localEulerAngles.y,Mathf.Lerp(bariera1.localEulerAngles.z,0,Time.deltaTime*1));

      if(bariera1.localEulerAngles.z <= 5){
        close_barriers = false;
      }
    }

    if(open_barriers){
      // Raises both barriers a fixed 2 degrees per frame, so going from 5 past 85 takes about 40
      // frames.
      bariera0.localEulerAngles = new Vector3(bariera0.localEulerAngles.x,bariera0.localEulerAngles.y,bariera0.localEulerAngles.z +2);
      bariera1.localEulerAngles = new Vector3(bariera1.localEulerAngles.x,bariera1.localEulerAngles.y,bariera1.localEulerAngles.z +2);

      if(bariera1.localEulerAngles.z >= 85){
        open_barriers = false;
        dont_cross0.tag = "caleferata_go";
        dont_cross1.tag = "caleferata_go";        
        traffic_go = true;
      }
    }

    if(train_go){
      // Adds 30 of velocity per frame along the train's own up axis; the cap below then limits the
      // result.
      train.rigidbody.AddRelativeForce(Vector3.up * 30,ForceMode.VelocityChange);

      // Rescales the velocity to length 15 and keeps its direction.
      if(train.rigidbody.velocity.magnitude > 15){
        Vector3 new_vel = train.rigidbody.velocity.normalized;
        new_vel*=15;
        train.rigidbody.velocity = new_vel;
      }
    }

  }
}
