/*
 * Turns gestures into view control on the MainPage and Shop_2 screens. A pinch changes the
 * gangkaichuan value, and a one-finger drag adds to MainButton's velocity; both are scaled by the
 * saved Sensitivity. Taps go to tap_view.
 */
using UnityEngine;
using Saber.Constant;
public class FingerListenner : MonoBehaviour
{
    MainButton ui;
    public gangkaichuan cc;
    void OnFingerUp(FingerUpEvent e)
    {
        count = -10;
    }
    public Camera uiCamera;
    public TapView tap_view;
    MyEnvironment en;
    void Start()
    {
        ui = GetComponent<MainButton>();
        en = MyEnvironment.GetInstance();
    }
    void OnPinch(PinchGesture gesture) {
        if (ui.now == MainUIStatus.MainPage || ui.now == MainUIStatus.Shop_2)
        {
            cc.Change(gesture.Delta*en.Sensitivity);
        }
    }
    void OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {

    }
    /// <summary>
    /// Index of the finger allowed to drag. The value -10 matches no finger; it is the start value
    /// and is set again on finger up.
    /// </summary>
    int count = -10;
    void OnFingerDown(FingerDownEvent e)
    {
        RaycastHit hit;
        Physics.Raycast(uiCamera.ScreenPointToRay(e.Position), out hit, 10000f, 1 << LayerMask.NameToLayer("UI"));
        
        // A touch that lands on an active UI-layer collider is not tracked, except on Shop_2, so a
        // drag that starts on a widget does not move the view.
        if (hit.collider != null && ui.now != MainUIStatus.Shop_2)
        {
            if (hit.collider.gameObject.active)
            {
                return;
            }
        }

        count = e.Finger.Index;
    }
    void OnFingerMove(FingerMotionEvent e)
    {
        if (ui.now == MainUIStatus.MainPage || ui.now == MainUIStatus.Shop_2)
        {
            if (Input.touchCount <= 1 && e.Finger.Index == count)
            {
                // Vertical finger movement feeds velocity.x and horizontal movement feeds
                // velocity.y, each taken as a fraction of the screen size.
                ui.velocity.x += e.Finger.DeltaPosition.y / Screen.height * 50f * en.Sensitivity;
                ui.velocity.y += e.Finger.DeltaPosition.x / Screen.width * 100f * en.Sensitivity;
            }
            
        }
    }
    void OnTap(TapGesture gesture)
    {
        Vector2 pos = gesture.Position;
        tap_view.move(pos);
    }
}
