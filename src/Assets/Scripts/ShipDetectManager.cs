/*
 * Measures the distance between every ally ship and every enemy ship each frame and uses it to
 * switch each ship's faxian flag on and off. Start sizes the Dis matrix from game.ship_count, so
 * ship ids must lie in 0..ship_count-1. Update refills the matrix, and dis reads it back. faxian
 * switches on at one range and off at a larger one, so a ship near the edge does not flicker.
 */
using UnityEngine;

public class ShipDetectManager : MonoBehaviour{
    private GameController game;
    /// <summary>
    /// Symmetric matrix indexed by ship id; only ally–enemy entries are ever written, so same-side
    /// pairs read 0.
    /// </summary>
    private float[,] Dis;

    void Start () {
        game = GameController.instance;
        Dis = new float[game.ship_count, game.ship_count];
        
    }

    public float dis(ShipController ship1 , ShipController ship2)
    {
        return Dis[ship1.id, ship2.id];
    }

    public void kaipao(ShipController ship)
    {

    }
	void Update () {
        // Nearest opposing ship per id; 10000 stands for none seen.
        float[] minDis = new float[game.ship_count];
        for (int i = 0; i < game.ship_count; i++)
            minDis[i] = 10000;
        foreach (ShipItem item_ally in game.ally_ships)
        {
            foreach (ShipItem item_enemy in game.enemy_ships)
            {
                ShipController ship1 = item_ally.ship;
                ShipController ship2 = item_enemy.ship;
                
                float dis = Vector3.Distance(ship1.transform.position, ship2.transform.position);
                Dis[ship2.id, ship1.id] = Dis[ship1.id, ship2.id] = dis;
                // Example: with ship2.detected_distance 50 and ship1.be_detected_distance 100,
                // ship1 is flagged at a distance of 150 or less.
                if (!ship1.faxian && dis <= ship2.detected_distance + ship1.be_detected_distance)
                {
                    ship1.faxian = true;
                    
                }
                if (!ship2.faxian && dis <= ship1.detected_distance + ship2.be_detected_distance)
                {
                    ship2.faxian = true;
                   
                }
                if (dis < minDis[ship1.id])
                {
                    minDis[ship1.id] = dis;
                }
                if (dis < minDis[ship2.id])
                {
                    minDis[ship2.id] = dis; 
                }
            }
        }
        for (int i = 0; i < game.ship_count; i++)
        {
            ShipController ship = game.ships[i].ship;
            // Cleared only when the nearest opponent is more than be_detected_distance + 70 away,
            // so beyond 170 for a value of 100; assumes game.ships[i] holds the ship whose id is
            // i.
            if (ship.faxian && minDis[i] > ship.be_detected_distance + 70)
            {
                ship.faxian = false;
            }
        }
        
	}
}
