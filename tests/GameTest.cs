using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a fresh scene as Game/ builds it, through the console player's commands, with its own
/// PlayerPrefs file.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", prefs);
        Scene.Build();
        Engine.Step();
    }

    public void Dispose() => File.Delete(prefs);

    protected static string Do(string command) => Program.Run(command);

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    protected static GameObject Ship => GameObject.FindWithTag("Player");

    protected static int Score => int.Parse(Find<GlobalExec>().scoreText.text);

    protected static List<GameObject> Named(string name) => Engine.scene.Where(g => g.name == name).ToList();

    protected static List<Health> Enemies() =>
        GameObject.FindGameObjectsWithTag("Enemy").Select(g => g.GetComponent<Health>()).Where(h => h != null).ToList();

    protected static void Start(string name)
    {
        Do("click Play");
        Do("type " + name);
        Do("click Done");
    }

    protected static void Frames(int count, Action each = null)
    {
        for (int i = 0; i < count; i++)
        {
            each?.Invoke();
            Engine.Step();
        }
    }

    /// <summary>
    /// Stops spawning and scoring and clears the enemies and their bullets, so that only the test's own shots fly.
    /// </summary>
    protected static void Calm()
    {
        Find<GlobalExec>().Stop();
        foreach (GameObject g in GameObject.FindGameObjectsWithTag("Enemy")) UnityEngine.Object.Destroy(g);
        Engine.Step();
    }

    protected static Bullet Fire(int type, Vector3 at, float angle)
    {
        GameObject bullet = UnityEngine.Object.Instantiate(Find<Container>().BulletPrefabs[type], at, Quaternion.Euler(0, 0, angle));
        bullet.GetComponent<Bullet>().Init(60, 2, false);
        return bullet.GetComponent<Bullet>();
    }

    /// <summary>
    /// Kills each enemy as it comes, keeping the ship alive, until the row ends; gives the star field's top speed.
    /// </summary>
    protected static float ClearRow()
    {
        GUI gui = Find<GUI>();
        float fastest = 0;
        for (int frame = 0; !gui.Shop.enabled && !gui.GameWon.enabled; frame++)
        {
            Assert.True(frame < 60 * 120, "the row did not end");
            Enemies().ForEach(enemy => enemy.health = 0);
            Ship.GetComponent<Health>().health = 10;
            Engine.Step();
            fastest = Math.Max(fastest, Find<LevelManager>().stars.startSpeed);
        }
        return fastest;
    }
}
