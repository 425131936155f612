/*
 * Builds the mission list each time the object is enabled, with one wk_missonItem row for each
 * entry in Sy_WorkJsonData.WorkMissonDataList under Item_Contect. Existing children are reused by
 * index, missing ones are created from the MissonItem prefab in Resources, and leftover children
 * are hidden. gotoMainWindow plays the click sound and shows the CanvasWorkingMgr main window.
 */
using UnityEngine;

public class wk_MissonWindow : MonoBehaviour {

    public Transform Item_Contect;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void OnEnable()
    {
        InitData();
    }

    public void InitData()
    {
        // The count is taken before the loop, so rows created below are not counted and the hiding
        // loop only touches children that already existed. For example, 3 children and 5 entries
        // reuse rows 0–2, create rows 3 and 4, and hide none.
        int childCount = Item_Contect.childCount;
        for (int i = 0; i < Sy_WorkJsonData.WorkMissonDataList.Count; i++)
        {
            if (i < childCount)
            {
                Item_Contect.GetChild(i).GetComponent<wk_missonItem>().InitItem(i);
                Item_Contect.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                GameObject child = Instantiate(Resources.Load("WorkSys/Item/MissonItem"), Vector3.zero, Quaternion.identity) as GameObject;
                // SetParent puts the new row last, so its sibling index equals i and the next
                // InitData call reuses it at the same index.
                child.transform.SetParent(Item_Contect);
                child.transform.localPosition = Vector3.zero;
                child.transform.localScale = Vector3.one;
                child.GetComponent<wk_missonItem>().InitItem(i);
            }
        }

        // With 5 children and 2 entries, rows 2–4 are hidden but kept for reuse if the list grows.
        for (int i = Sy_WorkJsonData.WorkMissonDataList.Count; i < childCount; i++)
        {
            Item_Contect.GetChild(i).gameObject.SetActive(false);
        }
    }

    //进入主窗口
    public void gotoMainWindow()
    {
        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.click);
        CanvasWorkingMgr._ins.MainWindow.SetActive(true);
    }

}
