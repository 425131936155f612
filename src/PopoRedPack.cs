/*
 * Runs a floating bubble button. Each time the object is enabled, the button hides, pops in 3-7
 * seconds later at a random side and height, and then drifts back and forth between two anchors
 * until hide stops it. gotoRedPack works out popoCash once and queues a red-pack window entry.
 * hide clears that amount and shrinks the button away.
 */
using UnityEngine;

public class PopoRedPack : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so it is null until an instance has started.
    /// </summary>
    public static PopoRedPack _ins;

    bool isleft = true;
    bool isMove;
    public GameObject btnPopo;
    public Vector3 pos1;
    public Vector3 pos2;


    // Start is called before the first frame update
    void Start()
    {
        _ins = this;
        // The anchors come from child objects named position1 and position2. Their y is replaced
        // by a random height for each placement.
        pos1 = transform.Find("position1").localPosition;
        pos2 = transform.Find("position2").localPosition;

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnEnable()
    {
        btnPopo.gameObject.SetActive(false);
        // The 3-7 second delay means Start has read pos1 and pos2 by the time showbtnPopo runs.
        Invoke("showbtnPopo", Random.Range(3.0f, 7.0f));
    }

    void showbtnPopo()
    {
        float sideRoll = Random.Range(0.0f, 1.0f);
        if (sideRoll < 0.5f)
        {
            isleft = true;
        }
        else
        {
            isleft = false;
        }
        Vector3 pos = pos1;
        if (!isleft)
        {
            pos = pos2;
        }
        // Random.Range with ints excludes the maximum, so y is one of -200, -100, 0, 100 or 200.
        pos.y = Random.Range(0, 5) * 100 - 200;
        btnPopo.transform.localPosition = pos;
        btnPopo.transform.localScale = Vector3.zero;
        btnPopo.SetActive(true);
        isMove = true;
        float scaleTime = 0.3f;
        iTween.ScaleTo(btnPopo, iTween.Hash("scale", Vector3.one, "time", scaleTime, "easetype", iTween.EaseType.easeInOutBack, "islocal", true, "oncomplete", "movePopo"));
        // iTween sends oncomplete to btnPopo, which holds no movePopo, so this Invoke starts each
        // leg.
        Invoke("movePopo", scaleTime);
    }
    void movePopo()
    {
        // Once hide clears isMove, any pending Invoke ends the loop here. isleft flips on each
        // leg, so the button alternates between the two anchors.
        if (!isMove) return;
        isleft = !isleft;
        Vector3 pos = pos1;
        if (!isleft)
        {
            pos = pos2;
        }
        pos.y = Random.Range(0, 5) * 100 - 200;
        float moveTime = 15.0f;
        if (isleft)
        {
            iTween.MoveTo(btnPopo, iTween.Hash("position", pos, "time", moveTime, "easetype", iTween.EaseType.linear, "islocal", true, "oncomplete", "movePopo"));
        }
        else
        {
            iTween.MoveTo(btnPopo, iTween.Hash("position", pos, "time", moveTime, "easetype", iTween.EaseType.linear, "islocal", true, "oncomplete", "movePopo"));
        }
        // Schedules the next leg for when the 15-second move ends.
        Invoke("movePopo", moveTime);
    }

    public void gotoRedPack()
    {
        OpenRedPackWindowData data = new OpenRedPackWindowData();
        // popoCash is computed only while it is zero, so repeated taps reuse the same amount until
        // something sets it back to 0, as hide does.
        if (braleTecCommonData.popoCash == 0.0f)
        {
            braleTecCommonData.popoCash = braleTecData.saveLineCash(braleTecData.calculationCash());
            braleTecCommonData.popoCash *= braleTecData.getCashPower();
        }
        data.name = "泡泡红包";
        data.isDouble = false;
        braleTecCommonData.myOpenRedPackWindowData.Add(data);
        // Only the first queued entry opens the window; later entries are only added to the list
        // here.
        if (braleTecCommonData.myOpenRedPackWindowData.Count < 2)
        {
            MenuManager.Instance.redPackCashWindow.SetActive(true);
        }
    }

    
    public void hide()
    {
        isMove = false;
        braleTecCommonData.popoCash = 0;
        float scaleTime = 0.5f;
        iTween.ScaleTo(btnPopo, iTween.Hash("scale", Vector3.zero, "time", scaleTime, "easetype", iTween.EaseType.linear, "oncomplete", "gotoRedPack2"));
        // Invoke with the same 0.5 s deactivates the button once the shrink finishes.
        Invoke("gotoRedPack2", scaleTime);
    }

    private void gotoRedPack2()
    {
        btnPopo.gameObject.SetActive(false);
    }
}
