/*
 * Switches which canvases are shown when buttons are pressed, and plays a click sound. Start shows
 * only the main menu and loads the saved high scores through the ScoreManager on glExe. A game
 * starts with OnPlay, which clears the game-over flag and shows the game GUI and name entry.
 * OnNameDone then stores the typed name as the current player and calls ShopManager's CloseShop.
 * OnBackToMM records the finished run in the high-score table before returning to the menu.
 */
using UnityEngine.UI;
using UnityEngine;

public class GUI : MonoBehaviour {
    public Canvas MainMenu, Exit, MainGameGUI, About, Shop, EnterName, GameOver, GameWon;
    public Text Name, ScoreDisplay, NameHolder;
    public AudioSource buttonSound,playerFlySound;
    public GameObject glExe;

	void Start () {
        MainMenu = MainMenu.GetComponent<Canvas>();
        Exit = Exit.GetComponent<Canvas>();
        MainGameGUI = MainGameGUI.GetComponent<Canvas>();
        About = About.GetComponent<Canvas>();

        // Every canvas except the main menu starts hidden.
        MainMenu.enabled = true;
        Exit.enabled = false;
        About.enabled = false;
        MainGameGUI.enabled = false;
        Shop.enabled = false;
        EnterName.enabled = false;
        GameOver.enabled = false;
        GameWon.enabled = false;

        glExe.GetComponent<ScoreManager>().LoadScore();
    }

    public void OnBackToMM()
    {
        // AddScore merges the run's score and name into the top ten, saves the table and refreshes
        // the display.
        glExe.GetComponent<ScoreManager>().AddScore();
        GameOver.enabled = false;
        GameWon.enabled = false;
        MainGameGUI.enabled = false;
        MainMenu.enabled = true;
        buttonSound.Play();
    }
    public void OnPlay()
    {


        glExe.GetComponent<GlobalExec>().gameOverBool = false;
        MainMenu.enabled = false;
        MainGameGUI.enabled = true;
        EnterName.enabled = true;
        NameHolder.enabled = true;
        Name.enabled = true;
        buttonSound.Play();
    }

    public void OnNameDone()
    {
        glExe.GetComponent<ScoreManager>().currentPlayer = Name.text;
        EnterName.enabled = false;
        Name.enabled = false;
        NameHolder.enabled = false;
        glExe.GetComponent<ShopManager>().CloseShop();
        buttonSound.Play();
        playerFlySound.Play();
    }

    public void OnAbout()
    {
        MainMenu.enabled = false;
        About.enabled = true;
        buttonSound.Play();
    }
    public void OnBack()
    {
        About.enabled = false;
        MainMenu.enabled = true;
        buttonSound.Play();
    }

    public void OnQuit()
    {
        buttonSound.Play();
        MainMenu.enabled = false;
        // The Exit canvas asks for confirmation: OnYes quits and OnNo returns to the main menu.
        Exit.enabled = true;
    }
    public void OnYes()
    {
        // Application.Quit has no effect inside the Unity editor.
        Application.Quit();
    }
    public void OnNo()
    {
        buttonSound.Play();
        Exit.enabled = false;
        MainMenu.enabled = true;
    }

    
}
