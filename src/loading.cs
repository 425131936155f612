/*
 * Runs the loading screen. Start loads saved and bundled data, then GoToMap sends load events,
 * requests server settings and loads the "game" scene in the background behind a progress bar. The
 * server reply feeds BraleTecADData.initForNet and braleTecCashRuleData.initForNet. A day string
 * from the server timestamp, or from the device clock when the server path is not taken, drives
 * the braleTecCommonData day check.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using SimpleJson;

public class loading : MonoBehaviour
{

    public static loading _Ins;

    private AsyncOperation asyncOperation;
    public GameObject Background;
    public Image progress;

    void Awake()
    {
        _Ins = this;
    }

    void Start()
    {
        braleTecData.loading_UserData();
        Sy_JsonData.loading_jsonData();
        Sy_WorkJsonData.loading_jsonData();
        GoToMap();
    }

    void Update()
    {

    }

    public void GoToMap()
    {
        Background.SetActive(true);
        if(AsMgr.ins != null)
        {
            AsMgr.ins.statisticalYMEvents("loading_start", "1");
            if (braleTecData.getNewPlayerGuide() == 0)
            {
                AsMgr.ins.statisticalYMEvents("new_loading_start", "1");
            }
            // The settings request is sent only when AsMgr.ins exists, and its callbacks use
            // AsMgr.ins again without checking.
            Post_gameSetting();
        }
        progress.fillAmount = 0;
        StartCoroutine(loadScene());
    }

    IEnumerator loadScene()
    {
        asyncOperation = SceneManager.LoadSceneAsync("game");
        // With activation held back, Unity stops progress at 0.9 until allowSceneActivation
        // becomes true, which is why the loop ends at 0.9 rather than waiting for isDone.
        asyncOperation.allowSceneActivation = false;

        while (!asyncOperation.isDone && asyncOperation.progress < 0.9f)
        {
            //进度条所显示的数值（0.1-1）
            progress.fillAmount = asyncOperation.progress + 0.1f;
            yield return null;
        }
        // Forces a full bar and waits 0.1 s so it is visible before the end events fire and the
        // scene switches.
        progress.fillAmount = 1;
        yield return new WaitForSeconds(0.1f);
        if (AsMgr.ins != null)
        {
            if (AsMgr.ins != null)
            {
                AsMgr.ins.statisticalYMEvents("loading_end", "1");
               
            }
            if (braleTecData.getNewPlayerGuide() == 0)
            {
                AsMgr.ins.statisticalYMEvents("new_loading_end", "1");
            }
        }
        asyncOperation.allowSceneActivation = true;
    }


    void System_gameSetting() {
        // Device-clock day: the whole seconds since the locally converted epoch are added back to
        // that same epoch. This gives the current local time to the second, which
        // ToShortDateString then formats in the current culture.
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        long elapsedSeconds = (long)(DateTime.Now - startTime).TotalSeconds;
        string dayString = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(elapsedSeconds).ToShortDateString();
        // For a player whose guide value is 0, the day is stored first. Unless a different day was
        // stored earlier, isNewplayerUpload then sees the same day and returns false.
        if (braleTecData.getNewPlayerGuide() == 0)
        {
            braleTecCommonData.WriteSetData(dayString);
        }
        if (braleTecCommonData.isNewplayerUpload(dayString))
        {
            AsMgr.ins.UploadforNewplay();
        }
    }

    void Post_gameSetting() {
        JsonObject postData = new JsonObject();
        postData.Add("game", "kxmcxtt");
        postData.Add("os", 0);
        postData.Add("channel", "tt");

        NetMgr.post("gameSetting", postData.ToString(), new CallBack<string>((string res) =>
        {
            string json = res;
            // A null or empty response skips everything, the device-clock fallback included, while
            // a non-zero code uses the device clock instead.
            if (json != null && json != "")
            {
                JsonObject responseJson = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(json);
                if (responseJson.GetInt("code") == 0)
                {
                    Debug.Log("@@___kxmcxtt____" + res);
                    JsonObject dataReData = responseJson.GetJsonObject("data");
                    if (dataReData.ContainsKey("game_setting"))
                    {
                        JsonObject game_setting = dataReData.GetJsonObject("game_setting");

                        // Ad settings are applied before cash rules, and the day check further
                        // down runs only when game_setting was present.
                        BraleTecADData.initForNet(game_setting);
                        if (game_setting.ContainsKey("user_cash_rule"))
                        {
                            List<CashRuleData> cashRuleList = new List<CashRuleData>();
                            foreach (object cashRuleReData in game_setting.GetJsonArray("user_cash_rule"))
                            {
                                JsonObject cashRuleJsonObject = cashRuleReData as JsonObject;
                                CashRuleData newCashRule = new CashRuleData();
                                newCashRule.id = cashRuleJsonObject.GetInt("id");
                                newCashRule.level = cashRuleJsonObject.GetInt("level");
                                newCashRule.money = cashRuleJsonObject.GetFloat("money");
                                newCashRule.sign_day = cashRuleJsonObject.GetInt("sign_day");
                                cashRuleList.Add(newCashRule);
                            }

                            braleTecCashRuleData.initForNet(cashRuleList);
                        }
                        if (dataReData.ContainsKey("timestemp"))
                        {
                            // The server timestamp is in milliseconds; dividing by 1000 gives
                            // seconds.
                            long timestemp = dataReData.GetLong("timestemp") / 1000;

                            // Follows the same day-string steps as System_gameSetting but uses
                            // server time: a timestamp of 86400000 becomes 86400 seconds, one day
                            // after the epoch in local time.
                            string dayString = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(timestemp).ToShortDateString();
                            if (braleTecData.getNewPlayerGuide() == 0)
                            {
                                braleTecCommonData.WriteSetData(dayString);
                            }
                            if (braleTecCommonData.isNewplayerUpload(dayString))
                            {
                                AsMgr.ins.UploadforNewplay();
                            }
                        }
                    }

                }
                else {
                    System_gameSetting();
                }
            }

        }), new CallBack(() =>
        {
            // The second callback falls back to the device-clock day check.
            System_gameSetting();
        }));
    }
}
