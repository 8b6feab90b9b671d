/*
 * Each move event swaps the TweenAnchor's from and to and replays it from the start, so successive
 * events slide the widget back and forth.
 */
using UnityEngine;

public class NGUIMove : MonoBehaviour
{
    TweenAnchor tw;
    void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
    }

    void Awake()
    {
        tw = GetComponent<TweenAnchor>();
        KBEngine.Event.registerOut("move", this, "move");
    }

    public void move()
    {
        Vector2 old_from = new Vector2(tw.from.x, tw.from.y);
        tw.from = tw.to;
        tw.to = old_from;

        tw.ResetToBeginning();
        tw.enabled = true;
    }
}
