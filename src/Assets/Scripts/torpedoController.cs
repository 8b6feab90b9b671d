/*
 * Fires torpedo volleys from a ship. Start copies damage, reload, damage variation, lifetime and
 * count from the root ShipController, and disables the component when the count is zero. kaipao
 * chooses launch point t1 or t2 by the side of the heading the target lies on. It rejects targets
 * near the bow or stern, then either sends a network call or spawns a fan of torpedoes. LateUpdate
 * runs the cooldown down and lets AI ships fire at a lead point.
 */
using UnityEngine;

public class torpedoController : MonoBehaviour {

    public float radius;
    public float dispear_time;
    public float fudong;
    public float interval;
    int num;

    public Transform t1;
    public Transform t2;

    public float time = 3.0f;

    public float shanghai = 50;

    float speed = 7.0f;
    GameController game;

    ShipController ship;
    
    // Use this for initialization
    void Start () {
        game = GameController.instance;
        Transform p = transform;
        while(p.parent!=null){
            p = p.parent;
        }
        
        if(p.GetComponent<ShipController>()!=null){ //根据船参数设定值
            ship = p.GetComponent<ShipController>();
            shanghai = ship.yulei_dam;
            interval = ship.yulei_reload_time;
            fudong = ship.yulei_fudong;
            dispear_time = ship.yulei_dispear_time;
			
            num = ship.yulei_num;
        }

        if(num == 0){
            this.enabled = false;
        }

        // In a non-ai game the first shot waits a full reload interval; with ai on, time keeps its
        // inspector value, 3 by default.
        if(!game.ai)time = interval;
    }

    /// <summary>
    /// Flips the sign of a when a and b have opposite signs; for example (2, -1) gives -2, and a
    /// zero product returns a unchanged.
    /// </summary>
    float tonghao(float a,float b){
        if(a*b<0)return -a;
        return a;
    }


    // for Ai
    public void refresh(){
        // Clears the cooldown so the next pd or kaipao check can pass at once.
        time = 0;
    }

    /// <summary>
    /// Runs the same test as kaipao without firing: false while cooling down or when
    /// ship.paokong.mubiao lies within 30 degrees of straight ahead or astern.
    /// </summary>
    public bool pd(){
        if(time>0)return false;
        Vector3 mubiao = ship.paokong.mubiao;
        mubiao.y =0;
        
        Vector3 w;
        if(Vector3.Cross(transform.forward,(mubiao-transform.position).normalized).y>0){
            w = t2.position;
        }else{
            w = t1.position;
        }
        
        Vector3 handu = (mubiao-transform.position).normalized;

        Vector3 shen = handu;
		Vector3 c = new Vector3(0,0,1);
		Quaternion rq = Quaternion.Euler(transform.eulerAngles);
		c = rq*c;

        float x =Vector3.Dot(shen,c);
        // Angle in degrees between the target direction and the ship's forward; for example 90
        // passes, while 20 or 165 fail.
        float y = Mathf.Acos(Vector3.Dot(shen.normalized,c.normalized))*Mathf.Rad2Deg;
        if(y <30 || Mathf.Abs(180-y) <30){
            return false;
        }
        return true;
    }

    public int kaipao(Vector3 mubiao){

        // Returns 0 while cooling down, -1 when the angle rejects the shot, and 1 after firing or
        // sending the request.
        if(time>0)return 0;
        mubiao.y =0;
        
        Vector3 w;
        if(Vector3.Cross(transform.forward,(mubiao-transform.position).normalized).y>0){
            w = t2.position;
        }else{
            w = t1.position;
        }
        
        Vector3 handu = (mubiao-transform.position).normalized;

        Vector3 shen = handu;

		Vector3 c = new Vector3(0,0,1);
		Quaternion rq = Quaternion.Euler(transform.eulerAngles);
		c = rq*c;

        float x =Vector3.Dot(shen,c);
        float y = Mathf.Acos(Vector3.Dot(shen.normalized,c.normalized))*Mathf.Rad2Deg;
        if(y <30 || Mathf.Abs(180-y) <30){
            return -1;
        }

        
        

        // From here the aim vector starts at the chosen launch point, not the ship's origin.
        handu = mubiao-w;
        
        if(game.ai == false){
            int zhuan = Saber.Constant.MyUtil.DirectionToInt(handu);
            ship.en.en.cellCall("shootTorpedo",zhuan);
            // Networked path: a direction code goes out through cellCall and no torpedo spawns
            // here; the cooldown gets an extra 0.5 seconds.
            time = interval + 0.5f;
			
        }else{
            if (!ship.ai)
				AudioManager.Instance.Yulei();
            float xx = handu.x;
            float zz = handu.z;
            

            for(int i=0;i<num;i++){

                // Spreads num torpedoes evenly from -5 to +5 degrees; num=3 gives -5, 0 and 5, and
                // num=1 fires straight.
                float sita = num > 1 ? Mathf.Deg2Rad*(-5.0f+(10.0f/(num-1))*i) : 0;
                
                // Rotates the aim vector by sita about the vertical axis in the XZ plane.
                Vector3 taoyu =  new Vector3(xx*Mathf.Cos(sita)-zz*Mathf.Sin(sita),0,xx*Mathf.Sin(sita)+zz*Mathf.Cos(sita)).normalized;
                GameObject tt = GameController.instance.getYulei(w+taoyu*0.1f);
                
                // Damage is shanghai times a random factor between 1-fudong and 1+fudong, times 1
                // plus the ship's damage buff.
                tt.GetComponent<torpedo>().go(w+taoyu*0.1f,taoyu,dispear_time,shanghai*Random.Range(1-fudong,1+fudong)*(1+ship.buff_damage),speed);
                tt.GetComponent<torpedo>().player = !ship.ai;
            }
            
            

            
            time = interval ;
        }

        return 1;
    }

    // Update is called once per frame
    void LateUpdate () {

        // time keeps falling below zero while idle, which is fine because only time>0 blocks
        // firing.
        time-= Time.deltaTime;
        if(ship.ai){
            if(ship.target!=null && ship.hp >0){
                
                float dis = (ship.target.position -ship.transform.position).magnitude;
                if(dis<= ship.attack_distance && time<=0 ){
					
                    Vector3 handu = (ship.target.position -ship.transform.position).normalized;
                    
                    // Fires only when no shan-layer object blocks the line and no object on the
                    // ship's own layer lies between a point 2 units ahead and the target.
                    if(!Physics.Linecast(transform.position+Vector3.up*0.1f,ship.target.position+Vector3.up*0.1f,1<<LayerMask.NameToLayer(Constant.shan)) &&
                        !Physics.Linecast(transform.position+handu*2,ship.target.position,1<<ship.gameObject.layer)){ 
                        // Integer Random.Range gives a multiplier from 3 to 9, so the aim point is
                        // the target's position plus 3 to 9 times its velocity.
                        kaipao(ship.target.position+ship.target.GetComponent<ShipController>().velocity*Random.Range(3,10));
                    }    
                
                }
            }
        }
        
    }
}
