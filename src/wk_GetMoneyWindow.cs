/*
 * Shows the result of a claim: the basic amount, or a larger amount unlocked by a rewarded video.
 * Either path opens the level-up animation, which commits whatever willAddExp holds at that
 * moment. The close button stays hidden for 3 seconds after each enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class wk_GetMoneyWindow : MonoBehaviour
{
    public Text lbGetWallet;
    public Text lbGetDoubleWallet;
    public GameObject btnClose;
    private int willDoubleWallet;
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
        lbGetWallet.text = "+"+ BraleTecWorkData.willAddExp;
        // A free claim (type 1) offers 20 times the basic amount, so 60 becomes 1200. Type 2
        // offers a fixed 1500, and any other type offers 0.
        if (BraleTecWorkData.MoneyType == 1)
            {
                willDoubleWallet = BraleTecWorkData.willAddExp*20;
            }
            else if (BraleTecWorkData.MoneyType == 2)
            {
                willDoubleWallet = 1500;
            }
            else
            {
                willDoubleWallet = 0;
            }
        lbGetDoubleWallet.text = willDoubleWallet + "";

        btnClose.gameObject.SetActive(false);
        Invoke("ShowbtnClose", 3);
    }
    private void ShowbtnClose()
    {
        btnClose.gameObject.SetActive(true);
    }
    /// <summary>
    /// Keeps willAddExp unchanged, so the animation applies the basic amount.
    /// </summary>
    public void GetBasic()
    {
        gameObject.SetActive(false);

        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.click);
        CanvasWorkingMgr._ins.levelUPAni.SetActive(true);
    }
    public void GetDouble()
    {
        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.click);


        if (AsMgr.ins)
        {
            AsMgr.ins.statisticalYMEvents("qianbao_video_fanbei_click", "1");
        }

        // Without AsMgr.ins nothing happens. On ad success, willAddExp is replaced by the offered
        // amount before the animation opens.
        if (AsMgr.ins)
        {
            braleTecCommonData.video_Type = "qianbao_fanbei";
            braleTecCommonData.video_Type_cn = "钱包翻倍";
            braleTecCommonData.isShowFullVideo = BraleTecADData.isOpenFullVideo((int)braleTecCommonData.TakeType.queqian);

            AsMgr.ins.showVideoAd(() =>
            {
                AsMgr.ins.statisticalYMEvents("qianbao_video_fanbei_success", "1");
                BraleTecWorkData.willAddExp = willDoubleWallet;
                gameObject.SetActive(false);

                CanvasWorkingMgr._ins.levelUPAni.SetActive(true);
            }, null);
        }
    }
}
