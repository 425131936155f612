/*
 * Main cash panel: shows cash, nickname, avatar, level and the quick red pack count, and opens the
 * other windows. Start registers _ins, loads user info and takes the offline time since
 * InitScript.DateOfExit off the fuli and quick red pack wait timers. Update refreshes labels every
 * frame and keeps counting those timers down. The avatar comes from a PNG cached under
 * Application.dataPath and named by the MD5 of its URL; otherwise it is downloaded with
 * UnityWebRequest and saved there. Quick red pack cash is paid only after a rewarded video, and
 * ShowAddTopCash batches cash gains into one delayed popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.IO;
using UnityEngine.Serialization;

/// <summary>
/// 数据主面板
/// </summary>
public class UIUserInfo : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it stays null until this panel's first Start has run.
    /// </summary>
    public static UIUserInfo _ins;

    public Text cashText;
    public Text userName;
    public Text lbLevel;

    public Image user_Head;

    public Text lbRedPack_TimeTips;

    public GameObject signin_RedPoint;

    public GameObject rewardClick_RedPoint;

    public GameObject TopCashUI;

    private List<missonData> dayMisson;
    
    void Start()
    {
        _ins = this;
        SetUserInfo();

        // btnSound is hidden here, and reMakeSound shows it again 0.5 s later.
        btnSound.SetActive(false);

        // Time spent away is taken off both wait timers, so an exit 90 s ago cuts each timer by
        // 90. Update then covers the time while the game runs.
        if (InitScriptName.InitScript.DateOfExit != "")
        {
            float offlineTime = (float)DateTime.Now
                .Subtract(DateTime.Parse(InitScriptName.InitScript.DateOfExit)).TotalSeconds;
            braleTecFuliData.delFuli_waitTime(offlineTime);
            braleTecQuickRedPackData.delQuickRedPack_waitTime(offlineTime);
        }

        updataSigninRedPoint();
        updataClickRewardPoint();

        StartCoroutine(reMakeSound());
    }

    private void OnEnable()
    {
        // With the WhiteBag flag, four bottom buttons are hidden. Otherwise three follow their
        // open flags and btnQuickRedPack keeps whatever state it had.
        if (braleTecCommonData.isBraletec_WhiteBag)
        {
            transform.Find("BottomPanel/btnSignin").gameObject.SetActive(false);
            transform.Find("BottomPanel/btnQuickRedPack").gameObject.SetActive(false);
            transform.Find("BottomPanel/btnWorking").gameObject.SetActive(false);
            transform.Find("BottomPanel/btnShare").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("BottomPanel/btnSignin").gameObject.SetActive(braleTecCommonData.open_Signin);
            transform.Find("BottomPanel/btnShare").gameObject.SetActive(braleTecCommonData.open_Share);
            transform.Find("BottomPanel/btnWorking").gameObject.SetActive(braleTecCommonData.open_Qiandao);
        }
    }

    private IEnumerator reMakeSound()
    {
        btnSound.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        btnSound.SetActive(true);
    }

    public void SetUserInfo()
    {
        this.userName.text = braleTecData.myUserInfo().nickName;
        
        // The avatar is loaded only when a head image URL is set.
        if (braleTecData.myUserInfo().headImgUrl != "")
            GetImage(user_Head, braleTecData.myUserInfo().headImgUrl);// 加载图片
    }

    /// <summary>
    /// The cache name is the MD5 of the URL, so one URL maps to one file and a new URL downloads
    /// again. Both the image and MenuManager.headImg get the sprite, on either path.
    /// </summary>
    public void GetImage(Image ImageSprite, string url)
    {
        string md5 = NetMgr.GetMD5(url);
        if (File.Exists(Application.dataPath + "/RaccoonRescue/Resources/png/DownloadPng/" + md5 + ".png"))
        {
            // The file was written at run time, which Resources cannot see: it is read from disk.
            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage(File.ReadAllBytes(Application.dataPath + "/RaccoonRescue/Resources/png/DownloadPng/" + md5 + ".png"));
            // Vector2(0,0) puts the sprite pivot at its bottom-left corner.
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
            ImageSprite.sprite = sprite;
            MenuManager.headImg = sprite;
        }
        else
        {
            StartCoroutine(DownloadImage(ImageSprite, url));
        }
    }

    IEnumerator DownloadImage(Image image, string url)
    {
        UnityWebRequest www = UnityWebRequest.Get(url);
        DownloadHandlerTexture downloadTexture = new DownloadHandlerTexture(true);
        www.downloadHandler = downloadTexture;
        yield return www.SendWebRequest();
        Texture2D texture = null;
        // On a network or HTTP error no sprite is set and nothing is cached, so the next GetImage
        // call tries again. The request is disposed either way.
        if (!www.isNetworkError && !www.isHttpError)
        {
            texture = downloadTexture.texture;
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
            image.sprite = sprite;
            MenuManager.headImg = sprite;
            string fileName = NetMgr.GetMD5(url) + ".png";
            SaveTextureToFile(texture, fileName);
        }
        www.Dispose();
    }

    /// <summary>
    /// Creates the cache folder on first use. FileMode.Create overwrites an existing file of the
    /// same name.
    /// </summary>
    private void SaveTextureToFile(Texture2D texture, string fileName)
    {
        byte[] bytes = texture.EncodeToPNG();
        string path = Application.dataPath + "/RaccoonRescue/Resources/png/DownloadPng/";
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        FileStream fs = File.Open(path + fileName, FileMode.Create);
        BinaryWriter bw = new BinaryWriter(fs);
        bw.Write(bytes);
        fs.Close();
    }

    /// <summary>
    /// Each frame refreshes the cash, red pack count and level labels, counts both wait timers down
    /// by the frame time and drives the delayed top cash popup.
    /// </summary>
    void Update()
    {
        upDateUserData();
        updateRedPackTime();
        braleTecFuliData.delFuli_waitTime(Time.deltaTime);
        braleTecQuickRedPackData.delQuickRedPack_waitTime(Time.deltaTime);

        lbLevel.text = "关卡:第" + braleTecData.showLevel + "关";

        if (IsShowTopCash)
        {
            waitShowCashTime -= Time.deltaTime;

            if (waitShowCashTime <= 0)
                ShowTopCashUI();
        }
    }

    void updateRedPackTime()
    {
        lbRedPack_TimeTips.text = "剩余" + braleTecQuickRedPackData.GetQuickRedPackTime() + "次";
    }

    void upDateUserData()
    {
        cashText.text = braleTecData.getCash().ToString("0.00") + "$";
    }

    public void updataClickRewardPoint()
    {
        // The dot shows only when fuli uses remain and the wait timer has run out, the same two
        // checks gotoClickReward makes before opening its window.
        if (braleTecFuliData.GetFuliTime() > 0 && braleTecFuliData.GetFuli_waitTime() <= 0)
        {
            rewardClick_RedPoint.SetActive(true);
        }
        else
        {
            rewardClick_RedPoint.SetActive(false);
        }
    }

    public void updataSigninRedPoint()
    {
        // The dot shows while isPass is 0 and signinDay is at most 7. activeSelf is checked so
        // SetActive runs only when the state changes.
        if (braleTecData.mySigninData().isPass == 0 && braleTecData.mySigninData().signinDay <= 7)
        {
            if (!signin_RedPoint.activeSelf)
                signin_RedPoint.SetActive(true);
        }
        else
        {
            if (signin_RedPoint.activeSelf)
                signin_RedPoint.SetActive(false);
        }
    }

    public void gotoWallatWindow()
    {
        MenuManager.Instance.WalletWindow.SetActive(true);
    }

    public void gotoSigninWindow()
    {
        MenuManager.Instance.signinWindow.SetActive(true);
    }

    public void gotoNewPalyerWindow()
    {
        if (AsMgr.ins)
            AsMgr.ins.statisticalYMEvents("haoli_click", "1");
        MenuManager.Instance.NewPlayerGift.SetActive(true);
    }

    public void gotoZhuanPan()
    {
        MenuManager.Instance.turnTableWindow.SetActive(true);
    }

    public void gotoMiniWallet()
    {
        MenuManager.Instance.miniWalletWindow.SetActive(true);
    }

    public void gotoClickReward()
    {
        if (AsMgr.ins)
            AsMgr.ins.statisticalYMEvents("haoli_click", "1");
        // No uses left gives one notice; uses left with the wait timer still running gives another
        // and returns without opening the window.
        if (braleTecFuliData.GetFuliTime() <= 0)
            MenuManager.Instance.ShowCommonNews("请明天再来");
        else
        {
            if (braleTecFuliData.GetFuli_waitTime() > 0)
            {
                MenuManager.Instance.ShowCommonNews("活动尚未开始");
                return;
            }

            MenuManager.Instance.ClickRewardWindow.SetActive(true);
        }
    }

    public void gotoQuickRedPack()
    {
        if (braleTecQuickRedPackData.GetQuickRedPackTime() <= 0)
            MenuManager.Instance.ShowCommonNews("请明天再来");
        else
        {
            // The amount is rolled once (saveLineCash of calculationCash, times getCashPower) and
            // reused while nonzero. addCash sets it back to 0 after payout.
            if (braleTecCommonData.popoCash == 0)
            {
                braleTecCommonData.popoCash = braleTecData.saveLineCash(braleTecData.calculationCash());
                braleTecCommonData.popoCash *= braleTecData.getCashPower();
            }
            
            // QuickRedPackName labels the wallet entry that addCash writes, so it is set before
            // the video starts.
            QuickRedPackName = "领红包";
            
            braleTecCommonData.video_Type = "LinHongBao";
            braleTecCommonData.video_Type_cn = "领红包";
            braleTecCommonData.isShowFullVideo = BraleTecADData.isOpenFullVideo(6);
            
            // Without AsMgr.ins no video plays and nothing is paid; cash is granted only in the
            // video callback.
            if (AsMgr.ins)
                AsMgr.ins.showVideoAd(new CallBack(()=>{ addCash(braleTecCommonData.popoCash); }), null);
        }
    }

    private string QuickRedPackName;

    private float waitCash;

    /// <summary>
    /// Cash is added first, then a wallet entry with local time is written and set as
    /// interactiveWalletData before the cash window opens. After that the linghongbao task counter
    /// rises, popoCash is cleared for the next roll and one quick red pack use is spent.
    /// </summary>
    private void addCash(float cash)
    {
        braleTecData.addCash(cash);
                
        walletData data = new walletData();
        data.cashNum = cash;
        data.type = QuickRedPackName;
        DateTime now = DateTime.Now;
        now = now.ToLocalTime();
        data.DataTime = now.ToString();
        braleTecWalletData.addWalletData(data);
        braleTecCommonData.interactiveWalletData = data;
        MenuManager.Instance.cashWindow.SetActive(true);
        
        braleTecDayMissonData.addDay_MissonData("linghongbao");
        
        braleTecCommonData.popoCash = 0;
        braleTecQuickRedPackData.userQuickRedPackTime();
    }
    
    private bool IsShowTopCash;
    private float waitShowCashTime;
    /// <summary>
    /// Each call adds to addMaxCash and resets the delay to 0.2 s, so gains of 1 and 2 within 0.1 s
    /// show as one popup of 3. The cash itself is credited at once.
    /// </summary>
    public void ShowAddTopCash()
    {
        braleTecCommonData.addMaxCash += braleTecCommonData.addCash;
        IsShowTopCash = true;
        waitShowCashTime = 0.2f;
        braleTecData.addCash(braleTecCommonData.addCash);
    }
    /// <summary>
    /// Update calls this when the delay runs out. It clears the flag and the batched total, so the
    /// next gain starts a new batch.
    /// </summary>
    void ShowTopCashUI()
    {
        IsShowTopCash = false;
        waitShowCashTime = 1;
        TopCashUI.transform.GetComponent<TopCashUIMgr>().showItem(braleTecCommonData.addMaxCash);
        braleTecCommonData.addMaxCash = 0;
    }

    /// <summary>
    /// Shows the given amount at once, bypassing the batch.
    /// </summary>
    public void ShowTopCashUI2(float addCash)
    {
        TopCashUI.transform.GetComponent<TopCashUIMgr>().showItem(addCash);
    }

    #region 音效处理
    public GameObject btnSound;


    
    #endregion
}
