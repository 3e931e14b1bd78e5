/*
 * Keeps the coin balance, which is stored in PlayerPrefs under myLocalCurrency, loaded in Awake
 * and saved after each change. Egg buttons call CanPlayerBeCharged, which deducts the price only
 * when the balance covers it. The reward flow shows a hidden collect button after a half-second
 * delay, and collecting it adds 10 coins and asks for the banner again. On first run a default egg
 * is selected and marked as owned.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class ShopManager : MonoBehaviour
{
    private float totalCurrency;
    public Text currencyText;
    private UnlockEgg unlockEgg;
    public Text congratsText;
    public Button CollectRewardButton;
    private AudioSource myAudioSource;
    public AudioClip getRewardClip;
    void Awake()
    {
        // PlayerPrefs.GetFloat returns 0 when the key is absent, so a new player starts with 0.00.
        GetTotalCurrency();
        UpdateText();
        unlockEgg = FindObjectOfType<UnlockEgg>();
        myAudioSource = GetComponent<AudioSource>();
        SetDefaultEgg();
    }

    private void SetDefaultEgg()
    {
        if (PlayerPrefs.HasKey("selectedEgg"))
        {
            return;
        }
        // The value 1 under the egg's name is the owned flag that UnlockEgg checks, so the default
        // egg can be selected without paying.
        PlayerPrefs.SetString("selectedEgg", "EggLement");
        PlayerPrefs.SetInt("EggLement",1);
    }

    void Start()
    {
        // Called in Start, after the Awake of each UnlockEgg has cached its price label; only the
        // first UnlockEgg found is asked.
        unlockEgg.GetPrices();
        AdManager.instance?.RequestBanner();
        congratsText.text = "";
        CollectRewardButton.interactable = false;
        // The reward button is hidden by zero alpha, empty text and non-interactability rather
        // than by deactivation.
        CollectRewardButton.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        CollectRewardButton.GetComponentInChildren<Text>().text = "";


    }

    public void ShowRewardPanel()
    {
        // Invoke looks the method up by name, so renaming SettingRewardPanel breaks the delayed
        // call.
        Invoke("SettingRewardPanel", 0.5f);

    }
    
    public void SettingRewardPanel()
    {
        EnableRewardUI();
        AdManager.instance.HideBanner();
    }
    

    public void EnableRewardUI()
    {
        congratsText.text = "Congratulations,you received 10 coins";
        CollectRewardButton.interactable = true;
        CollectRewardButton.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        CollectRewardButton.GetComponentInChildren<Text>().text = "Receive Reward";
    }

    public void ReceiveReward()
    {
        myAudioSource.clip = getRewardClip;
        myAudioSource.Play();
        totalCurrency+=10;
        HideRewardUI();
        SetCurrency();
    }

    public void HideRewardUI()
    {
        congratsText.text = "";
        CollectRewardButton.interactable = false;
        CollectRewardButton.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        CollectRewardButton.GetComponentInChildren<Text>().text = "";
        AdManager.instance?.RequestBanner();
    }

    public void ShowRewardedAD()
    {
        AdManager.instance.ShowRewardAd();

    }

    public void GetTotalCurrency()
    {
        totalCurrency = PlayerPrefs.GetFloat("myLocalCurrency");

    }

    public void SetCurrency()
    {
        PlayerPrefs.SetFloat("myLocalCurrency", totalCurrency);
        UpdateText();
    }

    public void UpdateText()
    {
        // The n2 format shows two decimals, for example 25 as 25.00.
        currencyText.text = totalCurrency.ToString("n2");
    }

    public bool CanPlayerBeCharged(string rPrice)
    {
        Debug.Log($"My Price is: {rPrice}");
        // The price is the label text, so text that is not a number makes float.Parse throw. With
        // a balance of 25 and a price of 20, the player is charged and left with 5. An equal
        // balance is also accepted.
        float priceLocal = float.Parse(rPrice);
        if (totalCurrency>=priceLocal)
        {
            ChargePlayer(priceLocal);
            return true;
        }
        else
        {
            return false;
        }
        
    }

    public void ChargePlayer(float r)
    {
        totalCurrency -= r;
        SetCurrency();
        UpdateText();
    }

    public void SaveSelectedMaterial(Material m)
    {
        PlayerPrefs.SetString("selectedMaterial",m.name);
    }

    public void ReturnToMm()
    {
        AdManager.instance?.HideBanner();
        
        SceneManager.LoadScene(0);
    }
    
    
}
