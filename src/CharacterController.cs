/*
 * Drives the player character. Once the GameManager reports the game has started, it moves forward
 * each physics tick and flips between two diagonal headings on Space or button calls. It ends the
 * game when it falls. Trigger contacts collect eggs and gift baskets, which add currency and show
 * a floating value, or hit diamonds and path markers, which make Path1 build more road.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterController : MonoBehaviour
{
    public GameObject CrystalEffect;
    private bool _walkingRight = true;
    public GameObject RabbitEggSpawner;
    private Rigidbody _rb;
    private Animator _anim;
    private GameManager _gameManager;
    private bool _isAlive = true;
    /// <summary>
    /// EggType is static and shared with Egg.GetId. Awake resets it to 1 for each new character.
    /// </summary>
    public static int EggType;

    private AudioSource myAudioSource;
    public AudioClip eggPickupSound;
    public AudioClip giftPickupSound;
    private int _eggsPickedUp;
    [SerializeField] private Material _glowingPlat;
    private Material _myCharMat;

    void Awake()
    {
        myAudioSource = GetComponent<AudioSource>();
        _rb = GetComponent<Rigidbody>();
        _anim = GetComponentInChildren<Animator>();
        _gameManager = FindObjectOfType<GameManager>();
        EggType = 1;
        _myCharMat = transform.GetChild(0).GetComponent<MeshRenderer>().material;
    }
    public void SetMaterial(Material m)
    {
        _myCharMat = m;
        transform.GetChild(0).GetComponent<MeshRenderer>().material = _myCharMat;
    }
    void FixedUpdate()
    {
        if (!_gameManager.GameStarted)
        {
            return;
        }
        _anim.SetBool("gameStarted", true);
        // The position moves 3 units per second along the facing. The ±45° yaw makes the path a
        // diagonal zigzag.
        _rb.transform.position = transform.position + (transform.forward * 3f * Time.deltaTime);
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Switch();
        }
        // The falling check uses the Rigidbody's vertical velocity. _isAlive makes sure EndGame
        // runs only once per fall.
        if (_rb.velocity.y < -10f && _isAlive)
        {
            _gameManager.EndGame();
            _isAlive = false;
        }
    }
    public void Switch()
    {
        if (!_gameManager.GameStarted)
        {
            return;
        }

        // Steering is ignored before the start, but GoLeft and GoRight below have no such check.
        _walkingRight = !_walkingRight;
        //apply rotation amount to the change so the character moves left or right
        transform.rotation = _walkingRight ? Quaternion.Euler(0, 45, 0) : Quaternion.Euler(0, -45, 0);
    }

    public void GoLeft()
    {
        _walkingRight = false;
        transform.rotation = Quaternion.Euler(0, -45, 0);
    }
    public void GoRight()
    {
        _walkingRight = true;
        transform.rotation = Quaternion.Euler(0, 45, 0);
    }
    public void SetEggCounter()
    {
        _eggsPickedUp++;
    }
    public int GetEggCounter()
    {
        return _eggsPickedUp;
    }
    //If the collision is with an egg or a gift basket then increase the score
    private void OnTriggerEnter(Collider other)
    {
        switch (other.tag)
        {
            case "Eggs":
                //Play sound
                myAudioSource.clip = eggPickupSound;
                myAudioSource.Play();
                // SetScore runs before the popup so that GetTempScore returns this pickup's value.
                // For example, an egg worth 0.37 shows "0.37".
                SetScore(other.tag);
                GameObject g = Instantiate(CrystalEffect, transform.position, Quaternion.identity);
                // The popup expects a Text component on the first child of the effect's first
                // child.
                g.transform.GetChild(0).transform.GetChild(0).GetComponent<Text>().text = _gameManager.GetTempScore().ToString("n2");
                Destroy(g, 2f);
                Destroy(other.gameObject);
                SetEggCounter();
                break;
            case "GiftBasket" :
                SetScore(other.tag);
                GameObject k = Instantiate(CrystalEffect, transform.position, Quaternion.identity);

                k.transform.GetChild(0).transform.GetChild(0).GetComponent<Text>().text = _gameManager.GetTempScore().ToString("n2");
                myAudioSource.clip = giftPickupSound;
                myAudioSource.Play();
                Destroy(k, 2f);
                Destroy(other.gameObject);
                break;
        }

        // This second switch runs after the first one. Pickup tags match neither set of its cases,
        // so each contact is handled at most once.
        switch (other.tag)
        {
            case "RedDiamond":
                InstantiateEggSpawner(other.transform);
                FindObjectOfType<Path1>().StartBuilding();

                DestroyBunnies();
                break;
            case "GreenDiamond":
                InstantiateEggSpawner(other.transform);
                FindObjectOfType<Path1>().StartBuilding();
                DestroyBunnies();
                break;
            case "BlueDiamond":

                InstantiateEggSpawner(other.transform);
                FindObjectOfType<Path1>().StartBuilding();

                DestroyBunnies();
                break;
            case "GlowingPlat":
                other.gameObject.GetComponent<MeshRenderer>().material = _glowingPlat;
                break;

            case "CreateNewPath":
                FindObjectOfType<Path1>().StartBuilding();
                break;
        }
           

    }

    public void SetScore(string type)
    {
        switch (type)
        {
            case "Eggs":
                _gameManager.IncreaseScore();
                break;
            case "GiftBasket":
                _gameManager.GiftBasketCollected();
                break;
            default:
                Debug.Log("Warning, no correct collision detected");
                break;
        }
    }

    public void SetEggType(int ran)
    {
        EggType = ran;
    }

    void InstantiateEggSpawner(Transform location)
    {
        // The spawner is created at the diamond's position and removed after 2 seconds.
        Destroy (Instantiate(RabbitEggSpawner, location.transform.position, Quaternion.identity), 2f);
    }



    void SetSlope(float x, float y)
    {
        Path1.XSlope = x;
        Path1.YSlope = y;
        FindObjectOfType<Path1>().StartBuilding();
    }

    void DestroyBunnies()
    {
       // Each of the three diamond tags must have an object in the scene. If one is missing,
       // reading .gameObject on null throws, and the remaining destroys are skipped.
       Destroy(GameObject.FindGameObjectWithTag("GreenDiamond").gameObject);
       Destroy( GameObject.FindGameObjectWithTag("BlueDiamond").gameObject);
       Destroy(GameObject.FindGameObjectWithTag("RedDiamond").gameObject);
    }
}
