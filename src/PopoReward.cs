/*
 * Shows the stored bubble red-pack count and lets the player open one through a rewarded video.
 * Update pushes the count into the animator and label each frame. OpenRedPack computes popoCash if
 * it is unset. On video success, addCash credits the amount, records a wallet entry, opens the
 * cash window, clears popoCash and uses up one stored pack.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopoReward : MonoBehaviour
{
    public Text lbPopoReward;
    public Transform ImgPopoReward;

    public Animator PopoAni;

    private string PopoRewardName;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void AddAni()
    {
        PopoAni.SetTrigger("AddPopoNum");
    }

    // Update is called once per frame
    void Update()
    {
        PopoAni.SetInteger("PopoNum", braleTecData.GetPopoRedPack());

        // At or above maxPopoRedPack the label shows a full marker instead of the count.
        if (braleTecData.GetPopoRedPack() < braleTecCommonData.maxPopoRedPack)
        {
            lbPopoReward.text = "x" + braleTecData.GetPopoRedPack();
        }
        else
        {
            lbPopoReward.text = "已满";
        }
    }

    public void OpenRedPack()
    {
        if (braleTecData.GetPopoRedPack() <= 0)
        {
            return;
        }
        // popoCash is shared with the floating bubble, so an amount already computed there is
        // reused here.
        if (braleTecCommonData.popoCash == 0.0f)
        {
            braleTecCommonData.popoCash = braleTecData.saveLineCash(braleTecData.calculationCash());
            braleTecCommonData.popoCash *= braleTecData.getCashPower();
        }
        PopoRewardName = "泡泡红包";
        if (AsMgr.ins)
        {
            AsMgr.ins.statisticalYMEvents("video_qipaohongbao_click", "1");
            //视频类型：泡泡红包
            braleTecCommonData.video_Type = "qipaohongbao";
            braleTecCommonData.video_Type_cn = "气泡红包";
            braleTecCommonData.isShowFullVideo = BraleTecADData.isOpenFullVideo(2);
            // Nothing is credited unless this success callback runs. Without AsMgr.ins, the tap
            // only computes popoCash.
            AsMgr.ins.showVideoAd(() =>
            {
                AsMgr.ins.statisticalYMEvents("video_qipaohongbao_success", "1");
                addCash(braleTecCommonData.popoCash);
            });
        }
    }

    void addCash(float cashNum)
    {
        braleTecData.addCash(cashNum);
        walletData data = new walletData
        {
            cashNum = cashNum,
            type = PopoRewardName
        };
        // DateTime.Now is already local, so ToLocalTime leaves it unchanged, and ToString uses the
        // current culture's format.
        System.DateTime currentTime = System.DateTime.Now;
        currentTime = currentTime.ToLocalTime();
        data.DataTime = currentTime.ToString();
        braleTecWalletData.addWalletData(data);
        braleTecCommonData.interactiveWalletData = data;
        MenuManager.Instance.cashWindow.SetActive(true);
        braleTecCommonData.popoCash = 0;
        braleTecData.addPopoRedPack(-1);
    }
}
