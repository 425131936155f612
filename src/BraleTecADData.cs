/*
 * Keeps one PlayAd_Data record of ad pacing in PlayerPrefs as JSON and decides when ads are shown.
 * loading_UserData must run first to fill the static myData. initForNet then overlays server
 * settings. Each trigger method steps a counter, calls AsMgr.ins once that counter reaches its
 * max, and saves the whole record again through writeData. Lists are stored as arrays of {"num":
 * n} objects, while the server sends them as plain arrays.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJson;
public class BraleTecADData : MonoBehaviour
{
    public static PlayAd_Data myData = new PlayAd_Data();

    static string dataUrl = "braleTec_QMPPL_ADData";

    /// <summary>
    /// A missing key, or one holding an empty string, counts as a first run. The defaults then get
    /// a one-entry strategy list [1] with StrategyLength 1 and are saved at once, so showVideoID
    /// has an entry to return.
    /// </summary>
    public static void loading_UserData()
    {
        if (PlayerPrefs.HasKey(dataUrl) && PlayerPrefs.GetString(dataUrl) != "")
        {
            myData = readData();
        }
        else
        {
            myData = new PlayAd_Data();
            myData.Ad_Strategy.Add(1);
            myData.StrategyLength = myData.Ad_Strategy.Count;
            writeData();
        }
    }

    static PlayAd_Data readData()
    {
        PlayAd_Data _playAddata = new PlayAd_Data();
        JsonObject jsonAd = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(PlayerPrefs.GetString(dataUrl));
        _playAddata.StrategyLength = jsonAd.GetInt("StrategyLength");
        _playAddata.StrategyID = jsonAd.GetInt("StrategyID");
        _playAddata.ShowWindowProgress = jsonAd.GetInt("ShowWindowProgress");
        _playAddata.ShowInterstitialProgress = jsonAd.GetInt("ShowInterstitialProgress");
        _playAddata.CloseRadProgress = jsonAd.GetInt("CloseRadProgress");
        _playAddata.MaxCloseRadProgress = jsonAd.GetInt("MaxCloseRadProgress");
        _playAddata.MaxInterstitialProgress = jsonAd.GetInt("MaxInterstitialProgress");

        _playAddata.MaxWindowProgress = jsonAd.GetInt("MaxWindowProgress");
        _playAddata.show_shoot_times_fullvideo = jsonAd.GetInt("show_shoot_times_fullvideo");
        _playAddata.max_show_shoot_times_fullvideo = jsonAd.GetInt("max_show_shoot_times_fullvideo");
        List<int> adStrategy = new List<int>();
        // Each array element is an object wrapping its value under "num", so [{"num":2},{"num":1}]
        // yields [2, 1].
        foreach (var Ad_JsonData in jsonAd.GetJsonArray("Ad_Strategy"))
        {
            int jsonNum = (Ad_JsonData as JsonObject).GetInt("num");
            adStrategy.Add(jsonNum);
        }
        _playAddata.Ad_Strategy = adStrategy;

        List<int> fullVideoIDList = new List<int>();
        // Only this list is guarded by ContainsKey, so saved JSON lacking "fullVideoIDList" loads
        // with an empty list.
        if (jsonAd.ContainsKey("fullVideoIDList"))
        {
            foreach (var fullVideoJson in jsonAd.GetJsonArray("fullVideoIDList"))
            {
                int jsonNum = (fullVideoJson as JsonObject).GetInt("num");
                fullVideoIDList.Add(jsonNum);
            }
        }
        _playAddata.fullVideoIDList = fullVideoIDList;

        return _playAddata;
    }

    public static void writeData()
    {
        JsonObject datajson = new JsonObject();
        JsonArray ad_StrategyArray = new JsonArray();
        foreach (var data in myData.Ad_Strategy)
        {
            JsonObject adStrategyrdJson = new JsonObject();
            adStrategyrdJson.Add("num", data);
            ad_StrategyArray.Add(adStrategyrdJson);
        }

        JsonArray fullVideoIDListArray = new JsonArray();
        foreach (var fullVideoID in myData.fullVideoIDList)
        {
            JsonObject fullVideoIDJson = new JsonObject();
            fullVideoIDJson.Add("num", fullVideoID);
            fullVideoIDListArray.Add(fullVideoIDJson);
        }

        datajson.Add("Ad_Strategy", ad_StrategyArray);
        datajson.Add("fullVideoIDList", fullVideoIDListArray);
        
        datajson.Add("StrategyLength", myData.StrategyLength);
        datajson.Add("StrategyID", myData.StrategyID);
        datajson.Add("ShowWindowProgress", myData.ShowWindowProgress);
        datajson.Add("ShowInterstitialProgress", myData.ShowInterstitialProgress);
        datajson.Add("CloseRadProgress", myData.CloseRadProgress);
        datajson.Add("MaxInterstitialProgress", myData.MaxInterstitialProgress);
        datajson.Add("MaxWindowProgress", myData.MaxWindowProgress);
        datajson.Add("MaxCloseRadProgress", myData.MaxCloseRadProgress);
        datajson.Add("show_shoot_times_fullvideo", myData.show_shoot_times_fullvideo);
        datajson.Add("max_show_shoot_times_fullvideo", myData.max_show_shoot_times_fullvideo);

        PlayerPrefs.SetString(dataUrl, datajson.ToString());
    }

    /// <summary>
    /// Clears only the counter that caps shootBalltoWindowAD, letting it show window ads again
    /// until max_show_shoot_times_fullvideo is reached.
    /// </summary>
    public static void DataUpdate()
    {
        myData.show_shoot_times_fullvideo = 0;
        writeData();
    }

    /// <summary>
    /// Each setting is applied only when its key is present, so absent keys keep their saved or
    /// default values. The record is saved at the end either way.
    /// </summary>
    public static void initForNet(JsonObject settingData)
    {
        if (settingData.ContainsKey("click_reward"))
        {
            myData.MaxInterstitialProgress = settingData.GetInt("click_reward");
        }
        if (settingData.ContainsKey("shoot_times_fullvideo"))
        {
            myData.MaxWindowProgress = settingData.GetInt("shoot_times_fullvideo");
        }
        if (settingData.ContainsKey("close_red_fullvideo"))
        {
            myData.MaxCloseRadProgress = settingData.GetInt("close_red_fullvideo");
        }
        if (settingData.ContainsKey("max_show_shoot_times_fullvideo"))
        {
            myData.max_show_shoot_times_fullvideo = settingData.GetInt("max_show_shoot_times_fullvideo");
        }
        if (settingData.ContainsKey("is_fullvideo"))
        {
            List<int> fullVideoIDList = new List<int>();

            JsonArray fullVideoArray = settingData.GetJsonArray("is_fullvideo");
            if (fullVideoArray.Count > 0)
            {
                for (int i = 0; i < fullVideoArray.Count; i++)
                {
                    // Elements go through ToString and int.Parse, so they may be JSON numbers or
                    // numeric strings. An empty array leaves the current list untouched.
                    int fullVideoID = int.Parse(fullVideoArray[i].ToString());
                    fullVideoIDList.Add(fullVideoID);
                }
                myData.fullVideoIDList = fullVideoIDList;
            }
        }
        if (settingData.ContainsKey("video_switch"))
        {
            List<int> adStrategy = new List<int>();

            JsonArray strategy = settingData.GetJsonArray("video_switch");
            if (strategy.Count > 0)
            {

                for (int i = 0; i < strategy.Count; i++)
                {
                    int strategyid = int.Parse(strategy[i].ToString());
                    adStrategy.Add(strategyid);
                }
                myData.Ad_Strategy = adStrategy;
                // The read position is reset only when the length changes. With 3 saved entries
                // and a new 3-entry list, StrategyID keeps pointing at the same slot of the new
                // values.
                if (myData.StrategyLength != myData.Ad_Strategy.Count)
                {
                    myData.StrategyLength = myData.Ad_Strategy.Count;
                    myData.StrategyID = 0;
                }
            }
        }
        writeData();
    }

    /// <summary>
    /// Reads Ad_Strategy round-robin, wrapping at StrategyLength. With [1,2,3], length 3 and
    /// StrategyID 2, it returns 3 and stores 3; the next call wraps to 0 and returns 1. The
    /// advanced position is saved before returning.
    /// </summary>
    public static int showVideoID() {
        if (myData.StrategyID >= myData.StrategyLength)
        {
            myData.StrategyID = 0;
        }
        int id = myData.Ad_Strategy[myData.StrategyID];
        myData.StrategyID += 1;
        writeData();
        return id;
    }

    //显示 插屏广告 关闭/点击闯关 
    public static void showInterstitialAdForClose()
    {
        // The counter starts at 1 and the ad fires when it reaches the max. With
        // MaxInterstitialProgress 5, calls one to four raise it from 1 to 5, and the fifth shows
        // the ad, hides the banner and resets the counter to 1.
        if (myData.ShowInterstitialProgress >= myData.MaxInterstitialProgress)
        {
            myData.ShowInterstitialProgress = 1;
            if (AsMgr.ins != null)
            {
                AsMgr.ins.showInterstitialAd();
                AsMgr.ins.hideBannerAd();
            }
        }
        else
        {
            myData.ShowInterstitialProgress += 1;
        }
        writeData();
    }

    public static void shootBalltoWindowAD()
    {
        // Once the number of window ads shown this way reaches max_show_shoot_times_fullvideo, the
        // call returns without changing or saving any counter.
        if (myData.show_shoot_times_fullvideo >= myData.max_show_shoot_times_fullvideo)
        {
            return;
        }
        // Uses the same every-Nth pacing as the interstitial counter, default 40, and each show
        // also counts toward the cap above.
        if (myData.ShowWindowProgress >= myData.MaxWindowProgress)
        {
            myData.ShowWindowProgress = 1;
            myData.show_shoot_times_fullvideo += 1;
            if (AsMgr.ins != null)
            {
                AsMgr.ins.showWindowAD();
            }
        }
        else
        {
            myData.ShowWindowProgress += 1;
        }
        writeData();
    }
    public static void showCloseAD()
    {
        // With the default MaxCloseRadProgress of 2, this shows the window ad on every second
        // call. Unlike shootBalltoWindowAD, it has no cap counter.
        if (myData.CloseRadProgress >= myData.MaxCloseRadProgress)
        {
            myData.CloseRadProgress = 1;
            if (AsMgr.ins != null)
            {
                AsMgr.ins.showWindowAD();
            }
        }
        else
        {
            myData.CloseRadProgress += 1;
        }
        writeData();
    }

    /// <summary>
    /// Tests membership in the id list that initForNet sets from "is_fullvideo"; an empty list
    /// answers false for every id.
    /// </summary>
    public static bool isOpenFullVideo(int id) {
        return myData.fullVideoIDList.Contains(id);
    }
}

/// <summary>
/// Plain container saved by BraleTecADData; progress counters start at 1 so a counter equal to its
/// max means "show now".
/// </summary>
public class PlayAd_Data {
    /// <summary>
    /// Saved copy of the strategy count. showVideoID wraps on this value rather than on
    /// Ad_Strategy.Count, so the two must stay equal.
    /// </summary>
    public int StrategyLength;
    public int StrategyID;      //加载顺序
    public List<int> Ad_Strategy = new List<int>();

    /// <summary>
    /// Raised by shootBalltoWindowAD on each window ad it shows and cleared by DataUpdate.
    /// </summary>
    public int show_shoot_times_fullvideo = 0;

    public int ShowWindowProgress = 1;      //激励视频广告
    public int ShowInterstitialProgress = 1;      //弹窗广告广告

    public int MaxWindowProgress = 40;      //激励视频广告
    public int MaxInterstitialProgress = 5;      //弹窗广告广告

    public int CloseRadProgress = 1;    //激励视频广告 - 下一步
    public int MaxCloseRadProgress = 2;

    public int max_show_shoot_times_fullvideo = 99;

    public List<int> fullVideoIDList = new List<int>();     //需要全屏的ID
}
