/*
 * Holds one public flag, liber, which starts true.
 */
using UnityEngine;

public class Cedeaza : MonoBehaviour
{
  public bool liber = true;
}
