/*
 * Checks what the loading step keeps between launches: cash and wallet history, the server's ad
 * settings and cash rules, and a daily reset keyed on the server's day. Server replies and the
 * server clock are set before StartGame. Restart followed by loading_UserData or StartGame shows
 * what was saved.
 */
using System;
using System.Linq;
using SimpleJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void SavedCashAndWalletHistorySurviveARestart()
    {
        StartGame();
        UIUserInfo._ins.gotoQuickRedPack();
        Engine.Step(2);
        float cash = braleTecData.getCash();
        // The quick red pack pays an amount in this range, shown with two decimals and a dollar
        // sign.
        Assert.InRange(cash, 0.70f, 1.00f);
        Assert.Equal(cash.ToString("0.00") + "$", UIUserInfo._ins.cashText.text);

        Restart();
        braleTecData.loading_UserData();
        Assert.Equal(cash, braleTecData.getCash());
        Assert.Equal("领红包", braleTecWalletData.myWalleData().Last().type);
    }

    [Fact]
    public void LoadingStoresTheServersAdSettingsAndCashRulesThenShowsTheGameScene()
    {
        // Reply wraps these settings in the gameSetting envelope, stamped with the current time.
        Server.SetReply("gameSetting", Reply(0, DateTimeOffset.Now, "{\"click_reward\":7,\"close_red_fullvideo\":4,\"video_switch\":[1,2],"
            + "\"user_cash_rule\":[{\"id\":1,\"level\":3,\"money\":0.3,\"sign_day\":1}]}"));
        StartGame();

        Assert.Equal("game", SceneManager.activeScene);
        Assert.Equal("关卡:第1关", UIUserInfo._ins.lbLevel.text);
        Assert.Equal("gameSetting", Server.Requests.Last(r => r.Key == "gameSetting").Key);

        Restart();
        braleTecData.loading_UserData();
        // click_reward, close_red_fullvideo and video_switch are stored in these three ad fields.
        Assert.Equal(7, BraleTecADData.myData.MaxInterstitialProgress);
        Assert.Equal(4, BraleTecADData.myData.MaxCloseRadProgress);
        Assert.Equal(new[] { 1, 2 }, BraleTecADData.myData.Ad_Strategy);
        CashRuleData rule = braleTecCashRuleData.cashRuleList.Single();
        Assert.Equal(3, rule.level);
        Assert.Equal(0.3f, rule.money);
    }

    [Fact]
    public void ALaterServerDayRunsTheDailyResetOnceAndTheSameDayDoesNot()
    {
        StartGame();
        Assert.Equal(1, braleTecData.getMissonDay());
        braleTecData.use_turnTable_QuanNum();
        braleTecData.use_turnTable_QuanNum();
        for (int i = 0; i < 3; i++)
        {
            braleTecQuickRedPackData.userQuickRedPackTime();
        }

        Restart();
        Server.Clock = () => DateTimeOffset.Now.AddDays(1);
        StartGame();
        // On the next server day the mission day becomes 2, the wheel tickets return to 2 and
        // red-pack uses reset to 5.
        Assert.Equal(2, braleTecData.getMissonDay());
        Assert.Equal(2, braleTecData.turnTable_QuanNum());
        Assert.Equal(5, braleTecQuickRedPackData.GetQuickRedPackTime());

        // A relaunch on the same day keeps the used ticket, so the reset ran only once.
        braleTecData.use_turnTable_QuanNum();
        Restart();
        StartGame();
        Assert.Equal(2, braleTecData.getMissonDay());
        Assert.Equal(1, braleTecData.turnTable_QuanNum());
    }

    [Fact]
    public void WithoutAUsableServerAnswerTheDeviceClockDecidesTheDay()
    {
        // The server clock runs three days behind; when its answer is missing or carries an error
        // code, the saved setting time is the device's date.
        Server.Clock = () => DateTimeOffset.Now.AddDays(-3);
        StartGame();

        foreach (string reply in new[] { null, "{\"code\":-1,\"msg\":\"busy\"}" })
        {
            Restart();
            Server.SetReply("gameSetting", reply);
            StartGame();
            JsonObject saved = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(PlayerPrefs.GetString(braleTecCommonData.BaiscSetting_dataUrl));
            Assert.Equal(DateTime.Now.ToShortDateString(), saved.GetString("setting_Time"));
        }
        // The device date is three days after the first launch's server day, so the reset ran once
        // and the mission day is 2.
        Assert.Equal(2, braleTecData.getMissonDay());
    }

    static string Reply(int code, DateTimeOffset time, string setting)
    {
        // timestemp carries the time in Unix milliseconds.
        return "{\"code\":" + code + ",\"msg\":\"\",\"data\":{\"timestemp\":" + time.ToUnixTimeMilliseconds() + ",\"game_setting\":" + setting + "}}";
    }
}
