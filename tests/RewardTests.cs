using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>Fan mail, the phone call, the daily gift, the Facebook share and the diamond for an ad.</summary>
public class RewardTests : Play
{
    const string mail = "Canvas/PanelMenuDetail/1/";
    const string call = "Canvas/PanelAlertPhoneCall/";

    /// <summary>
    /// A letter whose text has a green channel of 1 counts as kind; the right answer is Yes to a
    /// kind letter and No to any other.
    /// </summary>
    void Answer(bool right)
    {
        bool kind = game.Find(mail + "TextContent").GetComponent<UnityEngine.UI.Text>().color.g == 1;
        Click(mail + (kind == right ? "ButtonYes" : "ButtonNo"));
    }

    /// <summary>
    /// The width of the fan mail progress bar: 49 for each point.
    /// </summary>
    float Bar()
    {
        return game.Find(mail + "PanelProgress/ProgressReal").GetComponent<RectTransform>().sizeDelta.x;
    }

    [Fact]
    public void FanMailScoresRightAnswersAndPaysOnTheTenthPoint()
    {
        Start();
        Global.BuyMarketing(1);
        Click("Canvas/PanelMenu/ButtonFansMail");
        Assert.Equal("INBOX: 20/20", Text(mail + "TextTitle"));
        for (int i = 0; i < 6; i++) Answer(true);
        Assert.Equal("INBOX: 14/20", Text(mail + "TextTitle"));
        // Six right answers give 6 points.
        Assert.Equal(6 * 49, Bar(), 1);
        Answer(false);
        // A wrong answer takes 5 points off: 6 becomes 1.
        Assert.Equal(1 * 49, Bar(), 1);
        Answer(false);
        // Points stop at zero: 1 - 5 gives 0, not -4.
        Assert.Equal(0, Bar(), 1);
        for (int i = 0; i < 9; i++) Answer(true);
        float before = Global.moneyTotal;
        // The tenth point pays 120 at marketing level 1, saves the money at once, and resets the
        // bar.
        Answer(true);
        Assert.Equal(before + 120, Global.moneyTotal);
        Assert.Equal(before + 120, PlayerPrefs.GetFloat("moneyTotal"));
        Assert.Equal(0, Bar(), 1);
        // 20 letters minus 6 + 2 + 10 answered leaves 2.
        Assert.Equal("INBOX: 2/20", Text(mail + "TextTitle"));
        // About every 10 seconds a new letter arrives.
        game.Wait(10.2f);
        Assert.Equal("INBOX: 3/20", Text(mail + "TextTitle"));
        Answer(true);
        Answer(true);
        Answer(true);
        Assert.Equal("There's no mail for you..", Text(mail + "TextContent"));
        Assert.False(Active(mail + "ButtonYes"));
    }

    /// <summary>A new game after the tutorial: answers the call at its first ring and picks slot 1.</summary>
    bool PickAtTheFirstRing()
    {
        Start();
        // With Start's half second this is 61 seconds in, when the phone rings.
        game.Wait(60.5f);
        Click("Canvas/PanelPhoneCall/ButtonPhoneCall");
        Assert.Equal("Choose one below..", Text(call + "TextContent"));
        game.Wait(1);
        Click(call + "PanelBonus1/Button");
        // By now exactly one of the three slots shows a prize sprite rather than reward0.
        game.Wait(0.3f);
        int prizes = 0;
        for (int i = 1; i <= 3; i++)
        {
            if (game.Find(call + "PanelBonus" + i + "/Button").GetComponent<UnityEngine.UI.Image>().sprite.name != "reward0") prizes++;
        }
        Assert.Equal(1, prizes);
        // The result appears within 2.5 seconds of the reveal.
        game.Wait(2.5f);
        return Text(call + "TextContent") == "Congratulation!";
    }

    void PickUntil(bool win)
    {
        // Each try plays a new game, and up to 100 tries are made.
        for (int i = 0; i < 100 && PickAtTheFirstRing() != win; i++) { }
        Assert.Equal(win ? "Congratulation!" : "Bad Luck!", Text(call + "TextContent"));
    }

    void AssertBuff(string time)
    {
        // The wait makes a buff of whole minutes read one second less: "-3:59" means about four
        // minutes.
        game.Wait(1.1f);
        Assert.Equal(time, Text("Canvas/PanelBuff/ButtonBuff1/TextTime"));
    }

    [Fact]
    public void PhoneCallRingsAndItsPickerGivesBuffsOrBadLuck()
    {
        Start();
        // With Start's half second: no ring at 59.5 seconds, ringing at 61, gone by 76.
        game.Wait(59);
        Assert.False(Active("Canvas/PanelPhoneCall"));
        game.Wait(1.5f);
        Assert.True(Active("Canvas/PanelPhoneCall"));
        game.Wait(15);
        Assert.False(Active("Canvas/PanelPhoneCall"));

        PickUntil(true);
        Click(call + "ButtonYes");
        // Yes with an ad ready gives about four minutes of buff.
        AssertBuff("-3:59");
        Assert.Contains("ADS Success!", Text("Canvas/PanelDebug/Text"));

        PickUntil(true);
        // With no ad ready, Yes gives about two minutes and a notice.
        Advertisement.ready = false;
        Click(call + "ButtonYes");
        AssertBuff("-1:59");
        Assert.Contains("Reach daily ADS", Text("Canvas/PanelDebug/Text"));

        PickUntil(true);
        // No after a win also gives about two minutes.
        Click(call + "ButtonNo");
        AssertBuff("-1:59");

        // Bad Luck hides Yes; No then closes with no buff and logs an interstitial ad.
        PickUntil(false);
        Assert.False(Active(call + "ButtonYes"));
        Click(call + "ButtonNo");
        game.Wait(1);
        Assert.False(Active("Canvas/PanelBuff"));
        Assert.Contains("AdMob: ShowIntersitial(True)", log.ToString());
        Assert.False(Active(call.TrimEnd('/')));
    }

