/*
 * Drives the app as a frame-by-frame state machine. Other code, button handlers and dialog
 * callbacks set state, and Update performs the matching step on the next frame. Most steps first
 * move to WAITING or CANT_UPDATE_WAITING so that they run only once. The grow, water, food, player
 * and ad components are looked up once in Awake and shared by every step. Start picks NEW or START
 * from a saved first-boot flag. Resuming from pause sets RESUME, which clears scheduled
 * notifications, while pausing or quitting registers them again from the current food, water and
 * day values.
 */
using UnityEngine;

public class AppManager : MonoBehaviour {
	// State management
	public enum STATE {
		NONE,
		NEW,
		NEW_WAITING,
		START,
		RESUME,
		NORMAL,
		WAITING,
		CANT_UPDATE_WAITING,
		WATER_CHANGE,
		WATER_CHANGE_END,
		PICTURE,
		POOL_LV_UP,
		POOL_LV_RESET,
		DIE,
		RESET,
	}

	/// <summary>
	/// Set by this class and by ButtonManager; Update reads it once per frame, so a change takes
	/// effect on the following frame.
	/// </summary>
	public STATE state {
		get;
		set;
	}

	// public member
	public bool isLangJa = true;
	public GameObject player;
	public GameObject uiCanvas;
	public GameObject buttons;
	public GameObject texts;
	public GameObject watchEndButton;
	
	// Private member
	private float AD_SHOW_INTERVAL_SEC = 1.0f * 60;

	private GrowManager growManager;
	private WaterManager waterManager;
	private FoodManager foodManager;
	private Player playerClass;
	private AdManager adManager;

	/// <summary>
	/// Seconds spent in NORMAL while in watch mode; once it passes AD_SHOW_INTERVAL_SEC (60 s) an
	/// interstitial shows and the count restarts at zero.
	/// </summary>
	private float updateIntervalCount = 0;
	/// <summary>
	/// Holds 1 after the first Start; GetInt returns 0 for a missing key, so a fresh install reads
	/// as first boot.
	/// </summary>
	private string firstBootFlagSaveKey = "firstBootFlag";
	/// <summary>
	/// Only while this is true does time in NORMAL count toward interval ads.
	/// </summary>
	private bool isWatchMode = false;
	
	private void Awake(){
		// vSync is turned off so that targetFrameRate takes effect, since Unity ignores the target
		// while vSync is on.
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 60;

		isLangJa = true;

		// The lookups run in Awake so the references exist before any Start or Update uses them;
		// each returns the first active instance found, or null if there is none.
		growManager = GameObject.FindObjectOfType<GrowManager>();
		waterManager = GameObject.FindObjectOfType<WaterManager>();
		foodManager = GameObject.FindObjectOfType<FoodManager>();
		playerClass = GameObject.FindObjectOfType<Player>();

		adManager = GameObject.FindObjectOfType<AdManager>();
	}

	// Use this for initialization
	void Start () {
		if (PlayerPrefs.GetInt(firstBootFlagSaveKey) != 1) {
			// 'first boot' flag Save
			PlayerPrefs.SetInt(firstBootFlagSaveKey, 1);

			// first boot
			state = STATE.NEW;
		} else {
			state = STATE.START;
		}

		// Start BGM
		GameObject.FindObjectOfType<BgmManager>().PlayCurrentBgm();
	}


