/*
 * Holds the player's persistent state in PlayerPrefs. It has six typed key/value dictionaries
 * shared by all save slots, plus per-slot objects (player, place, boxes, lues data) whose keys
 * shift with StorageMapTable.CurrSaveIndex. Typed properties such as gametime and the ad counters
 * read through private Get helpers that fall back to a default. They write through Set helpers
 * that update a dictionary and immediately re-store that whole dictionary. Slot objects are only
 * written when Save or their own Save method runs; the completed-run list is stored separately by
 * SaveSaveDataList.
 */
using System.Collections.Generic;
using UnityEngine;
using Utility;

/// <summary>
///  玩家去全局性数据
/// </summary>
public class PlayerBasicData
{
    /// <summary>
    /// 字符串
    /// </summary>
    Dictionary<string, string> _stringData;
    /// <summary>
    /// 整型
    /// </summary>
    Dictionary<string, int> _intData;
    /// <summary>
    /// 浮点型
    /// </summary>
    Dictionary<string, float> _floatData;
    /// <summary>
    /// 布尔值
    /// </summary>
    Dictionary<string, bool> _boolData;
    /// <summary>
    /// 长整数
    /// </summary>
    Dictionary<string, long> _longData;
    /// <summary>
    /// 无符号长整型
    /// </summary>
    Dictionary<string, ulong> _ulongData;
    /// <summary>
    /// 箱子列表
    /// </summary>
    public List<BoxEntity> boxList;
    /// <summary>
    /// 玩家实体
    /// </summary>
    public PlayerEntity playerEntity;
    /// <summary>
    /// 地图地点
    /// </summary>
    public PlaceEntity placeEntity;
    /// <summary>
    /// 关隘数据
    /// </summary>
    public LuesData luesData;
    /// <summary>
    /// 游戏进度数据
    /// </summary>
    public List<SavePlayerData> saveDataList;

    /// <summary>
    /// Resolves to the instance owned by GameDateManager rather than a separate singleton, so both
    /// access paths see the same data.
    /// </summary>
    public static PlayerBasicData instance
    {
        get
        {
            return GameDateManager.Instance.basicData;
        }
    }
    /// <summary>
    /// 游戏时间天数
    /// </summary>
    public ulong gametime
    {
        get
        {
            // The key comes from StorageMapTable.GameTime, so the value lives in the shared ulong
            // dictionary under a per-slot key. For example, it is "100" for slot 0 and "1100" for
            // slot 1.
            return Getulong(StorageMapTable.GameTime, 0);
        }
        set
        {
            Setulong(StorageMapTable.GameTime, value);
        }
    }
    public ulong adShowTotal
    {
        get
        {
            return Getulong(StorageMapTable.ADShowTotal, 0ul);
        }
        set
        {
            // Writing persists the ulong dictionary first, then asks BoxMapManager to refresh, so
            // the refresh already sees the new total. An increment like adShowTotal++ runs this
            // setter once.
            Setulong(StorageMapTable.ADShowTotal, value);
            BoxMapManager.Instance.RefreshADAwardLetter();
        }
    }
    public bool ADAward1
    {
        get
        {
            return GetBool(StorageMapTable.ADAward1, false);
        }
        set
        {
            SetBool(StorageMapTable.ADAward1, value);
        }
    }
    public bool ADAward2
    {
        get
        {
            return GetBool(StorageMapTable.ADAward2, false);
        }
        set
        {
            SetBool(StorageMapTable.ADAward2, value);
        }
    }

    /// <summary>
    /// 增加当前计次数
    /// </summary>
    public void AddResRecorder(string key)
    {
        // Only changes the in-memory dictionary; the count is persisted the next time SaveInt or
        // Save runs.
        if (_intData.ContainsKey(key))
        {
            _intData[key]++;
        }
        else
        {
            _intData.Add(key, 1);
        }
    }
    /// <summary>
    /// 是否包含这个操作
    /// </summary>
    public bool ContainsResRecorder(string key)
    {
        // True once AddResRecorder has run for the key, or when the key was loaded from storage or
        // set through SetInt.
        return _intData.ContainsKey(key);
    }

