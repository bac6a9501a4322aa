using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Loads, holds and saves the active Player, and keeps the settings (eSettings) in a small file of
/// their own beside the save.
/// Format of both files: a field count, then per field its name, a TS_SerializedType tag and the
/// value. Arrays and Lists are a tag, a count and tagged items; the Object tag alone is a null.
/// </summary>
public static class SaveManager
{
    public static Player ActivePlayer;

    static int[] settings;

    static string SavePath { get { return Path.Combine(Application.persistentDataPath, "player.sav"); } }
    static string SettingsPath { get { return Path.Combine(Application.persistentDataPath, "settings.sav"); } }

    /// <summary>
    /// Loads the save, or starts a new player when there is none (or it can't be read).
    /// </summary>
    public static void Init()
    {
        ActivePlayer = null;

        if (File.Exists(SavePath))
        {
            try
            {
                ActivePlayer = FromBytes(File.ReadAllBytes(SavePath));
            }
            catch (Exception e)
            {
                Debug.LogError("[Save] Couldn't read " + SavePath + ": " + e.Message);
            }
        }

        if (ActivePlayer == null)
            ActivePlayer = new Player();
    }

    public static void SaveDataToDisk()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllBytes(SavePath, SaveToBytes());
    }

    public static void SaveDataToDiskAndCloud()
    {
        SaveDataToDisk();
        UnityServices.SaveToCloud(SaveToBytes());
    }

    public static IEnumerator SaveAndQuit()
    {
        SaveDataToDisk();
        yield return null;
        Application.Quit();
    }

    /// <summary>
    /// Asks the platform for its cloud copy; the answer comes to LoadPlayerFromCloud.
    /// The callers pass false.
    /// </summary>
    public static void SyncPlayerFromCloud(bool force)
    {
        UnityServices.LoadFromCloud();
    }

    /// <summary>
    /// The cloud copy, as Base64 of SaveToBytes. Null or empty: there is none and the local save stands.
    /// </summary>
    public static void LoadPlayerFromCloud(string data)
    {
        if (string.IsNullOrEmpty(data))
        {
            Debug.Log("[Save] No cloud copy; the local save stands.");
            return;
        }

        ActivePlayer = FromBytes(Convert.FromBase64String(data));
        ActivePlayer.PlayerLoaded();
        SaveDataToDisk();
    }

    /// <summary>
    /// Starts a new player and deletes the save; the settings stay.
    /// </summary>
    public static void ClearActivePlayerData()
    {
        File.Delete(SavePath);
        ActivePlayer = new Player();
    }

    public static void ErasePrefsAndSaveFile()
    {
        File.Delete(SettingsPath);
        settings = null;
        ClearActivePlayerData();
    }

    #region Stats and settings
    public static float GetStat(eStats stat)
    {
        return ActivePlayer.stats[(int)stat];
    }

    /// <summary>
    /// Sets the stat, or adds to it when add is true.
    /// </summary>
    public static void SetStat(eStats stat, float value, bool add = false)
    {
        if (add)
            ActivePlayer.stats[(int)stat] += value;
        else
            ActivePlayer.stats[(int)stat] = value;
    }

    public static int GetSetting(eSettings setting)
    {
        return Settings()[(int)setting];
    }

    /// <summary>
    /// Stores the value, writing the settings file when it changes.
    /// </summary>
    public static void SetSetting(eSettings setting, int value)
    {
        int[] values = Settings();
        if (values[(int)setting] == value)
            return;

        values[(int)setting] = value;
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        WriteValue(writer, values);
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllBytes(SettingsPath, stream.ToArray());
    }

    /// <summary>
    /// A 0/1 toggle: anything above 1 is stored as 1, below 0 as 0.
    /// </summary>
    public static void SetSetting01(eSettings setting, int value)
    {
        SetSetting(setting, Mathf.Clamp(value, 0, 1));
    }

    static int[] Settings()
    {
        if (settings != null)
            return settings;

        settings = new int[(int)eSettings.COUNT];
        if (File.Exists(SettingsPath))
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(File.ReadAllBytes(SettingsPath)));
            int[] saved = (int[])ToType(ReadValue(reader), typeof(int[]));
            Array.Copy(saved, settings, Math.Min(saved.Length, settings.Length));
        }
        return settings;
    }
    #endregion

    #region Serialization
    public static byte[] SaveToBytes()
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        FieldInfo[] fields = typeof(Player).GetFields(BindingFlags.Public | BindingFlags.Instance);

        writer.Write(fields.Length);
        foreach (FieldInfo field in fields)
        {
            writer.Write(field.Name);
            WriteValue(writer, field.GetValue(ActivePlayer));
        }
        return stream.ToArray();
    }

    // Fields missing from the bytes keep a new player's values; unknown names are skipped.
    static Player FromBytes(byte[] bytes)
    {
        BinaryReader reader = new BinaryReader(new MemoryStream(bytes));
        Player player = new Player();

        int count = reader.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            string name = reader.ReadString();
            object value = ReadValue(reader);
            FieldInfo field = typeof(Player).GetField(name, BindingFlags.Public | BindingFlags.Instance);
            if (field != null)
                field.SetValue(player, ToType(value, field.FieldType));
        }
        return player;
    }

    static void WriteValue(BinaryWriter writer, object value)
    {
        if (value == null)
        {
            writer.Write((byte)TS_SerializedType.Object);
        }
        else if (value is int)
        {
            writer.Write((byte)TS_SerializedType.Int);
            writer.Write((int)value);
        }
        else if (value is float)
        {
            writer.Write((byte)TS_SerializedType.Float);
            writer.Write((float)value);
        }
        else if (value is bool)
        {
            writer.Write((byte)TS_SerializedType.Bool);
            writer.Write((bool)value);
        }
        else if (value is string)
        {
            writer.Write((byte)TS_SerializedType.String);
            writer.Write((string)value);
        }
        else if (value is IList)
        {
            IList items = (IList)value;
            writer.Write((byte)(value is Array ? TS_SerializedType.Array : TS_SerializedType.List));
            writer.Write(items.Count);
            foreach (object item in items)
                WriteValue(writer, item);
        }
        else
        {
            throw new NotSupportedException("[Save] Can't write a " + value.GetType());
        }
    }

    // Arrays and Lists come back as List<object>; ToType makes them the field's type.
    static object ReadValue(BinaryReader reader)
    {
        TS_SerializedType tag = (TS_SerializedType)reader.ReadByte();
        switch (tag)
        {
            case TS_SerializedType.Int: return reader.ReadInt32();
            case TS_SerializedType.Float: return reader.ReadSingle();
            case TS_SerializedType.Bool: return reader.ReadBoolean();
            case TS_SerializedType.String: return reader.ReadString();
            case TS_SerializedType.Object: return null;
            case TS_SerializedType.Array:
            case TS_SerializedType.List:
                int count = reader.ReadInt32();
                List<object> items = new List<object>(count);
                for (int i = 0; i < count; i++)
                    items.Add(ReadValue(reader));
                return items;
        }
        throw new InvalidDataException("[Save] Unknown tag " + (byte)tag);
    }

    static object ToType(object value, Type type)
    {
        List<object> items = value as List<object>;
        if (items == null)
            return value == null ? null : Convert.ChangeType(value, type);

        if (type.IsArray)
        {
            Type itemType = type.GetElementType();
            Array array = Array.CreateInstance(itemType, items.Count);
            for (int i = 0; i < items.Count; i++)
                array.SetValue(ToType(items[i], itemType), i);
            return array;
        }

        IList list = (IList)Activator.CreateInstance(type);
        Type listType = type.GetGenericArguments()[0];
        foreach (object item in items)
            list.Add(ToType(item, listType));
        return list;
    }
    #endregion
}
