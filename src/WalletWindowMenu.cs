/*
 * Wallet panel offering fixed withdrawal amounts. Awake binds each button to an index and amount,
 * a click stores that index and amount, and the withdraw action checks the balance and per-index
 * conditions before posting a signed request to the gameCash endpoint. BraleTecWorkData.isOpen
 * picks which amount list, SP_TixianCash or TixianCash, backs the buttons, both in Awake and in
 * btnSwitchData. On success the withdrawal is added to the wallet history and marked complete, and
 * the buttons are refreshed, which hides redeemed ones. Disabling the panel advances the
 * new-player guide from step 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WalletWindowMenu : MonoBehaviour
{
    /// <summary>
    /// Index of the selected button; OnEnable resets it to 3 every time the panel is shown.
    /// </summary>
    private int id = 3;
    public List<Button> TixianButtons = new List<Button>();
    /// <summary>
    /// TixianButtons needs at least as many entries as the active amount list, because Awake
    /// indexes the buttons by amount position.
    /// </summary>
    public List<float> TixianCash = new List<float>();
    public List<float> SP_TixianCash = new List<float>();
    public Text lbCash;
    private float cashMoney;

    void Awake()
    {
        if (BraleTecWorkData.isOpen)
        {
            for (int i = 0; i < SP_TixianCash.Count; i++)
            {
                // Init receives btnSwitchData as the click callback, so clicking button i calls
                // btnSwitchData(i).
                TixianButtons[i].GetComponent<WalletWindow_TixianButton>().Init(btnSwitchData, i, SP_TixianCash[i]);
            }
        }
        else {
            for (int i = 0; i < TixianCash.Count; i++)
            {
                TixianButtons[i].GetComponent<WalletWindow_TixianButton>().Init(btnSwitchData, i, TixianCash[i]);
            }
        }
    }

    void Start()
    {
    }

    private void OnEnable()
    {
        // Selecting index 3 here requires the active amount list to hold at least four entries, or
        // btnSwitchData throws.
        btnSwitchData(3);

        btnHideQuickItem();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void btnHideQuickItem() {
        for (int i = 0; i < TixianButtons.Count; i++)
        {
            // Only the QuickItem child under isChoose is hidden; a button without it is skipped.
            Transform QuickItemTrans = TixianButtons[i].transform.Find("isChoose/QuickItem");
            if (QuickItemTrans != null) {
                QuickItemTrans.gameObject.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// Stores the index, copies its amount from the list chosen by isOpen, then refreshes; an index
    /// past the list end throws.
    /// </summary>
    public void btnSwitchData(int btnID)
    {
        id = btnID;
        if (BraleTecWorkData.isOpen)
        {
            cashMoney = SP_TixianCash[id];
        }
        else {
            cashMoney = TixianCash[id];
        }

        updateData();
    }

    private void updateData() {
        // The balance is shown with two decimals, so 1.5 displays as $1.50.
        lbCash.text = "$" + braleTecData.getCash().ToString("0.00");
        if (BraleTecWorkData.isOpen)
        {
            for (int i = 0; i < SP_TixianCash.Count; i++)
            {
                // Any nonzero record for index i hides that button, yet UpdateBtn still runs on it
                // with the selected index.
                if (braleTecTixianData.getMyTixianData(i) > 0) {
                    TixianButtons[i].gameObject.SetActive(false);
                }
                TixianButtons[i].GetComponent<WalletWindow_TixianButton>().UpdateBtn(id);
            }
        }
        else {
            for (int i = 0; i < TixianCash.Count; i++)
            {
                if (braleTecTixianData.getMyTixianData(i) > 0)
                {
                    TixianButtons[i].gameObject.SetActive(false);
                }
                TixianButtons[i].GetComponent<WalletWindow_TixianButton>().UpdateBtn(id);
            }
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

    public void btnTixianEvent() {
        // A user who is not logged in gets the authorization window, and no request is sent.
        if (!braleTecData.checkHaveLogin())
        {
            MenuManager.Instance.authorizationWindow.SetActive(true);
            return;
        }

        statTixian();
    }

    private void statTixian() {
        float cash = braleTecData.getCash();
        float tixianNum = cashMoney;
        // The selected amount must not exceed the balance: an amount of 0.3 against a balance of
        // 0.25 stops here with a message.
        if (tixianNum > cash)//太穷了
        {
            MenuManager.Instance.ShowCommonNews("再努力一下就能兑换了！");

            return;
        }
        // Per-index requirements: index 0 needs a mission day other than 1 and the notice flag on;
        // indices 1 and 2 need a nonzero getMissonPass for that index; the rest are handled below.
        if (id == 0)
        {
            if (braleTecData.getMissonDay() == 1)
            {
                MenuManager.Instance.ShowCommonNews("明天再来就能提现了哦");
                return;
            }
            else
            {
                if (!braleTecCommonData.isOpenNotice)
                {
                    MenuManager.Instance.ShowCommonNews("打开通知才能领取哦");
                    return;
                }
            }
        }
        else if(id == 1)
        {
            if (braleTecData.getMissonPass(id) == 0)
            {
                MenuManager.Instance.ShowCommonNews("新手豪礼进度不够哦！");
                return;
            }
        }
        else if(id == 2)
        {
            if (braleTecData.getMissonPass(id) == 0)
            {
                MenuManager.Instance.ShowCommonNews("新手豪礼进度不够哦！");
                return;
            }
        }
        else {
            // Indices from 3 up to Count-3 need a wallet level of at least the level on the
            // isChoose child's wk_WalletWindowChooseItem; the last two buttons skip any extra
            // check.
            if (id < TixianButtons.Count-2)
            {
                Transform btn = TixianButtons[id].transform;
                int needLevel = btn.Find("isChoose").GetComponent<wk_WalletWindowChooseItem>().level;
                if (BraleTecWorkData.getLevel() < needLevel)
                {
                    MenuManager.Instance.ShowCommonNews("钱包等级不足！");
                    return;
                }
            }
        }

        if (BraleTecWorkData.isOpen)
        {
            // The push event is logged only in isOpen mode, and only for the middle indices that
            // had the level check.
            if (id > 2 && id < TixianButtons.Count - 2)
            {
                if (AsMgr.ins)
                {
                    AsMgr.ins.statisticalYMEvents("qianbao_tixian_push", id + "");
                }
            }
        }
        // The amount is sent in whole cents after rounding, so 0.3 becomes 30.
        int use_cash = Mathf.RoundToInt(tixianNum * 100);
        SimpleJson.JsonObject parmJson = new SimpleJson.JsonObject();
        parmJson.Add("openid", braleTecData.myUserInfo().openid);
        parmJson.Add("game", braleTecCommonData.myPlatformData.game);
        parmJson.Add("channel", "tt");
        parmJson.Add("os", braleTecCommonData.myPlatformData.os);
        parmJson.Add("amount", use_cash);

        // The MD5 covers amount, gameid and openid in alphabetical field order, followed by the
        // key; channel and os are sent but not signed, and the body calls the game field "game"
        // while the signature calls it "gameid".
        string sign = NetMgr.GetMD5("amount=" + parmJson.GetInt("amount") + "&"
                            + "gameid=" + parmJson.GetString("game") + "&"
                            + "openid=" + parmJson.GetString("openid") + "&"
                            + "key=" + "<SIGN_KEY>"

                );

        parmJson.Add("sign", sign);
        NetMgr.post("gameCash", parmJson.ToString(), (string res) =>
        {
            // A null or empty response is handled like the error callback, with the generic
            // failure message.
            if (res != null && res != "")
            {
                SimpleJson.JsonObject resObj = SimpleJson.SimpleJson.DeserializeObject<SimpleJson.JsonObject>(res);
                Debug.Log("##>>>>>>>[nomalCash_code]:" + resObj.GetInt("code") + " msg " + resObj.GetString("msg"));
                // Code 0 is success: a history entry is recorded with the amount as a negative
                // number and the local time as text.
                if (resObj.GetInt("code") == 0)
                {
                    walletData wData = new walletData();
                    wData.type = "提现";
                    wData.cashNum = - tixianNum;
                    System.DateTime now = System.DateTime.Now;
                    now = now.ToLocalTime();
                    wData.DataTime = now.ToString();
                    braleTecWalletData.addWalletData(wData);
                    if (BraleTecWorkData.isOpen)
                    {
                        // This callback deducts the balance locally only in isOpen mode, and only
                        // for indices 0–2 and the last two; other indices are not subtracted here.
                        if (id <= 2 || id >= TixianButtons.Count - 2)
                        {
                            braleTecData.addCash(-tixianNum);
                        }
                    }

                    // Marking the index complete makes the following updateData hide its button.
                    braleTecTixianData.TixianComPlete(id);
                    updateData();
                }
                else if (resObj.GetInt("code") == -14 || resObj.GetInt("code") == -15) {
                    MenuManager.Instance.ShowCommonNews(resObj.GetString("msg"));
                }
                else
                {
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
        // Closing the wallet while the guide is at step 1 moves the guide to its next step.
        if (braleTecData.getNewPlayerGuide() == 1)
        {
            braleTecData.addNewPlayerGuide();
        }
    }
}
