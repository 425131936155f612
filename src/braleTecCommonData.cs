/*
 * Holds static settings shared across the game, plus a check that stores a day string in
 * PlayerPrefs and reports when it changes. WriteSetData writes only when no value exists yet.
 * isNewplayerUpload compares the stored day with the one passed in; on a change it stores the new
 * day and calls braleTecData.DataUpdate. No field is assigned in this file beyond its initializer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJson;
public class braleTecCommonData
{
    public static string verson = "3.0";
    public static string gameId = "qmppl";
    public static string screct = "YOUR_APP_SECRET";


    public static bool isSp = false;     //sp
    public static bool isBraletecCheck = false;       //黑白包requestBlackAndWhiteBag

    public static float addCash = 0.005f;
    public static float addMaxCash = 0f;        //最大提升值
    public static bool isBraletec_WhiteBag = false;     //是否审核
    public static bool open_Signin = true;
    public static bool open_NeiDao = true;
    public static bool open_Share = false;
    public static bool open_Haoli = true;
    public static bool open_MiniTixian = true;
    public static bool open_Fuli = true;
    public static bool open_Qiandao = true;
    public static int open_InterstitialAdNum = 4;
    public static bool isNewplayer = false;     //是否新玩家
    public static bool isOpenNotice = false;     //是否支持公告
    public static int maxRedPack = 1;     //一次性产生红包上限
    public static int maxArraycounter = 1;     //所有能飞多少个红包
    public static bool isShowFullVideo = false;     //是否显示全屏视频
    public static string video_Type = "";     //是否开启视频模式
    public static string video_Type_cn = "";     //是否开启视频模式-名称

    public static float popoCash = 0f;

    public static int outBall = 0;
    public static int outBallMax = 0;

    public static float outRatio = 0.7f;
    public static float showRatio = 0.001f;


    public static string gameType = "";//标识游戏玩法
    public static int MaxLift = 5;
    public static int addLiftTime_Min = 60;
    public static walletData interactiveWalletData = new walletData();

    public static PlatformData myPlatformData = new PlatformData();

    public static List<OpenRedPackWindowData> myOpenRedPackWindowData = new List<OpenRedPackWindowData>();
    public static int useLift = 0;

    public static bool isShowNewPlayerGift = false;

    public static int missonProgress_Pass1 = 35;
    public static int missonProgress_Pass2 = 100;

    public static bool isLevelComplete = false;

    public static int touchClose = 0;   //一个广告位点击了多少次(非游戏版本/游戏版本点击了多少次)

    public static int maxPopoRedPack = 5;

    public static int maxContinueDay = 10;     //最高连续签到天数

    /// <summary>
    /// PlayerPrefs key for the day string; its value is a JSON object with a single setting_Time
    /// entry.
    /// </summary>
    public static string BaiscSetting_dataUrl = "braleTec_QMPPL_BaiscSettingData";

    public enum TakeType
    {
        queqian = 4,
        qupinshiqu = 5
    }

    /// <summary>
    /// Never overwrites: once the key exists, later calls do nothing, so the first day written
    /// stays until isNewplayerUpload replaces it.
    /// </summary>
    public static void WriteSetData(string setting_Time)
    {
        if (!PlayerPrefs.HasKey(BaiscSetting_dataUrl))
        {
            JsonObject baiscSettingJson = new JsonObject();
            baiscSettingJson.Add("setting_Time", setting_Time);
            string settingjson = baiscSettingJson.ToString();
            PlayerPrefs.SetString(BaiscSetting_dataUrl, settingjson);
            Debug.Log("@___isNewplayerUpload[4]_" + baiscSettingJson.GetString("setting_Time"));
        }
    }


    /// <summary>
    /// Returns true only when a stored day exists and either differs from setting_Time or is null,
    /// and in that case it replaces the stored day. For example, with A stored, a call with B
    /// stores B and returns true, and a second call with B returns false.
    /// </summary>
    public static bool isNewplayerUpload(string setting_Time)
    {
        // With no stored day it records this one and returns false, so a first run is not counted
        // as a change.
        if (!PlayerPrefs.HasKey(BaiscSetting_dataUrl))
        {
            JsonObject baiscSettingJson = new JsonObject();
            baiscSettingJson.Add("setting_Time", setting_Time);
            string settingjson = baiscSettingJson.ToString();
            PlayerPrefs.SetString(BaiscSetting_dataUrl, settingjson);
            return false;
        }
        else
        {
            JsonObject dayJson = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(PlayerPrefs.GetString(BaiscSetting_dataUrl));
            if (dayJson.ContainsKey("setting_Time"))
            {
                string savedTime = dayJson.GetString("setting_Time");
                Debug.Log("@@____" + savedTime + "/" + setting_Time);
                // A null stored value is rebuilt by deleting the key first, because WriteSetData
                // skips keys that already exist.
                if (savedTime == null)
                {
                    PlayerPrefs.DeleteKey(BaiscSetting_dataUrl);
                    WriteSetData(setting_Time);
                    return true;
                }
                else
                {
                    // Only this branch calls braleTecData.DataUpdate; the null branch above
                    // returns true without it.
                    if (savedTime.Equals(setting_Time) == false)
                    {
                        JsonObject baiscSettingJson = new JsonObject();
                        baiscSettingJson.Add("setting_Time", setting_Time);
                        string settingjson = baiscSettingJson.ToString();
                        PlayerPrefs.SetString(BaiscSetting_dataUrl, settingjson);
                        braleTecData.DataUpdate();
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                // A stored object without setting_Time is left unchanged, and the call returns
                // false.
                return false;
            }
        }
    }
}

public class OpenRedPackWindowData
{
    public string name;
    public bool isDouble;
}

public class PlatformData
{
    public int os;
    public string game = "kxmcx";
    public string channel = "tt";
}
