/*
 * Offers a life for a rewarded video. addLift logs a click, sets the video type fields and
 * full-video flag and shows the ad. On success it logs the result, opens the purchase menu and
 * adds one life.
 */
using UnityEngine;
using UnityEngine.UI;

public class syRewardVideo : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void addLift()
    {
        if (AsMgr.ins)
        {
            AsMgr.ins.statisticalYMEvents("video_tili_click", "1");
        }
        braleTecCommonData.video_Type = "tili";
        braleTecCommonData.video_Type_cn = "增加体力";
        braleTecCommonData.isShowFullVideo = BraleTecADData.isOpenFullVideo(9);
        AsMgr.ins.showVideoAd(() =>
        {
            if (AsMgr.ins)
            {
                AsMgr.ins.statisticalYMEvents("video_tili_success", "1");
            }
            MenuManager.Instance.MenuPurchased.SetActive(true);
            InitScriptName.InitScript.Instance.AddLife(1);

        });



    }
}
