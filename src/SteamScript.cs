/*
 * Tracks gameplay progress and turns it into Steam achievements and stats through Steamworks.
 * Start registers three Steam callbacks once SteamManager is initialized. Update first requests
 * the current stats, then does nothing more until OnUserStatsReceived marks them valid and loads
 * the saved counters and achievement states. Gameplay hooks such as onDied or addVisit change a
 * counter or flag and set possibleAchievement, so the next valid frame walks the achievement table
 * once and unlocks any entry whose condition now holds. Counters backed by Steam stats, and every
 * unlock, set m_bStoreStats so that Update writes all stats and calls StoreStats.
 */
using UnityEngine;
using Steamworks;
using System;

public class SteamScript : MonoBehaviour {
	/// <summary>
	/// Each member's ToString() is passed to Steam as the achievement API name, so renaming a
	/// member changes which Steam achievement it refers to.
	/// </summary>
	private enum Achievement : int {
		FINISH_ON_EASY,
		FINISH_ON_MEDIUM,
		FINISH_ON_HARD,
		DIED_20_TIMES,
		FINISH_TUTORIAL,
		REACH_CITY_1,
		REACH_CITY_2,
		REACH_CITY_3,
		REACH_CITY_4,
		USE_HEALERS_HELP,
		SELL_STH,
		BUY_STH,
		COMPLETE_MK2,
		COMPLETE_MK3,
		WATER_CAPACITY_15,
		WATER_CAPACITY_20,
		REACH_CITY_LESS_THAN_1L,
		COLLECT_1L_DURING_RUN,
		COLLECT_2L_DURING_RUN,
		COLLECT_3L_DURING_RUN,
		HELP_FRACTURE_SELF,
		HEAL_YOURSELF,
		USE_ITEM_IN_QUEST_HANDGUN,
		USE_ITEM_IN_QUEST_FLASHLIGHT,
		USE_ITEM_IN_QUEST_TOOLBOX,
		USE_ITEM_IN_QUEST_AXE,
		VISIT_100_CAVES,
		VISIT_100_CACTI,
		VISIT_100_CAMPS,
		VISIT_100_HOUSES,
		VISIT_100_SHACKS,
		VISIT_100_PLANES,
		VISIT_100_TRUCKS,
		GET_DEPORTED_4_TIMES,
		DO_BUSINESS_ON_DESERT_10_TIMES,
		SPAWN_15_DRONES,
		DANCE_SAND_RAIN,
		PRESS_DONT_PRESS_BUTTON,
		FANCY_DRINK,
		BACK_TO_FARM,
		SHARE_10_TIMES,
		FREDERIC_ACHIEVEMENT,
		KEEP_LIZARD_AS_PET,
		WON_WITH_FIREWORKS,
		TREASURE_COLLECTION,
	}

	/// <summary>
	/// Counters mirrored to Steam stats: OnUserStatsReceived loads them and Update writes them
	/// back, so thresholds such as 20 deaths or 100 visits count across sessions.
	/// </summary>
	private int m_nTimesDied = 0;
	/// <summary>
	/// Largest single amount passed to onWaterCollected, kept as a high-water mark rather than a
	/// sum.
	/// </summary>
	private float m_fMaxWaterCollected = 0;
	private int	m_nCavesVisited = 0;
	private int	m_nCampsVisited = 0;
	private int	m_nCactiVisited = 0;
	private int	m_nHousesVisited = 0;
	private int	m_nShacksVisited = 0;
	private int	m_nPlanesVisited = 0;
	private int	m_nTrucksVisited = 0;
	private int	m_nSharedWithOthers = 0;
	private int	m_nBusinessOnTheDesert = 0;
	/// <summary>
	/// Unlike the other counters, this one is recomputed from the PlayerPrefs bitmask in
	/// checkTreasureCollectionSize and never read back from Steam.
	/// </summary>
	private int	m_nAHRelictsCollected = 0;
	/// <summary>
	/// Used as 0/1 flags; onDance only ever sets them to 1, and DANCE_SAND_RAIN needs both to equal
	/// 1.
	/// </summary>
	private int m_nDanceInTheRain = 0;
	private int m_nDanceInTheSand = 0;

