/*
 * Moves a launched torpedo in a straight line. Hit checks and lifetime run only while
 * GameController.instance.ai is set. go aims and arms the torpedo. Each Update sphere-casts a
 * short distance ahead against two layers. On impact, or when the timer runs out, it hands the
 * object back through addYule and damages the root ShipController it struck.
 */
using UnityEngine;

public class torpedo : MonoBehaviour {

    public float speed = 3.0f;
    Vector3 dir;
    public GameObject tx;

    float dispear_time;
    float shanghai;

	public int ship_id;
	public bool player = false;

	private Vector3 s_position;
	private int ll;

	public void go(Vector3 position,Vector3 dir,float dispear_time,float shanghai,float speed){
        this.dispear_time = dispear_time;
        // dir holds the full velocity, direction times speed, so both Update and calcPosition move
        // at speed units per second.
        this.dir = dir.normalized*speed;
        this.shanghai = shanghai;
        this.speed = speed;
        transform.position = position;

        s_position = position;
        
        transform.LookAt(position+dir);
        
        tx.SetActiveRecursively(true);
	}

    /// <summary>
    /// Predicts the position after time seconds from the launch point, using the velocity set in
    /// go.
    /// </summary>
    public Vector3 calcPosition(float time){
        return s_position+dir*time;
    }
    // Use this for initialization
	public void Awake () {
        tx.SetActiveRecursively(false);
        // Bit mask of the chuanti layer and the Constant.shan layer, used by the sphere cast.
        ll = 1 << LayerMask.NameToLayer("chuanti") | 1 << LayerMask.NameToLayer(Constant.shan);
	}
	
	void Start () {
        
	}

    void Update () {	  
        if(GameController.instance.ai){

            Ray r = new Ray(transform.position,dir);

            RaycastHit rh;
            if(Physics.SphereCast(r,0.2f,out rh,0.5f,ll)){
                GameController.instance.addYule(this.gameObject);
                GameObject baozha = GameController.instance.getbaozha(transform.position);

                Transform t = rh.transform;
                
                // The collider hit may sit on a child, so walk up to the root to find the
                // ShipController.
                while(t.parent!=null){
                    
                    t = t.parent;
                }

                if(t.GetComponent<ShipController>()!=null){ 

                    float damm = t.GetComponent<ShipController>().dam(shanghai);
                    if(damm>0 && player){
                    	GameController.instance.ui.addHPAI(t.GetComponent<ShipController>(),Mathf.FloorToInt(shanghai));
                	}
                }
                // After a hit the method returns before moving, so the torpedo does not advance
                // that frame.
                return;
            }

            dispear_time-=Time.deltaTime;




            if(dispear_time <=0){
                GameController.instance.addYule(this.gameObject);
            }
            
            
        }


        transform.position+=dir*Time.deltaTime;
	}
}
