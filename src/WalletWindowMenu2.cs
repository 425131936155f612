/*
 * Second wallet panel whose buttons come from three groups, sign-in, basic and work, laid end to
 * end in one global index space. Awake binds each button to its global index and amount,
 * btnSwitchData maps a global index back to its group's amount list, and statTixian applies
 * group-specific conditions before Post_Tixian sends a signed request to the userCash endpoint. On
 * opening, the first of records 0–6 not yet withdrawn is preselected. The network callback reads
 * the shared id field when the response arrives, not when the request was sent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WalletWindowMenu2 : MonoBehaviour
{
    /// <summary>
    /// Global index of the selected button across all three groups.
    /// </summary>
    private int id = 4;

    /// <summary>
    /// Each amount list runs parallel to its button list; Awake reads the amount at the same
    /// position, so an amount list must be at least as long as its button list.
    /// </summary>
    public List<float> Signin_TixianCash = new List<float>();
    public List<Button> Signin_TixianButtons = new List<Button>();

    public List<float> Basic_TixianCash = new List<float>();
    public List<Button> Basic_TixianButtons = new List<Button>();

    public List<float> Work_TixianCash = new List<float>();
    public List<Button> Work_TixianButtons = new List<Button>();
    public Text lbCash;
    private float cashMoney;

    void Awake()
    {
        for (int i = 0; i < Signin_TixianButtons.Count; i++)
        {
            Signin_TixianButtons[i].GetComponent<WalletWindow_TixianButton>().Init(btnSwitchData, i, Signin_TixianCash[i]);
        }
        for (int i = 0; i < Basic_TixianButtons.Count; i++)
        {
            // Global index is the group offset plus position: with 3 sign-in and 4 basic buttons,
            // basic button 0 gets 3 and work button 0 gets 7.
            int index = i + Signin_TixianButtons.Count;
            Basic_TixianButtons[i].GetComponent<WalletWindow_TixianButton>().Init(btnSwitchData, index, Basic_TixianCash[i]);
        }
        for (int i = 0; i < Work_TixianButtons.Count; i++)
        {
            int index = i + Signin_TixianButtons.Count + Basic_TixianButtons.Count;
            Work_TixianButtons[i].GetComponent<WalletWindow_TixianButton>().Init(btnSwitchData, index, Work_TixianCash[i]);
        }
    }

    void Start()
    {
    }

    private void OnEnable()
    {
        // Scans records 0–6 for the first state of 0; records 1, 1, 0 select index 2, and if all
        // seven are nonzero, id stays 0.
        id = 0;
        for (int i = 0; i < 7; i++)
        {
            int tixianState = braleTecTixianData.getMyTixianData(i);
            if (tixianState == 0)
            {
                id = i;
                break;
            }
        }
        Debug.Log("@__id__" + id);
        btnSwitchData(id);

        btnHideQuickItem();
    }

    public void btnHideQuickItem()
    {
        for (int i = 0; i < Basic_TixianButtons.Count; i++)
        {
            // Hides the ButtonTips child on every button in all three groups; the btnSwitchData
            // call before this has already run UpdateBtn.
            Transform QuickItemTrans = Basic_TixianButtons[i].transform.Find("ButtonTips");
            if (QuickItemTrans != null)
            {
                QuickItemTrans.gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < Work_TixianButtons.Count; i++)
        {
            Transform QuickItemTrans = Work_TixianButtons[i].transform.Find("ButtonTips");
            if (QuickItemTrans != null)
            {
                QuickItemTrans.gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < Signin_TixianButtons.Count; i++)
        {
            Transform QuickItemTrans = Signin_TixianButtons[i].transform.Find("ButtonTips");
            if (QuickItemTrans != null)
            {
                QuickItemTrans.gameObject.SetActive(false);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void btnSwitchData(int btnID)
    {
        id = btnID;
        // Maps the global index back to its group: with 3 sign-in and 4 basic buttons, id 5 reads
        // Basic_TixianCash[2] and id 8 reads Work_TixianCash[1].
        if (id < Signin_TixianButtons.Count)
        {
            cashMoney = Signin_TixianCash[id];
        }
        else if (id < Signin_TixianButtons.Count + Basic_TixianButtons.Count)
        {
            int btnIndex = id - Signin_TixianButtons.Count;
            cashMoney = Basic_TixianCash[btnIndex];
        }
        else
        {
            int btnIndex = id - Signin_TixianButtons.Count - Basic_TixianButtons.Count;
            cashMoney = Work_TixianCash[btnIndex];
        }

        updateData();
    }

    private void updateData()
    {
        // Every button gets the selected index, so each can redraw its own highlight and lock
        // state.
        lbCash.text = "$" + braleTecData.getCash().ToString("0.00");
        for (int i = 0; i < Signin_TixianButtons.Count; i++)
        {
            Signin_TixianButtons[i].GetComponent<WalletWindow_TixianButton>().UpdateBtn(id);
        }
        for (int i = 0; i < Basic_TixianButtons.Count; i++)
        {
            Basic_TixianButtons[i].GetComponent<WalletWindow_TixianButton>().UpdateBtn(id);
        }
        for (int i = 0; i < Work_TixianButtons.Count; i++)
        {
            Work_TixianButtons[i].GetComponent<WalletWindow_TixianButton>().UpdateBtn(id);
        }

    }

    public void OpenWalletDataListWindow()
    {
        MenuManager.Instance.walletDataWindow.SetActive(true);
    }

    public void OpenWalletExplainWindow()
    {
        MenuManager.Instance.walletExplainWindow.SetActive(true);
    }

    public void btnTixianEvent()
    {
        if (!braleTecData.checkHaveLogin())
        {
            MenuManager.Instance.authorizationWindow.SetActive(true);
            return;
        }

        // Analytics are sent before any check, so a click is counted even when the withdrawal is
        // then rejected.
        SetYm();

        statTixian();
    }

    private void SetYm()
    {
        // Only indices 0, 1, 2, 6, 7 and 8 send an event; all other indices send nothing.
        if (id == 0)
        {
            if (AsMgr.ins)
            {
                AsMgr.ins.statisticalYMEvents("daka_ciri_30tixian_click", "1");
            }
        }
        else if (id == 1)
        {
            if (AsMgr.ins)
            {
                AsMgr.ins.statisticalYMEvents("daka_50tixian_click", "1");
            }
        }
        else if (id == 2)
        {
            if (AsMgr.ins)
            {
                AsMgr.ins.statisticalYMEvents("daka_1500tixian_click", "1");
            }
        }
        else if (id == 6)
        {
            if (AsMgr.ins)
            {
                AsMgr.ins.statisticalYMEvents("tixian_20000", "1");
            }
        }
        else if (id == 7)
        {
            if (AsMgr.ins)
            {
                AsMgr.ins.statisticalYMEvents("tixian_50000", "1");
            }
        }
        else if (id == 8)
        {
            if (AsMgr.ins)
            {
                AsMgr.ins.statisticalYMEvents("tixian_100000", "1");
            }
        }
    }

    private void statTixian()
    {
        float cash = braleTecData.getCash();
        float tixianNum = cashMoney;
        // Re-running btnSwitchData refreshes the balance label and button states; the comparison
        // below uses the amount read just before it.
        btnSwitchData(id);
        if (tixianNum > cash)//太穷了
        {
            MenuManager.Instance.ShowCommonNews("当前余额不足，无法提现");

            return;
        }
        // Index 0 uses rule id+1: cleared levels (showLevel - 1) must reach rule.level, then
        // mission days must reach rule.sign_day; with rule.level 5 and showLevel 5, only 4 are
        // cleared and the request stops.
        if (id == 0)
        {
            CashRuleData rule = braleTecCashRuleData.GetData(id + 1);
            if (rule.level > braleTecData.showLevel - 1)
            {
                MenuManager.Instance.ShowCommonNews("需通关第"+rule.level+ "关");
                return;
            }
            else
            {
                if (braleTecData.getMissonDay() < rule.sign_day)
                {
                    MenuManager.Instance.ShowCommonNews("需登录" + rule.sign_day + "天");
                    return;
                }
            }
        }
        else if (id < Basic_TixianButtons.Count)
        {
            if (!isCompleteTixian(id)) {
                return;
            }
            CashRuleData rule = braleTecCashRuleData.GetData(id + 1);
            if (rule.level > braleTecData.showLevel - 1)
            {
                MenuManager.Instance.ShowCommonNews("需通关第" + rule.level + "关");
                return;
            }
            else
            {
                if (braleTecData.getMissonDay() < rule.sign_day)
                {
                    MenuManager.Instance.ShowCommonNews("需登录" + rule.sign_day + "天");
                    return;
                }
            }
        }
        else if (id < Signin_TixianButtons.Count + Basic_TixianButtons.Count)
        {
            // The remaining indices below the end of the basic group need the first
            // Basic_TixianButtons.Count records all withdrawn.
            if (!isCompleteTixian(Basic_TixianButtons.Count))
            {
                return;
            }
        }
        else
        {
            // Work buttons need a wallet level of at least the level on their isChoose child's
            // wk_WalletWindowChooseItem; every work button after the first also needs the first
            // Basic_TixianButtons.Count records withdrawn.
            int workIndex = id - (Signin_TixianButtons.Count + Basic_TixianButtons.Count);
            Transform btn = Work_TixianButtons[workIndex].transform;
            int needLevel = btn.Find("isChoose").GetComponent<wk_WalletWindowChooseItem>().level;
            if (BraleTecWorkData.getLevel() < needLevel)
            {
                MenuManager.Instance.ShowCommonNews("需要钱包"+ needLevel + "级（当前" + BraleTecWorkData.getLevel() + "级）");
                return;
            }

            if (id > Signin_TixianButtons.Count + Basic_TixianButtons.Count) {
                if (!isCompleteTixian(Basic_TixianButtons.Count))
                {
                    return;
                }
            }
        }

        Post_Tixian(tixianNum);
    }

    /// <summary>
    /// Checks records 0 to count-1 and stops at the first zero, showing a message chosen by that
    /// index (case 5 and the default share one text) and returning false; a count of 0 or less
    /// returns true without any message.
    /// </summary>
    private bool isCompleteTixian(int count)
    {
        bool isComTixian = true;
        for (int i = 0; i < count; i++)
        {
            isComTixian = braleTecTixianData.getMyTixianData(i) != 0;
            if (!isComTixian)
            {
                switch (i)
                {
                    case 0:
                        MenuManager.Instance.ShowCommonNews("提现新人专享0.3元后，可提现。");
                        break;
                    case 1:
                        MenuManager.Instance.ShowCommonNews("提现新人专享0.3元后，可提现。");
                        break;
                    case 2:
                        MenuManager.Instance.ShowCommonNews("提现新人专享0.5元后，可提现。");
                        break;
                    case 3:
                        MenuManager.Instance.ShowCommonNews("提现新人专享1元后，可提现。");
                        break;
                    case 4:
                        MenuManager.Instance.ShowCommonNews("提现新人专享2元后，可提现。");
                        break;
                    case 5:
                        MenuManager.Instance.ShowCommonNews("提现新人专享15元后，可提现。");
                        break;
                    default:
                        MenuManager.Instance.ShowCommonNews("提现新人专享15元后，可提现。");
                        break;
                }
                break;
            }
        }
        return isComTixian;
    }

    private void Post_Tixian(float tixianNum)
    {
        int use_cash = Mathf.RoundToInt(tixianNum * 100);
        SimpleJson.JsonObject parmJson = new SimpleJson.JsonObject();
        parmJson.Add("openid", braleTecData.myUserInfo().openid);
        parmJson.Add("game", braleTecCommonData.myPlatformData.game);
        parmJson.Add("channel", "tt");
        parmJson.Add("os", braleTecCommonData.myPlatformData.os);
        parmJson.Add("amount", use_cash);

        // The goods id is 84001 plus the global index, so index 2 sends 84002; the first work
        // index instead sends 53001 and logs an extra event.
        int goodId = 84001 + id;
        if (id == Signin_TixianButtons.Count + Basic_TixianButtons.Count)
        {
            goodId = 53001;
            if (AsMgr.ins)
            {
                AsMgr.ins.statisticalYMEvents("qianbao_300_click", "1");
            }
        }
        string goodIdStr = goodId.ToString();
        parmJson.Add("goods_id", goodIdStr);

        // Signed fields go in alphabetical order (amount, gameid, goods_id, openid) followed by
        // the key, and the goods_id string is the same one placed in the body.
        string sign = NetMgr.GetMD5("amount=" + parmJson.GetInt("amount") + "&"
                            + "gameid=" + parmJson.GetString("game") + "&"
                            + "goods_id=" + goodIdStr + "&"
                            + "openid=" + parmJson.GetString("openid") + "&"
                            + "key=" + "<SIGN_KEY>"

                );

        parmJson.Add("sign", sign);
        NetMgr.post("userCash", parmJson.ToString(), (string res) =>
        {
            if (res != null && res != "")
            {
                SimpleJson.JsonObject resObj = SimpleJson.SimpleJson.DeserializeObject<SimpleJson.JsonObject>(res);
                // On success the panel shows a message, records a negative history entry, lets
                // braleTecData.tixianCash adjust the balance, marks id complete and refreshes.
                if (resObj.GetInt("code") == 0)
                {
                    if (id == Signin_TixianButtons.Count + Basic_TixianButtons.Count)
                    {
                        if (AsMgr.ins)
                        {
                            AsMgr.ins.statisticalYMEvents("qianbao_300_success", "1");
                        }
                    }
                    MenuManager.Instance.ShowCommonNews("提现成功");

                    walletData wData = new walletData();
                    wData.type = "提现";
                    wData.cashNum = -tixianNum;
                    System.DateTime now = System.DateTime.Now;
                    now = now.ToLocalTime();
                    wData.DataTime = now.ToString();
                    braleTecWalletData.addWalletData(wData);
                    braleTecData.tixianCash(tixianNum);

                    braleTecTixianData.TixianComPlete(id);
                    updateData();
                }
                else if (resObj.GetInt("code") == -14 || resObj.GetInt("code") == -15)
                {
                    MenuManager.Instance.ShowCommonNews(resObj.GetString("msg"));
                }
                else if (resObj.GetInt("code") == -19)
                {
                    SimpleJson.JsonObject dataJson = resObj.GetJsonObject("data");
                    int finish_ad = dataJson.GetInt("finish");
                    int need_ad = dataJson.GetInt("need");
                    MenuManager.Instance.showWalletVideoTipsWindow(finish_ad, need_ad);
                }
                else
                {
                    // Any other code shows a fixed message when msg contains "V2", and the generic
                    // failure message otherwise.
                    if (resObj.GetString("msg").Contains("V2"))
                    {
                        MenuManager.Instance.ShowCommonNews("微信未实名认证");
                    }
                    else
                    {
                        MenuManager.Instance.ShowCommonNews("提现失败！");
                    }
                }
            }
            else
            {
                MenuManager.Instance.ShowCommonNews("提现失败！");
            }
        }, () => MenuManager.Instance.ShowCommonNews("提现失败！"));
    }

    private void OnDisable()
    {
        // When closed at guide step 1, the panel shows the guide's circle mask and advances the
        // guide.
        if (braleTecData.getNewPlayerGuide() == 1)
        {
            NewplayerMaskMgr._Ins.showCircleMask(1, false, 0.3f);
            braleTecData.addNewPlayerGuide();
        }
    }
}
