/*
 * Runs a three-box prize draw popup, paid with tickets for a normal pick or jewels for a premium
 * pick. A pick or retry click checks the price, deducts it locally, records connectState and asks
 * Managers.ConnectData to save. The SaveUserData callback then fills or reshuffles the three boxes
 * and plays the pickAnimation clip. When a box is touched, the prize is drawn by weighted chance
 * from the three grade items, placed under the touched box, and the pickAnimationTouch clip plays.
 * The touch-end step grants the prize and saves again with PickComplete, while the other
 * animation-step methods switch box sprites, colours and enabled flags between these calls.
 */
using UnityEngine;

//-------------------------------------------------------------------------------
//  Title : PickUI
//  Work  : 상품뽑기 팝업
//-------------------------------------------------------------------------------

public class PickUI : PopupDelegate
{
    /// <summary>
    /// Records which server save is pending, so DataStreamManagerEventMethod knows whether to draw
    /// new items (NormalPick, PremiumPick), reshuffle the current ones (the Retry states) or do
    /// nothing (PickComplete); its name is also the payload passed to setUserData.
    /// </summary>
    [HideInInspector] public enum ConnectState { None, NormalPick, PremiumPick, NormalPickRetry, PremiumPickRetry, PickComplete };
	
	public GameObject introPanel;
	public GameObject mainPanel;
		
	public UILabel localization_introLabel1;
	public UILabel localization_introLabel2;
	public UILabel localization_introLabel3;
	public UILabel localization_touchBoxLabel;
	public UILabel localization_moreButton;
	public UILabel localization_morePriceLabel;
	
	public UILabel ticketLabel;
	public UILabel jewelLabel;
	
	public UISprite[] itemSpriteList;
	public UILabel[] itemLabelList;
	public UIButton[] boxList;
	public UISprite[] boxBgList;
	public UISprite moreButtonIcon;
	
	public GameObject buttonSet;
	public GameObject itemBg;
	public GameObject openEffect;
	
	/// <summary>
	/// Set only in the SaveUserData callback, from the pending state; OnClickMorePick and the
	/// animation steps read it to choose the retry price and the normal or premium box sprites.
	/// </summary>
	bool isPremiumPick;
	private Animation thisAnimation;
	/// <summary>
	/// Slot 0 to 2 of the touched box; the OnClickBoxButton handlers set it before selectBox, and
	/// the touch animation steps read it again to highlight that slot and place effects on it.
	/// </summary>
	private int selectedIndex = 0;
	
	/// <summary>
	/// Display order of the three items: SettingItem fills it in grade order, MixItem shuffles it,
	/// and SelectItem rewrites it so the drawn prize sits under the touched box.
	/// </summary>
	GameBalanceDataManager.AttendanceDayItem[] itemList = new GameBalanceDataManager.AttendanceDayItem[3];
	/// <summary>
	/// The same three items kept in grade order (index 0 = Grade1, 1 = Grade2, 2 = Grade3);
	/// SelectItem indexes it by the weighted draw, so it must stay unshuffled.
	/// </summary>
	GameBalanceDataManager.AttendanceDayItem[] itemGradeList = new GameBalanceDataManager.AttendanceDayItem[3];
	
	[HideInInspector] public ConnectState		connectState = ConnectState.None;
	/// <summary>
	/// The prize chosen by SelectItem, granted and logged later in Animation_pickAnimationTouchEnd.
	/// </summary>
	GameBalanceDataManager.AttendanceDayItem selectItem;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		thisAnimation = this.animation;
		
