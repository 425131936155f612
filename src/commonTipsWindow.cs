/*
 * Keeps a pool of toasts: showNews restarts the first inactive child, or loads a new
 * commonTipsItem prefab when every child is busy, so the pool grows only to the largest number of
 * overlapping messages.
 */
using UnityEngine;
using UnityEngine.UI;

public class commonTipsWindow : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public void showNews(string news)
	{
        int childCount = transform.childCount;
        bool isReused = false;
        for (int i = 0; i < childCount; i++)
        {
            if (!transform.GetChild(i).gameObject.activeSelf)
            {
                transform.GetChild(i).gameObject.SetActive(true);
                transform.GetChild(i).GetComponent<commonTips>().showNews(news);
                isReused = true;
                break;
            }
        }

        if (isReused)
            return;

        GameObject tipsItem = (GameObject)Instantiate(Resources.Load("Prefabs/commonTipsItem"), Vector3.zero, Quaternion.identity);
        tipsItem.transform.SetParent(transform);
        tipsItem.transform.localPosition = Vector3.zero;
        // Local position and scale are set after SetParent so the new toast starts centred at
        // normal size.
        tipsItem.transform.localScale = Vector3.one;

        tipsItem.GetComponent<commonTips>().showNews(news);
    }
}
