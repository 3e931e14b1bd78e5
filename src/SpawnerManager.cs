/*
 * Maps how many eggs the character has collected to the spacing, in road pieces, between eggs on
 * the road, so eggs appear more often as the count grows.
 */
using UnityEngine;

public class SpawnerManager : MonoBehaviour
{
    public int GetEggCountInLevel(int eggCount)
    {
        Debug.Log($"My EggCount is {eggCount}");
        // For example 5 gives 15, 6 gives 12, 11 gives 10 and 21 gives 5. Zero or negative counts
        // also give 15.
        if (eggCount<=5)
        {
            return 15;
        }
        else if (eggCount>5&&eggCount<=10)
        {
            return 12;
        }
        else if (eggCount>10&&eggCount<=20)
        {
            return 10;
        }
        else
        {
            return 5;
        }
        
    }
}
