/*
 * Plays a ship's death and revival. Start spawns a hidden copy of
 * GameController.instance.ship_boom as a child at the local origin. die shows that copy, makes the
 * rigidbody kinematic and, for ships whose type does not contain "turrets", sets dead so Update
 * sinks and spins tt; relive undoes these steps. Player ships also report each change to
 * GameController.instance.ui and hide left_p, right_p and forward_p on death. Start must run
 * before die or relive, because both use g.
 */
using UnityEngine;

public class ShipAnimation : MonoBehaviour {
	bool dead;

    public Transform tt;
	void Start () {
		dead = false;
		g = Instantiate( GameController.instance.ship_boom) as GameObject;
		g.transform.parent = transform;
		g.transform.localPosition = Vector3.zero;
		g.transform.localEulerAngles = Vector3.zero;
		g.SetActiveRecursively( false );
	}
   public  void relive(){

        if (tt == null)
        {
            tt = GetComponentInChildren<MeshCollider>().transform;
        }
        tt.localPosition = Vector3.zero;
        tt.localEulerAngles = Vector3.zero;

		dead = false;
		rigidbody.isKinematic = false;

		GetComponent<ShipController>().relive();
		g.SetActiveRecursively( false );
		if( GetComponent<ShipController>().isPlayer){
			GameController.instance.ui.Die(false);
		}
    }

	GameObject g;
    public void die()
    {
		if( GetComponent<ShipController>().isPlayer){
			
			GameController.instance.ui.Die(true);
			
			GetComponent<ShipController>().left_p.active = false ;
			GetComponent<ShipController>().right_p.active = false;
			GetComponent<ShipController>().forward_p.active = false;
			
		}
		
		g.SetActiveRecursively( true );
		rigidbody.isKinematic = true;
		
		AudioManager.Instance.Die(Vector3.Distance(transform.position , GameController.instance.ship.transform.position));

        if (!GetComponent<ShipController>().type.Contains("turrets"))
        {
            dead = true;

            zuo = 1;
            // Random.Range with ints returns 0 to 99, so the odd values, half of them, give -1.
            if (Random.Range(0, 100) % 2 == 1)
            {
                zuo = -1;
            }
            if (tt == null)
            {
                tt = GetComponent<ShipController>().paokong.transform;
            }
        }
    }
	float zuo ;


    void Update()
    {

        if (dead )
        {
            tt.position -= new Vector3(0, 0.5f * Time.deltaTime, 0);
            // Sinks 0.5 units and turns zuo * 18 degrees (90 / 5) about Z each second.
            tt.eulerAngles += new Vector3(0, 0, zuo *  (Time.deltaTime * 90 / 5));
          
        }
    }


      


}
