/*
 * Sets up one level sign: at start it reads this level's achievement flags and the player's totals
 * from the parent LevelLoader, picks a texture offset that shows the earned badges, and decides
 * whether the level is unlocked. Unlocked signs light up and play a timed appear animation,
 * steered by saved "furthestLevel" and handler flags, and three groups of bonus-level objects are
 * shown the same way. Awake must run before Start, since Start uses the loader reference and the
 * zero-based level index it sets. Select passes the index, unlocked state and built hint text back
 * to the loader.
 */
using UnityEngine;
using System;

[Serializable]
public class LevelController : MonoBehaviour
{
	public int level;
	
	public int unlockLevel;
	
	public int unlockPoints;
	
	public int unlockTime;
	
	public int unlockApple;
	
	private float[] levelSpawnArray;
	
	private LevelLoader levelLoader;
	
	private Light levelLight;
	
	private bool unlocked = true;
	
	private string levelName;
	
	private int currentTime;
	
	private int targetTime;
	
	private int currentPoints;
	
	private int targetPoints;
	
	private bool played;
	
	private bool apple;
	
	private bool[] achievementUnlocked;
	
	private int achievementCode;
	
	private Vector2 offset;
	
	private string unlockText;
	
	private int lang;
	
	private GameObject homeBtn;
	
	public virtual void Awake ()
	{
		levelLoader = (LevelLoader)transform.parent.GetComponent(typeof(LevelLoader));
		levelLight = (Light)transform.Find("light").GetComponent(typeof(Light));
		lang = PlayerPrefs.GetInt("language", 0);
		achievementUnlocked = new bool[3];
		// Turns the inspector's one-based level into the zero-based index used for the loader
		// calls, PlayerPrefs keys and the delay table; an inspector value of 8 becomes 7, the
		// index tied to the unlockGame check.
		level--;
		// Delay in seconds before a sign's animator is enabled, indexed by zero-based level; its
		// 25 entries cover indexes 0 to 24, matching the furthestLevel <= 24 guard.
		levelSpawnArray = new float[]{0, 2.5f, 2.25f, 1.75f, 2, 2.25f, 2.25f, 1.5f, 2.75f, 3.5f, 2, 1.5f, 1.5f, 2, 2, 1.25f, 1.5f, 2, 2, 1.75f, 2, 3.5f, 1.75f, 2, 2};
		homeBtn = GameObject.FindGameObjectWithTag("Finish");
	}
	