    [Fact]
    public void DailyGiftPaysThePreviewedGiftForAFinishedAdUntilMidnight()
    {
        Start();
        Global.BuyEquipment(1);
        Global.BuyMarketing(1);
        Assert.True(Active("Canvas/PanelDailyGift"));
        Click("Canvas/PanelDailyGift/ButtonDailyGift");
        // The gift's preview at this equipment and marketing level.
        Assert.Equal("90.0", Text("Canvas/PanelAlertDailyGift/TextMoney"));
        Click("Canvas/PanelAlertDailyGift/ButtonNo");
        game.Wait(0.5f);
        Assert.False(Active("Canvas/PanelAlertDailyGift"));

        // A skipped or failed ad pays nothing and only posts a notice.
        foreach (ShowResult result in new[] { ShowResult.Skipped, ShowResult.Failed })
        {
            Advertisement.result = result;
            Click("Canvas/PanelDailyGift/ButtonDailyGift");
            Click("Canvas/PanelAlertDailyGift/ButtonYes");
            Assert.Contains(result == ShowResult.Skipped ? "ADS Skipped" : "ADS Error", Text("Canvas/PanelDebug/Text"));
        }
        Assert.Equal(2, Global.diamondTotal);

        Advertisement.result = ShowResult.Finished;
        float before = Global.moneyTotal;
        Click("Canvas/PanelDailyGift/ButtonDailyGift");
        Click("Canvas/PanelAlertDailyGift/ButtonYes");
        Assert.Equal(before + 90, Global.moneyTotal);
        // A finished ad pays the previewed 90 and one diamond.
        Assert.Equal(3, Global.diamondTotal);
        game.Wait(0.5f);
        Assert.False(Active("Canvas/PanelDailyGift"));
        // The next offer is saved for midnight tonight, so a reload keeps the gift hidden.
        Assert.Equal(System.DateTime.Today.AddDays(1), System.DateTime.Parse(PlayerPrefs.GetString("dailyGift")));

        game = Game.Load();
        game.Wait(0.5f);
        Assert.False(Active("Canvas/PanelDailyGift"));
    }

    [Fact]
    public void FacebookSharePaysWhenCompletedUntilMidnight()
    {
        Start();
        Global.BuyEquipment(1);
        Global.BuyMarketing(1);
        Facebook.Unity.FB.cancel = true;
        Click("Canvas/PanelFacebookShare/ButtonFacebookShare");
        // A cancelled share pays nothing.
        Assert.Equal(100, Global.moneyTotal);
        Assert.Equal(2, Global.diamondTotal);
        Assert.Contains("Cancelled", Text("Canvas/PanelDebug/Text"));

        Facebook.Unity.FB.cancel = false;
        Click("Canvas/PanelFacebookShare/ButtonFacebookShare");
        // A completed share adds 130 money and 2 diamonds.
        Assert.Equal(100 + 30 + 100, Global.moneyTotal);
        Assert.Equal(4, Global.diamondTotal);
        game.Wait(0.5f);
        Assert.False(Active("Canvas/PanelFacebookShare"));

        // After a reload the share stays hidden and the diamonds are kept.
        game = Game.Load();
        game.Wait(0.5f);
        Assert.False(Active("Canvas/PanelFacebookShare"));
        Assert.Equal(4, Global.diamondTotal);
    }

    [Fact]
    public void DiamondForAnAdOnlyForAFinishedAd()
    {
        Start();
        Click("Canvas/PanelDiamond/ButtonPlusDiamond");
        Assert.Equal("- GET DIAMOND -", Text("Canvas/PanelAlert/TextTitle"));
        Click("Canvas/PanelAlert/ButtonNo");
        game.Wait(0.5f);
        Assert.False(Active("Canvas/PanelAlert"));

        // Skipped, failed and not-ready ads each post their notice and give no diamond.
        string[] notices = { "ADS Skipped", "ADS Error", "Reach daily ADS" };
        for (int i = 0; i < 3; i++)
        {
            Advertisement.result = i == 0 ? ShowResult.Skipped : ShowResult.Failed;
            Advertisement.ready = i != 2;
            Click("Canvas/PanelDiamond/ButtonPlusDiamond");
            Click("Canvas/PanelAlert/ButtonYes");
            Assert.Contains(notices[i], Text("Canvas/PanelDebug/Text"));
        }
        Assert.Equal(2, Global.diamondTotal);

        Advertisement.ready = true;
        Advertisement.result = ShowResult.Finished;
        game.Wait(5);
        Click("Canvas/PanelDiamond/ButtonPlusDiamond");
        Click("Canvas/PanelAlert/ButtonYes");
        Assert.Equal("3", Text("Canvas/PanelDiamond/TextDiamondTotal"));
        Assert.Contains("ADS Success!", Text("Canvas/PanelDebug/Text"));
        // The debug panel shows the notice and hides within 5.5 seconds.
        Assert.True(Active("Canvas/PanelDebug"));
        game.Wait(5.5f);
        Assert.False(Active("Canvas/PanelDebug"));
    }
}
