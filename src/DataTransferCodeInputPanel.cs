/*
 * Input panel for a transfer code: OK hands the text to DataTransferManager.GetData and destroys
 * the panel, while Cancel only destroys it.
 */
using System.Collections;
using UnityEngine;

public class DataTransferCodeInputPanel : MonoBehaviour {
	public UnityEngine.UI.InputField inputField;

	public void OnTextChange() {
		// Line breaks are stripped from the text, then the field is turned off and back on across
		// two frames so it loses focus.
		if (inputField.text.Contains ("\r") || inputField.text.Contains ("\n")) {
			inputField.text = inputField.text.Replace ("\r", string.Empty).Replace ("\n", string.Empty);

			StartCoroutine(DeselectInputField());
		}
	}

	IEnumerator DeselectInputField()
	{
		yield return null;
		inputField.gameObject.SetActive(false);
		yield return null;
		inputField.gameObject.SetActive(true);
	}
	
	public void OnButtonClick(string buttonName) {
		switch(buttonName) {
			case "ok":
			{
				GameObject.FindObjectOfType<DataTransferManager>().GetData(inputField.text);
				GameObject.Destroy(this.gameObject);
				break;
			}
			case "cancel":
			{
				GameObject.Destroy(this.gameObject);
				break;
			}
			default:
				break;
		}
	}
}
