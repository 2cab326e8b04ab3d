/*
 * Shows one server notice. The static Show loads the dialog prefab from Resources, fills it with
 * SetData and plays the scale tween. SetData switches between a text-with-image layout and a
 * text-only layout, and the image loads later into the RawImage. Any button closes the dialog;
 * only "ok" first opens the notice's link.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using uTools;

public class ServerNoticeDialog : MonoBehaviour
{
    public RawImage rawImage;
    public Text bodyTextWithImage;
    public Text bodyTextOnly;
    public uTweenScale utScale;

    serverNoticeData data;

    public static void Show(serverNoticeData _data)
    {
        var prefab =
            (GameObject) Resources.Load("Prefab/ServerNoticeDialog");

        var inst = Instantiate(prefab);

        var dialog = inst.GetComponent<ServerNoticeDialog>();
        dialog.SetData(_data);
        dialog.Show();
    }

    public void SetData(serverNoticeData _data)
    {
        data = _data;

        //本文の設定
        if (data.image_url != string.Empty)
        {
            //画像を表示する場合
            bodyTextWithImage.text = data.text;
            bodyTextWithImage.gameObject.SetActive(true);
            bodyTextOnly.gameObject.SetActive(false);
            StartCoroutine(SetImage(data.image_url));
        }
        else
        {
            //画像を表示しない場合
            bodyTextOnly.text = data.text;
            bodyTextOnly.gameObject.SetActive(true);
            bodyTextWithImage.gameObject.SetActive(false);
            rawImage.gameObject.SetActive(false);
        }
    }

    public void Show()
    {
        utScale.Play(PlayDirection.Forward);
    }

    public void OnButtonClick(string buttonName)
    {
        if (buttonName == "ok")
        {
            Application.OpenURL(data.link_url);
        }

        // Every button, including "ok", destroys the dialog after handling.
        Destroy(gameObject);
    }

    IEnumerator SetImage(string imageUrl)
    {
        if (imageUrl != null)
        {
            WWW www = new WWW(imageUrl);
            yield return www;

            if (www.error == null)
            {
                // A failed download or a missing texture leaves the RawImage unchanged.
                Texture2D texture = www.textureNonReadable;
                if (texture != null)
                {
                    rawImage.texture = texture;
                }
            }
        }
    }
}
