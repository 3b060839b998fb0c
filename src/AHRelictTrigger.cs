/*
 * Collectible relic that needs two player contacts. The first contact shows the falling object,
 * plays its FallDown animation and enlarges the box collider. A later contact records the pickup
 * and removes the relic, but only while the game master model reports CanSwitchState. On the first
 * pickup of this ID, the relic's bit is set in the PlayerPrefs Collection mask, the
 * NewCollectionItem counter goes up and Steam is notified. Each pickup then raises the static
 * OnNewItemFound with the sprite and the new-item flag. setID and setSprite have to run before
 * pickup, because the ID chooses the bit and the sprite goes into the event.
 */
using Edelweiss.CloudSystem;
using System.Runtime.CompilerServices;
using UnityEngine;

using UnityEngine.UI;


public class AHRelictTrigger : MonoBehaviour
{
    public AudioClip myAudio;
    IGameMasterModel gmm;
    Camera camera;
    int AHrelictID;
    Sprite mySprite;

    public static System.EventHandler<NewItemFoundEventArgs> OnNewItemFound;
    bool fallen = false;

    public Animator myAnimator;

    public GameObject fallingObject;

    public Sprite MySprite
    {
        get { return mySprite; }
    }

    public int myID
    {
        get { return AHrelictID; }
    }

    public void Awake()
    {
        gmm = GetScripts.GetGameMasterModel();

        // The falling object stays hidden until the first player contact.
        fallingObject.SetActive(false);
    }

    public void Update()
    {
        
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Player" && !fallen)
        {
            fallen = true;
            fallingObject.SetActive(true);
            myAnimator.Play("FallDown");
            gameObject.GetComponent<BoxCollider>().size = new Vector3(4f, 4f, 4f);
        } else if (other.transform.tag == "Player" && gmm.CanSwitchState)
        {
            bool newitem = false;

            if (!PlayerPrefs.HasKey("Collection"))
            {
                PlayerPrefs.SetInt("Collection", 0);
            }

            int collection = PlayerPrefs.GetInt("Collection");

            // Each ID owns bit 2^ID. With ID 3 the mask is 8, so a stored Collection of 5 (binary
            // 101) gives 0, the relic counts as new and the stored value becomes 5 + 8 = 13.
            if ((collection & ((int)(System.Math.Pow(2, AHrelictID)))) == 0)
            {
                newitem = true;

                if (!PlayerPrefs.HasKey("NewCollectionItem"))
                {
                    PlayerPrefs.SetInt("NewCollectionItem", 0);
                }
                PlayerPrefs.SetInt("NewCollectionItem", PlayerPrefs.GetInt("NewCollectionItem") + 1);

                PlayerPrefs.SetInt("Collection", collection + (int)System.Math.Pow(2, AHrelictID));

                if (newitem)
                {
                    SteamScript steamScript = GetScripts.GetSteamScript();
                    if (steamScript != null)
                    {
                        steamScript.onTreasureFound();
                    }
                }
            }

            if (OnNewItemFound != null)
            {
                OnNewItemFound(this, new NewItemFoundEventArgs(mySprite, newitem));
            }

            Destroy(gameObject);
        }
    }

    public void DestroyEvent()
    {
        // Removes only this component; the game object and its collider remain.
        Destroy(this);
    }

    public void setID(int _id)
    {
        AHrelictID = _id;
    }
    public void setSprite(Sprite _sprite)
    {
        mySprite = _sprite;
    }
}
public class NewItemFoundEventArgs: System.EventArgs
{
    private readonly Sprite _mySprite;
    private readonly bool _newItem;

    public NewItemFoundEventArgs(Sprite mySprite, bool newItem)
    {
        _mySprite = mySprite;
        _newItem = newItem;
    }

    public Sprite MySprite
    {
        get { return _mySprite; }
    }

    public bool NewItem
    {
        get {  return _newItem; }
    }

}
