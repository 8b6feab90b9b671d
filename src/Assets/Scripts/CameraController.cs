/*
 * Drives a camera rig that sits on the player's ship, turns pitch and yaw from stick input, and
 * works out where on the sea or on a ship the player is aiming. Start picks a mode from game.low:
 * low mode runs calc once, then LateUpdate uses a simple raycast aim. Otherwise LateUpdate
 * switches between a wide and a zoomed view, sets which ships are shown, keeps the view locked on
 * a chosen enemy, and in zoomed view refreshes the near clip plane. The aim state (mubiao,
 * dajidian, target, offset) is written by the target searches each frame and read back on the next
 * frame to steer the lock.
 */
using UnityEngine;


using Saber.Constant;

public class CameraController : MonoBehaviour {
    public Transform ship;
    private ShipController shc;
    /// <summary>
    /// Working pitch (x) and yaw (y) that input adds to and that is written to the transform each
    /// frame; the lock code copies the locked rotation back here so input carries on from it.
    /// </summary>
    public Vector3 eee;//angle en euler

    //将目标点
    public Vector3 mubiao;

    private float x;
    private float y;
    public Camera c;

    public GameObject zidan;

    private Vector3 up;
    private Vector3 down;

    public int p;

    public Transform target;
    /// <summary>
    /// Aim spot relative to target, stored in the target's yaw-only frame; LateUpdate turns it back
    /// by the target's current yaw, so the aim stays on the same spot while the ship turns.
    /// </summary>
    public Vector3 offset;
    /// <summary>
    /// Lower pitch limit. calc sets it, and Start calls calc only in low mode.
    /// </summary>
    public float minj;//炮口冲天上扬角度
    public float max_attack_distance;
    public PlayingButton ui;
    /// <summary>
    /// Stick input set from outside and read in LateUpdate; low mode zeroes it after each use.
    /// </summary>
    public Vector2 move;

    private GameController game;
    public Transform cm;
    private MyEnvironment en;

    private int pengzhuang;
    /// <summary>
    /// The point being aimed at: a ray hit on a ship or mountain, or a point near sea level when
    /// nothing is hit.
    /// </summary>
    public Vector3 dajidian;
    /// <summary>
    /// How much the player has turned during tutorial step 4; above 100 the tutorial moves on.
    /// </summary>
    float dist;
    public float ty;

    void Start() {

        en = MyEnvironment.GetInstance();

        if ( ship != null ) {
            shc = ship.GetComponent<ShipController>();
            transform.eulerAngles = new Vector3( 0, ship.transform.eulerAngles.y, 0 );
            eee = transform.eulerAngles;
        }

        game = GameController.instance;

        // Layer mask for the layer named by Constant.shan plus "qiang", built once here.
        pengzhuang = ( 1 << LayerMask.NameToLayer( Constant.shan ) ) | ( 1 << LayerMask.NameToLayer( "qiang" ) );


        // Start in the wide view; a field of view of exactly 11 is what Change and LateUpdate take
        // as zoomed.
        c.fieldOfView = 50;
        c.near = 0.3f;
        if ( !game.low ) {
            ui.aimShow( false );
        }

        else {
            calc();
        }





    }
    /// <summary>
    /// Sets minj from the ship's attack range a and the camera height y. Vector c points to where a
    /// ray of length a from height y meets the sea, and d points to range a at height 0.3. Example:
    /// a=100, y=6 gives b≈99.82 and angles of about 3.44° and 0.17°, so minj ≈ 3.27°.
    /// </summary>
    public void calc() {
        float a = max_attack_distance = ship.GetComponent<ShipController>().max_attack_distance;
        shc = ship.GetComponent<ShipController>();
        y = cm.position.y;

        float b = Mathf.Sqrt( a * a - y * y );
        Vector3 c = new Vector2( b, y );
        Vector3 d = new Vector2( a, 0.3f );
        float g = Mathf.Acos( Vector2.Dot( c.normalized, d.normalized ) ) * Mathf.Rad2Deg;

        minj = g;

        // Resets the rig to level pitch, facing the ship's heading.
        transform.eulerAngles = new Vector3( 0, ship.transform.eulerAngles.y, 0 );
        eee = transform.eulerAngles;
    }

