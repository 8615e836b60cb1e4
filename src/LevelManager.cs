/*
 * Steps through the ten rows of levelScale. Each row holds enemy speed, turn speed, max rotation,
 * weapon charge, health, spawn interval, boss flag and the kills needed. ScaleLevel pushes the
 * current row to GlobalExec. AddRequirement counts kills, and CheckLevel compares them with the
 * row's last value. Once the target is met, Update runs TransferLevel every frame until it
 * advances the level.
 */
using UnityEngine.UI;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public ParticleSystem stars;
    float starsAnimation;
    float requirement;
    int level;
    public Text levelText;
    float[] levelStats = new float[8];
    float[,] levelScale = new float[10, 8]
    {
        { 50, 10, 60,1,1,3f,0,10 },//lvl 1
		{ 60, 15, 80,1,2,2.5f,0,12},//lvl 2
		{ 70, 20, 70,1,2,2,0,16},//lvl 3
        {20,0,180,0,200,1,1,1},
        { 40, 20, 100,1.1f,3,1.8f,0,15},//lvl 4
		{ 60, 20, 100,0.8f,3,1.5f,0,10},//lvl 5
		{ 40, 30, 100,0.5f,4,1,0,10},//lvl 6
		{ 20,0,180,0,400,1,1,1},//boss
        {100,50,120,1.5f,5,0.6f,0,30},//lvl 7
        {100,0,180,0,1000,1,1,1}//boss level 
    };

    void Start()
    {
        level = 0;
        ScaleLevel();
    }
    public void AddRequirement()
    {
        this.requirement++;
    }
    public void TransferLevel()
    {
        GetComponent<GlobalExec>().Stop();
        // The star particles speed up for the first 2 seconds and slow down between 5 and 6
        // seconds, giving a warp effect.
        if (starsAnimation < 2f)
        {
            stars.startSpeed += Time.deltaTime * 50;
        }
        else if (starsAnimation > 5f && starsAnimation < 6f)
        {
            stars.startSpeed -= Time.deltaTime * 100;
        }
        if (starsAnimation >= 6f)
        {
            starsAnimation = 0f;
            // Resetting the kill count makes CheckLevel false again, which ends the transfer
            // calls.
            requirement = 0;
            level++;
            // After the last row there is no row to load and no shop: Update shows the game-won screen.
            if (level == 10) return;
            ScaleLevel();
            // The new row is loaded before the shop opens.
            GetComponent<ShopManager>().OpenShop();
        }
        starsAnimation += Time.deltaTime;
    }


    public void ScaleLevel()
    {
        for (int i = 0; i < 8; i++)
        {
            levelStats[i] = levelScale[level, i];
        }
        GetComponent<GlobalExec>().SetLevel(levelStats);

    }
    public bool CheckLevel()
    {
        if (requirement >= levelStats[7])
        {
            return true;
        }
        else return false;
    }
    void Update()
    {
        // Level 10 is past the last row, index 9, so reaching it means the game is won.
        if (level == 10)
        {
            FindObjectOfType<GlobalExec>().gameWonBool = true;
        }
        else if (CheckLevel())
        {
            TransferLevel();
            // The text shows the kill target and the level number. During a transfer it picks up
            // the new row's values once the level has advanced.
            this.levelText.text = "Za sledeci nivo unistiti " + levelStats[7] + " brodica\n Level:" + level;
        }

    }



}
