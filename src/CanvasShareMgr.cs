/*
 * Holds the four share-related panels of one canvas and exposes the current instance through a
 * static field so other windows can open them. When enabled for a logged-in player, it requests
 * the invite list and turns a code-0 reply into invitationData records. braleTecShareData judges
 * those records, and its verdict opens the news panel. Start hides the main, list and NeiDao
 * panels and sets the news panel from that verdict. ShowMainWindow and ShowNeiDaoWindow log an
 * event through AsMgr when that object exists, then activate their panel.
 */
using SimpleJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class CanvasShareMgr : MonoBehaviour
{
    /// <summary>
    /// Stays false until InitList runs, so with no usable reply Start keeps the news panel hidden.
    /// </summary>
    bool isShowNewsWindow = false;
    /// <summary>
    /// Set in Awake to the instance that woke most recently; Share_MainWindow reaches listWindow
    /// through it, so it is null until a CanvasShareMgr has awoken.
    /// </summary>
    public static CanvasShareMgr _ins;
    private void Awake()
    {
        
        _ins = this;
    }
    public GameObject MainWindow;
    public GameObject listWindow;
    public GameObject newsWindow;
    public GameObject neiDaoWindow;
    void Start()
    {
         // All four panels start hidden and open only through the Show methods or a server reply.
         // NetMgr.post answers at once, so OnEnable's reply has come before Start: news it opened stays open.
         MainWindow.SetActive(false);
        listWindow.SetActive(false);
        newsWindow.SetActive(isShowNewsWindow);
        neiDaoWindow.SetActive(false);
    }
    private void OnEnable()
    {
        // Invites are requested only for a logged-in player; otherwise the news panel keeps
        // whatever state it has.
        if (braleTecData.checkHaveLogin())
        {
            Post_userInvite();
        }
    }


    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Logs fenxiang_icon_click only when AsMgr.ins exists; the panel opens either way.
    /// </summary>
    public void ShowMainWindow()
    {
        if (AsMgr.ins)
        {
            AsMgr.ins.statisticalYMEvents("fenxiang_icon_click", "1");
        }
        MainWindow.SetActive(true);
    }
    /// <summary>
    /// An id of 1 is logged as a game click and any other value as a map click; the same panel
    /// opens in both cases.
    /// </summary>
    public void ShowNeiDaoWindow(int id)
    {
        Debug.Log("@???___index_" + id);
        if (AsMgr.ins)
        {
           if(id == 1)
            {
                AsMgr.ins.statisticalYMEvents("waidao_game_click", "1");
            }
            else
            {
                AsMgr.ins.statisticalYMEvents("waidao_map_click", "1");
            }
        }
        neiDaoWindow.SetActive(true);
    }


    /// <summary>
    /// Sends openid, game and os with the fixed channel "tt" to userInvite; a null or empty reply,
    /// or one whose code is not 0, is ignored and changes nothing.
    /// </summary>
    void Post_userInvite()
    {
        JsonObject postData = new JsonObject();
        postData.Add("openid", braleTecData.myUserInfo().openid);
        postData.Add("game", braleTecCommonData.myPlatformData.game);
        postData.Add("channel", "tt");
        postData.Add("os", braleTecCommonData.myPlatformData.os);
        NetMgr.post("userInvite", postData.ToString(), (jsonStr) =>
        {
            if (jsonStr != null && jsonStr != "")
            {
                var jsonObj = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(jsonStr);
                if (jsonObj.GetInt("code") == 0)
                {
                    var jsonDataObj = jsonObj.GetJsonObject("data");
                    var list = jsonDataObj.GetJsonArray("list");
                    InitList(list);
                }
            }
        }, null);
    }
    void InitList(JsonArray listJson)
    {
        List<invitationData> invitationList = new List<invitationData>();
        // Each list element is cast to JsonObject; status is read as an int, which share_listItem
        // maps to its three display cases.
        foreach (JsonObject itme in listJson)
        {
            invitationData invitation = new invitationData();
            invitation.headurl = itme.GetString("headurl");
            invitation.nickname = itme.GetString("nickname");
            invitation.status = itme.GetInt("status");
            invitation.uuid = itme.GetString("uuid");
            invitationList.Add(invitation);
        }
       
        // braleTecShareData decides from the fresh list whether there is news to show. This method
        // only opens the news window and never closes it.
        isShowNewsWindow =  braleTecShareData.checkShow_ShareNews(invitationList);
        if(isShowNewsWindow)
        {
            newsWindow.SetActive(true);
        }
    }

}
