/*
 * Extends the sea along z and gives tagged ground objects a random yaw. Nothing runs until
 * InitiateWorld schedules the repeating calls. A sea piece is added after 10 seconds and then
 * every 50, each one Offset beyond the last. Every 11 seconds the objects tagged GroundObjects are
 * gathered and rotated.
 */
using UnityEngine;

public class WaterManager : MonoBehaviour
{
    public GameObject InitialWater;
    private Vector3 LastPos;
    public GameObject SeaElement;
    private GameObject[] groundObjects;
    public float Offset;

    private void Start()
    {
        LastPos = InitialWater.transform.position;
    }

    public void InitiateWorld()
    {
        // InvokeRepeating calls by method name, so these methods must keep their names.
        InvokeRepeating("CreateSeaPart", 10, 50);
        InvokeRepeating("GetAllGroundObjects", 0, 11);
        InvokeRepeating("RandomizeRotation", 0, 11);

    }
    
    void Update()
    {
        
    }

    public void CreateSeaPart()
    {
        var newSeaPos = new Vector3(LastPos.x, LastPos.y, LastPos.z + Offset);
        var newWater = Instantiate(SeaElement, newSeaPos, Quaternion.identity);
        LastPos = newWater.transform.position;
    }

    public void GetAllGroundObjects()
    {
        groundObjects = GameObject.FindGameObjectsWithTag("GroundObjects");
    }

    public void RandomizeRotation()
    {
        foreach (var gr in groundObjects)
        {
            gr.transform.rotation=Quaternion.Euler(0,GetRandomRotation(),0);
            // The tag is removed so later scans skip this object and each one is rotated only
            // once.
            gr.tag = "Untagged";

        }
    }

    public float GetRandomRotation()
    {
       // The integer overload returns whole degrees from 0 to 359.
       return Random.Range(0, 360);
    }
}
