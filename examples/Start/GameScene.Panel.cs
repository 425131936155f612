using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main panel's area: the WeChat sign-in window, the panel's wallet button, the banner on the
/// cash window, the extra-life shop, the new-player guide's mask canvas and the small parts.
/// </summary>
public static partial class GameScene
{
    static partial void AddPanelAndGuide(Transform canvas, MenuManager menu)
    {
        // The sign-in button signs in and closes its window (two listeners in the scene).
        GameObject auth = menu.authorizationWindow;
        authorizationWindow authWindow = auth.AddComponent<authorizationWindow>();
        Button btnAuth = Kit.Child<Button>("btnAuthorization", auth.transform);
        btnAuth.onClick.AddListener(authWindow.onAuthorization);
        btnAuth.onClick.AddListener(() => auth.SetActive(false));

        menu.cashWindow.AddComponent<ShowBannerMgr>();

        // The panel: its wallet button (hidden in the review build), the level label's place, and
        // the top cash popups moved below the notch of tall screens.
        Transform panel = canvas.Find("UIUserInfo");
        RectTransform btnWallet = (RectTransform)Kit.Go("btnWallet", panel, false).transform;
        btnWallet.localPosition = new Vector3(-400, 760, 0);
        btnWallet.sizeDelta = new Vector2(160, 80);
        btnWallet.gameObject.AddComponent<WhiteMgr>();
        btnWallet.gameObject.SetActive(true);
        panel.Find("lbLevel").localPosition = new Vector3(0, 700, 0);
        panel.Find("TopCashUI").gameObject.AddComponent<topMgr>();

        // The marker of the current level, put where the level label is.
        GameObject levelTips = Kit.Go("levelTips", canvas, false);
        ((RectTransform)levelTips.transform).sizeDelta = new Vector2(300, 90);
        levelTips.AddComponent<levelPositioner>().levelTextTips = panel.Find("lbLevel");
        levelTips.SetActive(true);

        // The shop offering a life for a video; MenuPurchased opens once the life is added.
        GameObject lifeShop = Kit.Go("MenuLifeShop", canvas, false);
        Kit.Child<syRewardVideo>("btnVideo", lifeShop.transform);

        // The turret's guide lines at the bottom of the board.
        GameObject paoTai = Kit.Go("BottomPaoTai", null, false);
        BottomPaoTaiAniMgr lines = paoTai.AddComponent<BottomPaoTaiAniMgr>();
        lines.left_Start_Point = Kit.Go("left_Start_Point", paoTai.transform);
        lines.left_End_Point = Kit.Go("left_End_Point", paoTai.transform);
        lines.right_Start_Point = Kit.Go("right_Start_Point", paoTai.transform);
        lines.right_End_Point = Kit.Go("right_End_Point", paoTai.transform);
        for (int i = 0; i < 3; i++)
        {
            lines.LeftLines.Add(Kit.Go("left_" + i, paoTai.transform).transform);
            lines.RightLines.Add(Kit.Go("right_" + i, paoTai.transform).transform);
        }
        paoTai.SetActive(true);

        // The guide's canvas: the mask over the screen with a hole ("mask") on the target; target
        // 0 is the wallet button, 1 the current level.
        GameObject maskCanvas = Kit.Go("CanvasMask", null, false);
        maskCanvas.AddComponent<Canvas>();
        NewplayerMaskMgr guide = maskCanvas.AddComponent<NewplayerMaskMgr>();
        guide.c_Mask = Kit.Child<CircleGuidanceController>("CircleMask", maskCanvas.transform);
        guide.r_Mask = Kit.Child<RectGuidanceController>("RectMask", maskCanvas.transform);
        guide.b_Mask = Kit.Child<BasicCircleGuidanceController>("BasicCircleMask", maskCanvas.transform);
        guide.b_Mask.gameObject.AddComponent<Image>();
        guide.b_Mask.gameObject.AddComponent<GuidanceEventPenetrate>();
        Kit.Image("mask", guide.b_Mask.transform).gameObject.AddComponent<DUIRayIgnore>();
        guide.targetList.Add(btnWallet);
        guide.targetList.Add((RectTransform)levelTips.transform);
        maskCanvas.SetActive(true);
    }
}
