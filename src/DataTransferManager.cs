/*
 * Moves a player's name and first-save date to and from a server by way of a short code. AddData
 * asks the player to confirm, then sends the name, the date text and a locally stored user id to
 * the add endpoint and shows the title and text the server returns. StartGetData opens a
 * code-entry panel, and GetData sends the entered code, writes the returned name and date into
 * Player and TimeManager, then reloads the current scene. Both requests go through GetJson, which
 * hands its callback the response body, or an empty string on failure.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class DataTransferManager : MonoBehaviour
{
    public GameObject codeInputPanelPrefab;
    private const string USER_ID_SAVE_KEY = "USER_ID_SAVE_KEY";
    public void AddData()
    {
        // isLangJa is set to true here, so the first text of each ternary below is the one shown.
        bool isLangJa = true;
            Dialog.ShowSelectDialog(isLangJa ? "这是在您遇到要更换手机等情况时用来保存数据、以备之后在新手机上恢复数据的功能。\n要现在获取存档码吗？" : "Do you want to save your current data and get save-code?", delegate(bool dialogResult)
            {
                if (dialogResult)
                {
                    string url = Define.DATA_TRANSFER_ADD_URL;
                    url += "&name=" + WWW.EscapeURL(FindObjectOfType<Player>().GetPlayerName());
                    url += "&date_text=" + FindObjectOfType<TimeManager>().getFirstSaveDateString();
                    // GetUserId creates and persists an id on first use, so later uploads from the
                    // same install send the same id.
                    url += "&user_id=" + GetUserId();
                    Debug.Log(url);
                    StartCoroutine(
                        GetJson(url, delegate (string resultText)
                        {
                            // An empty string is GetJson's signal for a network error or a
                            // non-JSON body; anything else is parsed as DataTransferAddResult, of
                            // which only title and text are displayed.
                            if (resultText != string.Empty)
                            {
                                var data = JsonMapper.ToObject<DataTransferAddResult>(resultText);
                                Dialog.ShowNormalDialog(data.title, data.text);
                            }
                            else
                            {
                                Dialog.ShowTitleDialog(isLangJa ? "发生错误" : "An error has occured.");
                            }
                        }
                    ));
                }
            });
    }
    public void StartGetData()
    {
        GameObject codeInputPanel = Instantiate(codeInputPanelPrefab);
        // worldPositionStays false keeps the prefab's own layout values once it sits under the
        // object named Canvas.
        codeInputPanel.transform.SetParent(GameObject.Find("Canvas").transform, false);
    }
    /// <summary>
    /// Receives the code the player typed; data is restored only if the server answers with JSON.
    /// </summary>
    public void GetData(string code)
    {
        bool isLangJa = true;
        string url = Define.DATA_TRANSFER_GET_URL;
        url += "&code=" + WWW.EscapeURL(code);
        StartCoroutine(
            GetJson(url, delegate (string resultText)
        {
            if (resultText != string.Empty)
            {
                var data = JsonMapper.ToObject<DataTransferGetResult>(resultText);
                string dispDateText = data.name + "\n" + data.date_text;

                // Name and date are written as soon as the reply is parsed, before the player
                // dismisses the dialog.
                FindObjectOfType<Player>().SetPlayerName(data.name);
                FindObjectOfType<TimeManager>().forceSetFirstSaveDate(data.date_text);

                DialogManager.Instance.SetLabel(Define.NORMAL_DIALOG_SELECT_TEXT_1, Define.NORMAL_DIALOG_SELECT_TEXT_2, Define.NORMAL_DIALOG_SELECT_TEXT_3);
                DialogManager.Instance.ShowSubmitDialog
                (
                    isLangJa ? "存档码输入成功。已为您恢复了数据。" : "Your data was successfully restored.",
                    delegate (bool dialogResult)
                    {
                        // Reloading the active scene restarts its objects after the restore.
                        Application.LoadLevel(Application.loadedLevelName);
                    }
                );

            }
            else
            {
                Dialog.ShowTitleDialog(isLangJa ? "存档码不对，请再输入一次。" : "An error has occured.");
            }
        }
        ));
    }

    /// <summary>
    /// Coroutine that waits for the request to finish, then calls callback once: with the body when
    /// there was no error and the body looks like JSON, otherwise with an empty string.
    /// </summary>
    IEnumerator GetJson(string url, Action<string> callback)
    {
        WWW www = new WWW(url);
        yield return www;

        //json形式かどうかで判定
        if (www.error == null && IsJson(www.text))
        {
            callback(www.text);
        }
        else
        {
            Debug.Log(www.error);
            callback(string.Empty);
        }
    }

    /// <summary>
    /// A shape check only, with no parsing: after trimming, the text must start and end with
    /// matching braces or brackets, so "{\"a\":1}" passes while plain text or an empty body fails.
    /// </summary>
    bool IsJson(string input)
    {
        input = input.Trim();
        if ((input.StartsWith("{") && input.EndsWith("}")) || //For object
            (input.StartsWith("[") && input.EndsWith("]")))   //For array
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the stored id, or on first call takes the first five hex characters of a new GUID in
    /// "N" format (32 digits, no hyphens) and stores them under USER_ID_SAVE_KEY.
    /// </summary>
    private string GetUserId()
    {
        string userId = PlayerPrefs.GetString(USER_ID_SAVE_KEY, string.Empty);
        if (userId == string.Empty)
        {
            userId = System.Guid.NewGuid().ToString("N").Substring(0, 5);
            PlayerPrefs.SetString(USER_ID_SAVE_KEY, userId);
        }
        return userId;
    }
}
