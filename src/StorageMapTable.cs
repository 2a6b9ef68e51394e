/*
 * PlayerPrefs and dictionary keys. Fixed keys are shared by all slots, while the per-slot keys are
 * computed as base + CurrSaveIndex × 1000. With CurrSaveIndex 2, for example, PlayerEntity is
 * "2200" and LuesData "2500", so changing the index moves every per-slot key at once.
 */
using UnityEngine;

public class StorageMapTable
{
    public static string ADShowTotal = "101";
    public static string ADAward1 = "102";
    public static string ADAward2 = "103";
    public static string SaveDataList = "600";

    public static string StringValues = "001";
    public static string IntValues = "002";
    public static string FloatValues = "003";
    public static string BoolValues = "004";
    public static string LongValues = "005";
    public static string UlongValues = "006";
    public static int CurrSaveIndex = 0;
    public static string GameTime { get => (100 + CurrSaveIndex * 1000).ToString(); }
    public static string PlayerEntity { get => (200 + CurrSaveIndex * 1000).ToString(); }
    public static string PlaceEntity { get => (300 + CurrSaveIndex * 1000).ToString(); }
    public static string BoxList { get => (400 + CurrSaveIndex * 1000).ToString(); }
    public static string LuesData { get => (500 + CurrSaveIndex * 1000).ToString(); }
}
