/*
 * Fills Contect with one share_listItem per entry of braleTecShareData.tmpShowList each time the
 * window is enabled, reading the list only at that moment. Changes to the list while the window
 * stays open are not drawn.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the invite entries that braleTecShareData.tmpShowList holds for the news popup.
/// </summary>
public class ShareNewsWindow : MonoBehaviour
{
    public Transform Contect;
    
    void Start()
    {
        
    }

    
    void Update()
    {
        
    }

    private void OnEnable()
    {
        switchContectData();
    }
    /// <summary>
    /// Reuses existing children, instantiates Prefabs/shareItem for missing rows and hides surplus
    /// ones; e.g. 3 children and an empty list hide all 3.
    /// </summary>
    void switchContectData()
    {
        int childCount = Contect.childCount;
        int datacont = braleTecShareData.tmpShowList.Count;
        for (int i = 0; i < datacont; i++)
        {
            if (i < childCount)
            {
                Contect.GetChild(i).GetComponent<share_listItem>().setData(braleTecShareData.tmpShowList[i]);
                Contect.GetChild(i).gameObject.SetActive(true);
            }
            else
            {

                GameObject newItemObj = Instantiate(Resources.Load("Prefabs/shareItem", typeof(GameObject)), new Vector3(), Quaternion.identity) as GameObject;
                newItemObj.transform.SetParent(Contect);
                newItemObj.transform.localPosition = Vector3.zero;
                newItemObj.transform.localScale = Vector3.one;
                newItemObj.GetComponent<share_listItem>().setData(braleTecShareData.tmpShowList[i]);
            }
        }
        for (int i = datacont; i < childCount; i++)
        {
            Contect.GetChild(i).gameObject.SetActive(false);
        }
    }
}
