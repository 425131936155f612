/*
 * Drives the two withdrawal windows, WalletWindowMenu2 opened by gotoWallatWindow and
 * WalletWindowMenu opened by gotoMiniWallet, through their sign-in, cash, level and wallet-level
 * rules. The tests check the toast read by LastNews, the labels, the saved wallet history and the
 * requests posted under the userCash and gameCash codes. Each test calls StartGame and sets up
 * state through the braleTec data classes. It then clicks a tier button before pressing the
 * withdraw button, because btnTixianEvent acts on the selected tier. Server.SetReply shapes the
 * reply for a code, and Posts and LastPost read back what was sent.
 */
using System;
using System.Linq;
using SimpleJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WalletTests : GameTest
{
    [Fact]
    public void WalletOpensOnTheFirstOpenTierAndWithdrawsItFromTheBalance()
    {
        StartGame();
        SignIn();
        // Half a unit of cash covers the first tier's 0.3, and ten levels meet its level rule, so
        // opening the window should preselect tier 0.
        braleTecData.addCash(0.5f);
        PassLevels(10);
        UIUserInfo._ins.gotoWallatWindow();
        Assert.Equal("$0.50", Wallet.lbCash.text);
        Assert.True(Part(Tier(0), "isChoose").activeSelf);
        Assert.Equal("0.3元", Part(Tier(0), "textBox/lbCash").GetComponent<Text>().text);
        // The (1/1) part shows the one sign-in day already counted by SignIn against the one day
        // this tier needs.
        Assert.Equal("需登录1天 <color=#EB564F>(1/1)</color>", Part(Tier(0), "signinItem/lbDay").GetComponent<Text>().text);

        Wallet.btnTixianEvent();
        JsonObject post = LastPost("userCash");
        // The amount is posted as the tier's value times 100: 0.3 becomes 30, and 0.5 becomes 50
        // in the mini wallet test.
        Assert.Equal(30, post.GetInt("amount"));
        Assert.Equal("84001", post.GetString("goods_id"));
        Assert.Equal(32, post.GetString("sign").Length);
        Assert.Equal("提现成功", LastNews());
        walletData entry = braleTecWalletData.myWalleData().Last();
        Assert.Equal("提现", entry.type);
        Assert.Equal(-0.3f, entry.cashNum);
        // The balance drops by the tier's value: 0.50 - 0.30 leaves $0.20, and the used tier turns
        // locked.
        Assert.Equal("$0.20", Wallet.lbCash.text);
        Assert.True(Part(Tier(0), "isLock").activeSelf);

        // The window is closed and opened again so that its tier choice is made afresh, and it now
        // lands on the next open tier.
        MenuManager.Instance.WalletWindow.SetActive(false);
        UIUserInfo._ins.gotoWallatWindow();
        Assert.True(Part(Tier(1), "isChoose").activeSelf);
    }

    [Fact]
    public void WalletChecksSignInBalanceRulesEarlierTiersAndWalletLevelInTurn()
    {
        StartGame();
        // Two guide steps are passed so that the wallet can be opened before sign-in, and the
        // first refusal is the authorization window.
        braleTecData.addNewPlayerGuide();
        braleTecData.addNewPlayerGuide();
        UIUserInfo._ins.gotoWallatWindow();
        Wallet.btnTixianEvent();
        Assert.True(MenuManager.Instance.authorizationWindow.activeSelf);

        SignIn();
        // The checks come in a fixed order: balance first, then level, then earlier tiers, so each
        // setup step moves the refusal on to the next rule.
        Assert.Equal("当前余额不足，无法提现", Withdraw(0));
        braleTecData.addCash(20);
        Assert.Equal("需通关第10关", Withdraw(0));
        Assert.Equal("提现新人专享0.3元后，可提现。", Withdraw(1));
        // Tier 6 is refused locally; the unchanged count of userCash posts proves that no request
        // went out.
        int posts = Posts("userCash");
        Withdraw(6);
        Assert.Equal(posts, Posts("userCash"));

        PassLevels(10);
        Assert.Equal("提现成功", Withdraw(0));
        Assert.Equal("需通关第30关", Withdraw(1));
        PassLevels(20);
        Assert.Equal("需登录2天", Withdraw(1));

        // Tier(9) is indexed across the concatenated signin, basic and work groups. Its refusal
        // names wallet level 3, and the selected item also shows the tips box with the same level
        // text.
        Assert.Equal("需要钱包3级（当前0级）", Withdraw(9));
        wk_WalletWindowChooseItem choose = Part(Tier(9), "isChoose").GetComponent<wk_WalletWindowChooseItem>();
        Assert.True(choose.TipsBoxs.activeSelf);
        Assert.Equal("需钱包等级：3级（当前0级）", choose.lbLevel.text);
        // 4500 experience lands exactly on wallet level 3. The work tests show levels at 1000,
        // 2500 and 4500 total experience.
        BraleTecWorkData.addExp(4500);
        Assert.Equal("提现成功", Withdraw(9));
        Assert.Equal("53001", LastPost("userCash").GetString("goods_id"));
        BraleTecWorkData.addExp(9000);
        Assert.Equal("提现新人专享0.3元后，可提现。", Withdraw(10));
    }

    [Fact]
    public void BothWalletsShowTheServersRefusals()
    {
        StartGame();
        // With the work system closed, the older wallet pays plain amounts and the large wallet's
        // rules stay as tested here.
        BraleTecWorkData.isOpen = false;
        SignIn();
        braleTecData.addCash(20);
        braleTecData.addMissonSpeed(35);
        PassLevels(10);
        UIUserInfo._ins.gotoWallatWindow();
        // Code -19 carries finish and need counts, and the client turns them into the video tips
        // window instead of a toast.
        Server.SetReply("userCash", "{\"code\":-19,\"msg\":\"\",\"data\":{\"finish\":2,\"need\":5}}");
        Wallet.btnTixianEvent();
        Assert.True(MenuManager.Instance.walletVideoTipsWindow.activeSelf);
        Assert.Equal("需累积观看视频广告<color=#EB564F>5次</color>，当前次数<color=#EB564F>2次</color>.",
            MenuManager.Instance.walletVideoTipsWindow.GetComponent<walletVideoTipsWindow>().lbDescribe.text);

        UIUserInfo._ins.gotoMiniWallet();
        // Both wallets are run through the same four refusals, each paired with its own request
        // code and withdraw action.
        foreach ((string code, Action withdraw) in new (string, Action)[] { ("userCash", () => Withdraw(0)), ("gameCash", () => MiniWithdraw(1)) })
        {
            Assert.Equal("今日已提现", Refused(code, "{\"code\":-14,\"msg\":\"今日已提现\"}", withdraw));
            // A null reply and a -2 with an unrecognised message both fall back to the generic
            // failure toast. Only the recognised -2 message gets its own text.
            Assert.Equal("提现失败！", Refused(code, null, withdraw));
            Assert.Equal("微信未实名认证", Refused(code, "{\"code\":-2,\"msg\":\"V2 not verified\"}", withdraw));
            Assert.Equal("提现失败！", Refused(code, "{\"code\":-2,\"msg\":\"busy\"}", withdraw));
        }
        // No refusal writes a history entry or counts a tier as withdrawn.
        Assert.Empty(braleTecWalletData.myWalleData());
        Assert.Equal(0, braleTecTixianData.getMyTixianData(0));

        // With the work system closed the older wallet pays its plain amounts and keeps the cash.
        Assert.Equal("2元", Part(MiniTier(3), "textBox/lbCash").GetComponent<Text>().text);
        MiniWithdraw(1);
        Assert.Equal(1, braleTecTixianData.getMyTixianData(1));
        Assert.Equal("$20.00", Mini.lbCash.text);
    }

    [Fact]
    public void ClosingTheWalletInGuideStepOneShowsTheNextMask()
    {
        StartGame();
        NewplayerMaskMgr mask = NewplayerMaskMgr._Ins;
        braleTecData.addNewPlayerGuide();
        UIUserInfo._ins.gotoWallatWindow();
        MenuManager.Instance.WalletWindow.SetActive(false);
        Assert.True(mask.b_Mask.gameObject.activeSelf);
        // Closing the wallet at guide step one moves the guide to step two and points the mask at
        // the second target.
        Assert.Same(mask.targetList[1], mask.b_Mask.Target);
        Assert.Equal(2, braleTecData.getNewPlayerGuide());
    }

    [Fact]
    public void MiniWalletWithdrawsTheSelectedTierAndTakesTheCashOff()
    {
        StartGame();
        SignIn();
        braleTecData.addCash(1);
        braleTecData.addMissonSpeed(35);
        UIUserInfo._ins.gotoMiniWallet();
        Assert.Equal("$1.00", Mini.lbCash.text);
        Assert.Equal("0.5元", Part(MiniTier(1), "textBox/lbCash").GetComponent<Text>().text);

        MiniWithdraw(1);
        Assert.Equal(50, LastPost("gameCash").GetInt("amount"));
        Assert.Equal(-0.5f, braleTecWalletData.myWalleData().Last().cashNum);
        Assert.Equal("$0.50", Mini.lbCash.text);
        // A used mini wallet tier is hidden, not locked.
        Assert.False(MiniTier(1).gameObject.activeSelf);
    }

    [Fact]
    public void MiniWalletOpensOnTierThreeWithItsAmount()
    {
        StartGame();
        SignIn();
        braleTecData.addCash(1);
        BraleTecWorkData.addExp(4500);
        UIUserInfo._ins.gotoMiniWallet();
        Mini.btnTixianEvent();
        // At wallet level 3 the mini wallet opens on tier 3, so pressing withdraw without a click
        // posts that tier's 30.
        Assert.Equal(30, LastPost("gameCash").GetInt("amount"));
        Assert.Equal(1, braleTecTixianData.getMyTixianData(3));
    }

    [Fact]
    public void MiniWalletChecksDayNoticeTaskProgressAndWalletLevel()
    {
        StartGame();
        UIUserInfo._ins.gotoMiniWallet();
        Mini.btnTixianEvent();
        Assert.True(MenuManager.Instance.authorizationWindow.activeSelf);

        SignIn();
        // The mini wallet checks the balance, then the day, then the notice setting. DataUpdate is
        // what lets the day rule pass, and isEnabledNotice plus a frame lets the notice rule pass.
        Assert.Equal("再努力一下就能兑换了！", MiniWithdraw(0));
        braleTecData.addCash(30);
        braleTecCommonData.isOpenNotice = false;
        Assert.Equal("明天再来就能提现了哦", MiniWithdraw(0));
        braleTecData.DataUpdate();
        Assert.Equal("打开通知才能领取哦", MiniWithdraw(0));
        AsMgr.ins.isEnabledNotice();
        Engine.Step();
        MiniWithdraw(0);
        Assert.Equal(1, braleTecTixianData.getMyTixianData(0));
        // 30 - 0.3 = 29.7 after tier 0.
        Assert.Equal(29.7f, braleTecData.getCash());

        Assert.Equal("新手豪礼进度不够哦！", MiniWithdraw(2));
        Assert.Equal("钱包等级不足！", MiniWithdraw(3));
        BraleTecWorkData.addExp(4500);
        MiniWithdraw(3);
        Assert.Equal(1, braleTecTixianData.getMyTixianData(3));
        // Tier 3 is paid without touching the cash, while tier 6 then takes 20 off: 29.7 becomes
        // 9.7.
        Assert.Equal(29.7f, braleTecData.getCash());
        MiniWithdraw(6);
        Assert.Equal(1, braleTecTixianData.getMyTixianData(6));
        Assert.Equal(9.7f, braleTecData.getCash());
    }

    [Fact]
    public void WalletHistoryListsEveryEntryReusingRows()
    {
        StartGame();
        UIUserInfo._ins.gotoWallatWindow();
        Wallet.OpenWalletDataListWindow();
        walletDataWindow history = MenuManager.Instance.walletDataWindow.GetComponent<walletDataWindow>();
        Transform rows = history.walletDataView_Contect;
        Assert.Equal("当前版本1.0.0", history.lbVersion.text);
        // With no history the list holds only its row template, left inactive.
        Assert.False(rows.GetChild(0).gameObject.activeSelf);
        MenuManager.Instance.walletDataWindow.SetActive(false);

        MenuManager.Instance.showReward_Sp1(0.5f);
        SignIn();
        PassLevels(10);
        Wallet.btnTixianEvent();
        Wallet.OpenWalletDataListWindow();
        // The template row is reused for the first entry, so two entries give exactly two
        // children, not three.
        Assert.Equal(2, rows.childCount);
        string[] seen = Enumerable.Range(0, 2).Select(i => rows.GetChild(i).GetComponent<WalletDataItem>())
            .Select(r => r.gameObject.activeSelf + " " + r.lbType.text + " " + r.lbCash.text + " " + r.lbDataTime.text).ToArray();
        walletData[] saved = braleTecWalletData.myWalleData().ToArray();
        // Rows follow the saved order, a reward first and then the withdrawal, each with its sign
        // and stored time.
        Assert.Equal(new[] { "True 福利红包 +0.5 " + saved[0].DataTime, "True 提现 -0.3 " + saved[1].DataTime }, seen);
    }

    [Fact]
    public void DoneTiersAndServerCashRulesAreKept()
    {
        // Two server cash rules, both asking for level 2, replace the built-in first tiers for
        // this run.
        string rules = "[{\"id\":1,\"level\":2,\"money\":30,\"sign_day\":1},{\"id\":2,\"level\":2,\"money\":50,\"sign_day\":1}]";
        Server.SetReply("gameSetting", "{\"code\":0,\"msg\":\"\",\"data\":{\"timestemp\":" + DateTimeOffset.Now.ToUnixTimeMilliseconds()
            + ",\"game_setting\":{\"user_cash_rule\":" + rules + "}}}");
        StartGame();
        SignIn();
        braleTecData.addCash(2);
        UIUserInfo._ins.gotoWallatWindow();
        Assert.Equal("需通关第2关", Withdraw(0));
        PassLevels(2);
        Withdraw(0);
        Withdraw(1);
        // Once both server tiers are done, the next tier's level and cash are taken as 99 and 0.5.
        Assert.Equal(99, braleTecTixianData.NowPassLevel);
        Assert.Equal(0.5f, braleTecTixianData.NowPassCash);
        Assert.Equal("需通关第99关", Withdraw(2));

        // After a restart without the server rules the built-in rule for tier 2 (level 80)
        // applies, while tier 1 stays done from the save.
        Restart();
        StartGame();
        UIUserInfo._ins.gotoWallatWindow();
        Assert.True(Part(Tier(1), "isLock").activeSelf);
        Assert.True(Part(Tier(2), "isChoose").activeSelf);
        Assert.Equal("需通关第80关", Withdraw(2));

        Restart();
        // A saved list holding only an ID leaves tier 0 open and chosen, and the store is
        // rewritten with 14 entries.
        PlayerPrefs.SetString("braleTec_QMPPL_UserData_TixianDemoData", "[{\"ID\":1}]");
        StartGame();
        UIUserInfo._ins.gotoWallatWindow();
        Assert.False(Part(Tier(0), "isLock").activeSelf);
        Assert.True(Part(Tier(0), "isChoose").activeSelf);
        Assert.Equal(14, SimpleJson.SimpleJson.DeserializeObject<JsonArray>(PlayerPrefs.GetString("braleTec_QMPPL_UserData_TixianDemoData")).Count);
    }

    static WalletWindowMenu2 Wallet => MenuManager.Instance.WalletWindow.GetComponent<WalletWindowMenu2>();

    static WalletWindowMenu Mini => MenuManager.Instance.miniWalletWindow.GetComponent<WalletWindowMenu>();

    /// <summary>
    /// The three button groups are joined in signin, basic, work order, so one index walks through
    /// all tiers.
    /// </summary>
    static Button Tier(int i) => Wallet.Signin_TixianButtons.Concat(Wallet.Basic_TixianButtons).Concat(Wallet.Work_TixianButtons).ElementAt(i);

    static Button MiniTier(int i) => Mini.TixianButtons[i];

    static GameObject Part(Button tier, string path) => tier.transform.Find(path).gameObject;

    static void SignIn()
    {
        AsMgr.ins.OnWX_login();
        // One frame lets the login result be applied before the test goes on.
        Engine.Step();
    }

    static void PassLevels(int n)
    {
        for (int i = 0; i < n; i++)
        {
            braleTecData.levelUp();
        }
    }

    static string Withdraw(int tier)
    {
        // The click selects the tier first, since btnTixianEvent acts on the current selection.
        Tier(tier).onClick.Invoke();
        Wallet.btnTixianEvent();
        return LastNews();
    }

    static string MiniWithdraw(int tier)
    {
        MiniTier(tier).onClick.Invoke();
        Mini.btnTixianEvent();
        return LastNews();
    }

    static string Refused(string code, string reply, Action withdraw)
    {
        Server.SetReply(code, reply);
        withdraw();
        return LastNews();
    }

    static int Posts(string code)
    {
        // The count is taken under the list's lock, so it comes from one consistent state of the
        // recorded requests.
        lock (Server.Requests)
        {
            return Server.Requests.Count(r => r.Key == code);
        }
    }

    static JsonObject LastPost(string code)
    {
        lock (Server.Requests)
        {
            // Last throws when no request with the code was recorded, which fails the test.
            return SimpleJson.SimpleJson.DeserializeObject<JsonObject>(Server.Requests.Last(r => r.Key == code).Value);
        }
    }
}
