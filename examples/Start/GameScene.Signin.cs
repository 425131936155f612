using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Daily sign-in, the new-player tasks and the withdrawal progress tips, as the game scene holds them.
/// </summary>
public static partial class GameScene
{
    static partial void AddSigninAndTasks(Transform canvas, MenuManager menu)
    {
        BuildSigninWindow(menu.signinWindow);
        BuildNewPlayerGift(menu.NewPlayerGift);
        RegisterMissonItem();
        BuildWalletTips(canvas.Find("UIUserInfo"));
    }

    /// <summary>Seven days of sign-in rewards, the streak line and the armature that plays on opening.</summary>
    static void BuildSigninWindow(GameObject window)
    {
        signinWindow w = window.AddComponent<signinWindow>();
        window.AddComponent<AnimationManager>();
        Transform t = window.transform;
        w.lbMaxDay = Kit.Text("lbMaxDay", t);
        w.lbContinueDay = Kit.Text("lbContinueDay", t);
        w.dragonBones = Kit.Child<DragonBones.UnityArmatureComponent>("dragonBones", t);
        w.signinRewardList = new List<int> { 1, 2, 3, 4, 5, 6, 8 };
        Transform days = Kit.Go("days", t).transform;
        for (int i = 1; i <= 7; i++)
        {
            signinItem item = Kit.Child<signinItem>("signinItem" + i, days);
            item.day = i;
            item.chooseMask = Kit.Go("chooseMask", item.transform, false);
            item.GetMask = Kit.Go("GetMask", item.transform, false);
            item.lbReward = Kit.Text("lbReward", item.transform);
            w.signinItemList.Add(item);
        }
    }

    /// <summary>The seven day buttons on their scrolling line, the progress bar and the task list.</summary>
    static void BuildNewPlayerGift(GameObject window)
    {
        NewPlayerGift g = window.AddComponent<NewPlayerGift>();
        Transform t = window.transform;
        g.lbProgress = Kit.Text("lbProgress", t);
        g.missonProgress = Kit.Image("missonProgress", t);
        g.dayLine = Kit.Go("dayLine", t).transform;
        g.btnDayList = new List<btnDay>();
        for (int i = 0; i < 7; i++)
        {
            btnDay b = Kit.Child<btnDay>("btnDay" + (i + 1), g.dayLine);
            b.gameObject.AddComponent<Button>();
            b.chooseImg = Kit.Go("chooseImg", b.transform, false);
            g.btnDayList.Add(b);
        }
        g.MissonView_Contect = Kit.Go("MissonView_Contect", t).transform;
        FillMissonItem(Kit.Go("MissonItem", g.MissonView_Contect));
        g.btnClose = Kit.Child<Button>("btnClose", t);
    }

    static void RegisterMissonItem()
    {
        FillMissonItem(Engine.NewPrefab("Prefabs/MissonItem"));
    }

    /// <summary>One task row: icon, texts, bar and the go, claim and claimed buttons.</summary>
    static void FillMissonItem(GameObject row)
    {
        UIMissonItem m = row.AddComponent<UIMissonItem>();
        Transform t = row.transform;
        m.icon = Kit.Image("icon", t);
        m.lbTips = Kit.Text("lbTips", t);
        m.lbprogress = Kit.Text("lbprogress", t);
        m.sbrPro = Kit.Image("sbrPro", t);
        m.lbSbr = Kit.Text("lbSbr", t);
        m.btnVideo = Kit.Child<Button>("btnVideo", t);
        m.btnFinish = Kit.Child<Button>("btnFinish", t);
        m.btnPass = Kit.Child<Button>("btnPass", t);
        m.btnShare = Kit.Child<Button>("btnShare", t, false);
        m.btnGetMisson = Kit.Child<Button>("btnGetMisson", t, false);
        m.btnStop = Kit.Child<Button>("btnStop", t, false);
    }

    /// <summary>
    /// The withdrawal progress tips on the main panel (progress to 35 and to 100, the next-day and
    /// notice ticks, the level gate) and the amount on the work button.
    /// </summary>
    static void BuildWalletTips(Transform panel)
    {
        List<GameObject> tips = new List<GameObject>();
        for (int id = 1; id <= 2; id++)
        {
            GameObject go = Kit.Go("QuickWalletTipsItem" + id, panel, false);
            QuickWalletTipsItem item = go.AddComponent<QuickWalletTipsItem>();
            item.id = id;
            item.lbTips = Kit.Text("lbTips", go.transform);
            tips.Add(go);
        }
        GameObject nextDay = Kit.Go("QuickWalletTipsItem_NextDay", panel, false);
        QuickWalletTipsItem_NextDay n = nextDay.AddComponent<QuickWalletTipsItem_NextDay>();
        n.misson1 = Kit.Go("misson1", nextDay.transform, false);
        n.misson2 = Kit.Go("misson2", nextDay.transform, false);
        tips.Add(nextDay);
        GameObject need = Kit.Go("NeedToTixIan", panel, false);
        NeedToTixIan nt = need.AddComponent<NeedToTixIan>();
        nt.lbCash = Kit.Text("lbCash", need.transform);
        nt.lbNeedLevel = Kit.Text("lbNeedLevel", need.transform);
        tips.Add(need);
        GameObject working = panel.Find("BottomPanel/btnWorking").gameObject;
        working.AddComponent<btSceneWorking>().lbTips = Kit.Text("lbTips", working.transform);
        foreach (GameObject go in tips)
        {
            go.SetActive(true);
        }
    }
}
