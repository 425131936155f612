/*
 * Controls a wallet-level option. GotoWk_MainWindow swaps the wallet window for the working main
 * window. updateDate shows a lock tip giving the required and current wallet level when the player
 * is below level.
 */
using UnityEngine;
using UnityEngine.UI;

public class wk_WalletWindowChooseItem : MonoBehaviour {

    public int level;
    public GameObject TipsBoxs;
    public Text lbLevel;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void OnEnable()
    {
    }

    public void GotoWk_MainWindow()
    {
        MenuManager.Instance.WalletWindow.SetActive(false);
        CanvasWorkingMgr._ins.MainWindow.SetActive(true);
    }
    
    public void updateDate()
    {
      // The tip shows only when the work system is open, the level is too low and
      // getNewPlayerGuide() is at least 2. The last check overrides both branches. For example,
      // level 3 at current level 1 reads 3 and 1.
      if (BraleTecWorkData.isOpen)
        {
            if (level <= BraleTecWorkData.getLevel())
            {
                TipsBoxs.SetActive(false);
            }
            else
            {
                TipsBoxs.SetActive(true);
                lbLevel.text = "需钱包等级：" + level + "级（当前" + BraleTecWorkData.getLevel() + "级）";
            }
        }
        else
        {
            TipsBoxs.SetActive(false);
        }
      if(braleTecData.getNewPlayerGuide() < 2)
        {
            TipsBoxs.SetActive(false);
        }
    }
}
