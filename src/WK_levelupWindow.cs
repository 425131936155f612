/*
 * On each enable it shows the previous and new level and reports the level to analytics. It then
 * shows either the tixian value at index level-1 or how many levels remain until a positive one.
 * Because it indexes level-1, it expects a level of at least 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class wk_levelUPWindow : MonoBehaviour
{
    public GameObject nextLevelTips;//下一级等级提示
    public GameObject nowLevelTips;//本级等级提示
    public Text lbOldLevel;
    public Text lbNewLevel;
    public Text lbDelLevelTips;
    public Text lbNextLevel_TixianTips;
    public Text lbNowLevel_TixianTips;
   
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
        InitData();

    }
    private void InitData()
    {
        if (AsMgr.ins)
        {
            AsMgr.ins.statisticalYMEvents("qianbao_level", BraleTecWorkData.getLevel().ToString());
        }
        lbOldLevel.text = (BraleTecWorkData.getLevel() - 1) + "级";
        lbNewLevel.text = BraleTecWorkData.getLevel() + "级";
        if (Sy_WorkJsonData.WorkLevelDataList[BraleTecWorkData.getLevel()-1].tixian >0)
        {
            nextLevelTips.SetActive(false);
            nowLevelTips.SetActive(true);
            lbNowLevel_TixianTips.text = Sy_WorkJsonData.WorkLevelDataList[BraleTecWorkData.getLevel()-1].tixian + "";
            return;
        }
        // Scans forward from index level-1 until tixian is positive, and i counts the steps.
        // Example: level 5, entries 4 and 5 at zero and entry 6 positive gives i = 2. The loop has
        // no bound and depends on a later positive entry.
        int i = 0;
        for (; Sy_WorkJsonData.WorkLevelDataList[BraleTecWorkData.getLevel()-1+i].tixian <= 0; i++)
        {
        }
        lbDelLevelTips.text = i + "";
        lbNextLevel_TixianTips.text= Sy_WorkJsonData.WorkLevelDataList[BraleTecWorkData.getLevel()-1 + i].tixian + "";
        nextLevelTips.SetActive(true);
        nowLevelTips.SetActive(false);
    }
    /// <summary>
    /// Closes this window and returns to the main window.
    /// </summary>
    public void gotoMainWindow()
    {
        
        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.click);
        gameObject.SetActive(false);
        CanvasWorkingMgr._ins.MainWindow.SetActive(true);
    }
}
