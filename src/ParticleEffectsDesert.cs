using UnityEngine;

public class ParticleEffectsDesert : MonoBehaviour
{
    //two different particle systems needed for sand and sky
    public GameObject dustEffect;
    public GameObject sandStormEffect;

    void Start()
    {
        InstantiateEffect(dustEffect);
        InstantiateEffect(sandStormEffect);
    }

    //instantiate particle gameobject - this particle system notation may be obsolete
    private void InstantiateEffect(GameObject effect)
    {
        // Each effect spawns 3 units above this object and is parented to it, so it moves with it.
        GameObject go =  Instantiate(effect, transform.position + (Vector3.up*3.0f), Quaternion.identity) as GameObject;
        go.transform.SetParent(this.transform);
    }
}
