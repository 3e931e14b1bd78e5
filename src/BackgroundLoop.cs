/*
 * Plays menu or shop music and keeps one instance across scene loads. Each physics tick,
 * CheckLevel maps the active scene's name to the static gameState and restarts the clip only when
 * that state changes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class BackgroundLoop : MonoBehaviour
{
    public static BackgroundLoop Instance;
    
    public AudioClip MenuMusic;
    public AudioClip ShopMusic;
    private AudioSource myMusic;
    private GameManager GameManager;
    public static int gameState;
    void Awake()
    {
        myMusic = GetComponent<AudioSource>();
        // This runs before the duplicate check, so a copy about to be destroyed may still start a
        // clip. gameState is static and starts at 0, so the first clip is MenuMusic.
        MusicManager();
        GameManager = FindObjectOfType<GameManager>();
        if(Instance == null)
        {
            Instance = this;
        }
        else if(Instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }
    private void FixedUpdate()
    {
        CheckLevel();
    }
    public void CheckLevel()
    {
         // If the state already matches, the early return keeps the clip playing instead of
         // restarting it every tick.
         if(SceneManager.GetActiveScene().name == "MainLevel")
        {
            if(gameState == 0)
            {
                return;
            }
            gameState = 0;
        }else if(SceneManager.GetActiveScene().name == "ShopScene")
        {
            if (gameState == 1)
            {
                return;
            }
            gameState = 1;
        }
        else if (SceneManager.GetActiveScene().name == "CreditsScene")
        {
            // This needs AdManager.instance to exist. It runs on every tick while the credits
            // scene is active, even when the state does not change.
            AdManager.instance.HideBanner();
            if(gameState == 0)
            {
                return;
            }
            gameState = 0;
        }
        MusicManager();
    }
    public void MusicManager()
    {
        // Any state other than 0 or 1 leaves the current clip as it is.
        switch(gameState)
        {
            case 0:
                myMusic.clip = MenuMusic;
                myMusic.Play();
                break;
            case 1:
                myMusic.clip = ShopMusic;
                myMusic.Play();
                break;
        }
    }
}
