/*
 * Keeps a ten-entry high-score table in parallel scores and names arrays, stored in PlayerPrefs
 * under keys Score0–Score9 and ScoreName0–ScoreName9. LoadScore reads the table and marks empty
 * slots, AddScore merges in the current run and saves, and DisplayScore writes the table into a
 * Text.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ScoreManager : MonoBehaviour
{
    public string currentPlayer;
    public int currentScore;
    public Text ScoreDisplay;
    public int[] scores = new int[10];
    public string[] names = new string[10];
           

    public void AddScore()
    {
        // The table is copied into eleven slots so the current run can compete with all ten stored
        // entries.
        int[] scoresP = new int[11];
        string[] namesP = new string[11];
        for (int i = 0; i < 10; i++)
        {
            scoresP[i] = this.scores[i];
            namesP[i] = this.names[i];
        }
        scoresP[10] = currentScore;
        namesP[10] = currentPlayer;
        // Array.Sort orders the scores ascending and moves each name with its score. Reversing
        // both arrays makes the order descending, so the lowest of the eleven is dropped. Ties may
        // come out in any order.
        Array.Sort(scoresP, namesP);
        Array.Reverse(scoresP);
        Array.Reverse(namesP);
        for (int i = 0; i < 10; i++)
        {
            this.scores[i] = scoresP[i];
            this.names[i] = namesP[i];
        }
        SaveScore();
        DisplayScore(ScoreDisplay);
        foreach (int scor in scores)
        {
            Debug.Log(scor.ToString());
        }
    }
    public void LoadScore()
    {
        for (int i = 0; i < 10; i++)
        {
            this.names[i] = PlayerPrefs.GetString("ScoreName" + i.ToString());
            // PlayerPrefs.GetInt returns 0 for a missing key, so a zero score is read as an empty
            // slot and marked -1.
            if (PlayerPrefs.GetInt("Score" + i.ToString())!=0) { 
            this.scores[i] = PlayerPrefs.GetInt("Score" + i.ToString());
            }
            else { this.scores[i] = -1; }
        }
        DisplayScore(ScoreDisplay);

    }
    public void SaveScore()
    {
        for (int i = 0; i < 10; i++)
        {
            PlayerPrefs.SetString("ScoreName" + i.ToString(), this.names[i]);
            PlayerPrefs.SetInt("Score" + i.ToString(), this.scores[i]);
        }
        
    }
    public void DisplayScore(Text scoreDisplay)
    {
        scoreDisplay.text = "Scores: \n";
        for (int i=0; i < 10; i++)
        {
            scoreDisplay.text += i.ToString() + ". ";
            // Entries of -1 print only their rank. Ranks are numbered from 0.
            if (scores[i] != -1)
            {
                scoreDisplay.text += this.names[i] + ": ";
                scoreDisplay.text += scores[i].ToString() + "\n";
            }
            else
            {
                scoreDisplay.text += "\n";
            }
        }
    }
}
