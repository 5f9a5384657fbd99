/*
 * Runs a gift box that awards a weighted random reward. SetDisplay loads the reward table and
 * shows the closed box. Clicking the box calls SelectGift, which picks an entry by cumulative
 * Probability weights, credits it locally and saves it to the server. After a SaveUserData reply,
 * OpenAnimationPlay plays the box animation for one second, then shows the open box with the gift
 * sprite and amount. itemType, itemIndex and itemAmount carry the chosen reward from SelectGift to
 * ShowGift.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameBalanceDataManager;

public class BestScoreManager : PopupDelegate {

	// component
	public GameObject closeGiftBox;
	public GameObject openGiftBox;
	public GameObject closeButton;
	public GameObject openButton;
	
	public ParticleSystem _fxOpenEffect;
	
	public UISprite giftImage;
	public UILabel giftText;
	public UILabel touchText;
	
	public Animation boxAnimation;
	
	// data
	private List<BestScoreReward> bestScoreRewardList;
	private int itemType;
	private int itemIndex;
	private int itemAmount;
	
	void Awake () {
		bestScoreRewardList = new List<BestScoreReward>();
	}
	// Use this for initialization
	void Start () {
		touchText.text = Managers.Language.GetTextValue("BestRecord.Touch");
		SetDisplay();
	}
	
	// default
	
	// extend
	public void SetDisplay () {
		
		bestScoreRewardList = Managers.Balance.BalanceSub.BestScoreRewardList;
		
		closeGiftBox.SetActive(true);
		openGiftBox.SetActive(false);
		
		closeButton.SetActive(false);
		openButton.SetActive(true);
		
		_fxOpenEffect.gameObject.SetActive(false);
		
	}
	
	private void OpenDisplay () {
		closeGiftBox.SetActive(false);
		openGiftBox.SetActive(true);
		
		closeButton.SetActive(true);
		openButton.SetActive(false);
	}
	
	private void SelectGift () {
		
		// The total weight is the cumulative sum up to the last entry. With weights 10, 30 and 60
		// the total is 100 and _maxNum is 101. Random.Range over ints excludes its upper bound, so
		// _number falls in 1..100.
		int _randomNum = bestScoreRewardList.Count - 1;
		int _maxNum = GetProbabilityValue(_randomNum) + 1;
		int _number = Random.Range(1, _maxNum);
		
		int itemLocation = GetItemIndex (_number);
		
		itemType = bestScoreRewardList[itemLocation].Type;
		itemIndex = bestScoreRewardList[itemLocation].SubIndex;
		itemAmount = bestScoreRewardList[itemLocation].Amount;
		
		Managers.UserData.SetRewardItem(itemType, itemIndex, itemAmount);
		
		setConnectDelegate(Managers.ConnectData);
		Managers.ConnectData.setUserData(string.Format("BestScoreReward_type={0}_index={1}_amount={2}", itemType.ToString(), itemIndex.ToString(), itemAmount.ToString()));
		Managers.ConnectData.SendLog("BestScoreReward", itemType.ToString(), itemIndex.ToString(), itemAmount.ToString());
	}
	
	/// <summary>
	/// Returns the first entry whose running total reaches _probability. With weights 10, 30 and
	/// 60, a draw of 25 fails at 10 and stops at 40, giving index 1. It falls back to 0 when
	/// nothing matches.
	/// </summary>
	private int GetItemIndex (int _probability) {
	
		int itemIndex = 0;

		for(int i = 0; i < bestScoreRewardList.Count; i++) {
			if(_probability <= GetProbabilityValue(i)) {
				itemIndex = i;
				break;
			}
		}
		
		return itemIndex;
	}
	
	private int GetProbabilityValue (int _index) {
		int _max = 0;
		
		for(int i = 0; i < _index + 1; i++) {
			_max = _max + bestScoreRewardList[i].Probability;
		}
		
		return _max;
	}
	
	private IEnumerator OpenAnimationPlay () {
		
		boxAnimation.Play();
		yield return new WaitForSeconds(1.0f);
		boxAnimation.Stop();
		
		OpenDisplay();
		ShowGift();
	}
	
	private void ShowGift() {
		
		_fxOpenEffect.gameObject.SetActive(true);
		_fxOpenEffect.Play();
		
		// Sprite names follow item_{type}_{index}, so type 2 with index 5 gives item_2_5.
		giftImage.spriteName = string.Format("item_{0}_{1}", itemType.ToString(), itemIndex.ToString());
		giftText.text = string.Format("X {0}", itemAmount.ToString("#,#"));
		
	}
	
	private void OnClickGiftBox () {
		
		SelectGift();
		
	}
	
	private void OnClickClose () {
		
		_fxOpenEffect.gameObject.SetActive(false);
		
		gameObject.SetActive(false);
	}
	
	// relational connect server
	protected override void DataStreamManagerEventMethod (string sendMode, int state) {
		
		Managers.Popup.ShowLoading(false);
		
		// Only a SaveUserData reply opens the box, so the gift appears once the server has
		// answered the save.
		if(sendMode == "SaveUserData") {
			StartCoroutine(OpenAnimationPlay());
		}
		
	}
	
	protected override void DataStreamManagerErrorEventMethod (string sendMode, int state) {
		Managers.Popup.ShowLoading(false);
		Managers.Popup.ShowPopupCommonOk(PopupCommonOk.CommonType.DataNetworkError);
	}
}
