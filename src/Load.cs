/*
 * Loads the localized game data, quests and UI strings, from a JSON file for one language and
 * keeps the list of languages the player can pick. The language key comes from PlayerPrefs or else
 * from the system language, with en as the default. LoadFromFile prefers a downloaded copy in
 * persistentDataPath over the bundled one in streamingAssets. CheckServerLanguages fetches the
 * server's language list and keeps viable languages that are not yet on disk. LoadLanguages then
 * downloads each of them in turn and rebuilds the local list. CheckVersion writes a downloaded
 * file and, when asked, reloads it and raises OnJsonFromServer.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Newtonsoft.Json;
using JsonFile;
using UnityEngine.Networking;

public class JsonGetterContainer
{
    public uint version;
    public string bundle;
    public Quest[] quests;
    public Dictionary<string, string> strings;
}

public class JsonLanguageContainer
{
    public JsonLanguage[] languages;
}

public class JsonLanguage
{
    public string key;
    public string name;
    /// <summary>
    /// IsServerLanguageViable accepts a language only when this is at least 0.95 and quests is at
    /// least 100.
    /// </summary>
    public float strings;
    public int quests;
    public string url;
    public uint version;
}

public class LanguageContainer
{
    public SystemLanguage systemLanguage;
    public string key;
    public string name;

    public LanguageContainer(SystemLanguage systemLanguage, string key, string name)
    {
        this.systemLanguage = systemLanguage;
        this.key = key;
        this.name = name;
    }
}


public static class JsonGetter {

    /// <summary>
    /// Two entries share SystemLanguage.Chinese, and GetLocalization takes the first match, so a
    /// Chinese system gets zh-hans. LoadLanguages replaces this array when it adds server languages
    /// under SystemLanguage.Unknown.
    /// </summary>
    public static LanguageContainer[] languages = new[]
    {
        new LanguageContainer(SystemLanguage.German, "de", "Deutsch"),
        new LanguageContainer(SystemLanguage.French, "fr", "Français"),
        new LanguageContainer(SystemLanguage.English, "en", "English"),
        new LanguageContainer(SystemLanguage.Spanish, "es", "Español"),
        new LanguageContainer(SystemLanguage.Portuguese, "pt-br", "Português Brasileiro"), 
        new LanguageContainer(SystemLanguage.Chinese, "zh-hans", "简体中文"),
        new LanguageContainer(SystemLanguage.Chinese, "zh-hant", "繁體中文"),
    };

    /// <summary>
    /// CheckVersion appends the language key, .json and a version query to this prefix.
    /// </summary>
    public static string jsonUrl = "http://content.example/gamedata/initial.";
    public static string languageUrl = "http://content.example/gamedata/initial-languages.json";
    public static JsonGetterContainer JsonContainer { get; private set; }
    public static List<LanguageContainer> CurrentLanguageContainer { get; private set; }

    /// <summary>
    /// Loads the current language's data first, then lists every language that has a file present.
    /// </summary>
    public static void StartUp()
    {
        Load();
        SetLocalLanguages();
    }

    public static void Load () {
        JsonContainer = LoadFromFile();
    }

    /// <summary>
    /// Returns null when the chosen key has no entry in languages; each comparison calls
    /// GetLocalization again.
    /// </summary>
    public static LanguageContainer GetCurrentLC()
    {
        foreach (var l in languages)
        {
            if (l.key == GetLocalization())
            {
                return l;
            }
        }

        return null;
    }
    public static string GetLocalization()
    {
        // A stored key wins even when no file exists for it; an empty stored string falls through
        // to detection.
        if (!string.IsNullOrEmpty(CheckLanguageSettings()))
        {
            return CheckLanguageSettings();
        }
        string localKey = "en";
        foreach (var l in languages)
        {
            if (Application.systemLanguage == l.systemLanguage)
            {
                localKey = l.key;
                break;
            }
        }
        // The detected key is saved, so later calls return the stored value and no longer follow
        // the system language.
        PlayerPrefs.SetString("Language", localKey);

        return localKey;
    }
    public static void SetLocalization(string newLanguage)
    {
        PlayerPrefs.SetString("Language", newLanguage);
        // Reloads at once, so JsonContainer and the localized strings switch to the new language.
        Load();
    }
    public static string CheckLanguageSettings()
    {
        if (PlayerPrefs.HasKey("Language"))
        {
            return PlayerPrefs.GetString("Language");
        }
        return null;
    }

    public static void SetLocalLanguages()
    {
        CurrentLanguageContainer = new List<LanguageContainer>();
        foreach (var l in languages)
        {
            // A language counts as local if either a downloaded file or a bundled file exists for
            // it.
            if (File.Exists(Path.Combine(Application.persistentDataPath, "localize_" + l.key + ".json")) ||
                File.Exists(Path.Combine(Application.streamingAssetsPath, "JSON/localize_" + l.key + ".json")))
            {
                // Contains compares references, since LanguageContainer defines no equality of its
                // own.
                if (!CurrentLanguageContainer.Contains(l))
                {
                    CurrentLanguageContainer.Add(l);
                }
            }
        }
    }
    /// <summary>
    /// Android variant: files bundled in the package are fetched through WWW instead of being
    /// checked with File.Exists, and a failed fetch only logs and skips that language.
    /// </summary>
    static IEnumerator AndroidLocalLanguages()
    {
        foreach (var l in languages)
        {
            if (File.Exists(Path.Combine(Application.persistentDataPath, "localize_" + l.key + ".json")))
            {
                if (!CurrentLanguageContainer.Contains(l))
                {
                    CurrentLanguageContainer.Add(l);
                }
            }
            else
            {
                // This is how you access Android builtin resources
                string filePath = "jar:file://" + Application.dataPath + "!/assets/JSON/localize_" + l.key + ".json";

                WWW www = new WWW(filePath);

                yield return www;

                if (!string.IsNullOrEmpty(www.error))
                {
                    Debug.LogError("No language file with key: " + l.key);
                }
                else if (!CurrentLanguageContainer.Contains(l))
                {
                    CurrentLanguageContainer.Add(l);
                }
            }
        }

        yield return null;
    }

    #region SERVER JSON
    public static IEnumerator CheckServerLanguages()
    {
        Debug.LogWarning("Executing CheckServerLanguages");
        string myUrl = languageUrl;
        WWW www = new WWW(myUrl);
        yield return www;
        Debug.LogWarning("Got response from server: CheckServerLanguages");
        // An error status comes with the server's error page as text, which is no language list.
        if (string.IsNullOrEmpty(www.error) && !string.IsNullOrEmpty(www.text))
        {
            JsonLanguageContainer data = JsonConvert.DeserializeObject<JsonLanguageContainer>(www.text);
            List<JsonLanguage> jlc = new List<JsonLanguage>();
            jlc.AddRange(data.languages);

            // Walking backwards lets RemoveAt drop entries without skipping the one after.
            for (var i = jlc.Count - 1; i >= 0; i--)
            {
                var alreadyExists = false;
                foreach (var l in CurrentLanguageContainer)
                {
                    if (l.key == jlc[i].key)
                    {
                        alreadyExists = true;
                        break;
                    }
                }
                
                // Example: a language with 0.97 strings and 120 quests that is not yet local
                // stays; one at 0.90, or one already on disk, is removed.
                if (!IsServerLanguageViable(jlc[i]) || alreadyExists)
                {
                    jlc.RemoveAt(i);
                }
            }
            // LoadLanguages reads this static field to know which languages to download.
            serverLanguages = jlc.ToArray();

            StartLoadLanguages();
        }
    }

    public static bool IsServerLanguageViable(JsonLanguage jl)
    {
        if (jl.strings >= .95f && jl.quests >= 100)
        {
            return true;
        }
        return false;
    }

    public static void CheckForNewJson(uint timestamp)
    {
        Debug.LogWarning("Executing CheckForNewJson");
        // Only starts the coroutine; the call returns before the download finishes.
        CoroutineRunner.current.ExecRoutine(CheckVersion(timestamp, GetLocalization(), true));
    }

    public static IEnumerator CheckVersion(uint timestamp, string lang, bool loadAfter)
    {
        Debug.LogWarning("Executing CheckVersion");
        var path = Path.Combine(Application.persistentDataPath, "localize_" + lang + ".json");
        // Keys can come from the server list, so the built path must sit directly in
        // persistentDataPath; a key that leads the path elsewhere ends the routine.
        if (!IsDirectlyInFolder(path, Application.persistentDataPath))
        {
            Debug.LogError("Invalid language key: " + lang);
            yield break;
        }

        // The timestamp goes in as a query value; LoadLanguages passes 0.
        string myUrl = jsonUrl + lang + ".json?v="+timestamp;
        WWW www = new WWW(myUrl);
        yield return www;

        // An error status comes with the server's error page as text, which must not replace the file.
        if (string.IsNullOrEmpty(www.error) && !string.IsNullOrEmpty(www.text))
        {
            String receiveText = www.text;

            if (!string.IsNullOrEmpty(receiveText))
            {
                // The download overwrites any earlier local file for this language; an empty or
                // failed response leaves the existing file alone.
                File.WriteAllText(path, receiveText);
                Debug.Log("Saved JSON to persistentDataPath");
                if (loadAfter)
                {
                    // Reloads by GetLocalization rather than by lang, which matches lang when the
                    // call comes from CheckForNewJson.
                    JsonContainer = LoadFromFile();
                    PlayerPrefs.SetString("JsonTimestamp", JsonContainer.version.ToString());

                    Debug.Log("Set Timestamp in player prefs: " + JsonContainer.version);

                    if (OnJsonFromServer != null)
                    {
                        OnJsonFromServer();
                    }
                }
            }
        }
    }

    private static bool IsDirectlyInFolder(string path, string folder)
    {
        // Both paths are made absolute and stripped of trailing separators, then compared
        // ordinally, so case differences count.
        var fullFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        var fullDirectory = Path.GetDirectoryName(Path.GetFullPath(path));
        return fullDirectory != null && string.Equals(fullDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), fullFolder, StringComparison.Ordinal);
    }

    private static JsonGetterContainer LoadFromFile()
    {
        var fileName = "localize_" + GetLocalization() + ".json";
        var currentPath = Path.Combine(Application.persistentDataPath, fileName);
        // Falls back to the bundled copy when no download exists; if that is missing too,
        // ReadAllText throws.
        if (!File.Exists(currentPath))
        {
            currentPath = Path.Combine(Application.streamingAssetsPath, "JSON/" + fileName);
        }
        string people = string.Empty;
        people = File.ReadAllText(currentPath);
        var jsonStr = JsonConvert.DeserializeObject<JsonGetterContainer>(people);
        // Loading also hands the strings to LocalizationManager and records the file's version in
        // PlayerPrefs.
        LocalizationManager.SetStrings(jsonStr.strings);
        PlayerPrefs.SetString("JsonTimestamp", jsonStr.version.ToString());
        return jsonStr;
    }

    private static JsonLanguage[] serverLanguages;
    static void StartLoadLanguages()
    {
        CoroutineRunner.current.ExecRoutine(LoadLanguages());
    }
    static IEnumerator LoadLanguages()
    {
        foreach (var jl in serverLanguages)
        {
            // Downloads run one after another, each waiting for the last, and the language list is
            // rebuilt only once all of them finish. The wait is on the started coroutine: yielding
            // the running routine itself would step it a second time, past its download.
            yield return CoroutineRunner.current.StartCoroutine(CheckVersion(0, jl.key, false));
            Debug.LogWarning("-----> Downloaded '" + jl.key + "' from the server");
            // A language the game has no entry for is offered under the server's name.
            if (!languages.Any(l => l.key == jl.key))
            {
                // Append returns a new sequence, so the static array is replaced, not grown in
                // place.
                languages = languages.Append(new LanguageContainer(SystemLanguage.Unknown, jl.key, jl.name)).ToArray();
            }
        }
        // Runs once after all downloads, so the new files join the selectable list together.
        SetLocalLanguages();
    }

    /// <summary>
    /// Raised only after CheckVersion with loadAfter has reloaded the data.
    /// </summary>
    public static event Action OnJsonFromServer;
    #endregion
}
