/*
 * Update waits until the player moves past this object's starting x, or acts at once when
 * displayAtEnd is set, and then calls Enable. Enable hides level GUI in the end case, loads the
 * screen textures, captions and story music, pauses game time and starts Story. Each Story run
 * fades the current screen out, then either swaps in the next screen and fades it in, or after the
 * last screen restores time and destroys this object. In the end case, the tap after the last
 * screen loads the menu level instead. Taps and Fire1 start further runs.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StoryLocal : MonoBehaviour {
 
	/// <summary>
	/// startScreen is the story number of the first screen, counted from 1, and also, less one, the
	/// first caption index; totalScreen screens follow it.
	/// </summary>
	public int startScreen;
	public int totalScreen;
	/// <summary>
	/// displayAtEnd starts the story on the first frame instead of waiting for the player, and
	/// makes the final tap load the menu level.
	/// </summary>
	public bool displayAtEnd;
	/// <summary>
	/// alpha is the shared fade value: 0 is hidden and 0.5 is fully shown, with captions drawn at
	/// twice this alpha.
	/// </summary>
	public float alpha;
	public int currentScreen;
	private int touchID = 5;
	private Transform tellPlayer;
	private PlayerStats playerStats;
	private AudioSource audioSource;
	private GUITexture storyGUI;
	private GUITexture blackGUI;
	private GUIText storyTextGUI;
	private Texture2D[] storyScreen;
	private string[] storyText;
	private AudioClip soundOld;
	private AudioClip soundNew;
	private bool isEnabled = false;
	/// <summary>
	/// storyX is the trigger position, taken from this object's x in Awake before Enable moves the
	/// object to the origin.
	/// </summary>
	private float storyX;
	private float startTime;
	private float zero;
	private bool visible;
	private int count;
	private Touch touch;
	private int t;
	private float f;
	private int lang;
	private bool inputMouse;
	private int i;
	private float lastTime;
	private bool canStory;
	/// <summary>
	/// delay is true only while no Story run is in progress, which keeps overlapping runs from
	/// starting.
	/// </summary>
	private bool delay = true;
	
	
	public virtual void Awake ()
	{
		tellPlayer = GameObject.FindGameObjectWithTag("Player").transform;
		if (!displayAtEnd)
		{
			storyX = transform.position.x;
		}
		lang = PlayerPrefs.GetInt("language", 0);
	}
	
	
	public virtual void Update ()
	{
		if (!isEnabled)
		{
			// The player must be strictly to the right of storyX. isEnabled then keeps Enable from
			// running again.
			if (!(tellPlayer.position.x <= storyX) && !displayAtEnd)
			{
				Enable();
			}
			else
			{
				if (displayAtEnd)
				{
					Enable();
				}
			}
		}
		else
		{
			count = Input.touchCount;
			t = 0;
			while (t < count)
			{
				touch = Input.GetTouch(t);
				if (touch.phase == TouchPhase.Began)
				{
					touchID = t;
				}
				if (touch.phase == TouchPhase.Ended && touchID == t)
				{
					// A tap counts only after the fade-in has finished. Lerp clamps its factor, so
					// the fade ends on exactly 0.5 and this exact comparison can succeed.
					if (storyGUI.color.a == 0.5f)
					{
						StartCoroutine(Story());
					}
				}
				t++;
			}
			// Fire1 skips the alpha check, but delay in Story still stops a press during a fade
			// from starting a second run.
			if (Input.GetButtonDown("Fire1"))
			{
				StartCoroutine(Story());
			}
		}
	}
	
	
	public virtual void Enable ()
	{
		int a;
		GameObject o;
		if (displayAtEnd)
		{
			Destroy(GameObject.Find("playerOverview(Clone)"));
			GameObject.Find("playerGUI(Clone)").SetActive(false);
			a = 0;
			// GameObject.Find returns only active objects, so once the first match is deactivated
			// the second pass can find another one. Up to two such overlays are hidden.
			while (a <= 1)
			{
				o = GameObject.Find("texBlackBlend(Clone)");
				if (o != null)
				{
					o.SetActive(false);
				}
				a++;
			}
		}
		gameObject.transform.position = new Vector3(0, 0, 0);
		playerStats = (PlayerStats)tellPlayer.GetComponent(typeof(PlayerStats));
		audioSource = tellPlayer.Find("Tell").audio;
		storyTextGUI = (GUIText) GameObject.Find("story_text").GetComponent(typeof(GUIText));
		storyGUI = (GUITexture)transform.Find("story_screen").GetComponent(typeof(GUITexture));
		blackGUI = (GUITexture)transform.Find("black_screen").GetComponent(typeof(GUITexture));
		storyTextGUI.enabled = true;
		storyGUI.enabled = true;
		blackGUI.enabled = true;
		// Screen textures follow story numbers (story_ plus startScreen + s). For any language
		// other than 0, screens 22 and 24 use English versions.
		storyScreen = new Texture2D[totalScreen];
		int s = 0;
		while (s < totalScreen)
		{
			storyScreen[s] = (Texture2D)Resources.Load("story/story_" + (startScreen + s));
			s++;
		}
		if (lang != 0)
		{
			s = 0;
			while (s < totalScreen)
			{
				if (startScreen + s == 22 || startScreen + s == 24)
				{
					storyScreen[s] = (Texture2D)Resources.Load("story/story_en_" + (startScreen + s));
				}
				s++;
			}
		}
		// The level's current music is kept so Story can restore it after the last screen of a
		// mid-level story.
		soundOld = audioSource.clip;
		soundNew = (AudioClip)Resources.Load("audio/soundtrack_storysound");
		// Language 0 selects the German captions and every other value the English ones; each list
		// has 25 entries.
		if (lang == 0)
		{
			storyText = new string[] {"Zu Beginn des 13. Jahrhunderts schicken die Grafen von Habsburg Vögte \nins Land, um die Urner, Schwyzer und Unterwaldner zu unterjochen.", "Im unwegsamen Schächental, umgeben von hohen Bergen mit weiss \nleuchtenden Schneespitzen, lebt der unbescholtene Bergbauer Wilhelm Tell.", "Tell ist öfters auf der Jagd. Ihm eilt der Ruf voraus, der beste Armbrustschütze \nweit und breit zu sein.", "Einmal im Monat steigt Tell mit seinem Sohn Walter für Einkäufe im nahen \nAltdorf hinab ins Tal –\u0093 und so nimmt die Legende von Willhelm Tell ihren Lauf...", "Dieser Hut steht stellvertretend für mich, den Landvogt Hermann Gessler. \nWarum grüsst du ihn nicht?", "Das ist doch unsinnig! Einen Hut werde ich nie im Leben grüssen!", "Du missachtest meine Gesetze! Dafür sollst du die gerechte Strafe erhalten. \nIch habe gehört, du seist ein exzellenter Schütze. Dies kannst du mir jetzt \nbeweisen: Schiesse diesen Apfel vom Kopf deines Sohnes! Triffst du, bist du frei.", "Gratulation! \nEin toller Schuss, Tell! Wie versprochen bist du jetzt ein freier Mann. \nDoch lass mich erfahren, was du mit dem zweiten Pfeil im Sinne hattest?", "Wenn mein erster Schuss meinen Sohn Walter getroffen hätte, so hätte mein \nzweiter Pfeil dein Herz durchbohrt, so wahr ich Tell heisse!", "Ergreift ihn! \nIm Kerker meiner Burg in Küssnacht sollst du bis ans Ende \ndeiner Tage über diese kühne Antwort nachdenken.", "Trotz Sturmwarnung lässt Gessler sein Schiff Richtung Küssnacht klar machen.", "Zusammen mit dem Gefangenen und seinen Soldaten rudert Gessler auf den \nVierwaldstättersee hinaus. Der Sturm wird immer stärker. Die Panik er-\ngreift Gessler: Tell, du bist so kräftig, nur du kannst uns retten, geh' an die Ruder!", "Tell packt das Ruder und schreit: Lasst uns das Ufer der Felsplatte \nam Axen ansteuern, dies ist unsere einzige Rettung.", "Die Felsplatte im Auge überlegt Tell nicht lange und nutzt die Gunst der Stunde.", "Er macht einen riesigen Satz ans Ufer und entkommt so Gessler \nund seinen Soldaten.", "Der einfache Bergbauer weiss, dass er und seine Familie nicht mehr \nsicher sind, solange Gessler noch am Leben ist.", "Er beschliesst, Rache zu nehmen und Gessler in der hohlen Gasse bei \nKüssnacht abzupassen. Denn eines ist er sich sicher: \nDurch diese hohle Gasse muss er kommen!", "Tell kennt die Gegend wie seine eigene Hosentasche. Sofort macht er sich \nauf den Weg, um Gessler an besagter Stätte aufzulauern.", "Endlich in der hohlen Gasse angekommen legt sich Tell auf die Lauer.", "Triff Gessler drei Mal um ihn zu besiegen. Aber Vorsicht vor den wilden Tieren!\nUm Gessler zu treffen, drücke den Richtungsknopf während dem Schiessen \nnach links.", "AARGHH!", "Du hast Gessler besiegt!", "Deine Taten werden bekannt im ganzen Land. \nDank dir entledigt sich das Volk immer mehr der ungeliebten Vögte und \nkämpft für ein freies Land.", "Und so endet unsere Geschichte von Wilhelm Tell – doch der Kampf \nfür Freiheit geht weiter...", "Hol' dir die fehlenden Bonuslevel, sammle alle Edelweisse, \n8 finde die versteckten Ä\u0084pfel und schaffe alle Level in der Expertenzeit."};
		}
		else
		{
			storyText = new string[] {"At the beginning of the 13th century, the Counts of Habsburg send reeves\nacross the land to subjugate the inhabitants of Uri, Schwyz and Nidwalden.", "In the almost impenetrable Schächental valley,\nsurrounded by high mountains with gleaming white snow-capped peaks,\nlives the respectable mountain farmer William Tell.", "Tell often goes hunting.\nHis reputation precedes him as the best crossbowman for miles around.", "Once a month, Tell takes his son Walter down into the valley\nto pick up provisions in nearby Altdorf – and so the scene is set\nfor the legend of William Tell...", "This hat represents me, the reeve Hermann Gessler.\nWhy do you not bow before it?", "That is ridiculous!\nNever in my life will I bow before a hat!", "You dare to disobey my laws! You will receive your rightful punishment.\nI have heard that you are an excellent shot. Now is your chance to prove it:\nshoot this apple from your son's head! If you succeed you are free to go.", "Congratulations!\nAn excellent shot, Tell! As promised, you are a free man.\nBut tell me, what were you planning to do with the second bolt?", "If I had hit my son Walter with the first bolt, I would have pierced\nyour heart with the second, or my name is not Tell!", "Seize him! You can spend the rest of your life thinking about your bold answer\nin the dungeon of my castle in Küssnacht.", "Despite warnings of a storm,\nGessler has his ship readied for the journey to Küssnacht.", "Together with his prisoner William Tell and his soldiers, Gessler rows across\na choppy Lake Lucerne. The storm grows fiercer every minute.\nGessler panics: Tell, you are very strong, only you can save us. Take the oars.", "Tell grasps the oar and shouts:\n\u009COur only chance is to head for the shore below the Axen cliffs!", "Tell seizes his chance.", "He leaps to shore and escapes from Gessler and his soldiers.", "The simple mountain farmer knows that he and his family\nwill never be safe as long as Gessler is alive.", "He decides to take revenge and wait for Gessler\non the Hohle Gasse road in Küssnacht.\nOne thing is for sure: Gessler must come along the Hohle Gasse!", "Tell knows the region like the back of his hand.\nHe immediately sets off to ambush Gessler as planned.", "Once he reaches the Hohle Gasse, Tell finds a place to lie in wait.", "Shoot Gessler three times to defeat him. But beware of the wild animals!\nTo hit him, press the left direction button while shooting.", "AARGHH!", "You have defeated Gessler!", "Your deeds will become famous throughout the entire country.\nThanks to you, the people increasingly throw off the shackles of the detested\nreeves and fight for a free country.", "And so ends the story of William Tell – but the fight for freedom goes on...", "Access the missing bonus levels by collecting all edelweiss flowers,\nshooting the hidden apples and completing every level in expert time."};
		}
		Vector3 position = transform.position;
		position.x = 0;
		transform.position = position;
		// A timeScale of 0 pauses the level while the story is shown, which is why Story times its
		// fades with realtimeSinceStartup instead of scaled time.
		Time.timeScale = 0;
		isEnabled = true;
		audioSource.clip = soundNew;
		audioSource.Play();
		// The first run's fade-out pass ends by loading the first screen, and its second pass
		// fades that screen in.
		StartCoroutine(Story());
	}
	
	
	public virtual IEnumerator Story ()
	{
		if (delay)
		{
			delay = false;
			// After the last screen, a mid-level story restores the level music and clears the
			// black overlay, while an end story loads the menu level. Otherwise the overlay is
			// darkened to alpha 0.5 for the next screen.
			if (currentScreen == totalScreen && !displayAtEnd)
			{
				audioSource.clip = soundOld;
				audioSource.Play();
				Color black = blackGUI.color;
				black.a = 0;
				blackGUI.color = black;
			}
			else
			{
				if (currentScreen == totalScreen && displayAtEnd)
				{
					Application.LoadLevel("menu_level");
				}
				else
				{
					Color black = blackGUI.color;
					black.a = 0.5f;
					blackGUI.color = black;
				}
			}
			canStory = false;
			visible = false;
			i = 0;
			// Each run makes two passes. The first fades out because visible is false; the second
			// fades in if the first pass loaded a new screen.
			while (i < 2)
			{
				// Each fade's clock starts when that fade starts.
				lastTime = Time.realtimeSinceStartup;
				while (f <= 1)
				{
					// f accumulates the real time elapsed since the last frame, so each fade lasts
					// about one second.
					f += Time.realtimeSinceStartup - lastTime;
					// With frames 0.25 s apart in real time, f runs 0.25, 0.5, 0.75, 1.0, 1.25. A
					// fade-in then gives alpha 0.125, 0.25, 0.375, 0.5, 0.5, ending on exactly 0.5
					// because Lerp clamps f above 1.
					if (!visible)
					{
						alpha = Mathf.Lerp(0.5f, 0, f);
					}
					else
					{
						alpha = Mathf.Lerp(0, 0.5f, f);
					}
					Color textColor = storyTextGUI.material.color;
					textColor.a = alpha * 2;
					storyTextGUI.material.color = textColor;
					Color screenColor = storyGUI.color;
					screenColor.a = alpha;
					storyGUI.color = screenColor;
					lastTime = Time.realtimeSinceStartup;
					yield return null;
				}
				// f is reset so the next fade starts from its beginning.
				f = 0;
				if (!visible)
				{
					// After the last screen has faded out, references to the loaded assets are
					// dropped so UnloadUnusedAssets can free them. Game time then resumes and this
					// object is destroyed.
					if (currentScreen == totalScreen)
					{
						soundOld = null;
						soundNew = null;
						storyScreen = null;
						Resources.UnloadUnusedAssets();
						Time.timeScale = 1;
						Destroy(gameObject);
					}
					else
					{
						storyGUI.texture = storyScreen[currentScreen];
						// Captions are indexed from 0 and screens from 1, so with startScreen 5
						// and currentScreen 0 this shows screen 5 with caption 4.
						storyTextGUI.text = storyText[startScreen + currentScreen - 1];
						currentScreen++;
						visible = true;
					}
				}
				i++;
			}
			// Only after both passes finish can another run start.
			canStory = true;
			delay = true;
		}
		yield break;
	}
}
