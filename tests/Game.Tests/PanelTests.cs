/*
 * Drives the running game through the GameTest fixture and checks the player panel reached through
 * UIUserInfo._ins: its labels and buttons, the windows its goto methods open, red dots, cooldowns,
 * sign-in, video and interstitial ad pacing, on-screen messages, sound, lives, level locks, the
 * tutorial mask and a few layout helpers. Each test begins with StartGame, sometimes after fixing
 * the server's gameSetting reply. It then calls game methods directly and advances time with
 * Engine.Step, StepSeconds or StepUntil before asserting. Restart followed by StartGame checks
 * what a relaunch keeps. PlatformStandIn.Calls records platform calls as strings, so counting
 * prefixes measures how often an ad or statistics call was made.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests : GameTest
{
    /// <summary>
    /// Read from UIUserInfo._ins on each use, so a test sees the current panel even after a level
    /// change replaces the instance.
    /// </summary>
    static UIUserInfo Panel
    {
        get { return UIUserInfo._ins; }
    }

    static MenuManager Menu
    {
        get { return MenuManager.Instance; }
    }

    /// <summary>
    /// Counts recorded calls whose text starts with the prefix; ending a prefix with "(" keeps it
    /// from matching a longer method name.
    /// </summary>
    static int Calls(string call)
    {
        return PlatformStandIn.Calls.Count(c => c.StartsWith(call));
    }

    /// <summary>Starts with the server giving no settings: the first-run ad defaults (every video a platform video).</summary>
    static void StartWithDefaultAds()
    {
        Server.SetReply("gameSetting", null);
        StartGame();
    }

    /// <summary>
    /// Reads activeSelf of the child at this path under the panel, so an inactive ancestor doesn't
    /// matter; a wrong path fails with a null reference.
    /// </summary>
    static bool Shown(string path)
    {
        return Panel.transform.Find(path).gameObject.activeSelf;
    }

    /// <summary>
    /// Finds objects by path under the cash window's parent, such as the life shop and its video
    /// button.
    /// </summary>
    static Transform Canvas(string path)
    {
        return Menu.cashWindow.transform.parent.Find(path);
    }

    [Fact]
    public void PanelShowsThePlayerAndItsButtonsFollowTheFlags()
    {
        StartGame();
        // A fresh start shows the default name, zero cash, level 1 and five quick red packs left,
        // with both red dots lit and Share hidden.
        Assert.Equal("游客", Panel.userName.text);
        Assert.Equal("0.00$", Panel.cashText.text);
        Assert.Equal("关卡:第1关", Panel.lbLevel.text);
        Assert.Equal("剩余5次", Panel.lbRedPack_TimeTips.text);
        Assert.True(Panel.signin_RedPoint.activeSelf);
        Assert.True(Panel.rewardClick_RedPoint.activeSelf);
        Assert.True(Shown("BottomPanel/btnSignin") && Shown("BottomPanel/btnWorking") && Shown("BottomPanel/btnQuickRedPack"));
        Assert.False(Shown("BottomPanel/btnShare"));

        // The panel is deactivated and reactivated so the flags are read again when it is enabled;
        // after that Share is expected shown and Signin hidden.
        braleTecCommonData.open_Share = true;
        braleTecCommonData.open_Signin = false;
        Panel.gameObject.SetActive(false);
        Panel.gameObject.SetActive(true);
        Assert.True(Shown("BottomPanel/btnShare"));
        Assert.False(Shown("BottomPanel/btnSignin"));

        // With isBraletec_WhiteBag set, all four bottom buttons are expected hidden, whatever
        // open_Share says.
        braleTecCommonData.isBraletec_WhiteBag = true;
        Panel.gameObject.SetActive(false);
        Panel.gameObject.SetActive(true);
        Assert.DoesNotContain(new[] { "btnSignin", "btnQuickRedPack", "btnWorking", "btnShare" }, b => Shown("BottomPanel/" + b));
    }

    [Fact]
    public void GotoButtonsOpenTheirWindows()
    {
        StartGame();
        // Every goto call runs before any window is checked, so opening one window must not close
        // the ones opened before it.
        Panel.gotoWallatWindow();
        Panel.gotoSigninWindow();
        Panel.gotoNewPalyerWindow();
        Panel.gotoZhuanPan();
        Panel.gotoMiniWallet();
        Panel.gotoClickReward();
        foreach (GameObject w in new[] { Menu.WalletWindow, Menu.signinWindow, Menu.NewPlayerGift, Menu.turnTableWindow, Menu.miniWalletWindow, Menu.ClickRewardWindow })
        {
            Assert.True(w.activeSelf, w.name);
        }
    }

    [Fact]
    public void ClickRewardRefusesAndTheRedDotsFollowTheirRules()
    {
        StartGame();
        // Resetting starts the welfare cooldown, so the click reward refuses with the not-started
        // message and its red dot stays off.
        braleTecFuliData.resetFuliWaitTime();
        Panel.gotoClickReward();
        Assert.Equal("活动尚未开始", LastNews());
        Panel.updataClickRewardPoint();
        Assert.False(Panel.rewardClick_RedPoint.activeSelf);

        // A reset wait is 600 s (the next test reads 590 after 10 s of play), so taking 600 off
        // ends the cooldown and the dot lights.
        braleTecFuliData.delFuli_waitTime(600);
        Panel.updataClickRewardPoint();
        Assert.True(Panel.rewardClick_RedPoint.activeSelf);
        // Three DelFuliTime calls use up the day's plays, matching the three the tap game allows.
        // The goto then refuses with the come-back-tomorrow message, the window stays closed and
        // the dot goes out even though the wait has ended.
        for (int i = 0; i < 3; i++)
        {
            braleTecFuliData.DelFuliTime();
        }
        Panel.gotoClickReward();
        Assert.Equal("请明天再来", LastNews());
        Assert.False(Menu.ClickRewardWindow.activeSelf);
        Panel.updataClickRewardPoint();
        Assert.False(Panel.rewardClick_RedPoint.activeSelf);

        // Once the day's sign-in is completed, the sign-in dot goes out on the next refresh.
        braleTecData.signinCompelet();
        Panel.updataSigninRedPoint();
        Assert.False(Panel.signin_RedPoint.activeSelf);
    }

    [Fact]
    public void WelfareAndQuickRedPackWaitsCountDownDuringPlay()
    {
        StartGame();
        // Both cooldowns restart here; ten seconds of play take 600 down to 590 and 180 down to
        // 170, and the asserts round to whole seconds.
        braleTecFuliData.resetFuliWaitTime();
        braleTecQuickRedPackData.resetQuickRedPackTime();
        Engine.StepSeconds(10);
        Assert.Equal(590, (int)Math.Round(braleTecFuliData.GetFuli_waitTime()));
        Assert.Equal(170, (int)Math.Round(braleTecQuickRedPackData.GetQuickRedPack_waitTime()));

        // 589 more seconds off leaves about one second, which 1.1 s of play uses up, so the window
        // now opens.
        braleTecFuliData.delFuli_waitTime(589);
        Engine.StepSeconds(1.1f);
        Panel.gotoClickReward();
        Assert.True(Menu.ClickRewardWindow.activeSelf);
    }

    [Fact]
    public void TimeAwayShortensTheCooldownsAtStart()
    {
        StartWithDefaultAds();
        // With the default ads the quick red pack plays a platform video; one step completes it
        // and starts its 180 s wait.
        Panel.gotoQuickRedPack();
        Engine.Step();
        braleTecFuliData.resetFuliWaitTime();
        // Pausing saves DateOfExit as the current local time, close enough to now to be read back
        // within 2 s.
        Engine.Pause(true);
        Assert.True((DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("DateOfExit"))).TotalSeconds < 2);

        // Backdating the exit by 100 s shortens both waits by that much on the next start: 180 to
        // about 80 and 600 to about 500, with slack for the time the restart takes. Welfare time
        // still remains, so its dot stays off.
        PlayerPrefs.SetString("DateOfExit", DateTime.Now.AddSeconds(-100).ToString());
        Restart();
        StartGame();
        Assert.InRange(braleTecQuickRedPackData.GetQuickRedPack_waitTime(), 78, 80.5f);
        Assert.InRange(braleTecFuliData.GetFuli_waitTime(), 498, 500.5f);
        Assert.False(Panel.rewardClick_RedPoint.activeSelf);

        // 1000 s away exceeds both waits, which end at exactly zero rather than below it, and the
        // welfare dot lights.
        PlayerPrefs.SetString("DateOfExit", DateTime.Now.AddSeconds(-1000).ToString());
        Restart();
        StartGame();
        Assert.Equal(0, braleTecQuickRedPackData.GetQuickRedPack_waitTime());
        Assert.Equal(0, braleTecFuliData.GetFuli_waitTime());
        Assert.True(Panel.rewardClick_RedPoint.activeSelf);
    }

    [Fact]
    public void WeChatSigninSavesTheUserAndShowsItsHead()
    {
        StartGame();
        // Invoking the authorization window's button starts the login, and one step delivers the
        // reply. The window then closes, and the name, openid and invite code come from the reply.
        // The head image arrives over later frames, so StepUntil waits for it.
        Menu.authorizationWindow.SetActive(true);
        Menu.authorizationWindow.GetComponentInChildren<Button>().onClick.Invoke();
        Engine.Step();
        Assert.False(Menu.authorizationWindow.activeSelf);
        Assert.Equal("授权成功", LastNews());
        Assert.Equal("测试玩家", Panel.userName.text);
        Assert.Equal("standin-openid-0001", braleTecData.myUserInfo().openid);
        Assert.Equal("ST0001", braleTecData.myUserInfo().inviteCode);
        Assert.True(Engine.StepUntil(() => Panel.user_Head.sprite != null));
        // The panel and MenuManager.headImg hold the same sprite, which the cash window's top bar
        // then reuses with the same name.
        Assert.Same(Panel.user_Head.sprite, MenuManager.headImg);

        Menu.showReward_Sp1(0.3f);
        cashWindow cash = Menu.cashWindow.GetComponent<cashWindow>();
        Assert.Equal("测试玩家", cash.TopuserName.text);
        Assert.Same(MenuManager.headImg, cash.Topuser_Head.sprite);

        // The signed-in user is kept across a restart, so the name still shows.
        Restart();
        StartGame();
        Assert.Equal("测试玩家", Panel.userName.text);
    }

    [Fact]
    public void SigninErrorsShowFailureAndReopenTheWindow()
    {
        StartGame();
        // An empty reply and one with a nonzero code both fail. The tap closes the window at once;
        // after one step the failure message shows, the window reopens and the name stays the
        // default.
        foreach (string reply in new[] { "", "{\"code\":-1,\"msg\":\"denied\"}" })
        {
            PlatformStandIn.LoginReply = reply;
            Menu.authorizationWindow.SetActive(true);
            Menu.authorizationWindow.GetComponentInChildren<Button>().onClick.Invoke();
            Assert.False(Menu.authorizationWindow.activeSelf);
            Engine.Step();
            Assert.Equal("登陆失败，请重新登陆", LastNews());
            Assert.True(Menu.authorizationWindow.activeSelf);
            Assert.Equal("游客", Panel.userName.text);
        }
    }

    [Fact]
    public void VideoRewardRunsOnceAndCountsTheDay()
    {
        StartWithDefaultAds();
        Panel.gotoQuickRedPack();
        // The video is requested on the tap, but nothing is paid until the next step delivers its
        // result. Then 0.70 to 1.00 is paid, one of five daily packs is used and a statistics
        // event with value 1 is sent.
        Assert.Equal(1, Calls("showVideoAd("));
        Assert.Equal(0f, braleTecData.getCash());
        Engine.Step();
        float cash = braleTecData.getCash();
        Assert.InRange(cash, 0.7f, 1f);
        Assert.True(Menu.cashWindow.activeSelf);
        Assert.Equal(4, braleTecQuickRedPackData.GetQuickRedPackTime());
        Assert.Contains("statisticalYMEvents({\"evenid\":\"guanggao_time\",\"value\":\"1\"})", PlatformStandIn.Calls);

        // A further success callback from AsMgr must not pay again: cash and the remaining count
        // stay unchanged.
        AsMgr.ins.videoCallBack("0");
        Assert.Equal(cash, braleTecData.getCash());
        Assert.Equal(4, braleTecQuickRedPackData.GetQuickRedPackTime());
    }

    [Fact]
    public void VideoRefusesASecondTapFailsAndNeedsTheNetwork()
    {
        StartWithDefaultAds();
        Panel.gotoQuickRedPack();
        // The second tap comes inside the wait between videos and is refused with a one-second
        // message, so after the step only one pack is used.
        Panel.gotoQuickRedPack();
        Assert.Equal("视频准备中，请等待 1s", LastNews());
        Engine.Step();
        Assert.Equal(4, braleTecQuickRedPackData.GetQuickRedPackTime());

        // Past that second, an unwatched video calls the failure callback, shows the ad-failed
        // message and never calls the reward callback.
        Engine.StepSeconds(1);
        PlatformStandIn.VideoWatched = false;
        bool rewarded = false, failed = false;
        AsMgr.ins.showVideoAd(() => rewarded = true, () => failed = true);
        Engine.Step();
        Assert.Equal("广告获取失败，请稍后再试", LastNews());
        Assert.True(failed);
        Assert.False(rewarded);

        Engine.StepSeconds(1.5f);
        PlatformStandIn.VideoWatched = true;
        // Offline, the tap shows the network message and uses no pack. The count of 2 covers the
        // first tap and the direct showVideoAd above, so the offline tap never reaches the
        // platform.
        Engine.Reachability = NetworkReachability.NotReachable;
        Panel.gotoQuickRedPack();
        Engine.Step();
        Assert.Equal("网络连接失败，请检测网络设置", LastNews());
        Assert.Equal(2, Calls("showVideoAd("));
        Assert.Equal(4, braleTecQuickRedPackData.GetQuickRedPackTime());
    }

    [Fact]
    public void AdPacingFollowsTheServerSettingsAndTheBannerTheCashWindow()
    {
        // Expected values come from data/gameSetting.json under the test's base directory, so the
        // asserts follow whatever the file holds rather than fixed numbers.
        JsonElement file = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "gameSetting.json"))).RootElement;
        int interstitial = file.GetProperty("click_reward").GetInt32();
        int close = file.GetProperty("close_red_fullvideo").GetInt32();
        // Compares each parsed ad setting with its key: click_reward, close_red_fullvideo,
        // shoot_times_fullvideo, max_show_shoot_times_fullvideo and the video_switch strategy
        // list.
        Action sameAsFile = () =>
        {
            PlayAd_Data ad = BraleTecADData.myData;
            Assert.Equal(interstitial, ad.MaxInterstitialProgress);
            Assert.Equal(close, ad.MaxCloseRadProgress);
            Assert.Equal(file.GetProperty("shoot_times_fullvideo").GetInt32(), ad.MaxWindowProgress);
            Assert.Equal(file.GetProperty("max_show_shoot_times_fullvideo").GetInt32(), ad.max_show_shoot_times_fullvideo);
            Assert.Equal(file.GetProperty("video_switch").EnumerateArray().Select(e => e.GetInt32()), ad.Ad_Strategy);
        };
        StartGame();
        sameAsFile();

        // Each opening of the cash window shows one native ad, and every click_reward-th closing
        // also shows an interstitial. With click_reward 3, closings 1 to 6 give 0, 0, 1, 1, 1, 2
        // interstitials, which is i / interstitial. The middle assert needs the hide count to
        // equal i plus the interstitials so far.
        for (int i = 1; i <= interstitial * 2; i++)
        {
            Menu.cashWindow.SetActive(true);
            Assert.Equal(i, Calls("showNativeAd("));
            Engine.StepSeconds(0.6f);
            Menu.cashWindow.SetActive(false);
            Assert.Equal(i, Calls("hideNativeAd(") - Calls("showInterstitialAd("));
            Assert.Equal(i / interstitial, Calls("showInterstitialAd("));
        }
        // showCloseAD shows a window ad on every close-th call; with close 2, calls 1 to 4 give 0,
        // 1, 1, 2.
        for (int i = 1; i <= close * 2; i++)
        {
            BraleTecADData.showCloseAD();
            Assert.Equal(i / close, Calls("showWindowAD("));
        }

        // After a restart with no server reply, the settings loaded on the first run are expected
        // back unchanged.
        Restart();
        Server.SetReply("gameSetting", null);
        StartGame();
        sameAsFile();
    }

    [Fact]
    public void StrategiesTakeTurnsAndFullVideoIdsRewardAtOnceAfterARestart()
    {
        // Server settings with click_reward 3, strategies 1 and 2 and an is_fullvideo list; the
        // restart with a null reply checks they were kept.
        string setting = "{\"click_reward\":3,\"video_switch\":[1,2],\"is_fullvideo\":[6]}";
        Server.SetReply("gameSetting", "{\"code\":0,\"msg\":\"\",\"data\":{\"game_setting\":" + setting + "}}");
        StartGame();
        Restart();
        Server.SetReply("gameSetting", null);
        StartGame();
        Assert.Equal(3, BraleTecADData.myData.MaxInterstitialProgress);

        int rewards = 0;
        // Four videos a second apart take the two strategies in turn: two go through showVideoAd
        // and two through showWindowAD, and all four reward.
        for (int i = 0; i < 4; i++)
        {
            AsMgr.ins.showVideoAd(() => rewards++);
            Engine.StepSeconds(1);
        }
        Assert.Equal(4, rewards);
        Assert.Equal(2, Calls("showVideoAd("));
        Assert.Equal(2, Calls("showWindowAD("));

        // The next quick red pack goes through a window ad and pays without an engine step.
        Panel.gotoQuickRedPack();
        Assert.Equal(3, Calls("showWindowAD("));
        Assert.True(braleTecData.getCash() > 0);
        Assert.Equal(4, braleTecQuickRedPackData.GetQuickRedPackTime());
    }

    [Fact]
    public void MessagesUseAnIdleTipOrANewOneThenRiseAndHide()
    {
        StartGame();
        // Each message takes a tip object under commonTipsWindow; two at once add two children in
        // message order.
        Transform tips = Menu.commonTipsWindow.transform;
        int before = tips.childCount;
        Menu.ShowCommonNews("一");
        Menu.ShowCommonNews("二");
        Assert.Equal(before + 2, tips.childCount);
        Assert.Equal(new[] { "一", "二" }, tips.GetComponentsInChildren<commonTips>().Select(t => t.lbNews.text).TakeLast(2));
        // After 0.25 s the first tip has risen to y 300; by 1.35 s every tip is hidden, but its
        // object stays under the window.
        Engine.StepSeconds(0.25f);
        Assert.Equal(300, tips.GetChild(before).localPosition.y);
        Engine.StepSeconds(1.1f);
        Assert.Empty(tips.GetComponentsInChildren<commonTips>());

        // A later message reuses an idle tip instead of adding a child and starts it back at y 0.
        Menu.ShowCommonNews("三");
        Assert.Equal(before + 2, tips.childCount);
        commonTips tip = tips.GetComponentsInChildren<commonTips>().Single();
        Assert.Equal("三", tip.lbNews.text);
        Assert.Equal(0, tip.transform.localPosition.y);
    }

    [Fact]
    public void SoundSwitchTogglesBothVolumesAndShowsTheSavedState()
    {
        StartGame();
        // Half a second lets the button show the saved state; it starts with its first child shown
        // and On hidden.
        Engine.StepSeconds(0.5f);
        SoundMgr sound = Panel.btnSound.GetComponent<SoundMgr>();
        GameObject off = Panel.btnSound.transform.GetChild(0).gameObject;
        AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
        AudioSource effects = SoundBase.Instance.GetComponent<AudioSource>();
        float mixer;
        Assert.True(off.activeSelf && !sound.On.activeSelf);

        // Each SoundSetting call flips the state. Turning it on sets music, effects and both saved
        // prefs to 1; turning it off sets them to 0 and the mixer's soundVolume to -80.
        sound.SoundSetting(off);
        SoundBase.Instance.mixer.GetFloat("soundVolume", out mixer);
        Assert.True(!off.activeSelf && sound.On.activeSelf && InitScriptName.InitScript.music);
        Assert.Equal(new[] { 1f, 1f, 1f, 1f }, new[] { music.volume, effects.volume, PlayerPrefs.GetFloat("Music"), PlayerPrefs.GetInt("Sound") });

        sound.SoundSetting(off);
        SoundBase.Instance.mixer.GetFloat("soundVolume", out mixer);
        Assert.True(off.activeSelf && !sound.On.activeSelf && !InitScriptName.InitScript.sound);
        Assert.Equal(new[] { 0f, 0f, 0f, 0f, -80f }, new[] { music.volume, effects.volume, PlayerPrefs.GetFloat("Music"), PlayerPrefs.GetInt("Sound"), mixer });

        // A third toggle turns sound back on; after a restart the saved state shows On and leaves
        // the mixer at 1.
        sound.SoundSetting(off);
        Restart();
        StartGame();
        Engine.StepSeconds(0.5f);
        SoundBase.Instance.mixer.GetFloat("soundVolume", out mixer);
        Assert.True(Panel.btnSound.GetComponent<SoundMgr>().On.activeSelf);
        Assert.Equal(1f, mixer);
    }

    [Fact]
    public void AVideoGivesALifeAndOpensMenuPurchased()
    {
        StartWithDefaultAds();
        Canvas("MenuLifeShop").gameObject.SetActive(true);
        syRewardVideo shop = Canvas("MenuLifeShop/btnVideo").GetComponent<syRewardVideo>();
        // An unwatched video gives no life. A watched one adds one life and opens MenuPurchased
        // only on the step that delivers the result.
        PlatformStandIn.VideoWatched = false;
        shop.addLift();
        Engine.StepSeconds(1);
        Assert.Equal(0, PlayerPrefs.GetInt("Lifes"));

        PlatformStandIn.VideoWatched = true;
        shop.addLift();
        Assert.False(Menu.MenuPurchased.activeSelf);
        Engine.Step();
        Assert.Equal(1, PlayerPrefs.GetInt("Lifes"));
        Assert.True(Menu.MenuPurchased.activeSelf);
    }

    [Fact]
    public void ALevelOpensOnceTheOneBeforeHasStars()
    {
        StartGame();
        // Level 1 starts open. A later level opens once the level before it has saved stars, and
        // clearing that progress locks it again.
        PlayerPrefsMapProgressManager stars = new PlayerPrefsMapProgressManager();
        Assert.False(LevelsMap.IsLevelLocked(1));
        Assert.True(LevelsMap.IsLevelLocked(2));
        stars.SaveLevelStarsCount(1, 2);
        Assert.False(LevelsMap.IsLevelLocked(2));
        Assert.True(LevelsMap.IsLevelLocked(3));
        stars.ClearLevelProgress(1);
        Assert.True(LevelsMap.IsLevelLocked(2));
    }

    [Fact]
    public void GuideMaskShrinksOntoItsTargetAndLetsClicksThroughThere()
    {
        StartGame();
        BasicCircleGuidanceController mask = NewplayerMaskMgr._Ins.b_Mask;
        RectTransform hole = (RectTransform)mask.transform.Find("mask");
        Transform wallet = Panel.transform.Find("btnWallet");
        Assert.False(mask.gameObject.activeSelf);

        // ShowTutorial centres the hole on the wallet button, wider than 1000 at first, and within
        // 3 s it shrinks to 200 by 100.
        Menu.ShowTutorial();
        Engine.Step();
        Assert.True(mask.gameObject.activeSelf);
        Assert.Equal(wallet.position, hole.position);
        Assert.True(hole.sizeDelta.x > 1000);
        Engine.StepSeconds(3);
        Assert.Equal(200, hole.sizeDelta.x, 0);
        Assert.Equal(100, hole.sizeDelta.y, 0);
        // Over the hole both raycast filters return false, so taps fall through to the wallet;
        // elsewhere, such as the origin, the mask takes them.
        ICanvasRaycastFilter penetrate = mask.GetComponent<GuidanceEventPenetrate>();
        Assert.False(penetrate.IsRaycastLocationValid(wallet.position, null));
        Assert.True(penetrate.IsRaycastLocationValid(Vector2.zero, null));
        Assert.False(hole.GetComponent<DUIRayIgnore>().IsRaycastLocationValid(wallet.position, null));

        // showCircleMask with 1 moves the hole to the level label and sizes it to 375 by 112.5
        // within 0.3 s; with 2 the mask is hidden.
        NewplayerMaskMgr._Ins.showCircleMask(1, true, 0.3f);
        Assert.Equal(Panel.lbLevel.transform.position, hole.position);
        Engine.StepSeconds(0.4f);
        Assert.Equal(new Vector2(375, 112.5f), hole.sizeDelta);

        NewplayerMaskMgr._Ins.showCircleMask(2);
        Assert.False(mask.gameObject.activeSelf);
    }

    [Fact]
    public void SmallPartsKeepTheirPlaces()
    {
        // The tall screen is set only for startup and restored in finally, so a failed start can't
        // leave it behind for other tests. With height 2400 and the white bag, the top cash UI
        // sits at y -200 and the wallet button is hidden.
        Screen.height = 2400;
        braleTecCommonData.isBraletec_WhiteBag = true;
        try
        {
            StartGame();
        }
        finally
        {
            Screen.height = 1920;
        }
        Assert.Equal(-200, Panel.TopCashUI.transform.localPosition.y);
        Assert.False(Panel.transform.Find("btnWallet").gameObject.activeSelf);

        BottomPaoTaiAniMgr lines = GameObject.Find("BottomPaoTai").GetComponent<BottomPaoTaiAniMgr>();
        // After the end points move, one step places the left lines at x 20, 50, 80 toward the
        // left end at 100, and the right lines at y 80, 50, 20 away from the right start at 100.
        lines.left_End_Point.transform.position = new Vector3(100, 0, 0);
        lines.right_Start_Point.transform.position = new Vector3(0, 100, 0);
        Engine.Step();
        Assert.Equal(new[] { 20f, 50f, 80f }, lines.LeftLines.Select(t => t.position.x));
        Assert.Equal(new[] { 80f, 50f, 20f }, lines.RightLines.Select(t => t.position.y));

        SplineCurve curve = new SplineCurve();
        // With four points, parameters 0 and 1 land on the second and third points, so the outer
        // two only shape the ends.
        curve.ApplyPoints(new Vector2(0, 0), new Vector2(1, 2), new Vector2(3, 5), new Vector2(9, 9));
        Assert.Equal(new Vector2(1, 2), curve.GetPoint(0));
        Assert.Equal(new Vector2(3, 5), curve.GetPoint(1));
    }
}
