using UnityEngine;

/// <summary>
/// The map that holds the level tiles. It writes each level's goals for the level scenes, answers
/// the tiles' questions about saved progress and opens the level a tile selects.
/// </summary>
[System.Serializable]
public class LevelLoader : MonoBehaviour
{
	public GameObject[] aryBonusLvlA = new GameObject[0];
	
	public GameObject[] aryBonusLvlB = new GameObject[0];
	
	public GameObject[] aryBonusLvlC = new GameObject[0];
	
	// The full game. There is no store here, so nothing sets it and the eighth tile stays locked.
	public static bool unlockGame;
	
	// Goal points and expert time in seconds, indexed by the 0-based level.
	public int[] targetPoints = new int[0];
	
	public int[] targetTime = new int[0];
	
	public GUIText hintText;
	
	public virtual void Awake ()
	{
		// Resets a time scale of 0 left behind by a pause, overview or story in the level scene.
		Time.timeScale = 1;
		for (int i = 0; i < targetPoints.Length; i++)
		{
			PlayerPrefs.SetInt("targetPoints" + i, targetPoints[i]);
			PlayerPrefs.SetInt("targetTime" + i, targetTime[i]);
		}
	}
	
	/// <summary>
	/// The badges for points, expert time and apple. A best time of 0 means not finished.
	/// </summary>
	public virtual bool[] GetAchievement (int level)
	{
		int time = PlayerPrefs.GetInt("currentTime" + level);
		return new bool[] {
			PlayerPrefs.GetInt("currentPoints" + level) >= PlayerPrefs.GetInt("targetPoints" + level),
			time != 0 && time <= PlayerPrefs.GetInt("targetTime" + level),
			PlayerPrefs.GetInt("apple" + level) == 1 };
	}
	
	public virtual bool GetPlayed (int level)
	{
		return PlayerPrefs.GetInt("played" + level) == 1;
	}
	
	public virtual int GetLastLevel ()
	{
		return PlayerPrefs.GetInt("lastLevel");
	}
	
	public virtual int GetCurrentPointsTotal ()
	{
		int total = 0;
		for (int i = 0; i < targetPoints.Length; i++) total += PlayerPrefs.GetInt("currentPoints" + i);
		return total;
	}
	
	public virtual int GetTimeTotal ()
	{
		return CountAchievement(1);
	}
	
	public virtual int GetAppleTotal ()
	{
		return CountAchievement(2);
	}
	
	private int CountAchievement (int badge)
	{
		int total = 0;
		for (int i = 0; i < targetPoints.Length; i++) if (GetAchievement(i)[badge]) total++;
		return total;
	}
	
	/// <summary>
	/// Opens the level's scene, named as PlayerStats parses it, or shows why it is locked.
	/// </summary>
	public virtual void Select (int level, bool unlocked, string text)
	{
		if (unlocked) Application.LoadLevel("level_" + (level + 1).ToString("00"));
		else hintText.text = text;
	}
}
