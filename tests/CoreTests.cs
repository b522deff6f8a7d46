/*
 * Plays the scene the example host plays and checks the core loop from the player's side, through
 * the helpers of Play: login, saved progress, passive income, a concert's countdown and pay, taps
 * and holds, the duet, the coffee and the exit dialog. Each test starts a new game, drives it only
 * with clicks, Game.Do and Game.Wait, and reads labels, positions and GlobalVariable fields. Many
 * numbers are traced against each other: a concert lasts 200 seconds ("-3:20"), a tap takes 5
 * seconds off it, and with one equipment level a concert raises money from 100 to 130.
 */
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>Login, saved progress, income, concert, tap and hold, duet, coffee and exit.</summary>
public class CoreTests : Play
{
    const string login = "Canvas/PanelLogin/";

    [Fact]
    public void LoginFailsWithNoWayOutAndRetryChecksAgain()
    {
        // Play's constructor points the login's HTTP GET at a closed port, so the first check
        // fails.
        Start();
        Assert.Equal("- Login failed-\ncheck connection", Text(login + "TextContent"));
        Click(login + "ButtonRetry");
        Assert.Equal("- On Progress -\nLogin Device..", Text(login + "TextContent"));
        // Half a second is enough for the retried check to fail again against the same closed
        // port.
        game.Wait(0.5f);
        Assert.Equal("- Login failed-\ncheck connection", Text(login + "TextContent"));
        Assert.True(Active(login + "ButtonRetry"));
        // AdMob is not started when the login fails.
        Assert.DoesNotContain("InitAdmob", log.ToString());
    }