		Localization_text();
		refresh();
	}
	
	/// <summary>
	/// Use this for initialization.
	/// </summary>
	void Start () 
	{
	}
	/// <summary>
	/// Localizations the text.
	/// </summary>
	void Localization_text()
	{
		localization_introLabel1.text 		= Managers.Language.GetTextValue("Pick.IntroLabel1");
		localization_introLabel2.text 		= Managers.Language.GetTextValue("Pick.IntroLabel2");
		localization_introLabel3.text 		= Managers.Language.GetTextValue("Pick.IntrotipLabel");
		localization_touchBoxLabel.text 	= Managers.Language.GetTextValue("Pick.PickMainTouchBox");
	}
	
	private void refresh()
	{
		// 보유 티켓 보유 주얼 갯수 업데이트
		if(Managers.UserData.UserInfor.Ticket == 0)
		{
			// Zero is formatted without a pattern because "#,#" prints nothing for 0; other values
			// get group separators, e.g. 12345 becomes "12,345".
			ticketLabel.text	= Managers.UserData.UserInfor.Ticket.ToString();
		}
		else
		{
			ticketLabel.text	= Managers.UserData.UserInfor.Ticket.ToString("#,#");
		}
		
		if(Managers.UserData.UserInfor.Jewel == 0)
		{
			jewelLabel.text		= Managers.UserData.UserInfor.Jewel.ToString();
		}
		else
		{
			jewelLabel.text		= Managers.UserData.UserInfor.Jewel.ToString("#,#");
		}
		
		if(onRefreshDelegate != null) {
			onRefreshDelegate(); // MainMapUI의 Refresh메소드 호출
		}
	}
	/// <summary>
	/// Sets the display.
	/// </summary>
	public void SetDisplay()
	{
		introPanel.SetActive(true);
		mainPanel.SetActive(false);
		
		refresh();
	}
	/// <summary>
	/// Raises the click normal pick event.
	/// </summary>
	void OnClickNormalPick()
	{
		// 버튼 사운드
		if(Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		}
		// Only a balance below the price is refused, so a balance equal to PickPrice is accepted
		// and leaves 0.
		if(Managers.UserData.Ticket < Managers.Balance.BalanceSub.NormalPick.PickPrice)
		{
			setPopUpDelegate(Managers.Popup);
            Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.NotEnoughTicket);
			return;
		}
		// 티켓을 소모하고
		Managers.UserData.Ticket -= Managers.Balance.BalanceSub.NormalPick.PickPrice;
		
		// The currency is taken locally before the save is sent; the item draw itself waits for
		// the SaveUserData callback, which reads this state.
		connectState = ConnectState.NormalPick;
		// Registering as connect delegate before setUserData routes the save's success or error
		// callback to this popup's overrides.
		setConnectDelegate(Managers.ConnectData);
		Managers.ConnectData.setUserData(connectState.ToString());
		Managers.ConnectData.SendLog("NormalPick");
	}
	
	/// <summary>
	/// Raises the click premium pick event.
	/// </summary>
	void OnClickPremiumPick()
	{
		// 버튼 사운드
		if(Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		}
		// Premium mirrors the normal path, using jewels and the PremiumPick price.
		if(Managers.UserData.Jewel < Managers.Balance.BalanceSub.PremiumPick.PickPrice)
		{
			setPopUpDelegate(Managers.Popup);
            Managers.Popup.ShowPopupNotEnoughJewel();
			return;
		}
		// 주얼 소모
		Managers.UserData.Jewel -= Managers.Balance.BalanceSub.PremiumPick.PickPrice;
		
		connectState = ConnectState.PremiumPick;
		setConnectDelegate(Managers.ConnectData);
		Managers.ConnectData.setUserData(connectState.ToString());
		Managers.ConnectData.SendLog("PremiumPick");
	}
	
	/// <summary>
	/// Raises the click more pick event.
	/// </summary>
	void OnClickMorePick()
	{
		// 버튼 사운드
		if(Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		}
		// A retry keeps the mode of the last pick and charges PickRetryPrice; the callback reuses
		// the three items already in itemGradeList and only reshuffles them.
		if(isPremiumPick)
		{
			if(Managers.UserData.Jewel < Managers.Balance.BalanceSub.PremiumPick.PickRetryPrice)
			{
				setPopUpDelegate(Managers.Popup);
                Managers.Popup.ShowPopupNotEnoughJewel();
				return;
			}
			// 주얼 소모
			Managers.UserData.Jewel -= Managers.Balance.BalanceSub.PremiumPick.PickRetryPrice;
			
			connectState = ConnectState.PremiumPickRetry;
			setConnectDelegate(Managers.ConnectData);
			Managers.ConnectData.setUserData(connectState.ToString());
			Managers.ConnectData.SendLog("PremiumPickRetry");
		}
		else
		{
			if(Managers.UserData.Ticket < Managers.Balance.BalanceSub.NormalPick.PickRetryPrice)
			{
				setPopUpDelegate(Managers.Popup);
                Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.NotEnoughTicket);
				return;
			}
			// 티켓을 소모하고
			Managers.UserData.Ticket -= Managers.Balance.BalanceSub.NormalPick.PickRetryPrice;
			
			connectState = ConnectState.NormalPickRetry;
			setConnectDelegate(Managers.ConnectData);
			Managers.ConnectData.setUserData(connectState.ToString());
			Managers.ConnectData.SendLog("NormalPickRetry");
		}
	}
	
	/// <summary>
	/// Raises the click pick main close event.
	/// </summary>
	void OnClickPickMainClose()
	{
		// 버튼 사운드
		if(Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		}
		// Returns to the intro panel without closing the popup, and refreshes the currency labels,
		// which may have changed since the pick.
		introPanel.SetActive(true);
		mainPanel.SetActive(false);
		
		refresh();
	}
	/// <summary>
	/// Raises the click close event.
	/// </summary>
	void OnClickClose()
	{
		// 버튼 사운드
		if(Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
		}
		// The complete callback runs before both panels are hidden.
		if(onCompleteDelegate != null) {
			onCompleteDelegate(this);
		}
		introPanel.SetActive(false);
		mainPanel.SetActive(false);
	}
	/// <summary>
	/// Raises the click box button1 event.
	/// </summary>
	void OnClickBoxButton1()
	{
		selectedIndex = 0;
		
		selectBox(selectedIndex);
	}
	/// <summary>
	/// Raises the click box button2 event.
	/// </summary>
	void OnClickBoxButton2()
	{
		selectedIndex = 1;
		
		selectBox(selectedIndex);
	}
	/// <summary>
	/// Raises the click box button3 event.
	/// </summary>
	void OnClickBoxButton3()
	{
		selectedIndex = 2;
		
		selectBox(selectedIndex);
	}
	/// <summary>
	/// Selects the box.
	/// </summary>
	/// <param name="_index">_index.</param>
	void selectBox(int _index)
	{
		// 사운드 출력
		if(Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_SUMMON);
		}
		
		localization_touchBoxLabel.gameObject.SetActive(false);
		
		// The prize is decided here, at touch time; the order MixItem produced earlier only sets
		// what the boxes showed before the touch.
		SelectItem();
		
		// All three boxes are disabled so further touches are ignored until AnimationMixEnd
		// enables them again.
		boxList[0].isEnabled 	= false;
		boxList[1].isEnabled 	= false;
		boxList[2].isEnabled 	= false;

		// The touch clip starts only if no clip is playing at that moment.
		if(!thisAnimation.isPlaying)
		{
			thisAnimation.Play("pickAnimationTouch");
		}
	}
	/// <summary>
	/// Settings the item.
	/// </summary>
	void SettingItem()
	{
		if(isPremiumPick)
		{
			// Integer Random.Range excludes its upper bound, so pick runs over 0..Count-1 of each
			// grade list; both arrays receive the same item for each grade.
			int pick = Random.Range(0, Managers.Balance.BalanceSub.PremiumPick.Grade1.Count);
			itemList[0] = Managers.Balance.BalanceSub.PremiumPick.Grade1[pick];
			itemGradeList[0] = Managers.Balance.BalanceSub.PremiumPick.Grade1[pick];
			
			pick = Random.Range(0, Managers.Balance.BalanceSub.PremiumPick.Grade2.Count);
			itemList[1] = Managers.Balance.BalanceSub.PremiumPick.Grade2[pick];
			itemGradeList[1] = Managers.Balance.BalanceSub.PremiumPick.Grade2[pick];
			
			pick = Random.Range(0, Managers.Balance.BalanceSub.PremiumPick.Grade3.Count);
			itemList[2] = Managers.Balance.BalanceSub.PremiumPick.Grade3[pick];
			itemGradeList[2] = Managers.Balance.BalanceSub.PremiumPick.Grade3[pick];
		}
		else
		{
			int pick = Random.Range(0, Managers.Balance.BalanceSub.NormalPick.Grade1.Count);
			itemList[0] = Managers.Balance.BalanceSub.NormalPick.Grade1[pick];
			itemGradeList[0] = Managers.Balance.BalanceSub.NormalPick.Grade1[pick];
			
			pick = Random.Range(0, Managers.Balance.BalanceSub.NormalPick.Grade2.Count);
			itemList[1] = Managers.Balance.BalanceSub.NormalPick.Grade2[pick];
			itemGradeList[1] = Managers.Balance.BalanceSub.NormalPick.Grade2[pick];
			
			pick = Random.Range(0, Managers.Balance.BalanceSub.NormalPick.Grade3.Count);
			itemList[2] = Managers.Balance.BalanceSub.NormalPick.Grade3[pick];
			itemGradeList[2] = Managers.Balance.BalanceSub.NormalPick.Grade3[pick];
		}
	}
	/// <summary>
	/// Mixs the item.
	/// </summary>
	void MixItem()
	{
		// Performs 0 to 9 swaps, since Range(0, 10) excludes 10; each swaps slot 0 with slot 1 or
		// 2, chosen by Range(1, itemList.Length). Zero swaps leaves the grade order unchanged, and
		// only itemList is shuffled.
		int randValue1 = Random.Range(0, 10);
		int randValue2 = 0;
		
		for(int i=0; i<randValue1; i++)
		{
			randValue2 = Random.Range(1, itemList.Length);
			GameBalanceDataManager.AttendanceDayItem temp = itemList[0];
			itemList[0] = itemList[randValue2];
			itemList[randValue2] = temp;
		}
	}
	/// <summary>
	/// Sets the item sprite.
	/// </summary>
	void SetItemSprite()
	{
		for(int i=0; i<itemSpriteList.Length; i++)
		{
			// Sprite names are built as item_<Type>_<Index>; the loop runs over itemSpriteList, so
			// itemList and itemLabelList need at least as many entries, three here.
			itemSpriteList[i].spriteName = string.Format("item_{0}_{1}", itemList[i].Type.ToString(), itemList[i].Index.ToString());
			itemLabelList[i].text = string.Format("{0}\nx {1}", Managers.UserData.GetRewardItemName(itemList[i].Type, itemList[i].Index), itemList[i].Count.ToString("#,#"));
		}
	}
	/// <summary>
	/// Selects the item.
	/// </summary>
	void SelectItem()
	{
		int randValue1 = 0;
		int randValue2 = 0;
		GameBalanceDataManager.AttendanceDayItem[] remainItem = new GameBalanceDataManager.AttendanceDayItem[2];

		if(isPremiumPick)
		{
			// Weighted draw: randValue1 falls in [0, sum) and is compared against running totals.
			// Example with weights 70, 25, 5: the sum is 100; 40 picks Grade1, 80 (not below 70,
			// below 95) picks Grade2, and 97 picks Grade3.
			int maxProbability = Managers.Balance.BalanceSub.PremiumPick.PickProbability[0]
				+ Managers.Balance.BalanceSub.PremiumPick.PickProbability[1]
				+ Managers.Balance.BalanceSub.PremiumPick.PickProbability[2];
			
			randValue1 = Random.Range(0, maxProbability);
			// randValue2 is 0 or 1 and decides in which order the two leftover items fill the
			// untouched slots.
			randValue2 = Random.Range(0, 2);

			remainItem = new GameBalanceDataManager.AttendanceDayItem[2];
			
			if(randValue1 < Managers.Balance.BalanceSub.PremiumPick.PickProbability[0])
			{
				selectItem = itemGradeList[0];

				remainItem[0] = itemGradeList[1];
				remainItem[1] = itemGradeList[2];
			}
			else if(randValue1 < Managers.Balance.BalanceSub.PremiumPick.PickProbability[0]
				+ Managers.Balance.BalanceSub.PremiumPick.PickProbability[1])
			{
				selectItem = itemGradeList[1];
				
				remainItem[0] = itemGradeList[0];
				remainItem[1] = itemGradeList[2];
			}
			else
			{
				selectItem = itemGradeList[2];

				remainItem[0] = itemGradeList[0];
				remainItem[1] = itemGradeList[1];
			}
		}
		else
		{
			// The normal pick uses the same weighted draw on the NormalPick weights.
			int maxProbability = Managers.Balance.BalanceSub.NormalPick.PickProbability[0]
				+ Managers.Balance.BalanceSub.NormalPick.PickProbability[1]
					+ Managers.Balance.BalanceSub.NormalPick.PickProbability[2];
			
			randValue1 = Random.Range(0, maxProbability);
			randValue2 = Random.Range(0, 2);

			remainItem = new GameBalanceDataManager.AttendanceDayItem[2];
			
			if(randValue1 < Managers.Balance.BalanceSub.NormalPick.PickProbability[0])
			{
				selectItem = itemGradeList[0];

				remainItem[0] = itemGradeList[1];
				remainItem[1] = itemGradeList[2];
			}
			else if(randValue1 < Managers.Balance.BalanceSub.NormalPick.PickProbability[0]
				+ Managers.Balance.BalanceSub.NormalPick.PickProbability[1])
			{
				selectItem = itemGradeList[1];
				
				remainItem[0] = itemGradeList[0];
				remainItem[1] = itemGradeList[2];
			}
			else
			{
				selectItem = itemGradeList[2];

				remainItem[0] = itemGradeList[0];
				remainItem[1] = itemGradeList[1];
			}
		}
		
		// The drawn prize goes under the touched box; e.g. selectedIndex 1 with randValue2 0 gives
		// slot 0 the first leftover and slot 2 the second.
		itemList[selectedIndex] = selectItem;

		if(selectedIndex == 0)
		{
			if(randValue2 == 0)
			{
				itemList[1] = remainItem[0];
				itemList[2] = remainItem[1];
			}
			else
			{
				itemList[1] = remainItem[1];
				itemList[2] = remainItem[0];
			}
		}
		else if(selectedIndex == 1)
		{
			if(randValue2 == 0)
			{
				itemList[0] = remainItem[0];
				itemList[2] = remainItem[1];
			}
			else
			{
				itemList[0] = remainItem[1];
				itemList[2] = remainItem[0];
			}
		}
		else if(selectedIndex == 2)
		{
			if(randValue2 == 0)
			{
				itemList[0] = remainItem[0];
				itemList[1] = remainItem[1];
			}
			else
			{
				itemList[0] = remainItem[1];
				itemList[1] = remainItem[0];
			}
		}
		
		// Relabels all three boxes so the revealed contents match the new order.
		SetItemSprite();
	}
	
	/// <summary>
	/// Animations the set item.
	/// </summary>
	void AnimationSetItem()
	{
		// Resets the boxes for a new round: hides the result buttons, the highlight and the
		// effect, and shows only the middle box open, with all boxes disabled.
		buttonSet.SetActive(false);
		
		localization_touchBoxLabel.gameObject.SetActive(false);
		
		itemBg.SetActive(false);
		openEffect.SetActive(false);
		
		boxList[0].isEnabled 	= false;
		boxList[1].isEnabled 	= false;
		boxList[2].isEnabled 	= false;
		
		if(isPremiumPick)
		{
			boxBgList[0].spriteName 				= "pick_box_premium_close";
			boxBgList[1].spriteName 				= "pick_box_premium_open";
			boxBgList[2].spriteName 				= "pick_box_premium_close";
		}
		else
		{
			boxBgList[0].spriteName 				= "pick_box_normal_close";
			boxBgList[1].spriteName 				= "pick_box_normal_open";
			boxBgList[2].spriteName 				= "pick_box_normal_close";
		}
		
		// Disabled and default colours get full alpha, clearing the 0.5 alpha that the touch-start
		// step gave unselected boxes in the previous round.
		Color colorData									= boxBgList[0].color;
		
		colorData.a 									= 1.0f;
		
		boxList[0].disabledColor 						= colorData;
		boxList[1].disabledColor 						= colorData;
		boxList[2].disabledColor 						= colorData;
		boxList[0].defaultColor 						= colorData;
		boxList[1].defaultColor 						= colorData;
		boxList[2].defaultColor 						= colorData;
	}
	/// <summary>
	/// Animations the close box.
	/// </summary>
	void AnimationCloseBox()
	{
		// Closes the middle box, the only one AnimationSetItem leaves open.
		if(isPremiumPick)
		{
			boxBgList[1].spriteName 					= "pick_box_premium_close";
		}
		else
		{
			boxBgList[1].spriteName 					= "pick_box_normal_close";
		}
	}
	/// <summary>
	/// Animations the mix end.
	/// </summary>
	void AnimationMixEnd()
	{
		// Enables the boxes and the prompt; until this runs, box touches have no effect.
		localization_touchBoxLabel.gameObject.SetActive(true);
		
		boxList[0].isEnabled 	= true;
		boxList[1].isEnabled 	= true;
		boxList[2].isEnabled 	= true;
	}
	/// <summary>
	/// Animations the pick animation touch start.
	/// </summary>
	void Animation_pickAnimationTouchStart()
	{
		// Every box opens to reveal its contents. Since selectBox disabled the buttons, their
		// disabledColor is what shows, so the touched box keeps full alpha and the others are
		// dimmed to 0.5; the base colour for every box is taken from box 0's sprite.
		for(int index = 0; index < boxBgList.Length; index++)
		{
			// 스프라이트 열기
			if(isPremiumPick)
			{
				boxBgList[index].spriteName 			= "pick_box_premium_open";
			}
			else
			{
				boxBgList[index].spriteName 			= "pick_box_normal_open";
			}
			
			// 선택한 것만
			if(index == selectedIndex)
			{
				Color colorData							= boxBgList[0].color;
				colorData.a 							= 1.0f;
				boxList[index].disabledColor 			= colorData;
			}
			// 선택한것이 아니면
			else
			{
				Color colorData							= boxBgList[0].color;
				colorData.a 							= 0.5f;
				boxList[index].disabledColor 			= colorData;
			}
		}
		
		localization_touchBoxLabel.gameObject.SetActive(false);
	}
	/// <summary>
	/// Animations the pick animation touch end.
	/// </summary>
	void Animation_pickAnimationTouchEnd()
	{
		buttonSet.SetActive(true);
		
		localization_touchBoxLabel.gameObject.SetActive(false);
		
		itemBg.SetActive(true);
		openEffect.SetActive(true);
		
		// Moves the highlight behind the touched slot's item and places the open effect 26 units
		// above the touched box.
		itemBg.transform.localPosition 					= itemSpriteList[selectedIndex].transform.localPosition;
		openEffect.transform.localPosition				= new Vector3(boxList[selectedIndex].transform.localPosition.x,
		                                              													 boxList[selectedIndex].transform.localPosition.y + 26.0f,
		                                              													 boxList[selectedIndex].transform.localPosition.z);
			
		// Boxes stay disabled after the reveal, so the same round cannot be touched twice.
		boxList[0].isEnabled 							= false;
		boxList[1].isEnabled 							= false;
		boxList[2].isEnabled 							= false;
		
		// The retry button shows the mode's icon and its retry price, the same price
		// OnClickMorePick will charge.
		if(isPremiumPick)
		{
			moreButtonIcon.spriteName 					= "icon_juwel";
			
			localization_moreButton.text 				= string.Format("[fbfd51]{0}[-]", Managers.Language.GetTextValue("Pick.PickMainMoreButton"));
			localization_morePriceLabel.text 			= string.Format("[ffffff]-{0}[-] ", Managers.Balance.BalanceSub.PremiumPick.PickRetryPrice.ToString());
		}
		else
		{
			moreButtonIcon.spriteName 					= "pick_card";
			
			localization_moreButton.text 				= string.Format("[fbfd51]{0}[-]", Managers.Language.GetTextValue("Pick.PickMainMoreButton"));
			localization_morePriceLabel.text 			= string.Format("[ffffff]-{0}[-] ", Managers.Balance.BalanceSub.NormalPick.PickRetryPrice.ToString());
		}
		
		// 유저 데이터에 상품 획득 정보 적용
		Managers.UserData.SetRewardItem(selectItem.Type, selectItem.Index, selectItem.Count);
		
		// The prize is applied to user data before the PickComplete save is sent; the payload
		// appends type, index and count, as PickComplete_<Type>_<Index>_<Count>.
		connectState = ConnectState.PickComplete;
		setConnectDelegate(Managers.ConnectData);
		Managers.ConnectData.setUserData(string.Format("{0}_{1}_{2}_{3}", connectState.ToString(), selectItem.Type.ToString(), selectItem.Index.ToString(), selectItem.Count.ToString()));
		Managers.ConnectData.SendLog(connectState.ToString(), 
		                             selectItem.Type.ToString(),
		                             selectItem.Index.ToString(),
		                             selectItem.Count.ToString());
	}
	/// <summary>
	/// Datas the stream manager event method.
	/// </summary>
	/// <param name="sendMode">Send mode.</param>
	/// <param name="state">State.</param>
	protected override void DataStreamManagerEventMethod(string sendMode, int state)
	{
		// Only a finished SaveUserData send acts on connectState; first picks draw fresh items
		// with SettingItem, while retries skip it and reshuffle the items already held.
		if(sendMode == "SaveUserData") // 유저 데이터 보내는 모드 끝났을때
		{
			if(connectState == ConnectState.NormalPick)
			{
				isPremiumPick								= false;
				
				introPanel.SetActive(false);
				mainPanel.SetActive(true);
				
				SettingItem();
				
				MixItem();
				
				SetItemSprite();
				
				if(!thisAnimation.isPlaying)
				{
					thisAnimation.Play("pickAnimation");
				}
			}
			else if(connectState == ConnectState.PremiumPick)
			{
				isPremiumPick								= true;
				
				introPanel.SetActive(false);
				mainPanel.SetActive(true);
				
				SettingItem();
				
				MixItem();
				
				SetItemSprite();
				
				if(!thisAnimation.isPlaying)
				{
					thisAnimation.Play("pickAnimation");
				}
			}
			else if(connectState == ConnectState.NormalPickRetry)
			{
				isPremiumPick								= false;
				
				introPanel.SetActive(false);
				mainPanel.SetActive(true);
				
				MixItem();
				
				SetItemSprite();
				
				if(!thisAnimation.isPlaying)
				{
					thisAnimation.Play("pickAnimation");
				}
			}
			else if(connectState == ConnectState.PremiumPickRetry)
			{
				isPremiumPick								= true;
				
				introPanel.SetActive(false);
				mainPanel.SetActive(true);
				
				MixItem();
				
				SetItemSprite();
				
				if(!thisAnimation.isPlaying)
				{
					thisAnimation.Play("pickAnimation");
				}
			}
			else if(connectState == ConnectState.PickComplete)
			{
			}
		}
		
		// The owner's refresh runs after every callback, whatever the send mode.
		if(onRefreshDelegate != null) {
			onRefreshDelegate(); // MainMapUI의 Refresh메소드 호출
		}
	}
	/// <summary>
	/// Datas the stream manager error event method.
	/// </summary>
	/// <param name="sendMode">Send mode.</param>
	/// <param name="state">State.</param>
	protected override void DataStreamManagerErrorEventMethod(string sendMode, int state)
	{
		// On a failed send, only the state name is passed to setUserData again; the local currency
		// deduction and any granted prize are left as they are.
		Managers.ConnectData.setUserData(connectState.ToString());
	}
	/// <summary>
	/// 주얼구매 버튼 이벤트 메소드
	/// </summary>
	protected override void OnBuyJewel(PopupDelegate pd)
	{
		// Hides the popup that raised the jewel purchase and forwards the request to the owner,
		// with this popup as sender.
		pd.gameObject.SetActive(false);
		if(onBuyJewelDelegate != null) {
			onBuyJewelDelegate(this);
		}
	}
}
