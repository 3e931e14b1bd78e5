/*
 * Moves Bunny back and forth between Position1 and Position2. ChangeTarget swaps the target and
 * CurrentState, then calls itself again every Time seconds; FixedUpdate eases Bunny toward the
 * current target.
 */
using UnityEngine;

public class BunnyMovement : MonoBehaviour
{
    public Transform Bunny;
    public Transform Position1;
    public Transform Position2;
    private Vector3 _newPosition;
    public string CurrentState;
    public float Smooth;
    /// <summary>
    /// This field hides UnityEngine.Time, which is why FixedUpdate spells out the full name.
    /// </summary>
    public float Time;
    public int Direction;

    void Awake()
    {
       
        // This first call starts the Invoke loop, which keeps rescheduling itself while the
        // component exists.
        ChangeTarget();
    }

    void FixedUpdate()
    {

        if(Bunny != null)
        Bunny.position =Vector3.Lerp(Bunny.position, _newPosition, Smooth * UnityEngine.Time.deltaTime);
    }

    void ChangeTarget()
    {


        switch (CurrentState)
        {
            case "Moving To Position 1":

                CurrentState = "Moving To Position 2";
                _newPosition = Position2.position;
               
                break;

            case "Moving To Position 2":
                CurrentState = "Moving To Position 1";
                _newPosition = Position1.position;
              
                break;

            // An empty state picks the first target from Direction. Any value other than 1 or 2
            // leaves the state empty, and the next call tries again.
            case "":
                //Based on direction determine what position to use first
                switch (Direction)
                {
                    case 1: //works for Right Start
                        CurrentState = "Moving To Position 2";
                        _newPosition = Position2.position;
                        break;
                    case 2: //Works for Left Start
                        CurrentState = "Moving To Position 1";
                        _newPosition = Position1.position;
                        break;
                }
                break;
            default:
                break;

        }

        Invoke("ChangeTarget", Time);
    }
}
