/*
 * View for a single withdrawal option. Init binds it to an index, an amount and a click callback
 * and caches its child objects; a wallet menu then calls UpdateBtn whenever the selection changes,
 * to redraw the lock, highlight and tip states. A click is forwarded to the callback with the
 * bound index. UpdateBtn uses the children cached by Init, so Init has to run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class WalletWindow_TixianButton : MonoBehaviour
{
    private int btnID;
    private CallBack<int> _btncb;
    private GameObject isChooseBG;
    private Transform cashBox;
    private Text lbCash;
    private GameObject isLockBG;
    private GameObject ButtonTips;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Requires the children isLock, isChoose, ButtonTips and textBox/lbCash, or it throws; the
    /// amount uses default float text, so 0.3 shows as "0.3元".
    /// </summary>
    public void Init(CallBack<int> cb, int id, float cash) {
        _btncb = cb;
        btnID = id;

        isLockBG = transform.Find("isLock").gameObject;

        isChooseBG = transform.Find("isChoose").gameObject;
        ButtonTips = transform.Find("ButtonTips").gameObject;

        cashBox = transform.Find("textBox");
        lbCash = cashBox.Find("lbCash").GetComponent<Text>();
        lbCash.text = cash + "元";
        transform.GetComponent<Button>().onClick.AddListener(btnSwitch);

        // The lock overlay shows when the record for this index is nonzero.
        isLockBG.SetActive(braleTecTixianData.getMyTixianData(btnID)>0);
    }

    private void btnSwitch() {
        if (_btncb != null)
        {
            _btncb(btnID);
        }
    }

    private bool isCompleteTixian(int count) {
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

    public void UpdateBtn(int id)
    {
        
        // A redeemed button keeps its lock shown, sets its tips from the record, and skips the
        // highlight logic.
        if (braleTecTixianData.getMyTixianData(btnID) > 0)
        {
            if (!isLockBG.activeSelf)
            {
                isLockBG.SetActive(true);
            }

            ButtonTips.SetActive(braleTecTixianData.getMyTixianData(btnID) == 0);

            return;
        }
        // The selected button shows its isChoose highlight and disables its own Image; every other
        // button shows the reverse and hides its tips.
        bool isChoose = btnID == id;
        isChooseBG.SetActive(isChoose);
        transform.GetComponent<Image>().enabled = !isChoose;
        if (!isChoose) {
            ButtonTips.SetActive(isChoose);
        }
        else {
            // Indices below 6 show tips only if all lower records are withdrawn (isCompleteTixian
            // may show a message); indices above 8 refresh their choose item; indices 6–8 always
            // show tips.
            if (btnID < 6)
            {
                ButtonTips.SetActive(isCompleteTixian(btnID));

            }
            else if (btnID > 8)
            {
                isChooseBG.GetComponent<wk_WalletWindowChooseItem>().updateDate();
            }
            else {
                ButtonTips.SetActive(isChoose);
            }
        }
        
    }
}
