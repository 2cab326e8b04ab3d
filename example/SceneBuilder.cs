/*
 * Builds the game's scenes for the engine: Register hands it a builder per scene name, where
 * "first" and "push" each make one object with one manager and "default" runs BuildDefault.
 * BuildDefault creates the prefabs, camera, water, UI Canvas, tank walls, player, managers and
 * lights, and fills every reference field that the components would otherwise get from the editor.
 * Every object comes from Obj, which names, parents and places it; Label, Button, Art and LightObj
 * each add one component on top. The Canvas button names are the ones Host's commands search for.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes and prefabs in code, as the editor would have saved them, with every
/// public field wired. Art and sound are blank placeholders.
/// </summary>
public static class SceneBuilder
{
    public static void Register()
    {
        // Nothing is built here; each entry is a delegate the engine is given for that scene name.
        Engine.RegisterScene("first", () => Obj("FirstSceneManager").AddComponent<FirstSceneManager>());
        Engine.RegisterScene("push", () => Obj("PushSceneManager").AddComponent<PushSceneManager>());
        Engine.RegisterScene("default", BuildDefault);
    }

    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var obj = new GameObject(name);
        // With worldPositionStays false the object keeps its local values under the parent, so the
        // x and y set next are offsets from the parent; without a parent they are world
        // coordinates.
        if (parent != null) obj.transform.SetParent(parent.transform, false);
        obj.transform.localPosition = new Vector3(x, y, 0);
        return obj;
    }

    static Text Label(string name, GameObject parent) { return Obj(name, parent).AddComponent<Text>(); }

    /// <summary>
    /// Returns the GameObject, not the Button, so callers can add a child label, deactivate it or
    /// fetch the Button later.
    /// </summary>
    static GameObject Button(string name, GameObject parent)
    {
        GameObject button = Obj(name, parent);
        button.AddComponent<Button>();
        return button;
    }

    static GameObject Art(string name, GameObject parent = null)
    {
        GameObject obj = Obj(name, parent);
        obj.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        return obj;
    }

    static GameObject Prefab(GameObject root) { return Engine.MakePrefab(root); }

    static Light LightObj(string name, GameObject parent = null) { return Obj(name, parent).AddComponent<Light>(); }

    static void Wall(string name, float x, float y, float width, float height)
    {
        GameObject wall = Obj(name, null, x, y);
        wall.tag = "wall";
        // The box is centred on (x, y): wall_left at x -3.3 with width 1 spans -3.8..-2.8, so its
        // inner edge lies on the -2.8 goal bound; wall_top at y 5 with height 1 has its inner edge
        // on 4.5.
        wall.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
    }

    static void BuildDefault()
    {
        // Prefabs
        GameObject foodPrefab = Prefab(Art("food"));
        foodPrefab.AddComponent<Food>();
        GameObject tapEffectPrefab = Prefab(Art("tap_effect"));
        GameObject smallEffectPrefab = Prefab(Art("small_effect"));
        GameObject largeEffectPrefab = Prefab(Art("large_effect"));
        GameObject namePanelPrefab = Prefab(Obj("name_input_panel"));
        // Host.Type and Host.Click find this panel by type and write into this inputField, so the
        // child InputField must be assigned here; the code panel below is wired the same way.
        namePanelPrefab.AddComponent<NameInputPanel>().inputField = Obj("name_input", namePanelPrefab).AddComponent<InputField>();
        GameObject codePanelPrefab = Prefab(Obj("code_input_panel"));
        codePanelPrefab.AddComponent<DataTransferCodeInputPanel>().inputField = Obj("code_input", codePanelPrefab).AddComponent<InputField>();
        GameObject noticePrefab = Prefab(Obj("server_notice_dialog"));
        var notice = noticePrefab.AddComponent<ServerNoticeDialog>();
        notice.rawImage = Obj("notice_image", noticePrefab).AddComponent<RawImage>();
        notice.bodyTextWithImage = Label("notice_text_with_image", noticePrefab);
        notice.bodyTextOnly = Label("notice_text", noticePrefab);
        notice.utScale = noticePrefab.AddComponent<uTools.uTweenScale>();
        notice.utScale.duration = 0.3f;
        // Unlike the other prefabs, which go straight into the fields that use them, this one is
        // only registered under a resource path for code that loads it by that path.
        Engine.RegisterResource("Prefab/ServerNoticeDialog", noticePrefab);

        // Banner and interstitial prefabs for three ad networks, each with its ids set, all handed
        // to AdManager further down.
        GameObject nendBannerPrefab = Prefab(Obj("nend_banner"));
        nendBannerPrefab.AddComponent<NendUnityPlugin.AD.NendAdBanner>();
        GameObject nendInstPrefab = Prefab(Obj("nend_interstitial"));
        nendInstPrefab.AddComponent<NendInterstitial>().AnNendIds = new NendAdIds { API_KEY = "nend-api-key", SPOT_ID = "nend-inst-spot" };
        GameObject imobileBannerPrefab = Prefab(Obj("imobile_banner"));
        imobileBannerPrefab.AddComponent<IMobileBanner>().AnIMobileAdIds = new IMobileAdIds { spotId = "imobile-banner-spot" };
        GameObject imobileInstPrefab = Prefab(Obj("imobile_interstitial"));
        imobileInstPrefab.AddComponent<IMobileInterstitial>().AnIMobileAdIds = new IMobileAdIds { spotId = "imobile-inst-spot" };
        GameObject admobBannerPrefab = Prefab(Obj("admob_banner"));
        admobBannerPrefab.AddComponent<AdmobBanner>().anAdId = "admob-banner-id";
        GameObject admobInstPrefab = Prefab(Obj("admob_interstitial"));
        admobInstPrefab.AddComponent<AdmobInterstitial>().anAdId = "admob-inst-id";

        // Camera and water
        GameObject cameraObj = Obj("Main Camera");
        // The MainCamera tag is what Unity's Camera.main looks for.
        cameraObj.tag = "MainCamera";
        cameraObj.AddComponent<Camera>();
        // WaterManager finds this CameraFade by type to fade the screen around a water change.
        cameraObj.AddComponent<CameraFade>();
        GameObject water = Art("water");

        // Canvas
        GameObject canvas = Obj("Canvas");
        // The texts and buttons groups go to AppManager as whole objects, and the single labels go
        // to Player, GrowManager and FoodManager.
        GameObject texts = Obj("texts", canvas);
        Text nameText = Label("name_text", texts);
        Text dayText = Label("day_text", texts);
        Text sizeText = Label("size_text", texts);
        Text foodText = Label("food_text", texts);
        GameObject buttons = Obj("buttons", canvas);
        // These names, like those of the menu buttons, match Host's command words, and OnScreen
        // finds them by name anywhere under the Canvas.
        foreach (string name in new[] { "water", "picture", "food", "watch", "menu" }) Button(name, buttons);
        GameObject poolButton = Button("pool", buttons);
        GameObject poolResetButton = Button("pool_reset", buttons);
        GameObject watchEndButton = Button("watch_end", canvas);
        // Hidden at the start, so Host's OnScreen does not list it and "watch_end" prints a
        // not-on-screen note until something activates it.
        watchEndButton.SetActive(false);
        GameObject menuPanel = Obj("menu_panel", canvas);
        var menuAlpha = menuPanel.AddComponent<uTools.uTweenAlpha>();
        menuAlpha.duration = 0.3f;
        foreach (string name in new[] { "name", "reset", "data_transfer_add", "data_transfer_get", "other_apps", "review", "menu_close" }) Button(name, menuPanel);
        // The label is a child of its button; ButtonManager and LightChanger get these labels, not
        // the buttons.
        Text soundText = Label("sound_text", Button("sound", menuPanel));
        Text bgmText = Label("bgm_text", Button("bgm", menuPanel));
        Text lightText = Label("light_text", Button("light", menuPanel));
        GameObject quitButton = Button("quit", menuPanel);

        // Both native ad objects go into AdManager's lists below; only the i-mobile one has a
        // component and wired children.
        GameObject nativeAd = Obj("native_ad", canvas);
        var imobileNativeAd = nativeAd.AddComponent<IMobileNativeAd>();
        imobileNativeAd.bgImage = Obj("native_ad_bg", nativeAd).AddComponent<Image>();
        imobileNativeAd.AdTitle = Label("native_ad_title", nativeAd);
        imobileNativeAd.AdDescription = Label("native_ad_description", nativeAd);
        imobileNativeAd.AdSponcered = Label("native_ad_sponsor", nativeAd);
        imobileNativeAd.AdImage = Obj("native_ad_image", nativeAd).AddComponent<RawImage>();
        imobileNativeAd.adImageUtScale = imobileNativeAd.AdImage.gameObject.AddComponent<uTools.uTweenScale>();
        imobileNativeAd.isUseImageEffect = true;
        imobileNativeAd.isUseTextEffect = true;
        imobileNativeAd.initDelaySec = 1;
        imobileNativeAd.AnIMobileAdIds = new IMobileAdIds { spotId = "imobile-native-spot" };
        GameObject nendNativeAd = Obj("nend_native_ad", canvas);
        // Host's "select" command finds this panel by type.
        Obj("player_select", canvas).AddComponent<PlayerSelectPanel>();

        // The tank's walls, along the edges that the fish's goals keep inside (-2.8..2.8 by -4..4.5).
        Wall("wall_left", -3.3f, 0.25f, 1, 10.5f);
        // The side walls are 10.5 tall about y 0.25, spanning -5..5.5 past both end walls, which
        // are 5.6 wide and so end at the side walls' inner edges.
        Wall("wall_right", 3.3f, 0.25f, 1, 10.5f);
        Wall("wall_bottom", 0, -4.5f, 5.6f, 1);
        Wall("wall_top", 0, 5, 5.6f, 1);

        // Player: the sprite frame is the one Player thrusts on, and mouse_pos sits at the mouth.
        GameObject player = Obj("player");
        var playerClass = player.AddComponent<Player>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Collider2D>();
        playerClass.nameText = nameText;
        playerClass.spriteObj = Art("kumanomi_12", player);
        playerClass.tapEffectPrefab = tapEffectPrefab;
        Obj("mouse_pos", player, 0, 0.5f);

        // Managers; AppManager comes last so that its Start follows Player's first-boot Start.
        GameObject managers = Obj("managers");
        managers.AddComponent<TimeManager>();
        var grow = managers.AddComponent<GrowManager>();
        grow.player = player;
        grow.dayText = dayText;
        grow.sizeText = sizeText;
        // GrowManager takes the Button components, fetched from the objects that Button returned.
        grow.poolChangeButton = poolButton.GetComponent<Button>();
        grow.poolResetButton = poolResetButton.GetComponent<Button>();
        var food = managers.AddComponent<FoodManager>();
        food.foodPrefab = foodPrefab;
        food.foodText = foodText;
        managers.AddComponent<WaterManager>().waterRenderer = water.GetComponent<SpriteRenderer>();
        var audio = managers.AddComponent<AudioManager>();
        audio.bgmSource = managers.AddComponent<AudioSource>();
        var bgm = managers.AddComponent<BgmManager>();
        // Clip names and BgmManager's names come from the same list because AudioManager.PlayBgm
        // looks a clip up by its name.
        foreach (string name in new[] { "bgm1", "bgm2", "bgm3" })
        {
            audio.bgmClipList.Add(new AudioClip { name = name });
            bgm.bgmNameList.Add(name);
        }
        managers.AddComponent<ConfigManager>();
        var buttonManager = managers.AddComponent<ButtonManager>();
        buttonManager.menuPanel = menuPanel;
        buttonManager.menuPanelUTList = new List<uTools.uTweenAlpha> { menuAlpha };
        buttonManager.bgmConfigButtonText = bgmText;
        buttonManager.soundConfigButtonText = soundText;
        buttonManager.nameInputPanelPrefab = namePanelPrefab;
        buttonManager.quitButton = quitButton;
        var ad = managers.AddComponent<AdManager>();
        ad.nendBannerPrefab = nendBannerPrefab;
        ad.nendInstPrefab = nendInstPrefab;
        ad.imobileBannerPrefab = imobileBannerPrefab;
        ad.imobileInstPrefab = imobileInstPrefab;
        ad.admobBannerPrefab = admobBannerPrefab;
        ad.admobInstPrefab = admobInstPrefab;
        ad.imobileNativeAdObjList.Add(nativeAd);
        ad.nendNativeAdObjList.Add(nendNativeAd);
        managers.AddComponent<DataTransferManager>().codeInputPanelPrefab = codePanelPrefab;
        var lightChanger = managers.AddComponent<LightChanger>();
        lightChanger.lightButtonText = lightText;
        var app = managers.AddComponent<AppManager>();
        app.player = player;
        app.uiCanvas = canvas;
        app.buttons = buttons;
        app.texts = texts;
        app.watchEndButton = watchEndButton;

        // Lights, one object each; the last one is OFF.
        GameObject light1 = Obj("light_1");
        var spotLight = light1.AddComponent<SpotLight>();
        spotLight.playerObj = player;
        spotLight.lightBig = LightObj("light_big", light1);
        spotLight.lightSmall = LightObj("light_small", light1);
        LightObj("light_top", light1).gameObject.AddComponent<SpotLight3>().playerObj = player;
        Light light2 = LightObj("light_2");
        light2.gameObject.AddComponent<SpotLight2>();
        Light light3 = LightObj("light_3");
        var spotLightTap = light3.gameObject.AddComponent<SpotLightTap>();
        // The tap range is x -2.8..0, the left half of the tank's -2.8..2.8 width.
        spotLightTap.minTapPosX = -2.8f;
        spotLightTap.maxTapPosX = 0;
        Light light4 = LightObj("light_4");
        var zone = light4.gameObject.AddComponent<SpotLightZone>();
        // The zone is x -2.8..0 by y -4..0, the lower-left quarter of the tank.
        zone.xMin = -2.8f;
        zone.xMax = 0;
        zone.yMin = -4;
        zone.yMax = 0;
        var trail = light4.gameObject.AddComponent<Light4>();
        trail.smallEffectPrefab = smallEffectPrefab;
        trail.largeEffectPrefab = largeEffectPrefab;
        trail.playerObj = player;
        // Only light_2, light_3 and light_4 are themselves Light objects; light_1 holds its lights
        // as children and light_off has none.
        lightChanger.lightObjectList = new List<GameObject> { light1, light2.gameObject, light3.gameObject, light4.gameObject, Obj("light_off") };
    }
}
