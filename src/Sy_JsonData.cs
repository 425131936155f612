/*
 * Loads two read-only tables, missions and turntable rewards, from JSON text assets under
 * Resources into static lists. loading_jsonData must run before the getters are used, or they
 * return empty lists. Each load builds new lists and swaps them in, so references fetched earlier
 * keep the old rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJson;

public class Sy_JsonData : MonoBehaviour
{
    static string MissonJson_Url = "missonData";
    static string turnTableRewardJson_Url = "turnTableData";
    /// <summary>
    /// The getters hand out this list itself, not a copy, so a caller that changes it changes the
    /// shared table.
    /// </summary>
    static List<missonData> MissonDataList = new List<missonData>();
    static List<turnTableRewardData> turnTableRewardDataList = new List<turnTableRewardData>();
    void Start()
    {

    }

    void Update()
    {

    }

    public static void loading_jsonData() {
        readMissonData();
        readTurntableRewardData();
    }

    static void readMissonData()
    {
        JsonArray missonJsonArray = DataManagerDeserializeArray(MissonJson_Url);
        List<missonData> missonList = new List<missonData>();
        foreach (var missonJsonData in missonJsonArray)
        {
            JsonObject missonJsonObject = missonJsonData as JsonObject;
            missonData missonMyData = new missonData();
            missonMyData.day = missonJsonObject.GetInt("day");
            missonMyData.order = missonJsonObject.GetInt("order");
            // The "{num}" placeholder is filled from the same row's num: a detail of "Pass {num}
            // levels" with num 3 becomes "Pass 3 levels".
            missonMyData.detail = missonJsonObject.GetString("detail").Replace("{num}",missonJsonObject.GetInt("num").ToString());
            missonMyData.type = missonJsonObject.GetString("type");
            missonMyData.num = missonJsonObject.GetInt("num");
            // The source key is "Activity" with a capital A.
            missonMyData.activty = missonJsonObject.GetInt("Activity");

            missonList.Add(missonMyData);
        }
        MissonDataList = missonList;
    }

    static void readTurntableRewardData()
    {
        // Each array element is read as an object with id, num, name and a float weight, and rows
        // keep their file order.
        JsonArray turntableJsonArray = DataManagerDeserializeArray(turnTableRewardJson_Url);
        List<turnTableRewardData> rewardList = new List<turnTableRewardData>();
        foreach (var turntableJsonData in turntableJsonArray)
        {
            JsonObject turntableJsonObject = turntableJsonData as JsonObject;
            turnTableRewardData rewardData = new turnTableRewardData();
            rewardData.id = turntableJsonObject.GetInt("id");
            rewardData.num = turntableJsonObject.GetInt("num");
            rewardData.name = turntableJsonObject.GetString("name");
            rewardData.weight = turntableJsonObject.GetFloat("weight");

            rewardList.Add(rewardData);
        }
        turnTableRewardDataList = rewardList;
    }

    public static List<missonData> GetMissonDataList()
    {
        return MissonDataList;
    }

    public static List<turnTableRewardData> GetTurnTableRewardDataList()
    {
        return turnTableRewardDataList;
    }

    /// <summary>
    /// Logs the path and returns null when no TextAsset exists at that Resources path; otherwise it
    /// parses the whole text as one JSON array.
    /// </summary>
    static JsonArray DataManagerDeserializeArray(string path)
    {
        TextAsset textAsset = Resources.Load<TextAsset>(path);
        if (textAsset == null)
        {
            Debug.LogError("DataError! Path: " + path);
            return null;
        }
        return SimpleJson.SimpleJson.DeserializeObject<JsonArray>(textAsset.text);
    }
    static JsonObject DataManagerDeserializeObject(string path)
    {
        TextAsset textAsset = Resources.Load<TextAsset>(path);
        if (textAsset == null)
        {
            Debug.LogError("DataError! Path: " + path);
            return null;
        }
        return SimpleJson.SimpleJson.DeserializeObject<JsonObject>(textAsset.text);
    }

}

public class missonData
{
    public int day;
    public int order;
    public string detail;
    public string type;
    public int num;
    public int activty;
}

public class turnTableRewardData { 
    public int id;
    public string name;
    public int num;
    public float weight;
}
