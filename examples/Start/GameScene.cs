/*
 * Sets up the loading scene at once and registers a builder that makes the "game" scene with its
 * managers, sound objects, main canvas and closed windows. Load stores BuildGame in Engine.Scenes
 * instead of calling it, fills the shared prefabs, then builds the loading scene. BuildGame first
 * creates the root objects with false and stores each window on MenuManager or GameEvent. Next it
 * activates the four roots. Last it calls the area methods implemented in the other GameScene
 * parts, which read those stored windows, so the fields must be set before the calls.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// The scenes as the engine would load them from the scene files: the loading scene, and the
/// "game" scene with its managers, the main panel and the windows. Each area adds its windows in
/// a file of its own (GameScene.*.cs).
/// </summary>
public static partial class GameScene
{
    /// <summary>Registers the scenes and prefabs, then loads the loading scene.</summary>
    public static void Load()
    {
        // Only the delegate is stored, and the game scene is built when "game" is loaded.
        Engine.Scenes["game"] = BuildGame;
        // Prefabs are filled before the loading scene, so they already exist by the time the game
        // scene is built.
        RegisterPrefabs();
        BuildLoading();
    }

    public static void BuildLoading()
    {
        GameObject asMgr = Kit.Go("AsMgr", null, false);
        asMgr.AddComponent<AsMgr>();
        GameObject root = Kit.Go("loading", null, false);
        root.AddComponent<MenuHelp>();
        loading l = root.AddComponent<loading>();
        l.Background = Kit.Go("Background", root.transform, false);
        l.progress = Kit.Image("progress", root.transform);
        asMgr.SetActive(true);
        root.SetActive(true);
    }

    /// <summary>
    /// The order of steps matters. canvas.Find("UIUserInfo") and menu.cashWindow in the area
    /// methods depend on BuildUserInfo and BuildCashWindow having run, and a menu field left null
    /// would throw when an area adds a component to it.
    /// </summary>
    public static void BuildGame()
    {
        GameObject manager = Kit.Go("GameManager", null, false);
        MenuManager menu = manager.AddComponent<MenuManager>();
        GameEvent gameEvent = manager.AddComponent<GameEvent>();
        manager.AddComponent<mainscript>();
        manager.AddComponent<InitScriptName.InitScript>();
        manager.AddComponent<MapLevelsHelper>();

        GameObject sound = Kit.Go("SoundBase", null, false);
        SoundBase soundBase = sound.AddComponent<SoundBase>();
        sound.AddComponent<AudioSource>();
        soundBase.mixer = new AudioMixer();
        // The clips carry only a name and are assigned directly to the SoundBase fields.
        soundBase.click = new AudioClip { name = "click" };
        soundBase.fuliWav = new AudioClip { name = "fuli" };
        soundBase.getCashWav = new AudioClip { name = "getCash" };
        soundBase.hit = new AudioClip { name = "hit" };
        GameObject music = Kit.Go("Music", null, false);
        music.AddComponent<AudioSource>();

        GameObject canvas = Kit.Go("Canvas", null, false);
        BuildUserInfo(canvas.transform);
        menu.commonTipsWindow = Kit.Child<commonTipsWindow>("commonTipsWindow", canvas.transform);
        menu.cashWindow = BuildCashWindow(canvas.transform);
        menu.Loading = Kit.Go("Loading", canvas.transform, false);
        menu.MenuPurchased = Kit.Go("MenuPurchased", canvas.transform, false);
        // Six reward windows, Reward0 to Reward5, go into menu.rewardWindows in index order.
        for (int i = 0; i < 6; i++)
        {
            menu.rewardWindows.Add(Kit.Go("Reward" + i, canvas.transform, false));
        }
        // The windows the areas below fill with their components, closed at start.
        menu.ClickRewardWindow = Kit.Go("ClickRewardWindow", canvas.transform, false);
        menu.NewPlayerGift = Kit.Go("NewPlayerGift", canvas.transform, false);
        menu.WalletWindow = Kit.Go("WalletWindow", canvas.transform, false);
        menu.authorizationWindow = Kit.Go("authorizationWindow", canvas.transform, false);
        menu.miniWalletWindow = Kit.Go("miniWalletWindow", canvas.transform, false);
        menu.redPackCashWindow = Kit.Go("redPackCashWindow", canvas.transform, false);
        menu.signinWindow = Kit.Go("signinWindow", canvas.transform, false);
        menu.turnTableWindow = Kit.Go("turnTableWindow", canvas.transform, false);
        menu.walletDataWindow = Kit.Go("walletDataWindow", canvas.transform, false);
        menu.walletExplainWindow = Kit.Go("walletExplainWindow", canvas.transform, false);
        menu.walletVideoTipsWindow = Kit.Go("walletVideoTipsWindow", canvas.transform, false);
        gameEvent.MenuComplete = Kit.Go("MenuComplete", canvas.transform, false);
        gameEvent.MenuFailed = Kit.Go("MenuFailed", canvas.transform, false);
        gameEvent.MenuFailed.AddComponent<MenuFailed>();

        // The four roots are activated after their fields are set and before the area methods run.
        // The area methods activate the objects they create themselves.
        foreach (GameObject root in new[] { manager, sound, music, canvas })
        {
            root.SetActive(true);
        }

        // Each area fills its windows (still closed) and builds its own objects, filling an
        // object before it is made active, as a scene file holds it.
        AddPanelAndGuide(canvas.transform, menu);
        AddRedPackWindows(canvas.transform, menu, gameEvent);
        AddSigninAndTasks(canvas.transform, menu);
        AddWalletWindows(canvas.transform, menu);
        AddWorkCanvas(menu);
        AddShareCanvas(menu);
    }

    /// <summary>
    /// These are partial method declarations. Under C# rules, calling a partial method that has no
    /// implementing part compiles to nothing, so an area whose part is absent is skipped silently.
    /// </summary>
    static partial void AddPanelAndGuide(Transform canvas, MenuManager menu);
    static partial void AddRedPackWindows(Transform canvas, MenuManager menu, GameEvent gameEvent);
    static partial void AddSigninAndTasks(Transform canvas, MenuManager menu);
    static partial void AddWalletWindows(Transform canvas, MenuManager menu);
    static partial void AddWorkCanvas(MenuManager menu);
    static partial void AddShareCanvas(MenuManager menu);

    /// <summary>The main panel: balance, level, nickname, head, red dots and the bottom buttons.</summary>
    static void BuildUserInfo(Transform canvas)
    {
        // The panel is created with false and activated at the end of the method, after its fields
        // and children exist.
        GameObject panel = Kit.Go("UIUserInfo", canvas, false);
        UIUserInfo info = panel.AddComponent<UIUserInfo>();
        Transform t = panel.transform;
        info.cashText = Kit.Text("cashText", t);
        info.userName = Kit.Text("userName", t);
        info.lbLevel = Kit.Text("lbLevel", t);
        info.user_Head = Kit.Image("user_Head", t);
        info.lbRedPack_TimeTips = Kit.Text("lbRedPack_TimeTips", t);
        info.signin_RedPoint = Kit.Go("signin_RedPoint", t, false);
        info.rewardClick_RedPoint = Kit.Go("rewardClick_RedPoint", t, false);
        // AddPanelAndGuide later finds this same child through the panel and adds topMgr to it.
        info.TopCashUI = Kit.Child<TopCashUIMgr>("TopCashUI", t).gameObject;
        GameObject bottom = Kit.Go("BottomPanel", t);
        foreach (string name in new[] { "btnSignin", "btnQuickRedPack", "btnWorking", "btnShare" })
        {
            Kit.Go(name, bottom.transform);
        }
        // The Off child is created first but not stored. Only On is handed to SoundMgr, and the
        // button is stored on UIUserInfo.
        GameObject btnSound = Kit.Go("btnSound", t, false);
        Kit.Go("Off", btnSound.transform);
        SoundMgr soundMgr = btnSound.AddComponent<SoundMgr>();
        soundMgr.On = Kit.Go("On", btnSound.transform);
        info.btnSound = btnSound;
        panel.SetActive(true);
    }

    /// <summary>The cash window that every reward opens.</summary>
    static GameObject BuildCashWindow(Transform canvas)
    {
        // Returns the window's GameObject rather than the component, because menu.cashWindow is a
        // GameObject, and AddPanelAndGuide later adds ShowBannerMgr to it.
        return Kit.Window<cashWindow>("cashWindow", canvas, w =>
        {
            Transform t = w.transform;
            w.gameObject.AddComponent<Image>();
            w.gameObject.AddComponent<AnimationManager>();
            w.lbTopCashNum = Kit.Text("lbTopCashNum", t);
            w.Topuser_Head = Kit.Image("Topuser_Head", t);
            w.TopuserName = Kit.Text("TopuserName", t);
            w.lbCashNum = Kit.Text("lbCashNum", t);
            w.lbRedPackNum = Kit.Text("lbRedPackNum", t);
            w.lbCashNumTips = Kit.Text("lbCashNumTips", t);
            w.lbRedPackNumTip = Kit.Text("lbRedPackNumTip", t);
            w.topTips = Kit.Go("topTips", t, false);
            w.redPackObj = Kit.Go("redPackObj", t);
            w.tipsBg = Kit.Go("tipsBg", t);
        }).gameObject;
    }

    /// <summary>
    /// Three prefabs are filled here. The TopCashItem lbCash label and the redPackAni backImg image
    /// are created but assigned to no field.
    /// </summary>
    static void RegisterPrefabs()
    {
        GameObject tips = Engine.NewPrefab("Prefabs/commonTipsItem");
        tips.AddComponent<commonTips>().lbNews = Kit.Text("lbNews", tips.transform);
        GameObject topCash = Engine.NewPrefab("Prefabs/TopCashItem");
        topCash.AddComponent<TopCashItem>();
        Kit.Text("lbCash", topCash.transform);
        GameObject redPack = Engine.NewPrefab("Prefabs/redPackAni");
        redPack.AddComponent<redPackShowAni>();
        Kit.Image("backImg", redPack.transform);
    }
}
