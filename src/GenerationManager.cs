using UnityEngine;
using System;

public class GenerationManager : GameStatusListener {

	// everthing is seeded by one number -> journey code
	public int GameSeed { get; set;}

	// Different kinds of generating for different kinds of deserts
	public DesertType CurrentDesertType { get; set;}
	public enum DesertType{SANDDESERT, SAVANNA, MOUNTAINS}

	public int CurrentDesertNumber {get;set;}

	// get the current desert encounters 
	#region desert values 
	// Return value= current desert clouds
	public int CurrentClouds(){
		// Unknown desert types fall back to the sand-desert value, as in the other lookups below.
		switch (CurrentDesertType) {
		case DesertType.MOUNTAINS:
			return ValueSettings.MOUNTAIN_CLOUDS;		
		case DesertType.SANDDESERT:
			return ValueSettings.DESERT_CLOUDS;
		case DesertType.SAVANNA:
			return ValueSettings.SAVANNA_CLOUDS;
		default:
			return ValueSettings.DESERT_CLOUDS;
		}
	}

	// Return value = current desert POI's
	public int CurrentPOI(){
		switch (CurrentDesertType) {
		case DesertType.MOUNTAINS:
			return ValueSettings.MOUNTAIN_POI;		
		case DesertType.SANDDESERT:
			return ValueSettings.DESERT_POI;
		case DesertType.SAVANNA:
			return ValueSettings.SAVANNA_POI;
		default:
			return ValueSettings.DESERT_POI;
		}
	}

	public float CurrentREs(){
		switch (CurrentDesertType) {
		case DesertType.MOUNTAINS:
			return ValueSettings.MOUNTAIN_RE;		
		case DesertType.SANDDESERT:
			return ValueSettings.DESERT_RE;
		case DesertType.SAVANNA:
			return ValueSettings.SAVANNA_RE;
		default:
			return ValueSettings.DESERT_RE;
		}
	}

	public float CurrentHI(){
		switch (CurrentDesertType) {
		case DesertType.MOUNTAINS:
			return ValueSettings.MOUNTAIN_HI;		
		case DesertType.SANDDESERT:
			return ValueSettings.DESERT_HI;
		case DesertType.SAVANNA:
			return ValueSettings.SAVANNA_HI;
		default:
			return ValueSettings.DESERT_HI;
		}
	}

	public float CurrentWaterWastage(){
		switch (CurrentDesertType) {
		case DesertType.MOUNTAINS:
			return ValueSettings.MOUNTAIN_WATER_WASTAGE;		
		case DesertType.SANDDESERT:
			return ValueSettings.DESERT_WATER_WASTAGE;
		case DesertType.SAVANNA:
			return ValueSettings.SAVANNA_WATER_WASTAGE;
		default:
			return ValueSettings.DESERT_WATER_WASTAGE;
		}
	}
	#endregion


    // One HashGenerator to rule them all
	public XXHash HashGenerator { get; private set;}
	
	// Sets up all the neccessary things to make pseudo-random generation 
	public GenerationManager(IGameMasterModel gmm){
		this.gameMasterModel = gmm;		
		this.SetupGameStatusListener(gameMasterModel);
	}
	
	

	public override void SetupNewGame ()
	{
		// A seed of zero means "not chosen yet", so a seed set before a new game is kept and the
		// date-time seed is used only otherwise.
		if (GameSeed == 0) {			
			GenerateSeed();			
		}			
		GenerateXXHash(GameSeed);
		// The harvesters and patrols take their places, and the patrols their routes, from these
		// counters' hashes, so a new game starts them anew and the same seed gives them alike.
		GenerateDesertModel.randomHashNr = 0;
		BorderPatrolModel.hashNumber = 0;
	}	
	
	public override void Reset ()
	{
        // Clearing the seed to zero makes the next SetupNewGame draw a fresh one.
        GameSeed = 0;
        CurrentDesertType = DesertType.SANDDESERT;
        CurrentDesertNumber = 0;
	}

	public override void LoadGame ()
	{
		// The hash must be rebuilt from the saved seed so a loaded journey regenerates the same
		// values.
		GameSeed = SaveFile.current.seed;
		GenerateXXHash (GameSeed);		
		CurrentDesertType = SaveFile.current.CurrentDesertType;
		CurrentDesertNumber = SaveFile.current.CurrentDesertNumber;
	}
	

	
	
	private void GenerateSeed(){
		// Adds the date digits and the time digits as two integers, e.g. 250324 + 143005 = 393329,
		// so different moments can give the same seed.
		int datetime = int.Parse(DateTime.Now.ToString("ddMMyy"));
		int datetime2 = int.Parse(DateTime.Now.ToString("HHmmss"));		
		GameSeed = datetime + datetime2;
	}	
	
	private void GenerateXXHash(int seed){
		HashGenerator = new XXHash(seed);
	}	
	
	/// <summary>
	/// Depends on SetupNewGame or LoadGame having created HashGenerator first.
	/// </summary>
	public uint ReturnHash(int hashNumber){
		return HashGenerator.GetHash(hashNumber);
	}

}
