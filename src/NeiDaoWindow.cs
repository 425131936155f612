/*
 * Shows a carousel of entries fetched through NetMgr.gamePush: a title, a description, two icons
 * and a row of selector items, one per entry. Each enable refetches the list, draws the entry at
 * dataId and rebuilds the selectors. With more than one entry it schedules moveRightItem after
 * five seconds. moveLeftItem, moveRightItem and JumpItme change dataId and redraw through
 * swithData, and the two move methods also reset the five-second timer, so the carousel keeps
 * advancing by itself. Icons come from a PNG cache named by the MD5 of their URL, or are
 * downloaded into it.
 */
using SimpleJson;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class NeiDaoWindow : MonoBehaviour
{
    public Image bigIcon;
    public Image miniIcon;
    public Text lbTitle;
    public Text lbDescribe;
    public Transform chooseItemList;
    /// <summary>
    /// Template cloned when there are more entries than chooseItemList has children; clones stay as
    /// children afterwards and are only hidden when not needed.
    /// </summary>
    public NeiDao_ChooseItem chooseItem;
    List<NeiDao_ChooseItem> itemList = new List<NeiDao_ChooseItem>();
    /// <summary>
    /// Rebuilt only by a code-0 gamePush reply; a failed or empty reply leaves the previous entries
    /// in place.
    /// </summary>
    public List<PushData> myPushData = new List<PushData>();
    /// <summary>
    /// Index into myPushData of the entry on show; a code-0 reply resets it to 0, and the move and
    /// jump methods wrap it back into range.
    /// </summary>
    public int dataId = 0;

    void Start()
    {
        
    }

    
    void Update()
    {
        
    }
    private void OnEnable()
    {
        // The request is synchronous. IniteData and the count check below use the list its
        // reply has just filled.
        postPushData_Net();
        IniteData();
        // With one entry or none there is nothing to cycle to, so no timer is started.
        if(myPushData.Count > 1)
        {
            // Starts the self-repeating cycle: each moveRightItem run schedules the next one, and
            // OnDisable cancels it.
            this.Invoke("moveRightItem", 5);
        }
       
    }

    void postPushData_Net()
    {
        // The list and dataId are replaced only when the reply's code is 0; any other reply leaves
        // both untouched.
        NetMgr.gamePush((jsonStr) =>
        {
          
            if (jsonStr != null && jsonStr != "")
            {
                var jsonObj = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(jsonStr);
                if (jsonObj.GetInt("code") == 0)
                {
                    dataId = 0;
                    myPushData.Clear();
                    var dataArr = jsonObj.GetJsonArray("data");
                    // Reply keys map onto PushData fields, for example game_name to name, icon_url
                    // to miniIconUrl and big_icon to bigIconUrl.
                    foreach (JsonObject itme in dataArr)
                    {
                        PushData pushData = new PushData();
                        pushData.name = itme.GetString("game_name");
                        pushData.detailed = itme.GetString("push_detailed");
                        pushData.bigIconUrl = itme.GetString("big_icon");
                        pushData.miniIconUrl = itme.GetString("icon_url");
                        pushData.downloadUrl = itme.GetString("download_url");
                        myPushData.Add(pushData);
                    }
                   
                }
            }
        });
    }
    /// <summary>
    /// Makes chooseItemList show one selector per entry: existing children are reused and
    /// re-initialised with their index, missing ones are cloned from chooseItem, and surplus ones
    /// are hidden. E.g. 3 children and 5 entries reuse 3 and clone 2; 5 children and 2 entries hide
    /// the last 3.
    /// </summary>
    void initChooseData()
    {
        int childCount = chooseItemList.childCount;
        int datacont = myPushData.Count;
        for (int i = 0; i < datacont; i++)
        {
            if (i < childCount)
            {
                chooseItemList.GetChild(i).GetComponent<NeiDao_ChooseItem>().Init(i, JumpItme);
                chooseItemList.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                var newItemObj = Instantiate(chooseItem.gameObject);
                newItemObj.transform.SetParent(chooseItemList);
                newItemObj.transform.localPosition = Vector3.zero;
                newItemObj.transform.localScale = Vector3.one;
                newItemObj.GetComponent<NeiDao_ChooseItem>().Init(i,JumpItme);
             }
        }
        for (int i = datacont; i < childCount; i++)
        {
            chooseItemList.GetChild(i).gameObject.SetActive(false);
        }
        upDataChooseItem();
    }
    /// <summary>
    /// Runs after each change of dataId so that only the selector whose itemId equals dataId shows
    /// its marker; hidden children are updated too.
    /// </summary>
    void upDataChooseItem()
    {
        int childCount = chooseItemList.childCount;
       
        for (int i =0;i< childCount; i++)
        {

            chooseItemList.GetChild(i).GetComponent<NeiDao_ChooseItem>().updataData(dataId);
             
        }
    }
    public void moveLeftItem()
    {
        if (myPushData.Count == 0)
        {
            return;
        }
        // Cancelling before scheduling again leaves a single pending call, so a manual move
        // restarts the five-second wait instead of adding a second timer.
        CancelInvoke("moveRightItem");
        this.Invoke("moveRightItem", 5);
        // Wraps to the last entry: with 4 entries, dataId 0 becomes 3.
        dataId--;
        if (dataId < 0)
        {
            dataId = myPushData.Count - 1;
        }
        swithData(dataId);
    }
    public void moveRightItem()
    {
        if (myPushData.Count == 0)
        {
            return;
        }
        CancelInvoke("moveRightItem");
        this.Invoke("moveRightItem", 5);
        dataId++;
        // Wraps to the first entry: with 4 entries, dataId 3 becomes 0.
        if(dataId >= myPushData.Count)
        {
            dataId = 0;
        }
        swithData(dataId);
    }
   /// <summary>
   /// Click handler given to every selector; it does not touch the timer, so the next automatic
   /// step keeps its original time and may come less than five seconds after the click.
   /// </summary>
   public void JumpItme(int id)
    {
        if (myPushData.Count == 0)
        {
            return;
        }
        dataId = id;
        // An index at or past the end falls back to entry 0.
        if (dataId >= myPushData.Count)
        {
            dataId = 0;
        }
        swithData(dataId);
    }

    /// <summary>
    /// Refreshes the selector markers first, then fills the labels and icons from the entry at
    /// dataId; an empty icon URL keeps the sprite already shown.
    /// </summary>
    void swithData(int id)
    {
        upDataChooseItem();
        if (id < myPushData.Count)
        {
            lbTitle.text = myPushData[dataId].name;
            lbDescribe.text = myPushData[dataId].detailed;
            if (myPushData[dataId].bigIconUrl != "")
            {
                GetImage(bigIcon, myPushData[dataId].bigIconUrl);
            }
            if (myPushData[dataId].miniIconUrl != "")
            {
                GetImage(miniIcon, myPushData[dataId].miniIconUrl);
            }
        }
    }
    
     


    /// <summary>
    /// Draws the entry at dataId, or blanks both labels when dataId is past the end, as on an empty
    /// list; the selectors are rebuilt in both cases.
    /// </summary>
    void IniteData()
    {
        if (myPushData.Count > dataId )
        {
            lbTitle.text = myPushData[dataId].name;
            lbDescribe.text = myPushData[dataId].detailed;
            if (myPushData[dataId].bigIconUrl != "")
            {
                GetImage(bigIcon, myPushData[dataId].bigIconUrl);
            }
            if (myPushData[dataId].miniIconUrl != "")
            {
                GetImage(miniIcon, myPushData[dataId].miniIconUrl);
            }
           
        }
        else
        {
            lbTitle.text = "";
            lbDescribe.text = "";
        }
        initChooseData();
        

    }
    

    /// <summary>
    /// 通过一个图片url给Image设置Sprite
    /// UnityWebRequest获取一个Texture
    /// Texture转Sprite
    /// </summary>
    /// <param name="ImageSprite">Sprite的Image</param>
    /// <param name="url">图片url</param>
    public void GetImage(Image ImageSprite, string url)
    {
        // The MD5 of the URL names this URL's cache file, which SaveTextureToFile writes after a
        // download.
        string md5 = NetMgr.GetMD5(url);
        
        if (File.Exists(Application.dataPath + "/RaccoonRescue/Resources/png/DownloadPng/" + md5 + ".png"))
        {
           
            // The file was written at run time, which Resources cannot see: it is read from disk.
            Texture2D tex2d = new Texture2D(2, 2);
            // LoadImage replaces the 2x2 placeholder with the file's real size, which the Rect
            // below then uses.
            tex2d.LoadImage(File.ReadAllBytes(Application.dataPath + "/RaccoonRescue/Resources/png/DownloadPng/" + md5 + ".png"));
            // A pivot of (0,0) puts the sprite's origin at its bottom-left corner.
            Sprite sprite = Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), new Vector2(0, 0));
            ImageSprite.sprite = sprite;
        }
        else
        {
          
            // On a cache miss the image is set on a later frame by a coroutine owned by this
            // component, which Unity stops if the object is deactivated first.
            StartCoroutine(DownloadImage(ImageSprite, url));
        }
    }
    IEnumerator DownloadImage(Image image, string url)
    {
        UnityWebRequest www = UnityWebRequest.Get(url);
        // Passing true keeps the texture readable, which EncodeToPNG in SaveTextureToFile
        // requires.
        DownloadHandlerTexture downloadTexture = new DownloadHandlerTexture(true);
        www.downloadHandler = downloadTexture;
        yield return www.SendWebRequest();
        Texture2D tex2d = null;
        // On a network or HTTP error the image keeps its current sprite and nothing is cached.
        if (!www.isNetworkError && !www.isHttpError)
        {
            tex2d = downloadTexture.texture;
            Sprite sprite = Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), new Vector2(0, 0));
            image.sprite = sprite;

            //本地生成对应的 图片



            string fileName = NetMgr.GetMD5(url) + ".png";
            SaveTextureToFile(tex2d, fileName);  //Changed to Save to File
        }
        // Runs after success and failure alike, releasing the request.
        www.Dispose();
    }
    /// <summary>
    /// fileName is the MD5 plus ".png". FileMode.Create overwrites an existing file.
    /// </summary>
    private void SaveTextureToFile(Texture2D texture, string fileName)
    {

        byte[] bytes = texture.EncodeToPNG();
        string path = Application.dataPath + "/RaccoonRescue/Resources/png/DownloadPng/";
        // The cache folder is created on the first save.
        if(!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        FileStream file = File.Open(path + fileName, FileMode.Create);
        BinaryWriter binary = new BinaryWriter(file);
        binary.Write(bytes);
        file.Close();

    }

    /// <summary>
    /// Does nothing on an empty list or when the current entry has no download URL. Otherwise it
    /// builds a JSON object with title and url, and, when AsMgr.ins exists, logs the entry name and
    /// passes the JSON to gamePush; the notice is shown either way.
    /// </summary>
    public void onDownload()
    {
        if (myPushData.Count == 0)
        {
            return;
        }
        if (myPushData[dataId].downloadUrl != "")
        {
            
            var jsonObj = new JsonObject();
            jsonObj.Add("title", myPushData[dataId].name);
            jsonObj.Add("url", myPushData[dataId].downloadUrl);
            string downStr = jsonObj.ToString();
            Debug.Log("@@_test__onDownload_" + downStr);
            if (AsMgr.ins)
            {
                AsMgr.ins.statisticalYMEvents("waidao_click", myPushData[dataId].name);
                AsMgr.ins.gamePush(downStr);
            }
            MenuManager.Instance.ShowCommonNews("开始下载");
        }
    }

    /// <summary>
    /// Cancels every pending Invoke on this component, stopping the carousel; the next OnEnable
    /// starts it again when there is more than one entry.
    /// </summary>
    void OnDisable()
    {
        CancelInvoke();
    }
}