	// Update is called once per frame
	void Update () {
		// Any state other than NORMAL restarts the watch-mode timer, so after a dialog or picture
		// the full interval must pass again.
		if (state != STATE.NORMAL) {
			updateIntervalCount = 0.0f;
		}

		switch (state) {
			// 'first boot' state
			case STATE.NEW:
			{
				state = STATE.NORMAL;
				growManager.updatePlayerSizeOnly();
				growManager.updateDayText();
				waterManager.updateWaterColor();
				foodManager.updateFoodText();
				// The first-boot flag written in Start is persisted by this save.
				PlayerPrefs.Save();
			}
			break;

			// 'Not first boot' state
			case STATE.START:
			case STATE.RESUME:
			{
				// Reset notification
				Notification.ResetAllLocalNotifications();

				// With no player type the method returns without changing state, so this check and
				// the notification reset above repeat every frame until a type exists.
				if (GameObject.FindObjectOfType<Player>().GetPlayerType() == PlayerType.NONE) {
					return;
				}


				// Both meters must be alive; otherwise the views are refreshed and the state
				// becomes DIE, which opens the death dialog on the next frame.
				if (waterManager.isAlive() && foodManager.isAlive()){
					// picked up from pausing
					if(state == STATE.START) {
						// Only a fresh START shows the growth dialog and checks the server notice;
						// a RESUME just resizes the player.
						growManager.updatePlayerSizeAndDispDialog();

						// ServerNotice
						ServerNotice.Instance.CheckServerNotice((bool result) => {
							// A false result from the notice check leads to a dialog ad with
							// argument 100.
							if (result == false) {
									adManager.ShowDilaogAd(100);
							}
						});
					}
					else {
						growManager.updatePlayerSizeOnly();
					}

					state = STATE.NORMAL;
					growManager.updateDayText();
					waterManager.updateWaterColor();
					foodManager.updateFoodText();

					// Send pesudo Url
					GoogleAnalytics.Send("/Boot/Day" + growManager.getDay());
				} 
				else {
					// Update water color and food color
					waterManager.updateWaterColor();
					foodManager.updateFoodText();
					state = STATE.DIE;
				}
			}
			break;

			case STATE.NORMAL:
			{
				// Ads are timed only in watch mode: with a 60 s interval, the first interstitial
				// comes after just over a minute of unbroken NORMAL state.
				if (isWatchMode) {
					updateIntervalCount += Time.deltaTime;
					if (updateIntervalCount > AD_SHOW_INTERVAL_SEC) {
						updateIntervalCount = 0.0f;
						adManager.ShowInst();
					}
				}
			}
			break;

			case STATE.WATER_CHANGE:
			{
				// Moving to WAITING before the action keeps later frames from starting it again,
				// and buttons are ignored outside NORMAL.
				state = STATE.WAITING;
				waterManager.changeWater();
			}
			break;

			case STATE.WATER_CHANGE_END:
			{
				_showWaterChangeEndDialog();
				state = STATE.NORMAL;
			}
			break;

			case STATE.PICTURE:
			{
				state = STATE.WAITING;
				_takePicture();
			}
			break;

			case STATE.POOL_LV_UP:
			{
				state = STATE.WAITING;
				_showPoolLvUpDialog();
			}
			break;

			case STATE.POOL_LV_RESET:
			{
				state = STATE.WAITING;
				_showPoolLvResetDialog();
			}
			break;

			case STATE.DIE:
			{
				// The UI and player are hidden and the state set to CANT_UPDATE_WAITING before the
				// dialog opens; only the dialog callback moves it on, to RESET.
				uiCanvas.SetActive(false);
				player.SetActive(false);
				waterManager.updateWaterColor();
				foodManager.updateFoodText();
				state = STATE.CANT_UPDATE_WAITING;
				_showDieDialog();
			}
			break;

			case STATE.RESET:
			{
				// Every saved value is erased except the device identifier, which is read first
				// and written back only if it was non-empty.
				string saveDeviceKey = "DeviceUniqueIdentifier";
				string deviceKey = string.Empty;
				if (PlayerPrefs.HasKey(saveDeviceKey))
				{
					deviceKey = PlayerPrefs.GetString(saveDeviceKey);
				}
				PlayerPrefs.DeleteAll();
				if (deviceKey != string.Empty)
				{
					PlayerPrefs.SetString(saveDeviceKey, deviceKey);
				}

				PlayerPrefs.Save();

				adManager.HideBanner();

				// Reloading the current scene runs Awake and Start again; with the first-boot flag
				// erased, Start picks NEW.
				Application.LoadLevel(Application.loadedLevel);
			}
			break;

			// Both waiting states do nothing in Update; a dialog, capture or other callback has to
			// set the next state.
			case STATE.WAITING:
				break;

			case STATE.CANT_UPDATE_WAITING:
				break;
		}
	}

