using UnityEngine;
using Xunit;

/// <summary>Login, saved progress, income, concert, tap and hold, duet, coffee and exit.</summary>
public class CoreTests : Play
{
    [Fact]
    public void SavedProgressStartsFreshUntilTheTutorialIsDoneThenKeepsIt()
    {
        Start(tutorialDone: false);
        Assert.Equal("100.0", Text("Canvas/PanelMoney/TextMoneyTotal"));
        Assert.Equal("2", Text("Canvas/PanelDiamond/TextDiamondTotal"));
        Assert.Equal(new[] { 1, 0, 0, 0, 0 }, Global.costume);
        Assert.Equal(1, Global.equippedCostume);

        Global.SaveDiamond(3);
        Assert.Equal(5, PlayerPrefs.GetFloat("diamondTotal"));
        game = Game.Load();
        Assert.Equal(2, Global.diamondTotal);

        Global.SaveMoney(50);
        Global.BuyEquipment(1);
        PlayerPrefsX.SetBool("tutorial", true);
        game = Game.Load();
        Assert.Equal(150, Global.moneyTotal);
        Assert.Equal(1, Global.equipment[0].level);
        Assert.Equal("150.0", Text("Canvas/PanelMoney/TextMoneyTotal"));
    }
}
