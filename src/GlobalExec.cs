/*
 * Runs play inside a level. It spawns regular enemies on a timer with at most ten alive, or a
 * single boss. It adds one point per second of play plus event bonuses, scales the player's health
 * bar, and shows the game-over or game-won canvas. LevelManager feeds it through SetLevel. The
 * spawning flag, set by StartS and cleared by Stop, gates both spawning and scoring.
 */
using UnityEngine.UI;
using UnityEngine;

public class GlobalExec : MonoBehaviour
{

    private GameObject enemyPrefab, bossPrefab;
    public Text scoreText;
    public Canvas gameOver, gameWon;
    public bool gameOverBool,gameWonBool;
    float[] enemyStats = new float[6];
    float spawnTime;
    float spawn;
    float score;
    int isBoss, maxEnemies = 10;
    GameObject player;
    public Image hpbar;
    bool spawning;

    public void SetLevel(float[] levelStats)
    {
        enemyPrefab = FindObjectOfType<Container>().EnemyPrefab;
        bossPrefab = FindObjectOfType<Container>().BossPrefab;

        // Example with the level 1 row {50,10,60,1,1,3,0,10}: enemyStats becomes {50,10,60,1,1,0},
        // spawnTime becomes 3 and isBoss becomes 0.
        for (int i = 0; i < enemyStats.Length; i++)
        {
            this.enemyStats[i] = levelStats[i];
        }
        // Index 5 is overwritten with the boss flag because EnemyBot reads stats[5] as that flag.
        // The spawn interval is kept separately in spawnTime.
        enemyStats[5] = levelStats[6];
        this.spawnTime = levelStats[5];

        isBoss = (int)levelStats[6];
    }
    public void Stop()
    {
        spawning = false;
    }
    public void StartS()
    {
        spawning = true;
    }
    public void SetPlayer(GameObject player)
    {
        this.player = player;
    }

    public void ScoreManager(float score)
    {
        // Score changes are ignored while spawning is off, so bonuses during level transitions or
        // after game over do not count.
        if (spawning == true)
        {
            this.score += score;
            scoreText.text = ((int)this.score).ToString();
            GetComponent<ScoreManager>().currentScore = (int)this.score;
        }
        
    }
    void HpBarManager()
    {
        if (this.player != null)
        {
            // The bar height is current health over the ShopManager max-health value. For example,
            // 3 of 5 gives a scale of 0.6.
            float res = this.player.GetComponent<Health>().health / GetComponent<ShopManager>().playerStats[2];
            hpbar.transform.localScale = new Vector3(1, res, 1);
        }

    }

    void SpawnEnemies()
    {
        if (spawning == true)
        {
            int enemyCount = GameObject.FindGameObjectsWithTag("Enemy").Length;
            // Enemies appear at y 100 at a random whole-number x from -62 to 61, rotated 180
            // degrees to face down.
            Vector3 pos = new Vector3(Random.Range(-62, 62), 100, 0);
            // At the cap with the timer expired, nothing spawns until an enemy is gone.
            if (enemyCount < maxEnemies && spawn <= 0f)
            {
                GameObject enemy = Instantiate(enemyPrefab, pos, Quaternion.Euler(0, 0, 180));
                enemy.GetComponent<EnemyBot>().Init(enemyStats);
                spawn = spawnTime;
            }
            else if (spawn > 0f)
            {
                spawn -= Time.deltaTime;
            }
        }
        
    }
    void SpawnBoss()
    {
        // Boss rows use a spawn interval of 1. Setting spawnTime to 0 after the spawn means one
        // boss per SetLevel.
        if (spawning == true && spawnTime == 1f)
        {
            GameObject boss = Instantiate(bossPrefab, new Vector3(0, 100), Quaternion.Euler(0, 0, 180));
            boss.GetComponent<EnemyBot>().Init(enemyStats);
            spawnTime = 0;


        }
    }
    void Quit(bool controller)
    {
        // Holding Z saves the high scores and quits.
        if (controller == true)
        {
            GetComponent<ScoreManager>().SaveScore();
            Application.Quit();
        }
    }
    void GameOver()
    {
        // A loss is checked before a win, so if both flags are set, the game-over canvas is shown.
        if (gameOverBool == true)
        {
            Stop();
            gameOver.enabled = true;
        }
        else if (gameWonBool == true)
        {
            Stop();
            gameWon.enabled = true;
        }
    }
    void Update()
    {
        if (isBoss == 1)
        {
            SpawnBoss();
        }
        else
        {
            SpawnEnemies();
        }
        // Passing the frame time accrues one point per second survived.
        ScoreManager(Time.deltaTime);
        HpBarManager();
        GameOver();
        Quit(Input.GetKey(KeyCode.Z));
    }
}