	/// <summary>
	/// Opens two submit dialogs in sequence, the second from the first one's callback; each text
	/// pair uses its second entry when isLangJa is true. Water is set clean and the state set to
	/// NORMAL right after the first request, not in the callbacks.
	/// </summary>
	public void ShowNewDialog() {
		DialogManager.Instance.SetLabel(Define.NORMAL_DIALOG_SELECT_TEXT_1 ,
		                                Define.NORMAL_DIALOG_SELECT_TEXT_2 ,
		                                Define.NORMAL_DIALOG_SELECT_TEXT_3);
		DialogManager.Instance.ShowSubmitDialog(!isLangJa ? "Grow your " + Define.DEFAULA_PLAYE_NAME + "!" : "来养育一只你自己的" + Define.DEFAULA_PLAYE_NAME + "吧",
		                                        !isLangJa ? "Care of " + Define.DEFAULA_PLAYE_NAME + " is very easy.\nFeed your " + Define.DEFAULA_PLAYE_NAME + " once every four days and change the water once a week." : "养育方法非常简单。\n至少每4天给它喂食1次，每周换1次水就可以了。\n" + Define.DEFAULA_PLAYE_NAME + "每天都会一点点长大的。",
		                                        (bool result) => {
		                                        	// Completion
			DialogManager.Instance.SetLabel(Define.NORMAL_DIALOG_SELECT_TEXT_1 ,
			                                Define.NORMAL_DIALOG_SELECT_TEXT_2 ,
			                                Define.NORMAL_DIALOG_SELECT_TEXT_3);
			DialogManager.Instance.ShowSubmitDialog(!isLangJa ? "First, Let's feed your " + Define.DEFAULA_PLAYE_NAME + "." : "现在就来给它喂食看看吧。",
			                                        !isLangJa ? Define.DEFAULA_PLAYE_NAME + " looks a little hungry.\nFeed it until full." : Define.DEFAULA_PLAYE_NAME + "的肚子有些饿了。\n请给它喂食到吃饱为止。",
			                                        (bool nextresult) => {
				return;	
			});
		});
		
		waterManager.SetWaterCleen();
		state = STATE.NORMAL;
	}

	private void _showWaterChangeEndDialog() {
		DialogManager.Instance.SetLabel(Define.NORMAL_DIALOG_SELECT_TEXT_1 ,
		                                Define.NORMAL_DIALOG_SELECT_TEXT_2 ,
		                                Define.NORMAL_DIALOG_SELECT_TEXT_3);
		DialogManager.Instance.ShowSubmitDialog(!isLangJa ? "Completed!" : "这下水干净了！",
		                                        !isLangJa ? "Change the water once a week." : "一个礼拜呢至少换一次水。",
		                                        (bool result) => {
			// The interstitial is shown only when the review dialog was not opened, so the two
			// never appear together.
			if(!_showReviewDialog())
			{
				adManager.ShowInst();
			}
		});
	}

	/// <summary>
	/// Returns true only when it opens the review dialog. The flag must still be 0, the day at
	/// least 7, and Random.Range(0, 2) must return 0 of its two results 0 or 1, which is a
	/// one-in-two chance per call.
	/// </summary>
	private bool _showReviewDialog() {
		string reviewFlagName = "reviewFlag";
		
		if (PlayerPrefs.GetInt(reviewFlagName, 0) != 0) {
			return false;
		}
		
		if (growManager.getDay() < 7) {
			return false;
		}
		
		if (Random.Range(0, 2) != 0) {
			return false;
		}
		
		DialogManager.Instance.SetLabel(Define.REVIEW_DIALOG_SELECT_TEXT_1 ,
		                                Define.REVIEW_DIALOG_SELECT_TEXT_2 ,
		                                Define.REVIEW_DIALOG_SELECT_TEXT_3);
		DialogManager.Instance.ShowSelectDialog(
			Define.REVIEW_DIALOG_TITLE , Define.REVIEW_DIALOG_BODY , (bool result) => {
			
			// Any answer sets the flag, so once the prompt has been answered every later call
			// returns false.
			PlayerPrefs.SetInt(reviewFlagName, 1);
			
			// Google Analytics
			GoogleAnalytics.Send("/ReviewDialog/" + (result ? "yes" : "no"));
			
			if (result) {
				Application.OpenURL(Define.AN_STORE_URL);
			}
				
		});
		
		return true;
	}
	
	private void _showDieDialog() {
		string playerName = playerClass.GetPlayerName();
		DialogManager.Instance.SetLabel(Define.NORMAL_DIALOG_SELECT_TEXT_1 ,
		                                Define.NORMAL_DIALOG_SELECT_TEXT_2 ,
		                                Define.NORMAL_DIALOG_SELECT_TEXT_3);
		DialogManager.Instance.ShowSubmitDialog(!isLangJa ? "Your " + playerName + " has died.\nLet's grow the new one." : playerName + "到西天拜佛求经去了……\n擦干眼泪，让我们来养只新的" + Define.DEFAULA_PLAYE_NAME + "吧。",
		                                        (bool result) => {

			// Google Analytics
			GoogleAnalytics.Send("/Die/Day" + growManager.getDay());

			// RESET is handled by Update on the next frame, which wipes the save data and reloads
			// the scene.
			state = STATE.RESET;

		});
	}

