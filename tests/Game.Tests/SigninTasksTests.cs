/*
 * Checks the daily sign-in window, the streak reward, the wallet's check-in track, the new-player
 * task window and the withdrawal tips on the main HUD. Days pass by moving Server.Clock forward
 * and relaunching with PlayOnDay, so each test sees what the loading step's daily reset keeps and
 * clears. Windows are opened through UIUserInfo handlers. Reopen toggles a window so it refreshes
 * its labels from saved data. Task rows are found by the start of their tip text, and progress is
 * driven both through saved counters and through the row buttons.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SigninTasksTests : GameTest
{
    /// <summary>
    /// These properties are evaluated on each access, so after a restart they follow the current
    /// MenuManager.Instance.
    /// </summary>
    static MenuManager Menu => MenuManager.Instance;
    static signinWindow Signin => Menu.signinWindow.GetComponent<signinWindow>();
    static NewPlayerGift Gift => Menu.NewPlayerGift.GetComponent<NewPlayerGift>();

    /// <summary>Starts the game again on the n-th day after today, so loading runs the daily reset.</summary>
    static void PlayOnDay(int n)
    {
        // The offset is always taken from now, not from the last call, so PlayOnDay(2) right after
        // PlayOnDay(1) is one day later. The clock is set before Restart so the relaunch reads it.
        Server.Clock = () => DateTimeOffset.Now.AddDays(n);
        Restart();
        StartGame();
    }

    static void Reopen(GameObject window)
    {
        // Toggling active runs Unity's OnEnable on the window again, and one step lets it settle.
        window.SetActive(false);
        window.SetActive(true);
        Engine.Step();
    }

    static UIMissonItem Row(string tips)
    {
        // First throws when no row's tip starts with the text, so a missing task fails the test
        // here.
        return Gift.MissonView_Contect.GetComponentsInChildren<UIMissonItem>().First(r => r.lbTips.text.StartsWith(tips));
    }

    static string[] Shown()
    {
        // GetComponentsInChildren without true skips inactive rows, so only shown tasks are
        // listed.
        return Gift.MissonView_Contect.GetComponentsInChildren<UIMissonItem>().Select(r => r.lbTips.text).ToArray();
    }

    static T Tip<T>(string name) where T : Component
    {
        return UIUserInfo._ins.transform.Find(name).GetComponent<T>();
    }

    [Fact]
    public void DailySigninPaysTheDaysRewardAndMovesOnTheNextDay()
    {
        StartGame();
        // A fresh player has not signed in today, so the red point shows.
        Assert.True(UIUserInfo._ins.signin_RedPoint.activeSelf);
        UIUserInfo._ins.gotoSigninWindow();
        Engine.Step();
        Assert.Equal("连续签到10天可获得提现机会", Signin.lbMaxDay.text);
        Assert.Equal("newAnimation", Signin.dragonBones.animation.lastAnimationName);
        Assert.True(Signin.signinItemList[0].chooseMask.activeSelf);
        Assert.False(Signin.signinItemList[1].chooseMask.activeSelf || Signin.signinItemList[1].GetMask.activeSelf);

        // The first day's reward pays 1 in cash. It then opens the cash window in place of the
        // sign-in window and clears the red point.
        Signin.getSigninReward();
        Engine.Step();
        Assert.Equal(1f, braleTecData.getCash());
        Assert.Equal("签到奖励", braleTecWalletData.myWalleData().Last().type);
        Assert.True(Menu.cashWindow.activeSelf);
        Assert.False(Menu.signinWindow.activeSelf);
        Assert.False(UIUserInfo._ins.signin_RedPoint.activeSelf);
        UIUserInfo._ins.gotoSigninWindow();
        Engine.Step();
        Assert.True(Signin.signinItemList[0].GetMask.activeSelf);
        // A second claim on the same day is refused with a news text.
        Signin.getSigninReward();
        Assert.Equal("今日奖励已经领取", LastNews());

        // The next day the first slot stays taken and the second becomes the chosen one; its
        // reward raises cash from 1 to 3, so that slot pays 2.
        PlayOnDay(1);
        Assert.True(UIUserInfo._ins.signin_RedPoint.activeSelf);
        UIUserInfo._ins.gotoSigninWindow();
        Engine.Step();
        Assert.True(Signin.signinItemList[0].GetMask.activeSelf);
        Assert.True(Signin.signinItemList[1].chooseMask.activeSelf);
        Signin.getSigninReward();
        Engine.Step();
        Assert.Equal(3f, braleTecData.getCash());
    }

    [Fact]
    public void SigninStreakGrowsBreaksAndStaysFullAndTheListEnds()
    {
        StartGame();
        UIUserInfo._ins.gotoSigninWindow();
        // The streak check-in is separate from the daily reward: it adds one day to the count and
        // refuses a second try the same day.
        Signin.getContinueSigninReward();
        Engine.Step();
        Assert.Equal("签到成功", LastNews());
        Assert.Equal("已连续签到1/10天", Signin.lbContinueDay.text);
        Signin.getContinueSigninReward();
        Assert.Equal("今日已签到,连续签到可获得红包", LastNews());

        // Day 1 keeps the streak at 1/10. Day 2 skips a day after the last check-in, so the streak
        // falls to 0/10.
        PlayOnDay(1);
        UIUserInfo._ins.gotoSigninWindow();
        Engine.Step();
        Assert.Equal("已连续签到1/10天", Signin.lbContinueDay.text);
        PlayOnDay(2);
        UIUserInfo._ins.gotoSigninWindow();
        Engine.Step();
        Assert.Equal("已连续签到0/10天", Signin.lbContinueDay.text);

        // Days 3 to 12 claim both rewards ten days in a row; each step lets the claim settle
        // before the window is opened again.
        for (int day = 3; day <= 12; day++)
        {
            PlayOnDay(day);
            UIUserInfo._ins.gotoSigninWindow();
            Signin.getSigninReward();
            Engine.StepSeconds(1);
            UIUserInfo._ins.gotoSigninWindow();
            Signin.getContinueSigninReward();
            Engine.Step();
        }
        Assert.Equal("恭喜你完成签到奖励，奖励信息已提交", LastNews());
        Assert.Equal("已连续签到10/10天", Signin.lbContinueDay.text);
        // 1+2+3+4+5+6+8 = 29, one term for each paid daily slot across the twelve claims; claims
        // past the last slot add nothing, and the next try is refused.
        Assert.Equal(1 + 2 + 3 + 4 + 5 + 6 + 8, braleTecData.getCash());
        Assert.False(UIUserInfo._ins.signin_RedPoint.activeSelf);
        Signin.getSigninReward();
        Assert.Equal("你已经领取全部奖励", LastNews());

        // Day 14 skips day 13, yet a full 10/10 streak does not drop, and another check-in reports
        // that the request is already submitted.
        PlayOnDay(14);
        UIUserInfo._ins.gotoSigninWindow();
        Engine.Step();
        Assert.Equal("已连续签到10/10天", Signin.lbContinueDay.text);
        Signin.getContinueSigninReward();
        Assert.Equal("提交已申请，等待审核", LastNews());
    }

    /// <summary>Check-in rows as the wallet window holds them (WalletWindowMenu2 fills that window's tiers).</summary>
    /// <summary>The check-in track's rows on the wallet's sign-in tiers.</summary>
    static wallet_signinItem[] TrackRows()
    {
        // Passing true includes inactive rows, so they can be fetched before the wallet window is
        // first opened.
        return Menu.WalletWindow.GetComponentsInChildren<wallet_signinItem>(true);
    }

    [Fact]
    public void CheckInTrackShowsTheLevelThenTheLoginDaysAndSignsIn()
    {
        StartGame();
        wallet_signinItem[] rows = TrackRows();
        UIUserInfo._ins.gotoWallatWindow();
        Engine.Step();
        // Row 0 first asks for level 10, and its sign-in button stays hidden until that level is
        // passed.
        Assert.Equal("需通关第<color=#EB564F>10</color>关", rows[0].lbDay.text);
        Assert.False(rows[0].BtnSignin.activeSelf);
        for (int i = 0; i < 10; i++)
        {
            // Ten level-ups reach level 10, so after a reopen row 0 shows the login-day count and
            // row 1 the next gate at level 30.
            braleTecData.levelUp();
        }
        Reopen(Menu.WalletWindow);
        Assert.Equal("需登录1天 <color=#EB564F>(1/1)</color>", rows[0].lbDay.text);
        Assert.Equal("需通关第<color=#EB564F>30</color>关", rows[1].lbDay.text);
        // On login day 1 the sign-in passes at once, with no video ad.
        rows[0].Signin();
        Assert.True(braleTecSigninData.isPass());
        Assert.DoesNotContain("showVideoAd(0)", PlatformStandIn.Calls);

        PlayOnDay(1);
        // The rows are fetched again after the relaunch rather than reusing the earlier array.
        rows = TrackRows();
        UIUserInfo._ins.gotoWallatWindow();
        Engine.Step();
        // On login day 2 the sign-in does not pass at once; it passes only after a step, once the
        // video ad call has gone out.
        Assert.Equal("需登录1天 <color=#EB564F>(2/1)</color>", rows[0].lbDay.text);
        Assert.Equal(2, braleTecSigninData.today());
        Assert.False(braleTecSigninData.isPass());
        rows[0].Signin();
        Assert.False(braleTecSigninData.isPass());
        Engine.Step();
        Assert.Contains("showVideoAd(0)", PlatformStandIn.Calls);
        Assert.True(braleTecSigninData.isPass());
    }

    [Fact]
    public void CheckInTrackWaitsForThePassedDayAndTheWithdrawalAndCapsVideos()
    {
        StartGame();
        PlayOnDay(1);
        // Day 0 had no sign-in, so this relaunch still counts login day 1, and only a passed day
        // moves the count on.
        Assert.Equal(1, braleTecSigninData.today());
        TrackRows()[0].Signin();
        PlayOnDay(2);
        Assert.Equal(2, braleTecSigninData.today());
        TrackRows()[0].Signin();
        Engine.Step();
        // Day 3 stays on login day 2 although day 2 was passed. The count moves to 3 on day 4 only
        // after the withdrawal for tier 0 completes.
        PlayOnDay(3);
        Assert.Equal(2, braleTecSigninData.today());
        braleTecTixianData.TixianComPlete(0);
        // Sixteen additions stop at 15, and a full count lights the red point; the next day's
        // reset returns the count to 0/15.
        for (int i = 0; i < 16; i++)
        {
            braleTecSigninData.AddSigninVideoNum();
        }
        Assert.Equal("15/15", braleTecSigninData.lbProressTips());
        Assert.True(braleTecSigninData.showRedPoint());
        PlayOnDay(4);
        Assert.Equal(3, braleTecSigninData.today());
        Assert.Equal("0/15", braleTecSigninData.lbProressTips());
    }

    [Fact]
    public void NewPlayerTasksShowTodaysProgressGoAndClaim()
    {
        StartGame();
        UIUserInfo._ins.gotoNewPalyerWindow();
        Engine.Step();
        // Day 1 lists seven tasks, each with its day-1 target.
        Assert.Equal(new[] { "通关3关", "累计获得6颗星星", "观看3次视频", "转动转盘2次", "完成1次福利游戏", "领取2次红包", "挑战关卡3次" }, Shown());
        Assert.Equal("提现进度+5", Row("通关").lbprogress.text);
        Assert.Equal("0/3", Row("观看").lbSbr.text);
        Row("观看").toVideo();
        Engine.Step();
        Assert.Equal("1/3", Row("观看").lbSbr.text);

        // Two stars on each of levels 1 to 3 meet both the three-level task and the six-star task
        // (3 × 2 = 6); the window reads them on reopen.
        PlayerPrefsMapProgressManager map = new PlayerPrefsMapProgressManager();
        for (int level = 1; level <= 3; level++)
        {
            map.SaveLevelStarsCount(level, 2);
        }
        Reopen(Menu.NewPlayerGift);
        UIMissonItem pass = Row("通关");
        Assert.Equal("3/3", pass.lbSbr.text);
        Assert.Equal("6/6", Row("累计").lbSbr.text);
        Assert.False(pass.btnPass.gameObject.activeSelf);
        Assert.True(pass.btnGetMisson.gameObject.activeSelf);
        // Claiming adds the row's 5 points. The fill of 5/35 × 0.38 shows that the first 35 points
        // span 0.38 of the bar.
        pass.toReceive();
        Engine.Step();
        Assert.Equal("任务完成", LastNews());
        Assert.Equal("提现进度：5", Gift.lbProgress.text);
        Assert.Equal(5f / 35 * 0.38f, Gift.missonProgress.fillAmount, 4);
        Reopen(Menu.NewPlayerGift);
        // A claimed row shows btnStop, and pressing it only reports that the reward is already
        // taken.
        Assert.True(Row("通关").btnStop.gameObject.activeSelf);
        Assert.False(Row("通关").btnGetMisson.gameObject.activeSelf);
        Row("通关").isCompelet();
        Assert.Equal("任务奖励已经领取", LastNews());

        // Each go button opens the window where its counter is earned; the wheel and challenge
        // buttons also close the task window.
        Row("转动").toFisish();
        Assert.True(Menu.turnTableWindow.activeSelf);
        Assert.False(Menu.NewPlayerGift.activeSelf);
        UIUserInfo._ins.gotoNewPalyerWindow();
        Row("完成").toFisish();
        Assert.True(Menu.ClickRewardWindow.activeSelf);
        UIUserInfo._ins.gotoNewPalyerWindow();
        Row("领取").toFisish();
        Assert.True(Menu.redPackCashWindow.activeSelf);
        Row("挑战").toPass();
        Assert.False(Menu.NewPlayerGift.activeSelf);
    }

    [Fact]
    public void TasksFollowTheDayPlayedOnTheFirstAndSecondDay()
    {
        StartGame();
        UIUserInfo._ins.gotoNewPalyerWindow();
        Engine.Step();
        Assert.Equal("通关3关", Shown()[0]);
        // On day 1 the day-2 tab is refused as not started, and switching with false stays on day
        // 1.
        Assert.True(Gift.btnDayList[0].chooseImg.activeSelf);
        Gift.btnDayList[1].btnSwitch.onClick.Invoke();
        Assert.Equal("活动未开始", LastNews());
        Gift.switchDayMissonData_LR(false);
        Assert.Equal("通关3关", Shown()[0]);

        PlayOnDay(1);
        UIUserInfo._ins.gotoNewPalyerWindow();
        Engine.Step();
        // On the second launch day the targets double (6 levels), the second tab is chosen and the
        // day line sits at x = -133.
        Assert.Equal("通关6关", Shown()[0]);
        Assert.True(Gift.btnDayList[1].chooseImg.activeSelf);
        Assert.Equal(-133f, Gift.dayLine.GetComponent<RectTransform>().anchoredPosition.x);
        Row("观看").toVideo();
        Engine.Step();
        Assert.Equal("1/6", Row("观看").lbSbr.text);
        Gift.btnDayList[2].btnSwitch.onClick.Invoke();
        Assert.Equal("活动未开始", LastNews());
        // Switching back shows day 1's tasks with day-1 targets, and today's video counted only
        // for day 2. A past day refuses videos and go buttons as expired and leaves the task
        // window open.
        Gift.switchDayMissonData_LR(true);
        Assert.Equal("通关3关", Shown()[0]);
        Assert.Equal("0/3", Row("观看").lbSbr.text);
        Row("观看").toVideo();
        Assert.Equal("活动已过期", LastNews());
        Row("转动").toFisish();
        Assert.Equal("活动已过期", LastNews());
        Assert.True(Menu.NewPlayerGift.activeSelf);
    }

    /// <summary>Meets every task of the day (levels and stars on the map, videos through the task, the
    /// other counters as the wheel, welfare, red pack and level windows add them) and claims them.</summary>
    static void CompleteAndClaim(int day, int claims)
    {
        // Doing 3 × day of each meets every target: that many levels at 2 stars, entries of each
        // counter type, and videos spaced one second apart.
        for (int level = 1; level <= 3 * day; level++)
        {
            new PlayerPrefsMapProgressManager().SaveLevelStarsCount(level, 2);
        }
        foreach (string type in new[] { "zuanpan", "fuli", "linghongbao", "tiaozhan" })
        {
            for (int i = 0; i < 3 * day; i++)
            {
                braleTecDayMissonData.addDay_MissonData(type);
            }
        }
        UIUserInfo._ins.gotoNewPalyerWindow();
        Engine.Step();
        for (int i = 0; i < 3 * day; i++)
        {
            Row("观看").toVideo();
            Engine.StepSeconds(1);
        }
        // Only the first claims rows, in shown order, are claimed, and each must show its claim
        // button.
        foreach (UIMissonItem row in Gift.MissonView_Contect.GetComponentsInChildren<UIMissonItem>().Take(claims))
        {
            Assert.True(row.btnGetMisson.gameObject.activeSelf);
            row.toReceive();
        }
        Engine.Step();
    }

    [Fact]
    public void ClaimedTasksFillTheWithdrawalProgressAndUnlockItsTiers()
    {
        StartGame();
        // Day 1's seven tasks give 35 points, which reaches the first tier, fills 0.38 of the bar
        // and sets mission pass 1.
        CompleteAndClaim(1, 7);
        Assert.Equal("提现进度：35", Gift.lbProgress.text);
        Assert.Equal(0.38f, Gift.missonProgress.fillAmount, 4);
        Assert.Equal(1, braleTecData.getMissonPass(1));
        Assert.Equal(0, braleTecData.getMissonPass(2));
        Reopen(Tip<QuickWalletTipsItem>("QuickWalletTipsItem1").gameObject);
        Assert.Equal("提现进度 35/35", Tip<QuickWalletTipsItem>("QuickWalletTipsItem1").lbTips.text);

        PlayOnDay(1);
        CompleteAndClaim(2, 7);
        // Day 2 brings the total to 70, which is 35 of the 65 points from 35 to 100, so the fill
        // is 0.38 plus 35/65 of the next 0.56.
        Assert.Equal(35f / 65 * 0.56f + 0.38f, Gift.missonProgress.fillAmount, 4);
        PlayOnDay(2);
        // Day 3 claims six rows (30 points) to reach 100. That fills 0.94 = 0.38 + 0.56 and sets
        // mission pass 2.
        CompleteAndClaim(3, 6);
        Assert.Equal("提现进度：100", Gift.lbProgress.text);
        Assert.Equal(0.94f, Gift.missonProgress.fillAmount, 4);
        Assert.Equal(1, braleTecData.getMissonPass(2));
        Reopen(Tip<QuickWalletTipsItem>("QuickWalletTipsItem2").gameObject);
        Assert.Equal("提现进度 100/100", Tip<QuickWalletTipsItem>("QuickWalletTipsItem2").lbTips.text);
    }

    [Fact]
    public void WithdrawalTipsShowProgressNextDayLevelGateAndWorkAmount()
    {
        StartGame();
        Assert.Equal("提现进度 0/35", Tip<QuickWalletTipsItem>("QuickWalletTipsItem1").lbTips.text);
        Assert.Equal("提现进度 0/100", Tip<QuickWalletTipsItem>("QuickWalletTipsItem2").lbTips.text);
        Tip<QuickWalletTipsItem>("QuickWalletTipsItem1").gotoMissonWindow();
        Assert.True(Menu.NewPlayerGift.activeSelf);

        QuickWalletTipsItem_NextDay next = Tip<QuickWalletTipsItem_NextDay>("QuickWalletTipsItem_NextDay");
        // Before sign-in misson2 shows and misson1 stays hidden, and misson1 still stays hidden
        // after login until the next day.
        Assert.False(next.misson1.activeSelf);
        Assert.True(next.misson2.activeSelf);
        next.gotoOpenNotice();
        Assert.Contains("openNotice(0)", PlatformStandIn.Calls);
        AsMgr.ins.OnWX_login();
        Engine.Step();
        Reopen(next.gameObject);
        Assert.False(next.misson1.activeSelf);
        next.gotoWalletWindow();
        Assert.True(Menu.WalletWindow.activeSelf);
        Menu.WalletWindow.SetActive(false);

        NeedToTixIan need = Tip<NeedToTixIan>("NeedToTixIan");
        // Below level 10 the wallet stays closed and a news text names the gate.
        Assert.Equal("0.3元", need.lbCash.text);
        Assert.Equal("0/10", need.lbNeedLevel.text);
        need.GotoWallet();
        Assert.Equal("通过第10关即可提现，请继续努力", LastNews());
        Assert.False(Menu.WalletWindow.activeSelf);
        for (int i = 0; i < 10; i++)
        {
            braleTecData.levelUp();
        }
        Engine.Step();
        Assert.Equal("10/10", need.lbNeedLevel.text);
        need.GotoWallet();
        Assert.True(Menu.WalletWindow.activeSelf);

        Text work = UIUserInfo._ins.transform.Find("BottomPanel/btnWorking").GetComponent<btSceneWorking>().lbTips;
        Assert.Equal("可领取0.3元", work.text);
        // The working button's amount moves from 0.3 to 2 after TixianComPlete(6).
        braleTecTixianData.TixianComPlete(6);
        Engine.Step();
        Assert.Equal("可领取2元", work.text);

        PlayOnDay(1);
        Assert.True(Tip<QuickWalletTipsItem_NextDay>("QuickWalletTipsItem_NextDay").misson1.activeSelf);
    }
}
