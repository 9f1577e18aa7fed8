/*
 * Collects the player's nickname, keeps it in CALVILIO_GameView.strNickName and saves it in
 * PlayerPrefs under kGetNickName. The field is stripped of spaces every frame. Confirming with an
 * empty field counts the taps, and the third empty tap stores "Guest"; Escape on an empty field
 * stores "Guest" at once. Outside the settings screen, a first-time or guest name also switches to
 * mission mode and the mission screen, while from settings the popup only closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class NickNameScreenManager : MonoBehaviour
{
	private InputField textField;

	private Text headingTxt;

	private Text btnOktext;

	private Text placeHolderText;

	private Button nickNameOkBtn;

	private Animation NickNameAnim;

	/// <summary>
	/// Number of OK taps made with an empty field since the popup was last enabled; a value above 2
	/// forces the guest name.
	/// </summary>
	private int buttonClickTimes;

	private GameObject NicnNameHandTap;

	private void Awake()
	{
		GameObject masterObj = base.transform.Find("MasterObj").gameObject;
		NickNameAnim = masterObj.GetComponent<Animation>();
		textField = masterObj.transform.Find("InputField").GetComponent<InputField>();
		placeHolderText = masterObj.transform.Find("InputField").transform.Find("Placeholder").GetComponent<Text>();
		nickNameOkBtn = masterObj.transform.Find("Button").GetComponent<Button>();
		headingTxt = masterObj.transform.Find("Heading").GetComponent<Text>();
		btnOktext = masterObj.transform.Find("Button").GetComponentInChildren<Text>();
		NicnNameHandTap = masterObj.transform.Find("HandTapAnimationNickName").gameObject;
		buttonClickTimes = 0;
		// Loads a saved name into the shared static so OnEnable can pre-fill the field with it.
		if (PlayerPrefs.HasKey(CALVILIO_GameView.kGetNickName))
		{
			CALVILIO_GameView.strNickName = PlayerPrefs.GetString(CALVILIO_GameView.kGetNickName, CALVILIO_GameView.strNickName);
		}
	}

	private void OnEnable()
	{
		buttonClickTimes = 0;
		headingTxt.text = CALVILIO_Constants.NickName;
		btnOktext.text = CALVILIO_Constants.OK;
		placeHolderText.text = CALVILIO_Constants.Click + "...";
		if (CALVILIO_GameView.strNickName.Length > 0)
		{
			textField.text = CALVILIO_GameView.strNickName;
		}
		NicnNameHandTap.SetActive(true);
	}

	private void Update()
	{
		if (textField.isFocused && NicnNameHandTap.activeInHierarchy)
		{
			NicnNameHandTap.SetActive(false);
		}
		// Spaces are removed every frame, so the name can never contain one: typing "a b" leaves
		// "ab".
		if (textField.text != null)
		{
			string text = textField.text;
			text = text.Replace(" ", string.Empty);
			textField.text = text;
		}
		// With a non-empty field, Escape closes the popup only from settings; outside settings it
		// does nothing, so the popup cannot be left without a name or the guest fallback.
		if (Input.GetKeyUp(KeyCode.Escape) && !CALVILIO_GameView.AchievementAlertCanvas.activeInHierarchy && !NickNameAnim.isPlaying)
		{
			if (textField.text.Length <= 0)
			{
				textField.text = "Guest";
				CALVILIO_GameView.strNickName = textField.text;
				PlayerPrefs.SetString(CALVILIO_GameView.kGetNickName, CALVILIO_GameView.strNickName);
				if (!CALVILIO_GameView.SettingsCanvas.activeInHierarchy)
				{
					CALVILIO_GameView.HomeScreenCanvas.SetActive(false);
					CALVILIO_GameView.pHero.nGameMode = (int)GameType.GAME_MISSION;
					CALVILIO_GameView.setScreenMode((int)CALVILIO_GameView.SCRN_MSG.MissionScreen);
					base.gameObject.SetActive(false);
					// setScreenMode(MissionScreen) may leave the mode at HomeScreen. In that case the home
					// screen is turned back on so the screen is not blank.
					if (CALVILIO_GameView.nScreenMode == (int)CALVILIO_GameView.SCRN_MSG.HomeScreen)
					{
						CALVILIO_GameView.HomeScreenCanvas.SetActive(true);
					}
				}
				else
				{
					base.gameObject.SetActive(false);
				}
			}
			else if (CALVILIO_GameView.SettingsCanvas.activeInHierarchy)
			{
				base.gameObject.SetActive(false);
			}
		}
	}

	public void HS_InputVal()
	{
	}

	/// <summary>
	/// Worked count with an empty field: taps one and two raise buttonClickTimes to 1 and 2 and
	/// return below, leaving the popup open; tap three makes it 3, which passes the check.
	/// </summary>
	public void HS_nickNameOk()
	{
		CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1);
		if (textField.text.Length <= 0)
		{
			buttonClickTimes++;
		}
		if (buttonClickTimes > 2)
		{
			textField.text = "Guest";
			CALVILIO_GameView.strNickName = textField.text;
			PlayerPrefs.SetString(CALVILIO_GameView.kGetNickName, CALVILIO_GameView.strNickName);
			// From settings this branch falls through: the field now holds "Guest" and the key now
			// exists, so the later else-if saves "Guest" again and the popup closes.
			if (!CALVILIO_GameView.SettingsCanvas.activeInHierarchy)
			{
				CALVILIO_GameView.HomeScreenCanvas.SetActive(false);
				CALVILIO_GameView.pHero.nGameMode = (int)GameType.GAME_MISSION;
				CALVILIO_GameView.setScreenMode((int)CALVILIO_GameView.SCRN_MSG.MissionScreen);
				base.gameObject.SetActive(false);
				return;
			}
		}
		if (textField.text.Length <= 0)
		{
			return;
		}
		// No saved key means a first-time name; only this branch sets kNickNameAvailable and posts
		// the success analytics event.
		if (textField.text != null && !textField.text.Equals(string.Empty) && !PlayerPrefs.HasKey(CALVILIO_GameView.kGetNickName))
		{
			if (!CALVILIO_GameView.SettingsCanvas.activeInHierarchy)
			{
				CALVILIO_GameView.HomeScreenCanvas.SetActive(false);
				CALVILIO_GameView.pHero.nGameMode = (int)GameType.GAME_MISSION;
				CALVILIO_GameView.setScreenMode((int)CALVILIO_GameView.SCRN_MSG.MissionScreen);
			}
			CALVILIO_GameView.strNickName = textField.text;
			CALVILIO_Preference.getInstance()._Set(CALVILIO_GameView.kNickNameAvailable, 1);
			PlayerPrefs.SetString(CALVILIO_GameView.kGetNickName, CALVILIO_GameView.strNickName);
			CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("NickNameSuccess");
		}
		else if (PlayerPrefs.HasKey(CALVILIO_GameView.kGetNickName) && textField.text != null && !textField.text.Equals(string.Empty))
		{
			// Renaming overwrites the saved value and reads it back; the "Player" default would
			// apply only if the key were missing.
			CALVILIO_GameView.strNickName = textField.text;
			PlayerPrefs.SetString(CALVILIO_GameView.kGetNickName, CALVILIO_GameView.strNickName);
			CALVILIO_GameView.strNickName = PlayerPrefs.GetString(CALVILIO_GameView.kGetNickName, "Player");
		}
		base.gameObject.SetActive(false);
	}
}
