/*
 * Shows the payout celebration. OnEnable removes red-pack sprites left from earlier runs,
 * schedules an interstitial 0.5 s later and fills the labels from interactiveWalletData and the
 * balance. CloseWindow hides the backdrop and spawns 20 sprites that fade in, grow and scatter
 * around redPackObj over 0.4 s. MoveToTop then sends them one per frame to the top cash label. The
 * last one's callback runs hideMySelf, which closes the menu and picks what opens next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class cashWindow : MonoBehaviour
{
    public Text lbTopCashNum;
    public Image Topuser_Head;
    public Text TopuserName;
    public Text lbCashNum;
    public Text lbRedPackNum;
    public Text lbCashNumTips;
    public Text lbRedPackNumTip;

    public GameObject topTips;
    public GameObject redPackObj;
    public GameObject tipsBg;

    public GameObject epObj;
    private List<GameObject> redPackList = new List<GameObject>();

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
        tipsBg.gameObject.SetActive(true);
        GetComponent<Image>().enabled = true;
        topTips.gameObject.SetActive(false);
        // Only children carrying redPackShowAni are removed, which are the sprites spawned by
        // CloseWindow.
        foreach (Transform child in this.transform)
        {
            if (child.GetComponent<redPackShowAni>())
            {
                Destroy(child.gameObject);
            }
        }

        this.Invoke("showInterstitialAdForCloseAD", 0.5f);
        SetwindowData();
    }


    void showInterstitialAdForCloseAD()
    {
        Debug.Log("@@@" + "showInterstitialAdForCloseAD");
        BraleTecADData.showInterstitialAdForClose();
    }

    private void SetwindowData()
    {
        lbRedPackNum.text = braleTecCommonData.interactiveWalletData.cashNum.ToString("0.00") + "元";
        lbCashNum.text = braleTecData.getCash().ToString("0.00") + "元";
        lbTopCashNum.text = braleTecData.getCash().ToString("0.00") + "元";
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        // Pads the tip with two spaces per character of the amount text to leave room for it:
        // "1.50元" has 5 characters, so 10 spaces.
        stringBuilder.Append(' ', lbRedPackNum.text.Length * 2);
        lbRedPackNumTip.text = "获得 " + stringBuilder.ToString() + " 红包";

        TopuserName.text = braleTecData.myUserInfo().nickName;
        if (MenuManager.headImg != null)
        {
            Topuser_Head.sprite = MenuManager.headImg;
        }
    }

    public void CloseWindow()
    {
        int redPackCount = 20;
        tipsBg.gameObject.SetActive(false);
        GetComponent<Image>().enabled = false;
        redPackList.Clear();
        // The flight target is the top bar's cash text.
        epObj = UIUserInfo._ins.cashText.gameObject;
        for (int i = 0; i < redPackCount; i++)
        {
            GameObject redPack = (GameObject)Instantiate(Resources.Load("Prefabs/redPackAni"), Vector3.zero, Quaternion.identity);
            redPack.transform.SetParent(this.transform);
            redPack.transform.localScale = Vector3.zero;
            GameObject backImg = redPack.transform.GetChild(0).gameObject;
            backImg.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            redPackList.Add(redPack);

            // Each sprite lands within ±2 world units horizontally and ±1 vertically of
            // redPackObj.
            float max_move_W = 2;
            float speed = 0.4f;
            iTween.ColorTo(backImg, iTween.Hash("color", new Color(1, 1, 1, 1), "time", speed, "easetype", iTween.EaseType.linear));
            iTween.ScaleTo(redPack, iTween.Hash("scale", Vector3.one, "time", speed, "easetype", iTween.EaseType.linear));
            iTween.MoveTo(redPack, iTween.Hash("position", redPackObj.transform.position +
                new Vector3(Random.Range(-max_move_W, max_move_W),
                Random.Range(-max_move_W / 2, max_move_W / 2), 0)
                , "time", speed, "easetype", iTween.EaseType.linear));

            // All spawn tweens start in the same frame and take 0.4 s, so MoveToTop is scheduled
            // for when they finish.
            if (i == redPackCount - 1)
            {
                Invoke("MoveToTop", speed);
            }
        }
    }



    private void MoveToTop()
    {
        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.getCashWav);
        StartCoroutine(waitShow());
    }

    /// <summary>
    /// Launches one sprite per frame; only the last gets a callback, so hideMySelf runs once, when
    /// that sprite's flight reports back.
    /// </summary>
    IEnumerator waitShow()
    {
        for (int i = 0; i < redPackList.Count; i++)
        {
            CallBack cb = null;
            if (i == redPackList.Count - 1)
            {
                cb = () =>
              {
                  hideMySelf();
              };
            }
            float speed = 0.5f;
            iTween.ScaleTo(redPackList[i], iTween.Hash("scale", Vector3.one * 0.5f, "time", speed, "easetype", iTween.EaseType.linear));
            redPackList[i].GetComponent<redPackShowAni>().showRedPack(0, speed, redPackList[i].transform.position, epObj.transform.position, cb);
            yield return 0;
        }
    }

    /// <summary>
    /// Picks the next screen in this order, first match only: new-user pack shows the tutorial,
    /// queued red packs reopen the pack window, gameType "pass" or "Fail" shows win or fail, and
    /// else a completed level goes to the map.
    /// </summary>
    private void hideMySelf()
    {
        UIUserInfo._ins.ShowTopCashUI2(braleTecCommonData.interactiveWalletData.cashNum);

        this.transform.GetComponent<AnimationManager>().CloseMenu();

        if (braleTecCommonData.interactiveWalletData.type == "新人红包")
        {
            MenuManager.Instance.ShowTutorial();
        }
        else if (braleTecCommonData.myOpenRedPackWindowData.Count > 0)
        {
            MenuManager.Instance.redPackCashWindow.SetActive(true);
        }
        else if (braleTecCommonData.gameType == "pass")
        {
            GameEvent.Instance.ShowWin();
        }
        else if (braleTecCommonData.gameType == "Fail")
        {
            GameEvent.Instance.ShowFail();
        }
        else if (braleTecCommonData.isLevelComplete)
        {
            GameEvent.Instance.MenuComplete.GetComponent<GameWinWindow>().GoToMap();
        }
    }
}
