/*
 * Keeps the camera at a fixed offset from Target once the game has started.
 */
using UnityEngine;

public class FollowCam : MonoBehaviour
{
    public Transform Target;
    private Vector3 _offset;
    private GameManager _gameManager;
    private void Awake()
    {
        _gameManager = FindObjectOfType<GameManager>();
        // The offset is captured once, so Target must be assigned in the Inspector before Awake
        // runs.
        _offset = transform.position - Target.position;
    }

    /// <summary>
    /// LateUpdate runs after the character has moved this frame, so the camera does not lag a frame
    /// behind.
    /// </summary>
    void LateUpdate()
    {
        if(!_gameManager.GameStarted) { return; }
        transform.position = Target.position + _offset;
    }
}
