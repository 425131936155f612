/*
 * Exercises the wallet work canvas driven by CanvasWorkingMgr: the main window's free and video
 * money, timed jobs, missions, the get-money window and the level-up animation and window. Each
 * test calls StartGame and reaches windows through Mgr, whose instance changes when the game scene
 * loads again, so the helpers look it up on every use. Time is advanced with Engine.Step and
 * StepSeconds. ComeBack simulates leaving and restarting with a backdated exit time and a shifted
 * server day, which drives the time-away and daily-reset rules. Experience feeds wallet levels at
 * 1000, 2500, 4500 and 7000 total, as the asserted labels show.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The wallet work system: its canvas, main window, jobs, missions, get-money and level-up windows.</summary>
public class WorkTests : GameTest
{
    static CanvasWorkingMgr Mgr { get { return CanvasWorkingMgr._ins; } }
    static wk_MainWindow Main { get { return Mgr.MainWindow.GetComponent<wk_MainWindow>(); } }
    static wk_GetMoneyWindow GetMoney { get { return Mgr.getMoneyWindow.GetComponent<wk_GetMoneyWindow>(); } }
    static wk_levelUPWindow LevelUp { get { return Mgr.levelUPWindow.GetComponent<wk_levelUPWindow>(); } }

    static T[] Rows<T>(GameObject window) where T : Component
    {
        // Each window lists its entries under the Item_Contect child, and rows come back in child
        // order.
        Transform list = window.transform.Find("Item_Contect");
        return Enumerable.Range(0, list.childCount).Select(i => list.GetChild(i).GetComponent<T>()).ToArray();
    }

    static void OpenMain()
    {
        Mgr.ShowMainWindow();
        // One frame lets the window fill its labels before the test reads them.
        Engine.Step();
    }

    /// <summary>Leaves the game (paused then killed, or quit on another day) and comes back after seconds away, on the server's day given.</summary>
    void ComeBack(double secondsAway, int days = 0)
    {
        // Same day: the game is paused before the restart, which is how time away is counted.
        // Another day: the game quits instead.
        if (days == 0)
        {
            Engine.Pause(true);
        }
        else
        {
            Engine.Quit();
        }
        // The exit time is written backdated by secondsAway in the local DateTime.ToString format,
        // which the restart reads back as time away.
        PlayerPrefs.SetString("DateOfExit", DateTime.Now.AddSeconds(-secondsAway).ToString());
        // Shifting the server clock by whole days is what triggers the daily reset on the next
        // start.
        Server.Clock = () => DateTimeOffset.Now.AddDays(days);
        Restart();
        StartGame();
    }

    [Fact]
    public void CanvasOpensTheMainWindowAfterTheGuideAndTheTimeAwayShortensTheTimers()
    {
        StartGame();
        Assert.False(Mgr.MainWindow.activeSelf);
        // The canvas opens the main window by itself only after the guide has passed two steps.
        braleTecData.addNewPlayerGuide();
        braleTecData.addNewPlayerGuide();
        OpenMain();
        Main.FreeMoney();
        GetMoney.GetBasic();
        Engine.StepSeconds(3.5f);
        Main.GotoWorking();
        Engine.Step();
        Rows<wk_WorkItem>(Mgr.WorkingWindow)[0].PlayWork();
        float online = BraleTecWorkData.OnlineTime;
        Engine.StepSeconds(2);
        // Two seconds into the five-minute job: 300 - 2 = 298 s, shown as 04:58.
        Assert.Equal("04:58", Rows<wk_WorkItem>(Mgr.WorkingWindow)[0].lbTimeNum.text);
        Assert.InRange(BraleTecWorkData.OnlineTime - online, 1.9f, 2.1f);
        float freeWait = BraleTecWorkData.AddWaitTime;
        // The free money wait starts at 120 s, and about 3.5 + 2 seconds plus frames have already
        // passed.
        Assert.InRange(freeWait, 110, 117);

        ComeBack(100);
        Assert.True(Mgr.MainWindow.activeSelf);
        // The 100 s away come off the wait, with up to 3 s more for the frames of the restart.
        Assert.InRange(BraleTecWorkData.AddWaitTime, freeWait - 103, freeWait - 100);
        Assert.StartsWith("下次免费取钱：00:1", Main.lbFree_WaitTime.text);
        // One of the three daily free tries was used before leaving.
        Assert.Equal("今日剩余2次", Main.lbFreeTime.text);
        Main.GotoWorking();
        Engine.StepSeconds(1);
        // 298 s left at the pause, 100 s away: the resumed job keeps its own countdown.
        Assert.Matches("^03:1[5-8]$", Rows<wk_WorkItem>(Mgr.WorkingWindow)[0].lbTimeNum.text);

        // A level won loads the game scene again: the time away is not taken off a second time.
        SceneManager.LoadScene("game");
        // Two frames let the reloaded scene build its new canvas.
        Engine.Step(2);
        Main.GotoWorking();
        Engine.Step();
        // The wider range allows for the extra frames since the first check. A repeated deduction
        // would put the timer near 01:3x.
        Assert.Matches("^03:1[0-8]$", Rows<wk_WorkItem>(Mgr.WorkingWindow)[0].lbTimeNum.text);
    }

    [Fact]
    public void DailyResetRefillsTheTriesAndClearsTheMissionsOncePerDay()
    {
        StartGame();
        braleTecData.addNewPlayerGuide();
        braleTecData.addNewPlayerGuide();
        OpenMain();
        Main.FreeMoney();
        GetMoney.GetBasic();
        Engine.StepSeconds(3.5f);
        Main.VideoMoney();
        Engine.StepSeconds(3.5f);
        // Mission 1 counts video money uses; one use is recorded before the day changes.
        Assert.Equal(1, BraleTecWorkData.GetMissonProgress(1));

        // A day later the level is kept, the tries are back to 3 and 10, and mission progress is
        // cleared to 0/3.
        ComeBack(3600, 1);
        Assert.Equal("1级", Main.lbLevel.text);
        Assert.Equal("今日剩余3次", Main.lbFreeTime.text);
        Assert.Equal("今日剩余10次", Main.lbVideoTime.text);
        Main.GotoMisson();
        Engine.Step();
        Assert.Equal("0/3", Rows<wk_missonItem>(Mgr.missonWindow)[1].lbDoingText.text);

        // Winning a level loads the game scene again in the same run: no second reset, no second opening.
        Main.FreeMoney();
        SceneManager.LoadScene("game");
        Engine.Step(2);
        // The reload opens no main window, and the free try spent just before it is still spent.
        Assert.False(Mgr.MainWindow.activeSelf);
        OpenMain();
        Assert.Equal("今日剩余2次", Main.lbFreeTime.text);

        // From level 40 on the daily free tries rise to 20.
        PlayerPrefs.SetInt("QMPPL_ShowLevel", 40);
        ComeBack(3600, 2);
        Assert.Equal("今日剩余20次", Main.lbFreeTime.text);
        ComeBack(10, 2);
        Main.FreeMoney();
        // A free money use sets the wait to exactly 120 s.
        Assert.Equal(120, BraleTecWorkData.AddWaitTime);
    }

    [Fact]
    public void ALevelWonKeepsTheRunningJobTheOnlineTimeAndTheMissionProgress()
    {
        StartGame();
        OpenMain();
        Main.GotoWorking();
        Engine.Step();
        Rows<wk_WorkItem>(Mgr.WorkingWindow)[0].PlayWork();
        Engine.StepSeconds(10);
        GameEvent.Instance.ShowWin();
        // Collecting the win reward loads the game scene, which replaces the canvas manager;
        // StepUntil waits for the new instance.
        GameEvent.Instance.MenuComplete.GetComponent<GameWinWindow>().baseGetCash();
        CanvasWorkingMgr mgr = Mgr;
        Assert.True(Engine.StepUntil(() => Mgr != mgr));
        // The job had 300 s and ran 10, so about 290 s remain after the reload.
        Assert.InRange(BraleTecWorkData.workWaitTime, 289, 290.1f);
        Assert.InRange(BraleTecWorkData.OnlineTime, 10, 11);
        // Mission 3 counts levels won, so one win adds one.
        Assert.Equal(1, BraleTecWorkData.GetMissonProgress(3));
    }

    [Fact]
    public void MainWindowShowsTheWalletAndGivesFreeAndVideoMoney()
    {
        StartGame();
        OpenMain();
        Assert.Equal("0级", Main.lbLevel.text);
        Assert.Equal("钱包:0/1000", Main.lbExp.text);
        // Level 0 needs 1000 experience; the second label shows the target alone.
        Assert.Equal("1000", Main.lbExp2.text);
        Assert.Equal("今日剩余3次", Main.lbFreeTime.text);
        Assert.Equal("今日剩余10次", Main.lbVideoTime.text);
        Assert.True(Main.Free_RedPoint.activeSelf && Main.Work_RedPoint.activeSelf);
        Assert.False(Main.Misson_RedPoint.activeSelf);

        Main.FreeMoney();
        Assert.False(Mgr.MainWindow.activeSelf);
        int n = int.Parse(GetMoney.lbGetWallet.text.TrimStart('+'));
        Assert.InRange(n, 50, 99);
        // The doubled free money offer is twenty times the basic amount: 75 would show 1500.
        Assert.Equal(n * 20 + "", GetMoney.lbGetDoubleWallet.text);
        GetMoney.GetBasic();
        Engine.StepSeconds(3.5f);
        Assert.True(Mgr.MainWindow.activeSelf);
        Assert.Equal("钱包:" + n + "/1000", Main.lbExp.text);
        Assert.Equal("今日剩余2次", Main.lbFreeTime.text);
        // A free money use starts a 120 s wait, so the label shows 01:5x, and a second press is
        // refused with the remaining time.
        Assert.StartsWith("下次免费取钱：01:5", Main.lbFree_WaitTime.text);
        Assert.False(Main.Free_RedPoint.activeSelf);
        Main.FreeMoney();
        Assert.Matches("^01:5\\d后可再次取钱$", LastNews());

        Main.VideoMoney();
        Engine.Step();
        Assert.True(Mgr.levelUPAni.activeSelf);
        Assert.False(Mgr.MainWindow.activeSelf);
        Engine.StepSeconds(3.5f);
        LevelUp.gotoMainWindow();
        Assert.Equal("1级", Main.lbLevel.text);
        // A video gives 1500 experience: n + 1500 passes 1000, so level 1 shows with its next
        // target of 2500.
        Assert.Equal("钱包:" + (n + 1500) + "/2500", Main.lbExp.text);
        Assert.Equal("今日剩余9次", Main.lbVideoTime.text);
        Assert.Equal(1, BraleTecWorkData.GetMissonProgress(1));

        Main.GotoWorking();
        Main.GotoMisson();
        Main.GotoTixian();
        Assert.True(Mgr.WorkingWindow.activeSelf && Mgr.missonWindow.activeSelf && MenuManager.Instance.WalletWindow.activeSelf);
    }

    [Fact]
    public void MainWindowRefusesWhenNoTriesAreLeftAndAFailedVideoCostsNothing()
    {
        StartGame();
        OpenMain();
        // A video that is not watched leaves the level-up animation shut and keeps all 10 video
        // tries.
        PlatformStandIn.VideoWatched = false;
        Main.VideoMoney();
        Engine.Step();
        Assert.False(Mgr.levelUPAni.activeSelf);
        Assert.Equal(10, BraleTecWorkData.getVideoTime());

        for (int i = 0; i < 10; i++)
        {
            BraleTecWorkData.delVideoTime();
        }
        for (int i = 0; i < 3; i++)
        {
            BraleTecWorkData.useFreeTime();
        }
        // With every free and video try spent, both buttons are refused with a toast.
        BraleTecWorkData.DelFreeAddTime_WaitTime(-1);
        Main.FreeMoney();
        Assert.Equal("今天次数已用完，请明天再来", LastNews());
        Engine.StepSeconds(1);
        PlatformStandIn.Calls.Clear();
        Main.VideoMoney();
        Engine.Step();
        Assert.Equal("今日次数已经用完", LastNews());
        // No video is requested once the video tries are gone, and no other window opens.
        Assert.DoesNotContain("showVideoAd(0)", PlatformStandIn.Calls);
        Assert.True(Mgr.MainWindow.activeSelf);
        Assert.False(Mgr.getMoneyWindow.activeSelf || Mgr.levelUPAni.activeSelf);
    }

    [Fact]
    public void WorkJobsRunOneAtATimeAndPayWhenCollected()
    {
        StartGame();
        OpenMain();
        Main.GotoWorking();
        Engine.Step();
        wk_WorkItem[] rows = Rows<wk_WorkItem>(Mgr.WorkingWindow);
        Assert.Equal(new[] { "打工5分钟", "打工15分钟", "打工30分钟", "打工60分钟" }, rows.Select(r => r.lbTips.text));
        // The four jobs last 5, 15, 30 and 60 minutes and pay 300, 800, 1500 and 3000.
        Assert.Equal(new[] { "+300", "+800", "+1500", "+3000" }, rows.Select(r => r.lbWalletNum.text));
        Assert.All(rows, r => Assert.True(r.icon.sprite != null && r.btnPlay.activeSelf));

        rows[0].PlayWork();
        Assert.True(rows[0].btnDoing.activeSelf && !rows[0].btnPlay.activeSelf);
        Engine.StepSeconds(1);
        Assert.Equal("04:59", rows[0].lbTimeNum.text);
        rows[1].PlayWork();
        // A second job is refused while one is running, and its play button stays.
        Assert.Equal("一次只能进行一种打工", LastNews());
        Assert.True(rows[1].btnPlay.activeSelf);
        rows[0].Doing();
        Assert.Equal("打工中！", LastNews());

        Engine.StepSeconds(300);
        Assert.Equal("00:00", rows[0].lbTimeNum.text);
        // After the full 300 s the row switches to its collect button and the main window shows
        // the work red point.
        Assert.True(rows[0].btnGet.activeSelf && !rows[0].btnDoing.activeSelf);
        Assert.True(Main.Work_RedPoint.activeSelf);
        rows[0].Get();
        Assert.False(Mgr.WorkingWindow.activeSelf);
        Assert.Equal("+300", GetMoney.lbGetWallet.text);
        // A job's doubled offer is 1500, not five times 300 by rule; the mission test shows the
        // same 1500 for 600.
        Assert.Equal("1500", GetMoney.lbGetDoubleWallet.text);
        Assert.Equal(1, BraleTecWorkData.GetMissonProgress(2));

        GetMoney.GetDouble();
        Engine.StepSeconds(3.5f);
        // Doubling pays 1500, which reaches level 1, so the level-up window appears and has to be
        // left by gotoMainWindow.
        Assert.Equal(1500, BraleTecWorkData.getExp());
        LevelUp.gotoMainWindow();
        Main.GotoWorking();
        Assert.True(rows[0].btnPlay.activeSelf);
        // The collected job is free again, and another job can now start.
        rows[1].PlayWork();
        Assert.True(rows[1].btnDoing.activeSelf);
    }

    [Fact]
    public void MissionsShowProgressOpenTheirWindowAndPayOnce()
    {
        StartGame();
        OpenMain();
        Main.GotoMisson();
        Engine.Step();
        wk_missonItem[] rows = Rows<wk_missonItem>(Mgr.missonWindow);
        Assert.Equal(5, rows.Length);
        Assert.Equal("在线30分钟", rows[0].LbTips.text);
        Assert.Equal("+500", rows[0].lbWalletNum.text);
        Assert.Matches("^00:0\\d$", rows[0].lbDoingText.text);
        // Missions 1 to 4 show done/needed counts, while mission 0 shows online time as mm:ss.
        Assert.Equal(new[] { "0/3", "0/2", "0/3", "0/1" }, rows.Skip(1).Select(r => r.lbDoingText.text));

        // Each mission's Doing opens the place that advances it: row 2 the jobs, row 4 the click
        // reward window, row 3 only closes the list, and row 1 goes back to the main window.
        rows[2].Doing();
        Assert.True(Mgr.WorkingWindow.activeSelf && !Mgr.missonWindow.activeSelf);
        Main.GotoMisson();
        rows[4].Doing();
        Assert.True(MenuManager.Instance.ClickRewardWindow.activeSelf);
        Main.GotoMisson();
        rows[3].Doing();
        Assert.False(Mgr.missonWindow.activeSelf);
        Main.GotoMisson();
        rows[1].Doing();
        Assert.True(Mgr.MainWindow.activeSelf && !Mgr.missonWindow.activeSelf);

        // Three levels won (GameWinWindow counts mission 3).
        BraleTecWorkData.AddMissonProgress(3, 3);
        Engine.Step();
        Assert.True(Main.Misson_RedPoint.activeSelf);
        Main.GotoMisson();
        Assert.True(rows[3].btnGet.activeSelf);
        rows[3].Get();
        Assert.False(Mgr.missonWindow.activeSelf);
        Assert.Equal("+600", GetMoney.lbGetWallet.text);
        Assert.Equal("1500", GetMoney.lbGetDoubleWallet.text);
        GetMoney.GetBasic();
        Engine.StepSeconds(3.5f);
        Assert.Equal("钱包:600/1000", Main.lbExp.text);
        Assert.False(Main.Misson_RedPoint.activeSelf);
        Main.GotoMisson();
        // A paid mission shows its passed state and no collect button, and the red point clears.
        Assert.True(rows[3].btnPass.activeSelf && !rows[3].btnGet.activeSelf);

        // 1798 s of 1800 shows 29:58; 2.5 s later the 30 minutes are reached and the mission can
        // be collected.
        BraleTecWorkData.OnlineTime = 1798;
        OpenMain();
        Assert.Equal("29:58", rows[0].lbDoingText.text);
        Assert.False(rows[0].btnGet.activeSelf || Main.Misson_RedPoint.activeSelf);
        Engine.StepSeconds(2.5f);
        Assert.True(rows[0].btnGet.activeSelf && Main.Misson_RedPoint.activeSelf);
        rows[0].Get();
        Main.GotoMisson();
        Engine.Step();
        Assert.True(rows[0].btnPass.activeSelf && !rows[0].btnGet.activeSelf);
    }

    [Fact]
    public void GetMoneyAndLevelUpCountTheWalletUpAndTellTheNextWithdrawal()
    {
        StartGame();
        OpenMain();
        Main.FreeMoney();
        // The close button appears only after 3 s.
        Assert.False(GetMoney.btnClose.activeSelf);
        Engine.StepSeconds(3);
        Assert.True(GetMoney.btnClose.activeSelf);
        int n = int.Parse(GetMoney.lbGetWallet.text.TrimStart('+'));
        GetMoney.GetBasic();
        Engine.StepSeconds(3.5f);
        Assert.False(Mgr.levelUPWindow.activeSelf);
        Assert.True(Mgr.MainWindow.activeSelf);

        // Old level, new level, and "levels to go/withdrawal" or this level's withdrawal.
        string[] expected = { "0级1级 2/0.3", "1级2级 1/0.3", "2级3级 0.3" };
        WK_levelUPAni ani = Mgr.levelUPAni.GetComponent<WK_levelUPAni>();
        foreach (string e in expected)
        {
            Main.VideoMoney();
            Engine.Step(10);
            // The animation counts from the experience before the video, so it shows a value
            // between 100 and 1400 below the new total.
            int shown = int.Parse(ani.lbExp.text.Split(':', '/')[1]);
            Assert.InRange(shown, BraleTecWorkData.getExp() - 1400, BraleTecWorkData.getExp() - 100);
            Assert.Equal("newAnimation", ani.dragonBones.animation.lastAnimationName);
            Engine.StepSeconds(3);
            Assert.False(Mgr.levelUPAni.activeSelf);
            // The window shows either this level's withdrawal or the next one's, never both.
            Assert.True(LevelUp.nowLevelTips.activeSelf != LevelUp.nextLevelTips.activeSelf);
            Assert.Equal(e, LevelUp.lbOldLevel.text + LevelUp.lbNewLevel.text + " " + (LevelUp.nowLevelTips.activeSelf
                ? LevelUp.lbNowLevel_TixianTips.text : LevelUp.lbDelLevelTips.text + "/" + LevelUp.lbNextLevel_TixianTips.text));
            LevelUp.gotoMainWindow();
            Engine.StepSeconds(1);
        }
        // Three videos of 1500 each add 4500 to the free money n, and level 3's target is 7000.
        Assert.Equal("钱包:" + (n + 4500) + "/7000", Main.lbExp.text);

        // The last tier's wallet level, 20, is reached too.
        BraleTecWorkData.addExp(109000);
        Main.VideoMoney();
        Engine.StepSeconds(3.5f);
        Assert.Equal("19级20级 10", LevelUp.lbOldLevel.text + LevelUp.lbNewLevel.text + " " + LevelUp.lbNowLevel_TixianTips.text);
    }
}
