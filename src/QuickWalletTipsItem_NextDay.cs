using UnityEngine;
using UnityEngine.UI;

public class QuickWalletTipsItem_NextDay : MonoBehaviour
{
    private bool isShow = false;

    public GameObject misson1;

    public GameObject misson2;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (isShow)
        {
            //检测用户是否开启了通知
            misson2.SetActive(braleTecCommonData.isOpenNotice);
        }
    }

    private void OnEnable()
    {
        // The first tip shows only for a logged-in user from the second day played (getMissonDay
        // counts from 1).
        if (!braleTecData.checkHaveLogin())
        {
            misson1.SetActive(false);
        }
        else
        {
            if (braleTecData.getMissonDay() == 1)
            {
                misson1.SetActive(false);
            }
            else
            {
                misson1.SetActive(true);
            }
        }

        isShow = true;
        misson2.SetActive(braleTecCommonData.isOpenNotice);
        // Asks for the notice permission state again; Update keeps the second tip in step with it
        // while this is enabled.
        if (AsMgr.ins)
        {
            AsMgr.ins.isEnabledNotice();
        }
    }

    public void gotoOpenNotice()
    {
        if (AsMgr.ins)
        {
            AsMgr.ins.openNotice();
        }
    }

    public void gotoWalletWindow()
    {
        MenuManager.Instance.WalletWindow.SetActive(true);
    }

    private void OnDisable()
    {
        isShow = false;
    }
}
