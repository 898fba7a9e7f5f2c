/*
 * Marks a Unity component as present in a scene: IsInScene becomes true once Awake runs, and
 * subclasses overriding Awake should call this base version.
 */
using UnityEngine;


public class SerialisableComponent : MonoBehaviour
{
  protected virtual void Awake()
  {
    IsInScene = true;
  }

  public bool IsInScene
  {
    get;set;
  }

}
