using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its scene in static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene, fresh prefs and time, and the console captured.</summary>
public abstract class GameTest
{
    protected PlayerStats player;
    protected StringWriter console = new StringWriter();

    protected GameTest()
    {
        Host.Reset();
        LevelLoader.unlockGame = false;
        Console.SetOut(console);
    }

    /// <summary>The level scene "level_03" after its first frame.</summary>
    protected PlayerStats Level()
    {
        player = Scenes.Level("level_03");
        Host.Frame();
        return player;
    }

    protected static void Seconds(float seconds) { Host.Frames((int)Math.Round(seconds / 0.02f)); }
    protected static GameObject Make(string name, params Type[] components) { return Scenes.Make(name, null, null, Vector3.zero, components); }
    protected static T Get<T>(GameObject go) where T : Component { return (T)go.GetComponent(typeof(T)); }
    protected static T Find<T>(string name) where T : Component { return Get<T>(GameObject.Find(name)); }
    protected static string Text(string name) { return Find<GUIText>(name).text; }
    protected static Animator[] Hearts() { return Enumerable.Range(1, 5).Select(i => Find<Animator>("heart_0" + i)).ToArray(); }
    protected string PlayerAnimation { get { return Get<Animator>(player.gameObject).state; } }
    protected void Touch(GameObject other) { player.gameObject.SendMessage("OnTriggerEnter", other.collider); }
    protected static void Fire() { Input.Press("Fire1"); Host.Frame(); }

    /// <summary>An enemy group as the level holds it, entered by the player unless asked otherwise.</summary>
    protected EnemyController Enemy(string groupTag, string groupName, float x, float targetX = 0, bool enter = true)
    {
        EnemyController enemy = Scenes.Enemy(groupTag, groupName, x, targetX);
        GameObject group = enemy.transform.parent.gameObject;
        Host.Frame();
        if (enter) { group.SendMessage("OnTriggerEnter", player.collider); Host.Frame(); }
        return enemy;
    }

    /// <summary>A story object with its screens, and the caption text of the scene.</summary>
    protected static GameObject StoryObject(string name, float x)
    {
        Make("story_text", typeof(GUIText));
        GameObject story = Scenes.Make(name, null, null, new Vector3(x, 0, 0));
        Scenes.Make("story_screen", null, story.transform, Vector3.zero, typeof(GUITexture));
        Scenes.Make("black_screen", null, story.transform, Vector3.zero, typeof(GUITexture));
        return story;
    }

    protected static StoryLocal Story(float x, int start, int total, bool atEnd)
    {
        StoryLocal story = (StoryLocal)StoryObject(atEnd ? "storyEnd" : "story", x).AddComponent(typeof(StoryLocal));
        story.startScreen = start;
        story.totalScreen = total;
        story.displayAtEnd = atEnd;
        story.enabled = !atEnd;
        return story;
    }
}
