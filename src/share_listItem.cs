/*
 * Draws one invite row: a name, a head image and one of two status markers chosen by
 * invitationData.status. Status 0 shows a bundled placeholder head and a fixed label instead of
 * the nickname; 1 and 2 load the head from its URL and show loginBox or SuccessBox. Heads come
 * from a PNG cache on disk named by the MD5 of the URL, or from a coroutine download that then
 * fills the cache.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class share_listItem : MonoBehaviour
{
    public Image ImgHeadurl;
    public Text lbName;
    public GameObject loginBox;
    public GameObject SuccessBox;
    public void setData(invitationData data )
    {
        // Both markers are cleared first because rows are reused; a status other than 0, 1 or 2
        // leaves both hidden, the nickname shown and the previous sprite in place.
        loginBox.SetActive(false);
        SuccessBox.SetActive(false);
        lbName.text = data.nickname;
        switch(data.status)
        {
            case 0:
                ImgHeadurl.sprite = Resources.Load("png/Share/hearIcon", typeof(Sprite)) as Sprite;
                lbName.text = "未授权用户";
                break;
            case 1:
                SetImgHead(data.headurl);
                loginBox.SetActive(true);
                break;
            case 2:
                SetImgHead(data.headurl);
                SuccessBox.SetActive(true);
                break;
        }
    }
    void SetImgHead(string url)
    {
        // An empty URL leaves whatever sprite the row already had.
        if(url != "")
        {
            GetImage(ImgHeadurl, url);
        }
        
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
        string md5 = NetMgr.GetMD5(url);

        if (System.IO.File.Exists(Application.dataPath + "/RaccoonRescue/Resources/png/DownloadPng/" + md5 + ".png"))
        {

            // The file was written at run time, which Resources cannot see: it is read from disk.
            Texture2D tex2d = new Texture2D(2, 2);
            tex2d.LoadImage(System.IO.File.ReadAllBytes(Application.dataPath + "/RaccoonRescue/Resources/png/DownloadPng/" + md5 + ".png"));
            Sprite sprite = Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), new Vector2(0, 0));
            ImageSprite.sprite = sprite;
        }
        else
        {

            // The coroutine belongs to this row, so deactivating the row stops a pending download.
            StartCoroutine(DownloadImage(ImageSprite, url));
        }
    }

    IEnumerator DownloadImage(Image image, string url)
    {
        UnityWebRequest www = UnityWebRequest.Get(url);
        // A readable texture is needed so EncodeToPNG can write the cache file.
        DownloadHandlerTexture downloadTexture = new DownloadHandlerTexture(true);
        www.downloadHandler = downloadTexture;
        yield return www.SendWebRequest();
        Texture2D tex2d = null;
        // A failed request leaves the current sprite and writes no file.
        if (!www.isNetworkError && !www.isHttpError)
        {
            tex2d = downloadTexture.texture;
            Sprite sprite = Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), new Vector2(0, 0));
            image.sprite = sprite;

            //本地生成对应的 图片



            string fileName = NetMgr.GetMD5(url) + ".png";
             SaveTextureToFile(tex2d, fileName);  //Changed to Save to File
        }
        www.Dispose();
    }
    /// <summary>
    /// fileName is the MD5 plus ".png". FileMode.Create overwrites an existing file.
    /// </summary>
    private void SaveTextureToFile(Texture2D texture, string fileName)
    {

        byte[] bytes = texture.EncodeToPNG();
        string path = Application.dataPath + "/RaccoonRescue/Resources/png/DownloadPng/";
        if (!System.IO.Directory.Exists(path))
        {
            System.IO.Directory.CreateDirectory(path);
        }
        System.IO.FileStream file = System.IO.File.Open(path + fileName, System.IO.FileMode.Create);
        System.IO.BinaryWriter binary = new System.IO.BinaryWriter(file);
        binary.Write(bytes);
        file.Close();

    }
}
