/*
 * Holds the scene's windows, assigned from outside, and opens them on request. Tip text goes to
 * commonTipsWindow, and a reward id picks an entry of rewardWindows. The welfare cash reward
 * credits the cash, logs a wallet entry and opens cashWindow. Start shows the new-player
 * red-packet window while the guide value reads 0. The last instance to wake is published in
 * Instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 场景窗口管理：持有各窗口，显示提示与奖励
/// </summary>
public class MenuManager : MonoBehaviour
{
    public static MenuManager Instance;
    public static Sprite headImg;

    public GameObject ClickRewardWindow;
    public GameObject Loading;
    public GameObject MenuPurchased;
    public GameObject NewPlayerGift;
    public GameObject WalletWindow;
    public GameObject authorizationWindow;
    public GameObject cashWindow;
    public GameObject miniWalletWindow;
    public GameObject redPackCashWindow;
    public GameObject signinWindow;
    public GameObject turnTableWindow;
    public GameObject walletDataWindow;
    public GameObject walletExplainWindow;
    public GameObject walletVideoTipsWindow;
    public GameObject newPlayer_RedPackWindow;
    public commonTipsWindow commonTipsWindow;
    //奖励弹窗，下标为奖励id 0-5
    public List<GameObject> rewardWindows = new List<GameObject>();

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if (braleTecData.getNewPlayerGuide() == 0)
        {
            newPlayer_RedPackWindow.SetActive(true);
        }
    }

    public void ShowCommonNews(string news)
    {
        commonTipsWindow.showNews(news);
    }

    public void ShowTutorial()
    {
        NewplayerMaskMgr._Ins.showCircleMask(0);
    }

    public void changeTurnTable()
    {
        turnTableWindow.GetComponent<turnTableWindow>().changeTurnTable();
    }

    public void showReward(int id)
    {
        // id is a plain list index, so a value outside 0 to Count-1 throws
        // ArgumentOutOfRangeException.
        rewardWindows[id].SetActive(true);
    }

    /// <summary>
    /// 福利大奖：现金入账，记录钱包，打开现金窗口
    /// </summary>
    public void showReward_Sp1(float cash)
    {
        braleTecData.addCash(cash);

        walletData data = new walletData();
        data.cashNum = cash;
        data.type = "福利红包";
        DateTime dn = DateTime.Now;
        // DateTime.Now already has Local kind, so ToLocalTime returns it unchanged.
        dn = dn.ToLocalTime();
        data.DataTime = dn.ToString();
        braleTecWalletData.addWalletData(data);
        // Set before cashWindow is activated, so it already holds this entry when the window
        // wakes.
        braleTecCommonData.interactiveWalletData = data;
        cashWindow.SetActive(true);
    }

    public void showWalletVideoTipsWindow(int finish, int need)
    {
        walletVideoTipsWindow.SetActive(true);
        // Activation comes first, so the window's Awake and OnEnable run before the counts are
        // set.
        walletVideoTipsWindow.GetComponent<walletVideoTipsWindow>().SetDescribe(finish, need);
    }
}
