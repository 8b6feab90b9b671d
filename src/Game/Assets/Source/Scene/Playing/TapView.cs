/*
 * Plays a short frame sequence at a tap point. move places the object at the UI-world position of
 * a screen point and shows views[0]. Update then switches to the next view every jiange seconds
 * and, after the last one, hides them all and disables itself. Awake sets count to views.Length,
 * so nothing plays before move.
 */
using UnityEngine;
using System.Collections;

public class TapView : MonoBehaviour {
    public GameObject[] views;

    int count;

    float time = 0;
    public float jiange = 0.05f;

	void Awake () {
        count = views.Length;
	}

    public static Vector3 WorldToUI(Vector3 point){
        Vector3 r = UICamera.currentCamera.ScreenToWorldPoint(point);
		r.z = 0;
		return r;
	}

    public void move(Vector2 p)
    {
        transform.position = WorldToUI(p);
		time = 0;
		for (int i = 1; i < views.Length; i++){
			views[i].SetActiveRecursively(false);
		}
		count = 0;
		enabled = true;
		views[0].SetActiveRecursively(true);
    }

	IEnumerator doit(Vector2 p){
		yield return 1;
	}
	
	// Update is called once per frame
	void Update () {
        if (count >= views.Length)
        {
            this.enabled = false;
			for (int i = 0;i<views.Length;i++){
				views[i].SetActiveRecursively(false);
			}
            return;
        }
        time += Time.deltaTime;
        int c = count;
        if (time > jiange)
        {
            time = 0;
            count++;
        }
        if (c != count)
        {
            views[c].SetActiveRecursively(false);
            if (count < views.Length)
            {
                views[count].SetActiveRecursively(true);
            }
        }
	}
}
