/*
 * Pairs a Collider object with a Parent transform reference.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class ColliderParent : MonoBehaviour {
    public Transform Parent;
}
