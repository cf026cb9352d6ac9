/*
 * Serializable store of player progress and settings, whose field initializers supply the starting
 * values.
 */
using System.Collections.Generic;

[System.Serializable]
public class WaterShooty_GameData
{
	public int currentLv = 1;
	public bool isShake = true;
	public int maxScore;
	public int index = 1;
	public int coinsCount;
	/// <summary>
	/// Kept as a string, starting at "0", rather than a number.
	/// </summary>
	public string currentIncome = "0";
	public int skinID = 2000;
	public int gunID = 1000;
	public int reviveCard = 1;
	public int invincibleCard = 1;
	public int getNewSkinLv = 3;
	/// <summary>
	/// Six flags each, with only the first entry true at start, in both skin lists.
	/// </summary>
	public List<bool> gunSkinList = new List<bool>() { true, false, false, false, false, false };
	public List<bool> playerSkinList = new List<bool>() { true, false ,false ,false ,false ,false};
}
