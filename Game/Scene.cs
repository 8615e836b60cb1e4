using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene, made in code: its objects, prefabs and values, and the buttons wired as the editor wires them.
/// Sprites are blank: nothing is drawn.
/// </summary>
public static class Scene
{
    const int BulletLayer = 8, ScrapLayer = 9;

    /// <summary>
    /// The scene's objects that show nothing in the view: managers, the star field and the canvases.
    /// </summary>
    public static readonly HashSet<GameObject> Scenery = new HashSet<GameObject>();

    public static void Build()
    {
        Engine.Reset();
        Scenery.Clear();
        // A bullet only meets ships.
        Physics2D.IgnoreLayerCollision(BulletLayer, BulletLayer);
        Physics2D.IgnoreLayerCollision(BulletLayer, ScrapLayer);

        Container container = Manager("Container").AddComponent<Container>();
        container.shieldSound = Child<AudioSource>("ShieldSound", container);
        container.hitSound = Child<AudioSource>("HitSound", container);
        container.EnemyPrefab = Ship("Enemy", "Enemy", 4, new Vector3(0, 5)).AddComponent<EnemyBot>().gameObject.MakePrefab();
        container.BossPrefab = Ship("Boss", "Enemy", 8, new Vector3(-5, 9), new Vector3(5, 9)).AddComponent<EnemyBot>().gameObject.MakePrefab();
        container.ShieldPrefab = new GameObject("Shield").MakePrefab();
        Debris scrap = new GameObject("ShipWaste") { layer = ScrapLayer }.AddComponent<Debris>();
        scrap.gameObject.AddComponent<Collider2D>().radius = 1.5f;
        container.ShipWastePrefab = scrap.gameObject.MakePrefab();
        Flames flames = new GameObject("Flame").AddComponent<Flames>();
        flames.flame = flames.gameObject.AddComponent<ParticleSystem>();
        container.FlamePrefab = flames.gameObject.MakePrefab();
        for (int i = 0; i < 6; i++)
        {
            // Type 1 is the enemies' bullet and 5 the boss's; the rest are the player's.
            bool enemy = i == 1 || i == 5;
            var bullet = new GameObject(enemy ? "EnemyBullet" : "Bullet") { tag = enemy ? "Enemy" : "Player", layer = BulletLayer };
            bullet.AddComponent<Bullet>();
            bullet.AddComponent<Collider2D>().radius = 0.5f;
            container.BulletPrefabs[i] = bullet.MakePrefab();
        }

        GameObject glExe = Manager("glExe");
        GlobalExec exec = glExe.AddComponent<GlobalExec>();
        ScoreManager scores = glExe.AddComponent<ScoreManager>();
        ShopManager shop = glExe.AddComponent<ShopManager>();
        LevelManager levels = glExe.AddComponent<LevelManager>();
        levels.stars = Manager("Stars").AddComponent<ParticleSystem>();
        levels.stars.startSpeed = 10;
        shop.playerStats = new float[] { 40, 0.25f, 10, 3, 3 };
        shop.prices = new[] { 20, 30, 20, 30, 20 };
        shop.PlayerPrefab = Ship("Player", "Player", 4, new Vector3(0, 5)).AddComponent<Player>().gameObject.MakePrefab();

        GUI gui = Manager("GUI").AddComponent<GUI>();
        gui.glExe = glExe;
        gui.buttonSound = Child<AudioSource>("ButtonSound", gui);
        gui.playerFlySound = Child<AudioSource>("FlySound", gui);

        gui.MainMenu = NewCanvas("MainMenu");
        gui.ScoreDisplay = scores.ScoreDisplay = Child<Text>("ScoreDisplay", gui.MainMenu);
        AddButton("Play", gui.MainMenu, gui.OnPlay);
        AddButton("About", gui.MainMenu, gui.OnAbout);
        AddButton("Quit", gui.MainMenu, gui.OnQuit);

        gui.About = NewCanvas("About");
        Child<Text>("AboutText", gui.About).text = "A space shooter: fly, fire, collect scrap and buy ship parts between levels.";
        AddButton("Back", gui.About, gui.OnBack);

        gui.Exit = NewCanvas("Exit");
        Child<Text>("Question", gui.Exit).text = "Quit?";
        AddButton("Yes", gui.Exit, gui.OnYes);
        AddButton("No", gui.Exit, gui.OnNo);

        gui.MainGameGUI = NewCanvas("MainGameGUI");
        exec.scoreText = Child<Text>("Score", gui.MainGameGUI);
        levels.levelText = Child<Text>("LevelText", gui.MainGameGUI);
        exec.hpbar = Child<Image>("HpBar", gui.MainGameGUI);

        gui.EnterName = NewCanvas("EnterName");
        gui.NameHolder = Child<Text>("NameHolder", gui.EnterName);
        gui.NameHolder.text = "Enter your name";
        InputField field = Child<InputField>("NameField", gui.EnterName);
        field.textComponent = gui.Name = Child<Text>("Name", field);
        AddButton("Done", gui.EnterName, gui.OnNameDone);

        gui.Shop = shop.Shop = NewCanvas("Shop");
        string[] wares = { "Health", "Shield", "ShieldLoad", "Reload", "Speed" };
        Action[] buys = { shop.OnHealth, shop.OnShield, shop.OnShieldLoad, shop.OnReloadTime, shop.OnSpeed };
        for (int i = 0; i < 5; i++)
        {
            shop.pricesBox[i] = Child<Text>(wares[i] + "Price", gui.Shop);
            AddButton(wares[i], gui.Shop, buys[i]);
        }
        shop.scrapBox = Child<Text>("Scrap", gui.Shop);
        AddButton("Continue", gui.Shop, shop.CloseShop);

        gui.GameOver = exec.gameOver = NewCanvas("GameOver");
        AddButton("Back", gui.GameOver, gui.OnBackToMM);
        gui.GameWon = exec.gameWon = NewCanvas("GameWon");
        AddButton("Back", gui.GameWon, gui.OnBackToMM);

        new GameObject("Asteroid").AddComponent<AsteroidMove>().transform.position = new Vector3(20, 45);
    }

    static GameObject Manager(string name)
    {
        var g = new GameObject(name);
        Scenery.Add(g);
        return g;
    }

    static GameObject Ship(string name, string tag, float radius, params Vector3[] muzzles)
    {
        var ship = new GameObject(name) { tag = tag };
        foreach (Vector3 muzzle in muzzles)
        {
            var child = new GameObject("Muzzle");
            child.transform.parent = ship.transform;
            child.transform.localPosition = muzzle;
        }
        ship.AddComponent<Health>();
        ship.AddComponent<AudioSource>();
        ship.AddComponent<Collider2D>().radius = radius;
        return ship;
    }

    static Canvas NewCanvas(string name) => Manager(name).AddComponent<Canvas>();

    static T Child<T>(string name, Component parent) where T : Component, new()
    {
        var g = new GameObject(name);
        g.transform.parent = parent.transform;
        return g.AddComponent<T>();
    }

    static void AddButton(string name, Canvas canvas, Action onClick) => Child<Button>(name, canvas).onClick.AddListener(onClick);
}
