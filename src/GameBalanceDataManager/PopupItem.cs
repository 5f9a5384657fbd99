/*
 * Holds a popup's index and its image and link addresses.
 */
namespace GameBalanceDataManager
{
	public class PopupItem
	{
		public int PopUpIndex;
		public string ImageURL;
		public string LinkURL;
	}
}