    [Fact]
    public void LoginSucceedsWhenTheCheckIsAnsweredThenClosesAndStartsAds()
    {
        TcpListener server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        // Reads until the blank line that ends the request headers, then answers 200 with an empty
        // body and closes, standing in for the proxy that HttpClient is pointed at next.
        Task answer = Task.Run(() =>
        {
            using (TcpClient client = server.AcceptTcpClient())
            {
                NetworkStream stream = client.GetStream();
                byte[] buffer = new byte[4096];
                string request = "";
                while (!request.Contains("\r\n\r\n")) request += Encoding.ASCII.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length));
                byte[] response = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                stream.Write(response, 0, response.Length);
            }
        });
        // Replaces the closed-port proxy that Play set, so the login's GET reaches this listener.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
        game = Game.Load();
        game.Wait(Game.frame);
        server.Stop();
        // Proves the listener really served the request, so the success below came from it.
        Assert.True(answer.IsCompletedSuccessfully);
        Assert.Equal("Login Success!!", Text(login + "TextContent"));
        // The panel still shows at 1.4 seconds after the answer and is gone by 1.6.
        game.Wait(1.4f);
        Assert.True(Active("Canvas/PanelLogin"));
        game.Wait(0.2f);
        Assert.False(Active("Canvas/PanelLogin"));
        Assert.Contains("AdMob: InitAdmob", log.ToString());
    }

    [Fact]
    public void SavedProgressStartsFreshUntilTheTutorialIsDoneThenKeepsIt()
    {
        // Without the tutorial flag the game starts from its defaults: 100 money, 2 diamonds and
        // costume 1 owned and worn.
        Start(tutorialDone: false);
        Assert.Equal("100.0", Text("Canvas/PanelMoney/TextMoneyTotal"));
        Assert.Equal("2", Text("Canvas/PanelDiamond/TextDiamondTotal"));
        Assert.Equal(new[] { 1, 0, 0, 0, 0 }, Global.costume);
        Assert.Equal(1, Global.equippedCostume);

        Global.SaveDiamond(3);
        Assert.Equal(5, PlayerPrefs.GetFloat("diamondTotal"));
        // The diamonds written to PlayerPrefs (2 + 3 = 5) are not read back before the tutorial is
        // done.
        game = Game.Load();
        Assert.Equal(2, Global.diamondTotal);

        PlayerPrefsX.SetBool("tutorial", true);
        game = Game.Load();
        Global.SaveMoney(50);
        Global.BuyEquipment(1);
        // Genre button 2 counts into genre[1]; the 205-second wait covers the 200-second concert.
        Concert(2);
        game.Wait(205);
        game = Game.Load();
        // 150 after SaveMoney becomes 180, the same +30 that the concert test sees from 100 to
        // 130, and it survives the reload.
        Assert.Equal(180, Global.moneyTotal);
        Assert.Equal(1, Global.equipment[0].level);
        Assert.Equal(new[] { 0, 1, 0, 0, 0, 0 }, Global.genre);
        Assert.Equal(1, Global.doneConcert);
        Assert.Equal("180.0", Text("Canvas/PanelMoney/TextMoneyTotal"));
    }

    [Fact]
    public void PassiveIncomeIsPaidEachSecondAndShownInItsFormat()
    {
        Start();
        // Money becomes exactly 2,500,000, since the game starts with 100.
        Global.SaveMoney(2500000 - 100);
        Global.BuyMarketing(1);
        Global.BuyMarketing(1);
        game.Wait(10);
        Assert.Equal("2.5 Mi", Text("Canvas/PanelMoney/TextMoneyTotal"));
        Assert.Equal("2.5 /s", Text("Canvas/PanelMoney/TextMoneyIncrement"));
        // Leaves room for 9 or 10 of the once-a-second payments of 2.5 in 10 seconds.
        Assert.InRange(Global.moneyTotal - 2500000, 9 * 2.5f, 10 * 2.5f);
        // One decimal and a suffix: 1500 is "1.5 K", 1e15 is "1.0 Qi".
        Assert.Equal("1.5 K", Global.MoneyToString(1500));
        Assert.Equal("1.0 Qi", Global.MoneyToString(1e15f));
    }

    [Fact]
    public void ConcertCountsDownPaysCountsTheGenreAndPlaysItsMusic()
    {
        Start();
        Global.BuyEquipment(1);
        Click("Canvas/PanelConcert/ButtonConcert");
        game.Wait(0.5f);
        Assert.Equal("Rate: 0/5", Text("Canvas/PanelGenre/ContentGenre/3/TextRate"));
        Click("Canvas/PanelGenre/ContentGenre/3");
        // Picking a genre starts the 200-second countdown, and its music plays on the BGM source.
        Assert.Equal("-3:20", Text("Canvas/PanelProgress/TextProgressTime"));
        AudioSource bgm = game.Find("GameManager/BGM").GetComponent<AudioSource>();
        Assert.Equal("genre3", bgm.clip.name);
        game.Wait(0.5f);
        Assert.False(Active("Canvas/PanelConcert/ButtonConcert"));
        game.Wait(10);
        Assert.Equal("-3:10", Text("Canvas/PanelProgress/TextProgressTime"));
        Assert.Equal(24.5, game.Find("Canvas/PanelProgress/ProgressReal").GetComponent<RectTransform>().sizeDelta.x, 1);
        game.Wait(195);
        // After the concert ends money is 130, genre[2] counts it (button 3), and the menu music
        // comes back.
        Assert.Equal(130, Global.moneyTotal);
        Assert.Equal(1, Global.genre[2]);
        Assert.Equal("Duet In: 1/12", Text("Canvas/PanelConcert/TextProgressDuet"));
        Assert.Equal("genre0", bgm.clip.name);
        Assert.True(Active("Canvas/PanelConcert/ButtonConcert"));
        Assert.False(Active("Canvas/PanelProgress"));

        // With 19 concerts of this genre the rate reads 4/15, lighting stars up to the second and
        // leaving the third at half red.
        Global.genre[2] = 19;
        Click("Canvas/PanelConcert/ButtonConcert");
        Assert.Equal("Rate: 4/15", Text("Canvas/PanelGenre/ContentGenre/3/TextRate"));
        Assert.Equal(1, game.Find("Canvas/PanelGenre/ContentGenre/3/Star/2/Star").GetComponent<UnityEngine.UI.Image>().color.r);
        Assert.Equal(0.5f, game.Find("Canvas/PanelGenre/ContentGenre/3/Star/3/Star").GetComponent<UnityEngine.UI.Image>().color.r);
    }

    [Fact]
    public void TapsShortenTheConcertAndSendPooledNotesHoldNeedsGodHand()
    {
        Start();
        Transform notes = game.Find("Gameplay/Notes");
        Transform graveyard = game.Find("Gameplay/Graveyard");
        Click("Canvas/PanelTap");
        // Outside a concert a tap sends no note.
        Assert.Equal(0, notes.childCount);

        Concert();
        Click("Canvas/PanelTap");
        // One tap takes 5 seconds off: 200 becomes 195.
        Assert.Equal("-3:15", Text("Canvas/PanelProgress/TextProgressTime"));
        Assert.Equal(1, notes.childCount);
        Assert.True(notes.GetChild(0).gameObject.activeSelf);
        game.Wait(1.1f);
        Assert.Equal(0, notes.childCount);
        Assert.Equal(2, graveyard.childCount);
        // The graveyard still has 2 children after this second note ends, so the note reuses a
        // parked one.
        Click("Canvas/PanelTap");
        game.Wait(1.1f);
        Assert.Equal(2, graveyard.childCount);

        // Two taps took 10 seconds and about 3.2 have passed: 200 - 10 - 3.2 is about 187, so
        // without the buff the hold takes nothing off.
        game.Do("hold");
        game.Wait(1);
        game.Do("release");
        Assert.Equal(187, Seconds(Text("Canvas/PanelProgress/TextProgressTime")));

        BuffManager.instance.AddBuff(BuffManager.TYPE.GODHAND, 300);
        game.Do("hold");
        game.Wait(1);
        game.Do("release");
        game.Wait(1);
        // Two more seconds pass, and the GODHAND hold may take off from 45 to 50 seconds, giving
        // 135 to 141.
        Assert.InRange(Seconds(Text("Canvas/PanelProgress/TextProgressTime")), 187 - 2 - 50, 187 - 1 - 45);

        // The 140-second wait ends the concert; genre button 1 counts into genre[0], here its
        // first.
        Global.doneConcert = 5;
        game.Wait(140);
        Assert.Equal(1, Global.doneConcert - 5);
        Assert.Equal(0, Global.genre[0] - 1);
    }

    [Fact]
    public void ATapAfterTheTimeIsOutEndsTheConcert()
    {
        Start();
        Concert();
        // 40 taps of 5 seconds use up the 200 seconds.
        for (int i = 0; i < 40; i++) Click("Canvas/PanelTap");
        Assert.Equal("-0:00", Text("Canvas/PanelProgress/TextProgressTime"));
        Click("Canvas/PanelTap");
        Assert.Equal(1, Global.doneConcert);
    }

    [Fact]
    public void DuetComesOnTheThirteenthConcertWhichPaysDouble()
    {
        Start();
        Global.BuyEquipment(1);
        // The thirteenth concert is the duet.
        Global.doneConcert = 12;
        GameplayManager.instance.RefreshAllText();
        Assert.Equal("Duet Ready!", Text("Canvas/PanelConcert/TextProgressDuet"));
        Transform side = game.Find("Gameplay/CharacterSide");
        Concert();
        game.Wait(1);
        // One second after the start the side character stands mirrored at -0.6 and dances.
        Assert.Equal(-0.6f, side.localScale.x);
        Assert.True(side.GetComponent<Animator>().GetBool("isDance"));
        // In the duet one tap sends two notes.
        Click("Canvas/PanelTap");
        Assert.Equal(2, game.Find("Gameplay/Notes").childCount);
        // Taps until the concert is counted; 1000 taps is far more than 40, so the loop cannot
        // hang.
        for (int i = 0; i < 1000 && Global.doneConcert == 12; i++) Click("Canvas/PanelTap");
        // 100 becomes 160: the duet pays 60 where a normal concert nets 30.
        Assert.Equal(160, Global.moneyTotal);
        game.Wait(1);
        Assert.Equal(0, side.localScale.x);
        Assert.False(side.GetComponent<Animator>().GetBool("isDance"));
    }

    [Fact]
    public void CoffeeSlidesAcrossAfterHundredSecondsAndGivesTheAura()
    {
        Start();
        Transform coffee = game.Find("Canvas/PanelCoffee");
        Transform camera = game.Find("Main Camera");
        Global.doneConcert = 2;
        Concert();
        // While off screen at x = -400 the coffee button reports that it can't be pressed.
        Assert.EndsWith("can't be pressed", game.Click("Canvas/PanelCoffee/ButtonCoffee"));
        // Still off screen at 99 seconds, inside the view by 104 and back out by 109.
        game.Wait(99);
        Assert.Equal(-400, coffee.localPosition.x);
        game.Wait(5);
        Assert.InRange(coffee.localPosition.x, -100, 100);
        game.Wait(5);
        Assert.Equal(-400, coffee.localPosition.x);
        Assert.EndsWith("can't be pressed", game.Click("Canvas/PanelCoffee/ButtonCoffee"));
        game.Wait(104);

        // Pressing the coffee sends the panel back off screen.
        Click("Canvas/PanelCoffee/ButtonCoffee");
        Assert.Equal(-400, coffee.localPosition.x);
        game.Wait(Game.frame);
        // From the next frame the aura moves the camera.
        Assert.NotEqual(0, camera.localPosition.x);
        string before = Text("Canvas/PanelProgress/TextProgressTime");
        Click("Canvas/PanelTap");
        // During the aura a tap takes 15 seconds, three times the usual 5.
        Assert.Equal(-15 * 1, Seconds(Text("Canvas/PanelProgress/TextProgressTime")) - Seconds(before));
        game.Wait(5);
        // Five seconds later the aura is over: the camera is back at 0 and taps take 5 again.
        Assert.Equal(0, camera.localPosition.x);
        before = Text("Canvas/PanelProgress/TextProgressTime");
        Click("Canvas/PanelTap");
        Assert.Equal(-5, Seconds(Text("Canvas/PanelProgress/TextProgressTime")) - Seconds(before));
    }

    [Fact]
    public void EscapeOpensTheExitDialogNoGoesBackYesQuits()
    {
        Start();
        game.Escape();
        Assert.Equal("- EXIT GAME -", Text("Canvas/PanelAlert/TextTitle"));
        Click("Canvas/PanelAlert/ButtonNo");
        // Half a second lets the dialog finish closing.
        game.Wait(0.5f);
        Assert.False(Active("Canvas/PanelAlert"));
        Assert.False(Engine.quit);
        game.Escape();
        // Yes sets the engine's quit flag.
        Click("Canvas/PanelAlert/ButtonYes");
        Assert.True(Engine.quit);
    }
}
