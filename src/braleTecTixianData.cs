/*
 * Keeps 14 per-slot withdrawal states (0 or 1) in PlayerPrefs as a JSON array of {"ID": state}
 * objects. loading_UserData must run first; it loads the list or creates an all-zero one.
 * TixianComPlete marks a slot as 1, saves, and recomputes NowPassLevel and NowPassCash from the
 * first unclaimed slot among the first six, using braleTecCashRuleData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJson;

public class braleTecTixianData : MonoBehaviour
{
    /// <summary>
    /// The index is the slot id and the value is 0 for unclaimed or 1 for claimed; the list is
    /// empty until loading, so getMyTixianData returns -1 before then.
    /// </summary>
    static List<int> myTixianDemoData = new List<int>();
    static int MaxTixianButtonNum = 14;
    static string dataUrl_TXDD = "braleTec_QMPPL_UserData_TixianDemoData";
    
    public static int NowPassLevel = 0;
    public static float NowPassCash = 0;
    
    public static void loading_UserData()
    {
        // An empty stored string is treated like a missing key.
        if (PlayerPrefs.HasKey(dataUrl_TXDD)&& PlayerPrefs.GetString(dataUrl_TXDD) != "")
        {
            myTixianDemoData = readTixianData();
        }
        else
        {
            myTixianDemoData = new List<int>();
            for (int i = 0; i < MaxTixianButtonNum; i++)
            {
                myTixianDemoData.Add(0);
            }
            writeTXD_Data();  
        }
    }
    
    static List<int> readTixianData()
    {
        List<int> DemoData = new List<int>();

        JsonArray jsonArray = SimpleJson.SimpleJson.DeserializeObject<JsonArray>(PlayerPrefs.GetString(dataUrl_TXDD));
        /*◆解析并加入初始数据*◆*◆*/
        if(jsonArray.Count != MaxTixianButtonNum)
        {
            PlayerPrefs.DeleteKey(dataUrl_TXDD);
            myTixianDemoData = new List<int>();
            for (int i = 0; i < MaxTixianButtonNum; i++)
            {
                myTixianDemoData.Add(0);
            }
            writeTXD_Data();
            DemoData = myTixianDemoData;
        }
        else
        {
            foreach (object obj in jsonArray)
            {
                JsonObject jsonObject = obj as JsonObject;
                
                DemoData.Add(jsonObject.GetInt("ID"));
            }
        }
        
        return DemoData;
    }


    static void writeTXD_Data()
    {
        JsonArray jsonArray = new JsonArray();

        foreach (int passState in myTixianDemoData)
        {
            JsonObject jsonObject = new JsonObject();
            
            // "ID" holds the state, not the slot id; the slot is the array position.
            jsonObject.Add("ID", passState);
            
            jsonArray.Add(jsonObject);
        }
        
        String content = jsonArray.ToString();
        PlayerPrefs.SetString(dataUrl_TXDD, content);

    }
    
    
    
//////////////////////////////////////////////////////////////////////////////////
    public static void TixianComPlete(int id)
    {//领取提现成功
        // An out-of-range id is ignored without saving.
        if (id >= myTixianDemoData.Count)
        {
            return;
        }
        myTixianDemoData[id] = 1;
        writeTXD_Data();
        
        getNowPassLevel();
    }
    
    public static int getMyTixianData(int id)
    {
        if (id >= myTixianDemoData.Count)
        {
            // -1 never equals 0, so getNowPassLevel skips such slots.
            return -1;
        }
        return myTixianDemoData[id];
    }
    

    public static void getNowPassLevel()
    {
        // Only slots 0–5 are checked and the first with state 0 wins; e.g. with slots 0 and 1
        // claimed, i=2 gives the level from GetData(3) and cash 0.5. If all six are claimed, both
        // values keep their previous contents.
        for (int i = 0; i < 6; i++)
        {
            if (getMyTixianData(i) == 0)
            {
                // Rule ids are 1-based, so slot i maps to rule i+1.
                NowPassLevel = braleTecCashRuleData.GetData(i+1).level;
                switch (i)
                {
                    case 0:
                        NowPassCash = 0.3f;
                        break;
                    case 1:
                        NowPassCash = 0.3f;
                        break;
                    case 2:
                        NowPassCash = 0.5f;
                        break;
                    case 3:
                        NowPassCash = 1f;
                        break;
                    case 4:
                        NowPassCash = 2f;
                        break;
                    case 5:
                        NowPassCash = 15f;
                        break;
                }
                return;
            }
        }
    }
}
