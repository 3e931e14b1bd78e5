/*
 * Spins the shop egg that matches the saved selection. Start collects every object tagged ShopEgg;
 * AnimateSelectedEgg turns isSpinning off on all of them and back on only for the egg whose
 * grandparent's name equals the name given.
 */
using UnityEngine;

public class AnimationManager : MonoBehaviour
{
    private GameObject[] _shopEggs;

    void Start()
    {
        UpdateUnlockedEggList();
        AnimateSelectedEgg(PlayerPrefs.GetString("selectedEgg"));
    }

    public void UpdateUnlockedEggList()
    {
        // Only active objects are found, so shop eggs enabled later need another call before they
        // can spin.
        _shopEggs = GameObject.FindGameObjectsWithTag("ShopEgg");

        foreach(var egg in _shopEggs)
        {
        }
    }
    //Take which egg is passed to 
    public void AnimateSelectedEgg(string n)
    {
        foreach(var egg in _shopEggs)
        {
            egg.GetComponent<Animator>().SetBool("isSpinning", false);
            if(egg.transform.parent.parent.name == n)
            {
                egg.GetComponent<Animator>().SetBool("isSpinning", true);
            }
        }
    }


}
