/*
 * Component that holds only an editable flag, which is true unless changed.
 */
using UnityEngine;

public class yXUITag : MonoBehaviour
{
    public bool editable = true;
}
