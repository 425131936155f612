/*
 * Builds the share canvas as a root object of its own. The root gets CanvasShareMgr and stays
 * inactive while its four windows are made and filled through Kit.Window callbacks. The list row
 * prefab is filled after the windows, and the root is switched on only as the last step. The
 * method touches no field of the menu.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The share canvas: CanvasShareMgr with its four panels (friendship level and tiers, invite list,
/// invite news, promoted games), all closed; the canvas itself is active in the scene.
/// </summary>
public static partial class GameScene
{
    static partial void AddShareCanvas(MenuManager menu)
    {
        // Created with false and activated only after every child and the row prefab are filled.
        GameObject root = Kit.Go("CanvasShare", null, false);
        CanvasShareMgr share = root.AddComponent<CanvasShareMgr>();
        Transform t = root.transform;
        share.MainWindow = Kit.Window<Share_MainWindow>("Share_MainWindow", t, w =>
        {
            Transform m = w.transform;
            w.lbLevel = Kit.Text("lbLevel", m);
            w.lbPressLevel = Kit.Text("lbPressLevel", m);
            w.lbPressExp = Kit.Text("lbPressExp", m);
            w.lbDelExp = Kit.Text("lbDelExp", m);
            w.lbPressTop = Kit.Image("lbPressTop", m);
            // The tiers as the inspector holds them: level needed, yuan paid.
            w.tixianLevel_List.AddRange(new[] { 2, 4, 6 });
            // The two lists pair by index, so the second tier needs level 4 and pays 3.
            w.tixianNum_List.AddRange(new[] { 1, 3, 5 });
            Transform tiers = Kit.Go("tixianList", m).transform;
            // Tier items are named from 0 (tixianItem0 to tixianItem2), unlike the 1-based names
            // elsewhere in the scene.
            for (int i = 0; i < 3; i++)
            {
                ShareTixianItem tier = Kit.Child<ShareTixianItem>("tixianItem" + i, tiers);
                tier.lbLevel = Kit.Text("lbLevel", tier.transform);
                tier.lbTixian = Kit.Text("lbTixian", tier.transform);
                w.tixianItemList.Add(tier.gameObject);
            }
        }).gameObject;
        share.listWindow = Kit.Window<ShareListWindow>("ShareListWindow", t, w =>
        {
            w.lb_s_ShareNum = Kit.Text("lb_s_ShareNum", w.transform);
            w.lb_f_ShareNum = Kit.Text("lb_f_ShareNum", w.transform);
            // The field Contect holds the child named "Content". The news window below uses the
            // same pair.
            w.Contect = Kit.Go("Content", w.transform).transform;
        }).gameObject;
        share.newsWindow = Kit.Window<ShareNewsWindow>("ShareNewsWindow", t, w =>
        {
            w.Contect = Kit.Go("Content", w.transform).transform;
        }).gameObject;
        share.neiDaoWindow = Kit.Window<NeiDaoWindow>("NeiDaoWindow", t, w =>
        {
            Transform n = w.transform;
            w.bigIcon = Kit.Image("bigIcon", n);
            w.miniIcon = Kit.Image("miniIcon", n);
            w.lbTitle = Kit.Text("lbTitle", n);
            w.lbDescribe = Kit.Text("lbDescribe", n);
            w.chooseItemList = Kit.Go("chooseItemList", n).transform;
            // The one dot the scene holds is also the template of the others.
            w.chooseItem = Kit.Child<NeiDao_ChooseItem>("chooseItem", w.chooseItemList);
            // The dot gets a Button added here, and showImg is made under it with false.
            w.chooseItem.gameObject.AddComponent<Button>();
            w.chooseItem.showImg = Kit.Go("showImg", w.chooseItem.transform, false);
        }).gameObject;

        // The row prefab carries share_listItem with its head image, name and two boxes made with
        // false.
        GameObject row = Engine.NewPrefab("Prefabs/shareItem");
        share_listItem item = row.AddComponent<share_listItem>();
        item.ImgHeadurl = Kit.Image("ImgHeadurl", row.transform);
        item.lbName = Kit.Text("lbName", row.transform);
        item.loginBox = Kit.Go("loginBox", row.transform, false);
        item.SuccessBox = Kit.Go("SuccessBox", row.transform, false);

        // Activating the root comes last, so all four windows and their fields are set by then.
        root.SetActive(true);
    }
}