    /// <summary>
    /// Switches between the wide view (fov 50, near 0.3, crosshair hidden) and the zoomed view (fov
    /// 11, near 15, crosshair shown). Does nothing once the ship is sunk.
    /// </summary>
    public void Change() {
        if ( shc.hp <= 0 ) {
            return;
        }


        if ( c.fieldOfView == 11 ) {
            c.fieldOfView = 50;
            c.near = 0.3f;

            ui.aimShow( false );
            shc.xianshi2( true );
        }

        else {
            ui.aimShow( true );
            shc.xianshi2( false );
            c.near = 15;
            c.fieldOfView = 11;
        }
    }

    /// <summary>
    /// Low-mode aim: a ray of up to 1000 units from the camera on the chuanti and shan layers.
    /// Returns true on any hit, mountains included. Only a hit on an AI ship moves dajidian, and
    /// only an AI ship on another team becomes the target. target is never cleared here.
    /// </summary>
    private bool findTargetLow() {

        RaycastHit ray;
        if ( Physics.Raycast( cm.transform.position, cm.transform.forward, out ray, 1000, ( 1 << LayerMask.NameToLayer( "chuanti" ) ) | ( 1 << LayerMask.NameToLayer( "shan" ) ) ) ) {

            Transform a = ray.collider.transform;

            // Walks up to the root object, because the collider can sit on a child while the
            // ShipController is on the root.
            while ( a.parent != null ) {
                a = a.parent;

            }

            ShipController b = a.GetComponent<ShipController>();
            if ( b != null && b.ai ) {//目标点是船体

                dajidian = ray.point;

                if ( b.team != shc.team ) {

                    target = b.transform;
                }


            }

            return true;

        }

        return false;
    }

    /// <summary>
    /// Normal-mode target search around the sea point mubiao. First it picks the nearest detected,
    /// living enemy within 8 units. If none is found, it checks whether to keep the current target.
    /// Last, a raycast can override both with a direct hit on a ship. move says the stick is being
    /// used, which lets the offset re-aim or the lock drop.
    /// </summary>
    private void findTarget( bool move ) {


        float min_distance = 8;

        Transform target2 = null;

        Quaternion r;

        Vector3 v = mubiao;
        v.y = 0;

        dajidian = mubiao;
        // The fallback aim height grows with range. Example: mubiao 75 units from the ship gives y
        // = Lerp(0.3, 1, 0.5) = 0.65.
        dajidian.y = Mathf.Lerp( 0.3f, 1, Vector3.Distance( mubiao, ship.position ) / 150 );

        //查找看到的敌船瞄准离的最近的
        foreach ( ShipItem a in game.enemy_ships ) {

            ShipController ship = a.ship;

            // Skips destroyed, undetected and sunk ships.
            if ( ship == null || ship.detected == false || ship.hp <= 0 ) {
                continue;

            }

            float distance = Vector3.Distance( ship.transform.position, v );


            // Measures the flat distance from the point to the ship's box. It turns the gap into
            // the ship's yaw frame, takes absolute values, and removes cr.size on each axis, with
            // no overlap counting as 0. Example: local gap (10, 0, 3) with size (4, 3, 20) gives
            // (6, 0, 0), so distance 6.
            r = Quaternion.Euler( 0, -ship.transform.eulerAngles.y, 0 );

            BoxCollider cr = ship.GetComponent<BoxCollider>();
            Vector3 s = ship.transform.position - v;
            s = r * s;
            Vector3 size = cr.size;
            s.y = 0;
            s.x = Mathf.Abs( s.x );
            s.z = Mathf.Abs( s.z );
            if ( s.x >= size.x ) {
                s.x -= size.x;
            }

            else {
                s.x = 0;
            }
            if ( s.z >= size.z ) {
                s.z -= size.z;
            }

            else {
                s.z = 0;
            }

            distance = s.magnitude;

            // The ship must be strictly closer than the best so far, and the best starts at 8.
            if ( min_distance > distance ) {
                min_distance = distance;
                target2 = ship.transform;
            }


        }

        if ( target2 != null ) {

            // A new target always takes the offset from mubiao. The same target takes it only
            // while the stick moves, so the aim stays put on the ship while the player is still.
            if ( target2 != target ) {
                target = target2;
                //瞄准点
                r = Quaternion.Euler( 0, -target.eulerAngles.y, 0 );
                offset = mubiao - target2.position;
                offset = r * offset;//转化为船只坐标系下的坐标
            }


            else {
                if ( move ) {//摄像机正在移动
                    ////重新获得偏移角度
                    r = Quaternion.Euler( 0, -target.eulerAngles.y, 0 );
                    offset = mubiao - target2.position;
                    offset = r * offset;//转化为船只坐标系下的坐标

                }
            }

        }
        else
            if ( move ) {
                // With no ship near the aim point while turning, the lock is dropped.
                target = null;
            }

            else
                if ( target != null && target.GetComponent<ShipController>().hp > 0 ) {
                    // When the stick is idle, a target that is no longer detected is dropped.
                    if ( target.GetComponent<ShipController>().detected == false ) {
                        target = null;

                        return;
                    }

                    float distance = Vector3.Distance( target.position, v );
                    r = Quaternion.Euler( 0, -target.eulerAngles.y, 0 );

                    BoxCollider cr = target.GetComponent<BoxCollider>();
                    Vector3 s = target.position - v;
                    s = r * s;
                    Vector3 size = cr.size;
                    s.y = 0;
                    s.x = Mathf.Abs( s.x );
                    s.z = Mathf.Abs( s.z );
                    if ( s.x >= size.x ) {
                        s.x -= size.x;
                    }

                    else {
                        s.x = 0;
                    }
                    if ( s.z >= size.z ) {
                        s.z -= size.z;
                    }

                    else {
                        s.z = 0;
                    }

                    distance = s.magnitude;

                    // Keeps the target while the point stays within 10 units of its box, although
                    // a new target needs under 8. The gap stops the lock from flickering near the
                    // edge.
                    if ( distance > 10 ) {

                        target = null;
                    }


                    else {
                        r = Quaternion.Euler( 0, -target.eulerAngles.y, 0 );
                        offset = mubiao - target.position;
                        offset = r * offset;//转化为船只坐标系下的坐标
                    }

                }


        RaycastHit ray;
        // A direct ray hit on an AI ship overrides the search: the hit point becomes dajidian and,
        // for an enemy, the target and offset.
        if ( Physics.Raycast( cm.transform.position, cm.transform.forward, out ray, 1000, ( 1 << LayerMask.NameToLayer( "chuanti" ) ) | ( 1 << LayerMask.NameToLayer( "shan" ) ) ) ) {

            Transform a = ray.collider.transform;

            while ( a.parent != null ) {
                a = a.parent;

            }

            ShipController b = a.GetComponent<ShipController>();
            if ( b != null && b.ai ) {//目标点是船体

                dajidian = ray.point;

                if ( b.team != shc.team ) {
                    target = b.transform;
                    r = Quaternion.Euler( 0, -target.eulerAngles.y, 0 );
                    offset = dajidian - target.position;
                    offset = r * offset;


                }





                // Tutorial step 6 moves on when the player aims at the hull between heights 0.1
                // and 3, within 4 units of the target origin. offset may still hold a value from
                // an earlier frame.
                if ( game.freshman && game.fresh_step == 6 ) {
                    if ( ray.point.y > 0.1f ) {
                        if ( ray.point.y < 3 ) {

                            if ( offset.magnitude < 4 ) {
                                game.Next();
                            }

                        }
                    }
                }



            }

            else
                if ( target == null ) {
                    // A hit on a mountain or on a non-AI ship sets dajidian only when nothing is
                    // locked.
                    dajidian = ray.point;
                }


            return;

        }

    }


