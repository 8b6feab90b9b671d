/*
 * Pairs a ShipController with its UIAnchor icon for the ship lists.
 */
using UnityEngine;

public class ShipItem  {
    public ShipController ship;
    public UIAnchor icon;
}
