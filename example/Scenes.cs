using System;
using UnityEngine;

/// <summary>
/// The host's part that Unity's scene files would do: builds the map and the level objects in code.
/// </summary>
public static class Scenes
{
    public static GameObject Make(string name, string tag, Transform parent, Vector3 localPosition, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (tag != null) go.tag = tag;
        go.transform.parent = parent;
        go.transform.localPosition = localPosition;
        foreach (Type type in components) go.AddComponent(type);
        return go;
    }

    /// <summary>The map: a LevelLoader with each level's goal points and expert time, and its hint text.</summary>
    public static LevelLoader Map(int[] targetPoints, int[] targetTime)
    {
        LevelLoader loader = (LevelLoader)Make("levels", null, null, Vector3.zero, typeof(LevelLoader)).GetComponent(typeof(LevelLoader));
        loader.targetPoints = targetPoints;
        loader.targetTime = targetTime;
        loader.hintText = (GUIText)Make("hint", null, null, Vector3.zero, typeof(GUIText)).GetComponent(typeof(GUIText));
        Make("home", "Finish", null, Vector3.zero, typeof(HomeButton));
        return loader;
    }

    /// <summary>A level tile; level is 1-based, as set in the inspector.</summary>
    public static LevelController Tile(LevelLoader loader, int level)
    {
        GameObject tile = Make("level" + level, null, loader.transform, new Vector3(level * 3, 0, 0), typeof(LevelController), typeof(Animator));
        ((LevelController)tile.GetComponent(typeof(LevelController))).level = level;
        Make("light", null, tile.transform, Vector3.zero, typeof(Light));
        Make("screen", null, Make("schild", null, tile.transform, Vector3.zero).transform, Vector3.zero, typeof(Renderer));
        return (LevelController)tile.GetComponent(typeof(LevelController));
    }

    /// <summary>A level scene: the player at x = 0 on the ground and the camera that follows it.</summary>
    public static PlayerStats Level(string levelName)
    {
        Application.LoadLevel(levelName);
        GameObject player = Make("CharacterControllerPlatformer", "Player", null, Vector3.zero, typeof(PlayerStats), typeof(InputController),
            typeof(Rigidbody), typeof(Collider), typeof(AudioSource), typeof(Animator));
        GameObject tell = Make("Tell", null, player.transform, Vector3.zero, typeof(AudioSource), typeof(SkinnedMeshRenderer));
        Make("parsys_cheese", null, player.transform, Vector3.zero, typeof(ParticleSystem));
        Make("parsys_boost", null, player.transform, Vector3.zero, typeof(ParticleSystem));
        Make("Main Camera", "MainCamera", null, new Vector3(0, 5, -20), typeof(CameraControllerPlatformer));
        PlayerStats stats = (PlayerStats)player.GetComponent(typeof(PlayerStats));
        stats.tellRenderer = (SkinnedMeshRenderer)tell.GetComponent(typeof(SkinnedMeshRenderer));
        return stats;
    }

    /// <summary>An object that the player can touch, such as a pickup, a hazard or the finish.</summary>
    public static GameObject Item(string tag, float x)
    {
        return Make(tag, tag, null, new Vector3(x, 0, 0), typeof(Collider));
    }

    /// <summary>
    /// An enemy group tagged Patrouille or stand at x, with its enemy and the enemy's head; a patrol
    /// walks to its target, targetX to the side. The group's box is its activation zone and the
    /// enemy's capsule, its first collider, the attack range: both are triggers.
    /// </summary>
    public static EnemyController Enemy(string groupTag, string groupName, float x, float targetX)
    {
        GameObject group = Make(groupName, groupTag, null, new Vector3(x, 0, 0), typeof(EnemyActivator), typeof(BoxCollider), typeof(Animation));
        GameObject enemy = Make("enemy", "enemy", group.transform, Vector3.zero, typeof(EnemyController), typeof(EnemyAnimation),
            typeof(CapsuleCollider), typeof(CharacterController), typeof(AudioSource));
        group.collider.isTrigger = enemy.collider.isTrigger = true;
        Make("Head", "Head", enemy.transform, new Vector3(0, 3, 0), typeof(Collider));
        if (groupTag == "Patrouille") Make("target", null, group.transform, new Vector3(targetX, 0, 0));
        return (EnemyController)enemy.GetComponent(typeof(EnemyController));
    }
}
