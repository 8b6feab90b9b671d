// The hangar's ship models (Ship_Show/<n>): ShipShow with the camera spots of its four systems, and the hull the hangar camera orbits.
using UnityEngine;

public static partial class Prefabs
{
    static void RegisterMenu()
    {
        Player.RegisterPrefab("Ship_Show/*", () =>
        {
            GameObject g = new GameObject("Ship_Show");
            ShipShow s = g.AddComponent<ShipShow>();
            s.cams = new Transform[5];
            for (int i = 0; i < 5; i++) s.cams[i] = At("cam_" + i, g, new Vector3(i % 2 == 0 ? -8 : 8, 3, i * 4 - 8)).transform;
            CapsuleCollider hull = g.AddComponent<CapsuleCollider>();
            hull.direction = 2;
            hull.radius = 2;
            hull.height = 12;
            return g;
        });
    }
}
