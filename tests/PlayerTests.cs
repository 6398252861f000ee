/*
 * Drives the player controller through scripted levels and checks what it does to lives, velocity,
 * animation, HUD texts, saved PlayerPrefs and spawned screens. Each test builds a level through
 * the GameTest helpers, advances the simulated clock with Seconds or Host.Frame, and then inspects
 * what those frames left behind. Some tests reassign player by loading another scene, so later
 * touches act on the newest player. PlayerPrefs keys carry a suffix one below the level number,
 * and the tests seed them before the level loads so its start code reads them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
    [Fact]
    public void LevelStartReadsItsGoalsAndTheHudShowsBoltsTimePointsAndFullHearts()
    {
        // GetCurrentLevel reports 3 while these keys end in 2, and they must be set before Level()
        // for the goals to be read.
        PlayerPrefs.SetInt("targetPoints2", 7);
        PlayerPrefs.SetInt("targetTime2", 90);
        Level();
        // 65.1 seconds is shown as 1:05, that is one minute and five whole seconds with the
        // fraction dropped.
        Seconds(65.1f);
        Assert.Equal((3, 90f), (player.GetCurrentLevel(), player.GetTargetTime()));
        Assert.Equal(("3", "1:05", "0 / 7"), (Text("txt_bolts"), Text("txt_time"), Text("txt_points")));
        // Every heart rests at the end of its Heart_minus clip, with normalized time 1.
        Assert.All(Hearts(), heart => Assert.Equal(("Heart_minus", 1f), (heart.state, heart.normalizedTime)));
        Assert.DoesNotContain("Error", console.ToString());
    }

    [Fact]
    public void PickupsGiveLivesBoostPointsAndBoltsAndTheItemRisesAndShrinks()
    {
        Level();
        // enemy2 takes two lives and leaves 3, so Cheese has hearts to restore; the wait lets the
        // hit pass before the pickup.
        Touch(Scenes.Item("enemy2", 5));
        Seconds(1.1f);
        Touch(Scenes.Item("Cheese", 0));
        // Cheese raises 3 lives to 5, so the fourth heart at index 3 is back in Heart_minus.
        Assert.Equal((5, "getLife"), (player.life, PlayerAnimation));
        Assert.Equal("Heart_minus", Hearts()[3].state);
        // Holding right makes the Chocolate boost act along positive x, checked below as
        // velocity.x 16.
        Input.axes["Horizontal"] = 1;
        Touch(Scenes.Item("Chocolate", 0));
        GameObject edelweiss = Scenes.Item("Edelweiss", 40);
        Touch(edelweiss);
        Touch(Scenes.Item("Bolts", 0));
        Seconds(1.1f);
        // Edelweiss gives the one point, and the Bolts pickup raises the starting 3 bolts to 5.
        Assert.Equal((16f, 1, 5), (player.rigidbody.velocity.x, player.GetCurrentPoints(), player.GetBolts()));
        // The collected Edelweiss has risen from y 0 to 3 at its own x, has shrunk to zero scale
        // and has lost its collider.
        Assert.Equal((new Vector3(40, 3, 0), Vector3.zero), (edelweiss.transform.position, edelweiss.transform.localScale));
        Assert.Null(edelweiss.collider);
        Assert.NotNull(GameObject.Find("parsys_edelweiss(Clone)"));
        // Skip(1) leaves out the first recorded one-shot, and the rest follow the pickups in touch
        // order.
        Assert.Equal("audio/cheese audio/chocolate_01 audio/edelweiss audio/bolts", string.Join(" ", player.audio.oneShots.Skip(1).Select(c => c.name)));
    }

    [Fact]
    public void CheeseFillsUpToFiveLivesOnly()
    {
        Level();
        Touch(Scenes.Item("enemy1", 5));
        // enemy1 leaves 4 lives, and Cheese stops at 5 rather than going past it.
        Touch(Scenes.Item("Cheese", 0));
        Assert.Equal(5, player.life);
    }

    [Fact]
    public void AHitTakesLivesWithKnockbackAndThenLeavesAnInvincibleWindow()
    {
        Level();
        Touch(Scenes.Item("enemy1", 5));
        // An enemy at x 5 pushes the player to velocity.x -10, away from its side.
        Assert.Equal((4, -10f, "gotHit"), (player.life, player.rigidbody.velocity.x, PlayerAnimation));
        // This hit lands inside the invincible window, so life stays at 4 even though enemy2 takes
        // two lives.
        Touch(Scenes.Item("enemy2", -5));
        Assert.Equal(4, player.life);
        Seconds(1.1f);
        // After 1.1 seconds the window is over, and Rocks are sent directly as a collision
        // message.
        player.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = Scenes.Item("Rocks", 0) });
        Assert.Equal(3, player.life);
    }

    /// <summary>
    /// Each row gives a tag, the lives left out of 5, and whether it knocks back; from x -5 a
    /// knockback sets velocity.x to +10, and Tree takes no life.
    /// </summary>
    [Theory]
    [InlineData("enemy1", 4, true)]
    [InlineData("enemy2", 3, true)]
    [InlineData("Bolt", 4, true)]
    [InlineData("Sea Gull", 4, true)]
    [InlineData("BossBarrel", 4, true)]
    [InlineData("Fish", 4, false)]
    [InlineData("Rocks", 4, false)]
    [InlineData("Tree", 5, false)]
    public void EachHazardTakesItsLivesAndKnocksBackFromItsSide(string tag, int lifeLeft, bool knockback)
    {
        Level();
        Touch(Scenes.Item(tag, -5));
        Assert.Equal((lifeLeft, knockback ? 10f : 0f), (player.life, player.rigidbody.velocity.x));
    }

    [Fact]
    public void GodModeTempleRunAndBoatModeChangeWhatAHitDoes()
    {
        Level();
        // God mode blocks both the life loss and the knockback.
        player.isGodModus = true;
        Touch(Scenes.Item("enemy1", 5));
        Assert.Equal((5, 0f), (player.life, player.rigidbody.velocity.x));

        // A fresh level_03 gets a physics component, and one frame passes so the component is in
        // place before the touch.
        player = Scenes.Level("level_03");
        player.gameObject.AddComponent(typeof(PhysicsTempleRun));
        Host.Frame();
        Touch(Scenes.Item("enemy1", 5));
        // With PhysicsTempleRun a hit still costs a life, but there is no knockback and no hit
        // animation.
        Assert.Equal((4, 0f, ""), (player.life, player.rigidbody.velocity.x, PlayerAnimation));

        player = Scenes.Level("level_03");
        player.gameObject.AddComponent(typeof(BoatController));
        Host.Frame();
        Touch(Scenes.Item("enemy1", 5));
        Touch(Scenes.Item("Cheese", 0));
        // With BoatController a hit knocks back to -10 with no animation, and Cheese then refills
        // to 5.
        Assert.Equal((5, -10f, ""), (player.life, player.rigidbody.velocity.x, PlayerAnimation));
    }

    [Fact]
    public void TheLastLifeEndsInOneGameOverScreenAfterASecond()
    {
        Level();
        GameObject enemy = Scenes.Item("enemy", 30);
        // With one life, the Fish hit brings life to 0.
        player.life = 1;
        Touch(Scenes.Item("Fish", 0));
        player.StartCoroutine(player.Death());
        // Death also clears the tag of the enemy placed above.
        Assert.Equal(("Untagged", "die", "Heart_plus", 0), (enemy.tag, PlayerAnimation, Hearts()[0].state, player.life));
        Assert.True(Get<InputController>(player.gameObject).isInMenu);
        // The game-over screen waits about a second: it is absent at 0.9 s, and at 1.1 s time has
        // stopped and the HUD sits at y 1.
        Seconds(0.9f);
        Assert.Null(GameObject.Find("playerGameOver(Clone)"));
        Seconds(0.2f);
        Assert.Equal(("neustart", 0f, 1f), (Text("guiText"), Time.timeScale, GameObject.Find("playerGUI(Clone)").transform.position.y));
        // Only one game-over screen exists, so destroying the one found leaves none.
        Object.Destroy(GameObject.Find("playerGameOver(Clone)"));
        Assert.Null(GameObject.Find("playerGameOver(Clone)"));
    }

    [Fact]
    public void WaterStopsThePlayerAtOnceAndSpikesThrowItOff()
    {
        Level();
        // The player is set moving so the test shows Water zeroing velocity at once.
        player.rigidbody.velocity = new Vector3(10, 0, 0);
        Touch(Scenes.Item("Water", 0));
        Assert.Equal((false, Vector3.zero, "waterDeath"), (player.collider.enabled, player.rigidbody.velocity, PlayerAnimation));
        Seconds(1.1f);
        Assert.NotNull(GameObject.Find("playerGameOver(Clone)"));

        Level();
        Touch(Scenes.Item("Spikes", 0));
        Assert.Equal((false, new Vector3(60, 60, -20), "spikeDeath"), (player.collider.enabled, player.rigidbody.velocity, PlayerAnimation));
        // The Spikes game-over comes later than Water's: it is absent at 2.9 s and present at 3.1
        // s.
        Seconds(2.9f);
        Assert.Null(GameObject.Find("playerGameOver(Clone)"));
        Seconds(0.2f);
        Assert.NotNull(GameObject.Find("playerGameOver(Clone)"));
    }

    [Fact]
    public void AStompWhileFallingKillsTheEnemyAndBouncesThePlayer()
    {
        Level();
        EnemyController enemy = Enemy("stand", "riese", 10);
        GameObject head = enemy.transform.Find("Head").gameObject;
        // A touch while not falling leaves the head collider enabled; only the second touch, with
        // y velocity -6, counts as a stomp.
        Touch(head);
        Assert.True(head.collider.enabled);
        player.rigidbody.velocity = new Vector3(0, -6, 0);
        Touch(head);
        Assert.Equal((false, 12f), (head.collider.enabled, player.rigidbody.velocity.y));
        Assert.NotNull(GameObject.Find("parsys_cloud(Clone)"));
        // Six frames later the enemy's parent is squashed below unit y scale and plays die, and
        // within 2.1 seconds more the enemy is destroyed.
        Host.Frames(6);
        Assert.True(enemy.transform.parent.localScale.y < 1);
        Assert.True(enemy.transform.parent.animation.IsPlaying("die"));
        Seconds(2.1f);
        Assert.True(enemy == null);
    }

    [Fact]
    public void FinishSavesTheResultAndShowsTheOverviewAfterTheOutro()
    {
        PlayerPrefs.SetInt("targetPoints2", 1);
        PlayerPrefs.SetInt("targetTime2", 60);
        Level();
        Touch(Scenes.Item("Edelweiss", 0));
        // The apple and the 2.1 second wait give a saved time of 2.
        player.AppleFound();
        Seconds(2.1f);
        Touch(Scenes.Item("Finish", 0));
        // Expected values pair with the keys in order, and the default of -1 exposes any key that
        // was never written.
        Assert.Equal(new[] { 1, 2, 1, 1, 2, 3, 0, 1 }, new[] { "currentPoints2", "currentTime2", "apple2", "played2", "lastLevel", "furthestLevel",
            "animationHandler", "masteredLevel" }.Select(key => PlayerPrefs.GetInt(key, -1)));
        // The player stands at x 30, yet at 4.9 s the camera is below x 1 and no overview exists;
        // the overview appears by 5.1 s.
        player.transform.position = new Vector3(30, 0, 0);
        Seconds(4.9f);
        Assert.Null(GameObject.Find("playerOverview(Clone)"));
        Assert.True(GameObject.FindWithTag("MainCamera").transform.position.x < 1);
        Seconds(0.2f);
        // Points are shown as current/target and times as m:ss, and the default-language text
        // block Texte is used, not Texte_en.
        Assert.Equal(("1/1", "0:02", "1:00", "JA", "weiter"), (Text("points"), Text("currentTime"), Text("targetTime"), Text("txtApple"), Text("guiText")));
        Assert.Equal((true, false), (GameObject.Find("Texte") != null, GameObject.Find("Texte_en") != null));
        Assert.All(new[] { 1, 2, 3 }, i => Assert.NotNull(Find<GUITexture>("achievement_" + i)));
    }

    [Fact]
    public void TheOverviewRemovesBadgesNotEarnedAndABetterEarlierRunStays()
    {
        // Level 26 uses suffix 25 and is seeded with an earlier 3 points in 1 second, better than
        // this run, so the saved result stays.
        PlayerPrefs.SetInt("targetPoints25", 1);
        PlayerPrefs.SetInt("currentTime25", 1);
        PlayerPrefs.SetInt("currentPoints25", 3);
        player = Scenes.Level("level_26");
        Seconds(2);
        player.StartCoroutine(player.SaveExit());
        Seconds(5.1f);
        Assert.Equal((3, 1, 0, 0), (PlayerPrefs.GetInt("currentPoints25"), PlayerPrefs.GetInt("currentTime25"), PlayerPrefs.GetInt("furthestLevel"), PlayerPrefs.GetInt("masteredLevel")));
        Assert.Equal(("0:01", "NEIN"), (Text("currentTime"), Text("txtApple")));
        // This run earns no badge, so all three are removed.
        Assert.Equal((null, null, null), (Find<GUITexture>("achievement_1"), Find<GUITexture>("achievement_2"), Find<GUITexture>("achievement_3")));
    }

    [Fact]
    public void PauseStopsTimeHidesTheHudAndBlocksInputUntilItIsResumed()
    {
        Level();
        player.MenuPause();
        // Fire during the pause shoots nothing, so bolts stay at 3.
        Fire();
        Assert.Equal(("neustart", "zurück", 0f, 1f, 3), (Text("guiText"), Text("back/button/guiText"), Time.timeScale, GameObject.Find("playerGUI(Clone)").transform.position.y, player.GetBolts()));
        player.MenuPause();
        // Resuming removes the pause screen, brings time scale back to 1 and returns the HUD to y
        // 0.
        Assert.Equal((null, 1f, 0f), (GameObject.Find("playerPause(Clone)"), Time.timeScale, GameObject.Find("playerGUI(Clone)").transform.position.y));
        Assert.False(Get<InputController>(player.gameObject).isInMenu);
        Seconds(2);
        // Pause is given a start 8 seconds old, and the clock drops those seconds: about 10 s have
        // passed, yet it shows 0:02.
        float pauseBegan = Time.time;
        Seconds(8);
        player.Pause(pauseBegan);
        Host.Frame();
        Assert.Equal("0:02", Text("txt_time"));
    }

    [Fact]
    public void AfterTheFinishTheEndStoryIsEnabledUnlessThePauseMenuAsks()
    {
        player = Scenes.Level("level_03");
        StoryLocal end = Story(0, 24, 1, true);
        Host.Frame();
        // false enables the end story, while true loads menu_level instead.
        player.StoryEndCheck(false);
        Assert.True(end.enabled);
        player.StoryEndCheck(true);
        Assert.Equal("menu_level", Application.loadedLevelName);
    }

    [Fact]
    public void Fire1ShootsUntilTheBoltsRunOutAndAnAppleIsMarked()
    {
        Level();
        // With 3 bolts, four Fire calls end at 0 and the last one shoots nothing.
        Fire();
        Assert.NotNull(GameObject.Find("bolt(Clone)"));
        Fire();
        Fire();
        Fire();
        Assert.Equal(0, player.GetBolts());
        // Bolts adds 2, so one more shot leaves 1.
        Touch(Scenes.Item("Bolts", 0));
        Fire();
        Assert.Equal(1, player.GetBolts());
        player.AppleFound();
        // AppleFound sets the flag and plays audio/apple as the latest one-shot.
        Assert.Equal((true, "audio/apple"), (player.GetApple(), player.audio.oneShots.Last().name));
    }
}
