/*
 * Outside free ride (Level.freeride 0), a "linie_continua" trigger passes -100 to PopupXP. A
 * "no_blinker_hw" trigger passes -10 with both blinkers off, otherwise +10.
 */
using UnityEngine;

public class LinieContinua : MonoBehaviour {

  public Vehicle vehicle;

  void OnTriggerEnter(Collider col){
    if(Level.freeride == 0){
      if(col.tag == "linie_continua"){
        vehicle.main.PopupXP("Solid Line Crossing!",0,-100);
      }

      if(col.tag == "no_blinker_hw"){
        if(!vehicle.leftBlinkers && !vehicle.rightBlinkers){
        vehicle.main.PopupXP("No Blinker Usage!",0,-10);
      }else{
        vehicle.main.PopupXP("Good Blinker Usage!",1,10);
      }
      }


    }
  }

}
