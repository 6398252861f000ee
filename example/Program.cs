/*
 * Runs the game scripts through one scripted session on the stub host. The map is built and tile 1
 * is selected, and the level scene is then built from the name that selection loaded. That level
 * gets five touchable items, the player fires a bolt, and the Horizontal axis is held at 1 for 500
 * frames. During those frames, each item within half a unit of the player on x is passed to the
 * player's OnTriggerEnter. The console shows the HUD once midway, then level 0's saved prefs and
 * the overview texts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the map and the first level through the game's scripts, as Unity would run its scenes:
/// the player walks right, and each object it reaches gets the contact that physics would send.
/// </summary>
public static class Program
{
    public static void Main()
    {
        LevelLoader map = Scenes.Map(new[] { 2 }, new[] { 60 });
        LevelController tile = Scenes.Tile(map, 1);
        // Two frames run Awake and Start on the map objects, so LevelLoader has written its goal
        // prefs before the tile is selected.
        Host.Frames(2);
        tile.Select();
        Console.WriteLine("Map: tile 1 selected, loaded " + Application.loadedLevelName);

        PlayerStats player = Scenes.Level(Application.loadedLevelName);
        List<GameObject> items = new List<GameObject> { Scenes.Item("Edelweiss", 4), Scenes.Item("Edelweiss", 8),
            Scenes.Item("Chocolate", 12), Scenes.Item("enemy1", 18), Scenes.Item("Finish", 26) };
        Host.Frames(5);
        // Press only queues the button; the next Host.Frame makes GetButtonDown true during that
        // frame's Update, when InputController fires.
        Input.Press("Fire1");
        Host.Frame();
        Console.WriteLine("Fire1: bolts left " + player.GetBolts() + ", bolt flying: " + (GameObject.Find("bolt(Clone)") != null));

        Input.axes["Horizontal"] = 1;
        for (int frame = 0; frame < 500; frame++)
        {
            Host.Frame();
            // Iterates a copy so that items can be removed inside the loop.
            foreach (GameObject item in items.ToArray())
            {
                // Contact is tested on x only, within 0.5 units; y and z are ignored.
                if (Mathf.Abs(item.transform.position.x - player.transform.position.x) > 0.5f) continue;
                Console.WriteLine("Contact with " + item.tag + " at x " + Mathf.Floor(item.transform.position.x));
                player.gameObject.SendMessage("OnTriggerEnter", item.collider);
                // Removing the item limits each item to one contact message.
                items.Remove(item);
            }
            // Printed once, after 101 frames of walking.
            if (frame == 100) Console.WriteLine("HUD: bolts " + Text("txt_bolts") + ", time " + Text("txt_time") + ", points " + Text("txt_points") + ", lives " + player.GetLife());
        }

        Console.WriteLine("Saved: points " + PlayerPrefs.GetInt("currentPoints0") + ", time " + PlayerPrefs.GetInt("currentTime0") + " s, played "
            + PlayerPrefs.GetInt("played0") + ", furthestLevel " + PlayerPrefs.GetInt("furthestLevel"));
        Console.WriteLine("Overview: points " + Text("points") + ", time " + Text("currentTime") + " of " + Text("targetTime") + ", apple "
            + Text("txtApple") + ", button " + Text("guiText"));
    }

    static string Text(string name)
    {
        // Reads the text of the GUIText on the object found by that name.
        return ((GUIText)GameObject.Find(name).GetComponent(typeof(GUIText))).text;
    }
}
