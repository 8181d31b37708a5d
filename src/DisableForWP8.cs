/*
 * Attaching it changes nothing, because its only method, Awake, is empty.
 */
using UnityEngine;

public class DisableForWP8 : MonoBehaviour 
{

  void Awake()
  {
  }

}