    /// <summary>
    /// The six dictionaries load from fixed keys shared by all slots. The slot objects load from
    /// keys for the current CurrSaveIndex, and the loaded values replace the defaults created just
    /// above.
    /// </summary>
    public PlayerBasicData()
    {
        playerEntity = new PlayerEntity();
        placeEntity = new PlaceEntity();
        placeEntity.InitPlaceEntity(1);
        boxList = new List<BoxEntity>();
        luesData = new LuesData();
        saveDataList = new List<SavePlayerData>();
        _stringData = PlayerPrefsHelper.GetSafetyDictionaryKey<string, string>(StorageMapTable.StringValues);
        _intData = PlayerPrefsHelper.GetSafetyDictionaryKey<string, int>(StorageMapTable.IntValues);
        _floatData = PlayerPrefsHelper.GetSafetyDictionaryKey<string, float>(StorageMapTable.FloatValues);
        _boolData = PlayerPrefsHelper.GetSafetyDictionaryKey<string, bool>(StorageMapTable.BoolValues);
        _longData = PlayerPrefsHelper.GetSafetyDictionaryKey<string, long>(StorageMapTable.LongValues);
        _ulongData = PlayerPrefsHelper.GetSafetyDictionaryKey<string, ulong>(StorageMapTable.UlongValues);

        playerEntity = PlayerPrefsHelper.GetSafetyDataKey<PlayerEntity>(StorageMapTable.PlayerEntity);
        placeEntity = PlayerPrefsHelper.GetSafetyDataKey<PlaceEntity>(StorageMapTable.PlaceEntity);
        boxList = PlayerPrefsHelper.GetSafetyListKey<BoxEntity>(StorageMapTable.BoxList);
        luesData = PlayerPrefsHelper.GetSafetyDataKey<LuesData>(StorageMapTable.LuesData);
        saveDataList = PlayerPrefsHelper.GetSafetyListKey<SavePlayerData>(StorageMapTable.SaveDataList);
    }
    /// <summary>
    /// 改变存档的索引
    /// </summary>
    public void ChangeSaveIndex(int index)
    {
        // Setting the static index moves every per-slot key, and the four slot objects are
        // reloaded from the new keys. gametime needs no reload because its getter builds its key
        // from the index on each read. The shared dictionaries and saveDataList are left as they
        // are.
        StorageMapTable.CurrSaveIndex = index;
        playerEntity = PlayerPrefsHelper.GetSafetyDataKey<PlayerEntity>(StorageMapTable.PlayerEntity);
        placeEntity = PlayerPrefsHelper.GetSafetyDataKey<PlaceEntity>(StorageMapTable.PlaceEntity);
        boxList = PlayerPrefsHelper.GetSafetyListKey<BoxEntity>(StorageMapTable.BoxList);
        luesData = PlayerPrefsHelper.GetSafetyDataKey<LuesData>(StorageMapTable.LuesData);
    }
    /// <summary>
    /// 一轮加载的时候重置数据
    /// </summary>
    public void CleanWorld()
    {
        // Assigning gametime stores the ulong dictionary at once. The fresh slot objects stay in
        // memory only until Save or their own Save method writes them.
        gametime = 0;
        playerEntity = new PlayerEntity();
        placeEntity = new PlaceEntity();
        placeEntity.InitPlaceEntity(1);
        boxList = new List<BoxEntity>();
        luesData = new LuesData();
    }
    /// <summary>
    /// 保存
    /// </summary>
    public void Save()
    {
        // Dictionaries are stored first and the slot objects last. Each slot-object save ends with
        // PlayerPrefs.Save, so the final SaveLuesData flushes everything written before it.
        // saveDataList is not part of this call.
        SaveInt();
        SaveFloat();
        SaveString();
        SaveBool();
        Savelong();
        SaveUlong();
        SavePlayerEntity();
        SavePlaceEntity();
        SaveBoxList();
        SaveLuesData();
    }
    public void SaveSaveDataList()
    {
        // The completed-run list uses the fixed key "600", so it is shared by all save slots.
        PlayerPrefsHelper.SetList(StorageMapTable.SaveDataList, saveDataList);
        PlayerPrefs.Save();
    }
    public void SaveInt()
    {
        // Each of these dictionary savers re-serializes the whole dictionary under its fixed key
        // and does not call PlayerPrefs.Save itself.
        PlayerPrefsHelper.SetDictionary<string, int>(StorageMapTable.IntValues, _intData);
    }
    public void SaveFloat()
    {
        PlayerPrefsHelper.SetDictionary<string, float>(StorageMapTable.FloatValues, _floatData);
    }
    public void SaveString()
    {
        PlayerPrefsHelper.SetDictionary<string, string>(StorageMapTable.StringValues, _stringData);
    }
    public void SaveBool()
    {
        PlayerPrefsHelper.SetDictionary<string, bool>(StorageMapTable.BoolValues, _boolData);
    }
    public void Savelong()
    {
        PlayerPrefsHelper.SetDictionary<string, long>(StorageMapTable.LongValues, _longData);
    }
    public void SaveUlong()
    {
        PlayerPrefsHelper.SetDictionary<string, ulong>(StorageMapTable.UlongValues, _ulongData);
    }
    public void SavePlayerEntity()
    {
        PlayerPrefsHelper.SetData<PlayerEntity>(StorageMapTable.PlayerEntity, playerEntity);
        PlayerPrefs.Save();
    }
    public void SavePlaceEntity()
    {
        PlayerPrefsHelper.SetData<PlaceEntity>(StorageMapTable.PlaceEntity, placeEntity);
        PlayerPrefs.Save();
    }
    public void SaveBoxList()
    {
        PlayerPrefsHelper.SetList<BoxEntity>(StorageMapTable.BoxList, boxList);
        PlayerPrefs.Save();
    }
    public void SaveLuesData()
    {
        PlayerPrefsHelper.SetData(StorageMapTable.LuesData, luesData);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 获取int
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    int GetInt(string key, int defaultValue)
    {
        if (!_intData.ContainsKey(key))
        {
            return defaultValue;
        }
        else
        {
            return _intData[key];
        }
    }
    /// <summary>
    /// 设置int
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    void SetInt(string key, int value)
    {
        // Each Set helper inserts or overwrites the key and then stores the entire dictionary of
        // its type. Every property write therefore costs one full serialization of that
        // dictionary.
        if (!_intData.ContainsKey(key))
        {
            _intData.Add(key, value);
        }
        else
        {
            _intData[key] = value;
        }
        SaveInt();
    }
    /// <summary>
    /// 获取long
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    long Getlong(string key, long defaultValue)
    {
        if (!_longData.ContainsKey(key))
        {
            return defaultValue;
        }
        else
        {
            return _longData[key];
        }
    }
    /// <summary>
    /// 设置long
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    void Setlong(string key, long value)
    {
        if (!_longData.ContainsKey(key))
        {
            _longData.Add(key, value);
        }
        else
        {
            _longData[key] = value;
        }
        Savelong();
    }

    ulong Getulong(string key, ulong defaultValue)
    {
        // A missing key returns defaultValue without adding it, so reads never change the stored
        // data.
        if (!_ulongData.ContainsKey(key))
        {
            return defaultValue;
        }
        else
        {
            return _ulongData[key];
        }
    }
    void Setulong(string key, ulong value)
    {
        if (!_ulongData.ContainsKey(key))
        {
            _ulongData.Add(key, value);
        }
        else
        {
            _ulongData[key] = value;
        }
        SaveUlong();
    }
    /// <summary>
    /// 获取浮点值
    /// </summary>
    public float GetFloat(string key, float defaultValue)
    {
        if (!_floatData.ContainsKey(key))
        {
            return defaultValue;
        }
        else
        {
            return _floatData[key];
        }
    }
    /// <summary>
    /// 设置浮点值
    /// </summary>
    void SetFloat(string key, float value)
    {
        if (!_floatData.ContainsKey(key))
        {
            _floatData.Add(key, value);
        }
        else
        {
            _floatData[key] = value;
        }
        SaveFloat();
    }
    bool GetBool(string key, bool defaultValue)
    {
        if (!_boolData.ContainsKey(key))
        {
            return defaultValue;
        }
        else
        {
            return _boolData[key];
        }
    }
    void SetBool(string key, bool value)
    {
        if (!_boolData.ContainsKey(key))
        {
            _boolData.Add(key, value);
        }
        else
        {
            _boolData[key] = value;
        }
        SaveBool();
    }
    #region 保存相关

    public ulong GetGameTime(int index)
    {
        // Uses the same formula as StorageMapTable.GameTime, so it can read any slot's day count
        // without changing CurrSaveIndex. Index 2 reads key "2100".
        return Getulong((100 + index * 1000).ToString(),0);
    }
    public void ResetGameTime(int index)
    {
        // Stores 0 under that slot's key and persists the ulong dictionary right away.
        Setulong((100 + index * 1000).ToString(), 0);
    }
    /// <summary>
    /// This reads another slot's player entity straight from prefs. expPercent is exp as a
    /// truncated percentage of maxExp: exp 45 with maxExp 120 gives 37. If no entity is found, it
    /// returns level 0 with expPercent 0.
    /// </summary>
    public int GetPlayerLevel(int index,out int expPercent)
    {
        expPercent = 0;
        // The key matches StorageMapTable.PlayerEntity for that index (index 1 gives "1200"), and
        // the currently loaded playerEntity field is not touched.
        var playerEntity = PlayerPrefsHelper.GetSafetyDataKey<PlayerEntity>((200 + index * 1000).ToString());
        if (playerEntity == null) return 0;
        expPercent = (int)((double)playerEntity.exp / (double)playerEntity.maxExp * 100) ;
        return playerEntity.level;
    }
    #endregion
}
