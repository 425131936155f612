/*
 * Keeps a list of wallet records (cashNum, type, DataTime) in PlayerPrefs as a JSON array.
 * loading_UserData loads the list or writes an empty one, and addWalletData appends a record and
 * rewrites the whole array. myWalleData returns the live list, so changes made through it are only
 * saved at the next add.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJson;

public class braleTecWalletData : MonoBehaviour
{
    /// <summary>
    /// In-memory copy of the records; it stays empty until loading_UserData runs.
    /// </summary>
    static List<walletData> myWalletData = new List<walletData>();
    static string dataUrl_WDL = "braleTec_QMPPL_UserData_WalletDataList";
    
    public static void loading_UserData()
    {
        // A missing key or an empty string leads to an empty list being written.
        if (PlayerPrefs.HasKey(dataUrl_WDL)&& PlayerPrefs.GetString(dataUrl_WDL) != "")
        {
            myWalletData = readWalletData();
        }
        else
        {
            myWalletData = new List<walletData>();
            writeWalletData();  
        }
    }
    
    static List<walletData> readWalletData()
    {
        List<walletData> dataList = new List<walletData>();

        JsonArray jsonArray = SimpleJson.SimpleJson.DeserializeObject<JsonArray>(PlayerPrefs.GetString(dataUrl_WDL));
        /*◆解析并加入初始数据*◆*◆*/
        foreach (object obj in jsonArray)
        {
            JsonObject jsonObject = obj as JsonObject;
            
            walletData wd = new walletData();
            
            // Records are rebuilt in stored order, with cashNum read as a float.
            wd.cashNum = jsonObject.GetFloat("cashNum");
            wd.type = jsonObject.GetString("type");
            wd.DataTime = jsonObject.GetString("DataTime");
            
            dataList.Add(wd);
        }
        return dataList;
    }
    
    static void writeWalletData()
    {
        JsonArray jsonArray = new JsonArray();

        foreach (walletData data in myWalletData)
        {
            JsonObject jsonObject = new JsonObject();
            
            jsonObject.Add("cashNum", data.cashNum);
            jsonObject.Add("type", data.type);
            jsonObject.Add("DataTime", data.DataTime);
            
            jsonArray.Add(jsonObject);
        }
        
        String content = jsonArray.ToString();
        PlayerPrefs.SetString(dataUrl_WDL, content);

    }
    
    /***************外调函数**************************************/
    public static void addWalletData(walletData newData)
    {
        // Every add rewrites the whole stored array.
        myWalletData.Add(newData);
        writeWalletData();
    }
    
    public static List<walletData> myWalleData()
    {
        // Returns the same list object, not a copy.
        return myWalletData;
    }
}