	/// <summary>
	/// One-shot flags live only in memory and start false each session; an achievement already
	/// unlocked is skipped anyway because m_bAchieved is loaded from Steam.
	/// </summary>
	private bool wonOnEasy = false;
	private bool wonOnMedium = false;
	private bool wonOnHard = false;
	private bool finishedTutorial = false;
	private bool reachedFirstCity = false;
	private bool reachedSecondCity = false;
	private bool reachedThirdCity = false;
	private bool reachedFourthCity = false;
	private bool usedHealersHelp = false;
	private bool soldSomething = false;
	private bool boughtSomething = false;
	private bool completedMK2 = false;
	private bool completedMK3 = false;
	/// <summary>
	/// Last capacity reported by onWaterCapacityChanged; it is overwritten, not maximised, so a
	/// lower value replaces a higher one.
	/// </summary>
	private float waterCapacity = 0f;
	private bool reachedCityAlmostNoWater = false;
	private bool healedSelf = false;
	private bool helpedTheFractureSelf = false;
	private bool usedHandgunQuest = false;
	private bool usedFlashlightQuest = false;
	private bool usedToolboxQuest = false;
	private bool usedAxeQuest = false;
	private bool deportedFourTimes = false;
	private bool spawnedFifteenGuards = false;
	private bool pressedButton = false;
	private bool fancyDrink = false;
	private bool backToFarm = false;
	private bool fredericAchievement = false;
	private bool lizardAsPet = false;
	private bool franciscoSurvived = false;

	/// <summary>
	/// Compared against the game ID in every callback so that results for other games are ignored.
	/// </summary>
	private CGameID			m_GameID;
	/// <summary>
	/// Becomes true only after RequestCurrentStats returns true; until then Update asks again each
	/// frame.
	/// </summary>
	private bool			m_bRequestedStats;
	/// <summary>
	/// Set by OnUserStatsReceived on success; Update neither checks achievements nor stores stats
	/// while it is false.
	/// </summary>
	private bool			m_bStatsValid;
	/// <summary>
	/// Dirty flag for stats; Update clears it only when StoreStats returns true, otherwise the
	/// write is retried next frame.
	/// </summary>
	private bool			m_bStoreStats;
	/// <summary>
	/// Set by Start and by every gameplay hook, and cleared after one pass over the table, so
	/// conditions are only re-evaluated after some hook reports a change.
	/// </summary>
	private bool			possibleAchievement;

	/// <summary>
	/// Callback objects are kept as fields so the registered handlers stay referenced for the
	/// component's lifetime.
	/// </summary>
	protected Callback<UserStatsReceived_t> m_UserStatsReceived;
	protected Callback<UserStatsStored_t> m_UserStatsStored;
	protected Callback<UserAchievementStored_t> m_UserAchievementStored;

	/// <summary>
	/// Each enum member appears once; the name and description start empty and are filled from
	/// Steam display attributes in OnUserStatsReceived. An achievement missing from this table is
	/// never checked.
	/// </summary>
	private Achievement_t[] m_Achievements = new Achievement_t[] {
		new Achievement_t(Achievement.FINISH_ON_EASY, "", ""),
		new Achievement_t(Achievement.FINISH_ON_MEDIUM, "", ""),
		new Achievement_t(Achievement.FINISH_ON_HARD, "", ""),
		new Achievement_t(Achievement.DIED_20_TIMES, "", ""),
		new Achievement_t(Achievement.FINISH_TUTORIAL, "", ""),
		new Achievement_t(Achievement.REACH_CITY_1, "", ""),
		new Achievement_t(Achievement.REACH_CITY_2, "", ""),
		new Achievement_t(Achievement.REACH_CITY_3, "", ""),
		new Achievement_t(Achievement.REACH_CITY_4, "", ""),
		new Achievement_t(Achievement.USE_HEALERS_HELP, "", ""),
		new Achievement_t(Achievement.SELL_STH, "", ""),
		new Achievement_t(Achievement.BUY_STH, "", ""),
		new Achievement_t(Achievement.COMPLETE_MK2, "", ""),
		new Achievement_t(Achievement.COMPLETE_MK3, "", ""),
		new Achievement_t(Achievement.WATER_CAPACITY_15, "", ""),
		new Achievement_t(Achievement.WATER_CAPACITY_20, "", ""),
		new Achievement_t(Achievement.REACH_CITY_LESS_THAN_1L, "", ""),
		new Achievement_t(Achievement.COLLECT_1L_DURING_RUN, "", ""),
		new Achievement_t(Achievement.COLLECT_2L_DURING_RUN, "", ""),
		new Achievement_t(Achievement.COLLECT_3L_DURING_RUN, "", ""),
		new Achievement_t(Achievement.HELP_FRACTURE_SELF, "", ""),
		new Achievement_t(Achievement.HEAL_YOURSELF, "", ""),
		new Achievement_t(Achievement.USE_ITEM_IN_QUEST_HANDGUN, "", ""),
		new Achievement_t(Achievement.USE_ITEM_IN_QUEST_FLASHLIGHT, "", ""),
		new Achievement_t(Achievement.USE_ITEM_IN_QUEST_TOOLBOX, "", ""),
		new Achievement_t(Achievement.USE_ITEM_IN_QUEST_AXE, "", ""),
		new Achievement_t(Achievement.VISIT_100_CAVES, "", ""),
		new Achievement_t(Achievement.VISIT_100_CACTI, "", ""),
		new Achievement_t(Achievement.VISIT_100_CAMPS, "", ""),
		new Achievement_t(Achievement.VISIT_100_HOUSES, "", ""),
		new Achievement_t(Achievement.VISIT_100_SHACKS, "", ""),
		new Achievement_t(Achievement.VISIT_100_PLANES, "", ""),
		new Achievement_t(Achievement.VISIT_100_TRUCKS, "", ""),
		new Achievement_t(Achievement.GET_DEPORTED_4_TIMES, "", ""),
		new Achievement_t(Achievement.DO_BUSINESS_ON_DESERT_10_TIMES, "", ""),
		new Achievement_t(Achievement.SPAWN_15_DRONES, "", ""),
		new Achievement_t(Achievement.DANCE_SAND_RAIN, "", ""),
		new Achievement_t(Achievement.PRESS_DONT_PRESS_BUTTON, "", ""),
		new Achievement_t(Achievement.FANCY_DRINK, "", ""),
		new Achievement_t(Achievement.BACK_TO_FARM, "", ""),
		new Achievement_t(Achievement.SHARE_10_TIMES, "", ""),
		new Achievement_t(Achievement.FREDERIC_ACHIEVEMENT, "", ""),
		new Achievement_t(Achievement.KEEP_LIZARD_AS_PET, "", ""),
		new Achievement_t(Achievement.WON_WITH_FIREWORKS, "", ""),
		new Achievement_t(Achievement.TREASURE_COLLECTION, "", ""),
	};

