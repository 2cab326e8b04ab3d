/*
 * Routes every UI button press, named by a string, to the app. Most names set an AppManager state
 * that its Update acts on in the next frame. Others open dialogs, toggle sound or music settings,
 * or play the menu panel's fade tweens.
 */
using System.Collections.Generic;
using UnityEngine;

public class ButtonManager : MonoBehaviour {
	// public members
	public GameObject menuPanel;
	public List<uTools.uTweenAlpha> menuPanelUTList;
	public UnityEngine.UI.Text bgmConfigButtonText;
	public UnityEngine.UI.Text soundConfigButtonText;
	public GameObject nameInputPanelPrefab;
	public GameObject quitButton;
	
	// private fileds
	private Player player;
	private AppManager appManager;
	private bool isLangJa = true;

	// Use this for initialization
	void Start () {
		isLangJa = true;
		appManager = GameObject.FindObjectOfType<AppManager>();
		UpdateSoundConfigButtonText();
		UpdateBgmConfigButtonText();

		menuPanel.SetActive(false);
	}
	
	public void OnButtonInput (string buttonName) {
		// Presses are ignored unless the app is in NORMAL, so nothing starts while a dialog,
		// capture, death or reset step is in progress.
		if (appManager.state != AppManager.STATE.NORMAL) {
			return;
		}

		// Google Analytics
		if (buttonName != "food") {
			GoogleAnalytics.Send ("/Button/" + buttonName);
		}

		switch (buttonName) {
		case "water":
			appManager.state = AppManager.STATE.WATER_CHANGE;
			break;
		case "picture":
			appManager.state = AppManager.STATE.PICTURE;
			break;
		case "pool":
			appManager.state = AppManager.STATE.POOL_LV_UP;
			break;
		case "pool_reset":
			appManager.state = AppManager.STATE.POOL_LV_RESET;
			break;
		case "food":
		{
			GameObject.FindObjectOfType<FoodManager>().PostFood();
			break;
		}
		case "reset":
		{
			DialogManager.Instance.SetLabel(Define.NORMAL_DIALOG_SELECT_TEXT_1 ,
			                                Define.NORMAL_DIALOG_SELECT_TEXT_2 ,
			                                Define.NORMAL_DIALOG_SELECT_TEXT_3);
			// Only a confirmation sets RESET, which AppManager.Update then carries out.
			DialogManager.Instance.ShowSelectDialog( !isLangJa ? "Are you really sure you want to delete current " + Define.DEFAULA_PLAYE_NAME + " and keep new one?" : "确定要与现在这只" + Define.DEFAULA_PLAYE_NAME + "分别，重新养一只" + Define.DEFAULA_PLAYE_NAME + "吗？",
				(bool result) => {
				if (result) {
					appManager.state = AppManager.STATE.RESET;
				}
			});
			break;
		}
		case "name":
		{
			CloseMenuPanel();
			// The name panel goes under the object named Canvas; passing false keeps its local
			// layout rather than its world position.
			GameObject.Instantiate(nameInputPanelPrefab).transform.SetParent(GameObject.Find("Canvas").transform, false);
			break;
		}
		case "watch":
			appManager.SetWatchMode(true);
			break;
		case "watch_end":
			appManager.SetWatchMode(false);
			break;
		case "menu":
			menuPanel.SetActive(true);
			foreach(uTools.uTweenAlpha utAlpha in menuPanelUTList)
			{
				utAlpha.Play(uTools.PlayDirection.Forward);
			}
			break;
		case "menu_close":
			CloseMenuPanel();
			GameObject.FindObjectOfType<AdManager>().ShowInst();
			break;
		case "data_transfer_add":
			GameObject.FindObjectOfType<DataTransferManager>().AddData();
			break;
		case "data_transfer_get":
			CloseMenuPanel();
			GameObject.FindObjectOfType<DataTransferManager>().StartGetData();
			break;
		case "other_apps":
			Application.OpenURL(Define.OTHER_APPS_URL);
			break;
		case "sound":
			GameObject.FindObjectOfType<ConfigManager>().ToggleConfigFlag(ConfigManager.TYPE.SOUND);
			UpdateSoundConfigButtonText();
			break;
		case "bgm":
			// The index is advanced before playing, so the next track starts at once, or the music
			// stops at the off slot, and the label is refreshed to match.
			GameObject.FindObjectOfType<BgmManager>().ProgressCurrentBgmIndex();
			GameObject.FindObjectOfType<BgmManager>().PlayCurrentBgm();
			UpdateBgmConfigButtonText();
			break;
		case "review":
			Application.OpenURL(Define.AN_STORE_URL);
			break;
		case "quit":
				string questStr = !isLangJa ? "Quit Application?" : "要退出游戏吗？";
				
				DialogManager.Instance.SetLabel(Define.NORMAL_DIALOG_SELECT_TEXT_1 ,
				                                Define.NORMAL_DIALOG_SELECT_TEXT_2 ,
				                                Define.NORMAL_DIALOG_SELECT_TEXT_3);
				DialogManager.Instance.ShowSelectDialog( questStr, (bool result) => {
					if (result) {
						appManager.QuitApp ();
					}
				});
			break;
		default:
			break;
		}
	}

	private void CloseMenuPanel()
	{
		foreach(uTools.uTweenAlpha utAlpha in menuPanelUTList)
		{
			utAlpha.Play(uTools.PlayDirection.Reverse);
		}

		// Deactivation waits for the first tween's duration so the fade-out can finish; the list
		// must hold at least one tween.
		InstantTimer.Instance.Wait(menuPanelUTList[0].duration, () => { menuPanel.SetActive(false); });
	}

	private void UpdateBgmConfigButtonText()
	{
		string text = "BGM:" + GameObject.FindObjectOfType<BgmManager>().GetCurrentBgmNoText();
		bgmConfigButtonText.text = text;
	}

	private void UpdateSoundConfigButtonText()
	{
		string text = !isLangJa ? "Sound " : "音乐 ";
		text += !GameObject.FindObjectOfType<ConfigManager>().GetConfigFlag (ConfigManager.TYPE.SOUND) ? "OFF" : "ON";
		soundConfigButtonText.text = text;
	}
}
