using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void SavedCashAndWalletHistorySurviveARestart()
    {
        StartGame();
        MenuManager.Instance.showReward_Sp1(0.5f);
        Assert.Equal("0.50$", UpdatedCash());

        Restart();
        braleTecData.loading_UserData();
        Assert.Equal(0.5f, braleTecData.getCash());
        Assert.Equal("福利红包", braleTecWalletData.myWalleData().Last().type);
    }

    static string UpdatedCash()
    {
        Engine.Step();
        return UIUserInfo._ins.cashText.text;
    }
}
