/*
 * Plays the game through its text-command host (show, click, hold, release, Wait) and checks the
 * first screen, that the tutorial blocks other input, and each tutorial step in order. Texts
 * advances dialogue by clicking the background. Point asserts where the tutorial pointer stands
 * before clicking, and Concert plays one concert by tapping or holding. A final reload confirms
 * that finishing the tutorial, the money, the concerts and the levels are kept.
 */
using Xunit;

/// <summary>The first screen as the example host shows it, and the tutorial played through.</summary>
public class TutorialTests : Play
{
    const string bg = "Canvas/PanelTutorial/Bg";

    [Fact]
    public void FirstScreenShowsLoginMoneyDiamondsAndTheTutorialWhichHoldsTheFocus()
    {
        Start(tutorialDone: false);
        string screen = game.Do("show");
        Assert.Contains("Canvas/PanelLogin/TextContent: - Login failed- | check connection", screen);
        Assert.Contains("Canvas/PanelMoney/TextMoneyTotal: 100.0", screen);
        Assert.Contains("Canvas/PanelDiamond/TextDiamondTotal: 2", screen);
        Assert.Contains("Canvas/PanelTutorial/PanelText/TextContent: Hello!! | Are you my new manager?", screen);
        // An accepted click returns an empty string, a refused one ends with can't be pressed, and
        // an unknown command starts with unknown command.
        Assert.Equal("", game.Do("click " + bg));
        Assert.Contains("TextContent: Nice to meet you, i'm..... | NVM, you can call me Maiara.", game.Do("show"));
        // The concert button returns no refusal yet opens no genre panel, because the tutorial
        // holds the focus.
        Assert.Equal("", game.Do("click Canvas/PanelConcert/ButtonConcert"));
        Assert.False(Active("Canvas/PanelGenre"));
        Assert.Equal("Canvas/PanelAlert/ButtonYes can't be pressed", game.Do("click Canvas/PanelAlert/ButtonYes"));
        Assert.StartsWith("unknown command", game.Do("jump"));
    }

    void Texts(int count)
    {
        for (int i = 0; i < count; i++) Click(bg);
    }

    /// <summary>Checks that the pointer stands at the object, then presses its button.</summary>
    void Point(string path, string button = "")
    {
        // show ends with the line naming the object the pointer stands at.
        Assert.EndsWith("pointer: " + path, game.Show());
        Click(path + button);
        game.Wait(0.5f);
    }

    /// <summary>
    /// Genres are played in order 1, 2, 3, so tapping until doneConcert reaches the genre ends
    /// exactly this concert. Hold mode instead holds for 20 seconds. The final two seconds let the
    /// concert finish.
    /// </summary>
    void Concert(int genre, int texts, bool hold = false)
    {
        Point("Canvas/PanelConcert/ButtonConcert");
        Click("Canvas/PanelGenre/ContentGenre/" + genre);
        Texts(texts);
        if (!hold)
        {
            Assert.EndsWith("pointer: Canvas/PanelTap", game.Show());
            while (Global.doneConcert < genre) Click("Canvas/PanelTap");
        }
        else
        {
            Assert.True(Active("Canvas/PanelTap/ImageHold"));
            game.Do("hold");
            game.Wait(20);
            game.Do("release");
        }
        game.Wait(2);
    }

    [Fact]
    public void TutorialPlaysThroughItsStepsToTheDiamondButtonThenGameplayStarts()
    {
        Start(tutorialDone: false);
        Texts(11);
        Point("Canvas/PanelMenu/ButtonEquipment");
        Point(Row(2, 1) + "ButtonBuy");
        Point("Canvas/PanelMenuDetail/ButtonClose");
        Texts(3);
        Concert(1, 2);
        Texts(11);
        Point("Canvas/PanelMenu/ButtonMarketing");
        Point(Row(3, 1) + "ButtonBuy");
        Point("Canvas/PanelMenuDetail/ButtonClose");
        Texts(2);
        Concert(2, 0);
        Texts(4);
        Assert.True(Active("Canvas/PanelPhoneCall"));
        Point("Canvas/PanelPhoneCall/ButtonPhoneCall");
        game.Wait(0.5f);
        // The pointer stands at the bonus panel, but the click goes to its child Button.
        Point("Canvas/PanelAlertPhoneCall/PanelBonus1", "/Button");
        game.Wait(3);
        Assert.Equal("Congratulation!", Text("Canvas/PanelAlertPhoneCall/TextContent"));
        // Yes is accepted but does not move the pointer on; the tutorial next points at No.
        Assert.Equal("", game.Click("Canvas/PanelAlertPhoneCall/ButtonYes"));
        Point("Canvas/PanelAlertPhoneCall/ButtonNo");
        Texts(5);
        Point("Canvas/PanelMenu/ButtonPowerUp");
        Point(Row(4, 3) + "ButtonBuy");
        Point("Canvas/PanelMenuDetail/ButtonClose");
        Texts(1);
        Concert(3, 0, hold: true);
        Texts(5);
        Assert.Equal(63, TutorialManager.instance.GetTutorialNow());
        Point("Canvas/PanelDiamond/ButtonPlusDiamond");
        // Pressing the diamond button ends the tutorial, saves the tutorial flag and leaves an
        // alert holding the focus.
        Assert.False(Active("Canvas/PanelTutorial"));
        Assert.True(PlayerPrefsX.GetBool("tutorial"));
        Assert.Equal(GameplayManager.FOCUS.ALERT, GameplayManager.instance.GetFocus());
        Click("Canvas/PanelAlert/ButtonNo");
        // After the alert is dismissed, a phone call comes back within 60 seconds of gameplay.
        game.Wait(60);
        Assert.True(Active("Canvas/PanelPhoneCall"));

        // The money is recorded so the reload can be checked to keep it, together with three
        // concerts and the first equipment and marketing levels.
        float money = Global.moneyTotal;
        game = Game.Load();
        game.Wait(0.5f);
        Assert.False(Active("Canvas/PanelTutorial"));
        Assert.Equal(GameplayManager.FOCUS.GAMEPLAY, GameplayManager.instance.GetFocus());
        Assert.Equal(money, Global.moneyTotal);
        Assert.Equal(3, Global.doneConcert);
        Assert.Equal(new[] { 1, 1 }, new[] { Global.equipment[0].level, Global.marketing[0].level });
    }
}
