/*
 * Drives the built game scene through Program.Run's console commands and Engine steps, then checks
 * the GUI panels, ScoreManager, ShopManager, LevelManager and the spawned objects found by name.
 * Each test starts from the scene the GameTest constructor builds, with its own PlayerPrefs file,
 * so no test depends on another's saved scores. Tests run one after another because parallel runs
 * are disabled. Many tests begin with Start to enter a name and Calm to remove enemies. The row
 * tests loop ClearRow and then click Continue to go level by level toward the shop, the boss and
 * the win.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of the game, numbered as the jobs are, through the scene that Game/ builds.
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void Job01_MenusShowScoresAboutAndQuit()
    {
        GUI gui = Find<GUI>();
        Assert.True(gui.MainMenu.enabled);
        Assert.StartsWith("Scores:", gui.ScoreDisplay.text);
        // Ten score slots, numbered 0 to 9, are listed even before any game has been played.
        Assert.Contains("\n9. ", gui.ScoreDisplay.text);
        Do("click About");
        Assert.True(gui.About.enabled && !gui.MainMenu.enabled);
        // While About is up, the console player refuses a button that is not shown and returns
        // this message instead of clicking.
        Assert.Equal("no button Play is shown", Do("click Play"));
        Do("click Back");
        Assert.True(gui.MainMenu.enabled && !gui.About.enabled);
        // Quit opens a confirmation that shows Yes and No; No returns to the main menu and Yes
        // requests the quit.
        Assert.Contains("buttons: Yes No", Do("click Quit"));
        Do("click No");
        Assert.True(gui.MainMenu.enabled && !gui.Exit.enabled);
        Do("click Quit");
        Do("click Yes");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void Job02_PlayTakesTheNameThenMakesTheShipAndStartsTheLevel()
    {
        GUI gui = Find<GUI>();
        Do("click Play");
        Assert.True(gui.MainGameGUI.enabled && gui.EnterName.enabled && !gui.MainMenu.enabled);
        Do("type Ann");
        Do("click Done");
        Assert.False(gui.EnterName.enabled);
        Assert.Equal("Ann", Find<ScoreManager>().currentPlayer);
        // The ship is made at x 0, y -46, with 10 health and 3 shield points.
        Assert.Equal(new Vector3(0, -46), Ship.transform.position);
        Assert.Equal(10, Ship.GetComponent<Health>().health);
        Assert.Equal(3, Ship.GetComponent<Health>().shield);
        // Just over a second in, the first enemy has spawned and one point has been scored for
        // time.
        Do("wait 1.1");
        Assert.Single(Named("Enemy"));
        Assert.Equal(1, Score);
    }

    [Fact]
    public void Job03_TheShipFliesWithinItsBoundsAndDriftsBack()
    {
        Start("Ann");
        Calm();
        // Holding right for 3 seconds stops the ship at a bound between x 60 and 66; holding left
        // for 5 seconds puts it at the mirrored bound.
        Do("hold Horizontal 1");
        Do("wait 3");
        Assert.InRange(Ship.transform.position.x, 60, 66);
        Do("hold Horizontal -1");
        Do("wait 5");
        Assert.InRange(Ship.transform.position.x, -66, -60);
        // Holding up for 4 seconds leaves the ship between y -25 and -10; after release it drifts
        // back down to about -43, a little above where it was made at -46.
        Do("hold Vertical 1");
        Do("wait 4");
        Assert.InRange(Ship.transform.position.y, -25, -10);
        Do("hold Vertical 0");
        Do("wait 5");
        Assert.InRange(Ship.transform.position.y, -43.5f, -42);
    }

    [Fact]
    public void Job04_Weapon1FiresStraightUpOncePerChargeTime()
    {
        Start("Ann");
        Calm();
        // The ship is first moved off x 0, so the check that the bullets share its x cannot pass
        // by chance.
        Do("hold Horizontal 1");
        Do("wait 0.5");
        Do("hold Horizontal 0");
        Do("hold Weapon1 1");
        Do("wait 1");
        Vector3 ship = Ship.transform.position;
        var bullets = Named("Bullet");
        // Four bullets in one second means one is fired each quarter second while Weapon1 is held.
        Assert.Equal(4, bullets.Count);
        Assert.All(bullets, b => Assert.Equal(ship.x, b.transform.position.x, 0.01f));
        float lowest = bullets.Min(b => b.transform.position.y);
        Do("hold Weapon1 0");
        // With the trigger released no new bullet appears, and the lowest bullet climbs 15 in 0.25
        // seconds, a speed of 60 per second.
        Do("wait 0.25");
        Assert.Equal(4, Named("Bullet").Count);
        Assert.Equal(lowest + 15, Named("Bullet").Min(b => b.transform.position.y), 0.1f);
    }

    [Fact]
    public void Job05_EnemiesComeDownFireAndLeaveAfterTwentySecondsCostingTenPoints()
    {
        Start("Ann");
        Frames(1);
        GameObject first = Named("Enemy").Single();
        // The enemy is made above y 90.
        Assert.True(first.transform.position.y > 90);
        float lowest = 100, lastY = 0;
        int most = 0, before = 0, after = 0;
        bool fired = false;
        // Steps until the first enemy is destroyed, topping up the ship's health each frame so the
        // run cannot end first; the 60 * 40 cap fails the test after 40 seconds' worth of frames.
        for (int frame = 0; first != null; frame++)
        {
            Assert.True(frame < 60 * 40, "the first enemy never left");
            Ship.GetComponent<Health>().health = 10;
            // The lowest point is sampled only in the first 18 seconds, before the enemy leaves at
            // about twenty seconds.
            if (frame < 60 * 18) lowest = Math.Min(lowest, first.transform.position.y);
            lastY = first.transform.position.y;
            before = Score;
            Engine.Step();
            after = Score;
            most = Math.Max(most, Named("Enemy").Count);
            fired |= Named("EnemyBullet").Count > 0;
        }
        Assert.InRange(lowest, -50, 45);
        Assert.True(fired);
        Assert.InRange(most, 2, 10);
        Assert.InRange(lastY, -55, -49);
        // before and after bracket the step in which the enemy left; the 10 point cost can meet a
        // 1 point gain for time in that step, so the drop is 9 or 10.
        Assert.InRange(before - after, 9, 10);
    }

    [Fact]
    public void Job06_EnemyBulletTakesAShieldPointElseHealthAndTheShieldGrowsBack()
    {
        Start("Ann");
        Calm();
        Health ship = Ship.GetComponent<Health>();
        // The shot is fired 8 above the ship and turned 180 degrees so it flies down into the
        // ship; this type 0 shot leaves the shield at 3.
        Fire(0, Ship.transform.position + new Vector3(0, 8), 180);
        Frames(30);
        Assert.Equal(3, ship.shield);
        // Four type 1 hits follow: the first three take the 3 shield points, and the fourth takes
        // 2 health, leaving 8.
        for (int shot = 0; shot < 4; shot++)
        {
            Fire(1, Ship.transform.position + new Vector3(0, 8), 180);
            Frames(30);
        }
        Assert.Equal(0, ship.shield);
        Assert.Equal(8, ship.health);
        // With the shield at 0 the ship has one child; 3.1 seconds later a shield point has grown
        // back and a second child named Shield is present.
        Assert.Equal(1, Ship.transform.childCount);
        Do("wait 3.1");
        Assert.Equal(1, ship.shield);
        Assert.Equal("Shield", Ship.transform.GetChild(1).name);
    }

    [Fact]
    public void Job06_KilledEnemyLeavesScrapAndFlamesAndScoresFifty()
    {
        Start("Ann");
        Frames(1);
        GameObject enemy = Named("Enemy").Single();
        // The enemy is moved to a fixed spot and hit by two upward shots from 7 below. Ten frames
        // is under a second, so the 50 points come from the kill and not from time.
        enemy.transform.position = new Vector3(30, 20);
        Fire(1, enemy.transform.position - new Vector3(0, 7), 0);
        Fire(0, enemy.transform.position - new Vector3(0, 7), 0);
        Frames(10);
        Assert.True(enemy == null);
        Assert.Single(Named("ShipWaste"));
        Assert.Single(Named("Flame"));
        Assert.Equal(50, Score);
        // The flame does not outlast 2 seconds.
        Do("wait 2");
        Assert.Empty(Named("Flame"));
    }

    [Fact]
    public void Job07_ScrapThatTouchesTheShipPaysTenScrapAndTenPoints()
    {
        Start("Ann");
        // The scrap is placed 8 above the ship's starting y of -46, close enough to touch the ship
        // within 30 frames.
        UnityEngine.Object.Instantiate(Find<Container>().ShipWastePrefab, new Vector3(0, -38), Quaternion.identity);
        Frames(30);
        Assert.Equal(10, Find<ShopManager>().scrap);
        Assert.Equal(10, Score);
        Assert.Empty(Named("ShipWaste"));
    }

    [Fact]
    public void Job08_ScoreRisesAPointASecondAndTheHpBarFollowsHealth()
    {
        Start("Ann");
        // 5.1 seconds gives 5 points; Calm then stops scoring before health is changed.
        Do("wait 5.1");
        Assert.Equal(5, Score);
        Calm();
        Ship.GetComponent<Health>().health = 4;
        // The bar's height is health over the starting 10, so 4 health gives 0.40.
        Assert.Contains("HpBar: height 0.40", Do("wait 0.1"));
    }

    [Fact]
    public void Job09_MeetingTheGoalChangesLevelAndOpensTheShop()
    {
        Start("Ann");
        // During the level change the star field speeds up to between 100 and 111 and then settles
        // back to about 10.
        float fastest = ClearRow();
        Assert.InRange(fastest, 100, 111);
        Assert.Equal(10, Find<LevelManager>().stars.startSpeed, 1f);
        Assert.Equal("Za sledeci nivo unistiti 12 brodica\n Level:1", Find<LevelManager>().levelText.text);
        ShopManager shop = Find<ShopManager>();
        // These are the prices of the five wares, in the same order that Job10 clicks them.
        Assert.Equal(new[] { "20", "30", "20", "30", "20" }, shop.pricesBox.Select(t => t.text));
        Assert.Equal(shop.scrap.ToString(), shop.scrapBox.text);
        int score = Score;
        // While the shop is open no enemies spawn and the score stays fixed.
        Do("wait 3");
        Assert.Empty(Enemies());
        Assert.Equal(score, Score);
    }

    [Fact]
    public void Job10_TheShopSellsStatsForScrapAndContinueRemakesTheShip()
    {
        Start("Ann");
        ClearRow();
        ShopManager shop = Find<ShopManager>();
        // 120 scrap is exactly 20 + 30 + 20 + 30 + 20, so buying one of each leaves 0.
        shop.scrap = 120;
        foreach (string ware in new[] { "Health", "Shield", "ShieldLoad", "Reload", "Speed" }) Do("click " + ware);
        // These are the stats after one purchase each, rounded to two places; index 2 is the
        // health and index 3 the shield of the next ship, as the checks after Continue show.
        Assert.Equal(new[] { 45, 0.23f, 11, 4, 3.3f }, shop.playerStats.Select(s => (float)Math.Round(s, 2)));
        Assert.Equal(0, shop.scrap);
        Assert.Equal("0", shop.scrapBox.text);
        // 19 scrap is one short of the Health price of 20, so the click changes neither the stat
        // nor the scrap.
        shop.scrap = 19;
        Do("click Health");
        Assert.Equal(11, shop.playerStats[2]);
        Assert.Equal(19, shop.scrap);
        GameObject old = Ship;
        Do("click Continue");
        // Continue destroys the old ship; 3.1 seconds later a new one with the bought stats is
        // present, along with new enemies.
        Do("wait 3.1");
        Assert.True(old == null);
        Assert.Equal(11, Ship.GetComponent<Health>().health);
        Assert.Equal(4, Ship.GetComponent<Health>().shield);
        Assert.False(Find<GUI>().Shop.enabled);
        Assert.NotEmpty(Named("Enemy"));
    }

    [Fact]
    public void Job11_TheBossComesDownFiresBurstsAndDropsScrapWhenKilled()
    {
        Start("Ann");
        // Three rows are cleared and continued, so the fourth row brings the boss.
        for (int row = 0; row < 3; row++)
        {
            ClearRow();
            Do("click Continue");
        }
        // Five seconds with health topped up lets the boss come down to y 30, with no ordinary
        // enemies in its row.
        Frames(60 * 5, () => Ship.GetComponent<Health>().health = 10);
        GameObject boss = Named("Boss").Single();
        Assert.Empty(Named("Enemy"));
        Assert.Equal(30, boss.transform.position.y, 0.5f);
        // The set compares bullets by reference, so each bullet object counts once however many
        // frames it is seen; 8 to 14 new ones are expected over 120 frames.
        var shots = new HashSet<GameObject>(Named("EnemyBullet"), ReferenceEqualityComparer.Instance);
        int before = shots.Count;
        Frames(120, () =>
        {
            Ship.GetComponent<Health>().health = 10;
            shots.UnionWith(Named("EnemyBullet"));
        });
        Assert.InRange(shots.Count - before, 8, 14);
        int score = Score;
        Vector3 at = boss.transform.position;
        boss.GetComponent<Health>().health = 0;
        Frames(1);
        Assert.True(boss == null);
        // Killing the boss leaves 21 scrap pieces within 6 units of where it died and adds 500
        // points, or 501 when a time point falls in the same frame.
        Assert.Equal(21, Named("ShipWaste").Count(s => (s.transform.position - at).magnitude < 6));
        Assert.InRange(Score, score + 500, score + 501);
        // The boss row then ends like any other row and opens the shop.
        ClearRow();
        Assert.True(Find<GUI>().Shop.enabled);
    }

    [Fact]
    public void Job12_GameOverStopsTheRunAndBackFilesTheScore()
    {
        // An empty name is accepted and shows in the list as "0. : 3".
        Start("");
        Do("wait 3.1");
        Ship.GetComponent<Health>().health = 0;
        Do("wait 0.1");
        Assert.True(Ship == null);
        Assert.True(Find<GUI>().GameOver.enabled);
        // Five seconds after death the score is still 3 and no enemies are left.
        Do("wait 5");
        Assert.Equal(3, Score);
        Assert.Empty(Enemies());
        Do("click Back");
        Assert.True(Find<GUI>().MainMenu.enabled && !Find<GUI>().GameOver.enabled);
        Assert.StartsWith("Scores: \n0. : 3\n1. \n", Find<GUI>().ScoreDisplay.text);
        // The score is written to this test's PlayerPrefs file under the key Score0.
        Assert.Contains("Score0=3", File.ReadAllLines(prefs));
    }

    [Fact]
    public void Job13_ClearingTheLastRowWinsAndBackFilesTheScore()
    {
        Start("Ann");
        // Nine rows are cleared and continued; the tenth row then ends the game with a win instead
        // of the shop.
        for (int row = 0; row < 9; row++)
        {
            ClearRow();
            Do("click Continue");
        }
        ClearRow();
        GUI gui = Find<GUI>();
        Assert.True(gui.GameWon.enabled);
        Assert.False(gui.Shop.enabled);
        int score = Score;
        Assert.True(score > 1500);
        Do("click Back");
        Assert.StartsWith("Scores: \n0. Ann: " + score + "\n", gui.ScoreDisplay.text);
    }

    [Fact]
    public void Job14_SavedScoresShowAtTheNextStart()
    {
        Start("Ann");
        Do("wait 2.1");
        Ship.GetComponent<Health>().health = 0;
        Do("wait 0.1");
        Do("click Back");
        // Rebuilding the scene reads the same PLAYERPREFS file the constructor set, so the score
        // saved before shows up.
        Scene.Build();
        Engine.Step();
        Assert.StartsWith("Scores: \n0. Ann: 2\n1. \n", Find<GUI>().ScoreDisplay.text);
    }

    [Fact]
    public void Job15_HoldingZSavesTheScoresAndQuits()
    {
        // Z is held on the main menu with no game played; slot 9 is then saved as -1.
        Do("hold Z 1");
        Do("wait 1");
        Assert.True(Application.quitRequested);
        Assert.Contains("Score9=-1", File.ReadAllLines(prefs));
    }

    [Fact]
    public void Job16_TheAsteroidFallsSpinsAndIsRemovedOutOfView()
    {
        GameObject asteroid = Named("Asteroid").Single();
        Vector3 start = asteroid.transform.position;
        Do("wait 0.5");
        // The asteroid falls 25 in half a second, which is 50 per second, and its up vector has
        // turned away from straight up.
        Assert.Equal(start.y - 25, asteroid.transform.position.y, 0.5f);
        Assert.NotEqual(1f, asteroid.transform.up.y, 0.01f);
        Do("wait 2");
        Assert.True(asteroid == null);
    }

    [Fact]
    public void Job17_TheBeamDrawsToWhatItHitsOrTwoHundredUp()
    {
        GameObject ship = UnityEngine.Object.Instantiate(Find<ShopManager>().PlayerPrefab, new Vector3(0, -40), Quaternion.identity);
        GameObject target = UnityEngine.Object.Instantiate(Find<Container>().EnemyPrefab, new Vector3(0, 10), Quaternion.identity);
        Beam beam = ship.AddComponent<Beam>();
        // The ship is at y -40 and the enemy at x 0, y 10, straight above it.
        beam.BeamC(ship, -2, 0);
        LineRenderer line = ship.GetComponent<LineRenderer>();
        var log = new StringWriter();
        // Standard error is captured so the beam's log can be read; it is restored at the end.
        Console.SetError(log);
        // The first Shoot logs nothing. The second draws from 5 above the ship to the enemy and
        // logs Beam, its start and Enemy.
        beam.Shoot(1);
        Assert.Equal("", log.ToString());
        beam.Shoot(1);
        Assert.Equal(new Vector3(0, -35), line.GetPosition(0));
        Assert.Equal(new Vector3(0, 10), line.GetPosition(1));
        Assert.True(line.useWorldSpace);
        Assert.Contains("Beam\n(0.00, -35.00, 0.00)\nEnemy\n", log.ToString());
        target.transform.position = new Vector3(40, 10);
        // With the enemy moved aside, four more shots end in a miss drawn 200 up from the start:
        // -35 + 200 = 165.
        for (int i = 0; i < 4; i++) beam.Shoot(1);
        Assert.EndsWith("BeamMiss\n", log.ToString());
        Assert.Equal(new Vector3(0, 165), line.GetPosition(1));
        Console.SetError(new StreamWriter(Console.OpenStandardError()) { AutoFlush = true });
    }
}
