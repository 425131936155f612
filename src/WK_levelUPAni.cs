/*
 * Fills the wallet bar by willAddExp over one second, then opens either the level-up window or the
 * main window. On each enable it snapshots the level and experience, commits the reward through
 * BraleTecWorkData.addExp, and plays the fill from the snapshot in equal steps per frame. When the
 * time is up it reloads the stored values so the final state is exact. It also plays the
 * DragonBones animation once per enable.
 */
using System.Collections;
using System.Collections.Generic;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;
using System;


public class WK_levelUPAni : MonoBehaviour
{
    public UnityEngine.Transform BGlight;
    public Text lbLevel;
    public Text lbExp;
    public Text lbExp1;
    public Text lbExp2;
    public Image lbPressTop;
    public UnityArmatureComponent dragonBones;

    private int level;
    private int LevelUpExp; // 升级所需经验
    private int oldLevelExp;// 当前等级初存所需经验
    private int nowExp;//当前等级已存经验
    private float runTime = 1f;
    private bool isLevelUp;
    private bool isUpdata;
    private int addWalletNum;
    /// <summary>
    /// Estimated number of frames in runTime, based on the current frame time. For example, a
    /// deltaTime of 0.02 gives 50 frames.
    /// </summary>
    private int addTime;
    private float nowTime;
    private bool IsPlayDragonBonesAni;


    // Start is called before the first frame update
    void Start()
    {
        addTime = Mathf.FloorToInt(runTime/Time.deltaTime);
    }

    // Update is called once per frame
    void Update()
    {
        // Steps the bar each frame until nowTime reaches runTime. The final frame reloads the true
        // level and experience, so leftovers from the integer division do not show.
        if (isUpdata && (nowTime < runTime))
        {
            nowTime += Time.deltaTime;
            if(nowTime>=runTime)
            {
                isUpdata = false;
                nowExp = BraleTecWorkData.getExp();
                level = BraleTecWorkData.getLevel();
                StartCoroutine(upDateWillDataOver());
            }
            else
            {
                upDateWillData();
            }
            SetText();
        }
      
       
        // Tried every frame until the armature's animation exists, then played once (the 1 is the
        // play count).
        if(!IsPlayDragonBonesAni&& dragonBones.animation != null)
        {
            IsPlayDragonBonesAni = true;
            dragonBones.animation.Play("newAnimation",1);
        }
    }
    private void OnEnable()
    {
       
        IsPlayDragonBonesAni = false;
        InitData();
    }
    private void InitData()
    {
        addTime = Mathf.FloorToInt(runTime / Time.deltaTime);

        level = BraleTecWorkData.getLevel();
        LevelUpExp = Sy_WorkJsonData.WorkLevelDataList[level].Exp;
        oldLevelExp = 0;
        if (level > 0)
        {
            oldLevelExp = Sy_WorkJsonData.WorkLevelDataList[level-1].Exp;
        }

        nowExp = BraleTecWorkData.getExp();
        // Integer division, so a reward of 75 over 50 frames steps by 1. A reward smaller than
        // addTime gives a step of 0, and the bar jumps only at the final reload.
        addWalletNum = BraleTecWorkData.willAddExp/addTime;
        nowTime = 0;
        isUpdata = true;

        isLevelUp = false;
        // The reward is saved before the animation starts, so the reload at the end shows the new
        // totals.
        BraleTecWorkData.addExp(BraleTecWorkData.willAddExp);

        SetText();

    }
    private void SetText()
    {
        lbLevel.text = level + "级";
        lbExp1.text = LevelUpExp + "";
        lbExp.text = "钱包" + ":" + nowExp + "/" + LevelUpExp;
        lbExp2.text = (LevelUpExp - nowExp) + "";

        // Fill within the current level: (exp - previous threshold) / (threshold - previous). With
        // thresholds 100 and 300 and exp 200, the fill is 0.5.
        lbPressTop.fillAmount = (float)(nowExp - oldLevelExp) / (float)(LevelUpExp - oldLevelExp);
    }
    private void upDateWillData()
    {
        nowExp += addWalletNum;
        // Crossing the threshold moves the display to the next level, clamped to the last entry,
        // and flags a level-up.
        if (nowExp >= LevelUpExp)
        {
          
            level += 1;
            if (level >= Sy_WorkJsonData.WorkLevelDataList.Count)
            {
                level = Sy_WorkJsonData.WorkLevelDataList.Count - 1;
            }

            LevelUpExp = Sy_WorkJsonData.WorkLevelDataList[level].Exp;
            oldLevelExp = Sy_WorkJsonData.WorkLevelDataList[level-1].Exp;
            isLevelUp = true;
        }
    }
    /// <summary>
    /// After a 2-second pause it checks once more for a crossing, so the jump at the final reload
    /// also counts. It then opens the next window.
    /// </summary>
    IEnumerator upDateWillDataOver()
    {


        yield return new WaitForSeconds(2);
        if (!isLevelUp && nowExp >= LevelUpExp)
        {
            isLevelUp = true;
        }
        gameObject.SetActive(false);
        if (isLevelUp)
        {
            CanvasWorkingMgr._ins.levelUPWindow.SetActive(true);
        }
        else
        {
            CanvasWorkingMgr._ins.MainWindow.SetActive(true);
        }
    }
}
