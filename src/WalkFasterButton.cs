using UnityEngine;
using UnityEngine.UI;

public class WalkFasterButton : MonoBehaviour
{

    IGameMasterModel gmm;

    // Start is called before the first frame update
    void Start()
    {
        gmm = GetScripts.GetGameMasterModel();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// gmm is assigned in Start. A call before Start throws a null reference.
    /// </summary>
    public void walkFaster(bool ifFaster)
    {
        gmm.StatsManager.fastMovement = ifFaster;
        gmm.StatsManager.changePlayerSpeed();
    }
}
