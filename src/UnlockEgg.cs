/*
 * Drives one egg button in the shop. Ownership is stored as PlayerPrefs int 1 under the
 * GameObject's name, so egg names must be unique. A click on an owned egg selects it. Otherwise
 * the click tries to buy the egg through ShopManager, or plays a not-available sound if the
 * balance is too low. Selecting or buying saves both the egg's name and its material name.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockEgg : MonoBehaviour
{ 
    private Button _myButton;
    
    private ShopManager _shop;

    public string _priceEgg;
    private Text priceText;
    private Animator _anim;
    private AnimationManager _animationManager;
    private AudioSource myAudioSource;
    public AudioClip EggNotAvailableClip;
    public AudioClip eggUnWraptSound;
    public AudioClip EggSelectedClip;
    private Material _myMat;
    void Awake()
    {
        myAudioSource = GetComponent<AudioSource>();
        _myButton = GetComponent<Button>();
        _myButton.onClick.AddListener(CreatePurchase);
        _shop = FindObjectOfType<ShopManager>();
        priceText = GetComponentInChildren<Text>();
        _animationManager = FindObjectOfType<AnimationManager>();
        // The material comes from a renderer under the first child's first child; this is the
        // model that UnlockEggs reveals.
        _myMat = transform.GetChild(0).GetChild(0).GetComponentInChildren<MeshRenderer>().material;
        // This runs in Awake, before ShopManager.Start reads prices, so an owned egg's label is
        // already empty by then.
        UnlockPurchasedEggs();
    }

    void UnlockPurchasedEggs()
    {
        if (PlayerPrefs.GetInt(gameObject.name)==1)
        {
           UnlockEggs();
        }
    }

    public void GetPrices()
    {
       _priceEgg = priceText.text;

    }

    public void CreatePurchase()
    {
        if (IsEggUnlocked())
        {
            myAudioSource.clip = EggSelectedClip;
            myAudioSource.Play();
            _animationManager.AnimateSelectedEgg(this.gameObject.name);
            _shop.SaveSelectedMaterial(_myMat);
            PlayerPrefs.SetString("selectedEgg",gameObject.name);
            return;
        }
        else if (_shop.CanPlayerBeCharged(priceText.text))
        {
            myAudioSource.clip = eggUnWraptSound;
            myAudioSource.Play();
            UnlockEggs();
            _shop.SaveSelectedMaterial(_myMat);
           _animationManager.AnimateSelectedEgg(this.gameObject.name);
            
            PlayerPrefs.SetString("selectedEgg",gameObject.name);
            
            
        }
        else if(!_shop.CanPlayerBeCharged(priceText.text))
        {
            Debug.Log("I'm getting here");
            
            myAudioSource.clip = EggNotAvailableClip;
            myAudioSource.Play();
            
        }
        
        
    }

    void UnlockEggs()
    {
        // An unlocked egg hides the button background and price and shows its model. Owned eggs
        // always take the first branch in CreatePurchase, so the empty label is never parsed as a
        // price.
        GetComponent<Image>().color = new Color32(255,255,255,0);
        priceText.text = "";
        transform.GetChild(0).gameObject.SetActive(true);
       _animationManager.UpdateUnlockedEggList();
        SavePurchasedEgg();
        
    }

    void SavePurchasedEgg()
    {
        PlayerPrefs.SetInt(gameObject.name, 1);
    }

    bool IsEggUnlocked()
    {

        // GetInt returns 0 for a missing key, so an egg that was never saved counts as locked.
        return PlayerPrefs.GetInt(gameObject.name)==1;
    }

}
