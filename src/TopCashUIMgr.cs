/*
 * Pools TopCashItem popups. showItem reuses the first inactive item in itemList, or else
 * instantiates a new one from Resources under this object and adds it to the list, and then plays
 * its animation. Items return to the pool by deactivating themselves.
 */
using System.Collections.Generic;
using UnityEngine;

public class TopCashUIMgr : MonoBehaviour
{
    List<GameObject> itemList = new List<GameObject>();
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void showItem(float addCash)
    {
        bool showFlag = false;

        for (int i = 0; i < itemList.Count; i++)
        {
            //如果有空闲的item了，那么直接就可以播放动画了
            if (!itemList[i].activeSelf)
            {
                itemList[i].SetActive(true);
                itemList[i].GetComponent<TopCashItem>().ShowAni(addCash);
                showFlag = true;
                break;
            }
        }

        //没有空的item了
        if (!showFlag)
        {
            // Only reached when every pooled item is still animating.
            GameObject obj = Instantiate(Resources.Load("Prefabs/TopCashItem"), Vector3.zero, Quaternion.identity) as GameObject;
            obj.transform.SetParent(transform);
            itemList.Add(obj);
            obj.GetComponent<TopCashItem>().ShowAni(addCash);
        }
    }
}
