/*
 * Drives the send-a-life popup. It lists friends from the shared CALVILIO_GameView.listSendLife as
 * rows cloned from a hidden template, lets the player tick some or all, and sends a Facebook app
 * request to the ticked user IDs. Awake caches child objects by name, and OnEnable clears the
 * ticks when online and builds the list. Update then calls CreateFriendList every frame while
 * online, so the panel follows login and friend-list loading with no other trigger. Each row is
 * named by its listSendLife index, which is how clicks and Check All map a row back to its entry.
 * Disabling the panel destroys the cloned rows, so each opening rebuilds them.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

using UnityEngine.EventSystems;

public class SendLifeCanvasScript : MonoBehaviour
{

    //Button
    Button SendBtn;
    Button CheckBtn;
    /// <summary>
    /// This object is the Facebook connect button when logged out and the invite button when logged
    /// in with too few friends; CreateFriendList swaps FConnectTxt to match.
    /// </summary>
    GameObject FConnectBtn;
    Text FConnectTxt;
    GameObject CornerLife;
    Text LifeCntTxt;

    //List
    GameObject FriendList;
    public static GameObject ParentForAskFriendsCloneTab;

    //List Str Type
    Text Orig_FriendName;
    /// <summary>
    /// ListOfFriendNameTxt, ListOfState, ListOfTickState and ListOfProfPic are scratch references
    /// that CreateFriendList overwrites for each row it handles.
    /// </summary>
    Text ListOfFriendNameTxt;

    // list Img type
    Image Orig_State;
    Image Orig_TickState;
    Image Orig_ProfPic;

    Image ListOfState;
    Image ListOfTickState;
    Image ListOfProfPic;

    //Sprite
    public Sprite TickImg;
    /// <summary>
    /// TickImg marks a ticked row and WithoutTickImg an unticked one; they are swapped onto each
    /// row's TickCheckBox image.
    /// </summary>
    public Sprite WithoutTickImg;

    /// <summary>
    /// Inactive template row kept under Contents, so Contents holds one child more than the number
    /// of friend rows.
    /// </summary>
    GameObject ObjToBeCloned;
    GameObject Contents;
    GameObject MasterObj;
    /// <summary>
    /// Static, so each Awake overwrites it; the login, invite and send callbacks below are taken
    /// from it.
    /// </summary>
    static CALVILIO_GameView gameViewObj;
    /// <summary>
    /// One message line reused for the no-internet, loading, login and invite prompts; each branch
    /// sets its own font, size, color and position so settings from the previous state do not carry
    /// over.
    /// </summary>
    Text statusText;

    Text sendLifeHeadingText;
    Text sendText;
    Text checkAllText;

    public Font loadingFont;
    public Font DescFont;

    // Use this for initialization
    void Awake()
    {

        // Every lookup uses a fixed child name; if a child is renamed, Find returns null and the
        // following GetComponent or gameObject access throws.
        MasterObj = this.transform.Find("MasterObj").gameObject;
        statusText = MasterObj.transform.Find("StatusText").GetComponent<Text>();
        Contents = MasterObj.transform.Find("FriendsListScroll").transform.Find("Contents").gameObject;
        ObjToBeCloned = Contents.transform.Find("ObjToBeCloned").gameObject;
        // The template stays hidden; each clone is activated on its own.
        ObjToBeCloned.SetActive(false);

        // This needs an object tagged Player that carries CALVILIO_GameView. Otherwise this lookup
        // throws in Awake.
        gameViewObj = GameObject.FindGameObjectWithTag("Player").GetComponent<CALVILIO_GameView>();

        //Button
        sendText = MasterObj.transform.Find("SendBtn").GetComponentInChildren<Text>();
        SendBtn = MasterObj.transform.Find("SendBtn").GetComponent<Button>();

        checkAllText = MasterObj.transform.Find("CheckAll").GetComponentInChildren<Text>();
        CheckBtn = MasterObj.transform.Find("CheckAll").GetComponent<Button>();

        FConnectBtn = MasterObj.transform.Find("FConnectBtn").gameObject;
        FConnectTxt = FConnectBtn.transform.Find("FConnectTxt").GetComponent<Text>();
        CornerLife = FConnectBtn.transform.Find("HeartCorner").gameObject;
        LifeCntTxt = CornerLife.transform.Find("LifeCnt").GetComponent<Text>();
        sendLifeHeadingText = MasterObj.transform.Find("SendFriendsBG").GetComponentInChildren<Text>();
    }

    private void OnEnable()
    {

        sendText.text = CALVILIO_Constants.Send;
        checkAllText.text = CALVILIO_Constants.CheckAll;
        sendLifeHeadingText.text = CALVILIO_Constants.SendLife;

        FConnectBtn.transform.localPosition = new Vector2(0, -16.1f);
        statusText.enabled = true;
        Contents.SetActive(false);
        // Puts the scroll content back at its start so a reopened list begins at the first row.
        Contents.transform.localPosition = new Vector2(0, 0);

        if (CALVILIO_GameView.pHero.isConnectedInternet())
        {
            // Clearing every tick matches the rows about to be created, which get the unticked
            // sprite, and keeps Send disabled until a row is clicked.
            for (int fIndex = 0; fIndex < CALVILIO_GameView.listSendLife.Count; fIndex++)
            {
                CALVILIO_GameView.listSendLife[fIndex].bCheckbox = false;
            }

            CreateFriendList();
            CheckBtn.interactable = true;
            SendBtn.interactable = false;
        }
        else
        {
            // Offline, only the no-internet message shows; CreateFriendList reactivates both
            // buttons once a connection returns and the friends are loaded.
            CheckBtn.gameObject.SetActive(false);
            SendBtn.gameObject.SetActive(false);
            Contents.SetActive(false);

            statusText.transform.localPosition = new Vector2(0, 0);
            statusText.text = CALVILIO_Constants.NoInternet;
            statusText.enabled = true;
        }

    }

    private void OnDisable()
    {

        // Removes every clone but keeps the template, so the row-count check in CreateFriendList
        // starts from zero on the next opening.
        foreach (Transform t in Contents.transform)
        {
            GameObject g = t.gameObject;
            if (string.Compare("ObjToBeCloned", g.name) != 0)
            {
                Destroy(g);
            }
        }

    }

    // Update is called once per frame
    void Update()
    {

        // Escape does nothing while the achievement alert is up; otherwise it closes the
        // no-internet alert if shown, else this panel, without the tap sound.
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

        // Runs every frame while online, so the panel moves from login to loading to list as soon
        // as shared Facebook state changes, and names and pictures are rewritten each frame.
        if (CALVILIO_GameView.pHero.isConnectedInternet())
        {
            CreateFriendList();
        }
        else
        {

            // Only the message is restored here; rows and buttons already shown stay as they are.
            statusText.transform.localPosition = new Vector2(0, 0);
            statusText.text = CALVILIO_Constants.NoInternet;

            if (!statusText.enabled)
            {
                statusText.enabled = true;
            }
        }

    }

    /// <summary>
    /// Picks one of four displays from shared Facebook state: a login prompt when logged out,
    /// loading text while the friend list is incomplete, an invite prompt when fbList has fewer
    /// than two entries, and otherwise the friend rows. Repeated calls create rows only while rows
    /// are fewer than entries, and otherwise just rewrite each row's name and picture.
    /// </summary>
    public void CreateFriendList()
    {

        if (CALVILIO_GameView.pFacebook.isFBLoginSucess())
        {

            FConnectBtn.SetActive(false);

            if (CALVILIO_GameView.isFbFriendListCompleted)
            {

                if (!CheckBtn.gameObject.activeInHierarchy)
                {
                    CheckBtn.gameObject.SetActive(true);
                    SendBtn.gameObject.SetActive(true);
                }

                if (!Contents.activeInHierarchy)
                {
                    Contents.SetActive(true);
                }

                if (statusText.enabled)
                {
                    statusText.enabled = false;
                }

                // Count - 1 > 0 needs at least two fbList entries; with zero or one entry, or a
                // null fbList, the invite prompt shows instead.
                if (CALVILIO_GameView.fbList != null && CALVILIO_GameView.fbList.Count - 1 > 0)
                {

                    for (int fIndex = 0; fIndex < CALVILIO_GameView.listSendLife.Count; fIndex++)
                    {
                        // Subtracting one skips the template. Example: with three entries and no
                        // rows, childCount goes 1, 2, 3 over the first three passes, creating rows
                        // 0, 1 and 2; on later calls 3 < 3 fails and nothing is created.
                        if ((Contents.transform.childCount - 1) < CALVILIO_GameView.listSendLife.Count)
                        {
                            GameObject g = Instantiate(ObjToBeCloned);
                            g.transform.SetParent(Contents.transform);
                            // The row's name is its listSendLife index; ListBtnClick parses it
                            // back, and the Find calls below and in HS_CheckAll look rows up by
                            // it.
                            g.name = fIndex.ToString();
                            g.SetActive(true);
                            // SetParent keeps the world scale by default, so the local scale is
                            // reset to match the content's scale.
                            g.transform.localScale = Vector3.one;

                            ListOfFriendNameTxt = g.transform.Find("friendName").GetComponent<Text>();

                            ListOfState = g.transform.Find("CheckBox").GetComponent<Image>();
                            ListOfTickState = g.transform.Find("TickCheckBox").GetComponent<Image>();

                            // The tick sprite is set only when a row is created; after that,
                            // ListBtnClick and HS_CheckAll change it.
                            if (CALVILIO_GameView.listSendLife[fIndex].bCheckbox == true)
                            {
                                ListOfTickState.sprite = TickImg;
                            }
                            else
                            {
                                ListOfTickState.sprite = WithoutTickImg;
                            }
                        }

                        //Assuming That first object i.e User Data will not be Disturbed.
                        GameObject FriendNameSetter = Contents.transform.Find(fIndex.ToString()).gameObject;

                        ListOfProfPic = FriendNameSetter.transform.Find("DP_Pic").GetComponent<Image>();
                        ListOfFriendNameTxt = FriendNameSetter.transform.Find("friendName").GetComponent<Text>();

                        // fbList is keyed by the userID stored in listSendLife, not by the row
                        // index. A friend gone from a refreshed fbList keeps the name shown.
                        if (CALVILIO_GameView.fbList.ContainsKey(CALVILIO_GameView.listSendLife[fIndex].userID))
                            ListOfFriendNameTxt.text = CALVILIO_GameView.fbList[CALVILIO_GameView.listSendLife[fIndex].userID].userName;

                        // A picture is applied only once userProfilePicDict has an entry for this
                        // userID; until then the row keeps whatever image the template carries.
                        if (CALVILIO_GameView.userProfilePicDict != null && CALVILIO_GameView.listSendLife[fIndex].userID != null 
                            && CALVILIO_GameView.userProfilePicDict.ContainsKey(CALVILIO_GameView.listSendLife[fIndex].userID))
                        {

                            CALVILIO_GameView.setProfileSprite(ListOfProfPic, CALVILIO_GameView.userProfilePicDict[CALVILIO_GameView.listSendLife[fIndex].userID]);
                        }
                    }

                }
                else
                {
                    CheckBtn.gameObject.SetActive(false);
                    SendBtn.gameObject.SetActive(false);
                    if (Contents.activeInHierarchy)
                    {
                        Contents.SetActive(false);
                    }

                    if (statusText.font != DescFont)
                    {
                        statusText.font = DescFont;
                    }

                    // The invite prompt sits higher, at y 48, in DescFont with a pale yellow tint,
                    // above the connect button that now reads Invite.
                    statusText.fontSize = 12;
                    statusText.resizeTextMaxSize = 16;
                    statusText.text = CALVILIO_Constants.InviteAndAsk;
                    statusText.color = new Color(0.96f, 0.92f, 0.47f, 1f);
                    statusText.transform.localPosition = new Vector2(0, 48f);

                    if (!statusText.enabled)
                    {
                        statusText.enabled = true;
                    }

                    // Because the player is logged in here, HS_FacebookBtn treats a press as an
                    // invite rather than a login.
                    FConnectTxt.text = CALVILIO_Constants.Invite;
                    CornerLife.SetActive(false);
                    FConnectBtn.SetActive(true);

                }

            }
            else
            {

                // While the friend list is still loading, the rows and buttons are hidden and a
                // centered white loading message shows until isFbFriendListCompleted turns true on
                // a later frame.
                if (Contents.activeInHierarchy)
                {
                    Contents.SetActive(false);
                }
                CheckBtn.gameObject.SetActive(false);
                SendBtn.gameObject.SetActive(false);
                if (statusText.font != loadingFont)
                {
                    statusText.font = loadingFont;
                }

                statusText.fontSize = 12;
                statusText.resizeTextMaxSize = 16;
                statusText.transform.localPosition = new Vector2(0, 0);
                statusText.text = CALVILIO_Constants.Loading;
                statusText.color = Color.white;

                if (!statusText.enabled)
                {
                    statusText.enabled = true;
                }

            }

        }
        else
        {

            // Logged out: the connect button asks for a Facebook login, with the prompt raised to
            // y 48 above it.
            if (Contents.activeInHierarchy)
            {
                Contents.SetActive(false);
            }
            CornerLife.SetActive(false);
            CheckBtn.gameObject.SetActive(false);
            SendBtn.gameObject.SetActive(false);
            FConnectTxt.text = CALVILIO_Constants.FbConnect;
            FConnectBtn.SetActive(true);

            if (statusText.font != DescFont)
            {
                statusText.font = DescFont;
            }

            statusText.fontSize = 12;
            statusText.resizeTextMaxSize = 16;
            statusText.transform.localPosition = new Vector2(0, 48f);
            statusText.text = CALVILIO_Constants.LoginFBContinue;
            statusText.color = Color.white;

            if (!statusText.enabled)
            {
                statusText.enabled = true;
            }
        }
    }

    /// <summary>
    /// Deactivating the panel runs OnDisable, which destroys the rows; Escape and Send pass false
    /// to skip the tap sound.
    /// </summary>
    public void HS_CloseAlert(bool sound = true)
    {
        if (sound)
        {
            CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);
        }

        HomeScreenManager.Hide8Buttons(false);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// The selected object must be the row itself, since its name is parsed as the listSendLife
    /// index; a non-numeric name makes int.Parse throw.
    /// </summary>
    public void ListBtnClick()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);
        GameObject currentSelectedObj = EventSystem.current.currentSelectedGameObject;
        int fListIndex = int.Parse(currentSelectedObj.name);

        if (CALVILIO_GameView.listSendLife[fListIndex].bCheckbox)
        {
            currentSelectedObj.transform.Find("TickCheckBox").GetComponent<Image>().sprite = WithoutTickImg;
            CALVILIO_GameView.listSendLife[fListIndex].bCheckbox = false;
        }
        else
        {
            currentSelectedObj.transform.Find("TickCheckBox").GetComponent<Image>().sprite = TickImg;
            CALVILIO_GameView.listSendLife[fListIndex].bCheckbox = true;
        }

        // Recounts all ticks after the toggle. Example with three entries: ticking the last of
        // three gives 3, enabling Send and disabling Check All; unticking one gives 2 and enables
        // Check All again; unticking all disables Send.
        int checkedCount = 0;

        for (int fIndex = 0; fIndex < CALVILIO_GameView.listSendLife.Count; fIndex++)
        {
            if (CALVILIO_GameView.listSendLife[fIndex].bCheckbox == true)
            {
                checkedCount++;
            }
        }

        if (checkedCount > 0)
        {
            SendBtn.interactable = true;
        }
        else
        {
            SendBtn.interactable = false;
        }

        if (checkedCount == CALVILIO_GameView.listSendLife.Count)
        {
            CheckBtn.interactable = false;
        }
        else
        {
            CheckBtn.interactable = true;
        }

    }

    /// <summary>
    /// Ticks every entry and its row, found by index name; each entry needs a row, or Find returns
    /// null and the gameObject access throws. With an empty list the count stays 0 and Send stays
    /// disabled, while Check All is disabled either way.
    /// </summary>
    public void HS_CheckAll()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);
        int checkedCount = 0;

        Debug.Log("btn called " + CALVILIO_GameView.listSendLife.Count);
        for (int fIndex = 0; fIndex < CALVILIO_GameView.listSendLife.Count; fIndex++)
        {
            checkedCount++;
            CALVILIO_GameView.listSendLife[fIndex].bCheckbox = true;

            GameObject rowObj = Contents.transform.Find(fIndex.ToString()).gameObject;

            rowObj.transform.Find("TickCheckBox").GetComponent<Image>().sprite = TickImg;
        }

        if (checkedCount > 0)
        {
            SendBtn.interactable = true;
        }
        else
        {
            SendBtn.interactable = false;
        }

        CheckBtn.interactable = false;

    }

    /// <summary>
    /// Collects the user IDs of ticked entries in list order and sends one app request to them all,
    /// with the success and failure callbacks on gameViewObj. The panel closes whether or not
    /// anything was sent, with no tap sound.
    /// </summary>
    public void HS_SendBtnEvent()
    {

        List<string> fsendLife = new List<string>();

        for (int fIndex = 0; fIndex < CALVILIO_GameView.listSendLife.Count; fIndex++)
        {
            if (CALVILIO_GameView.listSendLife[fIndex].bCheckbox == true)
            {
                fsendLife.Add(CALVILIO_GameView.listSendLife[fIndex].userID);
            }
        }

        if (fsendLife.Count > 0)
        {
            CALVILIO_GameView.pHero.bCanShowAdOnForeGround = false;
            CALVILIO_GameView.pFacebook.AppRequestPassToList("Send Life", "sent a life", fsendLife, "life~Send~1", gameViewObj.sendSucess, gameViewObj.sendFailed);

        }

        HS_CloseAlert(false);
    }

    /// <summary>
    /// Handles the shared connect/invite button. Logged out, it starts a Facebook login and closes
    /// the panel; logged in, it sends an invite if the friend-list permission is granted, or else
    /// logs in again with bInviteReLogin set; offline, it shows the no-internet alert.
    /// </summary>
    public void HS_FacebookBtn()
    {

        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f, false);

        if (CALVILIO_GameView.pHero.isConnectedInternet())
        {

            if (!CALVILIO_GameView.pFacebook.isFBLoginSucess())
            {
                CALVILIO_GameView.bProcessDeleteAppReqCall = true;
                CALVILIO_GameView.pFacebook.FBLogin(gameViewObj.FBLoginCompleted, gameViewObj.FBLoginFailed);
                CALVILIO_GameView.pHero.bCanShowAdOnForeGround = false;
                // Only on these four screens are both leaderboard display states reset to not
                // displayed and the loading start time recorded.
                if (CALVILIO_GameView.nScreenMode == (int)CALVILIO_GameView.SCRN_MSG.HomeScreen || CALVILIO_GameView.nScreenMode == (int)CALVILIO_GameView.SCRN_MSG.GameResult || CALVILIO_GameView.nScreenMode == (int)CALVILIO_GameView.SCRN_MSG.GameInProgress || CALVILIO_GameView.nScreenMode == (int)CALVILIO_GameView.SCRN_MSG.Leaderboard)
                {
                    CALVILIO_GameView.nLeaderBoard_Chase_DispState = CALVILIO_GameView.nLeaderBoard_Mission_DispState = (int)LEADERBOARD_STATES.LB_NOT_DISPLAYED;
                    CALVILIO_GameView.fLoadingStrtTime = Time.time;
                }

                HomeScreenManager.Hide8Buttons(false);
                this.gameObject.SetActive(false);

                // Records the connect press for analytics after the panel has been closed.
                CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("HomeScreen", "FConnect", true);
            }
            else
            {
                if (CALVILIO_GameView.pFacebook.HaveFrndListPermission)
                {
                    CALVILIO_GameView.pFacebook.inviteAppRequest(CALVILIO_Constants.AllShare, CALVILIO_GameView.shareMsg + " " + CALVILIO_GameView.shareURL, "Data", gameViewObj.AppInviteSucess, gameViewObj.AppInviteFailed);
                }
                else
                {
                    CALVILIO_GameView.bInviteReLogin = true;
                    CALVILIO_GameView.pFacebook.FBLogin(gameViewObj.FBLoginCompleted, gameViewObj.FBLoginFailed);

                }
            }
        }
        else
        {
            CALVILIO_GameView.HS_ShowNoInternetAlert();
        }
    }

}
