using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Writes SaveFile.current to persistentDataPath/saveGame.gd and reads it back. A corrupt file
/// makes Load throw a SerializationException.
/// </summary>
public static class SaveLoad
{
    static SaveLoad()
    {
        AppContext.SetSwitch("System.Runtime.Serialization.EnableUnsafeBinaryFormatterSerialization", true);
    }

    private static string SavePath
    {
        get { return Application.persistentDataPath + "/saveGame.gd"; }
    }

    public static void Save()
    {
        BinaryFormatter bf = new BinaryFormatter();
        using (FileStream file = File.Create(SavePath))
        {
            bf.Serialize(file, SaveFile.current);
        }
    }

    /// <summary>
    /// Without a file there is nothing to read, and a new SaveFile becomes the current one.
    /// </summary>
    public static void Load()
    {
        if (!File.Exists(SavePath))
        {
            SaveFile.current = new SaveFile();
            return;
        }
        BinaryFormatter bf = new BinaryFormatter();
        using (FileStream file = File.Open(SavePath, FileMode.Open))
        {
            SaveFile.current = (SaveFile)bf.Deserialize(file);
        }
    }

    public static void Delete()
    {
        File.Delete(SavePath);
    }
}
