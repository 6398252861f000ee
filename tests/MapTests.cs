/*
 * Checks the level map and smaller scene scripts. Tiles made with Scenes.Map and Scenes.Tile read
 * saved progress from PlayerPrefs to pick a badge cell, to open or stay locked, and to show hints.
 * Waypoints and bonus tiles appear according to furthestLevel and masteredLevel. Signs, water, a
 * bridge, an animation trigger and the camera are each run frame by frame. Prefs are set before
 * the first Host.Frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests : GameTest
{
    static Renderer Screen(LevelController tile) { return Get<Renderer>(tile.transform.Find("schild/screen").gameObject); }

    static Renderer WayPoint(int level, float delay)
    {
        GameObject go = Make("waypoint", typeof(Renderer), typeof(WayPoint));
        Get<WayPoint>(go).level = level;
        Get<WayPoint>(go).delaySec = delay;
        return go.renderer;
    }

    /// <summary>Finishes a level and goes on from its overview to the map, with time still stopped.</summary>
    void LeaveFinishedLevel() { Level(); Touch(Scenes.Item("Finish", 0)); Seconds(5.1f); player.StoryEndCheck(false); }

    [Fact]
    public void ATileShowsItsBadgesOpensByItsRulesAndLoadsItsLevel()
    {
        LeaveFinishedLevel();
        foreach (var (key, value) in new[] { ("currentPoints0", 5), ("currentTime0", 30), ("apple0", 1), ("played0", 1), ("furthestLevel", 1) }) PlayerPrefs.SetInt(key, value);
        LevelLoader map = Scenes.Map(new[] { 5, 5, 5 }, new[] { 60, 60, 60 });
        LevelController first = Scenes.Tile(map, 1), second = Scenes.Tile(map, 2), third = Scenes.Tile(map, 3);
        second.unlockLevel = 1;
        third.unlockPoints = 20;
        Animator spawn = Get<Animator>(second.gameObject);
        spawn.enabled = false;
        Host.Frame();
        // Level 1 earns all three badges, having 5 points, 30 s and an apple against the map's 5
        // and 60, so it shows cell 7 at 0.75, -0.5.
        Assert.Equal(new Vector2(0.75f, -0.5f), Screen(first).material.GetTextureOffset("_MainTex"));
        Assert.Equal((8f, 2f, false), (Get<Light>(first.transform.Find("light").gameObject).intensity, first.transform.localScale.x, third.gameObject.activeSelf));
        // The second tile's spawn animator, switched off above, comes on between 2.4 s and 2.6 s.
        // By then the tile has grown to scale 2 and animationHandler is set.
        Seconds(2.4f);
        Assert.False(spawn.enabled);
        Seconds(0.2f);
        Assert.Equal((true, 2f, 1), (spawn.enabled, second.transform.localScale.x, PlayerPrefs.GetInt("animationHandler")));
        // With the language pref unset, a locked tile's hint is in German. Selecting an open tile
        // loads its level.
        third.Select();
        Assert.Equal("FINDE 20 EDELWEISS\nZUM FREISPIELEN!\n", map.hintText.text);
        first.Select();
        Assert.Equal("level_01", Application.loadedLevelName);
    }

    [Theory]
    [InlineData(false, false, false, 0, 0)]
    [InlineData(true, false, false, 0.25f, 0)]
    [InlineData(false, true, false, 0.5f, 0)]
    [InlineData(false, false, true, 0.75f, 0)]
    [InlineData(true, true, false, 0, -0.5f)]
    [InlineData(false, true, true, 0.25f, -0.5f)]
    [InlineData(true, false, true, 0.5f, -0.5f)]
    [InlineData(true, true, true, 0.75f, -0.5f)]
    public void EachSetOfBadgesPicksItsAtlasCell(bool points, bool time, bool apple, float x, float y)
    {
        // The data give cell i = 0 for no badge, 1 to 3 for one, 4 to 6 for two and 7 for all
        // three, with x = 0.25 × (i mod 4) and y = -0.5 × (i div 4). For example, points and time
        // alone give cell 4, at 0, -0.5.
        PlayerPrefs.SetInt("currentPoints0", points ? 5 : 4);
        PlayerPrefs.SetInt("currentTime0", time ? 60 : 61);
        PlayerPrefs.SetInt("apple0", apple ? 1 : 0);
        // The map's arrays set the bar for each level: 5 points earn the badge and 4 do not, and
        // 60 s earns it and 61 does not.
        LevelController tile = Scenes.Tile(Scenes.Map(new[] { 5 }, new[] { 60 }), 1);
        Host.Frame();
        Assert.Equal(new Vector2(x, y), Screen(tile).material.GetTextureOffset("_MainTex"));
    }

    [Fact]
    public void LockedTilesNameWhatTheyNeedInEnglishAndTheEighthNeedsTheFullGame()
    {
        // Language 1 switches the hints to English.
        foreach (var (key, value) in new[] { ("currentPoints0", 10), ("apple0", 1), ("language", 1) }) PlayerPrefs.SetInt(key, value);
        LevelLoader map = Scenes.Map(new int[8], new int[8]);
        LevelController[] tiles = { Scenes.Tile(map, 3), Scenes.Tile(map, 4), Scenes.Tile(map, 5), Scenes.Tile(map, 8) };
        tiles[0].unlockPoints = 10;
        tiles[1].unlockTime = 1;
        tiles[2].unlockApple = 2;
        Host.Frame();
        // Only the third tile opens, since its 10 points are met.
        Assert.Equal(new[] { true, false, false, false }, tiles.Select(tile => tile.gameObject.activeSelf));
        Assert.Equal(new[] { "COMPLETE 1 LEVELS IN\nEXPERT TIME!\n", "FIND 2 APPLES\nTO UNLOCK!", "UNLOCK THE GAME!\n" },
            tiles.Skip(1).Select(tile => { tile.Select(); return map.hintText.text; }));
        // Tile 3 loads level_03, just as tile 1 loaded level_01 above.
        tiles[0].Select();
        Assert.Equal("level_03", Application.loadedLevelName);

        // The eighth tile opens only with unlockGame set, which the GameTest constructor clears
        // before each test.
        LevelLoader.unlockGame = true;
        LevelController eighth = Scenes.Tile(Scenes.Map(new int[8], new int[8]), 8);
        Host.Frame();
        Assert.True(eighth.gameObject.activeSelf);
    }

    [Fact]
    public void BonusTilesAppearOneByOneWhenTheirGroupIsFirstReached()
    {
        // With furthestLevel 5, the first bonus tile shows on the first frame and the second only
        // later. By 1.1 s both have their animators on and scale 2, and bonusLevelHandler is 1.
        PlayerPrefs.SetInt("furthestLevel", 5);
        LevelLoader map = Scenes.Map(new int[1], new int[1]);
        map.aryBonusLvlA = new[] { Make("bonus1", typeof(Animator)), Make("bonus2", typeof(Animator)) };
        foreach (GameObject bonus in map.aryBonusLvlA) { bonus.SetActive(false); Get<Animator>(bonus).enabled = false; }
        Scenes.Tile(map, 1);
        Host.Frame();
        Assert.Equal((true, false), (map.aryBonusLvlA[0].activeSelf, map.aryBonusLvlA[1].activeSelf));
        Seconds(1.1f);
        Assert.All(map.aryBonusLvlA, bonus => Assert.Equal((true, 2f), (Get<Animator>(bonus).enabled, bonus.transform.localScale.x)));
        Assert.Equal(1, PlayerPrefs.GetInt("bonusLevelHandler"));
    }

    [Fact]
    public void WaypointsShowPassedLevelsAndTheFurthestAfterItsDelay()
    {
        LeaveFinishedLevel();
        Scenes.Map(new int[1], new int[1]);
        PlayerPrefs.SetInt("furthestLevel", 3);
        PlayerPrefs.SetInt("masteredLevel", 1);
        // With furthestLevel 3 and masteredLevel 1, the waypoint of level 2 shows at once, that of
        // level 3 only after its 1 s delay, and that of level 4 not at all.
        Renderer[] waypoints = { WayPoint(2, 1), WayPoint(3, 1), WayPoint(4, 1) };
        Host.Frame();
        Assert.Equal(new[] { true, false, false }, waypoints.Select(waypoint => waypoint.enabled));
        Seconds(1.1f);
        Assert.Equal(new[] { true, true, false }, waypoints.Select(waypoint => waypoint.enabled));
    }

    [Theory]
    [InlineData(0, 3, true)]
    [InlineData(1, 26, false)]
    public void WaypointsShowAtOnceUnlessJustMasteredAndNotPastTheLastLevel(int mastered, int furthest, bool shown)
    {
        // No time passes here. With nothing mastered and furthest 3, both waypoints show on the
        // first frame; with masteredLevel 1 and furthest 26, neither does.
        PlayerPrefs.SetInt("furthestLevel", furthest);
        PlayerPrefs.SetInt("masteredLevel", mastered);
        Renderer[] waypoints = { WayPoint(furthest - 1, 1), WayPoint(furthest, 1) };
        Host.Frame();
        Assert.All(waypoints, waypoint => Assert.Equal(shown, waypoint.enabled));
    }

    [Fact]
    public void TheHomeButtonLoadsTheMenu()
    {
        Make("home", typeof(HomeButton)).SendMessage("OnMouseDown");
        Assert.Equal("menu", Application.loadedLevelName);
    }

    [Theory]
    [InlineData(0, "tafel/tafel_")]
    [InlineData(1, "tafel/tafel_en_")]
    public void SignsShowTheirTexturesInThePlayersLanguage(int language, string texture)
    {
        PlayerPrefs.SetInt("language", language);
        GameObject signs = Make("signs");
        // Seven signs, tafel_0 to tafel_6, each get a screen child, and sign i shows the texture
        // numbered i + 1.
        for (int i = 0; i < 7; i++) Scenes.Make("screen", null, Scenes.Make("tafel_" + i, null, signs.transform, Vector3.zero).transform, Vector3.zero, typeof(Renderer));
        signs.AddComponent(typeof(Tafel));
        Host.Frame();
        Assert.All(Enumerable.Range(0, 7), i => Assert.Equal(texture + (i + 1), signs.transform.Find("tafel_" + i + "/screen").renderer.material.mainTexture.name));
    }

    [Fact]
    public void TheWaterSurfaceScrolls()
    {
        GameObject water = Make("water", typeof(Renderer), typeof(Water));
        // One second of frames moves the texture offset by 0.05.
        Seconds(1);
        Assert.Equal(0.05, water.renderer.material.mainTextureOffset.y, 3);
    }

    [Fact]
    public void ATriggerReplaysItsAnimationOnceWhileTheCameraFollowsAndShakes()
    {
        Level();
        GameObject rock = Scenes.Make("rock", null, null, new Vector3(50, 0, 0), typeof(Animator));
        Animator animator = Get<Animator>(rock);
        // After the first frame the clip is held at 70 % of its 2 s length with speed 0. The
        // player entering restarts it from 0 at speed 1.
        animator.Play("fall", 0, 0.7f);
        animator.lengths["fall"] = 2;
        animationTrigger trigger = (animationTrigger)Make("trigger", typeof(animationTrigger)).GetComponent(typeof(animationTrigger));
        trigger.animatedObj = rock;
        trigger.CameraFollowAllowed = trigger.cameraShake = true;
        trigger.shakeStart = 1;
        Transform camera = GameObject.FindWithTag("MainCamera").transform;
        Host.Frame();
        Assert.Equal(0, animator.speed);
        trigger.SendMessage("OnTriggerEnter", player.collider);
        Assert.Equal((1f, 0f, "fall"), (animator.speed, animator.normalizedTime, animator.state));
        // The camera follows the rock at x 50 while keeping height 5. The shake starts after
        // shakeStart (1 s) and is over by 1.6 s, and by 4.1 s the camera is back near the player.
        Seconds(0.9f);
        Assert.Equal((true, 5f), (camera.position.x > 45, camera.position.y));
        Seconds(0.2f);
        Assert.NotEqual(5f, camera.position.y);
        Seconds(0.5f);
        Assert.Equal(5f, camera.position.y);
        Seconds(2.5f);
        Assert.True(camera.position.x < 5);
        // A later bolt entry plays no second sound and leaves the speed at 1.
        trigger.SendMessage("OnTriggerEnter", Scenes.Item("Bolt", 0).collider);
        Assert.Equal((1, 1f), (trigger.audio.oneShots.Count, animator.speed));
    }

    [Fact]
    public void TheBridgeGoesEightSecondsAfterItStarts()
    {
        // The bridge object is destroyed between 7.9 s and 8.1 s after it starts.
        GameObject bridge = Make("bridge", typeof(lvl15_Bridge));
        Seconds(7.9f);
        Assert.True(bridge != null);
        Seconds(0.2f);
        Assert.True(bridge == null);
    }

    [Fact]
    public void TheCameraFollowsItsTargetAndStopsSoftlyOrAtOnce()
    {
        Level();
        Transform camera = GameObject.FindWithTag("MainCamera").transform;
        player.transform.position = new Vector3(10, 0, 0);
        Seconds(2);
        Assert.Equal(10, camera.position.x, 1);
        player.transform.position = new Vector3(20, 0, 0);
        Host.Frames(5);
        // A soft stop five frames into the move towards x 20 leaves the camera settled at about
        // 20, ignoring the player's later move to 40.
        camera.SendMessage("CameraControllerStopSoft");
        player.transform.position = new Vector3(40, 0, 0);
        Seconds(2);
        Assert.Equal(20, camera.position.x, 1);

        Level();
        camera = GameObject.FindWithTag("MainCamera").transform;
        player.transform.position = new Vector3(10, 0, 0);
        Host.Frames(5);
        float stoppedAt = camera.position.x;
        // Outro freezes the camera where it stands.
        camera.SendMessage("Outro");
        Seconds(1);
        Assert.Equal(stoppedAt, camera.position.x);
    }
}
