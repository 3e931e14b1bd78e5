/*
 * Lays a road of prefab pieces ahead of the player. Each piece steps diagonally from the previous
 * one, and LastPos holds that previous position. StartBuilding lays an initial run of pieces, and
 * RoadCleaner then asks for one more each time it removes a platform. A shared countdown, contor,
 * makes the slope be re-rolled only once per five pieces, and some rolls insert a checkpoint that
 * moves LastPos instead. Whether a piece shows an egg depends on the interval SpawnerManager gives
 * for the character's egg counter.
 */
using UnityEngine;

public class Path1 : MonoBehaviour
{
    public GameObject StraightLinePrefab;
    public GameObject CheckPoint;
    public Vector3 LastPos;
    private GameManager _gameManager;
    private CharacterController _myChar;
    public float CheckPointOffset;
    private int contor=0;
    /// <summary>
    /// Static, so values would outlive this component; Awake resets both to flat.
    /// </summary>
    public static float XSlope = 0;
    public static float YSlope = 0;
    public Material RedMat;
    public Material GreenMat;
    public Material BlueMat;
    private int eggsPlaced;
    public GameObject clouds;
    private SpawnerManager spawner;
    public float Offset = 0.707f;
    public void Awake()
    {
        spawner = FindObjectOfType<SpawnerManager>();
        _gameManager = FindObjectOfType<GameManager>();
        XSlope = 0;
        YSlope = 0;
        _myChar = FindObjectOfType<CharacterController>();
    }

    private int _roadCount = 0;
    
    /// <summary>
    /// A null prefab falls back to StraightLinePrefab, both here and again in CreateNewRoadPart.
    /// </summary>
    public void StartBuilding(GameObject roadPrefab=null)
    {
        if (roadPrefab == null)
        {
            roadPrefab = StraightLinePrefab;
        }
        
        for(int i=0;i<50;i++)
        {
            CreateNewRoadPart(roadPrefab);
        }
    }

    public void CreateCheckpoint()
    {
        // With Offset 0.707 the checkpoint sits about 3.46 back on x and forward on z. An object
        // tagged NextSpawnPos must exist here, and the road resumes one Offset short of it. It is
        // untagged at once, since Destroy waits for the frame's end and the same build may lay a
        // second checkpoint.
        var checkpointPos = new Vector3(LastPos.x-Offset*4.9f,LastPos.y,LastPos.z+Offset*4.9f);
        Instantiate(CheckPoint, checkpointPos, Quaternion.Euler(0, 0, 0));
        var nextSpawnObj = GameObject.FindGameObjectWithTag("NextSpawnPos");
        LastPos = new Vector3(nextSpawnObj.transform.position.x - Offset, nextSpawnObj.transform.position.y,
            nextSpawnObj.transform.position.z - Offset);
        nextSpawnObj.tag = "Untagged";
        Destroy(nextSpawnObj.gameObject);
    }

    public void CreateClouds()
    {
        Instantiate(clouds, LastPos, Quaternion.identity);
    }

    public void CreateNewRoadPart(GameObject roadPrefab = null)
    {
        var newPos = Vector3.zero;
        
        // The integer overload is used, so the value is 0 to 99 and each branch below has an even
        // chance.
        float random = Random.Range(0, 100);
        
        GetRandomSlope();

        // Only the +x step applies YSlope; the -x step stays at the last height. Either way the
        // piece is rotated by XSlope and yawed 45 degrees.
        newPos = random < 50
                    ? new Vector3(LastPos.x + Offset, LastPos.y+YSlope, LastPos.z + Offset)
                    : new Vector3(LastPos.x - Offset, LastPos.y, LastPos.z + Offset);
        var newRoad = Instantiate(roadPrefab == null ? StraightLinePrefab : roadPrefab,newPos , Quaternion.Euler(XSlope, 45, 0));
        

        // Later pieces, clouds and the checkpoint all chain from LastPos, so it must be updated
        // before the next call.
        LastPos = newRoad.transform.position;
        _roadCount++;
        // With an interval of 15 (egg counter 5 or less), pieces 15, 30 and 45 show child 0 with a
        // random material.
        if (_roadCount%spawner.GetEggCountInLevel(_myChar.GetEggCounter())==0)
        {
            newRoad.transform.GetChild(0).GetComponent<MeshRenderer>().material = _gameManager.GetRandomMaterial();
            newRoad.transform.GetChild(0).gameObject.SetActive(true);
            eggsPlaced++;
        }

        // Every fifth egg placed is swapped for child 1 of the piece.
        if (eggsPlaced>=5)
        {
            newRoad.transform.GetChild(0).gameObject.SetActive(false);
            newRoad.transform.GetChild(1).gameObject.SetActive(true);
            eggsPlaced = 0;
        }

        // Decrementing after GetRandomSlope makes the countdown run 5, 4, 3, 2, 1, 0, so a new
        // slope is rolled on every fifth piece.
        contor--;

    }

    private void GetRandomSlope()
    {
        if (contor!=0)
        {
            return;
        }
        // With the integer overload the roll is 0 to 102. That gives 34 values for flat, 33 for
        // descending, 33 for ascending and 3 for a checkpoint.
        var random = Random.Range(0, 103);
        var rando = 0;
        if (random<=33)
        {
            rando = 1;
        }
        else if (random<=66)
        {
            rando = 2;
        }
        else if (random<=99)
        {
            rando = 3;
        }
        else if (random<=103)
        {
            rando = 4;
        }

        switch (rando)
        {
            case 1:
                XSlope = 0f;
                YSlope = 0f;
                break;
            case 2:
                XSlope = 11.28f;
                YSlope = -.3f;
                break;
            case 3:
                XSlope = -11.28f;
                YSlope = .3f;
                break;
            case 4:
                // On a checkpoint roll XSlope and YSlope keep their earlier values, so the next
                // five pieces repeat the previous slope.
                CreateCheckpoint();
                break;
            default :
                Debug.Log("Warning, no slope set");
                break;

        }

        contor = 5;
    }
}
