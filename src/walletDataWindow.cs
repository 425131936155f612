/*
 * Rebuilds the wallet history list each time the window is enabled, reusing existing child rows
 * and instantiating the WalletDataItem prefab from Resources when more rows are needed, then shows
 * the version label.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class walletDataWindow : MonoBehaviour
{
    public Transform walletDataView_Contect;
    public Text lbVersion;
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
        switchData();
        lbVersion.text = "当前版本"+braleTecCommonData.verson;
    }

    private void switchData()
    {
        // The row count is taken before the loop: with 5 rows and 3 records, rows 3 and 4 are
        // hidden; with 7 records, two new rows are created.
        int itemNum = walletDataView_Contect.childCount;
        List<walletData> walletDatas = braleTecWalletData.myWalleData();
        for (int i = 0; i < walletDatas.Count; i++)
        {
            if (i < itemNum)
            {
                walletDataView_Contect.GetChild(i).GetComponent<WalletDataItem>().setWalletData(walletDatas[i]);
                walletDataView_Contect.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                GameObject item = Instantiate(Resources.Load("Prefabs/WalletDataItem"), Vector3.zero, Quaternion.identity)
                            as GameObject;
                item.transform.SetParent(walletDataView_Contect);
                // Local position and scale are reset after parenting, so the new row keeps unit
                // scale under the content transform.
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                item.GetComponent<WalletDataItem>().setWalletData(walletDatas[i]);
            }
        }

        for (int i = walletDatas.Count; i < itemNum; i++)
        {
            walletDataView_Contect.GetChild(i).gameObject.SetActive(false);
        }
    }
}
