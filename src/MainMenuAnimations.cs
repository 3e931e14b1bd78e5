/*
 * Runs the same menu flow: each Enter method sets triggers on both Animators, and the shop and
 * settings loads wait two seconds through Invoke so the exit animation can play first.
 */
using UnityEngine;

public class MainMenuAnimations : MonoBehaviour
{
    GameManager _gameManager;
    public Animator StartElements;
    public Animator UiElements;
    
    private void Awake()
    {
        _gameManager = FindObjectOfType<GameManager>();
    }

    public void EnterShop()
    {
        StartElements.SetTrigger("shopClicked");
        UiElements.SetTrigger("shopClicked");
        Invoke("LoadShopTrigger", 2f);
    }

    public void LoadShopTrigger()
    {
        _gameManager.LoadShop();
    }

    public void EnterSettings()
    {
        StartElements.SetTrigger("shopClicked");
        UiElements.SetTrigger("shopClicked");
        Invoke("LoadSettings", 2f);
    }

    public void LoadSettings()
    {
        _gameManager.LoadSettings();
    }

    public void EnterMainMenu()
    {
        // The scene load is requested before the return triggers fire; if Awake found no
        // GameManager, _gameManager is null and this call throws.
        _gameManager.LoadMainMenu();
        Debug.Log("Received in Animation Controller");
        StartElements.SetTrigger("Returning");
        UiElements.SetTrigger("returning");
    }
}
