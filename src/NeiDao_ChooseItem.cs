/*
 * One selector in NeiDaoWindow's row: it keeps an index and a callback, shows its marker when
 * updataData gets that index, and hands the index to the callback on click.
 */
using SimpleJson;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class NeiDao_ChooseItem : MonoBehaviour
{
    public int itemId;
    CallBack<int> _CB;
    public GameObject showImg;
    void Start()
    {
        
    }

   
    void Update()
    {
        
    }
   public void Init(int id,CallBack<int> cb)
    {
        itemId = id;
        _CB = cb;
        showImg.SetActive(false);
        // Removing before adding keeps a single listener when Init runs again on a reused item.
        this.GetComponent<Button>().onClick.RemoveListener(onBtn);
        this.GetComponent<Button>().onClick.AddListener(onBtn);
    }
    public void updataData(int id)
    {
        if (id == itemId)
        {
            showImg.SetActive(true);

        }
        else
        {
            showImg.SetActive(false);

        }
    }
    public void onBtn()
    {
        if(_CB != null)
        {
            _CB(itemId);
        }
    }
}
