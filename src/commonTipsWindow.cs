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
        bool isHave = false;
        for (int i = 0; i < childCount; i++)
        {
            if (!transform.GetChild(i).gameObject.activeSelf)
            {
                transform.GetChild(i).gameObject.SetActive(true);
                transform.GetChild(i).GetComponent<commonTips>().showNews(news);
                isHave = true;
                break;
            }
        }

        if (isHave)
            return;

        GameObject w = (GameObject)Instantiate(Resources.Load("Prefabs/commonTipsItem"), Vector3.zero, Quaternion.identity);
        w.transform.SetParent(transform);
        w.transform.localPosition = Vector3.zero;
        w.transform.localScale = Vector3.one;

        w.GetComponent<commonTips>().showNews(news);
    }
}
