/*
 * Exercises the share feature through CanvasShareMgr and its four panels: invite news, the
 * friendship main window with its withdrawal tiers, the invite list and the promoted-games
 * carousel. Each test starts the game through GameTest and presses buttons by calling their
 * handlers directly. It then checks the shown labels together with what reached Server.Requests
 * and PlatformStandIn.Calls. Replies are changed with Server.SetReply before the step that posts
 * the request, and Restart plus StartGame checks what lasts across a relaunch. The helpers at the
 * end find panels and count active rows, dots and posted requests.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ShareTests : GameTest
{
    [Fact]
    public void SignedInPlayerGetsInviteNewsWhenTheCanvasWakes_ButtonsOpenPanels()
    {
        // Counted before StartGame, so the check below shows that waking the canvas with nobody
        // signed in posts no userInvite request.
        int asked = Posted("userInvite");
        StartGame();
        CanvasShareMgr share = CanvasShareMgr._ins;
        // With nobody signed in, every share panel starts closed.
        Assert.Empty(OpenPanels(share));
        Assert.Equal(asked, Posted("userInvite"));

        SignIn();
        // A won level reloads the game scene (GameWinWindow): the canvas wakes for a signed-in player.
        SceneManager.LoadScene("game");
        // The singleton is read again after these steps rather than reusing the reference taken
        // before the reload.
        Engine.Step(3);
        share = CanvasShareMgr._ins;
        Assert.Equal(asked + 1, Posted("userInvite"));
        Assert.Equal(new[] { "ShareNewsWindow" }, OpenPanels(share));
        // Rows only counts active children under Content, so the three names are the rows actually
        // shown.
        Assert.Equal(new[] { "小明", "阿花", "未授权用户" }, Rows(share.newsWindow).Select(r => r.lbName.text));

        share.ShowMainWindow();
        share.ShowNeiDaoWindow(1);
        Assert.Contains("Share_MainWindow", OpenPanels(share));
        Assert.Contains("NeiDaoWindow", OpenPanels(share));
        // Opening the panels also sends click events to the platform; only a substring of each
        // recorded call is matched.
        Assert.Contains(PlatformStandIn.Calls, c => c.Contains("fenxiang_icon_click"));
        Assert.Contains(PlatformStandIn.Calls, c => c.Contains("waidao_game_click"));
    }

    [Fact]
    public void InviteNewsListsOnlyUnseenInvites_AlsoAfterARestart()
    {
        StartGame();
        // Saving user info with an openid and an invite code lets the next launch act as signed
        // in, so the canvas wakes with an invite request.
        braleTecData.saveUserInfo(new UserInfo { openid = "standin-openid-0001", inviteCode = "ST0001" });
        Restart();
        StartGame();
        Assert.True(CanvasShareMgr._ins.newsWindow.activeSelf);
        // On first display, all three invites of the default reply count as unseen.
        Assert.Equal(3, Rows(CanvasShareMgr._ins.newsWindow).Count);

        // A second launch with the same reply shows no news window, so invites that were already
        // listed stay marked as seen across a restart.
        Restart();
        StartGame();
        Assert.False(CanvasShareMgr._ins.newsWindow.activeSelf);

        // The new reply repeats 小明 and adds 小红, and only the friend not shown before gets a row.
        Server.SetReply("userInvite", "{\"code\":0,\"msg\":\"\",\"data\":{\"success_num\":1,\"un_success\":3,\"list\":["
            + "{\"uuid\":\"friend-0001\",\"nickname\":\"小明\",\"headurl\":\"\",\"status\":2},"
            + "{\"uuid\":\"friend-0004\",\"nickname\":\"小红\",\"headurl\":\"\",\"status\":1}]}}");
        Restart();
        StartGame();
        Assert.Equal(new[] { "小红" }, Rows(CanvasShareMgr._ins.newsWindow).Select(r => r.lbName.text));
    }

    [Fact]
    public void MainWindowShowsFriendshipLevelAndTiers_ListAndShareButtons()
    {
        StartGame();
        SignIn();
        CanvasShareMgr._ins.ShowMainWindow();
        Share_MainWindow main = MainWin();
        Assert.Equal("2", main.lbLevel.text);
        Assert.Equal("2级", main.lbPressLevel.text);
        // The expected values are linked: 90 left is 120 minus 30, and a fill of 0.25 is 30
        // divided by 120.
        Assert.Equal("友情值:30/120", main.lbPressExp.text);
        Assert.Equal("90", main.lbDelExp.text);
        Assert.Equal(0.25f, main.lbPressTop.fillAmount);
        // Tier 0 needs level 2, which the player has; tier 1 needs level 4, which the player
        // lacks. The withdrawal test relies on this.
        Assert.Equal(new[] { "2级 提现1元", "4级 提现3元", "6级 提现5元" },
            main.tixianItemList.Select(g => g.GetComponent<ShareTixianItem>()).Select(t => t.lbLevel.text + " " + t.lbTixian.text));

        // Sharing passes the signed-in player's invite code to the platform call.
        main.GotoShare();
        Assert.Contains("shareToWx(ST0001)", PlatformStandIn.Calls);
        main.GotoLsitWindow();
        Assert.True(CanvasShareMgr._ins.listWindow.activeSelf);
    }

    [Fact]
    public void WithoutSignInTheButtonsOpenAuthorization()
    {
        StartGame();
        // Counted after start, so the check shows that opening the main window without sign-in
        // posts no userInfo request.
        int asked = Posted("userInfo");
        CanvasShareMgr._ins.ShowMainWindow();
        Assert.Equal(asked, Posted("userInfo"));
        GameObject auth = MenuManager.Instance.authorizationWindow;
        // The authorization window is closed before each press, so every handler must open it by
        // itself.
        foreach (System.Action press in new System.Action[] { MainWin().GotoLsitWindow, MainWin().GotoShare, Tier(0).btnTixianEvent })
        {
            auth.SetActive(false);
            press();
            Assert.True(auth.activeSelf);
        }
        // None of the presses got past the sign-in check: the list stays closed and no share call
        // reached the platform.
        Assert.False(CanvasShareMgr._ins.listWindow.activeSelf);
        Assert.DoesNotContain(PlatformStandIn.Calls, c => c.StartsWith("shareToWx"));
    }

    [Fact]
    public void TierWithdrawalChecksTheLevelAndHandlesTheReplies()
    {
        StartGame();
        SignIn();
        CanvasShareMgr._ins.ShowMainWindow();
        int posted = Posted("gameCash");
        // Tier 1 needs level 4 but the player is level 2, so the press is refused locally with a
        // news text and nothing is posted.
        Tier(1).btnTixianEvent();
        Assert.Equal("再努力一下就能兑换了！", LastNews());
        Assert.Equal(posted, Posted("gameCash"));

        Tier(0).btnTixianEvent();
        Assert.Equal(posted + 1, Posted("gameCash"));
        // The amount of 100 is the tier's 1 元 scaled by 100.
        Assert.Contains("\"amount\":100", LastBody("gameCash"));
        // The accepted reply adds a wallet entry of the task-withdrawal type.
        Assert.Equal("任务提现", braleTecWalletData.myWalleData().Last().type);

        // Code -14 shows the server's message, code -3 with the V2 message gets its own text, and
        // any other -3 or an empty body falls back to the generic failure text.
        var replies = new Dictionary<string, string>
        {
            { "{\"code\":-14,\"msg\":\"今日提现次数已用完\"}", "今日提现次数已用完" },
            { "{\"code\":-3,\"msg\":\"V2 not real name\"}", "微信未实名认证" },
            { "{\"code\":-3,\"msg\":\"busy\"}", "提现失败！" },
            { "", "提现失败！" },
        };
        int entries = braleTecWalletData.myWalleData().Count;
        foreach (var reply in replies)
        {
            Server.SetReply("gameCash", reply.Key);
            Tier(0).btnTixianEvent();
            Assert.Equal(reply.Value, LastNews());
        }
        // No failing reply may add a wallet entry, so the count before the loop must still hold.
        Assert.Equal(entries, braleTecWalletData.myWalleData().Count);
    }

    [Fact]
    public void InviteListShowsCountsAndOneRowPerFriend()
    {
        StartGame();
        SignIn();
        CanvasShareMgr._ins.ShowMainWindow();
        MainWin().GotoLsitWindow();
        ShareListWindow list = CanvasShareMgr._ins.listWindow.GetComponent<ShareListWindow>();
        // One friend succeeded and two have not, which matches the rows below, where only the
        // first has SuccessBox active.
        Assert.Equal("1", list.lb_s_ShareNum.text);
        Assert.Equal("2", list.lb_f_ShareNum.text);
        List<share_listItem> rows = Rows(list.gameObject);
        Assert.Equal(new[] { "小明", "阿花", "未授权用户" }, rows.Select(r => r.lbName.text));
        Assert.Equal(new[] { true, false, false }, rows.Select(r => r.SuccessBox.activeSelf));
        Assert.Equal(new[] { false, true, false }, rows.Select(r => r.loginBox.activeSelf));
        // The third row has neither box and keeps the local default head sprite.
        Assert.Equal("png/Share/hearIcon", rows[2].ImgHeadurl.sprite.name);
        // The first two heads load asynchronously, so the engine steps until both sprites have a
        // texture.
        Assert.True(Engine.StepUntil(() => rows.Take(2).All(r => r.ImgHeadurl.sprite != null && r.ImgHeadurl.sprite.texture != null)));
    }

    [Fact]
    public void PromotedGamesShowTheListAndDownload()
    {
        StartGame();
        // The argument does not choose the game shown: with 2 here and 1 in the carousel test,
        // both open on the first entry.
        CanvasShareMgr._ins.ShowNeiDaoWindow(2);
        NeiDaoWindow games = NeiDao();
        Assert.Equal("开心消消乐园", games.lbTitle.text);
        Assert.Equal("轻松消除，闯关赢红包", games.lbDescribe.text);
        Assert.Equal(new[] { true, false, false }, Dots(games).Select(d => d.showImg.activeSelf));
        Assert.True(Engine.StepUntil(() => games.bigIcon.sprite != null && games.miniIcon.sprite != null));
        // Shown again, the saved icon is read at once, with no new download.
        games.bigIcon.sprite = null;
        games.JumpItme(0);
        Assert.True(games.bigIcon.sprite != null && games.bigIcon.sprite.texture != null);

        // Pressing dot 1 jumps straight to the second game and moves the active marker with it.
        Dots(games)[1].GetComponent<Button>().onClick.Invoke();
        Assert.Equal("欢乐泡泡龙", games.lbTitle.text);
        Assert.Equal(new[] { false, true, false }, Dots(games).Select(d => d.showImg.activeSelf));
        games.onDownload();
        // The call carries the shown game's title and url as JSON, and only the url's scheme and
        // ending are matched.
        Assert.Contains(PlatformStandIn.Calls, c => c.StartsWith("gamePush({\"title\":\"欢乐泡泡龙\",\"url\":\"http") && c.EndsWith("/download/game2.apk\"})"));
        Assert.Equal("开始下载", LastNews());
    }

    [Fact]
    public void PromotedGamesWrapAroundMoveOnEveryFiveSecondsWhileOpen_EmptyListChangesNothing()
    {
        StartGame();
        CanvasShareMgr._ins.ShowNeiDaoWindow(1);
        NeiDaoWindow games = NeiDao();
        // Left from the first entry wraps to the last of the three games, and right wraps back to
        // the first.
        games.moveLeftItem();
        Assert.Equal("疯狂接水果", games.lbTitle.text);
        games.moveRightItem();
        Assert.Equal("开心消消乐园", games.lbTitle.text);
        // At 4.9 seconds after opening nothing has changed; 0.2 seconds more crosses 5 seconds and
        // advances one entry.
        Engine.StepSeconds(4.9f);
        Assert.Equal("开心消消乐园", games.lbTitle.text);
        Engine.StepSeconds(0.2f);
        Assert.Equal("欢乐泡泡龙", games.lbTitle.text);
        Assert.Equal(new[] { false, true, false }, Dots(games).Select(d => d.showImg.activeSelf));
        // While the window is inactive the carousel does not advance, and dataId stays 1 (the
        // second entry) after 10 seconds.
        games.gameObject.SetActive(false);
        Engine.StepSeconds(10);
        Assert.Equal(1, games.dataId);

        // Enabling the window fetches the list again, so with this empty reply the title clears
        // and no dots remain.
        Server.SetReply("push", "{\"code\":0,\"msg\":\"\",\"data\":[]}");
        games.gameObject.SetActive(true);
        Assert.Equal("", games.lbTitle.text);
        Assert.Empty(Dots(games));
        // With no games, navigation, jumps, download and timer ticks must all do nothing: no
        // platform call and no download news.
        int calls = PlatformStandIn.Calls.Count;
        games.moveRightItem();
        games.moveLeftItem();
        games.JumpItme(1);
        games.onDownload();
        Engine.StepSeconds(6);
        Assert.Equal("", games.lbTitle.text);
        Assert.Equal(calls, PlatformStandIn.Calls.Count);
        Assert.NotEqual("开始下载", LastNews());
    }

    static void SignIn()
    {
        // One step lets the login's results apply before the caller goes on.
        AsMgr.ins.OnWX_login();
        Engine.Step();
    }

    static Share_MainWindow MainWin()
    {
        return CanvasShareMgr._ins.MainWindow.GetComponent<Share_MainWindow>();
    }

    static ShareTixianItem Tier(int i)
    {
        return MainWin().tixianItemList[i].GetComponent<ShareTixianItem>();
    }

    static NeiDaoWindow NeiDao()
    {
        return CanvasShareMgr._ins.neiDaoWindow.GetComponent<NeiDaoWindow>();
    }

    static List<string> OpenPanels(CanvasShareMgr share)
    {
        // Returns the names of the open panels in a fixed order: main, list, news, games.
        return new[] { share.MainWindow, share.listWindow, share.newsWindow, share.neiDaoWindow }.Where(w => w.activeSelf).Select(w => w.name).ToList();
    }

    /// <summary>The shown rows of a list window's content.</summary>
    static List<share_listItem> Rows(GameObject window)
    {
        // Rows are looked up under a child named Content, and inactive children are left out.
        Transform content = window.transform.Find("Content");
        return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i))
            .Where(r => r.gameObject.activeSelf).Select(r => r.GetComponent<share_listItem>()).ToList();
    }

    static List<NeiDao_ChooseItem> Dots(NeiDaoWindow games)
    {
        // Only active dots count, so a list emptied by hiding its dots yields none.
        return Enumerable.Range(0, games.chooseItemList.childCount).Select(i => games.chooseItemList.GetChild(i))
            .Where(d => d.gameObject.activeSelf).Select(d => d.GetComponent<NeiDao_ChooseItem>()).ToList();
    }

    static int Posted(string code)
    {
        // The lock keeps the count from being taken while other code changes Server.Requests.
        lock (Server.Requests)
        {
            return Server.Requests.Count(r => r.Key == code);
        }
    }

    static string LastBody(string code)
    {
        lock (Server.Requests)
        {
            // Last throws when no request with this code was posted.
            return Server.Requests.Last(r => r.Key == code).Value;
        }
    }
}
