/*
 * When enabled, fills a tip label with task progress against the first threshold (id 1) or the
 * second (id 2), and a tap opens the task panel; other ids leave the label unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuickWalletTipsItem : MonoBehaviour
{
    public Text lbTips;

    //1.比较low   2.比较nb
    public int id = 1;

    private void OnEnable()
    {
        int speed = braleTecData.getMissonSpeed();
        if (id == 1)
        {
            lbTips.text = "提现进度 " + speed + "/" + braleTecCommonData.missonProgress_Pass1;
        }
        else if (id == 2)
        {
            lbTips.text = "提现进度 " + speed + "/" + braleTecCommonData.missonProgress_Pass2;
        }
        
    }

    public void gotoMissonWindow()
    {
        MenuManager.Instance.NewPlayerGift.SetActive(true);
    }
}
