/*
 * Shows the attendance calendar and claims the current day's reward when it opens. SetDisplay
 * marks each day before AttendanceData.CurrentDay as complete and the day at CurrentDay as today.
 * TodayAnimation then credits that day's item and sends the attendanceComplete flag to the server,
 * and a failed send sends the flag again.
 */
using UnityEngine;
using GameBalanceDataManager;

public class AttendanceUI : PopupDelegate {

	// component
	public AttendanceDayItem[] attendanceDayItemList;
	
	// default
	
	// extend
	public void SetDisplay () {
		
		gameObject.SetActive(true);
		
		int i = 0;
		
		// CurrentDay is a zero-based index. With CurrentDay 2, items 0 and 1 show as complete
		// (days 1 and 2) and item 2 as today (day 3). attendanceDayItemList needs at least as many
		// entries as Items.
		for (i = 0; i < Managers.Balance.UserDataExtend.AttendanceData.Items.Count; i++) {
			
			bool isComplete = false;
			
			if (i < Managers.Balance.UserDataExtend.AttendanceData.CurrentDay) {
				isComplete = true;
			}
			
			bool isToday = false;
			
			if (i == Managers.Balance.UserDataExtend.AttendanceData.CurrentDay) {
				isToday = true;
			}
			
			attendanceDayItemList[i].SetDisplay(
				i+1,
				Managers.Balance.UserDataExtend.AttendanceData.Items[i].Count,
				Managers.Balance.UserDataExtend.AttendanceData.Items[i].Type,
				Managers.Balance.UserDataExtend.AttendanceData.Items[i].Index,
				isComplete,
				isToday);
			
		}
		
		TodayAnimation(Managers.Balance.UserDataExtend.AttendanceData.CurrentDay);
		
	}
	
	/// <summary>
	/// Credits the reward locally before the completion flag and log are sent.
	/// </summary>
	private void TodayAnimation (int today) {
			
		// 아이템 보상
		Managers.UserData.SetRewardItem(Managers.Balance.UserDataExtend.AttendanceData.Items[today].Type,
				Managers.Balance.UserDataExtend.AttendanceData.Items[today].Index,
				Managers.Balance.UserDataExtend.AttendanceData.Items[today].Count);
		
		// 출석 완료
		setConnectDelegate(Managers.ConnectData);
		Managers.ConnectData.setUserData("{\"attendanceComplete\":\"Y\"}");
		Managers.ConnectData.SendLog("attendanceComplete");
		
	}
	
	public void OnClickClose () {
		gameObject.SetActive(false);
	}
	
	
	// relational connect server
	protected override void DataStreamManagerEventMethod (string sendMode, int state) {
		
	}
	
	/// <summary>
	/// On a failed send the same flag payload is sent again, while the success handler above does
	/// nothing.
	/// </summary>
	protected override void DataStreamManagerErrorEventMethod (string sendMode, int state) {
		Managers.Popup.ShowLoading(false);
		// 0. setFlag
		Managers.ConnectData.setUserData("{\"attendanceComplete\":\"Y\"}");
	}
}
