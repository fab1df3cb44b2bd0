/*
 * xUnit tests play the GamePlay scene through the World and Engine helpers. Each test opens the
 * scene and feeds World.Do command strings such as clicks, waits, held areas and axis values. It
 * then checks the scene's components, texts, time scale, saved PlayerPrefs and log. The shared
 * helpers find the player, the level controller and the active robots, start the level past the
 * tap, kill a robot with one overwhelming hit and turn the aim with the mouse axis. Loops that
 * step frames have a cap, so a behaviour that never happens fails an assertion instead of hanging
 * the run.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// These getters are evaluated on every access rather than stored, and the tests that reopen
    /// the scene midway depend on that.
    /// </summary>
    static PlayerController Player { get { return World.Find<PlayerController>(); } }
    static InGameController Level { get { return World.Find<InGameController>(); } }

    /// <summary>
    /// A kind such as AttackerRobot matches the spawned AttackerRobot(Clone) by name prefix. A
    /// killed robot stays in this list until it is destroyed, which HitsLowerTheBar expects about
    /// 15 s later, so callers that want only the living filter on EnemyHealth.Health &gt; 0.
    /// </summary>
    static Enemy_AIController[] Robots(string kind = "")
    {
        return Engine.SceneObjects().Select(go => go.GetComponent<Enemy_AIController>())
            .Where(e => e != null && e.gameObject.activeInHierarchy && e.name.StartsWith(kind)).ToArray();
    }

    /// <summary>The level after the start tap, with the aim's rest pose read.</summary>
    static void Begin()
    {
        World.Open("GamePlay");
        World.Do("click TapToStart", "wait 0.6");
    }

    /// <summary>
    /// 1000 damage is meant to exceed any robot's health, so one call kills it.
    /// </summary>
    static void Kill(Component robot) { robot.SendMessage("TakeDamage", 1000f); }

    /// <summary>Turns the aim onto the robot with the mouse axis while the aim area is held.</summary>
    static void AimAt(Component robot)
    {
        Transform upper = World.Find<MouseLooking_TC>().RotateUpperBody;
        Vector3 to = robot.transform.position - upper.position;
        // The turn is the signed yaw from the upper body to the robot on the XZ plane. With the
        // upper body at yaw 0 and the robot 10 units along x and 10 along z, Atan2(10, 10) gives
        // 45°, so Mouse X is set to 45 and then back to 0. SceneHelpers shows that one such press
        // turns the yaw by the value given.
        float turn = Mathf.DeltaAngle(upper.eulerAngles.y, Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg);
        World.Do("down AimArea", "axis Mouse X " + turn, "axis Mouse X 0", "up AimArea");
    }

    [Fact]
    public void LevelStartsFromTheSelectedLevelAndWaitsForTheTap()
    {
        World.Open("GamePlay");
        Assert.Equal("TOTAL ENEMY: 5", World.Text("TotalEnemy"));
        Assert.Equal("Missile Left: 3", World.Text("MissileLeft"));
        Assert.True(World.Shown("Level1"));
        Assert.False(World.Shown("Level2"));
        LevelManager levels = World.Find<LevelManager>();
        Assert.Equal(levels.ArrowLookAt[0], World.Find<ArrowTargetScript>().LookAtTarget);
        Assert.True(levels.PlayerNavMesh.enabled);

        // With timeScale 0 before the tap, a second of waiting must leave Time.time unchanged,
        // which shows the level is frozen and not merely idle.
        float time = Time.time;
        World.Do("wait 1");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(time, Time.time);
        Assert.True(World.Shown("TapToStartPanel"));
        World.Do("click TapToStart");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(World.Shown("TapToStartPanel"));
    }

    [Fact]
    public void WavesSpawnOnFreePointsAndTheNextStartsAtItsKillCount()
    {
        Begin();
        // The first wave is one attacker and one idle robot; the heavy robot only comes in a later
        // wave.
        Assert.Single(Robots("AttackerRobot"));
        Assert.Single(Robots("IdleRobot"));
        Assert.Empty(Robots("HeavyRobot"));
        EnemySpawner spawner = Level.enemySpawner;
        Assert.Contains(spawner.Atacker_Instant_Pos, p => p.transform.position == Robots("AttackerRobot")[0].transform.position);

        // Killing only the idle robot must not start the next wave. The wave comes after the
        // second kill, which also brings the dead count to 2.
        Kill(Robots("IdleRobot")[0]);
        World.Do("wait 0.1");
        Assert.Single(Robots("AttackerRobot"));
        Kill(Robots("AttackerRobot")[0]);
        World.Do("wait 0.1");
        // Sorting by name makes the check independent of spawn order. The Health filter drops the
        // dead attacker that is still in the scene.
        Assert.Equal(new[] { "AttackerRobot(Clone)", "HeavyRobot(Clone)", "IdleRobot(Clone)" },
            Robots().Where(r => r.GetComponent<EnemyHealth>().Health > 0).Select(r => r.name).OrderBy(n => n).ToArray());
        Assert.Equal(2, Level.DeadCount);
    }

    [Fact]
    public void AttackersChaseStopAndFireWhileDefendersHoldAndAllStopWhenThePlayerDies()
    {
        Begin();
        Enemy_AIController attacker = Robots("AttackerRobot")[0];
        float start = Vector3.Distance(attacker.transform.position, Player.transform.position);
        World.Do("wait 2");
        Assert.Equal(ENEMY_STATE.CHASE, attacker.states);
        // Frame caps (400 here, 3000 below) bound each wait, so a robot that never changes state
        // fails the assertion instead of hanging.
        for (int i = 0; i < 400 && attacker.states != ENEMY_STATE.ATTACK; i++) Engine.Frame();
        Assert.Equal(ENEMY_STATE.ATTACK, attacker.states);
        // The attacker must end closer than it started and within one unit past AttackingDistance.
        // Math.Min keeps the check meaningful if it spawned already inside that range.
        Assert.True(Vector3.Distance(attacker.transform.position, Player.transform.position) < Math.Min(start, attacker.AttackingDistance + 1));
        float health = Player.Health;
        World.Do("wait 1.5");
        Assert.True(Player.Health < health);

        // Left alone, the player dies from robot fire. After that every robot is expected to have
        // stopped its agent and its firing.
        for (int i = 0; i < 3000 && !Player.isDead; i++) Engine.Frame();
        Assert.True(Player.isDead);
        World.Do("wait 0.2");
        Assert.All(Robots(), r => Assert.True(r.agent.isStopped && !r.ref_WeaponController.enemyFiring));
    }

    [Fact]
    public void DefendersOnlyFireWithin80UnitsAndAHitAttackerFiresOnTheMove()
    {
        World.Open("GamePlay");
        // At z = -120 the player is out of the defenders' range, so after 4 s the idle robot's
        // beam is off and the player's Health is still 100.
        Player.transform.position = new Vector3(0, 0, -120);
        World.Do("click TapToStart", "wait 4");
        Assert.Equal(100f, Player.Health);
        Assert.False(Robots("IdleRobot")[0].ref_F3DFXController.beamOn);

        Enemy_AIController attacker = Robots("AttackerRobot")[0];
        Assert.Equal(ENEMY_STATE.CHASE, attacker.states);
        // A 10-point hit sets PlayerAttacking at once, and 0.1 s later the attacker fires while
        // still in CHASE.
        attacker.SendMessage("TakeDamage", 10f);
        Assert.True(attacker.PlayerAttacking);
        World.Do("wait 0.1");
        Assert.True(attacker.ref_WeaponController.enemyFiring);
    }

    /// <summary>Waits for the robot's burst to end, then checks it fires again after its 3 s reload, for 3 s.</summary>
    static void FiresInThreeSecondBursts(Enemy_AIController robot)
    {
        // The loop stops at the end of the current burst, when Current_AttackTime reaches
        // Next_AttackTime. Counting from there, the 3 s reload ends at 3 and the next burst runs
        // from 3 to 6. The check at 3.1 s sees firing and the check at 6.3 s sees none.
        for (int i = 0; i < 400 && robot.Current_AttackTime < robot.Next_AttackTime; i++) Engine.Frame();
        World.Do("wait 3.1");
        Assert.True(robot.ref_WeaponController.enemyFiring);
        World.Do("wait 3.2");
        Assert.False(robot.ref_WeaponController.enemyFiring);
    }

    [Fact]
    public void RobotsFireInBurstsAndRelocateWhenTheirShotIsBlocked()
    {
        Begin();
        // Raised health keeps the player alive through the bursts being timed.
        Player.Health = 1000f;
        FiresInThreeSecondBursts(Robots("IdleRobot")[0]);

        World.Open("GamePlay");
        // At z = -400 the player is far off, so the hit attacker keeps chasing while it fires, as
        // the CHASE assertion afterwards checks.
        Player.transform.position = new Vector3(0, 0, -400);
        World.Do("click TapToStart", "wait 4");
        Enemy_AIController attacker = Robots("AttackerRobot")[0];
        attacker.SendMessage("TakeDamage", 10f);
        FiresInThreeSecondBursts(attacker);
        Assert.Equal(ENEMY_STATE.CHASE, attacker.states);

        Begin();
        attacker = Robots("AttackerRobot")[0];
        // A 4 × 6 × 4 box collider at the player's position blocks the attacker's shot once it
        // reaches ATTACK. The attacker is expected to leave ATTACK, move, and return to ATTACK
        // within the frame caps.
        GameObject wall = new GameObject("Wall");
        wall.transform.position = Player.transform.position;
        wall.AddComponent<BoxCollider>().size = new Vector3(4, 6, 4);
        for (int i = 0; i < 800 && attacker.states != ENEMY_STATE.ATTACK; i++) Engine.Frame();
        for (int i = 0; i < 400 && attacker.states == ENEMY_STATE.ATTACK; i++) Engine.Frame();
        Assert.NotEqual(ENEMY_STATE.ATTACK, attacker.states);
        for (int i = 0; i < 800 && attacker.states != ENEMY_STATE.ATTACK; i++) Engine.Frame();
        World.Do("wait 1");
        Assert.Equal(ENEMY_STATE.ATTACK, attacker.states);
    }

    [Fact]
    public void PlayerAimsMovesFiresAndRunsOutOfMissiles()
    {
        Begin();
        Enemy_AIController idle = Robots("IdleRobot")[0];
        AimAt(idle);
        // While the aim area is held, the last GUI frame must hold a texture drawn by Player.
        Assert.Contains(GUI.LastFrame, d => d.owner == "Player" && d.kind == "texture");
        World.Do("click Fire");
        // One Fire click leaves the idle robot's bar at 0.75, to three decimals: a quarter of it
        // is gone.
        Assert.Equal(0.75f, idle.GetComponent<EnemyHealth>().HealthBar.fillAmount, 3);

        float z = Player.transform.position.z;
        World.Do("axis Vertical 1", "wait 0.5", "axis Vertical 0");
        // Half a second of full Vertical input must carry the player more than 2 units forward
        // along z.
        Assert.True(Player.transform.position.z > z + 2);

        // Two clicks take the 3 missiles down to 1. The next two fire the last one and then, with
        // none left, open NotEnoughMissilePanel, freeze time and turn off turnOfCrossHair.
        World.Do("click Missile", "click Missile");
        Assert.Equal("Missile Left: 1", World.Text("MissileLeft"));
        Assert.True(World.Printed("[weapon] MissileLauncher fires a missile"));
        World.Do("click Missile", "click Missile");
        Assert.True(World.Shown("NotEnoughMissilePanel"));
        Assert.Equal(0f, Time.timeScale);
        Assert.False(World.Find<MouseLooking_TC>().turnOfCrossHair);

        // The video reward sets the stored TotalMissile to 2 and the label follows. One more shot
        // brings the stored count to 1.
        World.Do("click MissileVideo");
        Assert.Equal(2, PlayerPrefs.GetInt("TotalMissile"));
        Assert.Equal("Missile Left: 2", World.Text("MissileLeft"));
        Assert.True(World.Shown("MissileCongratsPanel"));
        World.Do("click MissileCongratsOK");
        Assert.Equal(1f, Time.timeScale);
        World.Do("click Missile");
        Assert.Equal(1, PlayerPrefs.GetInt("TotalMissile"));

        // a press is seen in its own frame, even in frames with no physics step
        Time.timeScale = 0.1f;
        for (int i = 0; i < 3; i++)
        {
            Input.PressButton("Fire1");
            Engine.Frame();
            Assert.True(Player.GetComponent<Animator>().GetBool("Fire"));
        }
    }

    [Fact]
    public void HitsLowerTheBarAndADeathIsCountedOnce()
    {
        Begin();
        Enemy_AIController robot = Robots("AttackerRobot")[0];
        EnemyHealth health = robot.GetComponent<EnemyHealth>();
        // 30 damage leaves the bar at 0.7, that is 70 of 100.
        robot.SendMessage("TakeDamage", 30f);
        Assert.Equal(0.7f, health.HealthBar.fillAmount, 3);

        // A further 100 would take the fraction below zero, to -0.3. The bar reads exactly 0,
        // which this stub's Clamp01 fillAmount setter alone would ensure.
        robot.SendMessage("TakeDamage", 100f);
        Assert.Equal(0f, health.HealthBar.fillAmount);
        Assert.True(robot.GetComponent<Animator>().GetBool("Dead"));
        Assert.False(health.DisableHealth.activeSelf);
        Assert.True(robot.GetComponent<BurnOutShader>().burnedMesh);
        Assert.Equal("TOTAL ENEMY: 4", World.Text("TotalEnemy"));
        // A hit on the dead robot must not count a second death, so DeadCount stays 1 and the
        // counter stays at 4.
        robot.SendMessage("TakeDamage", 10f);
        Assert.Equal(1, Level.DeadCount);

        World.Do("wait 0.5");
        // Half a second after the death the _BurnOut float must be about 1, compared to one
        // decimal.
        Assert.Equal(1f, robot.GetComponentInChildren<MeshRenderer>().material.GetFloat(Shader.PropertyToID("_BurnOut")), 1);
        World.Do("wait 14.6");
        // This relies on UnityEngine.Object's bool conversion being false once the robot is
        // destroyed, 15.1 s after its death.
        Assert.False(robot);
    }

    [Fact]
    public void ClearingTheLevelPaysAQuarterOfTheScoreAndUnlocksTheNext()
    {
        Begin();
        // The first pass kills the two-robot first wave. After 0.1 s the next wave of three is
        // alive and is killed too, for 5 deaths.
        foreach (Enemy_AIController r in Robots()) Kill(r);
        World.Do("wait 0.1");
        foreach (Enemy_AIController r in Robots().Where(r => r.GetComponent<EnemyHealth>().Health > 0)) Kill(r);
        Assert.Equal(5, Level.DeadCount);
        // The complete panel must still be absent 1.9 s after the last kills and present by 2.1 s.
        World.Do("wait 1.9");
        Assert.False(World.Shown("LevelComplete(Clone)"));
        World.Do("wait 0.2");
        Assert.True(World.Shown("LevelComplete(Clone)"));
        Assert.Equal("500", World.Text("TotalScore"));
        // Cash is a quarter of the score: 500 / 4 = 125. It is shown, added to World.Cash, and the
        // score is saved under player_score. The key 1_ is expected to hold 2.
        Assert.Equal("125", World.Text("TotalCash"));
        Assert.Equal(125, World.Cash);
        Assert.Equal(500, PlayerPrefs.GetInt("player_score"));
        Assert.Equal(2, PlayerPrefs.GetInt("1_"));

        World.Do("click NextLevel", "wait 0.1");
        Assert.True(World.Shown("Level2"));
        Assert.Equal("Missile Left: 3", World.Text("MissileLeft"));
    }

    [Fact]
    public void ThePlayersDeathFailsTheLevelOnceAndGameOverOffersVideosAndHome()
    {
        Begin();
        // 60 damage leaves the player alive. Two more hits, 180 in all against the 100 Health seen
        // elsewhere, kill it.
        Player.SendMessage("TakeDamage", 60f);
        Assert.False(Player.isDead);
        Player.SendMessage("TakeDamage", 60f);
        Player.SendMessage("TakeDamage", 60f);
        Assert.True(Player.isDead);
        // GameOver must appear between 0.4 and 0.6 s after the death, with the Level Failed
        // analytics event logged exactly once.
        World.Do("wait 0.4");
        Assert.False(World.Shown("GameOver"));
        World.Do("wait 0.2");
        Assert.True(World.Shown("GameOver"));
        Assert.Single(Engine.Log, l => l.Contains("[analytics] event Level Failed"));

        // FreeCash brings World.Cash to 100 and opens its congrats panel. After FreeMissile the
        // stored TotalMissile is 2.
        World.Do("click FreeCash");
        Assert.Equal(100, World.Cash);
        Assert.True(World.Shown("CashCongratsPanel"));
        World.Do("click CashCongratsOK", "click FreeMissile");
        Assert.Equal(2, PlayerPrefs.GetInt("TotalMissile"));

        World.Do("click GameOverHome");
        // Home shows a loading panel, and the main menu scene is current 1.1 s later.
        Assert.True(World.Shown("GameOverLoading"));
        World.Do("wait 1.1");
        Assert.Equal("MainMenuScene", Engine.SceneName);
    }

    [Fact]
    public void PauseFreezesAndResumeReplayAndHomeDoWhatTheySay()
    {
        Begin();
        World.Do("click Pause");
        Assert.Equal(0f, Time.timeScale);
        // Pausing stops time and turns turnOfCrossHair off. Resume restores both and closes the
        // PausePanel clone.
        Assert.False(World.Find<MouseLooking_TC>().turnOfCrossHair);
        World.Do("click Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(World.Find<MouseLooking_TC>().turnOfCrossHair);
        Assert.False(World.Shown("PausePanel(Clone)"));

        Kill(Robots()[0]);
        // Replay after a kill reloads GamePlay with TOTAL ENEMY back at 5 and the tap panel shown
        // again.
        World.Do("click Pause", "click PauseReplay", "wait 0.1");
        Assert.Equal("GamePlay", Engine.SceneName);
        Assert.Equal("TOTAL ENEMY: 5", World.Text("TotalEnemy"));
        Assert.True(World.Shown("TapToStartPanel"));
        World.Do("click TapToStart", "click Pause", "click PauseHome", "wait 0.1");
        Assert.Equal("MainMenuScene", Engine.SceneName);
        // Going home from a pause must leave timeScale at 1 and not frozen at 0 in the menu.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void GrenadeHurtsThePlayerNearbyAndExplodesWhenAnEnemyIsFoundFirst()
    {
        Begin();
        // The grenade is the Missile prefab of the first heavy robot's WeaponLauncher. It is
        // placed 3 units ahead of and 1 unit above the player.
        GameObject prefab = Level.enemySpawner.HeavyRobotPrefab[0].GetComponentInChildren<WeaponLauncher>().Missile;
        GameObject grenade = (GameObject)UnityEngine.Object.Instantiate(prefab, Player.transform.position + new Vector3(0, 1, 3), Quaternion.identity);
        // Sending OnCollisionEnter makes it explode without a real collision. 0.02 s later the
        // player has dropped from 100 to 90, and the grenade is gone.
        grenade.SendMessage("OnCollisionEnter");
        World.Do("wait 0.02");
        Assert.Equal(90f, Player.Health);
        Assert.False(grenade);
        Assert.True(World.Named("Explosion").GetComponent<Detonator>().exploded);
        Assert.True(World.Named("Explosion").GetComponent<DetonatorForce>().applied);

        // an enemy's body that the blast lists before the player's
        GameObject first = World.Named("Canvas");
        first.tag = "Enemy";
        first.transform.position = Player.transform.position;
        first.AddComponent<SphereCollider>();
        grenade = (GameObject)UnityEngine.Object.Instantiate(prefab, Player.transform.position + new Vector3(0, 1, 3), Quaternion.identity);
        grenade.SendMessage("OnCollisionEnter");
        World.Do("wait 0.02");
        Assert.False(grenade);
        // The player still takes the same 10 damage, from 90 to 80.
        Assert.Equal(80f, Player.Health);
    }

    /// <summary>
    /// A dot product above 0.99 means the forward axis is within about 8.1° of the direction to the
    /// point, since acos(0.99) ≈ 8.1°.
    /// </summary>
    static void Facing(Transform from, Vector3 to) { Assert.True(Vector3.Dot(from.forward, (to - from.position).normalized) > 0.99f); }

    [Fact]
    public void SceneHelpersFollowFaceSpinScrollAndReset()
    {
        Begin();
        GameObject map = World.Named("MapCamera");
        float gap = Vector3.Distance(map.transform.position, Player.transform.position);
        World.Do("wait 0.1");
        Assert.True(Vector3.Distance(map.transform.position, Player.transform.position) < gap);

        Transform cam = Camera.main.transform, upper = World.Find<MouseLooking_TC>().RotateUpperBody;
        // Holding the aim area with Mouse X at 90 must turn both the upper body and the main
        // camera to yaw 90, to one decimal, and the camera must still look at the upper body.
        World.Do("down AimArea", "axis Mouse X 90", "axis Mouse X 0", "up AimArea");
        Assert.Equal(90f, upper.eulerAngles.y, 1);
        Assert.Equal(90f, cam.eulerAngles.y, 1);
        Facing(cam, upper.position);

        Enemy_AIController attacker = Robots("AttackerRobot")[0], idle = Robots("IdleRobot")[0];
        Facing(attacker.GetComponent<EnemyHealth>().DisableHealth.transform, cam.position);
        Facing(idle.GetComponent<EnemyHealth>().DisableHealth.transform, cam.position);
        // The health panel must sit within 0.01 of the attacker's screen point 0.35 above its
        // origin, and Top must sit exactly 0.1 above Pelvis.
        Vector3 screen = Camera.main.WorldToScreenPoint(attacker.transform.position + new Vector3(0, 0.35f, 0));
        Assert.True(Vector3.Distance(World.Named("HealthPanel(Clone)").transform.position, screen) < 0.01f);
        Assert.Equal(attacker.Pelvis.position + new Vector3(0, 0.1f, 0), attacker.Top.position);
        Facing(World.Find<ArrowTargetScript>().transform, World.Find<ArrowTargetScript>().LookAtTarget.position);

        Transform radar = World.Named("Radar").transform;
        float yaw = radar.eulerAngles.y;
        World.Do("wait 0.1");
        // The radar must turn 25° in 0.1 s, that is 250° per second if the wait is exact, and the
        // road's texture offset must have moved off zero.
        Assert.Equal(25f, Mathf.DeltaAngle(yaw, radar.eulerAngles.y), 0);
        Assert.NotEqual(Vector2.zero, World.Named("Road").GetComponent<MeshRenderer>().material.GetTextureOffset("_MainTex"));

        CircleRings ring = World.Find<CircleRings>();
        Color color = ring.GetComponent<MeshRenderer>().materials[0].color;
        // Ring points follow the ring's colour: blue and green both at 1 give 300, blue only gives
        // 250, green only gives 200, and neither gives 150.
        Assert.Equal(color.b == 1 ? (color.g == 1 ? 300 : 250) : color.g == 1 ? 200 : 150, ring.RingPointsCounter);

        Heli heli = World.Find<Heli>();
        heli.transform.Rotate(new Vector3(10, 20, 30));
        // SetRotaion must zero the heli's local rotation after a turn of 10, 20 and 30 degrees.
        heli.SetRotaion();
        Assert.Equal(Vector3.zero, heli.transform.localEulerAngles);

        Enemy_Health dummy = World.Find<Enemy_Health>();
        dummy.SendMessage("TakeDamage", 30f);
        // 30 damage leaves the slider at 70. A further 80 stops Health at 0 instead of 70 − 80 =
        // −10.
        Assert.Equal(70f, dummy.HealthSlider.value);
        dummy.SendMessage("TakeDamage", 80f);
        Assert.Equal(0f, dummy.Health);
    }
}
