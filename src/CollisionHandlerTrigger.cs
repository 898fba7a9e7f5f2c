/*
 * Marks a generated trigger object and links it back to its handler.
 */
using UnityEngine;

public class CollisionHandlerTrigger : MonoBehaviour
{
    public CollisionHandler handler;
}
