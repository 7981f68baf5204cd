/*
 * Only holds a GameObject reference in to_delete; it has no behaviour.
 */
using UnityEngine;

public class Deleter : MonoBehaviour
{
  public GameObject to_delete;
}
