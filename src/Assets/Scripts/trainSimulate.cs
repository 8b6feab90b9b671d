/*
 * Moves the object back and forth between s and e. It waits stop_time at each end, then lerps
 * across over total_time seconds and reverses direction on each arrival.
 */
using UnityEngine;

public class trainSimulate : MonoBehaviour {

    public Transform s;
    public Transform e;

    public float total_time;
    public float stop_time;
    float time;
    bool stop;
    bool go;
    // Use this for initialization
    void Start () {
        // Starting at total_time makes the first wait last exactly stop_time, because the stop
        // phase ends at stop_time+total_time.
        time = total_time;
        transform.position = s.position;
        stop = true;
        go = true;
    }
	
    // Update is called once per frame
    void Update () {


        if(stop){
            time+=Time.deltaTime;
            if(time>=stop_time+total_time){
                stop = false;
                time = 0;
            }
        }else{

            time+=Time.deltaTime;
            if(time>total_time){
                time = total_time;
                stop = true;
            }

            if(go){
                transform.position = Vector3.Lerp(s.position,e.position,time/total_time);
            }else{
                transform.position = Vector3.Lerp(s.position,e.position,1-time/total_time);
            }

            if(stop){
                // Direction flips only on the frame that reaches the end, after the last lerp has
                // placed the object on the endpoint.
                go= !go;
            }
        }
    }
}
