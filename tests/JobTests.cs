/*
 * Drives the whole game through Host commands and timed runs, one test per job, and checks the
 * result from the lines the engine printed, from PlayerPrefs and from live objects found in the
 * scene. Each test seeds a save with Saved and any extra PlayerPrefs, then calls Boot, whose count
 * says how many boot dialogs get a yes before the test's own commands run. Commands run in the
 * order given, each acting on what the previous one left, so reordering them changes what is
 * asserted. Tests that call Engine.Reset and boot again rely on the save carrying over, as Job01
 * and Job22 show.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One short test a job of shared/JOBS.md, through the host's scenes and typed commands.</summary>
public class JobTests : GameTest
{
    /// <summary>
    /// The interstitial line expected under the default adType_index that the GameTest constructor
    /// serves, whose inst_type is imobile.
    /// </summary>
    const string INTERSTITIAL = "[ad] imobile interstitial imobile-inst-spot";

    [Fact]
    public void Job01_Launch_FreshSaveGoesThroughPushLaterLaunchStraightToDefault()
    {
        // Scenes must be registered before LoadLevel, since this test starts from the "first"
        // scene instead of Boot.
        SceneBuilder.Register();
        Application.LoadLevel("first");
        Host.Run(2);
        Assert.Equal("push", Application.loadedLevelName);
        Assert.True(Printed("[analytics] Init"));
        // A fresh save stays on the push scene for the next 5 units and reaches default only after
        // 2 more, 9 in all.
        Host.Run(5);
        Assert.Equal("push", Application.loadedLevelName);
        Host.Run(2);
        Assert.Equal("default", Application.loadedLevelName);

        // The save written by the first launch survives the reset, so the second launch skips push
        // and the analytics Init.
        Engine.Reset();
        Application.LoadLevel("first");
        Host.Run(2);
        Assert.Equal("default", Application.loadedLevelName);
        Assert.False(Printed("[analytics] Init"));
    }

    [Fact]
    public void Job02_FirstBoot_NamesTheDefaultPetAndShowsTheIntro()
    {
        // No answers, so the intro dialog is still open and the feeding prompt must not show until
        // the "yes".
        Boot();
        Assert.Equal(1, Find<Player>().GetPlayerType());
        Assert.True(Printed("[text] name_text: 水母"));
        Assert.Equal(1, Count("[dialog] 来养育一只你自己的水母吧"));
        Assert.Equal(0, Count("[dialog] 现在就来给它喂食看看吧。"));
        Do("yes");
        Assert.Equal(1, Count("[dialog] 现在就来给它喂食看看吧。"));
        Assert.True(Printed("[text] day_text: 第1天"));
        Assert.True(Printed("[text] size_text: 20.000000mm"));
        Assert.True(Printed("[text] food_text: 70%"));
        Assert.Equal(100, PlayerPrefs.GetInt("waterQuality"));
        Assert.True(Printed("[bgm] play bgm1"));
        Assert.True(Printed("[show] nend_banner(Clone)"));
        Assert.True(Printed("[show] imobile_interstitial(Clone)"));
        NoErrors();
    }

    [Fact]
    public void Job03_ReturningBoot_ShowsGrowthDayAndDialogAd()
    {
        // First save 3 days back, last save 1 day back: the day counter shows day 4, one more than
        // the days since the first save, and the growth dialog reports the growth since the last
        // visit.
        Saved(3);
        PlayerPrefs.SetString("lastSaveDate", DaysAgo(1));
        Boot();
        Assert.StartsWith("[dialog] 小明长大了！ / 一段时间不见，\\n它长大了1.4000", Last("[dialog] 小明长大了！"));
        Assert.True(Printed("[text] day_text: 第4天"));
        Assert.True(Printed("[analytics] /Boot/Day4"));
        Assert.Equal(1, Count("[ad] imobile interstitial"));
        NoErrors();
    }

    [Fact]
    public void Job04_Feeding_FishEatsThePieceAndAFallenPieceGoes()
    {
        Saved(1);
        Boot(1);
        var foodManager = Find<FoodManager>();
        Do("food");
        // A new piece starts near the top of the tank, above y 4.9.
        Assert.True(foodManager.IsFoodExist());
        Assert.True(foodManager.GetFoodObjList()[0].transform.position.y > 4.9f);
        Do("wait 60");
        Assert.False(foodManager.IsFoodExist());
        Assert.True(Printed("[text] food_text: 80%"));

        // Starting at 95, the shown level stops at 100% after a piece, so feeding does not push it
        // past 100.
        PlayerPrefs.SetInt("hungryParam", 95);
        Do("food", "wait 60");
        Assert.True(Printed("[text] food_text: 100%"));

        Do("food");
        GameObject piece = foodManager.GetFoodObjList()[0];
        // Placed near the bottom-right corner, the piece is removed within 2 units as a fallen
        // piece, without being eaten.
        piece.transform.position = new Vector3(2.8f, -4.3f, 0);
        Host.Run(2);
        Assert.False(piece);
        Assert.False(foodManager.IsFoodExist());

        // A flipped sprite has a negative x scale; a fish of scale 1.6 still eats within 0.76.
        PlayerPrefs.SetString("firstSaveDate", DaysAgo(100));
        Find<Player>().isFlip = true;
        Find<GrowManager>().updatePlayerSizeOnly();
        Do("food");
        piece = foodManager.GetFoodObjList()[0];
        piece.transform.position = Obj("mouse_pos").transform.position + new Vector3(0.5f, 0, 0);
        Host.Run(1);
        Assert.False(piece);
        NoErrors();
    }

    [Fact]
    public void Job05_Death_WipesTheSaveButTheDeviceIdAndStartsANewPet()
    {
        Saved(1);
        PlayerPrefs.SetInt("hungryParam", 10);
        PlayerPrefs.SetString("lastHungryParamUpdateDate", DaysAgo(1));
        // The device id is seeded so the wipe after death can be checked to keep it.
        PlayerPrefs.SetString("DeviceUniqueIdentifier", "device-1");
        Boot();
        Assert.True(Printed("[text] food_text: 0%"));
        Assert.Equal(1, Count("[dialog] 小明到西天拜佛求经去了……"));
        // The death dialog shows with no Canvas in the scene, so the normal UI is not built while
        // it is up.
        Assert.Null(Obj("Canvas"));
        Do("yes");
        Assert.True(Printed("[ad] nend banner nend_banner(Clone) hidden"));
        Assert.Equal("device-1", PlayerPrefs.GetString("DeviceUniqueIdentifier"));
        Assert.Equal("水母", PlayerPrefs.GetString("playerName"));
        Assert.Equal(1, Count("[dialog] 来养育一只你自己的水母吧"));
        NoErrors();
    }

    [Fact]
    public void Job06_Water_QualityTintsTheWaterAndAChangeCleansIt()
    {
        Saved(1);
        // 3.5 days since the last water update should leave the tint exactly halfway between dirty
        // and clean, as Color.Lerp at 0.5 gives.
        PlayerPrefs.SetString("lastWaterQualityUpdateDate", DaysAgo(3.5));
        Boot(1);
        var water = Find<WaterManager>();
        Assert.True(Color.Lerp(water.dirtyColor, water.cleanColor, 0.5f) == water.waterRenderer.color);
        Do("water", "wait 2");
        Assert.Equal(1, Count("[dialog] 这下水干净了！"));
        Assert.Equal(100, PlayerPrefs.GetInt("waterQuality"));
        Assert.True(water.cleanColor == water.waterRenderer.color);
        Do("yes");
        Assert.True(Printed(INTERSTITIAL));
        NoErrors();
    }

    [Fact]
    public void Job07_Tank_BigFishGetsABiggerTankAndBack()
    {
        // 400 days since the first save gives a size of 580 mm, big enough for the pool change
        // button to show.
        Saved(400);
        Boot(1);
        var grow = Find<GrowManager>();
        Transform player = Find<Player>().transform;
        Assert.StartsWith("[text] size_text: 580.0000", Last("[text] size_text"));
        Assert.True(grow.poolChangeButton.gameObject.activeSelf);
        Assert.False(grow.poolResetButton.gameObject.activeSelf);
        Do("pool", "yes", "wait 3");
        Assert.Equal(1, PlayerPrefs.GetInt("poolLv"));
        // In the bigger tank the fish's scale halves from 5.8 to 2.9, and the reset brings it back
        // to 5.8.
        Assert.Equal(2.9f, player.localScale.x, 2);
        Assert.True(grow.poolResetButton.gameObject.activeSelf);
        Assert.False(grow.poolChangeButton.gameObject.activeSelf);
        // After the fade the fade colour must be back to clear, or the screen would stay tinted.
        Assert.True(Find<CameraFade>().fadeColor == Color.clear);
        Do("pool_reset", "yes", "wait 3");
        Assert.Equal(0, PlayerPrefs.GetInt("poolLv"));
        Assert.Equal(5.8f, player.localScale.x, 2);
        Assert.True(grow.poolChangeButton.gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void Job08_Picture_SharesTheScreenshotWithTheName()
    {
        Saved(1);
        Boot(1);
        Do("picture");
        Assert.True(Printed("[hide] buttons"));
        string share = Last("[share]");
        Assert.StartsWith("[share] 我家的小明长到这么大啦\\n[iPhone] ", share);
        Assert.Contains("[Android] https://play.google.com/", share);
        // The last space-separated token of the share line is the screenshot path, which must
        // exist on disk.
        Assert.True(File.Exists(share.Split(' ').Last()));
        Assert.True(Find<AppManager>().buttons.activeSelf);
        NoErrors();
    }

    [Fact]
    public void Job09_Rename_OkSavesTheNameCancelKeepsIt()
    {
        Saved(1);
        Boot(1);
        Do("menu", "name");
        Assert.True(Printed("[text] name_input: 小明"));
        // The typed text holds a backslash-n between the two characters, and the saved name 小红
        // shows that it is dropped.
        Do("type 小\\n红", "ok");
        Assert.Equal("小红", PlayerPrefs.GetString("playerName"));
        Assert.Equal("[text] name_text: 小红", Last("[text] name_text"));
        Assert.Null(Find<NameInputPanel>());
        Do("menu", "name", "type 小蓝", "cancel");
        Assert.Equal("小红", PlayerPrefs.GetString("playerName"));
        Assert.Null(Find<NameInputPanel>());
        NoErrors();
    }

    [Fact]
    public void Job10_StartOver_YesWipesTheSaveButTheDeviceIdNoKeepsIt()
    {
        Saved(1);
        PlayerPrefs.SetString("DeviceUniqueIdentifier", "device-1");
        Boot(1);
        // "no" must leave the name unchanged; only the later "yes" wipes the save, and the intro
        // shows again.
        Do("menu", "reset", "no");
        Assert.Equal("小明", PlayerPrefs.GetString("playerName"));
        Do("reset", "yes");
        Assert.Equal("水母", PlayerPrefs.GetString("playerName"));
        Assert.Equal("device-1", PlayerPrefs.GetString("DeviceUniqueIdentifier"));
        Assert.Equal(1, Count("[dialog] 来养育一只你自己的水母吧"));
        NoErrors();
    }

    [Fact]
    public void Job11_WatchMode_HidesTheUiAndShowsAnInterstitialEachMinute()
    {
        Saved(1);
        Boot(1);
        var app = Find<AppManager>();
        Do("watch");
        Assert.False(app.texts.activeSelf);
        Assert.False(app.buttons.activeSelf);
        Assert.True(app.watchEndButton.activeSelf);
        // Watch mode shows an interstitial each minute: none after 59 units and one after 61, then
        // one more when watch mode ends, 2 in all.
        Do("wait 59");
        Assert.Equal(0, Count(INTERSTITIAL));
        Do("wait 2");
        Assert.Equal(1, Count(INTERSTITIAL));
        Do("watch_end");
        Assert.True(app.texts.activeSelf);
        Assert.True(app.buttons.activeSelf);
        Assert.False(app.watchEndButton.activeSelf);
        Assert.Equal(2, Count(INTERSTITIAL));
        NoErrors();
    }

    [Fact]
    public void Job12_Menu_FadesInAndOutThenHides()
    {
        Saved(1);
        Boot(1);
        GameObject panel = Find<ButtonManager>().menuPanel;
        var label = Find<ButtonManager>().soundConfigButtonText;
        Do("menu", "wait 1");
        Assert.True(panel.activeSelf);
        // The label's alpha tracks the menu fade: 1 once open, below 1 while closing, 0 when the
        // panel has gone.
        Assert.Equal(1f, label.color.a);
        Do("menu_close");
        Assert.True(panel.activeSelf);
        Assert.True(label.color.a < 1f);
        Do("wait 1");
        Assert.False(panel.activeSelf);
        Assert.Equal(0f, label.color.a);
        Assert.True(Printed(INTERSTITIAL));
        NoErrors();
    }

    [Fact]
    public void Job13_SaveCode_ServerKeepsNameAndDateOrTheErrorShows()
    {
        Saved(1);
        Boot(1);
        Do("menu", "data_transfer_add", "yes");
        string dialog = Last("[dialog] 存档码 / 您的存档码是：");
        // The code is the 8 characters after the full-width colon in the dialog, looked up
        // straight on the server to check what it stored.
        string code = dialog.Substring(dialog.IndexOf('：') + 1, 8);
        var kept = new WWW("http://127.0.0.1:" + Port + "/dataTransfer_get?code=" + code);
        Assert.Contains("\"小明\"", kept.text);
        Assert.Contains(PlayerPrefs.GetString("firstSaveDate"), kept.text);

        string url = Define.DATA_TRANSFER_ADD_URL;
        // Nothing listens on port 1 of the loopback address, so the request fails and the error
        // dialog must show.
        Define.DATA_TRANSFER_ADD_URL = "http://127.0.0.1:1/dataTransfer_add?";
        try
        {
            Do("data_transfer_add", "yes");
        }
        finally
        {
            // Restored in finally so a failing command cannot leave the broken URL in place for
            // later tests.
            Define.DATA_TRANSFER_ADD_URL = url;
        }
        Assert.True(Printed("[dialog] 发生错误 [好的]"));
        NoErrors();
    }

    [Fact]
    public void Job14_Restore_CodeBringsBackNameAndDateWrongCodeAsksAgain()
    {
        Saved(1);
        Boot(1);
        string date = DaysAgo(10);
        // The save is added straight on the server, with a date 10 days back, to get a valid code
        // for the restore.
        var added = new WWW("http://127.0.0.1:" + Port + "/dataTransfer_add?name=" + WWW.EscapeURL("小红") + "&date_text=" + date + "&user_id=u1");
        string code = LitJson.JsonMapper.ToObject<DataTransferAddResult>(added.text).code;
        Do("menu", "data_transfer_get", "type wrong", "ok");
        Assert.True(Printed("[dialog] 存档码不对，请再输入一次。 [好的]"));
        Do("menu", "data_transfer_get", "type " + code, "ok");
        Assert.True(Printed("[dialog] 存档码输入成功。已为您恢复了数据。 [好的]"));
        Assert.Equal(date, PlayerPrefs.GetString("firstSaveDate"));
        Do("yes");
        Assert.Equal("[text] name_text: 小红", Last("[text] name_text"));
        // After the restore, the date 10 days back gives day 11.
        Assert.True(Printed("[text] day_text: 第11天"));
        NoErrors();
    }

    [Fact]
    public void Job15_Sound_TogglesMuteAndStopsTheBgm()
    {
        Saved(1);
        Boot(1);
        // While sound is on the label reads OFF, and once muted it reads ON.
        Assert.Equal("[text] sound_text: 音乐 OFF", Last("[text] sound_text"));
        Do("menu", "sound");
        Assert.True(AudioManager.Instance.MuteMode);
        Assert.Equal("[bgm] stop", Last("[bgm]"));
        Assert.Equal("[text] sound_text: 音乐 ON", Last("[text] sound_text"));
        Do("sound");
        Assert.False(AudioManager.Instance.MuteMode);
        Assert.Equal("[text] sound_text: 音乐 OFF", Last("[text] sound_text"));
    }

    [Fact]
    public void Job16_Bgm_CyclesThroughTheTracksAndOff()
    {
        Saved(1);
        Boot(1);
        Do("menu", "bgm");
        // From bgm1 one press gives track 2, two more reach OFF, and the next returns to track 1.
        Assert.Equal("[text] bgm_text: BGM:2", Last("[text] bgm_text"));
        Assert.Equal("[bgm] play bgm2", Last("[bgm]"));
        Do("bgm", "bgm");
        Assert.Equal("[text] bgm_text: BGM:OFF", Last("[text] bgm_text"));
        Assert.Equal("[bgm] stop", Last("[bgm]"));
        Do("bgm");
        Assert.Equal("[text] bgm_text: BGM:1", Last("[text] bgm_text"));
        Assert.Equal("[bgm] play bgm1", Last("[bgm]"));
    }

    [Fact]
    public void Job17_Light_ActivatesTheNextLightAndTheLastIsOff()
    {
        Saved(1);
        Boot(1);
        var lights = Find<LightChanger>().lightObjectList;
        string[] labels = { "2", "3", "4", "OFF", "1" };
        Do("menu");
        for (int i = 0; i < labels.Length; i++)
        {
            Do("light");
            Assert.Equal("[text] light_text: 灯光:" + labels[i], Last("[text] light_text"));
            // Press i expects only light (i + 1) % Count to be active; with five entries the
            // fourth press activates the last one, labelled OFF, and the fifth wraps to index 0,
            // labelled 1.
            Assert.Equal(new[] { (i + 1) % lights.Count }, Enumerable.Range(0, lights.Count).Where(n => lights[n].activeSelf));
        }
    }

    [Fact]
    public void Job18_Spotlights_FollowTheFishAndChangeColour()
    {
        Saved(1);
        Boot(1);
        var lights = Find<LightChanger>().lightObjectList;
        Transform fish = Find<Player>().transform;
        Do("wait 1");
        var spot = lights[0].GetComponent<SpotLight>();
        Assert.Equal(fish.position.x, spot.transform.position.x, 3);
        Assert.Equal(fish.position.y, spot.transform.position.y, 3);
        // The first spotlight's angle grows with the fish's y scale, from 10 at scale 0 to 60 at
        // 5.3.
        Assert.Equal(Mathf.Lerp(10, 60, fish.localScale.y / 5.3f), spot.lightSmall.spotAngle, 3);
        Assert.Equal(fish.position.x, Obj("light_top").transform.position.x, 3);

        Do("menu", "light");
        var light2 = lights[1].GetComponent<Light>();
        float angle = light2.spotAngle;
        Do("wait 5");
        Assert.NotEqual(angle, light2.spotAngle);
        Assert.True(light2.color != Color.white);

        Do("light", "wait 2");
        var light3 = lights[2].GetComponent<Light>();
        Color before = light3.color;
        // A tap at x 2 leaves the third light's colour as it was, while a tap at x -1 changes it.
        Do("tap 2 4", "wait 1");
        Assert.True(light3.color == before);
        Do("tap -1 4", "wait 1");
        Assert.True(light3.color != before);

        Do("light");
        var light4 = lights[3].GetComponent<Light>();
        // The Player is disabled and its velocity zeroed so the fish stays where the test puts it,
        // letting the fourth light react only to that position.
        Find<Player>().enabled = false;
        fish.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        fish.position = new Vector3(-1.4f, -2f, 0);
        Do("wait 4");
        Assert.True(light4.color != Color.white && light4.color != Color.black);
        fish.position = new Vector3(1.5f, 2f, 0);
        Do("wait 2");
        Assert.True(light4.color == Color.black);
        Do("wait 40");
        Assert.True(Count("[show] small_effect(Clone)") >= 3);
        Assert.True(Count("[show] large_effect(Clone)") >= 1);
        NoErrors();
    }

    [Fact]
    public void Job19_Tapping_SquashesTheFishOrSendsItToThePoint()
    {
        Saved(1);
        Boot(1);
        Transform fish = Find<Player>().transform;
        // Invariant culture keeps a dot as the decimal mark, so the tap command reads the
        // coordinates the same way in any locale.
        Do(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", fish.position.x, fish.position.y));
        // A tap on the fish gives two scale tweens and one tap effect; a tap elsewhere gives only
        // the effect and sends the fish there.
        Assert.Equal(2, Count("[tween] kumanomi_12 scale to"));
        Assert.Equal(1, Count("[show] tap_effect(Clone)"));

        Do("tap 2 -3");
        Assert.Equal(2, Count("[show] tap_effect(Clone)"));
        float nearest = float.MaxValue;
        // The fish must come within 0.35 of the tapped point at some time during 1800 single runs,
        // not stay there.
        for (int i = 0; i < 60 * 30; i++)
        {
            Host.Run(1);
            nearest = Mathf.Min(nearest, Vector2.Distance(fish.position, new Vector2(2, -3)));
        }
        Assert.True(nearest < 0.35f, "nearest " + nearest);
        NoErrors();
    }

    [Fact]
    public void Job20_Swimming_FishTurnsThrustsAndTheWallsTurnItBack()
    {
        Saved(1);
        Boot(1);
        Transform fish = Find<Player>().transform;
        Vector3 start = fish.position;
        float heading = fish.eulerAngles.z;
        // 60 waits of 10 each, with the fish checked after every wait to stay inside the walls'
        // bounds.
        for (int i = 0; i < 60; i++)
        {
            Do("wait 10");
            Assert.InRange(fish.position.x, -2.8f, 2.8f);
            Assert.InRange(fish.position.y, -4f, 4.5f);
        }
        Assert.True(Vector2.Distance(start, fish.position) > 0.1f);
        Assert.NotEqual(heading, fish.eulerAngles.z);
        Assert.True(Count("[log] EndMove") >= 1);
        Assert.True(Printed("[log] OnCollisionEnter2D:True"));
        NoErrors();
    }

    [Fact]
    public void Job21_Notifications_PauseRegistersTheScheduleAndResumeRefreshes()
    {
        Saved(27);
        Boot(1);
        Do("pause");
        var registered = Notification.registered;
        // Pausing registers 16 notifications, with ids 0 to 15.
        Assert.Equal(Enumerable.Range(0, 16), registered.Select(n => n.id));
        // Seconds are rounded before comparing; id 6, the month anniversary, comes at 172800
        // seconds, which is 2 days.
        Assert.Equal(new double[] { 69120, 155520, 207360, 224640, 302400, 544320, 172800 }, registered.Take(7).Select(n => System.Math.Round(n.seconds)));
        Assert.Equal("小明想要吃东西。", registered[0].message);
        Assert.Equal("今天是小明来到这里的一个月纪念日呢。感谢你一直以来的照顾了。", registered[6].message);
        // Ids 7 to 15 fall at weeks 2 to 10, each week being 604800 seconds.
        Assert.Equal(Enumerable.Range(2, 9).Select(week => week * 604800.0), registered.Skip(7).Select(n => n.seconds));
        Do("resume");
        // The Day28 analytics line prints at boot and again on resume, hence 2.
        Assert.Equal(2, Count("[analytics] /Boot/Day28"));
        NoErrors();
    }

    [Fact]
    public void Job22_ServerNotice_EachNoticeShowsOnceAndOkOpensItsLink()
    {
        Serve("index.json", "[{\"id\":\"1\",\"text\":\"first\",\"link_url\":\"http://apps.example/1\",\"image_url\":\"\"},"
            + "{\"id\":\"2\",\"text\":\"second\",\"link_url\":\"http://apps.example/2\",\"image_url\":\"http://127.0.0.1:" + Port + "/notice.png\"}]");
        Saved(1);
        Boot();
        Assert.True(Printed("[text] notice_text: first"));
        // While a server notice is shown, the boot interstitial is not.
        Assert.Equal(0, Count("[ad] imobile interstitial"));
        Do("ok");
        Assert.True(Printed("[url] http://apps.example/1"));
        Assert.Null(Find<ServerNoticeDialog>());

        Engine.Reset();
        Boot();
        // The second notice has an image URL served by the local server, so its dialog gets a
        // texture; "cancel" closes it without opening its link.
        Assert.True(Printed("[text] notice_text_with_image: second"));
        Assert.NotNull(Find<ServerNoticeDialog>().rawImage.texture);
        Do("cancel");
        Assert.False(Printed("[url] http://apps.example/2"));
        Assert.Null(Find<ServerNoticeDialog>());

        Engine.Reset();
        Boot();
        // With both notices already shown, the third boot shows none and the boot interstitial
        // returns.
        Assert.Equal(1, Count("[ad] imobile interstitial"));
        NoErrors();
    }

    [Fact]
    public void Job23_Ads_ServerTypePicksNetworksAndFillsTheNativeAd()
    {
        Saved(1);
        Boot(1);
        Assert.True(Printed("[show] nend_banner(Clone)"));
        Assert.True(Printed("[show] imobile_interstitial(Clone)"));
        var nativeAd = Find<IMobileNativeAd>();
        Assert.False(Find<AdManager>().nendNativeAdObjList.Any());
        Assert.Null(Obj("nend_native_ad"));
        Do("wait 3");
        // The native ad title is cut to 11 characters plus an ellipsis, while the description and
        // sponsor show in full.
        Assert.Equal("Stand-in na…", nativeAd.AdTitle.text);
        Assert.Equal("Stand-in native ad description", nativeAd.AdDescription.text);
        Assert.Equal("Stand-in sponsor", nativeAd.AdSponcered.text);
        Assert.NotNull(nativeAd.AdImage.texture);
        Assert.Equal(1f, nativeAd.AdImage.transform.localScale.x, 3);
        Assert.True(nativeAd.bgImage.gameObject.activeSelf);

        // A new ad type is served and the game relaunched, so banner and interstitial go through
        // admob and the native ad through nend.
        Serve("adType_index", "{\"banner_type\": \"admob\", \"inst_type\": \"admob\", \"nativead_type\": \"nend\"}");
        Engine.Reset();
        Boot(1);
        Do("menu", "menu_close", "wait 1");
        Assert.True(Printed("[ad] admob banner admob-banner-id"));
        Assert.True(Printed("[ad] admob interstitial admob-inst-id"));
        Assert.Null(Obj("native_ad"));
        Assert.NotNull(Obj("nend_native_ad"));
        NoErrors();
    }

    [Fact]
    public void Job24_Links_OpenOtherAppsAndTheStore()
    {
        Saved(1);
        Boot(1);
        Do("menu", "other_apps", "review");
        Assert.True(Printed("[url] " + Define.OTHER_APPS_URL));
        Assert.True(Printed("[url] " + Define.AN_STORE_URL));
    }

    [Fact]
    public void Job25_Quit_YesRegistersNotificationsAndEndsNoStays()
    {
        Saved(1);
        Boot(1);
        Do("menu", "quit", "no");
        Assert.False(Engine.quitRequested);
        Do("quit", "yes");
        Assert.True(Engine.quitRequested);
        Assert.True(Printed("[quit]"));
        // Saying yes to quit registers 15 notifications before the game ends.
        Assert.Equal(15, Notification.registered.Count);
    }

    [Fact]
    public void Job26_PetSelect_SavesTheTypeAndClosesThePanel()
    {
        Boot(1);
        // Selecting 0 opens no confirmation; selecting 3 and saying yes saves type 3, closes the
        // panel and shows the intro a second time.
        Do("select 0");
        Assert.Equal(0, Count("[dialog] 确定要那只水母吗？"));
        Do("select 3", "yes");
        Assert.Equal(3, PlayerPrefs.GetInt("playerType"));
        Assert.Equal(2, Count("[dialog] 来养育一只你自己的水母吧"));
        Assert.Null(Find<PlayerSelectPanel>());
        NoErrors();
    }
}
