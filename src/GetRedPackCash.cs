/*
 * Pays out one queued red pack per showing, taking it from the head of
 * braleTecCommonData.myOpenRedPackWindowData. The cash is credited only through a rewarded video,
 * which then opens cashWindow. Closing without payment goes to closeMenu, which reopens this
 * window while packs remain and otherwise shows the win or fail screen by gameType. cashWindow
 * applies the same chaining after its own animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetRedPackCash : MonoBehaviour
{
	public Text lbDoubleCash;
    public GameObject btnClose;
    public GameObject basicTips;
	public GameObject HandTips;

    private float addCashNum;
    private float addDoubleCashNum;

    private OpenRedPackWindowData _redPackData;
    // Start is called before the first frame update
    void Start()
    {

    }
    public void OnEnable()
    {
        // With an empty queue the window closes at once, which also falls through to the win or
        // fail screen.
        if(braleTecCommonData.myOpenRedPackWindowData.Count==0)
        {
            closeMenu();
            return;
        }

        // The head is removed right away, so each entry is shown once even if the player skips it.
        _redPackData = braleTecCommonData.myOpenRedPackWindowData[0];
        braleTecCommonData.myOpenRedPackWindowData.RemoveAt(0);

        // Double packs get a freshly computed amount. Other packs reuse the pending popoCash, so
        // the same figure is offered again until it is paid.
        if (_redPackData.isDouble)
        {
            addCashNum = braleTecData.saveLineCash(braleTecData.calculationCash());
            addDoubleCashNum = braleTecData.getCashPower() * addCashNum;
        }
        else
        {
            // A red pack paid before this queued one cleared the pending amount: work out a new one.
            if (braleTecCommonData.popoCash == 0.0f)
            {
                braleTecCommonData.popoCash = braleTecData.saveLineCash(braleTecData.calculationCash()) * braleTecData.getCashPower();
            }
            // The stored value is rounded again by saveLineCash before it is shown.
            addDoubleCashNum = braleTecData.saveLineCash(braleTecCommonData.popoCash);
        }


        lbDoubleCash.text = addDoubleCashNum + "元";

        btnClose.gameObject.SetActive(false);
        HandTips.SetActive(false);

        // The close button appears only after 3 seconds.
        Invoke("ShowbtnClose", 3);
    }

    void ShowbtnClose()
    {
        btnClose.gameObject.SetActive(true);
    }

    public void OnAnimationFinished()
    {
        HandTips.SetActive(true);
    }


    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Closes without paying; the queue entry is already gone.
    /// </summary>
    public void baseGetCash()
    {
        BraleTecADData.showCloseAD();

        closeMenu();
    }

    /// <summary>
    /// The whole ad flow runs only when AsMgr.ins exists.
    /// </summary>
    public void doubleGetCash()
    {
        if (AsMgr.ins)
        {
            AsMgr.ins.statisticalYMEvents("video_fallhongbao_click", "1");
            braleTecCommonData.video_Type = "fallhongbao";
            braleTecCommonData.video_Type_cn = "掉落红包";
            braleTecCommonData.isShowFullVideo = BraleTecADData.isOpenFullVideo(1);
            AsMgr.ins.showVideoAd(delegate
            {
                if (AsMgr.ins)
                {
                    AsMgr.ins.statisticalYMEvents("video_fallhongbao_success", "1");
                }

                // Bookkeeping by pack name. "领红包" counts the daily mission and spends a quick red
                // pack use. "泡泡红包" takes one from the popo red pack count. Both clear popoCash so
                // the next non-double pack computes a new amount.
                if (_redPackData.name == "领红包")
                {
                    braleTecDayMissonData.addDay_MissonData("linghongbao");

                    braleTecCommonData.popoCash = 0;

                    braleTecQuickRedPackData.userQuickRedPackTime();
                }
                else if (_redPackData.name == "泡泡红包")
                {
                    braleTecData.addPopoRedPack(-1);
                    braleTecCommonData.popoCash = 0;
                }
                addCash(addDoubleCashNum);
                this.gameObject.SetActive(false);
            });
        }
    }

    private void addCash(float cashNum)
    {
        braleTecData.addCash(cashNum);


        walletData newWalletData = new walletData();
        newWalletData.cashNum = cashNum;
        // The wallet entry type is the pack's name.
        newWalletData.type = _redPackData.name;
        System.DateTime aDate = System.DateTime.Now;
        aDate = aDate.ToLocalTime();
        newWalletData.DataTime = aDate.ToString();
        braleTecWalletData.addWalletData(newWalletData);

        braleTecCommonData.interactiveWalletData = newWalletData;

        MenuManager.Instance.cashWindow.SetActive(true);
    }

    /// <summary>
    /// Hides first, then chains: a non-empty queue reopens this window, which runs OnEnable again;
    /// otherwise gameType "pass" or "Fail" picks the win or fail screen.
    /// </summary>
    private void closeMenu()
    {
        this.gameObject.SetActive(false);
        if (braleTecCommonData.myOpenRedPackWindowData.Count > 0)
        {
            MenuManager.Instance.redPackCashWindow.SetActive(true);
        }
        else if (braleTecCommonData.gameType == "pass")
        {
            GameEvent.Instance.ShowWin();
        }
        else if (braleTecCommonData.gameType == "Fail")
        {
            GameEvent.Instance.ShowFail();
        }
    }
}
