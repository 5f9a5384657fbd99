/*
 * Shows one attendance day: its number, the reward count after "X ", the item sprite picked by
 * type and index, and the complete and today markers.
 */
using UnityEngine;

public class AttendanceDayItem : MonoBehaviour
{
	public UILabel		dayLabel;
	public UILabel		countLabel;
	public UISprite		itemSprite;
	public GameObject	completeObject;
	public GameObject	todayObject;

	public void SetDisplay(int day, int count, int type, int index, bool isComplete, bool isToday)
	{
		dayLabel.text = day.ToString();
		countLabel.text = "X " + count.ToString("#,##0");
		// Type 1 with index 3 gives the sprite name item_1_3.
		itemSprite.spriteName = string.Format("item_{0}_{1}", type, index);
		completeObject.SetActive(isComplete);
		todayObject.SetActive(isToday);
	}
}
