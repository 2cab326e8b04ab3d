/*
 * Fetches an array of notices as JSON from Define.SERVER_NOTICE_URL and shows at most one per
 * check. It picks the first notice, in array order, that has an id and is not yet marked in
 * PlayerPrefs, marks it and reports true to the callback. If no notice qualifies, the callback
 * gets false. Instance creates the component on its own GameObject when first used and keeps it
 * across scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System;

/*
 * お知らせ取得のbehavior
 */
public class ServerNotice : MonoBehaviour
{
    private static ServerNotice _instance;
    /// <summary>
    /// Only this getter assigns _instance, so the first access always creates a new GameObject.
    /// </summary>
    public static ServerNotice Instance
    {
        get
        {
            if (_instance == null)
            {
                
                _instance = new GameObject("ServerNotice").AddComponent<ServerNotice>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    public void CheckServerNotice(Action<bool> callback)
    {
        Debug.Log("CheckServerNotice");
        StartCoroutine(GetJson((dataList) =>
        {
            Debug.Log(dataList.ToString());
            foreach (var data in dataList)
            {
                Debug.Log(data.text);
                // Notices without an id are skipped, and the first unseen notice ends the loop.
                if (data.id != null && !GetServerNoticeResult(data))
                {
                    DispServerNotice(data);
                    callback(true);
                    return;
                }
            }

            callback(false);
        }));
    }

    private void DispServerNotice(serverNoticeData data)
    {
        ServerNoticeDialog.Show(data);
        // The notice is marked as shown as soon as the dialog is created, not when it is closed.
        SetServerNoticeResult(data);
    }

    bool GetServerNoticeResult(serverNoticeData data)
    {
        // A missing key reads as 0, which means not yet shown.
        return PlayerPrefs.GetInt(GetServerNoticeResultSaveKey(data), 0) == 1;
    }

    void SetServerNoticeResult(serverNoticeData data)
    {
        PlayerPrefs.SetInt(GetServerNoticeResultSaveKey(data), 1);
        PlayerPrefs.Save();
    }

    string GetServerNoticeResultSaveKey(serverNoticeData data)
    {
        // One key per notice id, so a notice reused under the same id shows only once.
        return "serverNoticeResult_" + data.id;
    }

    IEnumerator GetJson(Action<serverNoticeData[]> callback)
    {
        string serverNoticeUrl = Define.SERVER_NOTICE_URL;
        WWW www = new WWW(serverNoticeUrl);
        yield return www;
        // Network errors, non-JSON bodies and bodies that are not a notice array all give an empty
        // list, so the callback always runs once.
        if (www.error == null && IsJson(www.text))
        {
            serverNoticeData[] dataList;
            try
            {
                dataList = JsonMapper.ToObject<serverNoticeData[]>(www.text);
            }
            catch (Exception)
            {
                dataList = new serverNoticeData[0];
            }
            callback(dataList);
        }
        else
        {
            Debug.Log(www.error);
            serverNoticeData[] emptyDataList = new serverNoticeData[0];
            callback(emptyDataList);
        }
        // The request is disposed only after the callback has run on its text.
        www.Dispose();
    }

    private bool IsJson(string input)
    {
        // Only a rough shape test on the outer brackets; JSON that then fails to parse is caught in
        // GetJson.
        input = input.Trim();
        return input.StartsWith("{") && input.EndsWith("}")
               || input.StartsWith("[") && input.EndsWith("]");
    }
}

[System.Serializable]
public class serverNoticeData {
    public string id;
    public string text;
    public string link_url;
    public string image_url;
}
