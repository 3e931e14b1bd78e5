/*
 * Runs a play session. It loads the saved character material, starts the world, roads, clouds and
 * banner on StartGame, and raises the score by 2 per second while playing. It tracks currency in
 * memory and shows it as pickups arrive. EndGame writes currency and high score to PlayerPrefs,
 * counts deaths toward a fullscreen ad, and reloads scene 0. CharacterController calls
 * IncreaseScore, GiftBasketCollected and EndGame, then reads GetTempScore for its popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;
using UnityEngine.EventSystems;
using System;

public class GameManager : MonoBehaviour
{
    public bool GameStarted;
    private bool _canBuildRoad = true;
    public int eggSpawnRate = 20;

    public Text currencyText;
    public Text highScoreText;
    public Text highScoreTitleText;
    private float myLocalCurrency;
    GameObject[] _uIElements;
    private WaterManager waterManager;
   
    public Button LeftButton;
    public GameObject SettingsArea;
    public Material[] Materials;
    public Material defaultStartingMaterial;
    private GameObject EndGameClouds;
    private bool _cameraProjection = true;
    CharacterController _myChar;

    /// <summary>
    /// Holds the whole score at which the spawn rate last dropped. It starts at 0, so no drop
    /// happens at score 0.
    /// </summary>
    private int _spawnRateDroppedAt;
    private int _itteration;
    private float score;

    /// <summary>
    /// Holds the value of the most recent pickup only, not a running total.
    /// </summary>
    private float tempScore;

    private bool gamePaused;
    void Awake()
    {
        EndGameClouds = GameObject.FindGameObjectWithTag("EndGameAnimation");
        _uIElements = GameObject.FindGameObjectsWithTag("uiElements");
        waterManager = FindObjectOfType<WaterManager>();
        score = 0f;
        LeftButton.gameObject.SetActive(false);
        // The display starts from the saved currency, which PlayerPrefs returns as 0 when it has
        // never been set.
        currencyText.text = GetMyCurrency().ToString("n2");
        _myChar = FindObjectOfType<CharacterController>();
        
    }
    // Start is called before the first frame update
    void Start()
    {
        LoadMaterials();
        GetMaterial();
        myLocalCurrency = GetMyCurrency();
        highScoreText.text = PlayerPrefs.GetInt("HighScore").ToString();
        highScoreTitleText.text = "High Score: ";
    }
    public void StartGame()
    {
        GameStarted = true;
        waterManager.InitiateWorld();
        InitiateRoads();
        highScoreText.text = "0";
        highScoreTitleText.text = "Score: ";
        // Clouds first appear 8 seconds after the start, then every 15 seconds.
        InvokeRepeating("InitiateClouds", 8.0f, 15.0f);
        AdManager.instance.RequestBanner();
        // The list was filled in Awake while these elements were active; once hidden, they stay
        // hidden until the scene reloads.
        foreach (var element in _uIElements)
        {
            element.SetActive(false);
        }
        LeftButton.gameObject.SetActive(true);
    }


    void LoadMaterials()
    {
        //load the materials from the folder
        Materials = new Material[40];
        Materials = Resources.LoadAll("Materials", typeof(Material)).Cast<Material>().ToArray();    
    }

    public void GetMaterial()
    {
        if (PlayerPrefs.HasKey("selectedMaterial"))
        {
           
            string val = PlayerPrefs.GetString("selectedMaterial");
            // The saved value must contain a space; only the text before it is used, so "Gold
            // Shiny" looks for a material named Gold. With no space, IndexOf gives -1 and
            // Substring throws. With no matching name, the character keeps its current material.
            int index = val.IndexOf(' ');
            val = val.Substring(0, index);

            foreach (var material in Materials)
            {
               if(material.name == val)
                {
                    _myChar.SetMaterial(material);
                    break;
                }
            }
          
        }
        else
        {
            _myChar.SetMaterial(defaultStartingMaterial);
        }
    }
    public Material GetRandomMaterial()
    {
        // The integer Range excludes its upper bound, so every index is valid as long as Materials
        // is not empty.
        int ran = UnityEngine.Random.Range(0,Materials.Length);
        return Materials[ran];
    }

    void InitiateRoads()
    {
        FindObjectOfType<Path1>().StartBuilding(null);
    }

    void InitiateClouds()
    {
        FindObjectOfType<Path1>().CreateClouds();
    }
    public void IncreaseHighScore(int n)
    {
        IncreaseEggSpawns();
        highScoreText.text = n.ToString();
    }
    public void SetHighScore(int h)
    {
        int prevHigh = PlayerPrefs.GetInt("HighScore");
        if(h > prevHigh)
        {
            PlayerPrefs.SetInt("HighScore", h);
        }
    }

    public void AddMoney()
    {
        // This overwrites the saved currency with 1500 rather than adding to it.
        PlayerPrefs.SetFloat("myLocalCurrency", 1500);
        myLocalCurrency = GetMyCurrency();
    }
    public void IncreaseScore()
    {
        // The integer overload gives 1 to 99, so each egg is worth 0.01 to 0.99. For example, 37
        // becomes 0.37.
        float rand = UnityEngine.Random.Range(1,100);
        rand = rand / 100;
        Debug.Log("SCore given is: " + rand);
        SaveTempScore(rand);

        myLocalCurrency += rand;
        currencyText.text = myLocalCurrency.ToString("n2");
    }
    public void GiftBasketCollected()
    {
        float k = 3f;
        SaveTempScore(k);

        myLocalCurrency += k;
        currencyText.text = myLocalCurrency.ToString("n2");
    }


    public void SaveTempScore(float k)
    {
        tempScore = k;
    }
    public float GetTempScore()
    {
        return tempScore;
    }
    public void SetTotalCurrency(float local)
    {
        GetMyCurrency();
        PlayerPrefs.SetFloat("myLocalCurrency", local);
    }
    public float GetMyCurrency()
    {
    return  PlayerPrefs.GetFloat("myLocalCurrency");
    }
    public int GetEggSpawnRate()
    {
        return eggSpawnRate;
    }
    /// <summary>
    /// Runs every frame, but the rate drops once each time the whole score reaches a new multiple
    /// of 20 (not at 0). It never goes below 5.
    /// </summary>
    public void IncreaseEggSpawns()
    {
      // Score rises 2 per second, so the rate drops every 10 seconds. Going from 20 down to 5
      // takes 15 drops, reached at score 300.
      if((int)score % 20 == 0 && (int)score != _spawnRateDroppedAt)
        {
            eggSpawnRate--;
            _spawnRateDroppedAt = (int)score;
        }
        if(eggSpawnRate <= 5)
        {
            eggSpawnRate = 5;
        }
    }

    public void LoadMainLevel()
    {
        SceneManager.LoadScene(0);
    }
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Return) && !GameStarted)
        {
            StartGame();
        }
        if(Input.GetKeyDown(KeyCode.P))
        {
            ScreenShotHandler.TakeScreenshot_Static(1920, 1080);
        }
        if(GameStarted)
        { 
            
            // Score is a float so it can gather fractional per-frame amounts; the display shows
            // only its whole part.
            score += 2 * Time.deltaTime;
            IncreaseHighScore((int)score);
        }
    }
    public void LoadShop()
    {
        SceneManager.LoadScene(1);
    }
    public void PauseGame()
    {
        gamePaused = !gamePaused;
        // Time.timeScale becomes 0 while paused and 1 otherwise, which stops FixedUpdate and
        // Time.deltaTime-based motion.
        Time.timeScale = GetGameState();

    }
    public int GetGameState()
    {
       if(gamePaused)
        {
            return 0;
        }
       return 1;
    }

    public void EndGame()
    {
        //set play death counter
        if(PlayerPrefs.HasKey("Death"))
        {
            PlayerPrefs.SetInt("Death", PlayerPrefs.GetInt("Death")+1);
        }
        else
        {
            // The first death ever stores 0 instead of 1, so the first ad comes on the fourth
            // death. After the reset below, it comes every third death.
            PlayerPrefs.SetInt("Death", 0);
        }
        
        EndGameClouds.GetComponent<Animator>().SetTrigger("BringClouds");
        Path1.XSlope = 0;
        Path1.YSlope = 0;
        // Currency earned this run is saved here only, so quitting mid-run loses it.
        SetTotalCurrency(myLocalCurrency);
        SetHighScore((int)score);
        GameStarted = false;
        AdManager.instance.HideBanner();
        if(PlayerPrefs.GetInt("Death") == 3)
        {
            AdManager.instance.ShowFullScreenAd();
            // A new fullscreen ad is requested right away so one can be loaded in time for the
            // next ad death.
            AdManager.instance.RequestFullScreenAd();
            PlayerPrefs.SetInt("Death", 0);
        }
        // The 1.5-second delay gives the cloud animation time to play before the scene reloads.
        Invoke("LoadMainLevel", 1.5f);
    }

    public void LoadCreditsLevel()
    {
        SceneManager.LoadScene(2);
    }
    public void CameraSetting()
    {
        _cameraProjection = !_cameraProjection;
        // The flag starts true, so the first call switches the main camera to perspective.
        if (!_cameraProjection)
        {
            Camera.main.orthographic = false;
        }
        else
        {
            Camera.main.orthographic = true;
        }
    }
    public void DeleteAllData()
    {
        Debug.Log("WARNING, ALL DATA DELETED");
        PlayerPrefs.DeleteAll();
        // After DeleteAll, GetFloat returns 0, so the in-memory currency resets to 0. currencyText
        // is not refreshed here.
        myLocalCurrency = GetMyCurrency();

    }

    public void LoadSettings()
    {
        SettingsArea.SetActive(true);
    }
    public void LoadMainMenu()
    {
        Debug.Log("Received in game manager");
        SettingsArea.SetActive(false);
    }
}