	// Use this for initialization
	void Start() {
		// Without Steam the callbacks are never registered and Update also returns early, so
		// gameplay hooks still change fields but nothing reaches Steam.
		if (!SteamManager.Initialized)
			return;

		Debug.Log("Started communication with Steam YOYOYOYOYOYO");

		// The app ID is wrapped as a CGameID so that it can be cast to ulong and compared with
		// m_nGameID in callbacks.
		m_GameID = new CGameID(SteamUtils.GetAppID());

		m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
		m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
		m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);

		m_bRequestedStats = false;
		m_bStatsValid = false;

		// Forces a full pass over the table on the first frame after stats become valid, even if
		// no hook has fired yet.
		possibleAchievement = true;
	}

	// Update is called once per frame
	void Update() {
		if (!SteamManager.Initialized)
			return;

		// If RequestCurrentStats returns false, m_bRequestedStats stays false and the request is
		// repeated on the next frame.
		if (!m_bRequestedStats) {
			// Is Steam Loaded? if no, can't get stats, done
			if (!SteamManager.Initialized) {
				m_bRequestedStats = true;
				return;
			}
			else {
				// If yes, request our stats
				bool bSuccess = SteamUserStats.RequestCurrentStats();

				// This function should only return false if we weren't logged in, and we already checked that.
				// But handle it being false again anyway, just ask again later.
				m_bRequestedStats = bSuccess;
			}
		}

		// Hooks called before this point leave possibleAchievement and m_bStoreStats set, so their
		// effects are handled once stats arrive.
		if (!m_bStatsValid)
			return;
		
		// One pass checks every entry against the current fields; a condition that is still false
		// is rechecked only after the next hook call.
		if (possibleAchievement) {
			foreach (Achievement_t achievement in m_Achievements) {
				// Already unlocked entries, including those Steam reported as achieved, are
				// skipped, so SetAchievement is not called twice for the same entry.
				if (achievement.m_bAchieved)
					continue;

				switch (achievement.m_eAchievementID) {
					case Achievement.FINISH_ON_EASY:
						if (wonOnEasy)
							UnlockAchievement(achievement);
						break;
					case Achievement.FINISH_ON_MEDIUM:
						if (wonOnMedium)
							UnlockAchievement(achievement);
						break;
					case Achievement.FINISH_ON_HARD:
						if (wonOnHard)
							UnlockAchievement(achievement);
						break;
					case Achievement.DIED_20_TIMES:
						// m_nTimesDied is loaded from the TIMES_DIED stat, so the 20 deaths may be
						// spread over several sessions.
						if (m_nTimesDied >= 20)
							UnlockAchievement(achievement);
						break;
					case Achievement.FINISH_TUTORIAL:
						if (finishedTutorial)
							UnlockAchievement(achievement);
						break;
					case Achievement.REACH_CITY_1:
						if (reachedFirstCity)
							UnlockAchievement(achievement);
						break;
					case Achievement.REACH_CITY_2:
						if (reachedSecondCity)
							UnlockAchievement(achievement);
						break;
					case Achievement.REACH_CITY_3:
						if (reachedThirdCity)
							UnlockAchievement(achievement);
						break;
					case Achievement.REACH_CITY_4:
						if (reachedFourthCity)
							UnlockAchievement(achievement);
						break;
					case Achievement.USE_HEALERS_HELP:
						if (usedHealersHelp)
							UnlockAchievement(achievement);
						break;
					case Achievement.SELL_STH:
						if (soldSomething)
							UnlockAchievement(achievement);
						break;
					case Achievement.BUY_STH:
						if (boughtSomething)
							UnlockAchievement(achievement);
						break;
					case Achievement.COMPLETE_MK2:
						if (completedMK2)
							UnlockAchievement(achievement);
						break;
					case Achievement.COMPLETE_MK3:
						if (completedMK3)
							UnlockAchievement(achievement);
						break;
					case Achievement.WATER_CAPACITY_15:
						// A capacity of 20 satisfies both this case and WATER_CAPACITY_20, so both
						// unlock in the same pass.
						if (waterCapacity >= 15f)
							UnlockAchievement(achievement);
						break;
					case Achievement.WATER_CAPACITY_20:
						if (waterCapacity >= 20f)
							UnlockAchievement(achievement);
						break;
					case Achievement.REACH_CITY_LESS_THAN_1L:
						if (reachedCityAlmostNoWater)
							UnlockAchievement(achievement);
						break;
					case Achievement.VISIT_100_CAVES:
						// Visit counters come from addVisit plus the saved stats; the pass after
						// the 100th visit of a kind unlocks it.
						if (m_nCavesVisited >= 100)
							UnlockAchievement(achievement);
						break;
					case Achievement.VISIT_100_CACTI:
						if (m_nCactiVisited >= 100)
							UnlockAchievement(achievement);
						break;
					case Achievement.VISIT_100_CAMPS:
						if (m_nCampsVisited >= 100)
							UnlockAchievement(achievement);
						break;
					case Achievement.VISIT_100_HOUSES:
						if (m_nHousesVisited >= 100)
							UnlockAchievement(achievement);
						break;
					case Achievement.VISIT_100_SHACKS:
						if (m_nShacksVisited >= 100)
							UnlockAchievement(achievement);
						break;
					case Achievement.VISIT_100_PLANES:
						if (m_nPlanesVisited >= 100)
							UnlockAchievement(achievement);
						break;
					case Achievement.VISIT_100_TRUCKS:
						if (m_nTrucksVisited >= 100)
							UnlockAchievement(achievement);
						break;
					case Achievement.COLLECT_1L_DURING_RUN:
						// Example: a single collection of 2.5 sets the maximum to 2.5 and unlocks
						// the 1L and 2L entries in one pass, but not 3L.
						if (m_fMaxWaterCollected >= 1f)
							UnlockAchievement(achievement);
						break;
					case Achievement.COLLECT_2L_DURING_RUN:
						if (m_fMaxWaterCollected >= 2f)
							UnlockAchievement(achievement);
						break;
					case Achievement.COLLECT_3L_DURING_RUN:
						// The int cast truncates, so 2.99 becomes 2 and fails; only values of 3.0
						// or more pass.
						if ((int) m_fMaxWaterCollected >= 3)
							UnlockAchievement(achievement);
						break;
					case Achievement.HELP_FRACTURE_SELF:
						if (helpedTheFractureSelf)
							UnlockAchievement(achievement);
						break;
					case Achievement.HEAL_YOURSELF:
						if (healedSelf)
							UnlockAchievement(achievement);
						break;
					case Achievement.USE_ITEM_IN_QUEST_HANDGUN:
						if (usedHandgunQuest)
							UnlockAchievement(achievement);
						break;
					case Achievement.USE_ITEM_IN_QUEST_FLASHLIGHT:
						if (usedFlashlightQuest)
							UnlockAchievement(achievement);
						break;
					case Achievement.USE_ITEM_IN_QUEST_TOOLBOX:
						if (usedToolboxQuest)	
							UnlockAchievement(achievement);
						break;
					case Achievement.USE_ITEM_IN_QUEST_AXE:
						if (usedAxeQuest)
							UnlockAchievement(achievement);
						break;
					case Achievement.GET_DEPORTED_4_TIMES:
						// The flag is set only when onDeportation is called with a count of at
						// least 4.
						if (deportedFourTimes)
							UnlockAchievement(achievement);
						break;
					case Achievement.DO_BUSINESS_ON_DESERT_10_TIMES:
						if (m_nBusinessOnTheDesert >= 10)
							UnlockAchievement(achievement);
						break;
					case Achievement.SPAWN_15_DRONES:
						if (spawnedFifteenGuards)
							UnlockAchievement(achievement);
						break;
					case Achievement.DANCE_SAND_RAIN:
						// Both dance stats are persisted, so the sand and rain dances may happen
						// in different sessions.
						if (m_nDanceInTheSand==1 && m_nDanceInTheRain == 1)
							UnlockAchievement(achievement);
						break;
					case Achievement.PRESS_DONT_PRESS_BUTTON:
						if (pressedButton)
							UnlockAchievement(achievement);
						break;
					case Achievement.FANCY_DRINK:
						if (fancyDrink)
							UnlockAchievement(achievement);
						break;
					case Achievement.BACK_TO_FARM:
						if (backToFarm)
							UnlockAchievement(achievement);
						break;
					case Achievement.SHARE_10_TIMES:
						if (m_nSharedWithOthers >= 10)
							UnlockAchievement(achievement);
						break;
					case Achievement.FREDERIC_ACHIEVEMENT:
						if (fredericAchievement)
							UnlockAchievement(achievement);
						break;
					case Achievement.KEEP_LIZARD_AS_PET:
						if (lizardAsPet)
							UnlockAchievement(achievement);
						break;
					case Achievement.WON_WITH_FIREWORKS:
						if (franciscoSurvived)
							UnlockAchievement(achievement);
						break;
					case Achievement.TREASURE_COLLECTION:
						// The count comes from checkTreasureCollectionSize, which inspects 20
						// bits, so 20 means every tracked bit is set.
						if (m_nAHRelictsCollected >= 20)
							UnlockAchievement(achievement);
						break;
				}
			}
			// Cleared only after the whole table has been checked, so the next change must come
			// from another hook.
			possibleAchievement = false;
		}
		
		// Store stats in the Steam database if necessary
		if (m_bStoreStats) {
			// Every stat is written whenever anything is dirty; SetStat only changes Steam's local
			// copy, and StoreStats then uploads the stats along with any pending SetAchievement
			// calls.
			SteamUserStats.SetStat("TIMES_DIED", m_nTimesDied);
			SteamUserStats.SetStat("MAX_WATER_COLLECTED", m_fMaxWaterCollected);
			SteamUserStats.SetStat("CAMPS_VISITED", m_nCampsVisited);
			SteamUserStats.SetStat("CACTI_VISITED", m_nCactiVisited);
			SteamUserStats.SetStat("CAVES_VISITED", m_nCavesVisited);
			SteamUserStats.SetStat("HOUSES_VISITED", m_nHousesVisited);
			SteamUserStats.SetStat("SHACKS_VISITED", m_nShacksVisited);
			SteamUserStats.SetStat("PLANES_VISITED", m_nPlanesVisited);
			SteamUserStats.SetStat("TRUCKS_VISITED", m_nTrucksVisited);
			SteamUserStats.SetStat("SHARED_WITH_OTHERS", m_nSharedWithOthers);
			SteamUserStats.SetStat("BUSINESS_ON_THE_DESERT", m_nBusinessOnTheDesert);
			SteamUserStats.SetStat("AH_RELICTS_COLLECTED", m_nAHRelictsCollected);
			SteamUserStats.SetStat("DANCE_IN_THE_SAND", m_nDanceInTheSand);
			SteamUserStats.SetStat("DANCE_IN_THE_RAIN", m_nDanceInTheRain);
			bool bSuccess = SteamUserStats.StoreStats();
			m_bStoreStats = !bSuccess;
		}
	}

	/// <summary>
	/// Runs when Steam answers RequestCurrentStats, and is also invoked directly by
	/// OnUserStatsStored to reload values after a validation failure.
	/// </summary>
	private void OnUserStatsReceived(UserStatsReceived_t pCallback) {
		if (!SteamManager.Initialized)
			return;

		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong) m_GameID == pCallback.m_nGameID) {
			if (EResult.k_EResultOK == pCallback.m_eResult) {
				for (uint achievementNo = 0; achievementNo < SteamUserStats.GetNumAchievements(); achievementNo++)
					SteamUserStats.GetAchievementAchievedPercent(SteamUserStats.GetAchievementName(achievementNo), out float percentage);


				// Set before loading so that the next Update can start checking achievements and
				// storing stats.
				m_bStatsValid = true;

				foreach (Achievement_t achievement in m_Achievements) {
					// m_bAchieved is overwritten with Steam's stored state, which is what makes
					// already earned achievements skip the per-frame checks.
					bool ret = SteamUserStats.GetAchievement(achievement.m_eAchievementID.ToString(), out achievement.m_bAchieved);
					if (ret) {
						achievement.m_strName = SteamUserStats.GetAchievementDisplayAttribute(achievement.m_eAchievementID.ToString(), "name");
						achievement.m_strDescription = SteamUserStats.GetAchievementDisplayAttribute(achievement.m_eAchievementID.ToString(), "desc");
					}
					else {
						// Logged when Steam does not know the API name produced by ToString(), so
						// the enum member and the Steam configuration disagree.
						Debug.LogWarning("SteamUserStats.GetAchievement failed for Achievement " + achievement.m_eAchievementID + "\nIs it registered in the Steam Partner site?");
					}
				}

				// These reads overwrite the fields, so increments made by hooks before this
				// callback are replaced by the values Steam holds.
				SteamUserStats.GetStat("TIMES_DIED", out m_nTimesDied);
				SteamUserStats.GetStat("MAX_WATER_COLLECTED", out m_fMaxWaterCollected);
				SteamUserStats.GetStat("CAMPS_VISITED", out m_nCampsVisited);
				SteamUserStats.GetStat("CACTI_VISITED", out m_nCactiVisited);
				SteamUserStats.GetStat("CAVES_VISITED", out m_nCavesVisited);
				SteamUserStats.GetStat("HOUSES_VISITED", out m_nHousesVisited);
				SteamUserStats.GetStat("SHACKS_VISITED", out m_nShacksVisited);
				SteamUserStats.GetStat("PLANES_VISITED", out m_nPlanesVisited);
				SteamUserStats.GetStat("TRUCKS_VISITED", out m_nTrucksVisited);
				SteamUserStats.GetStat("SHARED_WITH_OTHERS", out m_nSharedWithOthers);
				SteamUserStats.GetStat("BUSINESS_ON_THE_DESERT", out m_nBusinessOnTheDesert);
				// The relic count is rebuilt from PlayerPrefs and pushed into Steam's local copy,
				// rather than read from Steam like the other stats.
				m_nAHRelictsCollected = checkTreasureCollectionSize();
				SteamUserStats.SetStat("AH_RELICTS_COLLECTED", m_nAHRelictsCollected);
				SteamUserStats.GetStat("DANCE_IN_THE_SAND", out m_nDanceInTheSand);
				SteamUserStats.GetStat("DANCE_IN_THE_RAIN", out m_nDanceInTheRain);
				
			} else {
				// On failure m_bStatsValid stays false, so Update keeps skipping achievements and
				// stats for the rest of the session.
				Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
			}
		}
	}

	/// <summary>
	/// A class rather than a struct, so the foreach loops in Update and OnUserStatsReceived change
	/// the stored entries in place, and m_bAchieved can be passed as an out argument.
	/// </summary>
	private class Achievement_t {
		public Achievement m_eAchievementID;
		public string	m_strName;
		public string	m_strDescription;
		public bool	m_bAchieved;

		/// <summary>
		/// Creates an instance of an achievement
		/// </summary>
		/// <param name="achievementID">the (must be unique) ID of the achievement as set in the Steam Partner site</param>
		/// <param name="name">the "api name" of the achievement as set in the Steam Partner site</param>
		/// <param name="desc">the description of the achievement</param>
		public Achievement_t(Achievement achievementID, string name, string desc) {
			m_eAchievementID = achievementID;
			m_strName = name;
			m_strDescription = desc;
			m_bAchieved = false;
		}
	}

	/// <summary>
	/// Marks the entry locally so later passes skip it, records the unlock in Steam's local copy,
	/// and sets m_bStoreStats so the store block later in the same Update uploads it.
	/// </summary>
	private void UnlockAchievement(Achievement_t achievement) {
		achievement.m_bAchieved = true;
		SteamUserStats.SetAchievement(achievement.m_eAchievementID.ToString());
		m_bStoreStats = true;
	}

	/// <summary>
	/// Only logs on success; InvalidParam means Steam rejected some values, so the handler reloads
	/// state from Steam.
	/// </summary>
	private void OnUserStatsStored(UserStatsStored_t pCallback) {
		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong) m_GameID == pCallback.m_nGameID) {
			if (EResult.k_EResultOK == pCallback.m_eResult) {
				Debug.Log("StoreStats - success");
			} else if (EResult.k_EResultInvalidParam == pCallback.m_eResult) {
				Debug.Log("StoreStats - some failed to validate");
				
				// Fake up a callback here so that we re-load the values.
				UserStatsReceived_t callback = new UserStatsReceived_t();
				callback.m_eResult = EResult.k_EResultOK;
				callback.m_nGameID = (ulong) m_GameID;
				OnUserStatsReceived(callback);
			} else {
				Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
			}
		}
	}

	/// <summary>
	/// A zero m_nMaxProgress marks a full unlock; any other value is a progress notification
	/// carrying the current and maximum progress.
	/// </summary>
	private void OnAchievementStored(UserAchievementStored_t pCallback) {
		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong) m_GameID == pCallback.m_nGameID) {
			if (0 == pCallback.m_nMaxProgress) {
				Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
			} else {
				Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
			}
		}
	}

	/// <summary>
	/// Encounter types not listed in the switch change no counter but still mark stats dirty and
	/// trigger an achievement pass.
	/// </summary>
	public void addVisit(DesertEventTrigger.EncounterType etype) {
		switch (etype) {
			case DesertEventTrigger.EncounterType.CAVE:
				m_nCavesVisited++;
				break;
			case DesertEventTrigger.EncounterType.CACTUS:
				m_nCactiVisited++;
				break;
			case DesertEventTrigger.EncounterType.CAMP:
				m_nCampsVisited++;
				break;
			case DesertEventTrigger.EncounterType.HOUSE:
				m_nHousesVisited++;
				break;
			case DesertEventTrigger.EncounterType.SHACK:
				m_nShacksVisited++;
				break;
			case DesertEventTrigger.EncounterType.PLANE:
				m_nPlanesVisited++;
				break;
			case DesertEventTrigger.EncounterType.TRUCK:
				m_nTrucksVisited++;
				break;
		}

		m_bStoreStats = true;
		possibleAchievement = true;
	}

	/// <summary>
	/// Difficulties other than EASY, MEDIUM and HARD set no flag, though the pass is still
	/// triggered.
	/// </summary>
	public void onGameWon(GameMasterModel.DifficultyLevel difficulty) {
		Debug.Log(difficulty.ToString());

		switch (difficulty) {
			case GameMasterModel.DifficultyLevel.EASY:
				wonOnEasy = true;
				break;
			case GameMasterModel.DifficultyLevel.MEDIUM:
				wonOnMedium = true;
				break;
			case GameMasterModel.DifficultyLevel.HARD:
				wonOnHard = true;
				break;
		}
	
		possibleAchievement = true;
	}

	public void onTutorialFinished() {
		finishedTutorial = true;

		possibleAchievement = true;
	}

	public void onDied() {
		m_nTimesDied++;
		m_bStoreStats = true;

		possibleAchievement = true;
	}

	/// <summary>
	/// Only city numbers 1 to 4 set a flag; any other number only triggers a pass.
	/// </summary>
	public void onCityReached(int cityNo) {
		switch (cityNo) {
			case 1:
				reachedFirstCity = true;
				break;
			case 2:
				reachedSecondCity = true;
				break;
			case 3:
				reachedThirdCity = true;
				break;
			case 4:
				reachedFourthCity = true;
				break;
		}
		possibleAchievement = true;
	}

	public void onHealersHelp() {
		usedHealersHelp = true;

		possibleAchievement = true;
	}

	public void onSellSth() {
		soldSomething = true;

		possibleAchievement = true;
	}

	public void onBuySth() {
		boughtSomething = true;

		possibleAchievement = true;
	}

	/// <summary>
	/// Only MK2 and MK3 are tracked; other glider types set nothing.
	/// </summary>
	public void onGliderCompleted(Inventory.GliderType gt) {
		switch (gt) {
			case Inventory.GliderType.MK2:
				completedMK2 = true;
				break;
			case Inventory.GliderType.MK3:
				completedMK3 = true;
				break;
		}
		
		possibleAchievement = true;
	}

	/// <summary>
	/// These flags are not Steam stats, so they do not set m_bStoreStats; the store happens only if
	/// the pass unlocks something.
	/// </summary>
	public void onWaterCapacityChanged(float newCapacity) {
		waterCapacity = newCapacity;

		possibleAchievement = true;
	}

	public void onCityReachedWithAlmostNoWater() {
		reachedCityAlmostNoWater = true;

		possibleAchievement = true;
	}

	/// <summary>
	/// Keeps the largest single value, e.g. calls with 1.2 and then 0.8 leave the maximum at 1.2.
	/// </summary>
	public void onWaterCollected(float waterCollected) {
		m_fMaxWaterCollected = Mathf.Max(m_fMaxWaterCollected, waterCollected);

		possibleAchievement = true;
	}

	public void onSelfHealing() {
		healedSelf = true;

		possibleAchievement = true;
	}

	public void onSelfHelpingFracture() {
		helpedTheFractureSelf = true;

		possibleAchievement = true;
	}

	/// <summary>
	/// Below 4 the call does nothing at all, not even triggering a pass.
	/// </summary>
	public void onDeportation(int deportationsNumber) {
		if (deportationsNumber >= 4) {
			deportedFourTimes = true;

			possibleAchievement = true;
		}
	}

	public void onDesertBusiness() {
		m_nBusinessOnTheDesert++;

		m_bStoreStats = true;
		possibleAchievement = true;
	}

	/// <summary>
	/// Below 15 guards the call does nothing, so the caller must report the running total.
	/// </summary>
	public void onGuardSpawned(int guardsNumber) {
		if (guardsNumber >= 15) {
			spawnedFifteenGuards = true;

			possibleAchievement = true;
		}
	}

	/// <summary>
	/// Setting 1 instead of incrementing makes repeated dances of the same kind harmless for the
	/// equality check in Update.
	/// </summary>
	public void onDance(Quest.DanceType dt) {
		switch (dt) {
			case Quest.DanceType.IN_SAND:
				m_nDanceInTheSand = 1;
				break;
			case Quest.DanceType.IN_RAIN:
				m_nDanceInTheRain = 1;
				break;
		}

		m_bStoreStats = true;
		possibleAchievement = true;
	}

	public void onDontPressButtonPressed() {
		pressedButton = true;

		possibleAchievement = true;
	}

	public void onFancyDrinkMixed() {
		fancyDrink = true;

		possibleAchievement = true;
	}

	public void onBackToFarm() {
		backToFarm = true;

		possibleAchievement = true;
	}

	/// <summary>
	/// Each call counts one sharing; the tenth, including stored counts from earlier sessions,
	/// unlocks SHARE_10_TIMES.
	/// </summary>
	public void onSharingWithOthers() {
		m_nSharedWithOthers++;

		m_bStoreStats = true;
		possibleAchievement = true;
	}

	public void onGoingFrederic() {
		fredericAchievement = true;

		possibleAchievement = true;
	}

	public void onKeepingLizardAsPet() {
		lizardAsPet = true;

		possibleAchievement = true;
	}

	public void onWonOnHardFranciscoSurvived() {
		franciscoSurvived = true;

		possibleAchievement = true;
	}

	/// <summary>
	/// The count is recomputed from PlayerPrefs instead of incremented, so finding an item whose
	/// bit is already set does not raise it.
	/// </summary>
	public void onTreasureFound() {
		m_nAHRelictsCollected = checkTreasureCollectionSize();

		m_bStoreStats = true;
		possibleAchievement = true;
	}

	public void onUsingItemInQuest(Quest.AchievementQuestItems item) {
		switch (item) {
			case Quest.AchievementQuestItems.HANDGUN:
				usedHandgunQuest = true;
				break;
			case Quest.AchievementQuestItems.FLASHLIGHT:
				usedFlashlightQuest = true;
				break;
			case Quest.AchievementQuestItems.TOOLBOX:
				usedToolboxQuest = true;
				break;
			case Quest.AchievementQuestItems.AXE:
				usedAxeQuest = true;
				break;
		}

		possibleAchievement = true;
	}

	/// <summary>
	/// Counts the set bits among the low 20 bits of the PlayerPrefs "Collection" integer, which
	/// reads as 0 when the key is absent. Example: 11 (binary 1011) gives 3; bits above bit 19 are
	/// ignored.
	/// </summary>
	private int checkTreasureCollectionSize() {
		int collection = PlayerPrefs.GetInt("Collection");
		int collectionSize = 0;

		for (int i = 0; i < 20; i++) {
			// Math.Pow(2, i) cast to int is the single bit 1 << i for these i, so each loop step
			// tests one bit.
			if ((collection & (int) Math.Pow(2, i)) != 0) {
				collectionSize++;
			}
		}

		Debug.Log("Collection size: " + collectionSize);
		return collectionSize;
	}
}
