/*
 * While GameController.time is negative, shows floor(-time) when it is below 10 (for example, -3.4
 * shows 3). Once time reaches 0, it plays the start sound, shows "GO", enables TweenAlpha and
 * stops updating. It hides itself in AI games.
 */
using UnityEngine;
public class daojishi : MonoBehaviour {
    public  GameController game;
    UILabel txt;
	// Use this for initialization
	void Start () {
        game = GameController.instance;
        txt = this.GetComponent<UILabel>();
        if(game.ai)
            this.gameObject.active = false;
	}
	
	// Update is called once per frame
	void Update () {
        if (game.time < 0f)
        {
            int num = Mathf.FloorToInt(-game.time);
            if (num < 10)
            {
                txt.text = "" + num;
            }
            else
            {
                txt.text = "";
            }
        }
        else
        {
            AudioManager.Instance.GameStart();
            txt.text = "GO";
            GetComponent<TweenAlpha>().enabled = true;
            enabled = false;
        }
	}
}
