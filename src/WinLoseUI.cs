/*
 * End screen: winning and losing both pause the game and show the background with a message.
 * Restart reloads the first scene, and QuitGame exits the application, which does nothing in the
 * editor.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WinLoseUI : MonoBehaviour
{
    public Text WinLoseText;
    public GameObject Background;

    public void LoseGame()
    {

        Time.timeScale = 0;
        this.WinLoseText.text = "YOU JUST LOST \n THE GAME!";
        this.Background.gameObject.SetActive(true);
    }

    public void WinGame()
    {
        Time.timeScale = 0;
        this.WinLoseText.text = "YOU WON \n YOU ARE THE MASTER DEMAGOG!";
        this.Background.gameObject.SetActive(true);
    }

    public void Restart()
    {
        // Loads build scene 0 again; time scale is not restored here but in NewGameController.StartGame.
        SceneManager.LoadScene(0);
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
