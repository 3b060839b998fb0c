/*
 * Holds the fixed balance numbers the rest of the game reads, as constants plus a few read-only
 * arrays and vectors.
 */
using UnityEngine;

// container for static variables that are settings for the game balance and equipment
public class ValueSettings {

    #region PLAYER

	#region WATER
	public const float START_MAX_WATER = 100f;
	public const float MAX_MAX_WATER = 200f;
	public const float WALKING_WATER_USE = 0.75f;
	#endregion

	#region GLIDER

	public const float GLIDER_SPEED = 50;
	public const float MAX_GLIDER_SPEED = 35; //without acceleration
	public const float WATER_GAIN_PER_PARTICLE = 0.02f;
	/// <summary>
	/// GliderManager.PrepareGame starts the net range at the base value and ChangeNetRange caps it
	/// at the maximum, so upgrades can add at most 2 to the range.
	/// </summary>
	public const float BASE_NET_RANGE = 2f;
	public const float MAX_NET_RANGE = 4f;
	public const float DRONE_DMG = 1f;

	public const float GUARD_RANGE = 60f;
	public const float GUARD_SHOT_SPEED = 30f;
	public const float SUCKING_RANGE_HARVESTER = 70f;
	public const float SUCKING_FORCE_HARVESTER = 70f;

	#region items
	/// <summary>
	/// Item IDs that SetBaseGlider adds, one each, to the glider body, wing and net inventories at
	/// a new game; the body inventory takes the ENGINE item, and CheckIfCanFly needs all three
	/// inventories to be non-empty.
	/// </summary>
	public const int BASE_GLIDER_ENGINE = 59;
	public const int BASE_GLIDER_WING = 60;
	public const int BASE_GLIDER_NET = 61;
	#endregion
	#endregion 

	public static readonly int[] SHOP_BASE_ITEMS = new [] { 6, 21, 20, 24 };

	#region HEALTH

	public const float CRASH_DAMAGE_AMELIA = 3f;
	public const float CRASH_DAMAGE_GLIDER = 7f;

	public const float BASE_HEALTH_FRANCISCO= 15f;
	public const float MAX_HEALTH_FRANCISCO= 45f;

	public const float BASE_HEALTH_AMELIA= 10f;
	public const float MAX_HEALTH_AMELIA= 30f;
	
	/// <summary>
	/// Glider health starts at 20, and ChangeMaxHealth can raise its maximum to 60 but no further.
	/// </summary>
	public const float BASE_HEALTH_GLIDER= 20f;
	public const float MAX_HEALTH_GLIDER= 60f;

	/// <summary>
	/// Health taken per 0.1-second tick while sick on the map, before the difficulty factor: 0.1
	/// per second at full strength and 0.04 per second on EASY.
	/// </summary>
	public const float HEALTH_LOSS_SICK = 0.01f;


	#endregion

	#region INVENTORY
	/// <summary>
	/// InventoryManager adds the base rows at PrepareForGame and never shows more rows than the
	/// maximum, with four slots per row.
	/// </summary>
	public const int BASE_ROWS_MAININVENTORY = 2;
	public const int MAX_ROWS_MAININVENTORY = 4;
	#endregion

	public static readonly Vector3 PLAYER_START_POSITION = new Vector3 (-10, 5, 75);
	public static readonly Vector3 PLAYER_START_ROTATION = new Vector3 (0, 90, 0);
	#endregion



	#region Map

	#region Desert Cloud, POI, HI, RE values 
	/// <summary>
	/// GenerationManager picks one value from each group below by the current desert type and falls
	/// back to the DESERT value for any other type.
	/// </summary>
	public const int MOUNTAIN_CLOUDS = 6;
	public const int SAVANNA_CLOUDS = 5;
	public const int DESERT_CLOUDS = 4;
	
	public const int MOUNTAIN_POI= 3;
	public const int SAVANNA_POI= 4;
	public const int DESERT_POI = 6;	

	public const float MOUNTAIN_RE= 0.45f;	
	public const float SAVANNA_RE= 1.5f;
	public const float DESERT_RE= 0.9f;
	
	public const float MOUNTAIN_HI= 0.3f;	
	public const float SAVANNA_HI= 1.5f;
	public const float DESERT_HI= 0.75f;

	public const float MOUNTAIN_WATER_WASTAGE = 0.1f;	
	public const float SAVANNA_WATER_WASTAGE = 0.3f;
	public const float DESERT_WATER_WASTAGE = 0.2f;
	#endregion

	#region Desert Tile Size	
	public const float DESERT_TILE_HEIGHT = 150;
	public const float DESERT_TILE_WIDTH = 150;
	public const float CLOUDZONE_BONUS_WIDTH = 60;
	public const float CLOUDZONE_BONUS_HEIGHT = 20;
	public const float START_END_PLATES_WIDTH = 45;
	#endregion

	public const int BASE_NUMBER_TILES = 1;
	public const int NUMBER_STORYEVENTS = 3;

	#endregion

	#region Buttons

	#region shop values
	public const int SHOP_RANDOM_ITEMS = 4;
	public const int REPAIR_COST = 10;
	public const int REPAIR_GAIN = 3;
	public const float ANTIBIOTICA_COST = 30;
	public const float SURGERY_COST = 20;
	public const float TRANSFUSION_COST = 60;
	public const float SALVE_COST = 10;
	public const float SALVE_HEAL = 1;

	#endregion


	public const float UI_FADE_TIME = .5f;

	#region health
	public const float GLIDER_THRESHOLD = 40;
	public const float AMELIA_THRESHOLD = 10;
	public const float FRANCISCO_THRESHOLD = 25;
	#endregion
	#endregion

	#region Bonus

	public const float DISEASE_MALUS = -5;
	public const float FRACTURE_MALUS = -5;
	public const float EQUIP_BONUS = 5;
	public const float TOMAS_BONUS = 5;

	#endregion



	public const float CAMERA_MOVE_DISTANCE = 20;
	
	public const float CAMERA_DRAG_SPEED = 10;

	public const float CAMERA_ON_EDGE_SPEED = 50;	    

	public const float MAP_PLAYER_SPEED = 300;	


	public const float FRACTURE_SPEED = .4f;
	public const float FAST_WALKING_MULTIPLIER = 1.5f;
	public const float CLOUD_SPEED = .03f;

	public const float FADER_MAX_DISTANCE = 3000;
	public const float FADER_MIN_DISTANCE = 150;
	public const float SCOUT_FADING_TIME = 3;
}
