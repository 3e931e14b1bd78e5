using UnityEngine;

public class FadeManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        //Once it is instantiated then just invoke in 2 seconds to destroy
        Invoke("DeleteObject", 2f);
    }

    // Update is called once per frame
    void Update()
    {
       
    }
    /// <summary>
    /// Runs two seconds after Start, in scaled time, so pausing delays it.
    /// </summary>
    void DeleteObject()
    {
        Destroy(gameObject);
    }
}
