/*
 * Builds a two-tab leaderboard screen: a world list and a friends list, each paged 25 rows at a
 * time by reusing a pool of row objects under an NGUI grid, plus a panel with the player's own
 * world rank. Awake picks the row prefabs and own-rank panel, loads the page-button prefabs,
 * registers as the KaKao delegate and calls SetRanking, which fills whichever lists the player's
 * facebook_id and hub_id allow. Server results come back through the overridden callbacks as a
 * chain: Init or Login, LoadGameMe, LoadGameFriends, a user-data read, FriendsRankingData,
 * WorldRankingData. The last of these rebuilds the lists and asks for server time, whose answer
 * drives a once-per-second countdown to the ranking reset. Row buttons open gift popups, and their
 * OK posts a message for that row's user through Managers.ConnectData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// As a PopupDelegate it gets KaKao, data-stream and popup results through the overridden callbacks
/// below, but only after the matching set...Delegate call has registered it.
/// </summary>
public class RankingListManager : PopupDelegate
{
    /// <summary>
    /// Friends rows and their page buttons go under rankRoot; world rows and theirs go under
    /// rankWorldRoot.
    /// </summary>
    public UIGrid rankRoot;
    public UIGrid rankWorldRoot;

    /// <summary>
    /// Row prefabs that are instantiated into the grids; Awake sets them to the android_ variants.
    /// </summary>
    private GameObject rankData;
    private GameObject rankWorldData;

    public GameObject ios_rankData;
    public GameObject ios_rankWorldData;
    public GameObject android_rankData;
    public GameObject android_rankWorldData;

    public RankingWorldMyRankCell ios_rankMyWorldData;
    public RankingWorldMyRankCell android_rankMyWorldData;

    /// <summary>
    /// Own-rank panel picked in Awake; the myRank..myCountry labels and sprites below are taken
    /// from it.
    /// </summary>
    private RankingWorldMyRankCell rankMyWorldData;

    /// <summary>
    /// Row pools for each list. Row i of the data goes into slot i % pageSize, so a pool never
    /// holds more than one page and is reused on every later page.
    /// </summary>
    private List<GameObject> rankFriendsCellList;
    private List<GameObject> rankWorldCellList;

    /// <summary>
    /// Page buttons for each list: index 0 is the previous button and index 1 is the next button,
    /// both created on the first fill.
    /// </summary>
    private List<GameObject> rankFriendsButtonList;
    private List<GameObject> rankWorldButtonList;

    /// <summary>
    /// Button prefabs loaded from Resources in Awake.
    /// </summary>
    private GameObject worldPreviousButton;
    private GameObject worldNextButton;

    private GameObject friendsPreviousButton;
    private GameObject friendsNextButton;

    public UILabel resetRankingTimeDay;
    public UILabel resetRankingTimeEtc;

    public GameObject loadingPanel;

    private UILabel myRank;
    private UILabel myScore;
    private UILabel myNickname;
    private UISprite myImg;
    private UISprite myChar;
    private UISprite myCountry;

    private Texture2D mTex;

    public GameObject worldRankOn;
    public GameObject worldRankOff;
    public GameObject friendsRankOn;
    public GameObject friendsRankOff;
    public GameObject notLoginFacebook;

    public UIButton socialButton;

    /// <summary>
    /// Picks which tab SetRankTitleButton shows; the tab click handlers set it.
    /// </summary>
    private bool isWorldRanking = true;

    /// <summary>
    /// The world page is 1-based, and world pages hold pageSize rows each.
    /// </summary>
    private int curPage = 1;  
    private int pageSize = 25; 

    /// <summary>
    /// Copied from myInfo by SetTimmer; of these values only remainResetRefreshTime drives the
    /// countdown display.
    /// </summary>
    private double current_time;
    private double reset_time;

    /// <summary>
    /// Seconds left until the ranking reset. PlayBoxRefreshTimmer lowers it by one each second and
    /// SetTimmer overwrites it on every server time answer.
    /// </summary>
    private int remainResetRefreshTime;

    private int messageCount;

    public RankingManager rankManager;

    public UIDraggableCamera dragCamera;
    public UIDraggableCamera dragCameraWorld;
    public UIDragCamera rankingListBgDragCamera;

    public UILabel localization_InfoTitle;
    public UILabel localization_InfoTitle2;
    public UILabel localization_Info2;
    public UILabel localization_Info3;

    /// <summary>
    /// Row whose gift button was pressed last; PostMessage reads its User_id, so the popup flow
    /// relies on it still holding that row when OK comes back.
    /// </summary>
    private RankingListData _rankData;

    /// <summary>
    /// Set once the countdown coroutine has started, so later time answers only refresh the values
    /// and never start a second countdown.
    /// </summary>
    private bool isTimerPlay = false;
    private bool isOK = false;

    /// <summary>
    /// World paging state: startIndex and nextIndex are the half-open range of list indexes on the
    /// current page, and initY is the scroll camera's starting height recorded in Start.
    /// </summary>
    private int totalPage = 0;
    private float initY = 0f;
    private float gapY = 143f;
    private int startIndex = 0;
    private int nextIndex = 0;

    /// <summary>
    /// The same paging state for the friends list.
    /// </summary>
    private int myCurPage = 1;
    private int myPageSize = 25;
    private int myTotalPage = 0;

    private float myInitY = 0f;
    private float myGapY = 143f;
    private int myStartIndex = 0;
    private int myNextIndex = 0;

    private WebViewForGameHub _webViewForGameHub;

    public ShopMainManager shopMainManager;

    /// <summary>
    /// Only nulls the references to scene objects, prefabs, lists and the web view so they can be
    /// collected; it destroys nothing and stops no coroutine. Call it only once the screen is no
    /// longer used, because every other method reads these fields.
    /// </summary>
    public void ClearMemory()
    {
        rankRoot = null;
        rankWorldRoot = null;

        rankData = null;
        rankWorldData = null;

        ios_rankData = null;
        ios_rankWorldData = null;
        android_rankData = null;
        android_rankWorldData = null;

        ios_rankMyWorldData = null;
        android_rankMyWorldData = null;

        rankMyWorldData = null;

        rankFriendsCellList = null;
        rankWorldCellList = null;

        rankFriendsButtonList = null;
        rankWorldButtonList = null;

        worldPreviousButton = null;
        worldNextButton = null;

        friendsPreviousButton = null;
        friendsNextButton = null;

        resetRankingTimeDay = null;
        resetRankingTimeEtc = null;

        loadingPanel = null;

        myRank = null;
        myScore = null;
        myNickname = null;
        myImg = null;
        myChar = null;
        myCountry = null;

        mTex = null;

        worldRankOn = null;
        worldRankOff = null;
        friendsRankOn = null;
        friendsRankOff = null;

        notLoginFacebook = null;

        socialButton = null;

        rankManager = null;

        dragCamera = null;
        dragCameraWorld = null;

        rankingListBgDragCamera = null;

        localization_InfoTitle = null;
        localization_InfoTitle2 = null;
        localization_Info2 = null;
        localization_Info3 = null;

        _webViewForGameHub = null;

        shopMainManager = null;
    }

    /// <summary>
    /// Order matters here: the pools and button prefabs must exist and the own-rank labels must be
    /// bound before SetRanking fills the lists. The delegate must also be registered before
    /// SetRanking, so the time request it sends answers to this object.
    /// </summary>
    void Awake()
    {
        _webViewForGameHub = GetComponent<WebViewForGameHub>();
        localization_InfoTitle.text = Managers.Language.GetTextValue("RankingList.InfoTitle");
        // Both info titles use the same text key.
        localization_InfoTitle2.text = Managers.Language.GetTextValue("RankingList.InfoTitle");
        localization_Info2.text = Managers.Language.GetTextValue("RankingList.Info2");
        localization_Info3.text = Managers.Language.GetTextValue("RankingList.Info3");

        // Pools start empty; the first LoadRanking or LoadWorldRanking fills them.
        rankFriendsCellList = new List<GameObject>();
        rankWorldCellList = new List<GameObject>();

        rankFriendsButtonList = new List<GameObject>();
        rankWorldButtonList = new List<GameObject>();

        isWorldRanking = true;

        rankData = android_rankData;
        rankWorldData = android_rankWorldData;

        ios_rankMyWorldData.gameObject.SetActive(false);
        android_rankMyWorldData.gameObject.SetActive(true);

        rankMyWorldData = android_rankMyWorldData;

        myRank = rankMyWorldData.myRank;
        myScore = rankMyWorldData.myScore;
        myNickname = rankMyWorldData.myNickname;
        myImg = rankMyWorldData.myFlag;
        myChar = rankMyWorldData.myChar;
        myCountry = rankMyWorldData.myCountry;

        // Resources.Load returns null if no prefab exists at a path, and NGUITools.AddChild would
        // then be handed null when a list is filled.
        worldPreviousButton = Resources.Load("Prefabs/UI/worldPreviousButton") as GameObject;
        worldNextButton = Resources.Load("Prefabs/UI/worldNextButton") as GameObject;
        friendsPreviousButton = Resources.Load("Prefabs/UI/friendPreviousButton") as GameObject;
        friendsNextButton = Resources.Load("Prefabs/UI/friendNextButton") as GameObject;

        setKaKaoManagerDelegate(Managers.KaKao);

        SetRanking();       
    }

    void Start()
    {
        // Runs after Awake has already filled the lists, and records each scroll camera's resting
        // height so ResetWorldCamera and ResetMyCamera can scroll back to it.
        initY = dragCameraWorld.transform.position.y;
        myInitY = dragCamera.transform.position.y;
    }

    /// <summary>
    /// Chooses what to load from the two ids. With both ids it loads own rank, world and friends
    /// lists plus server time. With hub_id only it skips the friends list. With facebook_id only it
    /// loads the same as with both. With neither it loads nothing and only sets the tab state.
    /// </summary>
    public void SetRanking()
    {
        SetRankTitleButton();

        if (KakaoMyInfo.Instance.myInfo.facebook_id.Length > 0 && KakaoMyInfo.Instance.myInfo.hub_id.Length > 0)
        {            
            LoadMyRanking();
            LoadWorldRanking();
            LoadRanking();          

            LoadServerTimeData();
        }
        else if (KakaoMyInfo.Instance.myInfo.hub_id.Length > 0)
        {
            LoadMyRanking();
            LoadWorldRanking();

            LoadServerTimeData();
        }
        else if (KakaoMyInfo.Instance.myInfo.facebook_id.Length > 0)
        {
            LoadMyRanking();
            LoadWorldRanking();
            LoadRanking();
            LoadServerTimeData();
        }

        // The social button is shown only when a facebook_id exists.
        if (KakaoMyInfo.Instance.myInfo.facebook_id.Length > 0)
        {
            socialButton.gameObject.SetActive(true);
        }
        else
        {
            socialButton.gameObject.SetActive(false);
        }
    }

    void Update()
    {

    }

    /// <summary>
    /// Switches the tab highlight and shows at most one of the world camera, the friends camera or
    /// the not-logged-in notice. The world tab needs either id; the friends tab needs a
    /// facebook_id.
    /// </summary>
    private void SetRankTitleButton()
    {
        if (isWorldRanking)
        {
            worldRankOn.SetActive(true);
            worldRankOff.SetActive(false);
            friendsRankOn.SetActive(false);
            friendsRankOff.SetActive(true);

            notLoginFacebook.SetActive(false);

            if (KakaoMyInfo.Instance.myInfo.facebook_id.Length > 0 || KakaoMyInfo.Instance.myInfo.hub_id.Length > 0)
            {
                dragCameraWorld.gameObject.SetActive(true);
                notLoginFacebook.SetActive(false);
            }
            else
            {
                dragCameraWorld.gameObject.SetActive(false);
                notLoginFacebook.SetActive(true);
            }

            dragCamera.gameObject.SetActive(false);
        }
        else
        {
            worldRankOn.SetActive(false);
            worldRankOff.SetActive(true);
            friendsRankOn.SetActive(true);
            friendsRankOff.SetActive(false);

            notLoginFacebook.SetActive(false);

            if (KakaoMyInfo.Instance.myInfo.facebook_id.Length > 0)
            {
                dragCamera.gameObject.SetActive(true);
                notLoginFacebook.SetActive(false);
            }
            else
            {
                dragCamera.gameObject.SetActive(false);
                notLoginFacebook.SetActive(true);
            }

            dragCameraWorld.gameObject.SetActive(false);
        }
    }

    public void LoadServerTimeData()
    {
        // The answer arrives in CallResponseComplete as GetTimeAndMessageCount, which feeds
        // SetTimmer and the countdown.
        Managers.KaKao.ActionGetTimeAndMessageCount();
    }

    /// <summary>
    /// Waits one frame so the grid reposition asked for in LoadRanking can run before the friends
    /// camera goes back to its starting height.
    /// </summary>
    IEnumerator ResetMyCamera()
    {
        yield return null;

        dragCamera.transform.position = new Vector3(dragCamera.transform.position.x, myInitY, dragCamera.transform.position.z);
    }

    #region Function

    /// <summary>
    /// Fills the friends list for myCurPage. Example: 60 entries give cnt 2 and res 10, so there
    /// are 3 pages; page 3 gets start 50 and next 75, cut to 60, so rows 50..59 go into slots 0..9.
    /// </summary>
    void LoadRanking()
    {
        int cnt = ((int)KakaoLeaderBoard.Instance.friendsRankingListData.Count / myPageSize);
        int res = KakaoLeaderBoard.Instance.friendsRankingListData.Count - (cnt * myPageSize);

        if (res > 0)
        {
            myTotalPage = (int)KakaoLeaderBoard.Instance.friendsRankingListData.Count / myPageSize + 1;
        }
        else
        {
            myTotalPage = (int)KakaoLeaderBoard.Instance.friendsRankingListData.Count / myPageSize;
        }

        // Half-open range of data indexes on this page, e.g. page 2 is 25..50.
        myStartIndex = (myCurPage - 1) * myPageSize;
        myNextIndex = myCurPage * myPageSize;

        if (myNextIndex > KakaoLeaderBoard.Instance.friendsRankingListData.Count)
        {
            myNextIndex = KakaoLeaderBoard.Instance.friendsRankingListData.Count;
        }

        for (int i = myStartIndex; i < myNextIndex; ++i)
        {
            // A new row object is made only when slot i % myPageSize doesn't exist yet, which
            // happens on the first fill; later pages reuse the slot in the else branch.
            if (rankFriendsCellList.Count <= i % myPageSize)
            {
                // The previous button is added as a child just before the first new row, and only
                // while no button exists yet.
                if (i == myStartIndex && rankFriendsButtonList.Count == 0)
                {
                    rankFriendsButtonList.Add(NGUITools.AddChild(rankRoot.gameObject, friendsPreviousButton));
                    rankFriendsButtonList[0].GetComponentInChildren<UIButtonMessage>().target = this.gameObject;
                }

                GameObject curGameObject = NGUITools.AddChild(rankRoot.gameObject, rankData);
                rankFriendsCellList.Add(curGameObject);

                RankingListData item = curGameObject.GetComponent<RankingListData>();

                // The row gets its absolute list index i, not its slot index.
                item.SetRankData(i,
                    KakaoLeaderBoard.Instance.friendsRankingListData[i].user_id,
                    KakaoLeaderBoard.Instance.friendsRankingListData[i].country,
                    KakaoLeaderBoard.Instance.friendsRankingListData[i].nickname,
                    KakaoLeaderBoard.Instance.friendsRankingListData[i].best_score,
                    KakaoLeaderBoard.Instance.friendsRankingListData[i].rank,
                    KakaoLeaderBoard.Instance.friendsRankingListData[i].public_data
                    );

                item.OnSendMessage += OnSendMessage;
                item.OnMessageReceiveOn += OnMessageReceiveOn;
                item.OnMessageReceiveOff += OnMessageReceiveOff;

                // The next button is added after the last new row, and only if the previous button
                // already exists, so both are made during the same first fill.
                if (i == myNextIndex - 1 && rankFriendsButtonList.Count == 1)
                {
                    rankFriendsButtonList.Add(NGUITools.AddChild(rankRoot.gameObject, friendsNextButton));
                    rankFriendsButtonList[1].GetComponentInChildren<UIButtonMessage>().target = this.gameObject;
                }
            }
            else
            {
                // Reactivated because a shorter page shown earlier may have hidden this slot.
                rankFriendsCellList[i % myPageSize].SetActive(true);

                RankingListData item = rankFriendsCellList[i % myPageSize].GetComponent<RankingListData>();

                item.SetRankData(i,
                    KakaoLeaderBoard.Instance.friendsRankingListData[i].user_id,
                    KakaoLeaderBoard.Instance.friendsRankingListData[i].country,
                    KakaoLeaderBoard.Instance.friendsRankingListData[i].nickname,
                    KakaoLeaderBoard.Instance.friendsRankingListData[i].best_score,
                    KakaoLeaderBoard.Instance.friendsRankingListData[i].rank,
                    KakaoLeaderBoard.Instance.friendsRankingListData[i].public_data
                    );

                item.OnSendMessage += OnSendMessage;
                item.OnMessageReceiveOn += OnMessageReceiveOn;
                item.OnMessageReceiveOff += OnMessageReceiveOff;
            }
        }

        // Previous is shown only past page 1.
        if (myCurPage > 1)
        {
            if (rankFriendsButtonList.Count > 0)
            {
                rankFriendsButtonList[0].SetActive(true);
            }
        }
        else
        {
            if (rankFriendsButtonList.Count > 0)
            {
                rankFriendsButtonList[0].SetActive(false);
            }
        }

        // Next is shown only while later pages remain.
        if (myTotalPage > 1 && myTotalPage > myCurPage)
        {
            if (rankFriendsButtonList.Count > 1)
            {
                rankFriendsButtonList[1].SetActive(true);
            }
        }
        else
        {
            if (rankFriendsButtonList.Count > 1)
            {
                rankFriendsButtonList[1].SetActive(false);
            }
        }

        // Hides slots past the last row of a short final page. With 60 entries on page 3, 60 % 25
        // = 10, so slots 10..24 are hidden. A page that ends exactly on a multiple of 25 gives 0
        // and hides nothing.
        if (myNextIndex % myPageSize > 0 && myTotalPage > 1)
        {
            for (int i = myNextIndex % myPageSize; i < rankFriendsCellList.Count; ++i)
            {
                rankFriendsCellList[i].SetActive(false);
            }
        }

        // Asks the grid to lay out its children again after rows were shown or hidden.
        rankRoot.repositionNow = true;

        // On the last page of a list with several pages, the camera is sent back to its starting
        // height.
        if (myTotalPage > 1 && myCurPage == myTotalPage)
        {
            StartCoroutine(ResetMyCamera());
        }
    }

    /// <summary>
    /// Fills the own-rank panel. Zero is handled on its own because the "#,#" format turns 0 into
    /// an empty string; other values are grouped, e.g. 1234 gives "1,234".
    /// </summary>
    void LoadMyRanking()
    {
        if (KakaoLeaderBoard.Instance.worldRankingMyData.rank == 0)
        {
            myRank.text = "-";
        }
        else if (KakaoLeaderBoard.Instance.worldRankingMyData.rank == -1)
        {
            myRank.text = KakaoLeaderBoard.Instance.worldRankingMyData.max_rank.ToString("#,#") + "+";
        }
        else
        {
            myRank.text = KakaoLeaderBoard.Instance.worldRankingMyData.rank.ToString("#,#");
        }

        if (KakaoLeaderBoard.Instance.worldRankingMyData.best_score == 0)
        {
            myScore.text = "-";
        }
        else
        {
            myScore.text = KakaoLeaderBoard.Instance.worldRankingMyData.best_score.ToString("#,#");
        }

        // The nickname falls back from hubNickname to facebookNickname and then to "Unknown"; null
        // and empty strings count as missing.
        if (KakaoMyInfo.Instance.myInfo.hubNickname != null && KakaoMyInfo.Instance.myInfo.hubNickname.Length > 0)
        {
            myNickname.text = KakaoMyInfo.Instance.myInfo.hubNickname;
        }
        else
        {
            if(KakaoMyInfo.Instance.myInfo.facebookNickname != null && KakaoMyInfo.Instance.myInfo.facebookNickname.Length > 0)
            {
                myNickname.text = KakaoMyInfo.Instance.myInfo.facebookNickname;
            }
            else
            {
                myNickname.text = "Unknown";
            }
        }

        // The character sprite name is the prefix followed by public_data.
        myChar.spriteName = "icon_car_char" + KakaoMyInfo.Instance.myInfo.public_data;

        string[] imgIdList = new string[]{"AUS", "CAN", "CN", "CZ", "DE", "DK", "ES", "FR", "GB", "HK",
                                            "IE", "IL", "IN", "IT", "JP", "KR", "MX", "PH", "PR", "RU",
                                            "SE", "SG", "TH", "UA", "US", "VI", "VN"};

        // The flag sprite is set only when the upper-cased country matches an entry in the list;
        // otherwise it keeps whatever sprite name it already had.
        for (int i = 0; i < imgIdList.Length; ++i)
        {
            if (imgIdList[i].Equals(KakaoMyInfo.Instance.myInfo.country.ToUpper()))
            {
                myCountry.spriteName = KakaoMyInfo.Instance.myInfo.country.ToUpper();
            }
        }
    }

    /// <summary>
    /// Same paging as LoadRanking but for the world list, using curPage, pageSize and
    /// RankingListDataWorld rows; it also shows the own-rank panel only on page 1.
    /// </summary>
    void LoadWorldRanking()
    {
        int cnt = ((int)KakaoLeaderBoard.Instance.worldRankingListData.Count / pageSize);
        int res = KakaoLeaderBoard.Instance.worldRankingListData.Count - (cnt * pageSize);

        if (res > 0)
        {
            totalPage = (int)KakaoLeaderBoard.Instance.worldRankingListData.Count / pageSize + 1;
        }
        else
        {
            totalPage = (int)KakaoLeaderBoard.Instance.worldRankingListData.Count / pageSize;
        }

        startIndex = (curPage - 1) * pageSize;
        nextIndex = curPage * pageSize;

        if (nextIndex > KakaoLeaderBoard.Instance.worldRankingListData.Count)
        {
            nextIndex = KakaoLeaderBoard.Instance.worldRankingListData.Count;
        }

        for (int i = startIndex; i < nextIndex; ++i)
        {
            // Reuses slot i % pageSize once it exists; new objects are only made while the pool is
            // still growing.
            if (rankWorldCellList.Count <= i % pageSize)
            {
                if (i == startIndex && rankWorldButtonList.Count == 0)
                {
                    rankWorldButtonList.Add(NGUITools.AddChild(rankWorldRoot.gameObject, worldPreviousButton));
                    rankWorldButtonList[0].GetComponentInChildren<UIButtonMessage>().target = this.gameObject;
                }

                GameObject curGameObject = NGUITools.AddChild(rankWorldRoot.gameObject, rankWorldData);
                rankWorldCellList.Add(curGameObject);

                RankingListDataWorld item = curGameObject.GetComponent<RankingListDataWorld>();

                item.SetRankData(i,
                    KakaoLeaderBoard.Instance.worldRankingListData[i].user_id,
                    KakaoLeaderBoard.Instance.worldRankingListData[i].country,
                    KakaoLeaderBoard.Instance.worldRankingListData[i].nickname,
                    KakaoLeaderBoard.Instance.worldRankingListData[i].best_score,
                    KakaoLeaderBoard.Instance.worldRankingListData[i].rank,
                    KakaoLeaderBoard.Instance.worldRankingListData[i].public_data
                    );

                item.OnSendMessage += OnSendMessage;
                item.OnMessageReceiveOn += OnMessageReceiveOn;
                item.OnMessageReceiveOff += OnMessageReceiveOff;

                // As in the friends list, the next button is made right after the previous one
                // exists, following the last new row.
                if (i == nextIndex - 1 && rankWorldButtonList.Count == 1)
                {
                    rankWorldButtonList.Add(NGUITools.AddChild(rankWorldRoot.gameObject, worldNextButton));
                    rankWorldButtonList[1].GetComponentInChildren<UIButtonMessage>().target = this.gameObject;
                }
            }
            else
            {
                rankWorldCellList[i % pageSize].SetActive(true);

                RankingListDataWorld item = rankWorldCellList[i % pageSize].GetComponent<RankingListDataWorld>();

                item.SetRankData(i,
                    KakaoLeaderBoard.Instance.worldRankingListData[i].user_id,
                    KakaoLeaderBoard.Instance.worldRankingListData[i].country,
                    KakaoLeaderBoard.Instance.worldRankingListData[i].nickname,
                    KakaoLeaderBoard.Instance.worldRankingListData[i].best_score,
                    KakaoLeaderBoard.Instance.worldRankingListData[i].rank,
                    KakaoLeaderBoard.Instance.worldRankingListData[i].public_data
                    );

                item.OnSendMessage += OnSendMessage;
                item.OnMessageReceiveOn += OnMessageReceiveOn;
                item.OnMessageReceiveOff += OnMessageReceiveOff;
            }
        }

        if (curPage > 1)
        {
            if (rankWorldButtonList.Count > 0)
            {
                rankWorldButtonList[0].SetActive(true);
            }
        }
        else
        {
            if (rankWorldButtonList.Count > 0)
            {
                rankWorldButtonList[0].SetActive(false);
            }
        }

        if (totalPage > 1 && totalPage > curPage)
        {
            if (rankWorldButtonList.Count > 1)
            {
                rankWorldButtonList[1].SetActive(true);
            }
        }
        else
        {
            if (rankWorldButtonList.Count > 1)
            {
                rankWorldButtonList[1].SetActive(false);
            }
        }

        // Hides trailing slots when the last page is shorter than pageSize.
        if (nextIndex % pageSize > 0 && totalPage > 1)
        {
            for (int i = nextIndex % pageSize; i < rankWorldCellList.Count; ++i)
            {
                rankWorldCellList[i].SetActive(false);
            }
        }

        // The own-rank panel appears only on the first world page.
        if (curPage == 1)
        {
            rankMyWorldData.gameObject.SetActive(true);

        }
        else
        {
            rankMyWorldData.gameObject.SetActive(false);
        }

        rankWorldRoot.repositionNow = true;

        if (totalPage > 1 && curPage == totalPage)
        {
            StartCoroutine(ResetWorldCamera());
        }
    }

    /// <summary>
    /// Waits a frame for the world grid reposition before the world camera goes back to initY.
    /// </summary>
    IEnumerator ResetWorldCamera()
    {
        yield return null;

        dragCameraWorld.transform.position = new Vector3(dragCameraWorld.transform.position.x, initY, dragCameraWorld.transform.position.z);
    }

    #endregion

    #region CallBackEvent

    /// <summary>
    /// Moves the login and loading chain forward: every result starts the next request, and
    /// WorldRankingData ends it by redrawing the lists.
    /// </summary>
    protected override void CallResponseComplete(eKakaoActionType type, string response)
    {
        if (type == eKakaoActionType.Init)
        {
            if (Managers.KaKao.isUserLogin())
            {
                Managers.Popup.ShowLoading(true);

                Managers.KaKao.ActionLoadGameMe();
            }
            else
            {
                Managers.KaKao.ActionLogin();
            }
        }
        else if (type == eKakaoActionType.Login)
        {
            // The login result comes as a string; only "True" goes on to load the player, and
            // anything else just hides the loading overlay.
            if (response.Equals("True"))
            {
                Managers.Popup.ShowLoading(true);

                Managers.KaKao.ActionLoadGameMe();
            }
            else
            {
                Managers.Popup.ShowLoading(false);
            }
        }
        else if (type == eKakaoActionType.LoadGameMe)
        {
            Managers.KaKao.ActionLoadGameFriends();
        }
        else if (type == eKakaoActionType.LoadGameFriends)
        {
            // After friends are loaded, both ids are passed to ConnectData and user data is read;
            // that answer comes back in DataStreamManagerEventMethod as "ReadUserData".
            Managers.ConnectData.SetConnect(KakaoMyInfo.Instance.myInfo.facebook_id, KakaoMyInfo.Instance.myInfo.hub_id);
            setConnectDelegate(Managers.ConnectData);
            Managers.ConnectData.getUserData(KakaoMyInfo.Instance.myInfo.facebookNickname, KakaoMyInfo.Instance.myInfo.hubNickname);
        }
        else if (type == eKakaoActionType.FriendsRankingData)
        {
            // The friends ranking is always followed by a world ranking request, so SetRanking
            // runs once both lists are in.
            Managers.KaKao.ActionWorldRankingData();
        }
        else if (type == eKakaoActionType.WorldRankingData)
        {
            // Redraws tabs and lists from the new data, then lets rankManager reset its own UI
            // before the overlay is hidden.
            SetRanking();
            
            rankManager.ResetRankingUI();
            
            Managers.Popup.ShowLoading(false);

            LoadServerTimeData();
        }
        else if (type == eKakaoActionType.GetTimeAndMessageCount)
        {
            // Both branches copy the new time values, but only the first answer starts the
            // countdown; a running coroutine picks up the new remainResetRefreshTime on its next
            // tick.
            if (isTimerPlay)
            {
                SetTimmer();
            }
            else
            {
                SetTimmer();
                StartCoroutine(PlayBoxRefreshTimmer());
            }

            // onRefreshDelegate is called only when set, after the timer values have been updated.
            if (onRefreshDelegate != null)
            {
                onRefreshDelegate();
            }
        }
    }

    /// <summary>
    /// The loading overlay is always hidden first. Error code 2 returns with no popup; any other
    /// code shows the error popup with this object as its delegate.
    /// </summary>
    protected override void CallBackResponseError(eKakaoActionType type, int errorCode, string response)
    {
        Managers.Popup.ShowLoading(false);
        if (errorCode == 2)
        {
            return;
        }

        if (Managers.Popup != null)
        {
            setPopUpDelegate(Managers.Popup);

            Managers.Popup.ShowPopupKakaoErrorMessage(errorCode);
        }
    }

    protected override void DataStreamManagerEventMethod(string sendMode, int state)
    {
        // After user data is read, the game is marked as loaded and the next request depends on
        // the ids. A facebook_id leads to the friends ranking, which then chains to the world
        // ranking; hub_id alone goes straight to the world ranking; with neither id the overlay is
        // hidden and nothing more is loaded.
        if (sendMode == "ReadUserData")
        {
            Managers.UserData.IsGameLoad = true;
            if (KakaoMyInfo.Instance.myInfo.hub_id.Length > 0 && KakaoMyInfo.Instance.myInfo.facebook_id.Length > 0)
            {
                Managers.Popup.ShowLoading(true);
                Managers.KaKao.ActionFriendsRankingData();
            }
            else if (KakaoMyInfo.Instance.myInfo.hub_id.Length > 0)
            {
                Managers.Popup.ShowLoading(true);
                Managers.KaKao.ActionWorldRankingData();
            }
            else if (KakaoMyInfo.Instance.myInfo.facebook_id.Length > 0)
            {
                Managers.Popup.ShowLoading(true);
                Managers.KaKao.ActionFriendsRankingData();
            }
            else
            {
                Managers.Popup.ShowLoading(false);
            }
        }
        else if (sendMode == "SendMessage" || sendMode == "BlockMessage")
        {
            Managers.Popup.ShowLoading(false);
        }
    }

    /// <summary>
    /// Any data-stream failure hides the overlay and shows the common network error popup, whatever
    /// the mode was.
    /// </summary>
    protected override void DataStreamManagerErrorEventMethod(string sendMode, int state)
    {
        Managers.Popup.ShowLoading(false);
        Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.DataNetworkError);
    }

    #endregion

    #region Rank Button Event

    public void OnClickGameStart()
    {
        rankManager.OnClickGameStart();
    }

    /// <summary>
    /// The shared background drag is pointed at the world camera before the tab switch, so dragging
    /// scrolls the visible list.
    /// </summary>
    private void OnClickWorldRanking()
    {
        if (Managers.Audio != null)
        {
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
        }

        rankingListBgDragCamera.draggableCamera = dragCameraWorld;

        isWorldRanking = true;
        SetRankTitleButton();
    }

    /// <summary>
    /// The shared background drag is pointed at the friends camera, which is the one shown on this
    /// tab.
    /// </summary>
    private void OnClickFriendsRanking()
    {
        if (Managers.Audio != null)
        {
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
        }

        rankingListBgDragCamera.draggableCamera = dragCamera;

        isWorldRanking = false;
        SetRankTitleButton();
    }

    /// <summary>
    /// Page handlers change the page only inside 1..totalPage, then refill the same pooled rows.
    /// </summary>
    public void OnClickWorldPreviousButton()
    {
        if (curPage > 1)
        {
            curPage--;

            LoadWorldRanking();
        }
    }

    public void OnClickWorldNextButton()
    {
        // Going forward needs a valid current page and a later page to move to.
        if (curPage > 0 && totalPage > curPage)
        {
            curPage++;

            LoadWorldRanking();
        }
    }

    public void OnClickFriendsPreviousButton()
    {
        if (myCurPage > 1)
        {
            myCurPage--;

            LoadRanking();
        }
    }

    public void OnClickFriendsNextButton()
    {
        // Same bounds as the world next button, using the friends paging state.
        if (myCurPage > 0 && myTotalPage > myCurPage)
        {
            myCurPage++;

            LoadRanking();
        }
    }

    private void OnClickFacebookLogin()
    {
        if (Managers.Audio != null)
        {
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
        }

        Managers.KaKao.FacebookInit();
    }

    /// <summary>
    /// Subscribes hubDelegateEvent before opening the web view, so its save actions come back to
    /// this object.
    /// </summary>
    private void OnClickLoginHub()
    {
        if (Managers.Audio != null)
        {
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
        }

        if (_webViewForGameHub != null)
        {
            _webViewForGameHub.hubDelegateEvent += hubDelegateEvent;
        }

        if (_webViewForGameHub != null)
        {
            _webViewForGameHub.Login();
        }
    }

    /// <summary>
    /// Logout goes through the same web view and the same hubDelegateEvent handler as login.
    /// </summary>
    private void OnClickLogoutHub()
    {
        if (Managers.Audio != null)
        {
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
        }

        if (_webViewForGameHub != null)
        {
            _webViewForGameHub.hubDelegateEvent += hubDelegateEvent;
        }

        if (_webViewForGameHub != null)
        {
            _webViewForGameHub.Logout();
        }
    }

    /// <summary>
    /// On a save action it stores the hub account values from PlayerPrefs in KakaoMyInfo and
    /// re-reads user data with both ids. That read continues through DataStreamManagerEventMethod
    /// into a ranking reload; other actions are ignored.
    /// </summary>
    private void hubDelegateEvent(string action)
    {
        if (action.Equals("saveAccountInfo") || action.Equals("saveAccountInfoAndClose"))
        {
            KakaoMyInfo.Instance.setHub(PlayerPrefs.GetString("hubUserId", string.Empty),
                            PlayerPrefs.GetString("hubUserPw", string.Empty),
                            PlayerPrefs.GetString("hubNickName", string.Empty));

            setConnectDelegate(Managers.ConnectData);

            Managers.ConnectData.SetConnect(KakaoMyInfo.Instance.myInfo.facebook_id, KakaoMyInfo.Instance.myInfo.hub_id);
            Managers.ConnectData.getUserData(KakaoMyInfo.Instance.myInfo.facebookNickname, KakaoMyInfo.Instance.myInfo.hubNickname);
        }
    }

    #endregion

    #region LifeCycle Event

    /// <summary>
    /// These page hooks register this object again as the KaKao delegate, so later KaKao results
    /// come here.
    /// </summary>
    public void OnRefreshPage()
    {
        setKaKaoManagerDelegate(Managers.KaKao);
    }

    public void OnFocusPage()
    {
        setKaKaoManagerDelegate(Managers.KaKao);
    }

    public void OnFocusFacebookLogin()
    {
        setKaKaoManagerDelegate(Managers.KaKao);
        OnClickFacebookLogin();
    }

    public void OnFocusHubLogin()
    {
        setKaKaoManagerDelegate(Managers.KaKao);
        OnClickLoginHub();
    }

    /// <summary>
    /// When the app resumes, server time is asked for again unless the shop screen is active; its
    /// answer resets the countdown to the server value.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {

        }
        else 
        {
            if (!shopMainManager.gameObject.activeSelf)
            {
                LoadServerTimeData ();
            }
        }
    }

    #endregion

    #region GiftBox Function

    /// <summary>
    /// Copies the server timing values; remainResetRefreshTime is the number the countdown shows.
    /// </summary>
    private void SetTimmer()
    {
        current_time = KakaoMyInfo.Instance.myInfo.current_time;
        reset_time = KakaoMyInfo.Instance.myInfo.reset_time;

        remainResetRefreshTime = KakaoMyInfo.Instance.myInfo.remained;
    }

    /// <summary>
    /// Splits the remaining seconds into days, hours, minutes and seconds. Example: 90061 gives 1
    /// day, then 3661 left gives 1 hour, then 61 gives 1 minute, and 1 second is left, so the
    /// labels show the day text after "1" and "01:01:01".
    /// </summary>
    private IEnumerator PlayBoxRefreshTimmer()
    {
        int minutes = 0;
        int seconds = 0;

        int resetDay = 0;
        int resetTime = 0;
        int resetMinute = 0;
        int resetSescons = 0;

        isTimerPlay = true;

        // The loop never exits by itself, so the coroutine runs until Unity stops it, such as when
        // this object is disabled or destroyed.
        while (true)
        {
            if (remainResetRefreshTime > 0)
            {
                resetDay = (int)(remainResetRefreshTime / 86400);
                resetTime = (int)((remainResetRefreshTime - (resetDay * 86400)) / 3600);
                resetMinute = (int)((remainResetRefreshTime - ((resetDay * 86400) + (resetTime * 3600))) / 60);
                resetSescons = (int)((remainResetRefreshTime - ((resetDay * 86400) + (resetTime * 3600) + (resetMinute * 60))));
                
            }
            else if (remainResetRefreshTime == 0)
            {
                resetDay = 0;
                resetTime = 0;
                resetMinute = 0;
                resetSescons = 0;
            }

            resetRankingTimeDay.text = string.Format("{0:0}{1}", resetDay, Managers.Language.GetTextValue("Ranking.rankingRefreshTimeDay"));
            resetRankingTimeEtc.text = string.Format("{0:00}:{1:00}:{2:00}", resetTime, resetMinute, resetSescons);            

            // This count-down depends on the one-second wait below; a new server answer replaces
            // the value through SetTimmer.
            remainResetRefreshTime--;

            yield return new WaitForSeconds(1f);
		}
	}

    #endregion

    #region GiftBox Event

    /// <summary>
    /// Remembers the row and opens the send popup with this object as its delegate; confirming it
    /// reaches OnOk with SendType.Send.
    /// </summary>
    private void OnSendMessage(GameObject _obj)
    {
        _rankData = _obj.GetComponent<RankingListData>();

        setPopUpDelegate(Managers.Popup);
        Managers.Popup.ShowPopupGift_Send(_rankData);
    }

    /// <summary>
    /// Opens the reject popup; confirming it reaches OnOk with SendType.Reject, which posts block 1
    /// for the remembered row.
    /// </summary>
    private void OnMessageReceiveOn(GameObject _obj)
    {
        _rankData = _obj.GetComponent<RankingListData>();

        setPopUpDelegate(Managers.Popup);
        Managers.Popup.ShowPopupGift_Reject();
    }

    /// <summary>
    /// Posts block 0 for this row straight away, with no confirmation popup.
    /// </summary>
    private void OnMessageReceiveOff(GameObject _obj)
    {
        Managers.Popup.ShowLoading(true);
        _rankData = _obj.GetComponent<RankingListData>();
        PostMessage("BlockMessage", "\"block\":0");
    }

    private void MessageReceiveOn()
    {
        Managers.Popup.ShowLoading(true);
        PostMessage("BlockMessage", "\"block\":1");
    }

    private void SendMessage()
    {
        Managers.Popup.ShowLoading(true);
        // The fields are joined into JSON text as they are, with the sender's facebookNickname as
        // the title and KakaoManager.sendMessageString as the body.
        string gift = "\"item_type\":5,\"item_index\":0,\"item_count\":1,\"msg_img\":\"\",\"msg_title\":\"" + KakaoMyInfo.Instance.myInfo.facebookNickname +
            "\",\"msg_body\":\"" + KakaoManager.sendMessageString + "\""; // a gift: one ticket
        PostMessage("SendMessage", gift);
    }

    // To the player of the row: mode on message.php with the body {"to": row's user_id, fields}; the answer turns the overlay off.
    private void PostMessage(string mode, string fields)
    {
        setConnectDelegate(Managers.ConnectData);
        Managers.ConnectData.PostMessage(mode, "{\"to\":\"" + _rankData.User_id + "\"," + fields + "}");
    }

    /// <summary>
    /// Acts only on gift popups: it posts the matching request, then hides the popup; other popup
    /// types are ignored.
    /// </summary>
    protected override void OnOk(PopupDelegate obj)
    {
        if (obj.popupType == PopupDelegate.type.Gift)
        {
            PopupGift popupGift = obj.GetComponent<PopupGift>();

            if (popupGift.sendType == PopupGift.SendType.Send)
            {
                SendMessage();
                obj.gameObject.SetActive(false);
            }
            else if (popupGift.sendType == PopupGift.SendType.Reject)
            {
                MessageReceiveOn(); 
                obj.gameObject.SetActive(false);
            }        
        }
    }

    #endregion

    #region DataLoad Event

    /// <summary>
    /// Downloads the profile image at gameMe.profile_image_url and, if a texture comes back, puts
    /// it on myImg. The texture is kept in mTex so OnDestroy can free it.
    /// </summary>
    IEnumerator UserImageLoading()
    {
        WWW www = new WWW(KakaoLeaderBoard.Instance.gameMe.profile_image_url);

        yield return www;

        mTex = www.texture;

        if (mTex != null)
        {
            myImg.mainTexture = mTex;
        }

        // Disposing the download after the texture has been taken frees the request's resources.
        www.Dispose();
    }

    /// <summary>
    /// Textures made at runtime are not freed together with the GameObject, so the downloaded one
    /// is destroyed here.
    /// </summary>
    private void OnDestroy()
    {
        if (mTex != null)
        { 
            Destroy(mTex);
        }
    }
	#endregion
}
