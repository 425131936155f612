/*
 * Bridges Unity to the current Android activity: Awake fetches it from UnityPlayer, then asks the
 * native side for platform data, notice state and version. Every native call in this class goes
 * through callAs, which drops the call when either the white-bag or the check flag is set. The
 * public methods ending in CallBack take string results, parse the JSON into braleTecCommonData or
 * braleTecData, and show messages through MenuManager. Rewarded video keeps one pending success
 * delegate, one failure delegate and a one-second cooldown that Update counts down.
 */
using UnityEngine;

public class AsMgr : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest instance; other scripts such as ShowBannerMgr test it for null
    /// before using it.
    /// </summary>
    public static AsMgr ins;

    /// <summary>
    /// The activity that every callAs targets, so Awake must have run before any native call.
    /// </summary>
    private AndroidJavaObject _ajc;
    /// <summary>
    /// Only one pending success delegate is held, so a second request replaces one that has not
    /// fired yet.
    /// </summary>
    private CallBack _videoCB;
    private CallBack _videoCB_Fail;
    /// <summary>
    /// Seconds left before another video may be requested; Update counts it down to 0.
    /// </summary>
    private float waitTime_ad = 0;

    void Awake()
    {
        ins = this;
        // Kept across scene loads so that ins stays usable.
        DontDestroyOnLoad(gameObject);
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        _ajc = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        // These three run in this order inside Awake through callAs, so if a skip flag is already
        // set, none of them reaches the native side.
        initPlatformSDK();
        isEnabledNotice();
        initVersion();
        Debug.Log("##ASMGR__" + _ajc);
    }

    void Start()
    {
    }


    void Update()
    {
        if (waitTime_ad > 0)
        {
            waitTime_ad -= Time.deltaTime;
            // Clamps to exactly 0, e.g. 0.02 left minus a 0.033 frame gives -0.013 and becomes 0,
            // so the > 0 test in showVideoAd sees that the cooldown has ended.
            if (waitTime_ad <= 0)
            {
                waitTime_ad = 0;
            }
        }
    }

    private void callAs(string asCall, string arg)
    {
        // With either flag true, nothing is sent and no native callback can follow from this call.
        if (braleTecCommonData.isBraletec_WhiteBag)
        {
            return;
        }

        if (braleTecCommonData.isBraletecCheck)
        {
            return;
        }

        _ajc.Call(asCall, arg);
    }

    public void initPlatformSDK()
    {
        callAs("initPlatformSDK", "");
    }

    public void PlatformSDK_CallBack(string result)
    {
        // An empty result leaves myPlatformData unchanged; otherwise game and channel are read as
        // strings and os as an int.
        if (result != "")
        {
            PlatformData platformData = new PlatformData();
            SimpleJson.JsonObject jsonObj = SimpleJson.SimpleJson.DeserializeObject<SimpleJson.JsonObject>(result);
            platformData.game = jsonObj.GetString("game");
            platformData.channel = jsonObj.GetString("channel");
            platformData.os = jsonObj.GetInt("os");
            braleTecCommonData.myPlatformData = platformData;
        }
    }

    public void OnWX_login()
    {
        //登录
        callAs("wxLogin", "");
    }

    public void LoginCallBack(string result)
    {
        // An empty result is treated as a failed login: a retry message is shown and
        // authorizationWindow is reopened.
        if (result == "")
        {
            MenuManager.Instance.ShowCommonNews("登陆失败，请重新登陆");
            MenuManager.Instance.authorizationWindow.SetActive(true);
            return;
        }

        SimpleJson.JsonObject jsonObj = SimpleJson.SimpleJson.DeserializeObject<SimpleJson.JsonObject>(result);

        // Success needs a parsed object whose code is 0; a null parse or any other code takes the
        // else branch, which gives the same failure UI as empty input.
        if (jsonObj != null && jsonObj.GetInt("code") == 0)

        {
            SimpleJson.JsonObject data = jsonObj.GetJsonObject("data");
            // With code 0 but no user_info, nothing is saved and no message is shown.
            if (data.ContainsKey("user_info"))
            {
                SimpleJson.JsonObject user_info = data.GetJsonObject("user_info");
                braleTecData.saveUserInfo(new UserInfo()
                {
                    openid = user_info.GetString("openid"),
                    inviteCode = user_info.GetString("invite_code"),
                    headImgUrl = user_info.GetString("headurl"),
                    nickName = user_info.GetString("nickname")
                });
                // The user panel is refreshed only when its instance exists.
                if (UIUserInfo._ins)
                {
                    UIUserInfo._ins.SetUserInfo();
                }

                MenuManager.Instance.ShowCommonNews("授权成功");
            }
        }
        else
        {
            MenuManager.Instance.ShowCommonNews("登陆失败，请重新登陆");
            MenuManager.Instance.authorizationWindow.SetActive(true);
        }
    }

    //分享到微信好友
    public void shareToWx()
    {
        // The stored user's invite code is the only argument passed.
        callAs("shareToWx", braleTecData.myUserInfo().inviteCode);
    }

    //把内导游戏的下载数据交给平台
    public void gamePush(string data)
    {
        callAs("gamePush", data);
    }

    //统计自定义事件
    public void statisticalYMEvents(string evenid, string value = "1")
    {
        // Packs the event id and value, which defaults to "1", into UmData and sends its
        // JsonUtility form.
        UmData myData = new UmData()
        {
            evenid = evenid,
            value = value
        };
        string content = JsonUtility.ToJson(myData);
        callAs("statisticalYMEvents", content);
    }

    /****************************************************/
    /**************** 插屏广告**************************/
    /******无回调*********************/
    public void showInterstitialAd()
    {
        callAs("showInterstitialAd", "demo");
    }

    /**************** 新插屏广告**************************/
    public void showWindowAD()
    {
        callAs("showWindowAD", "");
    }

    /****************************************************/
    /**************** 原生广告**************************/
    /******无回调*********************/
    public void showBannerAd()
    {
        callAs("showNativeAd", "demo");
    }

    public void hideBannerAd()
    {
        callAs("hideNativeAd", "demo");
    }

    /****************************************************/
    /**************** 激励视频广告**************************/
    /******content:type 激励视频类型点，对应游戏的每种获取渠道*********************/
    /******type 有多个值，只是为了统计各个渠道的视频数******/
    public void showVideoAd(CallBack cb, CallBack fcb = null)
    {
        // When offline, returns before any delegate is stored, so neither cb nor fcb runs.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("当前没有网络！");
            MenuManager.Instance.ShowCommonNews("网络连接失败，请检测网络设置");
            return;
        }
        
        // When the full-video flag is set or showVideoID is not 1, a window ad is shown and
        // success is reported at once: cb runs synchronously, the daily count rises, fcb is never
        // stored and no cooldown starts.
        if (braleTecCommonData.isShowFullVideo || BraleTecADData.showVideoID() != 1)
        {
            showWindowAD();
            _videoCB = cb;
            videoCallBack("0");
            return;
        }

        // Cooldown guard; e.g. 0.4 s left shows "请等待 1s" because CeilToInt rounds up.
        if (waitTime_ad > 0)
        {
            MenuManager.Instance.ShowCommonNews("视频准备中，请等待 " + Mathf.CeilToInt(waitTime_ad) + "s");
            return;
        }

        // Set before the native call so that repeated taps within one second are refused.
        waitTime_ad = 1f;
        _videoCB = cb;
        _videoCB_Fail = fcb;
        
        // In check mode the reward is granted at once without the click statistics.
        if (braleTecCommonData.isBraletecCheck)
        {
            videoCallBack("0");
            return;
        }

        //统计点击
        statisticalYMEvents("video_all_click", braleTecCommonData.video_Type);
        statisticalYMEvents("video_all_click_cn", braleTecCommonData.video_Type_cn);

        // After this call the result arrives through videoCallBack or videoFailCallBack.
        callAs("showVideoAd", "0");
    }

    /// <summary>
    /// Also reached directly from showVideoAd; the success delegate is cleared after it runs, so it
    /// fires only once.
    /// </summary>
    public void videoCallBack(string content)
    {
        //统计观看成功
        statisticalYMEvents("video_all_success", braleTecCommonData.video_Type);
        statisticalYMEvents("video_all_success_cn", braleTecCommonData.video_Type_cn);

        braleTecData.ADD_EveryDay_VideoAD();

        if (_videoCB != null)
        {
            _videoCB();
            _videoCB = null;
        }
    }

    public void videoFailCallBack(string content)
    {
        // The failure message is shown even when no failure delegate was given.
        MenuManager.Instance.ShowCommonNews("广告获取失败，请稍后再试");

        if (_videoCB_Fail != null)
        {
            _videoCB_Fail();
            _videoCB_Fail = null;
        }
    }

    public void openNotice()
    {
        callAs("openNotice", "0");
    }

    public void isEnabledNotice()
    {
        callAs("isEnabledNotice", "0");
    }

    public void isEnabledNoticeCallBack(string content)
    {
        // The incoming value is replaced by "1" before the test, so isOpenNotice becomes true
        // whatever the native side passed.
        content = "1";
        if (content == "0")
        {
            braleTecCommonData.isOpenNotice = false;
        }
        else
        {
            braleTecCommonData.isOpenNotice = true;
        }
    }

    private void initVersion()
    {
        callAs("initVersion", "0");
    }

    public void initVersionCallBack(string content)
    {
        // Stores the native version string as it comes.
        braleTecCommonData.verson = content;
    }

    /*************抖音*******************/
    public void UploadforNewplay()
    {
        callAs("UploadforNewplay", "0");
    }
}

/// <summary>
/// Payload for statisticalYMEvents; its field names become the JSON keys.
/// </summary>
class UmData
{
    public string evenid = "";
    public string value = "";
}
