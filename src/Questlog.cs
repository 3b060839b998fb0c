/*
 * Keeps the ordered list of quest and decision records for one journey and turns it into text.
 * AddQuest appends records, loading replaces the whole list from the current save file, and reset
 * clears it. WriteStory rebuilds the stored text from the quest database on each call, and
 * CopyJourney copies whatever text the last WriteStory call built to the clipboard.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

// Writes levels of text from the quest, automatically scrolls down
// gets cleared after each save, then everything is written again
public class Questlog : GameStatusListener {
	public List<StorySave> QuestList{ get; set;}
	/// <summary>
	/// Written afresh by each WriteStory call; Reset empties it.
	/// </summary>
	private string questLogText;

    public Questlog(IGameMasterModel gmm)
	{
		this.gameMasterModel = gmm;		
		this.SetupGameStatusListener(gameMasterModel);
		QuestList = new List<StorySave> ();
	}
    
    
	/*
	 * Handle Game States
	 */
	#region GameStatus
	public override void Reset ()
	{
		QuestList.Clear ();
		questLogText = string.Empty;

	}
	
	public override void LoadGame ()
	{
		LoadQuestList ();
	}
	#endregion

	public void AddQuest(bool saveQuest, bool saveDecision, int questID, int decisionNumber){
		QuestList.Add (new StorySave (saveQuest, saveDecision, questID, decisionNumber));
		Quest current = gameMasterModel.QuestDatabase.QuestByID (questID);
	}

	public bool ContainsQuest(int questID){
		foreach (StorySave save in QuestList) {
			if(save.QuestID == questID){
				return true;
			}
		}
		return false;
	}

	public bool ContainsDecision(int questDecision){
		foreach (StorySave save in QuestList) {
			if(save.DecisionID == questDecision){
				return true;
			}		
		}
		return false;
	}

	public void LoadQuestList(){
		// The save file's list object itself is taken rather than copied, so later AddQuest calls
		// also add to the save file's list.
		QuestList = SaveFile.current.QuestLog;
	}

	public string WriteStory(){
		questLogText = string.Empty;
		foreach (StorySave save in QuestList) {
			Quest current = gameMasterModel.QuestDatabase.QuestByID (save.QuestID);
			if(save.SaveQuest){
				questLogText += current.questLogText + "\n\n";
			}
			if(save.SaveDecision){
				foreach (var choice in current.outcomes) {
					// Each outcome whose ID equals the stored decision adds its text, so one
					// record can add quest text, decision text, both or neither.
					if(choice.outcomeID == save.DecisionID){
						questLogText += choice.questLogText + "\n\n";
					}
				}
			}
		}
		return questLogText;
	}

	public void CopyJourney(){					
		// Copies the text from the most recent WriteStory call; before any such call, or after
		// Reset, there is no journey text to copy.
		CopyPcEditor (questLogText);			
	}
	private void CopyPcEditor(string text)
	{
		TextEditor tEditor = new TextEditor();   
		tEditor.content = new GUIContent (text);
		tEditor.SelectAll();	
		tEditor.Copy();   
	}	
}
