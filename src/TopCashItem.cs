/*
 * Plays one floating "+cash" popup. ShowAni resets the position, writes the amount rounded up to
 * cents and shrinks the popup from 1.5 to 1.2. After 0.2 s it rises 0.8 world units, and 0.4 s
 * later it deactivates, which frees it for reuse by TopCashUIMgr.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopCashItem : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    public void ShowAni(float addCash)
    {
        transform.localPosition = Vector3.zero;
        // Rounds up to the cent; for example, 0.123 becomes 0.13 and shows as "+0.13".
        float cash = Mathf.Ceil(addCash * 100.0f) / 100.0f;
        transform.Find("lbCash").GetComponent<Text>().text = "+" + cash.ToString("0.00");
        transform.localScale = Vector3.one * 1.5f;
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one * 1.2f, "time", 0.2f, "easetype", iTween.EaseType.linear));

        braleTecCommonData.addMaxCash = 0;
        Invoke("TopCashUIUP", 0.2f);
    }

    void TopCashUIUP()
    {
        Vector3 pos = transform.position;
        pos.y += 0.8f;
        iTween.MoveTo(gameObject, iTween.Hash("position", pos, "time", 0.2f, "easetype", iTween.EaseType.linear));

        Invoke("HideTopCashui", 0.4f);
    }

    void HideTopCashui()
    {
        gameObject.SetActive(false);
    }
}
