/*
 * Runs the new-player red pack window. Enabling it resets the amounts and hides the close button
 * and hand hint, and OnAnimationFinished shows the hint. doubleGetCash credits addDoubleCashNum,
 * closes the window and calls addNewPlayerGuide nine times. addCash passes the amount through
 * saveLineCash, credits it, uploads a new-player report, records a wallet entry and opens the cash
 * window.
 */
using UnityEngine;
using UnityEngine.UI;

public class newPlayer_RedPackWindow : MonoBehaviour
{
    public Text lbCash;

    public Text lbDoubleCash;

    public GameObject btnClose;

    float addCashNum = 1.0f;

    float addDoubleCashNum = 66.0f;

    public GameObject HandTips;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    private void OnEnable()
    {
        // Both amounts are restored on every enable, so each opening starts from 1 and 66.
        addCashNum = 1.0f;
        addDoubleCashNum = 66.0f;
        btnClose.gameObject.SetActive(false);
        HandTips.SetActive(false);
    }

    public void doubleGetCash()
    {
        addCash(addDoubleCashNum);
        if (AsMgr.ins)
        {
            AsMgr.ins.statisticalYMEvents("xinshou_hongbao", "1");
        }
        gameObject.SetActive(false);
        braleTecData.addNewPlayerGuide();
        braleTecData.addNewPlayerGuide();
        braleTecData.addNewPlayerGuide();
        braleTecData.addNewPlayerGuide();
        braleTecData.addNewPlayerGuide();
        braleTecData.addNewPlayerGuide();
        braleTecData.addNewPlayerGuide();
        braleTecData.addNewPlayerGuide();
        braleTecData.addNewPlayerGuide();
    }

    public void OnAnimationFinished()
    {
        HandTips.SetActive(true);
    }

    void addCash(float cashNum)
    {
        // The amount that is credited and recorded is the saveLineCash result, not the raw value
        // passed in.
        cashNum = braleTecData.saveLineCash(cashNum);
        braleTecData.addCash(cashNum);
        if (AsMgr.ins)
        {
            AsMgr.ins.UploadforNewplay();
        }
        walletData data = new walletData
        {
            cashNum = cashNum,
            type = "新人红包"
        };
        System.DateTime currentTime = System.DateTime.Now;
        currentTime = currentTime.ToLocalTime();
        data.DataTime = currentTime.ToString();
        braleTecWalletData.addWalletData(data);
        braleTecCommonData.interactiveWalletData = data;
        MenuManager.Instance.cashWindow.SetActive(true);
    }
}
