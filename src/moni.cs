/*
 * Empty component: Start and Update are both no-ops, so attaching it changes nothing.
 */
using UnityEngine;

public class moni : MonoBehaviour {
    void Start () {
    }
    void Update () {
    }
}
