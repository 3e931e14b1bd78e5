/*
 * Handles the credits scene buttons: opening external pages in the browser and going back to the
 * main scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CreditsManager :MonoBehaviour
{

    public void OpenPrivacyPolicy()
    {
        Application.OpenURL("https://www.studio.example/privacy-policy");
    }
    public void OpenWebsite()
    {
        Application.OpenURL("https://www.studio.example");
    }
    public void OpenInstagram()
    {
        Application.OpenURL("https://www.instagram.com/examplestudio/");
    }


    public void GetBackToGame()
    {
        // Build index 0 is the scene that GameManager.LoadMainLevel also loads.
        SceneManager.LoadScene(0);
    }
}
