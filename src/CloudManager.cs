/*
 * Each cloud picks a number from 0 to 99 at Start and drifts left, back or right at speed units
 * per second.
 */
using UnityEngine;

public class CloudManager : MonoBehaviour
{
   [SerializeField] private int ran;
   public float speed;
   void Start()
   {
      ran = Random.Range(0, 100);
   }

   void FixedUpdate()
    {
      if(ran < 33)
      {
         transform.position += Vector3.left * speed * Time.deltaTime;
      }else if(ran < 66)
      {
         transform.position += Vector3.back * speed * Time.deltaTime;
      }
      else if (ran < 99)
      {
         transform.position += Vector3.right * speed * Time.deltaTime;
      }
      
    }

}
