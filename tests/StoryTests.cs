/*
 * Exercises story sequences, the shoot-level enemy counter and the language switch, using the
 * GameTest helpers with a simulated clock and input. Story progress is read from the GUITexture
 * named story_screen under each story object: its texture name shows which screen is up, and its
 * alpha shows how far the fade has gone. Touches and Fire presses go into the fake Input and are
 * handled over Host.Frame or Seconds calls, so each assertion follows the frames that process
 * them.
 */
using UnityEngine;
using Xunit;

public class StoryTests : GameTest
{
    /// <summary>
    /// The texture name shows the current screen, and the color alpha shows the fade.
    /// </summary>
    static GUITexture Screen(Component story) { return Get<GUITexture>(story.transform.Find("story_screen").gameObject); }

    /// <summary>
    /// A full tap needs one frame with Began and one with Ended, and clearing the list stops later
    /// frames from seeing the touch again.
    /// </summary>
    static void Tap()
    {
        Input.touches.Add(new Touch { phase = TouchPhase.Began });
        Host.Frame();
        Input.touches[0] = new Touch { phase = TouchPhase.Ended };
        Host.Frame();
        Input.touches.Clear();
    }

    [Fact]
    public void TheShootLevelCountsItsEnemiesAndEndsOnceWhenNoneIsLeft()
    {
        Level();
        GUIText counter = Get<GUIText>(Make("enemyCounter", typeof(GUIText)));
        GameObject enemies = Make("enemies", typeof(ShootLevel));
        GameObject enemy = Scenes.Make("enemy", null, enemies.transform, Vector3.zero);
        // One frame lets ShootLevel count the single child enemy.
        Host.Frame();
        Assert.Equal("Gegner: 1", counter.text);
        Object.Destroy(enemy);
        Host.Frame();
        // Losing the last enemy ends the level: the counter is destroyed and played2 is saved as
        // 1.
        Assert.Equal((true, 1), (counter == null, PlayerPrefs.GetInt("played2")));
        // played2 is reset and another frame runs, which shows the end is handled only once.
        PlayerPrefs.SetInt("played2", 0);
        Host.Frame();
        Assert.Equal(0, PlayerPrefs.GetInt("played2"));
    }

    [Fact]
    public void AStoryStopsTimeAndFadesThroughItsScreensUntilTheLevelGoesOn()
    {
        Level();
        AudioSource tell = player.transform.Find("Tell").audio;
        // This clip must be back on Tell once the story ends.
        AudioClip levelMusic = tell.clip = new AudioClip();
        // The checks below show this story starts at screen 1, runs two screens and triggers once
        // the player reaches x 6.
        StoryLocal story = Story(5, 1, 2, false);
        Host.Frame();
        Assert.Equal(1, Time.timeScale);
        player.transform.position = new Vector3(6, 0, 0);
        Host.Frame();
        Assert.Equal((0f, "audio/soundtrack_storysound"), (Time.timeScale, tell.clip.name));
        Seconds(3);
        // Three seconds in, the first screen rests at half alpha.
        Assert.Equal(("story/story_1", 0.5f), (Screen(story).texture.name, Screen(story).color.a));
        Assert.StartsWith("Zu Beginn", Text("story_text"));
        // Fire starts a fade-out, bringing alpha from 0.5 to 0.25 half a second later, and the
        // second screen follows within 1.6 seconds.
        Fire();
        Seconds(0.5f);
        Assert.Equal(("story/story_1", 0.25), (Screen(story).texture.name, System.Math.Round(Screen(story).color.a, 2)));
        Seconds(1.6f);
        Assert.Equal("story/story_2", Screen(story).texture.name);
        Fire();
        Seconds(1.1f);
        // After the last screen, time scale is back to 1, the level clip is restored and the story
        // is destroyed, and the Fire presses shot no bolt.
        Assert.Equal((1f, levelMusic, true), (Time.timeScale, tell.clip, story == null));
        Assert.Equal((3, null), (player.GetBolts(), GameObject.Find("bolt(Clone)")));
    }

