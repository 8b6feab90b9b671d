// Stand-in for the game's Flurry analytics wrapper FlurryLogger: each event is logged with its parameters.
using UnityEngine;

public class FlurryLogger : jalriNor.Cs.Singleton<FlurryLogger>
{
	static void Log(string name, params object[] args)
	{
		Debug.Log("[flurry] " + name + (args.Length > 0 ? " " + string.Join(" ", args) : ""));
	}

	public void Tutorial(string step) { Log("Tutorial", step); }
	public void Level_Play_First(int level) { Log("Level_Play_First", level); }
	public void Level_Play_Replay(int level) { Log("Level_Play_Replay", level); }
	public void Level_Play_Failed(int level) { Log("Level_Play_Failed", level); }
	public void Level_Complete_First(int level) { Log("Level_Complete_First", level); }
	public void Coins_Out(string type, int coin) { Log("Coins_Out", type, coin); }
	public void Golds_Out(string type, int diamond) { Log("Golds_Out", type, diamond); }
	public void Coins_Purchased(int gameDays, int level, string source, string amount) { Log("Coins_Purchased", gameDays, level, source, amount); }
	public void Golds_Purchased(int gameDays, int level, string source, string amount) { Log("Golds_Purchased", gameDays, level, source, amount); }
	public void Coins_Consume(int gameDays, int level, string type, int coin) { Log("Coins_Consume", gameDays, level, type, coin); }
	public void First_Golds_Consume(int gameDays, int level, string type, int diamond) { Log("First_Golds_Consume", gameDays, level, type, diamond); }
	public void Ship_Purchase(string ship) { Log("Ship_Purchase", ship); }
	public void VideoWatch(int type) { Log("VideoWatch", type); }
	public void DailyBonus_Open(int day) { Log("DailyBonus_Open", day); }
	public void LimitedOffer_Open(int hourLeft) { Log("LimitedOffer_Open", hourLeft); }
	public void LimitedOffer_Purchase(int diamond, int hours) { Log("LimitedOffer_Purchase", diamond, hours); }
	public void PVP_Click() { Log("PVP_Click"); }
	public void PVP_Register() { Log("PVP_Register"); }
	public void Rate_Click() { Log("Rate_Click"); }
}
