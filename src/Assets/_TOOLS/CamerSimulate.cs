/*
 * Drives random idle motion. With move set, it alternates a pause, in which jixieshou spins about
 * Y, with travel along speed that stops near left or right. With only xuanzhuan set, jixieshou
 * alternates spinning and resting. Phases last a random 1 to 5 s.
 */
using UnityEngine;

public class CamerSimulate : MonoBehaviour
{
    public Transform left;
    public Transform right;
    public Transform target;
    public Transform jixieshou;
    public Vector3 speed;
    public float time;
    public float xuanzhuan_time;
    private bool stop = false,stop_xuanzhuan=false;
    public bool move = false,xuanzhuan=false;
    private GameController game;
    private float xuanzhuan_speed;
	void Start ()
	{
        if (target == null) {
            target = transform;
        }
        if(move)
            target.position = new Vector3(target.position.x, target.position.y, Random.Range(left.position.z + 2, right.position.z - 2));
	    // Movement opens with a pause that lasts for the inspector's time. xuanzhuan_speed starts
	    // at 0, so this first pause does not spin.
	    stop = true;
        game = GameController.instance;
	}

    private void randomTime()
    {
        // The 5f selects the float overload, so any value from 1 to 5 can come out.
        time = Random.Range(1, 5f);
    }

    private void randomXuanzhuanTime() {
        xuanzhuan_time = Random.Range(1, 5f);
    }
	void Update ()
	{
        if (move)
        {
            if (stop)
            {
                time -= Time.deltaTime;
                jixieshou.eulerAngles += new Vector3(0,xuanzhuan_speed, 0)*Time.deltaTime;
                if (time <= 0)
                {
                    stop = !stop;
                    randomTime();
                    // Only z is randomized, to 0.7–1.5 units per second, and any x and y on speed
                    // still apply. Random.Range(0,100) excludes 100, so the sign flips half the
                    // time.
                    speed.z = Random.Range(0.7f, 1.5f);
                    if (Random.Range(0, 100) % 2 == 0)
                        speed.z *= -1;
                }
            }
            else
            {
                if (speed.z > 0)
                {
                    target.position += speed * Time.deltaTime;
                    if (Vector3.Distance(target.position, right.position) < 2)
                    {
                        target.position = right.position - new Vector3(0, 0, 2f);
                        // Zeroing time ends the travel phase on this frame.
                        time = 0;
                    }
                }
                else
                {
                    target.position += speed * Time.deltaTime;
                    if (Vector3.Distance(target.position, left.position) < 2)
                    {
                        target.position = left.position + new Vector3(0, 0, 2f);
                        time = 0;
                    }
                   
                }
                time -= Time.deltaTime;
                if (time <= 0)
                {
                    stop = !stop;
                    randomTime();
                    xuanzhuan_speed=Random.Range(10,40f);
                    if(Random.Range(0,100)%2==0)
                        xuanzhuan_speed*=-1;
                }
            }
        }
        else {
            if (xuanzhuan)
            {
                // stop_xuanzhuan starts false, so this mode first spins at speed 0; a new speed is
                // picked only when a rest ends.
                if (stop_xuanzhuan)
                {
                    xuanzhuan_time -= Time.deltaTime;
                    if (xuanzhuan_time <= 0)
                    {
                        stop_xuanzhuan = !stop_xuanzhuan;
                        randomXuanzhuanTime();
                        xuanzhuan_speed = Random.Range(10, 40f);
                        if (Random.Range(0, 100) % 2 == 0)
                            xuanzhuan_speed *= -1;
                    }
                }
                else {
                    jixieshou.eulerAngles += new Vector3(0, xuanzhuan_speed, 0) * Time.deltaTime;
                    xuanzhuan_time -= Time.deltaTime;
                    if (xuanzhuan_time <= 0)
                    {
                        stop_xuanzhuan = !stop_xuanzhuan;
                        randomXuanzhuanTime();
                    }
                }
            }
        }

	}
}
