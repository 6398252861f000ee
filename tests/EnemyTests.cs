/*
 * Checks enemy behaviour in the level_03 scene through the GameTest helpers. Each test adds enemy
 * groups with Enemy and stands in for physics contacts by sending OnTrigger messages with
 * SendMessage. Time advances with Seconds, which runs 50 frames per second of game time, or with
 * Host.Frame and Host.Frames when an exact frame count matters.
 */
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
    [Fact]
    public void APatrolWalksToItsTargetAndBackTurningAtEachEndWhileAStandEnemyStays()
    {
        Level();
        EnemyController patrol = Enemy("Patrouille", "patrol", 20, 10);
        EnemyController stand = Enemy("stand", "guard", 40);
        patrol.rotationTime = 0.2f;
        Seconds(1);
        // Floor(y + 0.5) rounds the yaw to the nearest degree, so a turn that lands a hair short
        // of 90 still matches. The patrol starts at x 20, so an x above 26 shows it walked towards
        // larger x.
        Assert.Equal((90, true), (Mathf.Floor(patrol.transform.eulerAngles.y + 0.5f), patrol.transform.position.x > 26));
        Seconds(1);
        Assert.Equal((270, true), (Mathf.Floor(patrol.transform.eulerAngles.y + 0.5f), patrol.transform.position.x < 27));
        // The animations are read from the group, the enemy's parent, not from the enemy itself.
        Assert.Equal((true, true, 40f), (patrol.transform.parent.animation.IsPlaying("walk"), stand.transform.parent.animation.IsPlaying("stand"), stand.transform.position.x));
    }

    [Fact]
    public void APlayerInReachIsAttackedUntilItGetsAway()
    {
        Level();
        EnemyController enemy = Enemy("Patrouille", "patrol", 3, 20);
        enemy.weapon = Scenes.Make("weapon", "enemy1", enemy.transform, Vector3.zero, typeof(Collider));
        enemy.weapon.collider.enabled = false;
        enemy.canWalkDuringAttack = true;
        enemy.rotationTime = 0.2f;
        Get<CapsuleCollider>(enemy.gameObject).radius = 5;
        Seconds(1);
        float x = enemy.transform.position.x;
        player.transform.position = new Vector3(x - 3, 0, 0);
        // Enter followed by Stay stands in for the contact that physics would report, since the
        // stub detects none.
        enemy.SendMessage("OnTriggerEnter", player.collider);
        enemy.SendMessage("OnTriggerStay", player.collider);
        Seconds(1);
        Assert.Equal((true, true), (enemy.weapon.collider.enabled, enemy.transform.parent.animation.IsPlaying("attack")));
        // A yaw above 260 means the enemy turned to face the player on its left, and with
        // canWalkDuringAttack set its x has dropped during the attack.
        Assert.True(enemy.transform.eulerAngles.y > 260 && enemy.transform.position.x < x);
        player.transform.position = new Vector3(-10, 0, 0);
        Seconds(0.2f);
        Assert.Equal((false, true, 90f), (enemy.isAttacking, enemy.transform.parent.animation.IsPlaying("walk"), Mathf.Floor(enemy.transform.eulerAngles.y + 0.5f)));
    }

    [Fact]
    public void ASniperShootsABoltAtThePlayerEveryShootInterval()
    {
        Level();
        EnemyController sniper = Enemy("stand", "sniper", 10);
        sniper.shootInterval = 5;
        Get<CapsuleCollider>(sniper.gameObject).radius = 20;
        sniper.SendMessage("OnTriggerStay", player.collider);
        // With shootInterval 5, four frames after the trigger bring no bolt and the fifth brings
        // the first.
        Host.Frames(4);
        Assert.Null(GameObject.Find("bolt(Clone)"));
        Host.Frame();
        GameObject bolt = GameObject.Find("bolt(Clone)");
        Assert.Equal(new Vector3(10, 2, 0), bolt.transform.position);
        Assert.Equal(-59.70, bolt.rigidbody.velocity.x, 2);
        Assert.Equal(5.97, bolt.rigidbody.velocity.y, 2);
    }

    [Fact]
    public void AKilledEnemyStopsDiesPopsAndItsGroupGoesOnce()
    {
        Level();
        EnemyController enemy = Enemy("Patrouille", "patrol", 20, 10);
        GameObject group = enemy.transform.parent.gameObject;
        // Killing the enemy twice must not repeat the death: the sound asserted below is still
        // played only once.
        enemy.KillEnemyBolt();
        enemy.KillEnemyBolt();
        Assert.Equal((0, false, true), (enemy.walkSpeed, enemy.transform.Find("Head").gameObject.activeSelf, group.animation.IsPlaying("die")));
        Assert.Null(enemy.collider);
        // The death sound comes between 1.85 s and 1.95 s after the kill, and the group is
        // destroyed within the next 0.1 s, leaving a cloud effect.
        Seconds(1.85f);
        Assert.Empty(enemy.audio.oneShots);
        Seconds(0.1f);
        Assert.Single(enemy.audio.oneShots);
        Assert.True(group != null);
        Seconds(0.1f);
        Assert.True(group == null);
        Assert.NotNull(GameObject.Find("parsys_cloud(Clone)"));
    }

    [Fact]
    public void ABoltFacesItsFlightArmsAfterFourUnitsAndEndsOnSolidsKillingNearEnemies()
    {
        Level();
        EnemyController sniper = Enemy("stand", "sniper", 10), far = Enemy("stand", "far", 20);
        GameObject bolt = (GameObject)Object.Instantiate(Resources.Load("items/bolt"), new Vector3(5, 2, 0), Quaternion.identity);
        bolt.rigidbody.velocity = new Vector3(20, 0, 0);
        // At 20 units a second the bolt faces +x (yaw 90) after one frame, with its collider still
        // off. Ten more 0.02 s frames carry it past 4 units, and then the collider is on.
        Host.Frame();
        Assert.Equal((90f, false), (Mathf.Floor(bolt.transform.eulerAngles.y + 0.5f), bolt.collider.enabled));
        Host.Frames(10);
        Assert.True(bolt.collider.enabled);
        bolt.SendMessage("OnTriggerStay", far.collider);
        bolt.SendMessage("OnTriggerEnter", Get<BoxCollider>(sniper.transform.parent.gameObject));
        bolt.SendMessage("OnTriggerEnter", sniper.collider);
        Seconds(0.2f);
        Assert.Equal((7, true), (far.walkSpeed, bolt != null));
        // Placed just beside the sniper, the bolt ends within 0.15 s of a Stay: the sniper's speed
        // drops to 0, the tail stops emitting and the bolt is gone.
        bolt.transform.position = new Vector3(10.5f, 2, 0);
        bolt.SendMessage("OnTriggerStay", sniper.collider);
        ParticleSystem tail = Get<ParticleSystem>(bolt.transform.Find("parsys_tail").gameObject);
        Seconds(0.15f);
        Assert.Equal((0, false, true), (sniper.walkSpeed, tail.enableEmission, bolt == null));
    }

    [Fact]
    public void TheZoneWakesItsEnemyOnlyWhileThePlayerIsInside()
    {
        Level();
        EnemyController enemy = Enemy("Patrouille", "patrol", 20, -40, false);
        GameObject group = enemy.transform.parent.gameObject;
        BoxCollider zone = Get<BoxCollider>(group);
        Assert.Equal((false, new Vector3(-20, 0, 0), new Vector3(190, 100, 80)), (enemy.gameObject.activeSelf, zone.center, zone.size));
        // A bolt entering the zone leaves the enemy asleep. Only the player's entry wakes it, and
        // the player's exit switches the enemy and the group's animation off again.
        group.SendMessage("OnTriggerEnter", Scenes.Item("Bolt", 0).collider);
        Assert.False(enemy.gameObject.activeSelf);
        group.SendMessage("OnTriggerEnter", player.collider);
        Assert.Equal((true, true), (enemy.gameObject.activeSelf, group.animation.enabled));
        group.SendMessage("OnTriggerExit", player.collider);
        Assert.Equal((false, false), (enemy.gameObject.activeSelf, group.animation.enabled));
    }

    [Fact]
    public void TheBossSpeedsUpWithEachHitAndTheThirdEndsTheLevel()
    {
        Level();
        GameObject bar = Make("HealthBar"), barText = Make("HealthBar Text"), horse = Make("gesslerHorse_sound");
        bar.transform.localScale = new Vector3(0.3f, 0.01f, 1);
        EnemyController[] escorts = new EnemyController[4];
        for (int i = 0; i < 4; i++) escorts[i] = Enemy("stand", "habsburger_" + (i + 1), 50 + 5 * i);
        GameObject boss = Scenes.Make("boss", null, null, new Vector3(0, 5, 0), typeof(BossController), typeof(CharacterController), typeof(Animation));
        Seconds(1);
        Assert.Equal((20, 0), (Mathf.Floor(boss.transform.position.x + 0.5f), boss.transform.position.y));
        // One escort group is destroyed before the first hit, so the hits run with only three
        // escorts left.
        Object.Destroy(escorts[3].transform.parent.gameObject);
        GameObject bolt = Scenes.Item("Bolt", 0);
        boss.SendMessage("OnTriggerEnter", bolt.collider);
        // Each hit takes 0.1 off the bar's width, from 0.3 to 0.2 to 0.1. The bar's x falls by
        // 0.05 each time, from 0.7758 to 0.7258, which is half the width lost.
        Assert.Equal(0.2, bar.transform.localScale.x, 5);
        Assert.Equal(0.7758, bar.transform.position.x, 4);
        Assert.Equal((22, 9, true), (Get<BossController>(boss).walkSpeed, escorts[0].walkSpeed, boss.animation.IsPlaying("hit")));
        boss.SendMessage("OnTriggerEnter", bolt.collider);
        Assert.Equal(0.1, bar.transform.localScale.x, 5);
        Assert.Equal(0.7258, bar.transform.position.x, 4);
        boss.SendMessage("OnTriggerEnter", bolt.collider);
        Assert.Equal((1, false, false, true), (PlayerPrefs.GetInt("played2"), bar.activeSelf, barText.activeSelf, horse == null));
        boss.SendMessage("OnTriggerEnter", Scenes.Item("Finish", 30).collider);
        Assert.False(player.collider.enabled);
    }
}
