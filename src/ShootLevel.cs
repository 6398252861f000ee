/*
 * Treats each child of this object as a remaining enemy and shows that count on the enemy counter
 * every frame. Once no children remain, it removes the counter and starts the player's SaveExit
 * coroutine.
 */
using UnityEngine;

[System.Serializable]
public class ShootLevel : MonoBehaviour {
 
	private bool isParent;
	private int enemiesDead;
	private ShootLevel shootLevel;
	private PlayerStats playerStats;
	private bool oneTime = true;
	private int enemiesTotal;
	private GUIText totalEnemies;
	private bool destroyGUI = true;
	private int lang;
	
	
	public virtual void Awake ()
	{
		playerStats = (PlayerStats) GameObject.Find("CharacterControllerPlatformer").GetComponent(typeof(PlayerStats));
		totalEnemies = (GUIText) GameObject.Find("enemyCounter").GetComponent(typeof(GUIText));
		lang = PlayerPrefs.GetInt("language", 0);
	}
	
	
	public virtual void Update ()
	{
		enemiesTotal = gameObject.transform.childCount;
		// Only language codes 0 (German) and 1 (English) write the counter text; any other code
		// leaves it as it was.
		if (lang == 0)
		{
			if (totalEnemies != null)
			{
				totalEnemies.text = "Gegner: " + enemiesTotal;
			}
		}
		else
		{
			if (lang == 1)
			{
				if (totalEnemies != null)
				{
					totalEnemies.text = "Enemies: " + enemiesTotal;
				}
			}
		}
		// oneTime keeps SaveExit from starting again on later frames while the count stays at
		// zero.
		if (gameObject.transform.childCount == 0 && oneTime)
		{
			oneTime = false;
			RemoveGUI();
			StartCoroutine(playerStats.SaveExit());
		}
	}
	
	
	public virtual void RemoveGUI ()
	{
		if (destroyGUI)
		{
			Destroy(totalEnemies);
			destroyGUI = false;
		}
	}
}
