using UnityEngine;

public class ItemSpriteList : MonoBehaviour
{
    public Sprite[] itemSprites;

    /// <summary>
	///     Get the Sprite relating to an item ID (not an index)
	/// </summary>	
	public Sprite SpriteByID(int id)
	{
		// IDs start at 1, so ID 1 maps to itemSprites[0]. ID 0 or an ID past the array length
		// throws.
		return itemSprites[id - 1];
	}
}