	void OnApplicationPause(bool pauseStatus) {
		Debug.Log ("OnApplicationPause:" + pauseStatus);
		
		// Pausing schedules notifications from the current values; resuming sets RESUME, whose
		// Update step clears them and reruns the alive check.
		if (pauseStatus) {
			// Register the notification
			_registerLocalNotifications();
		} 
		else {
			state = STATE.RESUME;
		}
	}

	private void _takePicture() {
		// Buttons stay hidden until the capture callback, which restores them, replaces [p1] in
		// the share text with the player's name, shares the image and returns to NORMAL.
		buttons.SetActive(false);
		ScreenShot.Instance.Take((string imagePath) => {
			buttons.SetActive(true);
			string userName = GameObject.FindObjectOfType<Player>().GetPlayerName();
			string text = Define.SHARE_TEXT + "\n" + Define.SHARE_URL_TEXT;
			text = text.Replace("[p1]", userName);
			SocialConnector.Share(text, string.Empty, imagePath);

			state = STATE.NORMAL;
		});
	}

	private void _showPoolLvUpDialog() {
		DialogManager.Instance.SetLabel(Define.NORMAL_DIALOG_SELECT_TEXT_1 ,
		                                Define.NORMAL_DIALOG_SELECT_TEXT_2 ,
		                                Define.NORMAL_DIALOG_SELECT_TEXT_3);
		DialogManager.Instance.ShowSelectDialog(!isLangJa ? "Do you want to increase the water tank?" : "要换一个大点的鱼缸吗？",
		                                        !isLangJa ? "(*" +  Define.DEFAULA_PLAYE_NAME + " will look smaller than now.)" : "（换好后，" + Define.DEFAULA_PLAYE_NAME + "看起来会更小些）",
		                                        (bool result) => {
			// Confirming calls incrementPoolLv and leaves the state at WAITING as far as this
			// method goes; only a refusal returns it to NORMAL here.
			if (result) {
				growManager.incrementPoolLv();
			}
			else {
				state = STATE.NORMAL;
			}
		});
	}

	private void _showPoolLvResetDialog() {
		DialogManager.Instance.SetLabel(Define.NORMAL_DIALOG_SELECT_TEXT_1 ,
		                                Define.NORMAL_DIALOG_SELECT_TEXT_2 ,
		                                Define.NORMAL_DIALOG_SELECT_TEXT_3);
		DialogManager.Instance.ShowSelectDialog(!isLangJa ? "Do you want to reset the water tank?" : "要将鱼缸换回原来的大小吗？",
		                                        (bool result) => {
			// As with the level-up dialog, only a refusal restores NORMAL here.
			if (result) {
				growManager.resetPoolLv();
			}
			else {
				state = STATE.NORMAL;
			}
		});
	}

