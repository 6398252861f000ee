/*
 * Plays the closing story as a slide show. Start loads one texture per screen and the captions for
 * the chosen language, then starts the story music. Update fades the current screen in and out
 * through a shared alpha and watches for taps. A tap starts Story, which marks the screen hidden
 * so that Update fades it out and shows the next one. After the last screen, a tap leads back to
 * the menu level, and only Update advances currentScreen.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StoryEnd : MonoBehaviour {
 
	/// <summary>
	/// startScreen is the story number of the first screen, counted from 1. It picks the texture
	/// names and, less one, the caption index.
	/// </summary>
	public int startScreen;
	/// <summary>
	/// totalScreen is how many consecutive screens are shown, so startScreen + totalScreen - 1 must
	/// not exceed the 25 captions in either list.
	/// </summary>
	public int totalScreen;
	private float zero;
	private bool visible;
	private float alpha;
	private int currentScreen;
	/// <summary>
	/// touchID holds the index of the touch that most recently began. It starts at 5, so before any
	/// touch begins, an ending touch at a lower index does not count as a tap.
	/// </summary>
	private int touchID = 5;
	private AudioSource audioSource;
	private GUITexture storyGUI;
	private GUITexture blackGUI;
	private GUIText storyTextGUI;
	private PlayerOverview playerOverview;
	private Texture2D[] storyScreen;
	private string[] storyText;
	private AudioClip sound;
	private int count;
	private Touch touch;
	private int t;
	private int lang;
	
	
	public virtual void Start ()
	{
		GameObject.Destroy(GameObject.Find("tell_player").GetComponent(typeof(PlayerOverview)));
		gameObject.transform.position = new Vector3(0, 0, 0);
		audioSource = GameObject.Find("Tell").audio;
		storyTextGUI = (GUIText) GameObject.Find("story_text").GetComponent(typeof(GUIText));
		storyGUI = (GUITexture)transform.Find("story_screen").GetComponent(typeof(GUITexture));
		blackGUI = (GUITexture)transform.Find("black_screen").GetComponent(typeof(GUITexture));
		storyTextGUI.enabled = true;
		storyGUI.enabled = true;
		blackGUI.enabled = true;
		lang = PlayerPrefs.GetInt("language", 0);
		// Textures are named by story number. With startScreen 22 and totalScreen 3, this loads
		// story_22, story_23 and story_24 into slots 0 to 2.
		storyScreen = new Texture2D[totalScreen];
		int a = 0;
		while (a < totalScreen)
		{
			storyScreen[a] = (Texture2D)Resources.Load("story/story_" + (startScreen + a));
			a++;
		}
		// For any language other than 0, screens 22 and 24 are replaced by English versions; all
		// other screens are shared by both languages.
		if (lang != 0)
		{
			a = 0;
			while (a < totalScreen)
			{
				if (startScreen + a == 22 || startScreen + a == 24)
				{
					storyScreen[a] = (Texture2D)Resources.Load("story/story_en_" + (startScreen + a));
				}
				a++;
			}
		}
		sound = (AudioClip)Resources.Load("audio/story");
		// Language 0 selects the German captions and every other value the English ones; both
		// lists hold 25 entries in the same order.
		if (lang == 0)
		{
			storyText = new string[] {"Zu Beginn des 13. Jahrhunderts schicken die Grafen von Habsburg Vögte \nins Land, um die Urner, Schwyzer und Unterwaldner zu unterjochen.", "Im unwegsamen Schächental, umgeben von hohen Bergen mit weiss \nleuchtenden Schneespitzen, lebt der unbescholtene Bergbauer Wilhelm Tell.", "Tell ist öfters auf der Jagd. Ihm eilt der Ruf voraus, der beste Armbrustschuetze \nweit und breit zu sein.", "Einmal im Monat steigt Tell mit seinem Sohn Walter fuer Einkäufe im nahen \nAltdorf hinab ins Tal -\u0093 und so nimmt die Legende von Willhelm Tell ihren Lauf...", "Dieser Hut steht stellvertretend für mich, den Landvogt Hermann Gessler. \nWarum grüsst du ihn nicht?", "Das ist doch unsinnig! Einen Hut werde ich nie im Leben grüssen!", "Du missachtest meine Gesetze! Dafür sollst du die gerechte Strafe erhalten.\nIch habe gehört, du seist ein exzellenter SchÃ¼tze. Dies kannst du mir jetzt \nbeweisen: Schiesse diesen Apfel vom Kopf deines Sohnes! Triffst du, bist du frei.", "Gratulation! \nEin toller Schuss, Tell! Wie versprochen bist du jetzt ein freier Mann. \nDoch lass mich erfahren, was du mit dem zweiten Pfeil im Sinne hattest?", "Wenn mein erster Schuss meinen Sohn Walter getroffen hätte, so hätte mein \nzweiter Pfeil dein Herz durchbohrt, so wahr ich Tell heisse!", "Ergreift ihn! \nIm Kerker meiner Burg in Küssnacht sollst du bis ans Ende \ndeiner Tage über diese kühne Antwort nachdenken.", "Trotz Sturmwarnung lässt Gessler sein Schiff Richtung Küssnacht klar machen.", "Zusammen mit dem Gefangenen und seinen Soldaten rudert Gessler auf den \nVierwaldstättersee hinaus. Der Sturm wird immer stärker. Die Panik er-\ngreift Gessler: Tell, du bist so kräftig, nur du kannst uns retten, geh' an die Ruder!", "Tell packt das Ruder und schreit: Lasst uns das Ufer der Felsplatte \nam Axen ansteuern, dies ist unsere einzige Rettung\u001D!", "Die Felsplatte im Auge überlegt Tell nicht lange und nutzt die Gunst der Stunde.", "Er macht einen riesigen Satz ans Ufer und entkommt so Gessler \nund seinen Soldaten.", "Der einfache Bergbauer weiss, dass er und seine Familie nicht mehr \nsicher sind, solange Gessler noch am Leben ist.", "Er beschliesst, Rache zu nehmen und Gessler in der hohlen Gasse bei \nKüssnacht abzupassen. Denn eines ist er sich sicher: \nDurch diese hohle Gasse muss er kommen!", "Tell kennt die Gegend wie seine eigene Hosentasche. Sofort macht er sich \nauf den Weg, um Gessler an besagter Stätte aufzulauern.", "Endlich in der hohlen Gasse angekommen legt sich Tell auf die Lauer.", "Triff Gessler drei Mal um ihn zu besiegen. Aber Vorsicht vor den wilden Tieren!\nUm Gessler zu treffen, druecke den Richtungsknopf waehrend dem Schiessen \nnach links.", "AARGHH!", "Du hast Gessler besiegt!", "Deine Taten werden bekannt im ganzen Land. \nDank dir entledigt sich das Volk immer mehr der ungeliebten Vögte und \nkämpft für ein freies Land.", "Und so endet unsere Geschichte von Wilhelm Tell – doch der Kampf \nfür die Freiheit geht weiter...", "Hol' dir die fehlenden Bonuslevel, indem alle Edelweisse sammelst, \n8 die versteckten Ä\u0084pfel abschiesst und alle Level in der Expertenzeit schaffst."};
		}
		else
		{
			storyText = new string[] {"At the beginning of the 13th century, the Counts of Habsburg send reeves\nacross the land to subjugate the inhabitants of Uri, Schwyz and Nidwalden.", "In the almost impenetrable Schächental valley,\nsurrounded by high mountains with gleaming white snow-capped peaks,\nlives the respectable mountain farmer William Tell.", "Tell often goes hunting.\nHis reputation precedes him as the best crossbowman for miles around.", "Once a month, Tell takes his son Walter down into the valley\nto pick up provisions in nearby Altdorf â\u0080\u0093 and so the scene is set\nfor the legend of William Tell...", "This hat represents me, the reeve Hermann Gessler.\nWhy do you not bow before it?", "That is ridiculous!\nNever in my life will I bow before a hat!", "You dare to disobey my laws! You will receive your rightful punishment.\nI have heard that you are an excellent shot. Now is your chance to prove it:\nshoot this apple from your son's head! If you succeed you are free to go.", "Congratulations!\nAn excellent shot, Tell! As promised, you are a free man.\nBut tell me, what were you planning to do with the second bolt?", "If I had hit my son Walter with the first bolt, I would have pierced\nyour heart with the second, or my name is not Tell!", "Seize him! You can spend the rest of your life thinking about your bold answer\nin the dungeon of my castle in Küssnacht.", "Despite warnings of a storm,\nGessler has his ship readied for the journey to Küssnacht.", "Together with his prisoner William Tell and his soldiers, Gessler rows across\na choppy Lake Lucerne. The storm grows fiercer every minute.\nGessler panics: Tell, you are very strong, only you can save us. Take the oars!\u009C", "Tell grasps the oar and shouts:\nOur only chance is to head for the shore below the Axen cliffs!\u009C", "Tell seizes his chance.", "He leaps to shore and escapes from Gessler and his soldiers.", "The simple mountain farmer knows that he and his family\nwill never be safe as long as Gessler is alive.", "He decides to take revenge and wait for Gessler\non the Hohle Gasse road in Küssnacht.\nOne thing is for sure: Gessler must come along the Hohle Gasse!", "Tell knows the region like the back of his hand.\nHe immediately sets off to ambush Gessler as planned.", "Once he reaches the Hohle Gasse, Tell finds a place to lie in wait.", "Shoot Gessler three times to defeat him. But beware of the wild animals!\nTo hit him, press the left direction button while shooting.", "AARGHH!", "You have defeated Gessler!", "Your deeds will become famous throughout the entire country.\nThanks to you, the people increasingly throw off the shackles of the detested\nreeves and fight for a free country.", "And so ends the story of William Tell –\u0093 but the fight for freedom goes on...", "Access the missing bonus levels by collecting all edelweiss flowers,\nshooting the hidden apples and completing every level in expert time."};
		}
		audioSource.clip = sound;
		audioSource.Play();
	}
	
	
	public virtual void Update ()
	{
		// The next screen is swapped in only while hidden, with alpha below 0.1 and screens
		// remaining. Alpha starts at 0, so the first screen appears on the first frame.
		if (!(alpha >= 0.1f) && !visible && currentScreen != totalScreen)
		{
			storyGUI.texture = storyScreen[currentScreen];
			// Captions are indexed from 0 while screens are numbered from 1, so with startScreen
			// 22 and currentScreen 0 this reads caption 21.
			storyTextGUI.text = storyText[startScreen + currentScreen - 1];
			currentScreen++;
			visible = true;
		}
		// While visible, SmoothDamp moves alpha toward 0.5 with a smoothing time of 0.5 seconds,
		// keeping its velocity in zero. Because the approach slows near the target, alpha is
		// snapped to 0.5 once it passes 0.49.
		if (visible && !(alpha >= 0.5f))
		{
			alpha = Mathf.SmoothDamp(alpha, 0.5f, ref zero, 0.5f);
			if (!(alpha <= 0.49f))
			{
				alpha = 0.5f;
			}
		}
		else
		{
			// While hidden, alpha is moved with SmoothDamp and set to 0 once it is below 0.01,
			// which then lets the first branch load the next screen.
			if (!visible && !(alpha <= 0))
			{
				alpha = Mathf.SmoothDamp(alpha, zero, ref zero, 0.5f);
				if (!(alpha >= 0.01f))
				{
					alpha = 0;
				}
			}
		}
		count = Input.touchCount;
		t = 0;
		// A tap is a touch that ends at the same index where a touch last began; each such tap
		// starts Story.
		while (t < count)
		{
			touch = Input.GetTouch(t);
			if (touch.phase == TouchPhase.Began)
			{
				touchID = t;
			}
			if (touch.phase == TouchPhase.Ended && touchID == t)
			{
				StartCoroutine(Story());
			}
			t++;
		}
		Color textColor = storyTextGUI.material.color;
		// Caption alpha is twice the screen alpha, so at alpha 0.5 the caption is fully opaque
		// while the screen texture colour has alpha 0.5.
		textColor.a = alpha * 2;
		storyTextGUI.material.color = textColor;
		Color screenColor = storyGUI.color;
		screenColor.a = alpha;
		storyGUI.color = screenColor;
	}
	
	
	/// <summary>
	/// Story only darkens the black overlay and marks the screen hidden; the fade and the swap to
	/// the next screen happen in Update. Once the last screen has been shown, it waits half a
	/// second and loads menu_level.
	/// </summary>
	public virtual IEnumerator Story ()
	{
		Color black = blackGUI.color;
		black.a = 0.5f;
		blackGUI.color = black;
		visible = false;
		if (currentScreen == totalScreen)
		{
			yield return new WaitForSeconds(0.5f);
			Application.LoadLevel("menu_level");
		}
		yield break;
	}
}
