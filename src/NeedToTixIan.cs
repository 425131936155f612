/*
 * Shows the withdrawal threshold. Each frame it writes the current cash and a cleared-level count
 * against braleTecTixianData.NowPassLevel. GotoWallet opens the wallet only once that count
 * reaches the requirement; otherwise it shows a message.
 */
using UnityEngine;
using UnityEngine.UI;

public class NeedToTixIan : MonoBehaviour
{
    public int NowPassLevel = 0;

    public Text lbCash;

    public Text lbNeedLevel;

    // Start is called before the first frame update
    void Start()
    {
        braleTecTixianData.getNowPassLevel();
    }

    // Update is called once per frame
    void Update()
    {
        lbCash.text = braleTecTixianData.NowPassCash + "元";
        lbNeedLevel.text = (braleTecData.showLevel - 1) + "/" + braleTecTixianData.NowPassLevel;
    }

    public void GotoWallet()
    {
        // The cleared count is showLevel - 1. For example, showLevel 5 with NowPassLevel 4 gives
        // 4, which is not below 4, so the wallet opens.
        if ((braleTecData.showLevel - 1) < braleTecTixianData.NowPassLevel)
        {
            MenuManager.Instance.ShowCommonNews("通过第" + braleTecTixianData.NowPassLevel + "关即可提现，请继续努力");
        }
        else
        {
            MenuManager.Instance.WalletWindow.SetActive(true);
        }
    }
}
