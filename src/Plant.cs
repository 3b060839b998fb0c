using UnityEngine;

public class Plant : MonoBehaviour {

    //0 = Prickly pear cactus
    //1 = Barrel Cactus
    //2 = Bush Flower (itsy bitsy)
    //3 = Desert Lily
    //4 = Deergrass
    //5 = Gold lace Cactus
    //6 = Star Cactus
    //7 = Hyacinth
    //8 = Agave
    public enum PlantTypes { PRICKLY_PEAR, BARREL_CACTUS, BUSH_FLOWER, DESERT_LILY, DEERGRASS, GOLD_LACE_CACTUS, STAR_CACTUS, HYACINTH, AGAVE }
    /// <summary>
    /// Enum order matches the numbered list above, so casting 3 gives DESERT_LILY; the default is
    /// PRICKLY_PEAR.
    /// </summary>
    public PlantTypes type;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

}
