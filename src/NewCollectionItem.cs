/*
 * Shows this interface only in the new collection item state; closing it hides it and tells the
 * game master to stop that state.
 */
using UnityEngine;

public class NewCollectionItem : Interface {

    public override void HandleGameStateAll(GameMasterModel.GameStates newState)
    {
        if (newState == GameMasterModel.GameStates.NEW_COLLECTION_ITEM) Show(); else Hide();
    }

    public override void HandleGameStateNewCollectionItem()
    {
        Show();
    }
    
    public void HideNewCollectionItem()
    {
        Hide();

        gameMasterModel.StopNewCollectionItem();
    }

}
