/*
 * Shows one toast: showNews sets the text, centres it and tweens it locally up to y = 300 in 0.2
 * s. When the tween ends, hideMySelf waits 1 s and deactivates the object, which lets
 * commonTipsWindow reuse it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class commonTips : MonoBehaviour
{
    public Text lbNews;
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
        lbNews.text = news;

        transform.localPosition = Vector3.zero;
        Vector3 backPos = new Vector3(0, 300, 0);

        // The onComplete entry names hideMySelf, which iTween calls on this object when the move
        // ends.
        iTween.MoveTo(this.gameObject, iTween.Hash("position", backPos, "time", 0.2f, "easetype", iTween.EaseType.linear,"islocal",true,"onComplete", "hideMySelf"));
    }

    private void hideMySelf()
    {
        StartCoroutine(waitShow());
    }

    IEnumerator waitShow()
    {
        yield return new WaitForSeconds(1);
        this.gameObject.SetActive(false);
    }
}
