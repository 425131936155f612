/*
 * Shows the level-won popup: a cash amount is worked out on opening and paid only after a rewarded
 * video, while the base button leaves for the map. When isBraletec_WhiteBag is set, OnEnable skips
 * the popup and goes straight to GoToMap. addCash sets isLevelComplete and opens cashWindow, which
 * can call GoToMap on this component once its animation ends. GoToMap records the stars, advances
 * the level and reloads the "game" scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameWinWindow : MonoBehaviour
{
	public GameObject[] stars;
    public Text lbCash;
    public Text lbDoubleCash;
    private float addCashNum;
    private float addDoubleCashNum;
    public GameObject btnClose;


    // Start is called before the first frame update
    void Start()
    {

    }
	public void OnEnable()
    {
		if (braleTecCommonData.isBraletec_WhiteBag)
		{
			GoToMap();
			return;
		}

		for (int i = 0; i < 3; i++)
        {
            stars[i].SetActive(false);
        }
        braleTecDayMissonData.addDay_MissonData("tiaozhan");

        // The base amount is rounded by saveLineCash, and the doubled figure is that amount times
        // getCashPower.
        addCashNum = braleTecData.saveLineCash(braleTecData.calculationCash());
        addDoubleCashNum = braleTecData.getCashPower() * addCashNum;

        lbCash.text = "本次获得：" + addCashNum + "元";
        lbDoubleCash.text = addDoubleCashNum + "元";

        btnClose.gameObject.SetActive(false);

        BraleTecWorkData.AddMissonProgress(3, 1);

        // Clearing gameType keeps GetRedPackCash and cashWindow from taking the "pass" branch to
        // ShowWin after a later payout.
        braleTecCommonData.gameType = "";
        // The close button appears only after 3 seconds.
        Invoke("ShowbtnClose",3);
    }

    void ShowbtnClose()
	{
        btnClose.gameObject.SetActive(true);
    }


    // 播放动画的时候被动画调用来播放声音 ！！！
    public void OnAnimationFinished()
    {
        StartCoroutine(MenuCompleteCor());
    }
    /// <summary>
    /// Plays one hit sound per earned star, half a second apart.
    /// </summary>
    IEnumerator MenuCompleteCor()
    {
        for (int i = 0; i < mainscript.Instance.stars; i++)
        {
            yield return new WaitForSeconds(0.5f);
            SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.hit);
        }
    }


    // Update is called once per frame
    void Update()
    {
        
    }

	/// <summary>
	/// Shows the close ad, then leaves for the map.
	/// </summary>
	public void baseGetCash()
    {
		BraleTecADData.showCloseAD();
		GoToMap();
    }

	public void doubleGetCash()
	{
        if (AsMgr.ins)
        {
            AsMgr.ins.statisticalYMEvents("video_finishhongbao_click", "1");
        }
		braleTecCommonData.video_Type = "finishhongbao";
		braleTecCommonData.video_Type_cn = "通关红包";
        braleTecCommonData.isShowFullVideo = BraleTecADData.isOpenFullVideo(3);
        // addDoubleCashNum is paid only from the ad completion callback, which also hides this
        // popup.
        AsMgr.ins.showVideoAd(delegate
        {
            if (AsMgr.ins)
            {
                AsMgr.ins.statisticalYMEvents("video_finishhongbao_success", "1");
            }
            addCash(addDoubleCashNum);
            this.gameObject.SetActive(false);
        });
    }


    /// <summary>
    /// Adds the cash and sets isLevelComplete so cashWindow sends the player on to the map. It logs
    /// a wallet entry stamped with the local time and publishes it in interactiveWalletData, which
    /// cashWindow reads when it opens.
    /// </summary>
    private void addCash(float cashNum)
    {
        braleTecData.addCash(cashNum);
        braleTecCommonData.isLevelComplete = true;

        walletData newWalletData = new walletData();
        newWalletData.cashNum = cashNum;
        newWalletData.type = "闯关红包";
        System.DateTime aDate = System.DateTime.Now;
        aDate = aDate.ToLocalTime();
        newWalletData.DataTime = aDate.ToString();
        braleTecWalletData.addWalletData(newWalletData);

        braleTecCommonData.interactiveWalletData = newWalletData;

        MenuManager.Instance.cashWindow.SetActive(true);
    }

    public void GoToMap()
    {
        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.click);

        if (MenuManager.Instance != null)
        {
            ShowLoading(MenuManager.Instance.Loading);
        }

        // CompleteLevel must get showLevel before levelUp advances it; the flag is cleared so a
        // later cashWindow close does not call this again.
        LevelsMap.CompleteLevel(braleTecData.showLevel, mainscript.Instance.stars);
        braleTecData.levelUp();
        braleTecCommonData.isLevelComplete = false;
        SceneManager.LoadScene("game");
    }

    /// <summary>
    /// 显示加载界面
    /// </summary>
    /// <param name="loading"></param>
    private void ShowLoading(GameObject loading)
    {
        loading.SetActive(true);
    }
}
