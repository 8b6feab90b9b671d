/*
 * Exposes a single public Transform field, target, with no behavior.
 */
using UnityEngine;

public class ShipProperty : MonoBehaviour {
    public Transform target;

}
