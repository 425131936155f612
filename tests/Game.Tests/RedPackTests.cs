/*
 * Exercises the reward flows of the running game with the same GameTest fixture: quick red packs,
 * floating bubble packs and their counter, the cash window that flies a reward into the balance,
 * the level-won window, the prize wheel with its tickets and milestone boxes, the welfare tap game
 * and the new-player pack. Small static helpers read the newest wallet entry, lives, the
 * video-call count and today's mission counts, so each test can compare state before and after an
 * action. Most flows pay only once Engine.Step delivers a video result, and many end by closing
 * the cash window, which CloseCash waits for.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Red packs, the cash window, level won and failed, the prize wheel, the welfare tap game.</summary>
public class RedPackTests : GameTest
{
    static MenuManager M => MenuManager.Instance;
    /// <summary>
    /// Newest wallet entry; Last() throws on an empty wallet, so tests read it only after a
    /// payment.
    /// </summary>
    static walletData Last => braleTecWalletData.myWalleData().Last();
    static int Lives => PlayerPrefs.GetInt("Lifes");
    static int Videos => PlatformStandIn.Calls.Count(c => c.StartsWith("showVideoAd"));
    /// <summary>
    /// Count for a mission type on day index 0.
    /// </summary>
    static int Today(string type) => braleTecDayMissonData.GetDay_MissonData(0, type);
    static string Label(GameObject w, string name) => w.transform.Find(name).GetComponent<Text>().text;
    /// <summary>
    /// Parses a label's text as a float after trimming the trailing currency character; a label
    /// without a number throws.
    /// </summary>
    static float Amount(GameObject w, string name) => float.Parse(Label(w, name).TrimEnd('元'));

    static void CloseCash()
    {
        // Closing starts the fly-to-balance animation; the window gets up to 5 s of play to
        // deactivate.
        M.cashWindow.GetComponent<cashWindow>().CloseWindow();
        Assert.True(Engine.StepUntil(() => !M.cashWindow.activeSelf, 5));
    }

    [Fact]
    public void QuickRedPackPaysAfterTheVideoUntilNoneAreLeft()
    {
        StartGame();
        // The cash window isn't open when the tap returns. The step that delivers the video pays
        // 0.70 to 1.00, logs a wallet entry of the same amount, counts one linghongbao for today
        // and starts a 180 s wait. The remaining-count label updates a step later.
        UIUserInfo._ins.gotoQuickRedPack();
        Assert.False(M.cashWindow.activeSelf);
        Engine.Step();
        float cash = braleTecData.getCash();
        Assert.InRange(cash, 0.70f, 1.00f);
        Assert.Equal(("领红包", cash), (Last.type, Last.cashNum));
        Assert.Equal(cash.ToString("0.00") + "元", Label(M.cashWindow, "lbRedPackNum"));
        Assert.Equal(1, Today("linghongbao"));
        Assert.Equal(180, Mathf.CeilToInt(braleTecQuickRedPackData.GetQuickRedPack_waitTime()));
        Engine.Step();
        Assert.Equal("剩余4次", UIUserInfo._ins.lbRedPack_TimeTips.text);

        // Each tap comes a second after the last, past the gap that refuses quick repeats; the 180
        // s wait doesn't block them. After five, the sixth is refused and requests no video.
        for (int i = 0; i < 4; i++)
        {
            Engine.StepSeconds(1);
            UIUserInfo._ins.gotoQuickRedPack();
            Engine.Step();
        }
        Assert.Equal(5, Today("linghongbao"));
        int videos = Videos;
        UIUserInfo._ins.gotoQuickRedPack();
        Assert.Equal("请明天再来", LastNews());
        Assert.Equal(videos, Videos);
    }

    [Fact]
    public void BubbleShowsAfterThreeToSevenSecondsDriftsAcrossAndHides()
    {
        StartGame();
        GameObject bubble = PopoRedPack._ins.btnPopo;
        // The bubble is still hidden at 2.75 s and shows by 7.05 s, entering at x ±400 on one of
        // five rows 100 apart. After 15.4 s more, its x times -start.x exceeds 350 × 400, so it
        // has crossed beyond 350 on the other side at full scale.
        Engine.StepSeconds(2.75f);
        Assert.False(bubble.activeSelf);
        Assert.True(Engine.StepUntil(() => bubble.activeSelf, 4.3f));
        Vector3 start = bubble.transform.localPosition;
        Assert.Equal(400, Math.Abs(start.x));
        Assert.Contains(start.y, new float[] { -200, -100, 0, 100, 200 });
        Engine.StepSeconds(15.4f);
        Assert.Equal(Vector3.one, bubble.transform.localScale);
        Assert.True(bubble.transform.localPosition.x * -start.x > 350 * 400);

        // Tapping opens the red-pack window with a 0.70 to 1.00 amount while popoCash reads 0.
        // Hiding takes the bubble away within 0.6 s, and it doesn't return within 20 s.
        PopoRedPack._ins.gotoRedPack();
        PopoRedPack._ins.hide();
        Assert.True(M.redPackCashWindow.activeSelf);
        Assert.InRange(Amount(M.redPackCashWindow, "lbDoubleCash"), 0.70f, 1.00f);
        Assert.Equal(0f, braleTecCommonData.popoCash);
        Engine.StepSeconds(0.6f);
        Assert.False(bubble.activeSelf);
        Engine.StepSeconds(20);
        Assert.False(bubble.activeSelf);
    }

    [Fact]
    public void RedPackWindowPaysDoubleOrClosesThenOpensTheNextQueuedThenTheWonWindow()
    {
        StartGame();
        // Two queued packs and a pass game type; after three taps, the close button shows only
        // once 3 s have passed.
        braleTecData.addPopoRedPack(2);
        braleTecCommonData.gameType = "pass";
        GameObject w = M.redPackCashWindow;
        GetRedPackCash redPack = w.GetComponent<GetRedPackCash>();
        PopoRedPack._ins.gotoRedPack();
        PopoRedPack._ins.gotoRedPack();
        PopoRedPack._ins.gotoRedPack();
        float first = Amount(w, "lbDoubleCash");
        Assert.False(redPack.btnClose.activeSelf);
        Engine.StepSeconds(3);
        Assert.True(redPack.btnClose.activeSelf);

        // Doubling pays after the video step, records a bubble entry, drops the queue from 2 to 1
        // and hands over to the cash window.
        redPack.doubleGetCash();
        Engine.Step();
        Assert.Equal(("泡泡红包", first, first), (Last.type, Last.cashNum, braleTecData.getCash()));
        Assert.Equal(1, braleTecData.GetPopoRedPack());
        Assert.False(w.activeSelf);
        CloseCash();

        // The next queued red pack works out its own amount: the paid one cleared the pending one.
        Assert.True(w.activeSelf);
        float second = Amount(w, "lbDoubleCash");
        Assert.InRange(second, 0.70f, 1.00f);
        // The first baseGetCash leaves the amount and shows no window ad. The second shows one and
        // closes the window; because gameType is pass, it opens the level-complete menu without
        // paying, so cash stays at the first amount.
        redPack.baseGetCash();
        Assert.Equal(second, Amount(w, "lbDoubleCash"));
        Assert.DoesNotContain("showWindowAD()", PlatformStandIn.Calls);
        redPack.baseGetCash();
        Assert.Contains("showWindowAD()", PlatformStandIn.Calls);
        Assert.False(w.activeSelf);
        Assert.True(GameEvent.Instance.MenuComplete.activeSelf);
        Assert.Equal(first, braleTecData.getCash());
    }

    [Fact]
    public void BubbleCounterShowsItsCountAndPaysOneBubbleAfterAVideo()
    {
        StartGame();
        GameObject counter = GameObject.Find("Canvas/PopoReward");
        // The label is x followed by the queued count. Opening with one queued sends a click
        // statistic, pays one bubble after the video step and shows the cash window.
        braleTecData.addPopoRedPack(1);
        Engine.Step();
        Assert.Equal("x1", Label(counter, "lbPopoReward"));
        counter.GetComponent<PopoReward>().OpenRedPack();
        Assert.Contains("statisticalYMEvents({\"evenid\":\"video_qipaohongbao_click\",\"value\":\"1\"})", PlatformStandIn.Calls);
        Engine.Step();
        Assert.Equal("泡泡红包", Last.type);
        Assert.InRange(braleTecData.getCash(), 0.70f, 1.00f);
        Assert.True(M.cashWindow.activeSelf);
        Engine.Step();
        Assert.Equal("x0", Label(counter, "lbPopoReward"));

        // With none queued, opening requests no video; adding nine shows the full label while the
        // Animator's PopoNum reads 5.
        int videos = Videos;
        counter.GetComponent<PopoReward>().OpenRedPack();
        Assert.Equal(videos, Videos);
        braleTecData.addPopoRedPack(9);
        Engine.Step();
        Assert.Equal("已满", Label(counter, "lbPopoReward"));
        Assert.Equal(5, counter.GetComponent<Animator>().integers["PopoNum"]);
    }

    [Fact]
    public void CashWindowShowsTheRewardThenFliesItToTheBalanceAndGoesOn()
    {
        StartGame();
        // A head sprite is set so the top avatar can be checked. 1 already held plus the 0.5
        // reward shows 1.50 in both balance labels.
        MenuManager.headImg = (Sprite)Resources.Load("png/head", typeof(Sprite));
        braleTecData.addCash(1);
        braleTecCommonData.gameType = "Fail";
        M.showReward_Sp1(0.5f);
        GameObject w = M.cashWindow;
        Assert.Equal(("0.50元", "1.50元", "1.50元", "游客"), (Label(w, "lbRedPackNum"), Label(w, "lbCashNum"), Label(w, "lbTopCashNum"), Label(w, "TopuserName")));
        Assert.Same(MenuManager.headImg, w.GetComponent<cashWindow>().Topuser_Head.sprite);

        // Closing spawns 20 flying red-pack animations, plays the cash sound and adds a +0.50 item
        // to the panel's top cash UI. Because gameType was Fail, the failed menu opens, and
        // gameType is then emptied; a step later the animations are gone.
        w.GetComponent<cashWindow>().CloseWindow();
        Engine.Step();
        Assert.Equal(20, w.GetComponentsInChildren<redPackShowAni>().Length);
        Assert.True(Engine.StepUntil(() => !w.activeSelf, 5));
        Assert.Contains(SoundBase.Instance.getCashWav, SoundBase.Instance.GetComponent<AudioSource>().played);
        TopCashItem top = UIUserInfo._ins.TopCashUI.GetComponentInChildren<TopCashItem>();
        Assert.Equal("+0.50", top.transform.Find("lbCash").GetComponent<Text>().text);
        Assert.True(GameEvent.Instance.MenuFailed.activeSelf);
        Assert.Equal("", braleTecCommonData.gameType);
        Engine.Step();
        Assert.Empty(w.GetComponentsInChildren<redPackShowAni>(true));

        // The next cash window shows its backdrop again.
        M.showReward_Sp1(0.5f);
        Assert.True(w.GetComponent<Image>().enabled);
    }

    [Fact]
    public void LevelWonShowsTheRewardCountsItAndGoesToTheNextLevel()
    {
        StartGame();
        // With 2 stars and a pass game, ShowWin shows the same 0.70 to 1.00 amount in both labels.
        // It counts one challenge for today and for mission 3, and empties gameType.
        mainscript.Instance.stars = 2;
        braleTecCommonData.gameType = "pass";
        GameEvent.Instance.ShowWin();
        GameObject w = GameEvent.Instance.MenuComplete;
        GameWinWindow win = w.GetComponent<GameWinWindow>();
        float cash = float.Parse(Label(w, "lbCash").Replace("本次获得：", "").TrimEnd('元'));
        Assert.InRange(cash, 0.70f, 1.00f);
        Assert.Equal(cash, Amount(w, "lbDoubleCash"));
        Assert.Equal((1, 1, ""), (Today("tiaozhan"), BraleTecWorkData.GetMissonProgress(3), braleTecCommonData.gameType));
        Assert.False(win.btnClose.activeSelf);
        Engine.StepSeconds(3);
        Assert.True(win.btnClose.activeSelf);
        // After the window's animation, 1.5 s plays the hit sound twice, matching the two stars
        // set above.
        win.OnAnimationFinished();
        Engine.StepSeconds(1.5f);
        AudioSource sound = SoundBase.Instance.GetComponent<AudioSource>();
        Assert.Equal(2, sound.played.Count(c => c == SoundBase.Instance.hit));

        // Taking the base reward saves 2 stars for level 1, which unlocks level 2, and sets the
        // shown and opened level to 2 while loading. The panel instance is replaced once loading
        // finishes.
        win.baseGetCash();
        Assert.True(M.Loading.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("Level.001.StarsCount"));
        Assert.False(LevelsMap.IsLevelLocked(2));
        Assert.Contains(SoundBase.Instance.click, sound.played);
        Assert.Equal((2, 2), (PlayerPrefs.GetInt("QMPPL_ShowLevel"), PlayerPrefs.GetInt("QMPPL_OpenLevel")));
        UIUserInfo panel = UIUserInfo._ins;
        Assert.True(Engine.StepUntil(() => UIUserInfo._ins != panel));
        Engine.Step();
        Assert.Equal("关卡:第2关", UIUserInfo._ins.lbLevel.text);

        // The white bag skips the window and goes straight on: level 100 opens map level 100.
        braleTecData.showLevel = 99;
        // From level 99 the win moves straight to 100 without the window and counts no further
        // challenge.
        braleTecCommonData.isBraletec_WhiteBag = true;
        panel = UIUserInfo._ins;
        GameEvent.Instance.ShowWin();
        Assert.True(Engine.StepUntil(() => UIUserInfo._ins != panel));
        Assert.Equal((100, 100), (PlayerPrefs.GetInt("QMPPL_ShowLevel"), PlayerPrefs.GetInt("QMPPL_OpenLevel")));
        Assert.Equal(1, Today("tiaozhan"));
    }

    [Fact]
    public void LevelWonDoublePaysAfterAVideoThenGoesToTheNextLevel()
    {
        StartGame();
        GameEvent.Instance.ShowWin();
        GameObject w = GameEvent.Instance.MenuComplete;
        float cash = Amount(w, "lbDoubleCash");
        // Doubling keeps the window open until the video step, then pays the same amount as a
        // level entry and marks isLevelComplete. Closing the cash window then advances to level 2
        // and clears the flag.
        w.GetComponent<GameWinWindow>().doubleGetCash();
        Assert.True(w.activeSelf);
        Engine.Step();
        Assert.Equal(("闯关红包", cash, cash), (Last.type, Last.cashNum, braleTecData.getCash()));
        Assert.True(braleTecCommonData.isLevelComplete);
        Assert.False(w.activeSelf);
        Assert.True(M.cashWindow.activeSelf);

        UIUserInfo panel = UIUserInfo._ins;
        CloseCash();
        Assert.True(Engine.StepUntil(() => UIUserInfo._ins != panel));
        Assert.Equal(2, braleTecData.showLevel);
        Assert.False(braleTecCommonData.isLevelComplete);
    }

    /// <summary>Runs a spin to its end: the wheel stops on a sector and that sector's prize is paid.</summary>
    static int Spin(turnTableWindow w)
    {
        // State before the spin; k is 2 while a wheel double is pending, because the next prize is
        // then expected doubled.
        int lives = Lives, b0 = braleTecData.getBoostNum(0), b1 = braleTecData.getBoostNum(1), k = braleTecData.Get_turnTable_Double() ? 2 : 1;
        float cash = braleTecData.getCash();
        // Reward and cash windows are closed first, so the asserts below see only what this spin
        // opened.
        M.rewardWindows.ForEach(r => r.SetActive(false));
        M.cashWindow.SetActive(false);
        // closeWindow during a spin leaves the window open; the spin gets up to 15 s to come to
        // rest.
        w.closeWindow();
        Assert.True(w.gameObject.activeSelf);
        Assert.True(Engine.StepUntil(() => w.CurState == turnTableWindow.State.None, 15));
        // The turned angle is 360 minus z, split into eight 45° sectors: z = 270 gives 90 and
        // sector 2. The wheel must stop within 1° of a sector centre.
        float turned = (360 - w.turnTable.eulerAngles.z) % 360;
        int sector = (int)Math.Round(turned / 45) % 8;
        Assert.InRange(Math.Abs(turned - Math.Round(turned / 45) * 45), 0, 1);
        // The thousands digit picks the prize kind. 1xxx adds id minus 1000 lives and opens reward
        // window id minus 1001; 2xxx pays cash. 4001 and 4002 add a boost and open window 3 or 4,
        // and 9001 opens window 5 with the double tip.
        int id = Sy_JsonData.GetTurnTableRewardDataList()[sector].id;
        Assert.Equal(id == 9001, w.doubleTips.activeSelf);
        if (id / 1000 == 1)
        {
            Assert.Equal(lives + (id - 1000) * k, Lives);
            Assert.True(M.rewardWindows[id - 1001].activeSelf);
        }
        else if (id / 1000 == 2)
        {
            // Cash runs from 0.21 to 0.30 for 2001 and from 0.70 to 1.00 otherwise (min / 0.7
            // gives the top), times k, with 0.001 slack for float error.
            float min = id == 2001 ? 0.21f : 0.70f;
            Assert.InRange(braleTecData.getCash() - cash, min * k - 0.001f, min / 0.7f * k + 0.001f);
            Assert.Equal("转盘红包", Last.type);
            Assert.True(M.cashWindow.activeSelf);
        }
        else
        {
            int slot = id == 9001 ? 5 : id - 4001 + 3;
            Assert.True(M.rewardWindows[slot].activeSelf);
            Assert.Equal((b0 + (id == 4001 ? k : 0), b1 + (id == 4002 ? k : 0)), (braleTecData.getBoostNum(0), braleTecData.getBoostNum(1)));
        }
        return id;
    }

    [Fact]
    public void WheelSpinsOnATicketPaysItsSectorAndUnlocksTheMilestoneBoxes()
    {
        StartGame();
        UIUserInfo._ins.gotoZhuanPan();
        Engine.Step();
        turnTableWindow w = M.turnTableWindow.GetComponent<turnTableWindow>();
        Turntable_OtherBox box1 = w.otherBoxes[0], box2 = w.otherBoxes[1];
        // A fresh wheel shows two tickets, box 1 paying 0.5 at 2 spins, and an empty bar; each
        // spin fills the bar by 0.1.
        Assert.Equal(("转盘券X2", "0.5元", "2次", 0f), (w.lbQuanNum.text, box1.lbRewardNum.text, box1.lbProcessNum.text, w.barProgress.fillAmount));

        w.startTurn();
        Assert.Equal("转盘券X1", w.lbQuanNum.text);
        Spin(w);
        Assert.Equal(0.1f, w.barProgress.fillAmount, 4);
        Assert.False(box1.BGLight.activeSelf);
        w.startTurn();
        Spin(w);
        Assert.Equal((2, 2, 0.2f), (braleTecData.Get_turnTable_ProcessNum(), Today("zuanpan"), w.barProgress.fillAmount));
        Assert.True(box1.BGLight.activeSelf && box1.BGRedPoint.activeSelf);
        Assert.False(box1.ImgPass.activeSelf);

        // Box 1 pays 0.5 only once: its second tap and the still-locked box 2 add no wallet entry.
        float cash = braleTecData.getCash();
        int entries = braleTecWalletData.myWalleData().Count;
        box1.passOtherBox();
        box1.passOtherBox();
        box2.passOtherBox();
        Assert.Equal(cash + 0.5f, braleTecData.getCash(), 3);
        Assert.Equal(entries + 1, braleTecWalletData.myWalleData().Count);
        Assert.Equal(("转盘宝箱", 0.5f), (Last.type, Last.cashNum));
        Assert.True(M.cashWindow.activeSelf && box1.ImgPass.activeSelf);
        Assert.False(box2.BGLight.activeSelf);

        // Without tickets a spin costs a video; a third spin fills the second segment.
        w.startTurn();
        // With no tickets left, startTurn waits for a video instead of spinning; its step uses one
        // of the 10 ad spins, leaving 9.
        Assert.Equal(turnTableWindow.State.None, w.CurState);
        Engine.Step();
        Assert.Equal(9, braleTecData.get_Turntable_AdProcess());
        Spin(w);
        Assert.Equal(0.3f, w.barProgress.fillAmount, 4);
        w.closeWindow();
        Assert.False(w.gameObject.activeSelf);
    }

    [Fact]
    public void WheelTicketsComeFromVideosWhileAdSpinsLastAndTheDailyResetTopsThemUp()
    {
        StartGame();
        UIUserInfo._ins.gotoZhuanPan();
        Engine.Step();
        turnTableWindow w = M.turnTableWindow.GetComponent<turnTableWindow>();
        // AddQuan pays a ticket after a video and also uses an ad spin, 10 to 9.
        w.AddQuan();
        Engine.Step();
        Assert.Equal(("转盘券X3", 9), (w.lbQuanNum.text, braleTecData.get_Turntable_AdProcess()));
        // The loops drain tickets and ad spins, so startTurn refuses with the out-for-today
        // message and AddQuan requests no video.
        while (braleTecData.use_turnTable_QuanNum()) { }
        while (braleTecData.get_Turntable_AdProcess() > 0) { braleTecData.del_Turntable_AdProcess(); }
        int videos = Videos;
        w.startTurn();
        Assert.Equal(("今天次数用完，请明天再来", "转盘券X0"), (LastNews(), w.lbQuanNum.text));
        w.AddQuan();
        Assert.Equal(videos, Videos);

        // A server clock one day ahead makes the next start a new day, which restores 10 ad spins
        // and two tickets.
        Server.Clock = () => DateTimeOffset.Now.AddDays(1);
        Restart();
        StartGame();
        Assert.True(Engine.StepUntil(() => braleTecData.get_Turntable_AdProcess() == 10));
        UIUserInfo._ins.gotoZhuanPan();
        Assert.Equal("转盘券X2", M.turnTableWindow.GetComponent<turnTableWindow>().lbQuanNum.text);
    }

    [Fact]
    public void WheelLeavesOutTheDoubleWhileOneIsPendingAndDoublesTheNextPrize()
    {
        StartGame();
        UIUserInfo._ins.gotoZhuanPan();
        Engine.Step();
        turnTableWindow w = M.turnTableWindow.GetComponent<turnTableWindow>();
        var rows = Sy_JsonData.GetTurnTableRewardDataList();
        // The weights live in the shared row list, so zeroing all but 9001 forces the double. Then
        // 1003 wins against 9001 at weight 1000, because a pending double is left out of the draw.
        // Its 3 lives doubled give 6.
        rows.ForEach(r => r.weight = r.id == 9001 ? 1 : 0);
        w.startTurn();
        Assert.Equal(9001, Spin(w));
        Assert.True(braleTecData.Get_turnTable_Double());

        rows.Single(r => r.id == 9001).weight = 1000;
        rows.Single(r => r.id == 1003).weight = 1;
        w.startTurn();
        Assert.Equal(1003, Spin(w));
        Assert.Equal(6, Lives);
        Assert.False(braleTecData.Get_turnTable_Double());
    }

    /// <summary>One try of the tap game: a tap a frame until the bar reaches fill (and a strike showed, if asked).</summary>
    static bool Play(ClickRewardWindow g, float fill, bool strike)
    {
        // Each try reopens the window and taps to start it; after a step a 3 s countdown shows,
        // during which the bar doesn't move.
        g.gameObject.SetActive(true);
        g.inputOk();
        Engine.Step();
        Assert.Equal("3", g.lbWaitTime.text);
        Engine.StepSeconds(3.1f);
        Assert.False(g.lbWaitTime.gameObject.activeSelf);
        bool struck = false;
        // One tap a frame until the window closes by itself, or until the bar reaches fill and,
        // when strike is asked, a strike tip has appeared.
        while (g.gameObject.activeSelf && (g.Imgprogress.fillAmount < fill || strike && !struck))
        {
            g.inputOk();
            struck |= g.Imgprogress.GetComponentsInChildren<strikeTipsAni>().Length > 0;
            Engine.Step();
        }
        // All strike tips are hidden after 0.4 s and the window closes within 8 s. The welfare
        // wait is then cleared so the next try can start.
        Engine.StepSeconds(0.4f);
        Assert.DoesNotContain(g.Imgprogress.GetComponentsInChildren<strikeTipsAni>(true), t => t.gameObject.activeSelf);
        Assert.True(Engine.StepUntil(() => !g.gameObject.activeSelf, 8));
        braleTecFuliData.delFuli_waitTime(600);
        return struck;
    }

    [Fact]
    public void WelfareTapGameRewardsTheTapsAfterAVideoAndCountdown()
    {
        StartGame();
        UIUserInfo._ins.gotoClickReward();
        ClickRewardWindow g = M.ClickRewardWindow.GetComponent<ClickRewardWindow>();
        // Three plays a day. Starting one counts it, starts the 600 s wait, and shows the mask and
        // countdown with the welfare sound.
        Assert.Equal("今日剩余：3", g.lbPlayTime.text);
        g.inputOk();
        Engine.Step();
        Assert.Equal(("今日剩余：2", 600), (g.lbPlayTime.text, Mathf.CeilToInt(braleTecFuliData.GetFuli_waitTime())));
        Assert.True(g.maskBG.activeSelf && g.lbWaitTime.gameObject.activeSelf);
        Assert.Contains(SoundBase.Instance.fuliWav, SoundBase.Instance.GetComponent<AudioSource>().played);
        // A tap during the countdown leaves the bar at 0. With no later taps the game ends with
        // the try-again message and no lives, yet today and mission 4 still count one play.
        g.inputOk();
        Assert.Equal(0, g.Imgprogress.fillAmount);
        Engine.StepSeconds(3.1f);
        Assert.True(g.WaitTimeStart.activeSelf);
        Assert.False(g.maskBG.activeSelf);
        Assert.True(Engine.StepUntil(() => !g.gameObject.activeSelf, 8));
        Assert.Equal("还差一点,下次继续努力", LastNews());
        Assert.Equal((1, 1, 0), (Today("fuli"), BraleTecWorkData.GetMissonProgress(4), Lives));
        Assert.False(UIUserInfo._ins.rewardClick_RedPoint.activeSelf);

        // Reopening during the wait is refused and closes the window.
        g.gameObject.SetActive(true);
        g.inputOk();
        Assert.Equal("活动尚未开始", LastNews());
        Assert.False(g.gameObject.activeSelf);
        braleTecFuliData.delFuli_waitTime(600);

        // Reaching 0.21 of the bar earns one life and reward window 0; filling it with a strike
        // adds two lives and a welfare cash pack.
        Play(g, 0.21f, false);
        Assert.Equal(1, Lives);
        Assert.True(M.rewardWindows[0].activeSelf);
        Assert.True(Play(g, 1, true));
        Assert.Equal(3, Lives);
        Assert.Equal("福利红包", Last.type);
        Assert.InRange(braleTecData.getCash(), 0.70f, 1.00f);
        Assert.True(M.cashWindow.activeSelf);
        Assert.Equal(3, Today("fuli"));

        // With three plays used, a fourth is refused without requesting a video.
        int videos = Videos;
        g.gameObject.SetActive(true);
        g.inputOk();
        Assert.Equal("请明天再来", LastNews());
        Assert.False(g.gameObject.activeSelf);
        Assert.Equal(videos, Videos);
    }

    [Fact]
    public void NewPlayerRedPackOpensAtStartPaysSixtySixAndItsCashWindowStartsTheTutorial()
    {
        StartGame();
        NewplayerMaskMgr guide = NewplayerMaskMgr._Ins;

        // The new-player pack opens on first start with its close button hidden. Taking it pays 66
        // at once, sets the guide step to 9 and calls UploadforNewplay. Its cash window shows the
        // tutorial mask only once closed, and a restart doesn't reopen the pack.
        GameObject w = M.newPlayer_RedPackWindow;
        Assert.True(w.activeSelf);
        Assert.False(w.GetComponent<newPlayer_RedPackWindow>().btnClose.activeSelf);
        w.GetComponent<newPlayer_RedPackWindow>().doubleGetCash();
        Assert.Equal(("新人红包", 66f, 66f, 9), (Last.type, Last.cashNum, braleTecData.getCash(), braleTecData.getNewPlayerGuide()));
        Assert.Contains("UploadforNewplay(0)", PlatformStandIn.Calls);
        Assert.False(w.activeSelf);
        Assert.Equal("66.00元", Label(M.cashWindow, "lbRedPackNum"));
        Assert.False(guide.b_Mask.gameObject.activeSelf);
        CloseCash();
        Assert.True(guide.b_Mask.gameObject.activeSelf);

        Restart();
        StartGame();
        Assert.False(M.newPlayer_RedPackWindow.activeSelf);
    }
}
