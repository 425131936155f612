/*
 * Represents one day tab: init stores the day number and callback and hooks the button click to
 * it, and setButtton shows the highlight only when the given day matches dayID.
 */
using UnityEngine;
using UnityEngine.UI;

public class btnDay : MonoBehaviour
{
    public Button btnSwitch;
    public GameObject chooseImg;
    public int dayID=1;

    private CallBack<int> cb_switchDay;

    public void init(int day,CallBack<int> _cb)
    {
        dayID = day;
        cb_switchDay = _cb;

        btnSwitch = this.transform.GetComponent<Button>();
        btnSwitch.onClick.AddListener(doCB);
    }

    public void setButtton(int day)
    {
        chooseImg.SetActive(dayID == day);
    }

    /// <summary>
    /// A click without a callback does nothing.
    /// </summary>
    private void doCB()
    {
        if(cb_switchDay!=null)
        {
            cb_switchDay(dayID);
        }
    }
}
