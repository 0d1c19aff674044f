/*
 * Stores objects in PlayerPrefs as Base64 text of their BinaryFormatter bytes and reads them back.
 * It also converts between objects and raw byte arrays for cloud data. All methods share one
 * static formatter. Each read installs a new PlayerPrefsBinder for the requested type before
 * deserializing, so the formatter keeps the binder from the last read.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class PlayerPrefsSerializer  {
    public static BinaryFormatter formatter = new BinaryFormatter();
	public static void SetEnvironmentVariables() {}
	/// <summary>
	/// Only updates PlayerPrefs in memory; a separate PlayerPrefs.Save call writes it to disk.
	/// </summary>
	public static void Save(string prefKey, object serializableObject)
    {
        MemoryStream memoryStream = new MemoryStream();
		formatter.Serialize(memoryStream, serializableObject);
		string toSave = Convert.ToBase64String(memoryStream.ToArray());
		PlayerPrefs.SetString(prefKey,toSave);
	}

     public static bool HasKey(string prefKey)
    {
        return PlayerPrefs.HasKey(prefKey);
    }

    public static void Save(string prefKey, byte[] saveState)
    {
        string toSave = Convert.ToBase64String(saveState);
        PlayerPrefs.SetString(prefKey,toSave);
    }
	public static byte[] ToArray(string prefKey)
	{
        string serializedObject = PlayerPrefs.GetString(prefKey);
        return Convert.FromBase64String(serializedObject);
	}

    public static byte[] ToArray<T>(object serializableObject)
    {
        MemoryStream memoryStream = new MemoryStream();

        formatter.Serialize(memoryStream, serializableObject);
        return memoryStream.ToArray();
    }
    /// <summary>
    /// The bytes must hold an object serialized by BinaryFormatter; a deserialization error is
    /// thrown to the caller, which GameSaveManager catches.
    /// </summary>
    public static T ToObject<T>(byte[] saveState)
    {
        MemoryStream memoryStream = new MemoryStream(saveState);
        formatter.Binder = new PlayerPrefsBinder(typeof(T));
        return (T)formatter.Deserialize(memoryStream);
    }
	
	/// <summary>
	/// A missing key or a failed deserialization both return a new T built by its parameterless
	/// constructor, so callers get a default instead of an exception. Base64 decoding happens
	/// before the try, so malformed text throws from this method.
	/// </summary>
	public static T Load<T>(string prefKey)
	{
        if (DebugIt.instance != null)
        {
            DebugIt.instance.Print("Loading!................................................");
        }
        if (!PlayerPrefs.HasKey(prefKey))
		{
            if (DebugIt.instance != null)
            {
                DebugIt.instance.Print("Player Prefs does not have key!");
            }
			return (T)System.Activator.CreateInstance(typeof(T));
		}
		string serializedObject = PlayerPrefs.GetString(prefKey);
		MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(serializedObject));
		T loadedObject;

        try
        {
            if (DebugIt.instance != null)
            {
                DebugIt.instance.Print("Should Work!");
            }
            formatter.Binder = new PlayerPrefsBinder(typeof(T));
            loadedObject = (T)formatter.Deserialize(memoryStream);
		}
        catch(Exception e)
        {
			if (DebugIt.instance != null)
			{
				DebugIt.instance.Print("Error: " + e.ToString());
			}
            return (T)System.Activator.CreateInstance(typeof (T));
        }
        return loadedObject;
	}
}
