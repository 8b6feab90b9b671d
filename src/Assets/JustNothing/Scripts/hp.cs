/*
 * Pins a UILabel above target t, drifting up 0.1 screen heights per second and fading in the
 * second half of its life; it is destroyed after duration seconds or once t is null, so go must
 * set t first.
 */
using UnityEngine;

public class hp : MonoBehaviour {

	private Transform t;
	public float duration  = 1;
	float time;
	
	public void go(Transform t ){
		
		this.t = t;
		time = 0;
		GetComponent<UILabel>().alpha = 1;
	}

	public void LateUpdate(){
		if( t == null ){
			Destroy(gameObject );
			return;
		}
		time += Time.deltaTime;
		if( time >= duration ) {
			Destroy(gameObject);
		}
		
		Vector3 v = Camera.mainCamera.WorldToScreenPoint(t.position+Vector3.up*1.5f);
		
		GetComponent<UILabel>().enabled =  v.z > 0;
		
		if( time > duration/2f){
			// Example: duration 1 and time 0.6 give alpha 0.2.
			GetComponent<UILabel>().alpha = (duration-time)/duration/2f;	
		}
		
		Vector2 v2 = new Vector2(v.x/Screen.width , v.y/Screen.height );
		
		GetComponent<UIAnchor>().relativeOffset = v2 +new Vector2( 0 , 0.1f ) * time;
	}
}
