using UnityEngine;
using UnityEngine.UI;

public class WalletDataItem : MonoBehaviour
{
    public Text lbType;
    public Text lbCash;
    public Text lbDataTime;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void setWalletData(walletData itemData)
    {
        lbType.text = itemData.type;
        lbDataTime.text = itemData.DataTime;
        // Negative amounts already carry their minus sign, so only positive ones get a "+".
        if (itemData.cashNum < 0)
            lbCash.text = itemData.cashNum + "";
        else
            lbCash.text = "+" + itemData.cashNum;
        
    }

    
}
