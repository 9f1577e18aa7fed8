/*
 * Runs a panel for asking friends for lives. When the panel opens, it clones a hidden template row
 * under Contents once for each entry in CALVILIO_GameView.listAskLife, and names each clone by its
 * index. Later code maps a row back to its entry through that name, using
 * Contents.transform.Find(i.ToString()) or Int32.Parse. While the device is online, Update calls
 * CreateFriendList every frame, which switches the panel between the friend list, a loading
 * message, an invite prompt and a connect prompt. Row taps and check-all set each entry's
 * bCheckbox flag, and the send handler turns the flagged user IDs into one app request. OnDisable
 * destroys the clones, so the next opening rebuilds them from the current list.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.EventSystems;

using System;
using System.Collections.Generic;

public class AskFriendsCanvasScript : MonoBehaviour {

	/// <summary>
	/// Ask stays non-interactable until at least one row is ticked, and CheckBtn becomes
	/// non-interactable once every row is ticked.
	/// </summary>
	Button AskBtn, CheckBtn;

	GameObject FConnectBtn;
	Text FConnectTxt;
	GameObject CornerLife;
	Text LifeCntTxt;

	//for selecting multiple user profiles
	GameObject FriendList;


	public static GameObject ParentForAskFriendsCloneTab=null;

	Text Orig_FriendName, ListOfFriendNameTxt;
	/// <summary>
	/// The ListOf* references are scratch slots that each loop overwrites for the row it is
	/// filling.
	/// </summary>
	Image Orig_State, Orig_TickState, Orig_ProfPic, ListOfState, ListOfTickState, ListOfProfPic;

	/// <summary>
	/// TickImg and WithoutTickImg are swapped onto a row's "TickCheckBox" image to show its
	/// bCheckbox state.
	/// </summary>
	public Sprite TickImg, WithoutTickImg;

	/// <summary>
	/// The template row stays inactive, and OnDisable skips any object carrying its name, so it
	/// survives for the next opening.
	/// </summary>
	GameObject ObjToBeCloned;
	GameObject Contents;

	GameObject MasterObj;
    // added for testing to get true, as in this script the function call is not from game view script
    private static CALVILIO_GameView gameViewObj;

	Text statusText;

	Text askFriendsHeadingText, askText, checkAllText;
	public Font loadingFont, DescFont;
	/// <summary>
	/// CreateFriendList keeps Contents hidden while this panel animation is playing.
	/// </summary>
	static Animation currAnim;

	/// <summary>
	/// Has one slot per listAskLife entry; slot i holds the row named i.
	/// </summary>
	GameObject [] listObj;

	/// <summary>
	/// Resolves every child by a fixed hierarchy path once. If a child is renamed, Find returns
	/// null and the chained .gameObject or GetComponent throws here.
	/// </summary>
	void Awake()
	{
		MasterObj = transform.Find ("MasterObj").gameObject;
		currAnim = MasterObj.GetComponent<Animation>();
		
		statusText = MasterObj.transform.Find ("StatusText").GetComponent<Text >();

		Contents = MasterObj.transform.Find ("FriendsListScroll").transform.Find ("Contents").gameObject;
		ObjToBeCloned = Contents.transform.Find ("ObjToBeCloned").gameObject;
		ObjToBeCloned.SetActive (false);

		// Needs an object tagged "Player" that carries CALVILIO_GameView, whose methods serve as
		// the login, request and invite callbacks.
		gameViewObj = GameObject.FindGameObjectWithTag("Player").GetComponent<CALVILIO_GameView>();

		askText = MasterObj.transform.Find ("AskBtn").GetComponentInChildren<Text> ();
		AskBtn = MasterObj.transform.Find ("AskBtn").GetComponent<Button > ();

		checkAllText = MasterObj.transform.Find ("CheckAll").GetComponentInChildren<Text>() ;
		CheckBtn = MasterObj.transform.Find ("CheckAll").GetComponent<Button > ();

		FConnectBtn = MasterObj.transform.Find ("FConnectBtn").gameObject;
		FConnectTxt = FConnectBtn.transform.Find ("FConnectTxt").GetComponent<Text> ();
		CornerLife = FConnectBtn.transform.Find ("HeartCorner").gameObject;
		LifeCntTxt = CornerLife.transform.Find ("LifeCnt").GetComponent<Text> ();



		askFriendsHeadingText = MasterObj.transform.Find ("AskFriendsBG").GetComponentInChildren<Text> ();

	}


	/// <summary>
	/// Runs each time the panel opens, resetting labels and layout before the rows are built.
	/// </summary>
	void OnEnable()
	{
        askText.text = CALVILIO_Constants.Ask;
        checkAllText.text = CALVILIO_Constants.CheckAll;
        askFriendsHeadingText.text = CALVILIO_Constants.AskLife;
        FConnectBtn.transform.localPosition = new Vector2(0f, -16.1f);
        statusText.enabled = true;
        // Contents stays hidden until CreateFriendList sees the friend list ready and the panel
        // animation finished.
        Contents.SetActive(false);
        Contents.transform.localPosition = new Vector2(0, 0);

        // The array is sized from the list even when offline, so OnDisable always has an array to
        // walk; offline it holds only nulls, and Update builds the rows once online.
        listObj = new GameObject[CALVILIO_GameView.listAskLife.Count];

        if (CALVILIO_GameView.pHero.isConnectedInternet())
		{

			for (int i=0; i<CALVILIO_GameView.listAskLife.Count; i++)
			{
				listObj [i] = Instantiate(ObjToBeCloned);
				listObj [i].transform.SetParent(Contents.transform);
				// The index name is the row's key. For example, the third entry becomes "2", which
				// CreateFriendList, HS_CheckAll and ListBtnClick later look up or parse.
				listObj [i].name = i.ToString ();
				listObj [i].SetActive(true);
				// SetParent keeps world transform by default, so the scale is reset to one after
				// parenting.
				listObj[i].transform.localScale = Vector3.one;
				///updated to false, as it is set to true automatically on select.
				CALVILIO_GameView.listAskLife[i].bCheckbox = false;

				ListOfFriendNameTxt = listObj[i].transform.Find ("friendName").GetComponent<Text > ();
				ListOfState = listObj [i].transform.Find ("CheckBox").GetComponent<Image>();
				ListOfTickState = listObj [i].transform.Find ("TickCheckBox").GetComponent<Image > ();

				// bCheckbox was cleared just above, so every row opens unticked.
				if (CALVILIO_GameView.listAskLife [i].bCheckbox == true)
				{
					ListOfTickState.sprite = TickImg;
				}
				else
				{
					ListOfTickState.sprite = WithoutTickImg;
				}

				GameObject contentObjects = Contents.transform.Find(i.ToString ()).gameObject;
				ListOfProfPic = contentObjects.transform.Find ("DP_Pic").GetComponent<Image > ();


				// The name comes from UserFrndsInfo when it holds the user ID; otherwise the row
				// gets a fixed placeholder label.
				if (CALVILIO_GameView.pFacebook.UserFrndsInfo != null && CALVILIO_GameView.pFacebook.UserFrndsInfo.ContainsKey (CALVILIO_GameView.listAskLife[i].userID))
				{
					ListOfFriendNameTxt.text = CALVILIO_GameView.pFacebook.UserFrndsInfo [CALVILIO_GameView.listAskLife[i].userID].userName ;

				}
				else
				{
					ListOfFriendNameTxt.text = "Player";
				}

				if (CALVILIO_GameView.userProfilePicDict != null && CALVILIO_GameView.listAskLife[i].userID != null && CALVILIO_GameView.userProfilePicDict.ContainsKey (CALVILIO_GameView.listAskLife[i].userID))
				{
					// Builds a sprite covering the whole texture, from (0,0) to (width,height),
					// with its pivot at the bottom-left corner.
					ListOfProfPic.sprite = Sprite.Create (CALVILIO_GameView.userProfilePicDict [CALVILIO_GameView.listAskLife[i].userID], new Rect (0.0f, 0.0f, CALVILIO_GameView.userProfilePicDict [CALVILIO_GameView.listAskLife[i].userID].width, CALVILIO_GameView.userProfilePicDict [CALVILIO_GameView.listAskLife[i].userID].height), Vector2.zero);
				}
			}


			// Starting state: check-all is usable, and Ask is disabled because nothing is ticked
			// yet.
			CheckBtn.interactable =  true;
			AskBtn.interactable = false;
		}
		else
		{
			// Offline: both buttons are hidden and the no-internet message is centred. Update
			// later builds the rows if the connection returns.
			CheckBtn.gameObject.SetActive (false);
			AskBtn.gameObject.SetActive (false);
			Contents.SetActive (false);
			statusText.transform.localPosition = new Vector2 (0f, 0f);
			statusText.text = CALVILIO_Constants.NoInternet;
			statusText.enabled = true;
		}

	}

	/// <summary>
	/// Destroys every built row. Null slots and the template are skipped.
	/// </summary>
	void OnDisable () 
	{
		foreach (GameObject clonedObj in listObj) {
			if (clonedObj != null && String.Compare ("ObjToBeCloned", clonedObj.name) != 0) {
				Destroy(clonedObj);
			}
		}

    }

    void Update()
    {

        // Escape closes the panel only when the achievement alert is not showing. If the
        // no-internet alert is up, that alert closes instead and the panel stays open.
        if (Input.GetKeyUp(KeyCode.Escape) && !CALVILIO_GameView.AchievementAlertCanvas.activeInHierarchy)
        {
            if (CALVILIO_GameView.NoInternetConnectionAlert.activeInHierarchy)
            {
                gameViewObj.HS_CloseNoInternetAlert();

            }
           
            else
            {
                HS_CloseAlert(false);

            }
        }

        // CreateFriendList runs every frame while online, so a login finishing or the friend list
        // arriving shows up without reopening the panel.
        if (CALVILIO_GameView.pHero.isConnectedInternet()) 
		{	
			// Opened offline, no rows were built: build them now, as an online opening does.
			if (listObj.Length > 0 && listObj [0] == null)
				OnEnable ();
			CreateFriendList ();
		} 
		else 
		{
			// Going offline while open only moves and shows the status message; rows and buttons
			// keep their current state.
			statusText.transform.localPosition = new Vector2 (0f, 0f);
			statusText.text = CALVILIO_Constants.NoInternet;
	        if (!statusText.enabled)
        		statusText.enabled = true;
		}

    }

	//check if user is not logged-in to fb
	public void CreateFriendList()
	{
		//check is user is logged in to fb
		if (CALVILIO_GameView.pFacebook.isFBLoginSucess ()) //check for login
		{
			// Logged in, the connect button is hidden. Three outcomes follow: the list is ready
			// with friends, the list is ready but too short, or the list is still loading.
			FConnectBtn.SetActive (false);
	
			//time to stall..we need to be
			//accurate with connection problem
			if(CALVILIO_GameView.isFbFriendListCompleted) //check if isFriendListCompleted
			{
				// Buttons are re-shown only if the loading or invite branch hid them.
				if(!CheckBtn.gameObject.activeInHierarchy)//check if asktButton visible.
				{
				
					CheckBtn.gameObject.SetActive(true); //up btn
					AskBtn.gameObject.SetActive(true);
				}
				// Rows appear only once the panel's Animation has stopped, so they do not show
				// during the opening animation.
				if (!Contents.activeInHierarchy && !currAnim.isPlaying) //check if contents not set.
				{
						
						Contents.SetActive (true);
				}


				if(statusText.enabled) // set text
				{
					statusText.enabled = false;
				}
				// Count-1 > 0 needs at least two entries in fbList. With a Count of 1 the test is
				// 0 > 0, so the invite prompt is shown instead.
				if (CALVILIO_GameView.fbList != null && CALVILIO_GameView.fbList.Count-1 >0)
				{
					// Refreshes names and pictures every frame, so late-arriving data appears.
					// This relies on OnEnable having built a row named i for every entry.
					for (int i=0; i<CALVILIO_GameView.listAskLife.Count; i++)
					{
						GameObject contentObjects = Contents.transform.Find(i.ToString ()).gameObject;
						ListOfProfPic = contentObjects.transform.Find ("DP_Pic").GetComponent<Image > ();
						ListOfFriendNameTxt = contentObjects.transform.Find ("friendName").GetComponent<Text > ();

						// fbList is indexed by user ID; a listed friend gone from a refreshed fbList
						// keeps the name shown, as the guarded lookup in OnEnable does.
						if (CALVILIO_GameView.fbList.ContainsKey (CALVILIO_GameView.listAskLife[i].userID))
							ListOfFriendNameTxt.text = CALVILIO_GameView.fbList[CALVILIO_GameView.listAskLife[i].userID].userName;
						if (CALVILIO_GameView.userProfilePicDict != null && CALVILIO_GameView.listAskLife[i].userID != null && CALVILIO_GameView.userProfilePicDict.ContainsKey (CALVILIO_GameView.listAskLife[i].userID))
						{
							CALVILIO_GameView.setProfileSprite(ListOfProfPic, CALVILIO_GameView.userProfilePicDict [CALVILIO_GameView.listAskLife[i].userID]);
						}
					}
				}
				else//means facebook didn't reply alas
				{	
					// Too few friends: the list and buttons are hidden, and the status text above
					// the connect button asks the user to invite.
					CheckBtn.gameObject.SetActive(false);
					AskBtn.gameObject.SetActive(false);
					if (Contents.activeInHierarchy) 
					{
						
						Contents.SetActive (false);
					}
					if (statusText.font != DescFont)
					{
						statusText.font = DescFont;
					}
					statusText.fontSize = 12;
					statusText.resizeTextMaxSize = 16;

					statusText.text = CALVILIO_Constants.InviteAndAsk;
					// This light yellow tint sets the invite prompt apart from the white loading
					// and login messages.
					statusText.color = new Color (0.96f, 0.92f, 0.47f, 1);				
					// A y of 48 lifts the text to leave room for FConnectBtn below it; the loading
					// message stays centred at 0.
					statusText.transform.localPosition = new Vector2 (0f, 48f);
					if (!statusText.enabled) 
					{
						statusText.enabled = true;
					}

					// The same button is reused here as an invite button. HS_FacebookBtn decides
					// what a tap does from the login state.
					FConnectTxt.text = CALVILIO_Constants.Invite;
					CornerLife.SetActive (false);
					FConnectBtn.SetActive (true);

				}
			}
			else //this means facebook is still processing u r request..so stall.
			{
				// Still loading: the list and buttons are hidden, and a centred loading message in
				// loadingFont is shown.
				if (Contents.activeInHierarchy) 
				{
					Contents.SetActive (false);
				}
				CheckBtn.gameObject.SetActive(false);
				AskBtn.gameObject.SetActive(false);

				if (statusText.font != loadingFont)
				{
					statusText.font = loadingFont;
				}
				statusText.fontSize = 12;
				statusText.resizeTextMaxSize = 16;

				statusText.transform.localPosition = new Vector2 (0f, 0f);
				statusText.text = CALVILIO_Constants.Loading;				
				statusText.color = UnityEngine.Color.white;
				if (!statusText.enabled)
				{
					statusText.enabled = true;
				}
			}
		}


		else //facebook not signed in then..no chance for isFriendListCompleted to happen.
		{

			// Not logged in: the list is hidden and FConnectBtn is shown with the connect label,
			// under a raised login prompt.
			if (Contents.activeInHierarchy) 
			{
			
				Contents.SetActive (false);
			}

			CornerLife.SetActive (false);
		
			CheckBtn.gameObject.SetActive (false);
			AskBtn.gameObject.SetActive (false);
            FConnectTxt.text = CALVILIO_Constants.FbConnect;
			FConnectBtn.SetActive (true);
			if (statusText.font != DescFont)
			{
				statusText.font = DescFont;
			}
			statusText.fontSize = 12;
			statusText.resizeTextMaxSize = 16;

			statusText.transform.localPosition = new Vector2 (0f, 48f);
            statusText.text = CALVILIO_Constants.LoginFBContinue;
			statusText.color = UnityEngine.Color.white;
			if (!statusText.enabled) 
			{
				statusText.enabled = true;
			}
		}
	}



	/// <summary>
	/// Restores the home screen buttons and deactivates the panel, which runs OnDisable and
	/// destroys the rows. Escape and send pass false to skip the tap sound.
	/// </summary>
	public void HS_CloseAlert(bool sound = true)
	{
        if (sound)
            CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f);
        HomeScreenManager.Hide8Buttons(false);
        gameObject.SetActive(false);
	}

	////for multiple user select to ask the life


	public void ListBtnClick() //onSelect 
	{
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f);
        // The tapped row is the currently selected object, and its name is its list index; a name
        // that is not numeric would make Int32.Parse throw.
        GameObject ButtonRef = EventSystem.current.currentSelectedGameObject;
        int listIndex = Int32.Parse(ButtonRef.name); //index for checkbox in list

        if (CALVILIO_GameView.listAskLife[listIndex].bCheckbox) // if true tick goes out of visibility
        {
            ButtonRef.transform.Find("TickCheckBox").GetComponent<Image>().sprite = WithoutTickImg;
            CALVILIO_GameView.listAskLife[listIndex].bCheckbox = false;
        }
        else
        {
            ButtonRef.transform.Find("TickCheckBox").GetComponent<Image>().sprite = TickImg; //visibility of tick
            CALVILIO_GameView.listAskLife[listIndex].bCheckbox = true;

        }

        // Recounts all flags after the toggle. For example, with 3 entries and 2 ticked, both
        // buttons are enabled; ticking the third makes 3 == 3 and disables CheckBtn.
        int checkedCount = 0;

        for (int i = 0; i < CALVILIO_GameView.listAskLife.Count; i++)//iterate through the list & check if bCheckbox is true.
        {
            if (CALVILIO_GameView.listAskLife[i].bCheckbox)
            {
                checkedCount++;

            }
        }
        if (checkedCount > 0)//manages the interactiblity of send button.
            AskBtn.interactable = true;

        else
            AskBtn.interactable = false;

        if (checkedCount == CALVILIO_GameView.listAskLife.Count)//managing interactiblity of selectAll button
            CheckBtn.interactable = false;

        else
            CheckBtn.interactable = true;
    }

	/// <summary>
	/// Sets every entry's flag and row tick in one pass, then locks check-all until ListBtnClick
	/// unticks a row.
	/// </summary>
	public void HS_CheckAll()
	{
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f);
        int checkedCount = 0;
        Debug.Log("btn called " + CALVILIO_GameView.listAskLife.Count);

        for (int i = 0; i < CALVILIO_GameView.listAskLife.Count; i++)
        {
            // checkedCount ends equal to the list size, so Ask is enabled whenever the list is not
            // empty.
            checkedCount++;
            CALVILIO_GameView.listAskLife[i].bCheckbox = true;


            GameObject contentObjects = Contents.transform.Find(i.ToString()).gameObject;
            contentObjects.transform.Find("TickCheckBox").GetComponent<Image>().sprite = TickImg;
        }

        if (checkedCount > 0)//manages the interactiblity of send button.
            AskBtn.interactable = true;

        else
            AskBtn.interactable = false;

        CheckBtn.interactable = false;
    }



    /// <summary>
    /// Collects ticked user IDs in list order and sends them as one request, with gameViewObj
    /// handling success and failure. The panel closes whether or not anything was sent.
    /// </summary>
    public void HS_SendBtnEvent() //ask for lives
    {
        List<string> TempLi = new List<string>();
        for (int i = 0; i < CALVILIO_GameView.listAskLife.Count; i++)
        {
            if (CALVILIO_GameView.listAskLife[i].bCheckbox)//check if bcheckbox is true for corresponding item in the list.
            {
                TempLi.Add(CALVILIO_GameView.listAskLife[i].userID);//then add to temp list
            }
        }

        if (TempLi.Count > 0)
        {
            CALVILIO_GameView.pHero.bCanShowAdOnForeGround = false;
            CALVILIO_GameView.pFacebook.AppRequestPassToList("Ask Life", "asked a life", TempLi, "life~Ask~1", gameViewObj.askSucess, gameViewObj.askFailed);
        }
        HS_CloseAlert(false);
    }



	/// <summary>
	/// Offline, only the no-internet alert is shown. Not logged in, it starts a login and closes
	/// the panel. Logged in with friend-list permission, it opens an invite. Logged in without
	/// permission, it sets bInviteReLogin, logs in again and leaves the panel open.
	/// </summary>
	public void HS_FacebookBtn()
	{
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1f);
        if (CALVILIO_GameView.pHero.isConnectedInternet()) {

			if (!CALVILIO_GameView.pFacebook.isFBLoginSucess ()) 
			{

                CALVILIO_GameView.pFacebook.FBLogin(gameViewObj.FBLoginCompleted, gameViewObj.FBLoginFailed);

				CALVILIO_GameView.pHero.bCanShowAdOnForeGround = false;
				if (CALVILIO_GameView.nScreenMode == (int)CALVILIO_GameView.SCRN_MSG.SCR_EXIT || 
					CALVILIO_GameView.nScreenMode == (int)CALVILIO_GameView.SCRN_MSG.SCR_GAMEOVER ||
					CALVILIO_GameView.nScreenMode == (int)CALVILIO_GameView.SCRN_MSG.SCR_INTERMISSION ||
					CALVILIO_GameView.nScreenMode == (int)CALVILIO_GameView.SCRN_MSG.SCR_WIN_2D)
				{
					// On these four screen modes, both leaderboard display states are reset to not
					// displayed and the loading start time is restamped.
					CALVILIO_GameView.nLeaderBoard_Chase_DispState = CALVILIO_GameView.nLeaderBoard_Mission_DispState = (int)LEADERBOARD_STATES.LB_NOT_DISPLAYED;
					CALVILIO_GameView.fLoadingStrtTime = Time.time;
				}
				
				//set the 8 button up
				HomeScreenManager.Hide8Buttons (false);

				gameObject.SetActive (false);
                        

				CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas ("HomeScreen", "FConnect", true);
            } 
			else 
			{
				if (CALVILIO_GameView.pFacebook.HaveFrndListPermission) 
				{
					CALVILIO_GameView.pFacebook.inviteAppRequest( CALVILIO_Constants.AllShare, CALVILIO_GameView.shareMsg + " " + CALVILIO_GameView.shareURL, "Data",gameViewObj.AppInviteSucess, gameViewObj.AppInviteFailed);
				
				} 
				else 
				{

					CALVILIO_GameView.bInviteReLogin = true;

                    CALVILIO_GameView.pFacebook.FBLogin(gameViewObj.FBLoginCompleted, gameViewObj.FBLoginFailed);

                    return;
				}

			}

		} 
		else //no Internet
		{
			CALVILIO_GameView.HS_ShowNoInternetAlert ();
		}
	}


}
