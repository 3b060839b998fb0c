/*
 * A map pickup that a scout bird reveals with a particle burst and the player then collects by
 * entering its trigger, raising the static OnHiddenItem event. Its contents are an array of item
 * IDs, filled by SetItems from hashes of the desert generator or restored through LoadItems. The
 * hashes come from a static counter shared by all instances, so the picks depend on the order in
 * which items call SetItems. landOnHiddenItem chooses items and raises the event without the
 * trigger.
 */
using UnityEngine;

public class HiddenItem : GameStatusListenerMono
{
    /// <summary>
    /// AudioClip (When player is in region).
    /// </summary>
    public AudioClip myAudio;

    public ParticleSystem[] allParticles;

    public bool isLandingGame;

    public static event System.EventHandler<System.EventArgs> OnHiddenItem;

    /// <summary>
    /// set specified items
    /// </summary>
    public int[] items { get; private set; }

    private bool isActive;

    /// <summary>
    /// Shared by every HiddenItem and advanced by each GetHash call; Awake seeds it from the desert
    /// number only while it is still zero.
    /// </summary>
    private static int hashCounter;

    private System.Collections.IEnumerator currentActivation;

    public void Awake()
    {
        SetupGameStatusListener(GetScripts.GetGameMasterModel ());
        if (hashCounter == 0)
        {
            hashCounter = gameMasterModel.GeneratManager.CurrentDesertNumber * 10;
        }
    }


    public void OnDestroy()
    {
        TearDownGameStatusListener();
    }
    
    public override void HandleGameStateAll(GameMasterModel.GameStates newState)
    {
        // Leaving MAP stops the particles of an item a scout has revealed.
        if (newState != GameMasterModel.GameStates.MAP && isActive)
        {
            this.Hide();
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        // The player collects only after a scout has revealed the item, state switching is allowed
        // and the event has a listener; the item is then destroyed.
        if (other.transform.tag == "Player" && isActive && gameMasterModel.CanSwitchState && OnHiddenItem != null)
        {
            
            OnHiddenItem(this, System.EventArgs.Empty);

            AudioManagerModel.Current.Play(myAudio, Vector3.zero, AudioManagerModel.AudioType.SFX2D);
            Destroy(this.gameObject);
        }

        if (other.gameObject.tag == "ScoutBird")
        {
            // A reveal in progress is not restarted; isActive stays true after the 3-second
            // particle burst ends.
            if (currentActivation == null)
            {
                currentActivation = Activate();
                this.StartCoroutine(currentActivation);
            }
            if (!isActive)
            {
                isActive = true;
            }
        }
    }

    public void SetItems()
    {
        System.Collections.Generic.List<Item> items= new System.Collections.Generic.List<Item>();
        int itemCount = 1;
        if (!isLandingGame)
        {
            // The pool holds every item of value 0 up to twice the desert number, e.g. values 0 to
            // 4 in desert 2. Each of desertNumber draws adds one item when its hash is even, then
            // the count is clamped to 1 to 4.
            for (int i = 0; i <= gameMasterModel.GeneratManager.CurrentDesertNumber * 2; i++)
            {
                items.AddRange(gameMasterModel.ItemDataBase.ItemsByValue(i));
            }
            for (int i = 0; i < gameMasterModel.GeneratManager.CurrentDesertNumber; i++)
            {
                if (this.GetHash() % 2 == 0)
                {
                    itemCount++;
                }
            }
            itemCount = Mathf.Clamp(itemCount, 1, 4);
        }
        else
        {
            
            // Plants are removed, value-0 items are added three times so they are drawn more
            // often, and four fixed IDs are added; itemCount stays 1.
            var smallItems = gameMasterModel.ItemDataBase.ItemsByValue(0);
            smallItems.RemoveAll(ItemDatabase.IsAPlant);
            for (int i = 0; i < 3; i++)
            {
                items.AddRange(smallItems);
            }
            var mediumItems = gameMasterModel.ItemDataBase.ItemsByValue(1);
            mediumItems.RemoveAll(ItemDatabase.IsAPlant);
            items.AddRange(mediumItems);
            items.Add(gameMasterModel.ItemDataBase.getItemByID (20));
            items.Add(gameMasterModel.ItemDataBase.getItemByID (31));
            items.Add(gameMasterModel.ItemDataBase.getItemByID (32));
            items.Add(gameMasterModel.ItemDataBase.getItemByID (7));
        }

        float amountOfWater = 0f;

        System.Collections.Generic.List<int> itemList = new System.Collections.Generic.List<int>();

        for (int i = 0; i < itemCount; i++)
        {
            // The hash modulo 100 picks a percentage into the pool: with 40 items and remainder
            // 57, 40/100*57 = 22.8 rounds to 23, while 99 gives 39.6, rounded to 40 and clamped to
            // 39. The same item can be picked twice.
            int hashItem = Mathf.RoundToInt(items.Count / 100f * ((float)this.GetHash() % 100f));
            hashItem = Mathf.Min(Mathf.Max(0, hashItem), items.Count-1);
            // Outside the landing game, drawing stops at the first item that would push the water
            // total above 20 per desert number; items already chosen are kept.
            if (!isLandingGame && amountOfWater + items[hashItem].waterWorth > gameMasterModel.GeneratManager.CurrentDesertNumber * 20 )
            {
                break;
            }
            else
            {
                amountOfWater += items[hashItem].waterWorth;
                itemList.Add(items[hashItem].itemID);
            }
        }

        this.items = itemList.ToArray();
    }

    public void LoadItems(int[] itemList)
    {
        items = itemList;
    }

    private uint GetHash()
    {
        // The counter is incremented before hashing, so each call yields the next hash in the
        // shared sequence.
        hashCounter++;
        return gameMasterModel.GeneratManager.ReturnHash(hashCounter);
    }

    private System.Collections.IEnumerator Activate()
    {
        foreach (ParticleSystem p in allParticles)
        {
            p.Play();
        }
        yield return new WaitForSeconds(3);
        this.Hide();
        this.currentActivation = null;
    }

    private void Hide ()
    {
        foreach (ParticleSystem p in allParticles)
        {
            p.Stop();
        }
    }

    public void landOnHiddenItem()
    {
        // Unlike the trigger path, this fills items first and neither plays the sound nor destroys
        // the object.
        SetItems();
        if (OnHiddenItem != null)
        {
            OnHiddenItem(this, System.EventArgs.Empty);
        }
    }
}
