/*
 * Checks the ad code by reading what it prints: Log sends console output to a fresh StringWriter,
 * and each test scans that text for plugin calls or the interstitial message. The first test runs
 * the title scene and then the option scene with the GameFeat and AdMob objects; the second ends
 * six battle stages and counts interstitials.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class AdTests
{
    /// <summary>
    /// Each call replaces the console writer, so earlier text stays in the previous writer and the
    /// new one holds only what follows.
    /// </summary>
    static StringWriter Log()
    {
        var log = new StringWriter();
        System.Console.SetOut(log);
        return log;
    }

    [Fact]
    public void GameFeatSetsTheIconsOfEachLevelAfterRemovingTheLastOnesAndAdMobShowsItsInterstitialAfter3s()
    {
        TitleScene.Build();
        StringWriter log = Log();
        Host.Make("GameFeat", Vector3.zero).Add<MyGameFeat>();
        PlayerLoop.Frame();
        // On the title scene two icons are set, at x 0 and 500 with y 0, and nothing is removed.
        Assert.Equal(2, Regex.Matches(log.ToString(), @"setIconAd\([^,]+, 150, 150, (0|500), 0\)").Count);
        Assert.DoesNotContain("removeIconAd", log.ToString());

        Host.Touch(GameObject.Find("Option"));
        Assert.Equal("option", Host.RunUntilLevel(5));
        Input.touches = new Touch[0];
        log = Log();
        Host.Make("GameFeat", Vector3.zero).Add<MyGameFeat>();
        Host.Make("Admob", Vector3.zero).Add<AdmobInter>();
        PlayerLoop.Frame();
        string shown = log.ToString();
        Assert.Contains("GameFeatUnityPlugin.activateGF", shown);
        // The removeIconAd call must be logged before initIconAd; the option scene then sets three
        // icons at x 0, 120 and 240, y 500.
        Assert.InRange(shown.IndexOf("GameFeatUnityPlugin.removeIconAd(UnityEngine.AndroidJavaObject)"), 0, shown.IndexOf("initIconAd"));
        Assert.Equal(3, Regex.Matches(shown, @"setIconAd\([^,]+, 150, 150, (0|120|240), 500\)").Count);
        Assert.Contains("loadIconAd", shown);
        // The interstitial text is absent at 2.9 s and present by 3.1 s, which brackets a 3 s
        // delay.
        PlayerLoop.Run(2.9f);
        Assert.DoesNotContain("AdMob", log.ToString());
        PlayerLoop.Run(0.2f);
        Assert.Contains("AdMob (absent): would show interstitial", log.ToString());
    }

    [Fact]
    public void TheEndOfAStageOffersTheInterstitialOneTimeInThree()
    {
        int shown = 0;
        for (int run = 0; run < 6; run++)
        {
            ConChara2 game = BattleScene.Build();
            PlayerLoop.Run(0.1f);
            // Each run first takes run draws from Random.Range so the six stage ends meet
            // different random values; 1 to 5 shows means neither always nor never.
            for (int i = 0; i < run; i++) Random.Range(0, 3);
            StringWriter log = Log();
            game.life = 0;
            Assert.Equal("selectLv", Host.RunUntilLevel(10));
            if (log.ToString().Contains("would show interstitial")) shown++;
        }
        Assert.InRange(shown, 1, 5);
    }
}