	/// <summary>
	/// Clears any scheduled notifications, then registers a fresh set with ids counted up from 0.
	/// That set holds up to four food warnings at 50, 25, 10 and 5 percent, two water warnings, one
	/// anniversary and nine reminders. A food or water warning is skipped when its seconds value is
	/// not positive.
	/// </summary>
	private void _registerLocalNotifications() {
		string playerName = playerClass.GetPlayerName();

		// Register Notifications
		Notification.ResetAllLocalNotifications();

		int notifiCnt = 0;

		// Low food quantity Notification(50%)
		double secs = foodManager.getHungryNoticeSeconds(50);
		if (secs > 0) {
			string msg = !isLangJa ? (playerName + " requests to feed.") : (playerName + "想要吃东西。");
			Notification.RegisterLocalNotification(notifiCnt++, secs, msg);
		}

		// Low food quantity Notification(25%)
		secs = foodManager.getHungryNoticeSeconds(25);
		if (secs > 0) {
			string msg = !isLangJa ? (playerName + " requests to feed.") : (playerName + "非常想吃东西。");
			Notification.RegisterLocalNotification(notifiCnt++, secs, msg);
		}

		// Low food quantity Notification(10%)
		secs = foodManager.getHungryNoticeSeconds(10);
		if (secs > 0) {
			string msg = !isLangJa ? ("Feed now! " + playerName + " is dying!") : ("请快点给它喂食！　" + playerName + "快要撑不住啦！");
			Notification.RegisterLocalNotification(notifiCnt++, secs, msg);
		}

		// Low food quantity Notification(5%)
		secs = foodManager.getHungryNoticeSeconds(5);
		if (secs > 0) {
			string msg = !isLangJa ? ("Feed now! " + playerName + " is dying!") : ("请立即给它喂食！　" + playerName + "快要撑不住啦！");
			Notification.RegisterLocalNotification(notifiCnt++, secs, msg);
		}

		// ChangeWater Notification
		secs = waterManager.getHalfWaterQualitySeconds();
		if (secs > 0) {
			string msg = !isLangJa ? ("Water quality has become worse. " + playerName + " requests to change the water.") : ("水变得有些浑浊了。" + playerName + "想要你换一下水。");
			Notification.RegisterLocalNotification(notifiCnt++, secs, msg);
		}

		// ChangeWater Notification(loop)
		secs = waterManager.getNearDeathWaterQualitySeconds();
		if (secs > 0) {
			string msg = !isLangJa ? ("Change the water now! " + playerName + " is dying!") : ("请快点为它换水！　" + playerName + "快要撑不住啦！");
			Notification.RegisterLocalNotification(notifiCnt++, secs, msg);
		}

		// AnniversaryDay notification
		int day = growManager.getDay();
		int[] notifiAnniversaryDayAry = { 10, 30, 50, 100, 200, 300, 365 };
		// Decide next anniversary day
		int nextAnniversaryDay = 0;
		// Takes the first milestone above the current day, and past 365 the next multiple of 100.
		// For day 45 that is 50; for day 365 it is ((365 / 100) + 1) * 100 = 400.
		foreach (int i in notifiAnniversaryDayAry) {
			if (day < i) {
				nextAnniversaryDay = i;
				break;
			}
		}
		if (nextAnniversaryDay == 0) {
			nextAnniversaryDay = ((day / 100) + 1) * 100;
		}

		// A milestone is scheduled only when it is under seven days (604800 s) away. Day 45 gives
		// (50 - 45) * 86400 = 432000 s and is scheduled; day 40 gives 864000 s and is skipped.
		secs = (double)(nextAnniversaryDay - day) * 24 * 60 * 60;
		if (secs < 1 * 24 * 60 * 60 * 7) {
			// In (the week)
			string msg = string.Empty;
			if (isLangJa) {
				msg = "今天是" + playerName + "来到这里的";

				if (nextAnniversaryDay == 30)
				{
					msg += "一个月纪念日呢。";
				}
				else if(nextAnniversaryDay == 365)
				{
					msg += "一周年纪念日呢。";
				}
				else
				{
					msg += nextAnniversaryDay + "天纪念日呢。";
				}
				msg += "感谢你一直以来的照顾了。";
			} else {
				msg = "Today is the " + nextAnniversaryDay + "th day anniversary since " + playerName + " came here. Thank you as always.";
			}
			Debug.Log (secs + ":" + msg);

			Notification.RegisterLocalNotification(notifiCnt++, secs, msg);
		}

		// Missing
		for (int i = 2; i <= 10; i++) {
			secs = (double)(7 * 24 * 60 * 60) * i; // A week;
			string msg = isLangJa ? (Define.DEFAULA_PLAYE_NAME + "的音容笑貌，请偶尔回想一下…") : ("Remember " + Define.DEFAULA_PLAYE_NAME + "...");
			Notification.RegisterLocalNotification(notifiCnt++, secs, msg);
		}
	}

	/// <summary>
	/// Watch mode shows only the end button, and the texts and buttons come back otherwise. The ad
	/// timer restarts either way, and leaving watch mode shows an interstitial.
	/// </summary>
	public void SetWatchMode(bool flag) {
		texts.gameObject.SetActive (!flag);
		buttons.gameObject.SetActive (!flag);
		watchEndButton.gameObject.SetActive (flag);

		isWatchMode = flag;
		updateIntervalCount = 0.0f;

		if (!flag) {
			adManager.ShowInst();
		}
	}

	public void QuitApp () {
		// Registers notifications first, as pausing does, so they are scheduled before the app
		// exits.
		_registerLocalNotifications();

		Application.Quit ();
	}
}
