/*
 * Caches the child Animator of a shop display character.
 */
using UnityEngine;

public class DemoShopCharacter : MonoBehaviour
{
    private Animator _anim;

    void Awake()
    {
        _anim = GetComponentInChildren<Animator>();
    }
}
