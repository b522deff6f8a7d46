/*
 * Drives the menu panels through clicks and checks what each shop purchase does to money,
 * diamonds, levels, unlocks, buffs, costumes and the rate prompt, reading on-screen text, active
 * flags and Global fields. Each test calls Start first, then mixes UI clicks with direct Global
 * calls that set up state faster than clicking. Interstitials are counted from the shared log, so
 * the counts add up over a test. The rate test reloads with Game.Load to check that the prompt
 * does not come back.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Menus, the equipment, marketing, power-up and costume shops, and the rate prompt.</summary>
public class ShopTests : Play
{
    /// <summary>
    /// Its children 1 to 5 are the detail panels for the five menu buttons, in the order the first
    /// test presses them. The first argument of Row follows the same numbering: 2 equipment, 3
    /// marketing, 4 power-up, 5 wardrobe.
    /// </summary>
    const string detail = "Canvas/PanelMenuDetail/";

    void Open(string button)
    {
        Click("Canvas/PanelMenu/" + button);
    }

    /// <summary>
    /// Splitting on the marker gives one more piece than there are matches, so two ad calls give
    /// three pieces, hence the minus one.
    /// </summary>
    int Interstitials()
    {
        return log.ToString().Split("AdMob: ShowIntersitial(False)").Length - 1;
    }

    [Fact]
    public void MenusOpenSwitchAndCloseWithAnInterstitialForEachAcceptedPress()
    {
        Start();
        string[] buttons = { "ButtonFansMail", "ButtonEquipment", "ButtonMarketing", "ButtonPowerUp", "ButtonWardrobe" };
        // Each press must show only panel i+1, so pressing another button switches panels without
        // closing the menu.
        for (int i = 0; i < 5; i++)
        {
            Open(buttons[i]);
            for (int panel = 1; panel <= 5; panel++) Assert.Equal(panel == i + 1, Active(detail + panel));
            Assert.True(Active("Canvas/PanelBlack"));
        }
        // Pressing the already open Wardrobe again adds no ad, so six presses give five
        // interstitials. Closing then adds the sixth.
        Open("ButtonWardrobe");
        Assert.Equal(5, Interstitials());
        Click(detail + "ButtonClose");
        // Half a second of game time passes before the panel and the black overlay are expected to
        // be hidden.
        game.Wait(0.5f);
        Assert.False(Active("Canvas/PanelMenuDetail"));
        Assert.False(Active("Canvas/PanelBlack"));
        Assert.Equal(6, Interstitials());
        Assert.Equal(GameplayManager.FOCUS.GAMEPLAY, GameplayManager.instance.GetFocus());

        // Once a concert is running, the menu button opens nothing and shows no ad, so the count
        // stays at 6.
        Click("Canvas/PanelConcert/ButtonConcert");
        Open("ButtonEquipment");
        Assert.False(Active("Canvas/PanelMenuDetail"));
        Assert.Equal(6, Interstitials());
    }

    [Fact]
    public void EquipmentBuyingRaisesLevelPriceValueAndConcertValueAndUnlocksTheNextRow()
    {
        Start();
        string row = Row(2, 1);
        Open("ButtonEquipment");
        Assert.Equal("9.5 $", Text(row + "TextPrice"));
        Assert.True(Active(Row(2, 2) + "TextLocked"));
        Assert.False(Active("Gameplay/Property/1"));
        // Starting money is 100, so the 9.5 price leaves 90.5. The price then rises to 10.0, and
        // row 2 unlocks while row 3 stays locked.
        Click(row + "ButtonBuy");
        Assert.Equal(90.5f, Global.moneyTotal);
        Assert.Equal("LV: 1/25", Text(row + "TextLevel"));
        Assert.Equal("10.0 $", Text(row + "TextPrice"));
        Assert.Equal("Value: +30.0", Text(row + "TextValue"));
        Assert.Equal("30.0", Text("Canvas/PanelConcert/TextMoneyConcert"));
        Assert.False(Active(Row(2, 2) + "TextLocked"));
        Assert.True(Active(Row(2, 3) + "TextLocked"));
        Assert.True(Active("Gameplay/Property/1"));

        // A locked row refuses the click. game.Click returns the refusal text, and the level and
        // money stay as they were.
        Assert.EndsWith("can't be pressed", game.Click(Row(2, 3) + "ButtonBuy"));
        Assert.Equal(0, Global.equipment[2].level);
        Assert.Equal(90.5f, Global.moneyTotal);

        SpriteRenderer prop = game.Find("Gameplay/Property/1").GetComponent<SpriteRenderer>();
        Assert.Equal("property0", prop.sprite.name);
        // The 23 direct purchases and this click take the row to level 25. The label then counts
        // toward 50, and the icon and property sprite switch to their second stage.
        for (int i = 0; i < 23; i++) Global.BuyEquipment(1);
        Global.SaveMoney(1000);
        Click(row + "ButtonBuy");
        Assert.Equal("LV: 25/50", Text(row + "TextLevel"));
        Assert.Equal("icon1", game.Find(row + "Image").GetComponent<Image>().sprite.name);
        Assert.Equal("property1", prop.sprite.name);
        // Another 24 purchases and a click reach 50, which shows with no cap and the third
        // property sprite.
        for (int i = 0; i < 24; i++) Global.BuyEquipment(1);
        Click(row + "ButtonBuy");
        Assert.Equal("LV: 50", Text(row + "TextLevel"));
        Assert.Equal("property2", prop.sprite.name);
    }

    [Fact]
    public void MarketingBuyingRaisesTheIncomeAndUnlocksTheNextRow()
    {
        Start();
        string row = Row(3, 1);
        Open("ButtonMarketing");
        Assert.Equal("22.5 $", Text(row + "TextPrice"));
        Assert.True(Active(Row(3, 2) + "TextLocked"));
        // 100 minus the 22.5 price leaves 77.5, and passive income becomes 1.0 per second.
        Click(row + "ButtonBuy");
        Assert.Equal(77.5f, Global.moneyTotal);
        Assert.Equal("P.Income: +1.0 /s", Text(row + "TextValue"));
        Assert.Equal("LV: 1", Text(row + "TextLevel"));
        Assert.Equal("1.0 /s", Text("Canvas/PanelMoney/TextMoneyIncrement"));
        Assert.False(Active(Row(3, 2) + "TextLocked"));

        // Although row 2 is now unlocked, clicking its buy leaves its level and the money
        // unchanged.
        Click(Row(3, 2) + "ButtonBuy");
        Assert.Equal(0, Global.marketing[1].level);
        Assert.Equal(77.5f, Global.moneyTotal);
    }

    [Fact]
    public void PowerUpsCostDiamondsAndShowTheirBuffUntilItRunsOut()
    {
        Start();
        Global.BuyEquipment(1);
        Global.BuyMarketing(1);
        Open("ButtonPowerUp");
        // With only the starting 2 diamonds the purchase is refused: diamonds stay at 2 and no
        // buff panel appears.
        Click(Row(4, 1) + "ButtonBuy");
        Assert.Equal(2, Global.diamondTotal);
        Assert.False(Active("Canvas/PanelBuff"));

        Global.SaveDiamond(6);
        Click(Row(4, 1) + "ButtonBuy");
        Click(Row(4, 2) + "ButtonBuy");
        Click(Row(4, 3) + "ButtonBuy");
        Assert.Equal(0, Global.diamondTotal);
        // The first two buffs show x4, taking income from 1.0 to 4.0 and concert value from 30 to
        // 120. The third has no multiplier text; it shows only through its GODHAND value.
        Assert.Equal("x4", Text("Canvas/PanelBuff/ButtonBuff1/Text"));
        Assert.Equal("x4", Text("Canvas/PanelBuff/ButtonBuff2/Text"));
        Assert.False(Active("Canvas/PanelBuff/ButtonBuff3/Text"));
        Assert.Equal("4.0 /s", Text("Canvas/PanelMoney/TextMoneyIncrement"));
        Assert.Equal("120.0", Text("Canvas/PanelConcert/TextMoneyConcert"));
        Assert.Equal(1, BuffManager.instance.GetBuffValue(BuffManager.TYPE.GODHAND));

        // After 1.1 seconds the timer reads -4:59, so a buff starts at five minutes, and the
        // multiplier has already dropped to x2.
        game.Wait(1.1f);
        Assert.Equal("-4:59", Text("Canvas/PanelBuff/ButtonBuff1/TextTime"));
        Assert.Equal("x2", Text("Canvas/PanelBuff/ButtonBuff1/Text"));
        Assert.Equal("2.0 /s", Text("Canvas/PanelMoney/TextMoneyIncrement"));
        // Once the five minutes pass, every buff has expired and the values are back to 1.0 and
        // 30.0.
        game.Wait(300);
        Assert.False(Active("Canvas/PanelBuff"));
        Assert.Equal("1.0 /s", Text("Canvas/PanelMoney/TextMoneyIncrement"));
        Assert.Equal("30.0", Text("Canvas/PanelConcert/TextMoneyConcert"));
        Assert.Equal(0, BuffManager.instance.GetBuffValue(BuffManager.TYPE.GODHAND));
    }

    [Fact]
    public void WardrobeBuysWithFiveDiamondsAndEquipsTheCostume()
    {
        Start();
        string row = Row(5, 2);
        Open("ButtonWardrobe");
        // The equipped costume's row has no buy button. After row 2 is equipped, its button hides
        // and row 1's shows again.
        Assert.False(Active(Row(5, 1) + "ButtonBuy"));
        Assert.Equal("Buy", Text(row + "ButtonBuy/Text"));
        // The 2 starting diamonds are not enough, so the costume stays unowned.
        Click(row + "ButtonBuy");
        Assert.Equal(0, Global.costume[1]);
        Assert.Equal(2, Global.diamondTotal);

        Global.SaveDiamond(4);
        Click(row + "ButtonBuy");
        Assert.Equal(1, Global.diamondTotal);
        // The first successful click only buys, and the label turns to Equip. A second click
        // equips, changing equippedCostume from 1 to 2 and swapping the character's sprites.
        Assert.Equal("Equip", Text(row + "ButtonBuy/Text"));
        Assert.Equal(1, Global.equippedCostume);
        Click(row + "ButtonBuy");
        Assert.Equal(2, Global.equippedCostume);
        Assert.False(Active(row + "ButtonBuy"));
        Assert.True(Active(Row(5, 1) + "ButtonBuy"));
        Assert.Equal("body1", game.Find("Gameplay/Character/Sprite/Body/Costume").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("lowerLegRight1", game.Find("Gameplay/Character/Sprite/RightLeg/Lower/Costume").GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void RateAsksAfterTheFirstEquipmentFourThenNeverAgain()
    {
        Start();
        Global.BuyEquipment(3);
        Start();
        Global.SaveMoney(10000);
        // The identifier is the id in the store link checked after pressing OK.
        Application.bundleIdentifier = "com.example.singer";
        Open("ButtonEquipment");
        Click(Row(2, 4) + "ButtonBuy");
        Click(detail + "ButtonClose");
        Assert.True(Active("Canvas/PanelRate"));
        // OK stays hidden until a star is chosen.
        Assert.False(Active("Canvas/PanelRate/ButtonOk"));
        Click("Canvas/PanelRate/Star/3");
        Assert.Equal("GOOD!", Text("Canvas/PanelRate/TextRate"));
        Click("Canvas/PanelRate/ButtonOk");
        Assert.Equal(5, Global.diamondTotal);
        Assert.Contains("OpenURL: market://details?id=com.example.singer", log.ToString());
        game.Wait(0.5f);
        Assert.False(Active("Canvas/PanelRate"));

        // After a reload, buying the fourth row again and closing shows no prompt, while the level
        // of 2 confirms the purchase went through.
        game = Game.Load();
        game.Wait(0.5f);
        Open("ButtonEquipment");
        Click(Row(2, 4) + "ButtonBuy");
        Click(detail + "ButtonClose");
        game.Wait(0.5f);
        Assert.False(Active("Canvas/PanelRate"));
        Assert.Equal(2, Global.equipment[3].level);
    }
}
