/*
 * Runs the mail box screen. On enable it builds one cloned row under Contents for each pending
 * request in the shared CALVILIO_GameView.listAskSend. After that, Update calls CreateFriendList
 * every frame while online, and that method either builds the rows, refreshes their names and
 * pictures, or swaps in the loading, no-messages, invite or Facebook-login prompt. Each row is
 * named by its list index; ListBtnClick and HS_CheckAll read that name back to toggle the entry's
 * bCheckbox, which also decides whether Accept and Check All can be clicked. When Facebook is
 * logged in, closing the screen sets bMailBoxisLoading and calls ProcessAppRequest, and OnDisable
 * destroys the rows so CreateFriendList can rebuild them once loading ends.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mail box screen: builds one row per entry in CALVILIO_GameView.listAskSend under Contents, tracks the
/// ticked rows and switches between the list, the connect/invite prompt and the no-internet text.
/// </summary>
public class MailBoxCanvasScript : MonoBehaviour
{
    /// <summary>
    /// Accept can be clicked only while at least one entry is ticked; ListBtnClick and HS_CheckAll
    /// recount the ticks to set this.
    /// </summary>
    Button AcceptBtn;
    /// <summary>
    /// Check All is disabled once every entry is ticked and enabled again as soon as any entry is
    /// unticked.
    /// </summary>
    Button CheckBtn;

    /// <summary>
    /// One button serves both Facebook login and invite. CreateFriendList switches its label
    /// between FbConnect and Invite, but HS_FacebookBtn picks the action from the login state, not
    /// from the label.
    /// </summary>
    GameObject FConnectBtn;
    Text FConnectTxt;
    GameObject CornerLife;
    Text LifeCntTxt;

    GameObject FriendList;
    public static GameObject ParentForAskFriendsCloneTab;
    /// <summary>
    /// The ListOf* fields are scratch references that are overwritten for each row as it is filled,
    /// so they only hold the last row touched.
    /// </summary>
    Text Orig_FriendName, ListOfFriendNameTxt, ListOfFriendDescTxt;
    Image Orig_State, Orig_TickState, Orig_ProfPic, ListOfState, ListOfTickState, ListOfProfPic;
    /// <summary>
    /// These are the sprites for the ticked and unticked states, and each row's TickCheckBox image
    /// is kept in step with its entry's bCheckbox.
    /// </summary>
    public Sprite TickImg, WithoutTickImg;

    /// <summary>
    /// ObjToBeCloned is the inactive template child of Contents. Because of it, Contents has one
    /// child even when there are no rows, which is why CreateFriendList treats a childCount of 1 or
    /// less as "no rows built".
    /// </summary>
    GameObject ObjToBeCloned, Contents, MasterObj;

    /// <summary>
    /// This is found through the object tagged Player, and it supplies the accept, alert and login
    /// callbacks used by the handlers below.
    /// </summary>
    static CALVILIO_GameView gameViewObj;
    Text statusText, mailBoxHeadingText, acceptText, checkAllText, NoNewMsg;

    /// <summary>
    /// loadingFont is used for the Loading text, and DescFont is used for the login and invite
    /// prompts.
    /// </summary>
    public Font loadingFont, DescFont;

    /// <summary>
    /// Holds the rows created for the current opening, at the same index as their listAskSend
    /// entry; OnDisable destroys them.
    /// </summary>
    GameObject[] listObj;

    void Awake()
    {
        // Every lookup here is by child name, so renaming a child in the scene makes Awake throw a
        // null reference.
        MasterObj = transform.Find("MasterObj").gameObject;

        statusText = MasterObj.transform.Find("StatusText").GetComponent<Text>();
        Contents = MasterObj.transform.Find("FriendsListScroll").transform.Find("Contents").gameObject;
        ObjToBeCloned = Contents.transform.Find("ObjToBeCloned").gameObject;
        // The template is hidden so it never shows as a row; each clone is activated explicitly
        // after it is parented.
        ObjToBeCloned.SetActive(false);

        gameViewObj = GameObject.FindGameObjectWithTag("Player").GetComponent<CALVILIO_GameView>();


        acceptText = MasterObj.transform.Find("AcceptBtn").GetComponentInChildren<Text>();
        AcceptBtn = MasterObj.transform.Find("AcceptBtn").GetComponent<Button>();

        checkAllText = MasterObj.transform.Find("CheckAll").GetComponentInChildren<Text>();
        CheckBtn = MasterObj.transform.Find("CheckAll").GetComponent<Button>();

        FConnectBtn = MasterObj.transform.Find("FConnectBtn").gameObject;
        FConnectTxt = FConnectBtn.transform.Find("FConnectTxt").GetComponent<Text>();
        CornerLife = FConnectBtn.transform.Find("HeartCorner").gameObject;
        LifeCntTxt = CornerLife.transform.Find("LifeCnt").GetComponent<Text>();

        mailBoxHeadingText = MasterObj.transform.Find("MailBoxBG").GetComponentInChildren<Text>();

        NoNewMsg = MasterObj.transform.Find("NoNewMsg").GetComponent<Text>();
    }

    // Use this for initialization
    void OnEnable()
    {
        // The labels are reset every time the screen opens.
        NoNewMsg.text = CALVILIO_Constants.NoNewMsgs;

        acceptText.text = CALVILIO_Constants.Accept;
        checkAllText.text = CALVILIO_Constants.CheckAll;

        mailBoxHeadingText.text = CALVILIO_Constants.MailBox;
        FConnectBtn.transform.localPosition = new Vector2(0, -16.1f);
        statusText.enabled = true;

        // The array is sized to the current count even when no rows are built (offline or still
        // loading). In that case every slot stays null and OnDisable skips them all.
        listObj = new GameObject[CALVILIO_GameView.listAskSend.Count];

        if (CALVILIO_GameView.pHero.isConnectedInternet())
        {
            // While bMailBoxisLoading is true the loop body never runs, and building is left to
            // CreateFriendList. For example, with 3 requests still loading, listObj holds 3 nulls.
            for (int i = 0; i < CALVILIO_GameView.listAskSend.Count && !CALVILIO_GameView.bMailBoxisLoading; i++)
            {
                listObj[i] = Instantiate(ObjToBeCloned);
                listObj[i].transform.SetParent(Contents.transform);
                // The index becomes the row's name. Find(i.ToString()) below and int.Parse in
                // ListBtnClick both depend on this name being unique under Contents.
                listObj[i].name = i.ToString();
                listObj[i].SetActive(true);
                listObj[i].transform.localScale = Vector3.one;

                // Every entry starts unticked each time the screen opens, so the branch below
                // picks the unticked sprite.
                CALVILIO_GameView.listAskSend[i].bCheckbox = false;

                ListOfFriendNameTxt = listObj[i].transform.Find("friendName").GetComponent<Text>();
                ListOfFriendDescTxt = listObj[i].transform.Find("frienddesc").GetComponent<Text>();

                ListOfState = listObj[i].transform.Find("CheckBox").GetComponent<Image>();
                ListOfTickState = listObj[i].transform.Find("TickCheckBox").GetComponent<Image>();

                if (CALVILIO_GameView.listAskSend[i].bCheckbox)
                {
                    ListOfTickState.sprite = TickImg;
                }
                else
                {
                    ListOfTickState.sprite = WithoutTickImg;
                }

                // Finds the clone that was just parented, using the name given to it above.
                GameObject Item = Contents.transform.Find(i.ToString()).gameObject;
                ListOfProfPic = Item.transform.Find("DP_Pic").GetComponent<Image>();

                // The name falls back to "Player" when the friends info is missing or has no entry
                // for this userID.
                if (CALVILIO_GameView.pFacebook.UserFrndsInfo != null && CALVILIO_GameView.pFacebook.UserFrndsInfo.ContainsKey(CALVILIO_GameView.listAskSend[i].userID))
                {
                    ListOfFriendNameTxt.text = CALVILIO_GameView.pFacebook.UserFrndsInfo[CALVILIO_GameView.listAskSend[i].userID].userName;
                }

                else
                {
                    ListOfFriendNameTxt.text = "Player";
                }

                ListOfFriendDescTxt.text = CALVILIO_GameView.listAskSend[i].Draw_msg;

                if (CALVILIO_GameView.userProfilePicDict != null)
                {
                    if (CALVILIO_GameView.listAskSend[i].userID != null)
                    {
                        if (CALVILIO_GameView.userProfilePicDict.ContainsKey(CALVILIO_GameView.listAskSend[i].userID))
                        {
                            // Makes a sprite that covers the whole texture with its pivot at the
                            // bottom-left corner; a 50×50 texture gives Rect(0, 0, 50, 50).
                            ListOfProfPic.sprite = Sprite.Create(CALVILIO_GameView.userProfilePicDict[CALVILIO_GameView.listAskSend[i].userID], new Rect(0, 0, CALVILIO_GameView.userProfilePicDict[CALVILIO_GameView.listAskSend[i].userID].width, CALVILIO_GameView.userProfilePicDict[CALVILIO_GameView.listAskSend[i].userID].height), Vector2.zero);
                        }
                    }
                }
            }

            // While the requests are still loading no rows are built above; CreateFriendList builds
            // them from the refreshed list once it arrives. With rows already built, Contents holds
            // more than the template child, so this call skips rebuilding and only refreshes the
            // layout state.
            CreateFriendList();

            // No row is ticked yet, so Accept starts disabled and Check All enabled.
            CheckBtn.interactable = true;
            AcceptBtn.interactable = false;
        }

        else
        {
            // Offline, the buttons and list are hidden and the status text is centred with the
            // no-internet message.
            CheckBtn.gameObject.SetActive(false);
            AcceptBtn.gameObject.SetActive(false);
            Contents.SetActive(false);
            statusText.transform.localPosition = new Vector2(0, 0);
            statusText.text = CALVILIO_Constants.NoInternet;
            statusText.enabled = true;
            
        }
    }

    void OnDisable()
    {
        // Skips null slots and the template. Destroying the clones lets Contents fall back to only
        // the template, so the next CreateFriendList pass rebuilds the rows from the current list.
        foreach (GameObject item in listObj)
        {
            if (item != null && string.Compare("ObjToBeCloned", item.name) != 0)
            {
                Destroy(item);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Escape is ignored while the achievement alert is showing. Otherwise it closes the
        // no-internet alert if that is open, and if not, closes the mail box without a tap sound.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (!CALVILIO_GameView.AchievementAlertCanvas.activeInHierarchy)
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

        }

        // While online the list state is re-evaluated every frame. Offline, only the status text
        // switches to the no-internet message and the rows stay as they are.
        if (CALVILIO_GameView.pHero.isConnectedInternet())
        {
            CreateFriendList();
        }

        else
        {
            statusText.transform.localPosition = new Vector2(0, 0);
            statusText.text = CALVILIO_Constants.NoInternet;
            if (!statusText.enabled)
            {
                statusText.enabled = true;
            }
        }
    }

    /// <summary>
    /// Picks one of three layouts: not logged in gives the login prompt; logged in with requests
    /// builds the rows once and then refreshes them or shows Loading; logged in with no requests
    /// gives the no-messages and invite prompt.
    /// </summary>
    public void CreateFriendList()
    {
        if (CALVILIO_GameView.pFacebook.isFBLoginSucess())
        {
            // Rows are built only when the list has entries, loading has finished and Contents
            // holds just the template. For example, the template plus 4 rows gives a childCount of
            // 5, which skips the build and falls through to the refresh branch.
            if (CALVILIO_GameView.listAskSend != null && CALVILIO_GameView.listAskSend.Count > 0 && !CALVILIO_GameView.bMailBoxisLoading && Contents.transform.childCount <= 1)
            {
                Debug.Log("called 1");

                // Replaces listObj with a new array sized to the current list, so OnDisable later
                // destroys exactly these rows.
                listObj = new GameObject[CALVILIO_GameView.listAskSend.Count];

                Debug.Log("called 2");

                for (int i = 0; i < CALVILIO_GameView.listAskSend.Count; i++)
                {
                    Debug.Log("called 123 val = " + i);

                    listObj[i] = Instantiate(ObjToBeCloned);
                    listObj[i].transform.SetParent(Contents.transform);
                    listObj[i].name = i.ToString();
                    listObj[i].SetActive(true);
                    listObj[i].transform.localScale = Vector3.one;

                    CALVILIO_GameView.listAskSend[i].bCheckbox = false;

                    ListOfFriendNameTxt = listObj[i].transform.Find("friendName").GetComponent<Text>();
                    ListOfFriendDescTxt = listObj[i].transform.Find("frienddesc").GetComponent<Text>();

                    ListOfState = listObj[i].transform.Find("CheckBox").GetComponent<Image>();
                    ListOfTickState = listObj[i].transform.Find("TickCheckBox").GetComponent<Image>();

                    if (CALVILIO_GameView.listAskSend[i].bCheckbox)
                    {
                        ListOfTickState.sprite = TickImg;
                    }
                    else
                    {
                        ListOfTickState.sprite = WithoutTickImg;
                    }

                    Debug.Log("called 567 val = " + i);

                    GameObject Item = Contents.transform.Find(i.ToString()).gameObject;
                    ListOfProfPic = Item.transform.Find("DP_Pic").GetComponent<Image>();

                    if (CALVILIO_GameView.pFacebook.UserFrndsInfo != null && CALVILIO_GameView.pFacebook.UserFrndsInfo.ContainsKey(CALVILIO_GameView.listAskSend[i].userID))
                    {
                        ListOfFriendNameTxt.text = CALVILIO_GameView.pFacebook.UserFrndsInfo[CALVILIO_GameView.listAskSend[i].userID].userName;
                    }

                    else
                    {
                        ListOfFriendNameTxt.text = "Player";
                    }

                    ListOfFriendDescTxt.text = CALVILIO_GameView.listAskSend[i].Draw_msg;

                    if (CALVILIO_GameView.userProfilePicDict != null)
                    {
                        if (CALVILIO_GameView.listAskSend[i].userID != null)
                        {
                            if (CALVILIO_GameView.userProfilePicDict.ContainsKey(CALVILIO_GameView.listAskSend[i].userID))
                            {
                                ListOfProfPic.sprite = Sprite.Create(CALVILIO_GameView.userProfilePicDict[CALVILIO_GameView.listAskSend[i].userID], new Rect(0, 0, CALVILIO_GameView.userProfilePicDict[CALVILIO_GameView.listAskSend[i].userID].width, CALVILIO_GameView.userProfilePicDict[CALVILIO_GameView.listAskSend[i].userID].height), Vector2.zero);
                            }
                        }
                    }
                }

                CheckBtn.interactable = true;
                AcceptBtn.interactable = false;

                Debug.Log("called 5");
                // The loading flag is cleared once the rows exist.
                CALVILIO_GameView.bMailBoxisLoading = false;
            }

            else if (CALVILIO_GameView.listAskSend != null && CALVILIO_GameView.listAskSend.Count > 0)
            {
                // Rows are already built; this branch hides the prompts and reveals the list, or
                // shows the loading text while the requests are fetched again.
                if (NoNewMsg.gameObject.activeInHierarchy)
                {
                    NoNewMsg.gameObject.SetActive(false);
                }

                // The connect/invite button stays hidden while there are requests to show.
                FConnectBtn.SetActive(false);

                if (!CALVILIO_GameView.bMailBoxisLoading)
                {
                    if (!CheckBtn.gameObject.activeInHierarchy)
                    {
                        CheckBtn.gameObject.SetActive(true);
                        AcceptBtn.gameObject.SetActive(true);
                    }

                    if (!Contents.activeInHierarchy)
                    {
                        Contents.SetActive(true);
                    }

                    // The invite text and style are prepared here, but the status text is hidden
                    // while the list is visible.
                    statusText.color = new Color(0.96f, 0.92f, 0.47f, 1f);
                    statusText.fontSize = 12;
                    statusText.resizeTextMaxSize = 16;
                    statusText.transform.localPosition = new Vector2(0, 31.8f);
                    statusText.text = CALVILIO_Constants.InviteAndAsk;

                    if (statusText.enabled)
                    {
                        statusText.enabled = false;
                    }

                    // This refresh loop rewrites each row's name, description and picture every
                    // frame, so data that arrives after the rows were built still shows.
                    if (CALVILIO_GameView.listAskSend != null && CALVILIO_GameView.listAskSend.Count > 0)
                    {
                        for (int i = 0; i < CALVILIO_GameView.listAskSend.Count; i++)
                        {
                            // Each index from 0 to Count-1 must have a row under Contents with
                            // that name, as set when the rows were built.
                            GameObject Item = Contents.transform.Find(i.ToString()).gameObject;
                            ListOfProfPic = Item.transform.Find("DP_Pic").GetComponent<Image>();
                            ListOfFriendNameTxt = Item.transform.Find("friendName").GetComponent<Text>();
                            ListOfFriendDescTxt = Item.transform.Find("frienddesc").GetComponent<Text>();

                            if (CALVILIO_GameView.pFacebook.UserFrndsInfo != null && CALVILIO_GameView.pFacebook.UserFrndsInfo.ContainsKey(CALVILIO_GameView.listAskSend[i].userID))
                            {
                                ListOfFriendNameTxt.text = CALVILIO_GameView.pFacebook.UserFrndsInfo[CALVILIO_GameView.listAskSend[i].userID].userName;
                            }

                            else
                            {
                                ListOfFriendNameTxt.text = "Player";
                            }

                            ListOfFriendDescTxt.text = CALVILIO_GameView.listAskSend[i].Draw_msg;

                            if (CALVILIO_GameView.userProfilePicDict != null)
                            {
                                if (CALVILIO_GameView.listAskSend[i].userID != null)
                                {
                                    if (CALVILIO_GameView.userProfilePicDict.ContainsKey(CALVILIO_GameView.listAskSend[i].userID))
                                    {
                                        // In this branch the picture is set through
                                        // setProfileSprite rather than Sprite.Create.
                                        CALVILIO_GameView.setProfileSprite(ListOfProfPic, CALVILIO_GameView.userProfilePicDict[CALVILIO_GameView.listAskSend[i].userID]);
                                    }
                                }
                            }
                        }
                    }

                    else
                    {
                        CheckBtn.gameObject.SetActive(false);
                        AcceptBtn.gameObject.SetActive(false);

                        if (Contents.activeInHierarchy)
                        {
                            Contents.SetActive(false);
                        }

                        if (!statusText.enabled)
                        {
                            statusText.enabled = true;
                        }

                        FConnectTxt.text = CALVILIO_Constants.Invite;
                        CornerLife.SetActive(false);
                        FConnectBtn.SetActive(true);
                    }
                }

                else
                {
                    // While the requests are being fetched, the list and buttons are hidden and a
                    // centred white Loading text in loadingFont is shown.
                    if (Contents.activeInHierarchy)
                    {
                        Contents.SetActive(false);
                    }

                    CheckBtn.gameObject.SetActive(false);
                    AcceptBtn.gameObject.SetActive(false);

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
                // With no requests, NoNewMsg is shown, the status text carries the invite hint,
                // and the shared button is labelled Invite with the heart corner hidden.
                CheckBtn.gameObject.SetActive(false);
                AcceptBtn.gameObject.SetActive(false);

                if (!NoNewMsg.gameObject.activeInHierarchy)
                {
                    NoNewMsg.gameObject.SetActive(true);
                }


                if (Contents.activeInHierarchy)
                {
                    Contents.SetActive(false);
                }

                if (statusText.font != DescFont)
                {
                    statusText.font = DescFont;
                }

                statusText.color = new Color(0.96f, 0.92f, 0.47f, 1f);
                statusText.fontSize = 12;
                statusText.resizeTextMaxSize = 16;
                statusText.transform.localPosition = new Vector2(0, 31.8f);
                statusText.text = CALVILIO_Constants.InviteAndAsk;

                if (statusText.enabled)
                {
                    statusText.enabled = true;
                }

                FConnectTxt.text = CALVILIO_Constants.Invite;
                CornerLife.SetActive(false);
                FConnectBtn.SetActive(true);
            }
        }

        else
        {
            // When not logged in, the login prompt sits at y 48, above the connect button reset to
            // y -16.1.
            if (NoNewMsg.gameObject.activeInHierarchy)
            {
                NoNewMsg.gameObject.SetActive(false);
            }

            FConnectBtn.transform.localPosition = new Vector2(0, -16.1f);
            if (Contents.activeInHierarchy)
            {
                Contents.SetActive(false);
            }

            CornerLife.SetActive(false);
            CheckBtn.gameObject.SetActive(false);
            AcceptBtn.gameObject.SetActive(false);

            FConnectTxt.text = CALVILIO_Constants.FbConnect;
            FConnectBtn.SetActive(true);



            if (statusText.font != DescFont)
            {
                statusText.font = DescFont;
            }

            statusText.color = Color.white;
            statusText.fontSize = 12;
            statusText.resizeTextMaxSize = 16;
            statusText.transform.localPosition = new Vector2(0, 48);
            statusText.text = CALVILIO_Constants.LoginFBContinue;

            if (!statusText.enabled)
            {
                statusText.enabled = true;
            }

        }
    }

    /// <summary>
    /// Escape and Send pass sound = false; Send does so because it has already played the tap
    /// sound. When logged in and bProcessDeleteAppReqCall is not set, this marks the mail box as
    /// loading and starts ProcessAppRequest before restoring the home buttons. Deactivating the
    /// object then runs OnDisable.
    /// </summary>
    public void HS_CloseAlert(bool sound = true)
    {
        if (sound)
        {
            CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f);
        }

        if (CALVILIO_GameView.pFacebook.isFBLoginSucess())
        {
            if (!CALVILIO_GameView.bProcessDeleteAppReqCall)
            {
                CALVILIO_GameView.bMailBoxisLoading = true;
                CALVILIO_GameView.pFacebook.ProcessAppRequest(CALVILIO_GameView.ProcessAppRequestComplete);
            }
        }

        HomeScreenManager.Hide8Buttons(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The clicked row comes from the EventSystem's current selection, so this handler must sit on
    /// a row's root object, whose name is its index. It toggles that entry and then recounts all
    /// ticks. For example, with 3 entries and 2 ticked, both Accept and Check All are enabled; with
    /// all 3 ticked, Check All is disabled.
    /// </summary>
    public void ListBtnClick()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f);
        GameObject clickedRow = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
        int mIdx = int.Parse(clickedRow.name);
        if (CALVILIO_GameView.listAskSend[mIdx].bCheckbox)
        {
            clickedRow.transform.Find("TickCheckBox").GetComponent<Image>().sprite = WithoutTickImg;
            CALVILIO_GameView.listAskSend[mIdx].bCheckbox = false;
        }

        else
        {
            clickedRow.transform.Find("TickCheckBox").GetComponent<Image>().sprite = TickImg;
            CALVILIO_GameView.listAskSend[mIdx].bCheckbox = true;
        }

        int checkedCount = 0;
        for (int i = 0; i < CALVILIO_GameView.listAskSend.Count; i++)
        {
            if (CALVILIO_GameView.listAskSend[i].bCheckbox)
            {
                checkedCount += 1;
            }
        }

        if (checkedCount > 0)
        {
            AcceptBtn.interactable = true;
        }
        else
        {
            AcceptBtn.interactable = false;
        }

        if (checkedCount == CALVILIO_GameView.listAskSend.Count)
        {
            CheckBtn.interactable = false;
        }
        else
        {
            CheckBtn.interactable = true;
        }
    }

    /// <summary>
    /// Ticks every row. With an empty list checkedCount stays 0, so Accept remains disabled.
    /// </summary>
    public void HS_CheckAll()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f);
        int checkedCount = 0;
        for (int i = 0; i < CALVILIO_GameView.listAskSend.Count; i++)
        {
            checkedCount += 1;
            CALVILIO_GameView.listAskSend[i].bCheckbox = true;

            // This relies on a row existing for every index, named as it was at build time.
            GameObject Item = Contents.transform.Find(i.ToString()).gameObject;

            Item.transform.Find("TickCheckBox").GetComponent<Image>().sprite = TickImg;
        }

        if (checkedCount > 0)
        {
            AcceptBtn.interactable = true;
        }
        else
        {
            AcceptBtn.interactable = false;
        }

        // Check All is disabled here even when the list is empty.
        CheckBtn.interactable = false;
    }

    public void HS_SendBtnEvent()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f);
        // Runs the game view's accept handler before closing. Close gets false because the tap
        // sound was already played above.
        gameViewObj.MailBoxAcceptEvent();
        HS_CloseAlert(false);
    }

    /// <summary>
    /// Offline, this shows the no-internet alert. Logged out, it starts the login, clears
    /// bCanShowAdOnForeGround, resets both leaderboard display states for the listed screen modes,
    /// and closes the mail box. Logged in, it sends an invite if friend-list permission is granted;
    /// otherwise it sets bInviteReLogin and logs in again.
    /// </summary>
    public void HS_FacebookBtn()
    {
        CALVILIO_GameView.pHero.playSound(CALVILIO_Sound_Enums.ID_TapButton_1, 1.0f);
        if (CALVILIO_GameView.pHero.isConnectedInternet())
        {
            if (!CALVILIO_GameView.pFacebook.isFBLoginSucess())
            {
                CALVILIO_GameView.pFacebook.FBLogin(gameViewObj.FBLoginCompleted, gameViewObj.FBLoginFailed);

                CALVILIO_GameView.pHero.bCanShowAdOnForeGround = false;

                if (CALVILIO_GameView.nScreenMode == (int)CALVILIO_GameView.SCRN_MSG.HomeScreen || CALVILIO_GameView.nScreenMode == (int)CALVILIO_GameView.SCRN_MSG.GameResult || CALVILIO_GameView.nScreenMode == (int)CALVILIO_GameView.SCRN_MSG.GameInProgress || CALVILIO_GameView.nScreenMode == (int)CALVILIO_GameView.SCRN_MSG.Leaderboard)
                {
                    CALVILIO_GameView.nLeaderBoard_Chase_DispState = (int)LEADERBOARD_STATES.LB_NOT_DISPLAYED;
                    CALVILIO_GameView.nLeaderBoard_Mission_DispState = (int)LEADERBOARD_STATES.LB_NOT_DISPLAYED;
                    CALVILIO_GameView.fLoadingStrtTime = Time.time;
                }

                HomeScreenManager.Hide8Buttons(false);
                gameObject.SetActive(false);

                CALVILIO_GameView.pHero.post_Analytics_Screen_Button_Datas("HomeScreen", "FConnect", true);
            }

            else
            {
                if (CALVILIO_GameView.pFacebook.HaveFrndListPermission)
                {
                    CALVILIO_GameView.pFacebook.inviteAppRequest(CALVILIO_Constants.AllShare, CALVILIO_GameView.shareMsg + " " + CALVILIO_GameView.shareURL, "Data",
                        gameViewObj.AppInviteSucess, gameViewObj.AppInviteFailed);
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
