/*
 * Keeps the player's wallet-work state in one static workingData record and saves it as a single
 * JSON string in PlayerPrefs. That state covers level, experience, the current job and its
 * countdown, finished jobs, free and video claim counts, the free-claim cooldown and mission
 * progress. loading_WorkData has to run first, to load the record or create one. DataUpdate only
 * raises a flag, and the next DataUpdate2 call applies the daily reset. The three timers live in
 * the public static floats OnlineTime, AddWaitTime and workWaitTime; writeUserData copies them
 * into the record before it serializes, so outside code that ticks them is saved on the next
 * write. Most mutators save at once, but mission progress changes stay in memory until some later
 * write.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJson;

public class BraleTecWorkData : MonoBehaviour
{
    public static bool isOpen = true;
    public static bool isDataUpdate = false;
    /// <summary>
    /// PlayerPrefs key that holds the whole record as one JSON string.
    /// </summary>
    private static string dataUrl = "braleTec_PPL_WorkData";
    private static workingData myWorkingData = new workingData();
    /// <summary>
    /// Number of free claims per day. loading_WorkData and DataUpdate2 set it to 20 when showLevel
    /// is 40 or more, otherwise to 3. useFreeTime also uses it to size the cooldown.
    /// </summary>
    private static int maxFreeTime = 3;
    /// <summary>
    /// Seconds online. Copied into the record on each writeUserData and restored by readUserData.
    /// </summary>
    public static float OnlineTime;
    /// <summary>
    /// Seconds left before the next free claim. The record field is refreshed from this value only
    /// when a write happens.
    /// </summary>
    public static float AddWaitTime;
    /// <summary>
    /// Seconds left on the running job. PlayWork sets it and writeUserData copies it into the
    /// record.
    /// </summary>
    public static float workWaitTime;

    /// <summary>
    /// Reward that the wallet windows pass to WK_levelUPAni, which commits it through addExp.
    /// </summary>
    public static int willAddExp = 0;
    /// <summary>
    /// Claim kind set by wk_MainWindow (1 for a free claim, 0 for a video claim); wk_GetMoneyWindow
    /// reads it to price the doubled offer.
    /// </summary>
    public static int MoneyType = 0;
    public static bool isShow = false;
    public static void loading_WorkData()
    {
        // A missing key or an empty string counts as no save. A fresh record is then created and
        // written at once, so the next read finds valid JSON.
        if (PlayerPrefs.HasKey(dataUrl) && PlayerPrefs.GetString(dataUrl) != "")
        {
            myWorkingData = readUserData();
        }
        else
        {
            myWorkingData = new workingData();
            writeUserData();
        }
        if (braleTecData.showLevel >= 40)
        {maxFreeTime=20;}else{maxFreeTime=3;}
    }
    public static void clearData()
    {
        PlayerPrefs.DeleteKey(dataUrl);
    }
    /// <summary>
    /// Only raises the flag. The reset happens at the next DataUpdate2, so several calls in a row
    /// give a single reset.
    /// </summary>
    public static void DataUpdate()
    {
        isDataUpdate = true;
    }
    public static void DataUpdate2()
    {
        if (!isDataUpdate)
            return;
        isDataUpdate = false;

        if (braleTecData.showLevel >= 40)
        {maxFreeTime=20;}else{maxFreeTime=3;}
        // Daily reset of online time, free claims (back to the cap), video claims (back to 10) and
        // all mission state. Level, experience, job state and the free cooldown are kept.
        myWorkingData.OnlineTime = 0;
        OnlineTime = 0;
        myWorkingData.FreeAddTime = maxFreeTime;
        myWorkingData.VideoAddTime = 10;
        myWorkingData.MissonPassID.Clear();
        myWorkingData.MissonProgressList.Clear();
        writeUserData();
    }
    /// <summary>
    /// 最后存储备份数据
    /// </summary>
    public static void writeUserData()
    {
        // Builds the JSON from the record after first copying in the live static timers. Lists are
        // saved as arrays of {"ID": n} objects and the progress dictionary as {"key","Value"}
        // pairs, which is the shape readUserData expects.
        JsonObject dataJson = new JsonObject();
        myWorkingData.OnlineTime = OnlineTime;
        dataJson.Add("OnlineTime", myWorkingData.OnlineTime);
        dataJson.Add("Level", myWorkingData.Level);
        dataJson.Add("Exp", myWorkingData.Exp);
        dataJson.Add("WorkingID", myWorkingData.WorkingID);
        myWorkingData.WorkingTime = workWaitTime;
        dataJson.Add("WorkingTime", myWorkingData.WorkingTime);
        JsonArray workingPassArray = new JsonArray();
        foreach (int i in myWorkingData.WorkingPassID)
        {
            JsonObject jsondata = new JsonObject();
            jsondata.Add("ID", i);
            workingPassArray.Add(jsondata);
        }
        dataJson.Add("WorkingPassID", workingPassArray);
        dataJson.Add("FreeAddTime", myWorkingData.FreeAddTime);
        dataJson.Add("VideoAddTime", myWorkingData.VideoAddTime);

        myWorkingData.FreeAddTime_WaitTime = AddWaitTime;
        dataJson.Add("FreeAddTime_WaitTime", myWorkingData.FreeAddTime_WaitTime);

        JsonArray missonPassArray = new JsonArray();
        foreach (int i in myWorkingData.MissonPassID)
        {
            JsonObject jsondata = new JsonObject();
            jsondata.Add("ID", i);
            missonPassArray.Add(jsondata);
        }
        dataJson.Add("MissonPassID", missonPassArray);

        JsonArray missonProgressArray = new JsonArray();
        foreach (int i in myWorkingData.MissonProgressList.Keys)
        {
            JsonObject jsondata = new JsonObject();
            jsondata.Add("key", i);
            jsondata.Add("Value", myWorkingData.MissonProgressList[i]);
            missonProgressArray.Add(jsondata);
        }
        dataJson.Add("MissonProgressList", missonProgressArray);

        PlayerPrefs.SetString(dataUrl, dataJson.ToString());
    }
    /// <summary>
    /// Rebuilds a record from the saved JSON and also restores the OnlineTime, workWaitTime and
    /// AddWaitTime statics as a side effect. Progress entries are inserted with Dictionary.Add, so
    /// a repeated key in the saved data throws.
    /// </summary>
    private static workingData readUserData()
    {
        workingData savedData = new workingData();
        var dataJson = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(PlayerPrefs.GetString(dataUrl));

        savedData.OnlineTime = dataJson.GetInt("OnlineTime");
        OnlineTime = savedData.OnlineTime;
        savedData.Level = dataJson.GetInt("Level");
        savedData.Exp = dataJson.GetInt("Exp");
        savedData.WorkingID = dataJson.GetInt("WorkingID");

        savedData.WorkingTime = dataJson.GetInt("WorkingTime");
        workWaitTime = savedData.WorkingTime;
        List<int> workingPassIDs = new List<int>();
        foreach (var item in dataJson.GetJsonArray("WorkingPassID"))
        {
            var dataSet = item as JsonObject;

            workingPassIDs.Add(dataSet.GetInt("ID"));
        }
        savedData.WorkingPassID = workingPassIDs;
        savedData.FreeAddTime = dataJson.GetInt("FreeAddTime");
        savedData.VideoAddTime = dataJson.GetInt("VideoAddTime");


        savedData.FreeAddTime_WaitTime = dataJson.GetFloat("FreeAddTime_WaitTime");
        AddWaitTime = savedData.FreeAddTime_WaitTime;

        List<int> missonPassIDs = new List<int>();
        foreach (var item in dataJson.GetJsonArray("MissonPassID"))
        {
            var dataSet = item as JsonObject;

            missonPassIDs.Add(dataSet.GetInt("ID"));
        }
        savedData.MissonPassID = missonPassIDs;

        Dictionary<int, int> missonProgress = new Dictionary<int, int>();
        foreach (var item in dataJson.GetJsonArray("MissonProgressList"))
        {
            var dataSet = item as JsonObject;

            int key = dataSet.GetInt("key");
            int progress = dataSet.GetInt("Value");

            missonProgress.Add(key, progress);
        }
        savedData.MissonProgressList = missonProgress;
        return savedData;
    }

    /// <summary>
    /// Level is an index into WorkLevelDataList, and that entry's Exp is the total needed to leave
    /// it. Once the total reaches it, the loop takes the first index whose Exp is above the total.
    /// Example with thresholds 100, 300, 600, level 0 and exp 90 + 250 = 340: index 0 and 1 fail,
    /// 600 &gt; 340, so the level becomes 2. If the total passes every threshold, no index matches
    /// and the level is unchanged.
    /// </summary>
    public static void addExp(int points)
    {
        myWorkingData.Exp += points;
        if (myWorkingData.Exp >= Sy_WorkJsonData.WorkLevelDataList[myWorkingData.Level].Exp)
        {
            for (int i = myWorkingData.Level; i < Sy_WorkJsonData.WorkLevelDataList.Count; i++)
            {
                if (myWorkingData.Exp < Sy_WorkJsonData.WorkLevelDataList[i].Exp)
                {
                    myWorkingData.Level = i;
                    break;
                }
            }
        }

        writeUserData();
    }
    public static int getExp()
    {
        return myWorkingData.Exp;
    }
    public static int getLevel()
    {
        return myWorkingData.Level;
    }

    /// <summary>
    /// Spends one claim and starts a cooldown of 2 minutes for each claim used today. With a cap of
    /// 3, the first claim leaves 2, giving (3-2)*120 = 120 s; the third leaves 0, giving 360 s.
    /// When no claims remain it returns false and saves nothing.
    /// </summary>
    public static bool useFreeTime()
    {
        if (myWorkingData.FreeAddTime > 0)
        {
            myWorkingData.FreeAddTime--;
            AddWaitTime = (maxFreeTime - myWorkingData.FreeAddTime) * 2*60;
            writeUserData();
            return true;
        }
        return false;
    }

    public static int getFreeTime()
    {
        return myWorkingData.FreeAddTime;
    }
    /// <summary>
    /// Returns the record field, which matches AddWaitTime only as of the last write.
    /// </summary>
    public static float GetFreeAddTime_WaitTime()
    {
        return myWorkingData.FreeAddTime_WaitTime;
    }
    /// <summary>
    /// A negative delTime clears the cooldown. Otherwise the time is subtracted and floored at
    /// zero. The result is pushed back into AddWaitTime and saved.
    /// </summary>
    public static void DelFreeAddTime_WaitTime(float delTime)
    {
        if (delTime >= 0)
        {
            myWorkingData.FreeAddTime_WaitTime -= delTime;
            if (myWorkingData.FreeAddTime_WaitTime < 0)
            {
                myWorkingData.FreeAddTime_WaitTime = 0;
            }
        }
        else
        {
            myWorkingData.FreeAddTime_WaitTime = 0;
        }

        AddWaitTime = myWorkingData.FreeAddTime_WaitTime;
        writeUserData();
    }
    public static void SetFreeTime_WaitTime(int waitTime)
    {
        myWorkingData.FreeAddTime_WaitTime = waitTime;
        AddWaitTime = waitTime;
        writeUserData();
    }

    /// <summary>
    /// Only checks that video claims remain. delVideoTime spends one, and wk_MainWindow calls it
    /// inside the ad success callback, so an unfinished ad costs nothing.
    /// </summary>
    public static bool useVideoTime()
    {
        if (myWorkingData.VideoAddTime > 0)
        {
            return true;
        }
        return false;
    }

    public static void delVideoTime()
    {
        myWorkingData.VideoAddTime--;
        writeUserData();
    }

    public static int getVideoTime()
    {
        return myWorkingData.VideoAddTime;
    }


    /// <summary>
    /// Records the finished job once, since duplicates are skipped. Setting WorkingID to -1 frees
    /// the slot for PlayWork.
    /// </summary>
    public static void WorkPass(int id)
    {
        if (!myWorkingData.WorkingPassID.Contains(id))
        {
            myWorkingData.WorkingPassID.Add(id);
        }
        myWorkingData.WorkingID = -1;
        writeUserData();
    }
    public static void DelWorkPass(int id)
    {
        if (myWorkingData.WorkingPassID.Contains(id))
        {
            myWorkingData.WorkingPassID.Remove(id);
        }
        writeUserData();
    }
    public static bool isWorkPass()
    {
        if (myWorkingData.WorkingPassID.Count > 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Starts a job only while none runs (negative WorkingID). The countdown comes from the
    /// WorkContentDataList entry at index id. Returns false and leaves the current job as it is.
    /// </summary>
    public static bool PlayWork(int id)
    {
        if (myWorkingData.WorkingID < 0)
        {
            myWorkingData.WorkingID = id;
            workWaitTime = Sy_WorkJsonData.WorkContentDataList[id].Time;

            writeUserData();
            return true;
        }

        return false;
    }
    /// <summary>
    /// Like DelFreeAddTime_WaitTime, except that a zero delTime also clears the countdown.
    /// </summary>
    public static void DelworkWaitTime(float delTime)
    {
        if (delTime > 0)
        {
            myWorkingData.WorkingTime -= delTime;
            if (myWorkingData.WorkingTime < 0)
            {
                myWorkingData.WorkingTime = 0;
            }
        }
        else
        {
            myWorkingData.WorkingTime = 0;
        }
        workWaitTime = myWorkingData.WorkingTime;
        writeUserData();
    }
    /// <summary>
    /// Returns the record's own list, so changes made by callers reach the saved state on the next
    /// write.
    /// </summary>
    public static List<int> GetWorkingPassID()
    {
        return myWorkingData.WorkingPassID;
    }
    public static int GetWorkingID()
    {
        return myWorkingData.WorkingID;
    }


    public static void addMissonPassID(int id)
    {
        if (!myWorkingData.MissonPassID.Contains(id))
        {
            myWorkingData.MissonPassID.Add(id);
            writeUserData();
        }
    }
    public static bool getMissonPassID(int id)
    {
        return myWorkingData.MissonPassID.Contains(id);
    }

    /// <summary>
    /// An id not seen before is inserted with 0, so this read grows the dictionary. The new entry
    /// is only saved by a later write.
    /// </summary>
    public static int GetMissonProgress(int id)
    {
        if (!myWorkingData.MissonProgressList.ContainsKey(id))
        {
            myWorkingData.MissonProgressList.Add(id, 0);
            return 0;
        }
        return myWorkingData.MissonProgressList[id];
    }
    /// <summary>
    /// Changes memory only; the progress persists when something else calls writeUserData.
    /// </summary>
    public static void AddMissonProgress(int id, int amount = 1)
    {
        if (!myWorkingData.MissonProgressList.ContainsKey(id))
        {
            myWorkingData.MissonProgressList.Add(id, 0);
        }
        myWorkingData.MissonProgressList[id] += amount;
    }
}




/// <summary>
/// Plain record. Its initializers are the defaults for a fresh save: no job (-1), 3 free claims and
/// 10 video claims. WorkingBalance is not written by writeUserData.
/// </summary>
public class workingData
{
    public float OnlineTime;
    public int Level; // 等级
    public int Exp; //经验
    public float WorkingTime;
    public float FreeAddTime_WaitTime;
    public int WorkingBalance = 5;
    public int WorkingID = -1; // id -1 正在进行的工作
    public List<int> WorkingPassID = new List<int>(); //已完成的工作列表
    public int FreeAddTime = 3; // 今天还可获取时间次数,
    public int VideoAddTime = 10; // 今天获取视频次数,
    public List<int> MissonPassID = new List<int>(); //任务已满足要求列表
    public Dictionary<int, int> MissonProgressList = new Dictionary<int, int>(); //任务进度
}