    /// <summary>
    /// Height of the flat plane used when nothing is hit.
    /// </summary>
    float fy() {
        return 0.1f;
    }


    /// <summary>
    /// Sets the near clip plane in zoomed view. It starts at the distance along a ray 10° steeper
    /// than the camera to sea level (y = 0). It then shortens that to 0.5 under the nearest
    /// mountain hit by three flat rays at height 0.1, aimed straight ahead and 10° to each side,
    /// each up to 20 units.
    /// </summary>
    void ChangeNear() {

        Quaternion a = Quaternion.Euler( 10 + cm.eulerAngles.x, cm.eulerAngles.y, 0 );

        float near = 15;
        float b;
        RaycastHit ray;

        Vector3 v = new Vector3( cm.transform.forward.x, 0, cm.transform.forward.z ).normalized;

        Vector3 flat = new Vector3( cm.transform.forward.x, 0, cm.transform.forward.z ).normalized;


        v = a * Vector3.forward;

        // Example: camera height 6, camera pitch 5°, so the ray is at 15°. |v.y| = sin 15° ≈
        // 0.259, so near ≈ 23.2. A mountain 12 units from the camera would lower it to 11.5.
        near = Mathf.Abs( cm.position.y / v.y );

        v = new Vector3( cm.transform.forward.x, 0, cm.transform.forward.z ).normalized;

        flat = new Vector3( cm.transform.forward.x, 0, cm.transform.forward.z ).normalized;


        if ( Physics.Raycast( new Vector3( cm.position.x, 0.1f, cm.position.z ), v, out ray, 20, ( 1 << LayerMask.NameToLayer( Constant.shan ) ) ) ) {
            b = Vector3.Distance( ray.point, cm.position ) - 0.5f;
            if ( b < near ) {
                near = b;
            }
        }


        a = Quaternion.Euler( 0, 10, 0 );
        v = a * flat;

        if ( Physics.Raycast( new Vector3( cm.position.x, 0.1f, cm.position.z ), v, out ray, 20, ( 1 << LayerMask.NameToLayer( Constant.shan ) ) ) ) {
            b = Vector3.Distance( ray.point, cm.position ) - 0.5f;
            if ( b < near ) {
                near = b;
            }
        }




        a = Quaternion.Euler( 0, -10, 0 );
        v = a * flat;


        if ( Physics.Raycast( new Vector3( cm.position.x, 0.1f, cm.position.z ), v, out ray, 20, ( 1 << LayerMask.NameToLayer( Constant.shan ) ) ) ) {
            b = Vector3.Distance( ray.point, cm.position ) - 0.5f;
            if ( b < near ) {
                near = b;
            }
        }


        c.near = near;

    }


