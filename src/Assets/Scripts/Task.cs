/*
 * Collects one match's results. Win and KillAll set flags, the Kill methods count kills by
 * category, and setHpLeft stores a value. getInfo packs them into a string-keyed dictionary and
 * reads GameController.instance.time at the moment it is called, so call it when time_remaining
 * should be captured.
 */
using System.Collections.Generic;


public class Task {
    private bool og_win;
    private bool kill_all;
    private float kill_turrets;
    private float kill_bb;
    private float kill_dd;
    private float kill_ca;
    private float og_hp_left;



    public Task()
    {

    }

    public void Win()
    {
        og_win = true;
    }
    public void KillAll()
    {
        kill_all = true;
    }
    public void KillTureets()
    {
        kill_turrets ++;
    }
    public void Killdd()
    {
        kill_dd ++;
    }
    public void Killbb()
    {
        kill_bb ++;
    }
    public void Killca()
    {
        kill_ca ++;
    }
    public void setHpLeft(float hp)
    {
        og_hp_left = hp;
    }

    /// <summary>
    /// Each call builds a new dictionary; counts are floats, so "kill_dd" after two Killdd calls
    /// holds 2.
    /// </summary>
    public Dictionary<string, object> getInfo()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("og_hp_left", og_hp_left);
        dict.Add("og_win", og_win); ;
        dict.Add("kill_all", kill_all); ;
        dict.Add("kill_turrets", kill_turrets); ;
        dict.Add("kill_bb", kill_bb); ;
        dict.Add("kill_dd", kill_dd);
        dict.Add("kill_ca", kill_ca);
        dict.Add("time_remaining", GameController.instance.time);
        return dict;

    }
}
