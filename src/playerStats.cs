/*
 * Tracks the player's life, points, bolts and level time, keeps the heart and counter HUD up to
 * date, and handles pickups, damage, deaths, pausing and level completion. Awake gathers
 * components, audio clips and saved settings and derives the level number from the scene name.
 * Start then finds the HUD objects that Update refreshes every frame. Trigger and collision
 * callbacks dispatch on the other object's tag, either to pickup effects or to SubtractLife, which
 * hands off to Death at the last heart. Each death path and the finish path freeze time and spawn
 * a menu prefab, and SaveExit writes best results to PlayerPrefs keyed by currentLevel - 1;
 * sibling components are driven by SendMessage method names.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class PlayerStats : MonoBehaviour
{   
    InputController inputController;
    EnemyController enemyController;
    PhysicsTempleRun templeRun;

    /// <summary>
    /// Set in Awake when a PhysicsTempleRun component is present; it disables knockback.
    /// </summary>
    bool templeRunMode;

    BoatController boatController;
    /// <summary>
    /// Set only when no PhysicsTempleRun exists, so at most one of the two modes is on; it
    /// suppresses several animation messages.
    /// </summary>
    bool boatMode;

    GameObject storyEnd;
    GameObject item;
    GameObject mainCamera;
    CameraControllerPlatformer cameraControllerPlatformer;

    GameObject playerGUI;
    GameObject playerPause;
    GameObject guiSwiss;
    GameObject guiEng;
    GameObject but_tellCompleted;
    GUIText but_continue;

    GUIText boltsGUI;
    GUIText timeGUI;
    GUIText pointsGUI;

    /// <summary>
    /// Also indexes hearts: hearts[life - 1] is the last full heart. Only the death paths set it to
    /// 0; SubtractLife stops at 1.
    /// </summary>
    public int life;
    /// <summary>
    /// Must match the five-element hearts array built in Start, because AnimateLife("up") indexes
    /// hearts[life] while life &lt; maxLife.
    /// </summary>
    int maxLife = 5;
    int points;
    /// <summary>
    /// Pickups add 2 and BoltUsed removes 1, with no lower clamp.
    /// </summary>
    int bolts = 3;
    
    public int knockBackForce = 500;
    public float invincibleTime = 1;

    bool killed;
    /// <summary>
    /// True for invincibleTime seconds after a hit the player survives; blocks Knockback and
    /// SubtractLife and makes Update blink the renderer.
    /// </summary>
    bool isInvincible;
    int invincibleGleam;
    bool isAppleFound;
    bool deathScreenDisplayed;

    float lastlife;
    float liferepeat = 1;
    float lasthit;
    float hitrepeat = 1;
    bool walkingAway;

    public bool isGodModus;

    int currentLevel;

    float currentTime;
    float startTime;
    int targetTime;
    string seconds;
    int targetPoints;

    bool isPause;

    /// <summary>
    /// Loop counter kept as a field and shared by Start, AnimateLife, AddLife and SubtractLife.
    /// </summary>
    int i;
    /// <summary>
    /// 0 selects the German labels and 1 the English ones; any other value leaves the prefab texts
    /// unchanged.
    /// </summary>
    int lang;

    AudioClip edelweissSound;
    AudioClip chocolateSound;
    AudioClip cheeseSound;
    AudioClip killedSound;
    AudioClip boltsSound;
    AudioClip appleSound;
    AudioClip gotHitSound;

    float effect;
    float sound;

    ParticleSystem parsys_cheese;
    ParticleSystem parsys_boost;
    ParticleSystem parsys_cloud;

    GameObject parsys_edelweiss;

    public SkinnedMeshRenderer tellRenderer;
    Animator[] hearts;

    /// <summary>
    /// Lets SaveExit open the overview only once, even if Finish is triggered again.
    /// </summary>
    bool oneTime = true;

    public void Awake()
    {
        // Time.timeScale persists across scene loads, and the game-over, pause and finish screens
        // leave it at 0.
        Time.timeScale = 1;
        currentLevel = 25;

        templeRun = (PhysicsTempleRun)transform.GetComponent(typeof(PhysicsTempleRun));
        boatController = (BoatController)transform.GetComponent(typeof(BoatController));

        // Temple Run takes precedence when both components exist.
        if (templeRun != null) templeRunMode = true;        //detect Temple Run Mode
        else if (boatController != null) boatMode = true;   //detect Boat Mode

        inputController = (InputController)transform.GetComponent(typeof(InputController));
        parsys_cheese = (ParticleSystem)transform.FindChild("parsys_cheese").GetComponent(typeof(ParticleSystem));
        parsys_boost = (ParticleSystem)transform.FindChild("parsys_boost").GetComponent(typeof(ParticleSystem));

        mainCamera = GameObject.FindWithTag("MainCamera");

        storyEnd = GameObject.Find("storyEnd");

        edelweissSound = (AudioClip)Resources.Load("audio/edelweiss");
        chocolateSound = (AudioClip)Resources.Load("audio/chocolate_01");
        cheeseSound = (AudioClip)Resources.Load("audio/cheese");
        killedSound = (AudioClip)Resources.Load("audio/killed");
        gotHitSound = (AudioClip)Resources.Load("audio/gotHit");
        boltsSound = (AudioClip)Resources.Load("audio/bolts");

        // Parses the two characters at index 6 and 7 of the scene name, e.g. "07" gives 7; a
        // shorter name or non-digits there throws.
        currentLevel = int.Parse(Application.loadedLevelName.Substring(6, 2));

        // Keys are zero-based, so level 3 reads "targetTime2"; missing keys give 0.
        targetTime = PlayerPrefs.GetInt("targetTime" + (currentLevel - 1));
        targetPoints = PlayerPrefs.GetInt("targetPoints" + (currentLevel - 1));

        life = maxLife;

        startTime = Time.time;

        effect = PlayerPrefs.GetFloat("effect", 1);
        sound = PlayerPrefs.GetFloat("sound", 0.5f);

        // The child "Tell" audio source uses the music-style "sound" setting, while one-shot
        // effects use "effect".
        transform.Find("Tell").audio.volume = sound;
        lang = PlayerPrefs.GetInt("language");
    }

    public void Start()
    {
        playerGUI = GameObject.Find("playerGUI(Clone)");
        boltsGUI = (GUIText)GameObject.Find("txt_bolts").GetComponent(typeof(GUIText));
        timeGUI = (GUIText)GameObject.Find("txt_time").GetComponent(typeof(GUIText));
        pointsGUI = (GUIText)GameObject.Find("txt_points").GetComponent(typeof(GUIText));

        hearts = new Animator[5];
        hearts[0] = (Animator)GameObject.Find("heart_01").GetComponent(typeof(Animator));
        hearts[1] = (Animator)GameObject.Find("heart_02").GetComponent(typeof(Animator));
        hearts[2] = (Animator)GameObject.Find("heart_03").GetComponent(typeof(Animator));
        hearts[3] = (Animator)GameObject.Find("heart_04").GetComponent(typeof(Animator));
        hearts[4] = (Animator)GameObject.Find("heart_05").GetComponent(typeof(Animator));

        // Plays Heart_minus at normalized time 1, its end pose, on each of the life hearts; with
        // life 5 that is indices 0 to 4.
        for (i = 0; i <= life - 1; i++) hearts[i].Play("Heart_minus", 0, 1);    //inits hearts to max
    }

    /// <summary>
    /// Must run before life changes: "down" animates hearts[life - 1], the heart about to be lost,
    /// and "up" animates hearts[life], the one about to be gained. With life 3, "down" animates
    /// index 2 and the caller then sets life to 2.
    /// </summary>
    public void AnimateLife(object direction)
    {
        if (Equals(direction, "down")) hearts[life - 1].Play("Heart_plus", 0, -1);
        else if (Equals(direction, "up")) hearts[life].Play("Heart_minus", 0, -1);
        else if (Equals(direction, "allGone"))
        {
            for (i = 0; i <= life - 1; i++) hearts[i].Play("Heart_plus", 0, -1);
        }
        else Debug.LogError("Only  up ,  down  and  allGone  are allowed as parameters.");
    }

    public void Update()
    {
        // Paused time is excluded because Pause moves startTime forward.
        currentTime = Time.time - startTime;

        if (isInvincible == true)
        {
            invincibleGleam++;

            // The counter increments before the check, so the renderer toggles on every sixth
            // frame while invincible.
            if (invincibleGleam > 5)
            {
                if (tellRenderer.enabled == true) tellRenderer.enabled = false;
                else tellRenderer.enabled = true;

                invincibleGleam = 0;
            }
        }
        else
        {
            // Forces Tell visible again in case the last toggle left it hidden.
            tellRenderer.enabled = true;
            invincibleGleam = 0;
        }
        
        boltsGUI.text = GetBolts().ToString();
        timeGUI.text = GetCurrentTimeParsed();
        pointsGUI.text = GetCurrentPoints() + " / " + GetTargetPoints();
    }

    /// <summary>
    /// Unity runs an IEnumerator OnTriggerEnter as a coroutine, which is what allows the 0.2 s
    /// particle bursts below.
    /// </summary>
    public IEnumerator OnTriggerEnter(Collider col)
    {
        item = col.gameObject;
        string tag = item.tag;

        if (tag == "Cheese")
        {
            if (!boatMode) gameObject.SendMessage("PlayGetLifeAnimation");

            // Capped by AddLife, so a player at 4 of 5 gains only one heart.
            AddLife(2);
            audio.PlayOneShot(cheeseSound, effect);
            removeItem(item);
            
            /* PARTICLES */
            parsys_cheese.enableEmission = true;
            yield return new WaitForSeconds(0.2f);
            parsys_cheese.enableEmission = false;
        }
        else if (tag == "Chocolate")
        {
            gameObject.SendMessage("Boost");
            audio.PlayOneShot(chocolateSound, effect);
            removeItem(item);
            
            /* PARTICLES */
            parsys_boost.enableEmission = true;
            yield return new WaitForSeconds(0.2f);
            parsys_boost.enableEmission = false;
        }
        else if (tag == "Edelweiss")
        {
            points += 1;
            audio.PlayOneShot(edelweissSound, effect);
            removeItem(item);
        }
        else if (tag == "Bolts")
        {
            bolts += 2;
            audio.PlayOneShot(boltsSound, effect);
            // Tells the receiving component that bolts can be fired again after BoltUsed switched
            // them off at zero.
            gameObject.SendMessage("BoltsEnable", true);
            removeItem(item);
        }
        else if (tag == "enemy1")
        {
            // Enemies, bolts, sea gulls and boss barrels knock the player back before damage; fish
            // and rocks only damage.
            Knockback(col);
            StartCoroutine(SubtractLife(1));
        }
        else if (tag == "enemy2")
        {
            Knockback(col);
            StartCoroutine(SubtractLife(2));
        }
        else if (tag == "Bolt")
        {
            Knockback(col);
            StartCoroutine(SubtractLife(1));
        }
        else if (tag == "Fish")
        {
            StartCoroutine(SubtractLife(1));
        }
        else if (tag == "Sea Gull")
        {
            Knockback(col);
            StartCoroutine(SubtractLife(1));
        }
        else if (tag == "BossBarrel")
        {
            Knockback(col);
            StartCoroutine(SubtractLife(1));
        }
        else if (tag == "Rocks")
        {
            StartCoroutine(SubtractLife(1));
        }
        else if (tag == "Water")
        {
            StartCoroutine(WaterDeath());
        }
        else if (tag == "Spikes")
        {
            StartCoroutine(SpikeDeath());
        }
        else if (tag == "Finish")
        {
            StartCoroutine(SaveExit());
        }
        else if (tag == "Head")
        {
            // Only counts as a stomp when falling faster than 5 units per second; otherwise
            // touching a head does nothing.
            if (gameObject.rigidbody.velocity.y < -5)
            {
                // The EnemyController sits on the head object's parent.
                StartCoroutine(((EnemyController)item.transform.parent.GetComponent(typeof(EnemyController))).KillEnemyHead());
                Instantiate(Resources.Load("items/parsys_cloud"), new Vector3(transform.position.x, transform.position.y - 2, transform.position.z), Quaternion.identity);
                // Disabling the head collider keeps the same stomp from firing twice.
                item.collider.enabled = false;
                gameObject.SendMessage("HeadJump");
            }
        }
    }

    public void OnCollisionEnter(Collision collision)
    {
        // Rocks hurt both as triggers and as solid colliders.
        if (collision.gameObject.tag == "Rocks") StartCoroutine(SubtractLife(1));
    }

    public void Knockback(Collider col)
    {
        // Pushes away from the collider on x and upward, e.g. an enemy to the right gives (-500,
        // 500, 0); skipped while invincible, in god mode or in Temple Run mode.
        if (!isInvincible && !isGodModus && !templeRunMode)
        {
            if (col.transform.position.x > gameObject.transform.position.x) gameObject.rigidbody.AddForce(-knockBackForce, knockBackForce, 0);
            else gameObject.rigidbody.AddForce(knockBackForce, knockBackForce, 0);
            
            if (!boatMode) gameObject.SendMessage("GotHit");
        }
    }

    public void removeItem(GameObject item)
    {
        // Removing the collider first keeps the pickup from triggering again during its one-second
        // rise and shrink.
        Destroy(item.collider);
        // The item rises 3 units from where it is.
        iTween.MoveTo(item, item.transform.position + new Vector3(0, 3, 0), 1);
        iTween.ScaleTo(item, new Vector3(0, 0, 0), 1);
        
        /* PARTICLES EDELWEISS*/
        parsys_edelweiss = (GameObject)Instantiate(Resources.Load("items/parsys_edelweiss"), item.transform.position, Quaternion.identity);
    }

    public void AddLife(int n)
    {
        // Adds one heart per step until maxLife; the remaining steps do nothing.
        for (i = 0; i < n; i++)
        {
            if (life < maxLife)
            {
                AnimateLife("up");
                life++;
            }
        }
    }

    public IEnumerator SubtractLife(int n)
    {
        // While invincible or in god mode the hit has no effect at all, not even the cloud or
        // sound.
        if (!isInvincible && !isGodModus)
        {
            Instantiate(Resources.Load("items/parsys_cloud"), new Vector3(transform.position.x, transform.position.y + 2, transform.position.z), Quaternion.identity);
            transform.audio.PlayOneShot(gotHitSound, effect);

            for (i = 0; i < n; i++)
            {
                // Life never goes below 1 here; the step that would remove the last heart starts
                // Death instead. With life 2 and n = 2, the first step drops life to 1 and the
                // second starts Death.
                if (life > 1)
                {
                    AnimateLife("down");
                    life--;
                }
                else if (!killed)
                {
                    // StartCoroutine runs Death up to its first yield at once, so killed is
                    // already true for the remaining steps and the check below.
                    StartCoroutine(Death());
                }
            }

            if (!killed)
            {
                isInvincible = true;
                // Scaled seconds, so invincibility does not run out while the game is paused.
                yield return new WaitForSeconds(invincibleTime);
                isInvincible = false;
            }
        }
    }

    public IEnumerator Death()
    {
        // Runs before life is zeroed so "allGone" still animates every remaining heart.
        AnimateLife("allGone");
        killed = true;
        life = 0;

        /* ALL ENEMIES STOP FOLLOWING CHARACTER */
        // Retagging enemies from "enemy" to "Untagged" stops anything that looks them up by that
        // tag.
        GameObject[] gos = GameObject.FindGameObjectsWithTag("enemy");

        foreach (GameObject go in gos) go.tag = "Untagged";

        if(!boatMode) gameObject.SendMessage("DieAnimation");

        audio.PlayOneShot(killedSound, effect);

        // The same flag that the pause and menu screens set.
        inputController.isInMenu = true;

        mainCamera.SendMessage("CameraControllerStopSoft");

        yield return new WaitForSeconds(1);

        // Guards against a second game-over menu when another death coroutine also reaches this
        // point.
        if (!deathScreenDisplayed)
        {
            GameOverLanguage();
            deathScreenDisplayed = true;
        }
    }

    /// <summary>
    /// Unlike Death, sets no killed flag and keeps enemy tags; it disables the collider so no more
    /// triggers arrive, and it stops the camera hard.
    /// </summary>
    public IEnumerator WaterDeath()
    {
        AnimateLife("allGone");
        gameObject.collider.enabled = false;
        life = 0;

        audio.PlayOneShot(killedSound, effect);

        inputController.isInMenu = true;

        gameObject.rigidbody.velocity = new Vector3(0, 0, 0);
        gameObject.SendMessage("PlayWaterDeathAnimation");
        mainCamera.SendMessage("CameraControllerStopHard");

        yield return new WaitForSeconds(1);

        if (!deathScreenDisplayed)
        {
            GameOverLanguage();
            deathScreenDisplayed = true;
        }
    }

    /// <summary>
    /// Frees the rigidbody's constraints and pushes it so the body tumbles away, then waits three
    /// seconds before the game-over screen.
    /// </summary>
    public IEnumerator SpikeDeath()
    {
        AnimateLife("allGone");
        gameObject.collider.enabled = false;
        life = 0;

        audio.PlayOneShot(killedSound, effect);
        inputController.isInMenu = true;
        mainCamera.SendMessage("CameraControllerStopHard");
        gameObject.SendMessage("PlaySpikeDeathAnimation");
        gameObject.rigidbody.constraints = RigidbodyConstraints.None;
        gameObject.rigidbody.AddForce(3000, 3000, -1000);
        gameObject.collider.enabled = false;

        yield return new WaitForSeconds(3);

        if (!deathScreenDisplayed)
        {
            GameOverLanguage();
            deathScreenDisplayed = true;
        }
    }

    public void GameOverLanguage()
    {
        GameObject playerGameOver = null;
        GameObject restart = null;
        GUIText before = null;
        // Moving playerGUI to y = 1 is the same offset the pause menu uses while a menu is open.
        Vector3 guiPosition = playerGUI.transform.position;
        guiPosition.y = 1;
        playerGUI.transform.position = guiPosition;
        playerGameOver = (GameObject)Instantiate(Resources.Load("playerMenu/playerGameOver"), Vector3.zero, Quaternion.identity);
        // With timeScale 0, scaled WaitForSeconds calls no longer elapse.
        Time.timeScale = 0;
        restart = playerGameOver.transform.Find("restart").gameObject;
        before = (GUIText)restart.transform.Find("button").transform.Find("guiText").GetComponent(typeof(GUIText));
        if (lang == 0) before.text = "neustart";
        else if (lang == 1) before.text = "restart";
    }

    public void MenuPause()
    {
        // Toggles the pause state: resuming destroys the pause prefab, restores timeScale and the
        // GUI position and re-enables input; pausing does the reverse.
        if (isPause)
        {
            isPause = false;
            Destroy(playerPause);
            Time.timeScale = 1;
            Vector3 guiPosition = playerGUI.transform.position;
            guiPosition.y = 0;
            playerGUI.transform.position = guiPosition;
            inputController.isInMenu = false;
        }
        else
        {
            isPause = true;
            MenuPauseLanguage();
            Time.timeScale = 0;
            Vector3 guiPosition = playerGUI.transform.position;
            guiPosition.y = 1;
            playerGUI.transform.position = guiPosition;
            inputController.isInMenu = true;
        }
    }

    public void StoryEndCheck(bool fromPauseMenu)
    {
        // A scene with a storyEnd object plays its StoryLocal story instead of returning to the
        // menu, except when called from the pause menu.
        if (storyEnd != null && fromPauseMenu == false) ((StoryLocal)storyEnd.GetComponent(typeof(StoryLocal))).enabled = true;
        else Application.LoadLevel("menu_level");
    }

    public void MenuPauseLanguage()
    {
        GameObject restart = null;
        GUIText currentBefore = null;
        GameObject back = null;
        GUIText before = null;
        playerPause = (GameObject)Instantiate(Resources.Load("playerMenu/playerPause"), Vector3.zero, Quaternion.identity);
        restart = playerPause.transform.Find("restart").gameObject;
        currentBefore = (GUIText)restart.transform.Find("button").Find("guiText").GetComponent(typeof(GUIText));
        // Unlike restart, "back" is found by a scene-wide name search rather than inside the new
        // prefab.
        back = GameObject.Find("back");
        before = (GUIText)back.transform.Find("button").Find("guiText").GetComponent(typeof(GUIText));
        if (lang == 0)
        {
            currentBefore.text = "neustart";
            before.text = "zurück";
        }
        else if (lang == 1)
        {
            currentBefore.text = "restart";
            before.text = "back";
        }
    }

    public void Pause(float delta)
    {
        // delta is the Time.time when the pause began; paused at 40 and resumed at 50 adds 10 to
        // startTime, so currentTime skips those seconds.
        startTime += Time.time - delta;
    }

    public void BoltUsed()
    {
        bolts--;
        // Disabled at zero or below; pickups re-enable bolts with another BoltsEnable message.
        if (bolts <= 0)
        {
            gameObject.SendMessage("BoltsEnable", false);
        }
    }

    public void AppleFound()
    {
        appleSound = (AudioClip)Resources.Load("audio/apple");
        audio.PlayOneShot(appleSound, effect);
        isAppleFound = true;
    }

    public int GetCurrentPoints() { return points; }
    public int GetTargetPoints() { return targetPoints; }
    /// <summary>
    /// Whole seconds, as stored in PlayerPrefs and shown in the overview.
    /// </summary>
    public float GetCurrentTime() { return Mathf.Floor(currentTime); }
    public float GetTargetTime() { return Mathf.Floor(targetTime); }

    public string GetCurrentTimeParsed()
    {
        // For 125.7 s: seconds are floor(5.7) = 5 as "05", minutes are floor(2.095) = 2, giving
        // "2:05".
        seconds = string.Format("{0:00}", Mathf.Floor(currentTime % 60));

        return Mathf.Floor(currentTime / 60) + ":" + seconds;
    }

    public string GetTargetTimeParsed()
    {
        seconds = string.Format("{0:00}", Mathf.Floor(targetTime % 60));

        return Mathf.Floor(targetTime / 60) + ":" + seconds;
    }

    public int GetLife() { return life; }
    public int GetBolts() { return bolts; }
    public int GetCurrentLevel() { return currentLevel; }
    public bool GetApple() { return isAppleFound; }

    public IEnumerator SaveExit()
    {
        // Points are saved only when they beat the stored best.
        if (PlayerPrefs.GetInt("currentPoints" + (currentLevel - 1), 0) < points) PlayerPrefs.SetInt("currentPoints" + (currentLevel - 1), points);
        // A stored 0 counts as no time yet; otherwise only a faster run is saved, e.g. stored 90
        // and run 75 saves 75.
        if (PlayerPrefs.GetInt("currentTime" + (currentLevel - 1), 0) > GetCurrentTime() || PlayerPrefs.GetInt("currentTime" + (currentLevel - 1), 0) == 0) PlayerPrefs.SetInt("currentTime" + (currentLevel - 1), (int)GetCurrentTime());

        if (isAppleFound) PlayerPrefs.SetInt("apple" + (currentLevel - 1), 1);

        PlayerPrefs.SetInt("played" + (currentLevel - 1), 1);
        PlayerPrefs.SetInt("lastLevel", currentLevel - 1);

        // furthestLevel advances at most to 25, and advancing also resets animationHandler and
        // sets masteredLevel.
        if (PlayerPrefs.GetInt("furthestLevel") < currentLevel && currentLevel <= 25)
        {
            PlayerPrefs.SetInt("furthestLevel", currentLevel);
            PlayerPrefs.SetInt("animationHandler", 0);
            PlayerPrefs.SetInt("masteredLevel", 1);
        }

        mainCamera.SendMessage("Outro");
        yield return new WaitForSeconds(5);

        // From here on currentTime holds the stored best time rather than this run's time, so the
        // overview shows the best.
        currentTime = PlayerPrefs.GetInt("currentTime" + (currentLevel - 1), 0);

        Time.timeScale = 0;
        inputController.isInMenu = true;

        if (oneTime)
        {
            ShowPlayerOverview();
            oneTime = false;
        }
    }

    public void ShowPlayerOverview()
    {
        GameObject playerOverview = null;

        GUITexture[] achievements = null;
        GUIText pointsText = null;
        GUIText currentTimeText = null;
        GUIText targetTimeText = null;
        GUIText appleText = null;

        string currentTimeString = null;
        string targetTimeString = null;
        string appleString = null;

        playerOverview = (GameObject)Instantiate(Resources.Load("playerMenu/playerOverview"), Vector3.zero, Quaternion.identity);
        pointsText = (GUIText)GameObject.Find("points").GetComponent(typeof(GUIText));
        currentTimeText = (GUIText)GameObject.Find("currentTime").GetComponent(typeof(GUIText));
        targetTimeText = (GUIText)GameObject.Find("targetTime").GetComponent(typeof(GUIText));
        appleText = (GUIText)GameObject.Find("txtApple").GetComponent(typeof(GUIText));

        guiSwiss = GameObject.Find("Texte");
        guiEng = GameObject.Find("Texte_en");

        but_tellCompleted = GameObject.Find("Tell_completed");
        but_continue = (GUIText)GameObject.Find("guiText").GetComponent(typeof(GUIText));

        achievements = new GUITexture[3];
        // Achievement icons are looked up as achievement_1 to achievement_3.
        for (int i = 0; i < 3; i++) achievements[i] = (GUITexture)GameObject.Find("achievement_" + (i + 1)).GetComponent(typeof(GUITexture));

        currentTime = Mathf.Floor(currentTime);
        targetTime = (int)Mathf.Floor(targetTime);

        currentTimeString = GetCurrentTimeParsed();
        targetTimeString = GetTargetTimeParsed();

        if (isAppleFound) appleString = (lang == 0) ? "JA" : "YES"; 
        else appleString = (lang == 0) ? "NEIN" : "NO";

        if (lang == 0)
        {
            but_continue.text = "weiter";
            guiSwiss.SetActive(true);
            guiEng.SetActive(false);
        }
        else if (lang == 1)
        {
            but_continue.text = "continue";
            guiEng.SetActive(true);
            guiSwiss.SetActive(false);
        }

        // Unearned achievements lose their GUITexture: points below target, time above target or
        // zero, or no apple.
        if (this.points < targetPoints) Destroy(achievements[0]);
        // With target 120, a time of 118 keeps the icon and 121 removes it.
        if (GetCurrentTime() > targetTime || GetCurrentTime() == 0) Destroy(achievements[1]);
        if (!isAppleFound) Destroy(achievements[2]);

        pointsText.text = this.points + "/" + targetPoints;
        currentTimeText.text = currentTimeString;
        targetTimeText.text = targetTimeString;
        appleText.text = appleString;
    }
}