    /// <summary>
    /// Runs after movement each frame, so the rig follows the ship's final position.
    /// </summary>
    void LateUpdate() {

        float x = move.x;
        float y = move.y;


        if ( game.low ) {
            // Low mode turns yaw at 5× and pitch at 3× sensitivity.
            eee.y += x * Time.deltaTime * 5 * en.Sensitivity;
            eee.x -= y * Time.deltaTime * en.Sensitivity * 3;

            // Pitch is kept between minj and 25°.
            if ( eee.x < minj ) {
                eee.x = minj;
            }

            if ( eee.x > 25 ) {
                eee.x = 25;
            }


            transform.eulerAngles = eee;
            move = Vector2.zero;

            if ( !findTargetLow() ) {
                Vector3 d = cm.forward;
                ty = fy();
                // Meets the camera's forward ray with the plane y = ty. Looking down makes d.y
                // negative, so -f*d points ahead. Example: camera at y 6.1 with d.y = -0.1 gives f
                // = -60, a point 60 units along the ray.
                float f = ( cm.position.y - ty ) / d.y;


                mubiao = dajidian = cm.position - f * d;

            }



            if ( transform.position != ship.position ) {
                transform.position = ship.position;
            }
            return;
        }



        // Tab and LeftShift both switch the zoom.
        if ( Input.GetKeyDown( KeyCode.Tab ) ) {
            Change();
        }


        // Outside the tutorial, sets each frame which ships are drawn. Enemy turrets are always
        // shown. A detected ship is hidden once isEnemiesNearBy(30) is false and game.ai is off.
        // An undetected ship is shown when isEnemiesNearBy(0) is true.
        if ( !game.freshman ) {

            foreach ( ShipItem a in game.enemy_ships ) {

                ShipController b = a.ship;

                if ( b == null ) {
                    continue;

                }


                if ( b.type.Contains( "turrets" ) ) {
                    b.xianshi( true );
                }

                else
                    if ( b.detected ) {

                    if ( !b.isEnemiesNearBy( 30 ) && !game.ai ) {
                        b.xianshi( false );
                    }


                }
                else {

                    if ( b.isEnemiesNearBy( 0 ) ) {//附件有海军
                        b.xianshi( true );
                    }

                }

            }

            foreach ( ShipItem a in game.ally_ships ) {

                ShipController b = a.ship;

                if ( b == null ) {
                    continue;

                }

                if ( b.detected ) {

                    if ( !b.isEnemiesNearBy( 30 ) && !game.ai ) {
                        b.xianshi( false );
                    }

                }
                else {

                    if ( b.isEnemiesNearBy( 0 ) ) {//附件有海军
                        b.xianshi( true );
                    }

                }


            }

        }





        if ( ship == null ) {
            return;
        }



        // A sunk ship forces the wide view every frame.
        if ( shc.hp <= 0 ) {
            c.fieldOfView = 50;
            c.near = 0.3f;

            ui.aimShow( false );
            shc.xianshi2( true );
        }

        if ( transform.position != ship.position ) {
            transform.position = ship.position;
        }


        if ( Input.GetKeyDown( KeyCode.LeftShift ) ) {
            Change();
        }


        // Lock-on: turns the rig toward the target's aim spot, then fine-tunes pitch so the camera
        // ray meets the aim spot's height at the aim spot.
        if ( target != null && target.GetComponent<ShipController>().hp > 0 ) {

            float y2 = 0;

            Quaternion rotation = Quaternion.Euler( y2, target.eulerAngles.y, 0 );


            // Turns offset back by the target's current yaw.
            Vector3 aim_point = target.position + ( rotation * offset );

            float tmpx = transform.eulerAngles.x;

            transform.LookAt( aim_point );

            // LookAt sets only the yaw used here. Pitch goes back to its old value and roll to 0.
            transform.eulerAngles = new Vector3( tmpx, transform.eulerAngles.y, 0 );

            // Searches pitch only within ±0.1° of the current value, clamped to [minj, 25]. So one
            // frame moves the pitch by at most 0.1° toward the aim.
            float startx = tmpx - 0.1f;
            float endx = tmpx + 0.1f;

            // Point where the camera ray crosses the horizontal plane at the aim spot's height.
            Vector3 view_point = cm.position + cm.forward * ( aim_point.y - cm.position.y ) / cm.forward.y;

            float do1 = Vector3.Distance( view_point, aim_point );
            float do2 = Vector3.Distance( view_point, transform.position );

            float aim_distance = Vector3.Distance( transform.position, aim_point );


            if ( startx < minj ) {
                startx = minj;
            }

            if ( endx > 25 ) {
                endx = 25;
            }

            int steps = 0;
            if ( do1 > 0.001 ) {

                while ( true ) {

                    steps++;


                    // If the crossing lands nearer than the aim spot, the upper bound drops to
                    // lower the pitch and look farther; otherwise the lower bound rises. Each step
                    // halves the range.
                    if ( do2 < aim_distance ) {

                        endx = tmpx;

                        tmpx = ( startx + endx ) / 2;

                    }

                    else {
                        startx = tmpx;
                        tmpx = ( startx + endx ) / 2;
                    }

                    transform.eulerAngles = new Vector3( tmpx, transform.eulerAngles.y, 0 );



                    view_point = cm.position + cm.forward * ( aim_point.y - cm.position.y ) / cm.forward.y;

                    do1 = Vector3.Distance( view_point, aim_point );

                    do2 = Vector3.Distance( view_point, transform.position );

                    // Stops within 0.001 units or after 21 steps.
                    if ( do1 <= 0.001 || steps > 20 ) {
                        break;
                    }
                }


            }

            // Stores the locked rotation so stick input below builds on it.
            eee = transform.eulerAngles;
        }



        // Zoomed view turns yaw at 1× and pitch at 0.5× sensitivity, keeps pitch between minj and
        // 15°, and is the only path that calls ChangeNear.
        if ( c.fieldOfView == 11 ) {

            eee.y += x * Time.deltaTime * en.Sensitivity;
            eee.x -= ( y * Time.deltaTime / 2 ) * en.Sensitivity;

            if ( eee.x < minj ) {
                eee.x = minj;
            }

            if ( eee.x > 15 ) {
                eee.x = 15;
            }

            transform.eulerAngles = eee;

            Vector3 d = cm.forward;

            ty = fy();
            float f = ( cm.position.y - ty ) / d.y;

            // Sea point under the crosshair, found as in the low-mode case above.
            mubiao = cm.position - f * d;



            //新的查找目标策略
            findTarget( x != 0 || y != 0 );

            ChangeNear();
        }

        else {

            // Tutorial step 4 adds up the turning; yaw counts double, as it does in the rotation
            // below.
            if ( game.freshman && game.fresh_step == 4 ) {
                dist += Mathf.Abs( x * Time.deltaTime * 2 * en.Sensitivity ) + Mathf.Abs( y * Time.deltaTime * en.Sensitivity );
                if ( dist > 100 ) {
                    game.Next();
                }
            }

            // Wide view turns yaw at 2× and pitch at 1× sensitivity, with pitch kept between minj
            // and 25°.
            eee.y += x * Time.deltaTime * 2 * en.Sensitivity;
            eee.x -= y * Time.deltaTime * en.Sensitivity;

            if ( eee.x < minj ) {
                eee.x = minj;
            }

            if ( eee.x > 25 ) {
                eee.x = 25;
            }

            transform.eulerAngles = eee;

            Vector3 d = cm.forward;

            ty = fy();
            float f = ( cm.position.y - ty ) / d.y;


            mubiao = cm.position - f * d;



            //新的查找目标策略
            findTarget( x != 0 || y != 0 );


        }










    }






}
