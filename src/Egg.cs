using UnityEngine;


//Should only be attached to the background eggs to set correct egg
public class Egg : MonoBehaviour
{
    public int GetId()
    {

        // Any EggType outside 1 to 3 falls back to 1.
        switch (CharacterController.EggType)
        {
            case 1: return 1;
            case 2: return 2;
            case 3: return 3;
        }
        return 1;
    }
}
