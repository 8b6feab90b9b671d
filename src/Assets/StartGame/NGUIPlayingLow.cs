/*
 * Connects the on-screen battle controls to the player ship. Awake hooks onPress and onDrag onto
 * every child DragAndPress whose press or drag flag is set. Presses drive firing and left/right
 * movement. Drags on the up/down control step the vertical input once the drag exceeds the
 * control's height, and drags on the scroll area move the camera. Update fills the two health
 * bars, moves the gear marker, and on Escape returns to low_main through the Loading scene.
 */
using UnityEngine;
using System.Collections;

public class NGUIPlayingLow : UIButtonListenner
{

    public UISprite xuetiao;
    public UISprite xuetiao_2;

    public ShipController ship;

    public ShipController ship_2;

    private float last_scroll_time;
    private bool scroll;

    private void onPress(GameObject t, bool isPressed)
    {
        // A missing or dead ship ignores every press, including releases.
        if (ship == null || ship.hp <= 0)
        {
            return;
        }

        // The state is written only when it changes. fire_down is set on press and is not cleared
        // here.
        if (t.name.Contains("fire") && ship.paokong.fire != isPressed)
        {
            ship.paokong.fire = isPressed;

            if (isPressed)
            {
                // 由于Fire是一个登塔过程，那么就需要知道按钮已经按下了，这样方便Fire执行。
                ship.paokong.fire_down = isPressed;
            }
        }
        
        if (isPressed)
        {
            if (t.name.Contains("left"))
            {
                ship.move.x = -1;
            }

            if (t.name.Contains("right"))
            {
                ship.move.x = 1;
            }

            if (t.name.Contains("down") || t.name.Contains("up"))
            {
                
                ship.huandang_time = 0;
                // Starting or ending a press on up/down clears the drag accumulated in tp.
                tp = 0;
            }
        }
        else
        {
            if (t.name.Contains("scroll"))
            {
                last_scroll_time = 0;
                scroll = false;
            }

            if (t.name.Contains("down") || t.name.Contains("up"))
            {
                tp = 0;
            }

            if (t.name.Contains("left"))
            {
                ship.move.x = 0;
            }

            if (t.name.Contains("right"))
            {
                ship.move.x = 0;
            }
        }
    }

    public CameraController ca;
    public UIAnchor gear;
    public UIAnchor cam;
    public float[] gears;

    float tp;

    private void onDrag(GameObject t, Vector2 p)
    {
        if (ship == null)
        {
            return;
        }

        // Scroll dragging still works when the ship has no hp left.
        if (t.name.Contains("scroll"))
        {
            if (scroll)
            {
                ca.move = p;
            }
            else
            {
                // The first drag after a press moves the camera at one third speed. A drag in any
                // later frame finds Time.time past last_scroll_time, sets scroll, and moves at
                // full speed until release resets it.
                ca.move = p / 3;
                if (last_scroll_time == 0)
                {
                    last_scroll_time = Time.time;
                }

                if (Time.time - last_scroll_time > 0)
                {
                    scroll = true;
                }
            }
            return;
        }

        if (t.name.Contains("up") || t.name.Contains("down"))
        {
            if (ship == null || ship.hp <= 0)
            {
                return;
            }

            // 容忍度是按钮的高度
            
            tp += p.y;
            // With a collider 80 high, drags of 30, 30 and 30 sum to 90, which sets move.y to 1
            // and resets tp.
            if (Mathf.Abs(tp) > t.GetComponent<BoxCollider>().size.y)
            {
                // -1 or 1
                ship.move.y = tp > 0 ? 1 : -1;
                tp = 0;

                ship.huandang_time = 0;
            }
        }
    }

    public override void Awake()
    {
        base.Awake();
        foreach (DragAndPress b in this.GetComponentsInChildren<DragAndPress>())
        {
            if (b.press)
            {
                UIEventListener.Get(b.gameObject).onPress += onPress;
            }

            if (b.drag)
            {
                UIEventListener.Get(b.gameObject).onDrag += onDrag;
            }
        }
    }

    void Update()
    {
        xuetiao.fillAmount = ship.hp / ship.max_hp;
        xuetiao_2.fillAmount = ship_2.hp / ship_2.max_hp;

        // gears needs an entry for every value ship.dang can take.
        gear.relativeOffset = new Vector2(gear.relativeOffset.x, gears[ship.dang]);
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Hashtable table = new Hashtable();
            table.Add("Scene", "low_main");
            sceneManager.SetSceneParams("Loading", table);
            Application.LoadLevel("Loading");
        }
    }

    public override bool ButtonClick(jalriNor.UI.UIEvent button)
    {
        return true;
    }

}
