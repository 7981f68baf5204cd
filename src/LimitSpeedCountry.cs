/*
 * Keeps the EU sign when Level.GetSpeed() is 0. Otherwise it shows the US sign and tags the
 * collider, so us_limit 55 gives the tag "us_55".
 */
using UnityEngine;

public class LimitSpeedCountry : MonoBehaviour {
  
  public GameObject eu_obj;
  public GameObject us_obj;
  public int us_limit;

  void Start () {
    if(Level.GetSpeed() == 0)
    {
      us_obj.SetActive(false);
    }
    else
    {
      eu_obj.SetActive(false);
    collider.tag = "us_"+us_limit.ToString();
    }
  }
}
