/*
 * Loads three static config tables (levels, missions and jobs) from JSON TextAssets under
 * Resources; each asset is an array of objects. The tables go into public lists that other code
 * indexes by position. loading_jsonData must run before any of those lists are read. Each reader
 * fills a new list and swaps it in at the end, so a reload replaces the data rather than appending
 * to it.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using SimpleJson;

public class Sy_WorkJsonData : MonoBehaviour
{
    private static string WorkLevel_Url = "WorkSys/json/walletLevel";
    private static string WorkMisson_Url = "WorkSys/json/walletMisson";
    private static string WorkContent_Url = "WorkSys/json/walletWork";
    public static List<walletMisson> WorkMissonDataList = new List<walletMisson>();
    public static List<walletWork> WorkContentDataList = new List<walletWork>();
    public static List<walletLevel> WorkLevelDataList = new List<walletLevel>();
    public static void loading_jsonData()
    {
        readLevelData();
        readMissonData();
        readContentData();
    }

    private static void readLevelData()
    {
       // DataManagerDeserializeArray logs and returns null when the asset is missing, and the
       // foreach below then throws on it.
       var levelJsonArray = DataManagerDeserializeArray(WorkLevel_Url);

        var list = new List<walletLevel>();

        foreach (var data in levelJsonArray)
        {
            var dataSet = data as JsonObject;

            var walletLevelData = new walletLevel();

            // Keys are matched exactly as written: lowercase here, "mission" and "MaxTime" for
            // missions, "Time" and "walletNum" for jobs.
            walletLevelData.Level = dataSet.GetInt("level");
            walletLevelData.Exp = dataSet.GetInt("exp");
            walletLevelData.tixian = dataSet.GetFloat("tixian");
            list.Add(walletLevelData);
        }

        WorkLevelDataList = list;
    }
    private static void readMissonData()
    {
        var missonJsonArray = DataManagerDeserializeArray(WorkMisson_Url);

        var list = new List<walletMisson>();

        foreach (var data in missonJsonArray)
        {
            var dataSet = data as JsonObject;

            var walletMissonData = new walletMisson();

            // The JSON key "mission" fills the field misson.
            walletMissonData.misson = dataSet.GetString("mission");
            walletMissonData.maxTime= dataSet.GetInt("MaxTime");
            walletMissonData.walletNum = dataSet.GetInt("walletNum");
            list.Add(walletMissonData);
        }

        WorkMissonDataList = list;
    }
    private static void readContentData()
    {
        var workJsonArray = DataManagerDeserializeArray(WorkContent_Url);

        var list = new List<walletWork>();

        foreach (var data in workJsonArray)
        {
            var dataSet = data as JsonObject;

            var walletWorkData = new walletWork();

            walletWorkData.Time = dataSet.GetFloat("Time");
            walletWorkData.walletNum = dataSet.GetInt("walletNum");
            list.Add(walletWorkData);
        }

        WorkContentDataList = list;
    }



    /// <summary>
    /// Loads a TextAsset by Resources path (no file extension) and parses its whole text as a JSON
    /// array.
    /// </summary>
    private static JsonArray DataManagerDeserializeArray(string path)
    {
        TextAsset textAsset = Resources.Load<TextAsset>(path);
        if (textAsset == null)
        {
            Debug.LogError("DataError! Path: " + path);
            return null;
        }
        return SimpleJson.SimpleJson.DeserializeObject<JsonArray>(textAsset.text);
    }
}


/// <summary>
/// Exp is the total that ends this level in BraleTecWorkData.addExp. A positive tixian marks a
/// level that wk_levelUPWindow reports.
/// </summary>
public class walletLevel
{
    public int Level;
    public int Exp;
    public float tixian;
}
public class walletMisson
{
    public string misson;
    /// <summary>
    /// Target that wk_MainWindow compares against GetMissonProgress to light the mission dot.
    /// </summary>
    public int maxTime;
    public int walletNum;//钱包数量
}
public class walletWork
{
    public float Time;
    public int walletNum;//钱包数量
}
