/*
 * A name-entry panel prefilled with the player's current name; "ok" passes the field's text to
 * Player.SetPlayerName and closes the panel, "cancel" just closes it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class NameInputPanel : MonoBehaviour {
    public InputField inputField;

	// Use this for initialization
	void Start () {
        inputField.text = FindObjectOfType<Player>().GetPlayerName();
    }

    public void OnTextChange()
    {
        // Removes any CR or LF the field received and then drops its focus.
        if (inputField.text.Contains("\r") || inputField.text.Contains("\n"))
        {
            inputField.text = inputField.text.Replace("\r", string.Empty).Replace("\n", string.Empty);
            StartCoroutine(DeselectInputField());
        }
    }

    /// <summary>
    /// Waits one frame, then turns the field off for a frame and back on, which ends its editing
    /// focus.
    /// </summary>
    private IEnumerator DeselectInputField()
    {
        yield return null;
        inputField.gameObject.SetActive(false);
        yield return null;
        inputField.gameObject.SetActive(true);
    }

    /// <summary>
    /// buttonName comes from the UI button events; names other than "ok" and "cancel" do nothing.
    /// </summary>
    public void OnButtonClick(string buttonName)
    {
        switch (buttonName)
        {
            case "ok":
            {
                    FindObjectOfType<Player>().SetPlayerName(inputField.text);
                    Destroy(gameObject);
                    break;
            }
            case "cancel":
            {
                Destroy(gameObject);
                break;
            }
            default:
            {
                break;
            }
        }
    }
}
