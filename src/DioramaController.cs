using UnityEngine;

public class DioramaController : MonoBehaviour
{
    public GameObject[] engineObjects;
    /// <summary>
    /// Start and Update are empty; only engineObjects carries data.
    /// </summary>
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
