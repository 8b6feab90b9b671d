/*
 * A pickup that, once the round has started, hands its type (a number read from the object's name)
 * to a ship that touches it. With game.ai set, only the player ship takes it, locally. Otherwise
 * the box calls eatBox on the ship entity's cell and disables its own collider.
 */
using UnityEngine;
using Saber.Constant;

public class box : MonoBehaviour {
    public GameObject icon;
    GameController game;
    int type;
    void Awake()
    {
        game = GameController.instance;
        type = MyUtil.getNum(name);
       
    }

    void OnTriggerEnter(Collider collider)
    {
        if (!game.ui.start)
            return;
        
        ShipController ship = collider.GetComponent<ShipController>();
        if (null != ship)
        {
            
            if (game.ai)
            {
                if (ship.isPlayer)
                {
                    KBEngine.Event.fireOut("onBoxEat",type,0);
                    ship.buff(type);
                    
                    game.daojus.Remove(gameObject);
                    Destroy(gameObject);   
                }
            }
            else
            {
                if (!ship.en.isControl && !ship.en.isPlayer)
                    return;
                // Disabled before the call so further touches cannot send eatBox again.
                gameObject.collider.enabled = false;
                ship.en.en.cellCall("eatBox",new object[]{GetComponent<GameEntity>().en.id});
            }
        }
    }

    void OnDestroy()
    {
        if (icon != null)
        {
            // Removes the box's UI icon along with the box.
            game.ui.BoxDestory(icon.gameObject);
        }
    }
}
