// Stand-in for Steamworks.NET and its SteamManager: no Steam client runs here, so this is a plain
// local one. Steam counts as initialized; stats and achievements live in memory (each store is
// logged); the callbacks that Steam would send are queued and raised from SteamManager's Update.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Steamworks
{
    public enum EResult { k_EResultOK = 1, k_EResultInvalidParam = 8 }

    public struct AppId_t
    {
        public uint m_AppId;
        public AppId_t(uint value) { m_AppId = value; }
    }

    public struct CGameID
    {
        readonly ulong id;
        public CGameID(AppId_t app) { id = app.m_AppId; }
        public static explicit operator ulong(CGameID g) => g.id;
    }

    public struct CSteamID
    {
        readonly ulong id;
        public CSteamID(ulong value) { id = value; }
        public override string ToString() => id.ToString();
    }

    public struct UserStatsReceived_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct UserStatsStored_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct UserAchievementStored_t
    {
        public ulong m_nGameID;
        public string m_rgchAchievementName;
        public uint m_nCurProgress, m_nMaxProgress;
    }

    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        public static Callback<T> Create(DispatchDelegate handler)
        {
            SteamAPI.handlers.Add(handler);
            return new Callback<T>();
        }
    }

    public static class SteamAPI
    {
        static readonly Queue<Action> pending = new Queue<Action>();
        internal static readonly List<Delegate> handlers = new List<Delegate>();
        internal static void Post<T>(T param) =>
            pending.Enqueue(() => { foreach (var h in handlers.OfType<Callback<T>.DispatchDelegate>().ToList()) h(param); });

        /// <summary>A new run of the game: nothing is kept on disk, so it starts with no stats, achievements or callbacks.</summary>
        public static bool Init()
        {
            pending.Clear();
            handlers.Clear();
            SteamUserStats.Clear();
            return true;
        }

        public static void RunCallbacks()
        {
            for (int n = pending.Count; n > 0; n--) pending.Dequeue()();
        }
    }

    public static class SteamUtils
    {
        internal const uint AppId = 1;
        public static AppId_t GetAppID() => new AppId_t(AppId);
    }

    public static class SteamUser
    {
        public static CSteamID GetSteamID() => new CSteamID(1);
    }

    public static class SteamUserStats
    {
        static readonly Dictionary<string, float> stats = new Dictionary<string, float>();
        static readonly Dictionary<string, bool> achievements = new Dictionary<string, bool>();
        static readonly HashSet<string> unstored = new HashSet<string>();

        internal static void Clear()
        {
            stats.Clear();
            achievements.Clear();
            unstored.Clear();
        }

        public static bool RequestCurrentStats()
        {
            SteamAPI.Post(new UserStatsReceived_t { m_nGameID = SteamUtils.AppId, m_eResult = EResult.k_EResultOK });
            return true;
        }

        public static uint GetNumAchievements() => (uint)achievements.Count;
        public static string GetAchievementName(uint index) => achievements.Keys.ElementAt((int)index);
        public static bool GetAchievementAchievedPercent(string name, out float percent)
        {
            percent = achievements.TryGetValue(name, out bool got) && got ? 100 : 0;
            return achievements.ContainsKey(name);
        }
        public static bool GetAchievement(string name, out bool achieved)
        {
            achieved = achievements.TryGetValue(name, out bool got) && got;
            return true;
        }
        public static string GetAchievementDisplayAttribute(string name, string key) => name;
        public static bool SetAchievement(string name)
        {
            achievements[name] = true;
            unstored.Add(name);
            return true;
        }

        public static bool GetStat(string name, out int value)
        {
            value = stats.TryGetValue(name, out float v) ? (int)v : 0;
            return true;
        }
        public static bool GetStat(string name, out float value)
        {
            value = stats.TryGetValue(name, out float v) ? v : 0;
            return true;
        }
        public static bool SetStat(string name, int value) { stats[name] = value; return true; }
        public static bool SetStat(string name, float value) { stats[name] = value; return true; }

        public static bool StoreStats()
        {
            foreach (string name in unstored)
                SteamAPI.Post(new UserAchievementStored_t { m_nGameID = SteamUtils.AppId, m_rgchAchievementName = name });
            unstored.Clear();
            Debug.Log("Steam stores stats: " + string.Join(", ", stats.Where(s => s.Value != 0)
                .Select(s => s.Key + "=" + s.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)))
                + "; achievements: " + string.Join(", ", achievements.Where(a => a.Value).Select(a => a.Key)));
            SteamAPI.Post(new UserStatsStored_t { m_nGameID = SteamUtils.AppId, m_eResult = EResult.k_EResultOK });
            return true;
        }
    }
}

/// <summary>Keeps the Steam connection: here always up, running the queued callbacks each frame.</summary>
public class SteamManager : MonoBehaviour
{
    public static bool Initialized => true;

    void Awake() => Steamworks.SteamAPI.Init();

    void Update() => Steamworks.SteamAPI.RunCallbacks();
}
