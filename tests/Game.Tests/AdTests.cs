using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class AdTests
{
    static StringWriter Log()
    {
        var log = new StringWriter();
        System.Console.SetOut(log);
        return log;
    }

    [Fact]
    public void GameFeatShowsThreeIconsOnOptionAndAdMobItsInterstitialAfter3s()
    {
        PlayerLoop.Reset("option");
        StringWriter log = Log();
        Host.Make("GameFeat", Vector3.zero).Add<MyGameFeat>();
        Host.Make("Admob", Vector3.zero).Add<AdmobInter>();
        PlayerLoop.Frame();
        Assert.Contains("GameFeatUnityPlugin.activateGF", log.ToString());
        Assert.Equal(3, Regex.Matches(log.ToString(), @"setIconAd\(null, 150, 150, (0|120|240), 500\)").Count);
        Assert.Contains("loadIconAd", log.ToString());
        PlayerLoop.Run(2.9f);
        Assert.DoesNotContain("AdMob", log.ToString());
        PlayerLoop.Run(0.2f);
        Assert.Contains("AdMob (absent): would show interstitial", log.ToString());

        PlayerLoop.Reset("title");
        log = Log();
        Host.Make("GameFeat", Vector3.zero).Add<MyGameFeat>();
        PlayerLoop.Frame();
        Assert.Equal(2, Regex.Matches(log.ToString(), @"setIconAd\(null, 150, 150, (0|500), 0\)").Count);
    }

    [Fact]
    public void TheEndOfAStageOffersTheInterstitialOneTimeInThree()
    {
        int shown = 0;
        for (int run = 0; run < 6; run++)
        {
            ConChara2 game = BattleScene.Build();
            PlayerLoop.Run(0.1f);
            for (int i = 0; i < run; i++) Random.Range(0, 3);
            StringWriter log = Log();
            game.life = 0;
            Assert.Equal("selectLv", Host.RunUntilLevel(10));
            if (log.ToString().Contains("would show interstitial")) shown++;
        }
        Assert.InRange(shown, 1, 5);
    }
}
