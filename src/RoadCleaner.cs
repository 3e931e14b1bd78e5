/*
 * Follows a target at a fixed offset once the game has started, and destroys every object that
 * enters its trigger. A removed object tagged Platform first asks Path1 for a new road piece, so
 * the road length stays the same.
 */
using UnityEngine;

public class RoadCleaner : MonoBehaviour
{
    public Transform Target;
    private Vector3 _offset;
    private GameManager _gameManager;
    Path1 myPath;
    void Awake()
    {
        myPath = FindObjectOfType<Path1>();
        _gameManager = FindObjectOfType<GameManager>();
        // The offset is captured once, so where this object sits in the scene relative to Target
        // sets the follow distance.
        _offset = transform.position - Target.position;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (!_gameManager.GameStarted)
        {
            return;
        }
        transform.position = Target.position + _offset;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag=="Platform")
        {
           myPath.CreateNewRoadPart();
        }
        Destroy(other.gameObject);
    }
}
