using Pathfinding;
using UnityEngine;
public class fpsLimiter : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // vSync must be off, or targetFrameRate is ignored.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 120;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