    [Fact]
    public void TheEndStoryReplacesTheOverviewAndLeadsToTheMenu()
    {
        player = Scenes.Level("level_03");
        StoryLocal end = Story(0, 25, 1, true);
        Host.Frame();
        // The overview is shown first so the test can check that the end story removes it along
        // with the HUD.
        player.ShowPlayerOverview();
        player.StoryEndCheck(false);
        Host.Frame();
        Assert.Equal((null, null), (GameObject.Find("playerOverview(Clone)"), GameObject.Find("playerGUI(Clone)")));
        Seconds(2.1f);
        Assert.Equal("story/story_25", Screen(end).texture.name);
        Fire();
        Assert.Equal("menu_level", Application.loadedLevelName);
    }

    [Fact]
    public void TheEndSceneShowsItsScreensOneTouchAtATimeThenTheMenu()
    {
        // These objects are what StoryEnd acts on: it removes the PlayerOverview and plays
        // audio/story on Tell.
        GameObject tellPlayer = Make("tell_player", typeof(PlayerOverview));
        AudioSource tell = Get<AudioSource>(Make("Tell", typeof(AudioSource)));
        StoryEnd end = (StoryEnd)StoryObject("story", 0).AddComponent(typeof(StoryEnd));
        end.startScreen = 22;
        end.totalScreen = 2;
        Seconds(2);
        Assert.Equal((null, "audio/story", true), (Get<PlayerOverview>(tellPlayer), tell.clip.name, tell.isPlaying));
        Assert.Equal(("story/story_22", 0.5f, "Du hast Gessler besiegt!"), (Screen(end).texture.name, Screen(end).color.a, Text("story_text")));
        // An Ended touch without a Began is ignored, so alpha is still 0.5 two seconds later.
        Input.touches.Add(new Touch { phase = TouchPhase.Ended });
        Seconds(2);
        Input.touches.Clear();
        Assert.Equal(0.5f, Screen(end).color.a);
        Tap();
        Seconds(3);
        Assert.Equal(("story/story_23", 0.5f), (Screen(end).texture.name, Screen(end).color.a));
        Tap();
        // The menu loads after a delay: it has not loaded at 0.4 s and has loaded by 0.6 s.
        Seconds(0.4f);
        Assert.Equal("", Application.loadedLevelName);
        Seconds(0.2f);
        Assert.Equal("menu_level", Application.loadedLevelName);
    }

    [Fact]
    public void EnglishPlayersGetEnglishScreensCaptionsAndStoryTextures()
    {
        // language 1 turns every caption and story texture checked below to English.
        PlayerPrefs.SetInt("language", 1);
        Level();
        StoryLocal story = Story(5, 22, 1, false);
        Make("enemyCounter", typeof(GUIText));
        Scenes.Make("enemy", null, Make("enemies", typeof(ShootLevel)).transform, Vector3.zero);
        Host.Frame();
        Assert.Equal("Enemies: 1", Text("enemyCounter"));
        player.MenuPause();
        Assert.Equal(("restart", "back"), (Text("guiText"), Text("back/button/guiText")));
        player.MenuPause();
        player.ShowPlayerOverview();
        Assert.Equal(("NO", "continue", null), (Text("txtApple"), Text("guiText"), GameObject.Find("Texte")));
        Assert.NotNull(GameObject.Find("Texte_en"));
        // GameOverLanguage relabels the game-over restart button.
        player.GameOverLanguage();
        Assert.Equal("restart", Text("restart/button/guiText"));
        player.transform.position = new Vector3(6, 0, 0);
        Seconds(2.1f);
        Assert.Equal(("story/story_en_22", "You have defeated Gessler!"), (Screen(story).texture.name, Text("story_text")));
    }
}
