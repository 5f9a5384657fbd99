/*
 * Steps through the pending received-message items, one per OK press, showing each item's sprite
 * and message text. When the list runs out, it replaces the stored message data with an empty
 * list, resets its index and hides itself. SetDisplay must be called once from outside to show the
 * first item.
 */
using UnityEngine;
using System.Collections.Generic;

//----------------------------------------------------------------------------------
// 팝업 : PopupReceiveMessage
//----------------------------------------------------------------------------------
public class PopupReceiveMessage : PopupDelegate
{
	public UILabel itemCount;
	public UISprite itemImage;
	
	public UILabel Localization_itemArrive;
	public UILabel Localization_checkBox;
	
	/// <summary>
	/// Index of the next item to show; SetDisplay shows the item at this index and then advances
	/// it.
	/// </summary>
	private int listIndex;
	private List<GameBalanceDataManager.ReceiveMessageItem> tmpItemList;
	
	void Awake()
	{
		tmpItemList = new List<GameBalanceDataManager.ReceiveMessageItem>();
		
		Localization_itemArrive.text = Managers.Language.GetTextValue("ReciveMessage.ItemsArriveInfo");
		Localization_checkBox.text = Managers.Language.GetTextValue("ReciveMessage.CheckBoxInfo");
	}
	
	public void SetDisplay()
	{
		// An out-of-range index leaves the current display unchanged.
		if( Managers.Balance.UserDataExtend.ReceiveMessageData.ReceiveMessageItemList.Count > listIndex)
		{
			// The sprite name is built from the item type and index, e.g. type 2 and index 5 give
			// "item_2_5".
			itemImage.spriteName = string.Format("item_{0}_{1}", 
				Managers.Balance.UserDataExtend.ReceiveMessageData.ReceiveMessageItemList[listIndex].item_type.ToString(), 
				Managers.Balance.UserDataExtend.ReceiveMessageData.ReceiveMessageItemList[listIndex].item_index.ToString() );
			itemCount.text = Managers.Balance.UserDataExtend.ReceiveMessageData.ReceiveMessageItemList[listIndex].msg_body;
			listIndex++;
		}
	}

	
	//----------------------------------------------------------------------------------
	// Click Event Handler
	//----------------------------------------------------------------------------------
	private void OnClickOK()
	{
		if (Managers.Audio != null)
		{
			Managers.Audio.PlayFXSound (AudioManager.FX_SOUND.FX_BUTTONDOWN, false);
		}

		// Example with three items: the first two presses show items 1 and 2; on the third, index
		// 3 is not below the count, so the data is cleared.
		if( Managers.Balance.UserDataExtend.ReceiveMessageData.ReceiveMessageItemList.Count > listIndex)
		{
			SetDisplay();
		}
		else
		{
			tmpItemList = new List<GameBalanceDataManager.ReceiveMessageItem>();
			
			GameBalanceDataManager.ReceiveMessage temp = new GameBalanceDataManager.ReceiveMessage();
			temp.ReceiveMessageItemList = tmpItemList;
			Managers.Balance.UserDataExtend.ReceiveMessageData = temp;
						
			listIndex = 0;
			gameObject.SetActive(false);	
		}
	}
}
