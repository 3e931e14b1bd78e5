/*
 * Fires exit triggers on two Animators, then after a delay has the GameManager found in Awake load
 * the shop or settings; returning loads the main menu before firing the return triggers.
 */
using UnityEngine;

public class MMAnimationManager : MonoBehaviour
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
        // Invoke finds the method by its string name, so renaming LoadShopTrigger stops this
        // delayed load without any compile error.
        Invoke("LoadShopTrigger", 1f);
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
        _gameManager.LoadMainMenu();
        Debug.Log("Received in Animation Controller");
        StartElements.SetTrigger("Returning");
        UiElements.SetTrigger("returning");
    }
}
