/*
 * Holds app-wide settings: ad and store identifiers, dialog button labels, fixed texts, and server
 * URLs assembled by string concatenation in static initializers.
 */
using UnityEngine;

public class Define : MonoBehaviour {
    public const string IMOBILE_PERTNER_ID = "YOUR_IMOBILE_PARTNER_ID";
    public const string IMOBILE_MEDIA_ID = "YOUR_IMOBILE_MEDIA_ID";
    public const string IMOBILE_DIALOG_MEDIA_ID = "YOUR_IMOBILE_DIALOG_MEDIA_ID";
    public const string IMOBILE_DIALOG_SPOT_ID = "YOUR_IMOBILE_DIALOG_SPOT_ID";

    public static bool DEBUG_MODE = false;
    public static string BUNDLE_VERSION = "4.4";

    public static string APP_ID = "jellyfish";
    public static string OS_NAME = "android";
    /// <summary>
    /// The root comes from the SERVER_NOTICE_ROOT_URL environment variable when it is set, else the
    /// default; endpoint names are appended to it directly, so it needs its trailing slash.
    /// </summary>
    public static string SERVER_NOTICE_ROOT_URL = System.Environment.GetEnvironmentVariable("SERVER_NOTICE_ROOT_URL") ?? "http://notice.example/";
    /// <summary>
    /// Static field initializers run in textual order, so APP_ID, OS_NAME and BUNDLE_VERSION must
    /// stay above this line or they would be read as null.
    /// </summary>
    public static string DEFAULT_SERVAER_PARAM = "?appid=" + APP_ID + "&osname=" + OS_NAME + "&version=" + BUNDLE_VERSION;
    /// <summary>
    /// These are static fields, not constants, so each URL is fixed once when Define is first used;
    /// changing BUNDLE_VERSION afterwards does not update them.
    /// </summary>
    public static string SERVER_NOTICE_URL = SERVER_NOTICE_ROOT_URL + DEFAULT_SERVAER_PARAM;

    public static string SERVER_ADTYPE_URL = SERVER_NOTICE_ROOT_URL + "adType_index" + DEFAULT_SERVAER_PARAM;

    public static string DATA_TRANSFER_GET_URL = SERVER_NOTICE_ROOT_URL + "dataTransfer_get" + DEFAULT_SERVAER_PARAM;
    public static string DATA_TRANSFER_ADD_URL = SERVER_NOTICE_ROOT_URL + "dataTransfer_add" + DEFAULT_SERVAER_PARAM;


    public static string OTHER_APPS_URL = "http://apps.example/zt/teshu_21.html";
    public static string IOS_STORE_ID = "YOUR_IOS_STORE_ID";
    /// <summary>
    /// Picks the store link by the device's system language once, at type initialization.
    /// </summary>
    public static string IOS_STORE_URL = (Application.systemLanguage == SystemLanguage.Japanese) ? "https://itunes.apple.com/jp/app/id" + IOS_STORE_ID : "https://itunes.apple.com/app/id" + IOS_STORE_ID;
    public static string AN_STORE_URL = "https://play.google.com/store/apps/details?id=YOUR_ANDROID_PACKAGE_ID";

    public static string DEFAULA_PLAYE_NAME = "水母";
    public static string APP_TITLE = "水母养成";
    public static string SHARE_TEXT = "我家的[p1]长到这么大啦";
    public static string SHARE_URL_TEXT = "[iPhone] " + IOS_STORE_URL + "\n[Android] " + AN_STORE_URL;

    public static string REVIEW_DIALOG_TITLE = "感谢您游玩本游戏！";
    public static string REVIEW_DIALOG_BODY = "愿意评论一下吗？\n只需1分钟！";
    public static string REVIEW_DIALOG_SELECT_TEXT_1 = "评论";
    public static string REVIEW_DIALOG_SELECT_TEXT_2 = "下次再说";
    public static string REVIEW_DIALOG_SELECT_TEXT_3 = "关闭";

    /// <summary>
    /// Label set passed to DialogManager.SetLabel before submit dialogs in DataTransferManager and
    /// GrowManager.
    /// </summary>
    public static string NORMAL_DIALOG_SELECT_TEXT_1 = "好的";
    public static string NORMAL_DIALOG_SELECT_TEXT_2 = "取消";
    public static string NORMAL_DIALOG_SELECT_TEXT_3 = "关闭";

    public static string NOTICE_DIALOG_SELECT_TEXT_1 = "好的";
    public static string NOTICE_DIALOG_SELECT_TEXT_2 = "取消";
}
