/*
 * Each test seeds saved progress and preference values, boots the game, optionally drives input
 * through Do, and then asserts on printed output lines, registered notifications and found
 * components. Restart lets one test run several scenarios in turn, so values saved by one scenario
 * do not leak into the next.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on: meters, growth, the notification schedule, the review prompt and fetch errors.</summary>
public class RuleTests : GameTest
{
    void Restart()
    {
        // The preferences file is deleted before the reset so the rebooted engine cannot reload
        // the previous scenario's values.
        File.Delete(Path.Combine(Data, "prefs.txt"));
        Engine.Reset();
    }

    [Fact]
    public void HungerFallsOverFourDaysAndDirtyWaterKills()
    {
        Saved(1);
        PlayerPrefs.SetInt("hungryParam", 100);
        PlayerPrefs.SetString("lastHungryParamUpdateDate", DaysAgo(2));
        Boot(1);
        var food = Find<FoodManager>();
        // Two days take the meter from 100 to 50, which is 25 points a day, so a full meter
        // empties in four days.
        Assert.True(Printed("[text] food_text: 50%"));
        // Each point lasts 86400 / 25 = 3456 seconds, so falling from 50 to the 20 threshold takes
        // 30 * 3456 seconds.
        Assert.Equal(30 * 3456, food.getHungryNoticeSeconds(20), 0);
        // A threshold of 60 is above the current 50 and already passed, so the delay is negative.
        Assert.True(food.getHungryNoticeSeconds(60) < 0);

        Restart();
        Saved(1);
        PlayerPrefs.SetInt("waterQuality", 100);
        // Just over seven days must pass since the last update for water at 100 to end fatally.
        PlayerPrefs.SetString("lastWaterQualityUpdateDate", DaysAgo(7.1));
        Boot();
        Assert.False(Find<WaterManager>().isAlive());
        Assert.Equal(1, Count("[dialog] 小明到西天拜佛求经去了……"));
    }

    [Fact]
    public void SizeGrowsDailyAndTheTankLevelDividesTheScale()
    {
        Saved(10);
        PlayerPrefs.SetInt("poolLv", 2);
        Boot(1);
        Assert.StartsWith("[text] size_text: 34.0000", Last("[text] size_text"));
        Assert.True(Printed("[text] day_text: 第11天"));
        // With a displayed size of 34, the base scale is 0.34, and tank level 2 divides it by 3.
        Assert.Equal(0.34f / 3, Find<Player>().transform.localScale.y, 4);
        Assert.True(Find<GrowManager>().poolResetButton.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(3, 0, null)]
    [InlineData(364, 86400, "今天是小明来到这里的一周年纪念日呢。感谢你一直以来的照顾了。")]
    [InlineData(495, 432000, "今天是小明来到这里的500天纪念日呢。感谢你一直以来的照顾了。")]
    public void AnniversaryIsTheNextOneWithinAWeek(int daysPassed, double seconds, string message)
    {
        // With 495 days passed, the 500-day mark is 5 days away, which gives 5 * 86400 = 432000
        // seconds. With 3 days passed, no anniversary falls within a week.
        Saved(daysPassed - 1);
        Boot(1);
        Do("pause");
        var anniversary = Notification.registered.Where(n => n.message.StartsWith("今天是")).ToList();
        Assert.Equal(message == null ? 0 : 1, anniversary.Count);
        if (message != null)
        {
            Assert.Equal(message, anniversary[0].message);
            Assert.Equal(seconds, anniversary[0].seconds, 0);
        }
    }

    [Fact]
    public void HungerNoticesOnlyForThresholdsStillAhead()
    {
        Saved(1);
        PlayerPrefs.SetInt("hungryParam", 20);
        Boot(1);
        Do("pause");
        // Notices are expected in ascending delay order, and the most urgent one comes first.
        Assert.Equal(new[] { 10 * 3456.0, 15 * 3456.0 }, Notification.registered.Take(2).Select(n => System.Math.Round(n.seconds)));
        Assert.Equal("请快点给它喂食！　小明快要撑不住啦！", Notification.registered[0].message);
    }

    [Fact]
    public void ReviewPromptFromDaySevenOnceThenInterstitials()
    {
        Saved(1);
        Boot(1);
        Do("water", "wait 2", "yes", "water", "wait 2", "yes");
        Assert.Equal(0, Count("[dialog] 感谢您游玩本游戏！"));
        Assert.Equal(2, Count("[ad] imobile interstitial imobile-inst-spot"));

        Restart();
        Saved(7);
        Boot(1);
        // The loop is capped at 30 rounds so the test ends even if the prompt never appears.
        for (int i = 0; i < 30 && Count("[dialog] 感谢您游玩本游戏！") == 0; i++) Do("water", "wait 2", "yes");
        Assert.Equal(1, Count("[dialog] 感谢您游玩本游戏！"));
        Do("yes");
        Assert.True(Printed("[url] " + Define.AN_STORE_URL));
        Assert.True(Printed("[analytics] /ReviewDialog/yes"));
        int interstitials = Count("[ad] imobile interstitial imobile-inst-spot");
        Do("water", "wait 2", "yes", "water", "wait 2", "yes");
        Assert.Equal(1, Count("[dialog] 感谢您游玩本游戏！"));
        // After the prompt is answered, every later round shows an interstitial again.
        Assert.Equal(interstitials + 2, Count("[ad] imobile interstitial imobile-inst-spot"));
    }

    [Fact]
    public void FetchErrorsFallBackToAdmobBannerNendInterstitialAndTheDialogAd()
    {
        string adTypeUrl = Define.SERVER_ADTYPE_URL, noticeUrl = Define.SERVER_NOTICE_URL;
        // The three cases are an unreachable server (null), a body that is not JSON, and an empty
        // array.
        foreach (string body in new[] { null, "not json", "[]" })
        {
            Restart();
            Serve("adType_index", body ?? "{}");
            Serve("index.json", body ?? "[]");
            if (body == null)
            {
                // Port 1 on loopback refuses connections, which forces a network error.
                Define.SERVER_ADTYPE_URL = "http://127.0.0.1:1/adType_index";
                Define.SERVER_NOTICE_URL = "http://127.0.0.1:1/";
            }
            Saved(1);
            try
            {
                Boot(1);
            }
            finally
            {
                // Restoring the URLs in finally keeps the real ones for later scenarios even if
                // Boot throws.
                Define.SERVER_ADTYPE_URL = adTypeUrl;
                Define.SERVER_NOTICE_URL = noticeUrl;
            }
            Assert.True(Printed("[show] admob_banner(Clone)"), body);
            Assert.True(Printed("[show] nend_interstitial(Clone)"), body);
            Assert.Equal(1, Count("[ad] nend interstitial"));
            Assert.Null(Obj("native_ad"));
            NoErrors();
        }
    }
}