	public virtual System.Collections.IEnumerator Start ()
	{
		achievementUnlocked = levelLoader.GetAchievement(level);
		// Each of the eight flag combinations maps to one offset; offset starts at (0, 0), so
		// single-axis assignments keep zero on the other axis, e.g. only flag 0 set gives (0.25,
		// 0).
		if (achievementUnlocked[0])
		{
			if (achievementUnlocked[1])
			{
				if (achievementUnlocked[2])
				{
					offset = new Vector2(0.75f, -0.5f);
				}
				else
				{
					offset.y = -0.5f;
				}
			}
			else if (achievementUnlocked[2])
			{
				offset = new Vector2(0.5f, -0.5f);
			}
			else
			{
				offset.x = 0.25f;
			}
		}
		else if (achievementUnlocked[1])
		{
			if (achievementUnlocked[2])
			{
				offset = new Vector2(0.25f, -0.5f);
			}
			else
			{
				offset.x = 0.5f;
			}
		}
		else if (achievementUnlocked[2])
		{
			offset.x = 0.75f;
		}
		transform.Find("schild/screen").renderer.material.SetTextureOffset("_MainTex", offset);
		// A threshold of zero means no requirement. unlockLevel is one-based, so unlockLevel 3
		// checks whether zero-based level 2 was played.
		if (unlockLevel != 0 && !levelLoader.GetPlayed(unlockLevel - 1))
		{
			unlocked = false;
		}
		if (unlockPoints != 0 && unlockPoints > levelLoader.GetCurrentPointsTotal())
		{
			unlocked = false;
		}
		if (unlockTime != 0 && unlockTime > levelLoader.GetTimeTotal())
		{
			unlocked = false;
		}
		if (unlockApple != 0 && unlockApple > levelLoader.GetAppleTotal())
		{
			unlocked = false;
		}
		if (level == 7 && !(LevelLoader.unlockGame))
		{
			unlocked = false;
		}
		if (!unlocked)
		{
			((Animator)GetComponent(typeof(Animator))).active = false;
		}
		else
		{
			if (PlayerPrefs.GetInt("isUnlocked" + level) == 0 && level > 11)
			{
				print("its the first time");
				PlayerPrefs.SetInt("isUnlocked" + level, 1);
			}
			levelLight.intensity = 8;
			// Levels below furthestLevel appear at full size at once; the level equal to it
			// animates only while animationHandler is 0, and the flag is then set so later loads
			// show it at full size without waiting.
			if (level <= PlayerPrefs.GetInt("furthestLevel") - 1)
			{
				transform.localScale = new Vector3(2, 2, 2);
			}
			if (level == PlayerPrefs.GetInt("furthestLevel"))
			{
				if (PlayerPrefs.GetInt("animationHandler") == 0 && PlayerPrefs.GetInt("furthestLevel") <= 24)
				{
					yield return new WaitForSeconds(levelSpawnArray[level]);
					((Animator)GetComponent(typeof(Animator))).enabled = true;
					if (PlayerPrefs.GetInt("furthestLevel") != 0)
					{
						PlayerPrefs.SetInt("animationHandler", 1);
					}
				}
				if (PlayerPrefs.GetInt("animationHandler") == 1)
				{
					transform.localScale = new Vector3(2, 2, 2);
				}
			}
		}
		// Reaching furthestLevel 3, 12 or 22 clears bonusLevelHandler, so the next bonus group, at
		// 5, 14 or 25, plays its staggered 0.5 second appear animation once when that level is
		// reached.
		if (PlayerPrefs.GetInt("furthestLevel") == 3 || PlayerPrefs.GetInt("furthestLevel") == 12 || PlayerPrefs.GetInt("furthestLevel") == 22)
		{
			PlayerPrefs.SetInt("bonusLevelHandler", 0);
		}
		if (PlayerPrefs.GetInt("furthestLevel") >= 5)
		{
			if (PlayerPrefs.GetInt("furthestLevel") == 5 && PlayerPrefs.GetInt("bonusLevelHandler") == 0)
			{
				foreach (GameObject bonuslvl in levelLoader.aryBonusLvlA)
				{
					bonuslvl.active = true;
					yield return new WaitForSeconds(0.5f);
					((Animator)bonuslvl.GetComponent(typeof(Animator))).enabled = true;
					PlayerPrefs.SetInt("bonusLevelHandler", 1);
				}
			}
			foreach (GameObject bonuslvl in levelLoader.aryBonusLvlA)
			{
				bonuslvl.active = true;
				bonuslvl.transform.localScale = new Vector3(2, 2, 2);
			}
		}
		if (PlayerPrefs.GetInt("furthestLevel") >= 14)
		{
			if (PlayerPrefs.GetInt("furthestLevel") == 14 && PlayerPrefs.GetInt("bonusLevelHandler") == 0)
			{
				foreach (GameObject bonuslvlB in levelLoader.aryBonusLvlB)
				{
					bonuslvlB.active = true;
					yield return new WaitForSeconds(0.5f);
					((Animator)bonuslvlB.GetComponent(typeof(Animator))).enabled = true;
					PlayerPrefs.SetInt("bonusLevelHandler", 1);
				}
			}
			foreach (GameObject bonuslvl in levelLoader.aryBonusLvlB)
			{
				bonuslvl.active = true;
				bonuslvl.transform.localScale = new Vector3(2, 2, 2);
			}
		}
		if (PlayerPrefs.GetInt("furthestLevel") >= 25)
		{
			if (PlayerPrefs.GetInt("furthestLevel") == 25 && PlayerPrefs.GetInt("bonusLevelHandler") == 0)
			{
				foreach (GameObject bonuslvlC in levelLoader.aryBonusLvlC)
				{
					bonuslvlC.active = true;
					yield return new WaitForSeconds(0.5f);
					((Animator)bonuslvlC.GetComponent(typeof(Animator))).enabled = true;
					PlayerPrefs.SetInt("bonusLevelHandler", 1);
				}
			}
			foreach (GameObject bonuslvl in levelLoader.aryBonusLvlC)
			{
				bonuslvl.active = true;
				bonuslvl.transform.localScale = new Vector3(2, 2, 2);
			}
		}
		// For an unlocked level one past the loader's last level the coroutine ends here, so no
		// hint text is built.
		if (levelLoader.GetLastLevel() + 1 == level && unlocked)
		{
			yield break;
		}
		// Hint lines are appended in order; lang 0 gives German text, any other value English.
		if (unlockPoints != 0)
		{
			unlockText = lang != 0 ? unlockText + "FIND " + unlockPoints + " EDELWEISS\nTO UNLOCK!\n" : unlockText + "FINDE " + unlockPoints + " EDELWEISS\nZUM FREISPIELEN!\n";
		}
		if (unlockTime != 0)
		{
			unlockText = lang != 0 ? unlockText + "COMPLETE " + unlockTime + " LEVELS IN\nEXPERT TIME!\n" : unlockText + "BEENDE " + unlockTime + " LEVELS IN\nEXPERTENZEIT!\n";
		}
		if (unlockApple != 0)
		{
			unlockText = lang != 0 ? unlockText + "FIND " + unlockApple + " APPLES\nTO UNLOCK!" : unlockText + "FINDE " + unlockApple + " AE" + "\u0084" + "PFEL\nZUM FREISPIELEN!";
		}
		// Replaces any text built above rather than appending to it.
		if (level == 7 && !(LevelLoader.unlockGame))
		{
			unlockText = lang != 0 ? "UNLOCK THE GAME!\n" : "SCHALTE DAS SPIEL \n FREI \n";
		}
	}
	
	public virtual void Select ()
	{
		levelLoader.Select(level, unlocked, unlockText);
	}
}
