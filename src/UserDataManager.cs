/*
 * Keeps a Unity game's player profile and per-run state: currencies, progress counters, opened and
 * selected characters, weapons and summoners, consumable shop items and lucky-box draws. Most
 * values sit inside the UserInfo struct as strings produced by LoadingWindows.NextE with
 * Constants.DefalutAppName, and every read turns them back through the matching NextD call, so
 * each property access is a conversion round trip. The MonoBehaviour's wrapper properties forward
 * to the userInfo field, while reward, unlock and shop helpers read a list, change it and assign
 * it back. Stat and price helpers combine the player's levels with balance tables from
 * Managers.Balance. userInfo has to be filled, by InitializeLocal or the UserInfor setter, before
 * the wrappers are used, because a default UserInfo holds null strings and arrays.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserDataManager : MonoBehaviour 
{
	private bool isGameLoad;
	private UserInfo userInfo;
	/// <summary>
	/// Result of the last SetLuckyBox draw, exposed read-only through LuckyBox.
	/// </summary>
	private int luckyboxNum;

	private List<GameBalanceDataManager.PopupItem> popupItemList;

	/// <summary>
	/// Preset lists in the same converted string form that UserInfo stores, built once when the
	/// component is created; in these list states a 2 in slot 0 marks it as selected.
	/// </summary>
	private string[] initcharacterList = LoadingWindows.NextE(new int[]{2, 0, 0, 0, 0}, Constants.DefalutAppName);
	private string[] initcharacterLevelList = LoadingWindows.NextE(new int[]{1, 1, 1, 1, 1}, Constants.DefalutAppName);
	private string[] initweaponList = LoadingWindows.NextE(new int[]{2, 0, 0, 0, 0, 0, 0}, Constants.DefalutAppName);
	private string[] initweaponLevelList = LoadingWindows.NextE(new int[]{1, 1, 1, 1, 1, 1, 1}, Constants.DefalutAppName);
	private string[] initSummonList = LoadingWindows.NextE(new int[25], Constants.DefalutAppName);
	private string[] testSummonList = LoadingWindows.NextE(new int[]{1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0}, Constants.DefalutAppName);
	private string[] initRewardPresentList = LoadingWindows.NextE(new int[4], Constants.DefalutAppName);

	private UserDataManager.UserLevelInfo userLevel = new UserDataManager.UserLevelInfo();
	/// <summary>
	/// Last damage computed by CurrentWeaponDamage, kept in converted string form between reads.
	/// </summary>
	private string currentWeaponDamage = string.Empty;
	private string currentHealth = string.Empty;
	private string currentItemBuff = string.Empty;
	/// <summary>
	/// Six per-run shop item slots in converted string form, in SetShopItem's index order, filled
	/// by SetCurrentShopItem and emptied by RecoveryCurrentShopItem.
	/// </summary>
	private string[] currentShopItem = LoadingWindows.NextE(new int[6], Constants.DefalutAppName);
	private string currentShopItemCount = string.Empty;

	#region Parameter
	public bool IsGameLoad {
		get {
			return isGameLoad;
		}
		set {
			isGameLoad = value;
		}
	}

	public int LuckyBox {
		get {
			return luckyboxNum;
		}
	}

	public List<GameBalanceDataManager.PopupItem> PopupItemList {
		set {
			popupItemList = value;
		}

		get {
			return popupItemList;
		}
	}

	public UserLevelInfo UserLevel {
		get {
			return userLevel;
		}
		set {
			userLevel = value;
		}
	}

	/// <summary>
	/// These wrappers forward straight to the userInfo field; because UserInfo is a struct held in
	/// a field, assigning through them changes the stored value in place, and compound updates such
	/// as Coin += n read, convert and write back in one step.
	/// </summary>
	public float GameExp {
		get {
			return userInfo.GameExp;
		}
		set {
			userInfo.GameExp = value;
		}
	}

	public int Jewel {
		get {
			return userInfo.Jewel;
		}
		set {
			userInfo.Jewel = value;
		}
	}

	public int Coin {
		get {
			return userInfo.Coin;
		}
		set {
			userInfo.Coin = value;
		}
	}

	public int UpgradeStone {
		get {
			return userInfo.UpgradeStone;
		}
		set {
			userInfo.UpgradeStone = value;
		}
	}

	public int Ticket {
		get {
			return userInfo.Ticket;
		}
		set {
			userInfo.Ticket = value;
		}
	}

	public int Distance {
		get {
			return userInfo.Distance;
		}
		set {
			userInfo.Distance = value;
		}
	}

	public float BestRecord {
		get {
			return userInfo.BestRecord;
		}
		set {
			userInfo.BestRecord = value;
		}
	}

	public int InviteNumber {
		get {
			return userInfo.InviteNumber;
		}
		set {
			userInfo.InviteNumber = value;
		}
	}

	public float CurrentScore {
		get {
			return userInfo.CurrentScore;
		}
		set {
			userInfo.CurrentScore = value;
		}
	}

	public int CurrentDistance {
		get {
			return userInfo.CurrentDistance;
		}
		set {
			userInfo.CurrentDistance = value;
		}
	}

	public int CurrentCoin {
		get {
			return userInfo.CurrentCoin;
		}
		set {
			userInfo.CurrentCoin = value;
		}
	}

	public int KillBoss1 {
		get {
			return userInfo.KillBoss1;
		}
		set {
			userInfo.KillBoss1 = value;
		}
	}

	public int KillBoss2 {
		get {
			return userInfo.KillBoss2;
		}
		set {
			userInfo.KillBoss2 = value;
		}
	}

	public int KillBoss3 {
		get {
			return userInfo.KillBoss3;
		}
		set {
			userInfo.KillBoss3 = value;
		}
	}

	public int KillBoss4 {
		get {
			return userInfo.KillBoss4;
		}
		set {
			userInfo.KillBoss4 = value;
		}
	}

	/// <summary>
	/// UserInfo is a struct, so the getter hands back a copy; changes made to that copy take effect
	/// only after it is assigned back through this setter.
	/// </summary>
	public UserInfo UserInfor {
		set {
			userInfo = value;
		}
		get {
			return userInfo;
		}
	}

	#endregion
	#region CharacterInfor

	public int[] WeaponList {
		set {
			userInfo.WeaponList = value;
		}
		get {
			return userInfo.WeaponList;
		}
	}
	
	public int[] WeaponLevelList {
		set {
			userInfo.WeaponLevelList = value;
		}
		get {	
			return userInfo.WeaponLevelList;
		}
	}
	
	/// <summary>
	/// Derives the equipped weapon's damage from the balance tables and that weapon's level, caches
	/// it in currentWeaponDamage and returns it converted back. Reading CurrentWeapon first can
	/// itself rewrite WeaponList, as described on its getter.
	/// </summary>
	public int CurrentWeaponDamage {
		get {
			int index = CurrentWeapon;
			int weaponlv = userInfo.WeaponLevelList[index];
			
			// Weapons 0 to 4 grow linearly, init + increase * (level - 1): with init 10, increase
			// 4 and level 3 that is 10 + 8 = 18.
			if(index >= 0 && index < 5){
				int _value = Managers.Balance.WeaponDamage.WeaponInitDamageList[index] + Managers.Balance.WeaponDamage.WeaponIncreaseDamageList[index] * (weaponlv - 1);
				currentWeaponDamage = LoadingWindows.NextE(_value, Constants.DefalutAppName);
			}else if(index == 5 || index == 6){
				// Weapons 5 and 6 add a triangular sum, increase * (1 + 2 + ... + (level - 1)),
				// computed as (level - 1) * level * increase / 2 in integer math with the multiply
				// done before the divide: with init 10, increase 4 and level 3 that is 10 + 2 * 3
				// * 4 / 2 = 22.
				int _value = Managers.Balance.WeaponDamage.WeaponInitDamageList[index] + (weaponlv - 1) * (1 + (weaponlv - 1)) * Managers.Balance.WeaponDamage.WeaponIncreaseDamageList[index] / 2;
				currentWeaponDamage = LoadingWindows.NextE(_value, Constants.DefalutAppName);
			}
			// For any other index neither branch runs, and the previously cached
			// currentWeaponDamage is converted back and returned.
			return LoadingWindows.NextDint(currentWeaponDamage, Constants.DefalutAppName);
		}
	}

	public int[] CharacterList {
		set {
			userInfo.CharacterList = value;
		}
		get {
			return userInfo.CharacterList;
		}
	}
	
	public int[] CharacterLevelList {
		set {
			userInfo.CharacterLevelList = value;
		}
		get {
			return userInfo.CharacterLevelList;
		}
	}

	/// <summary>
	/// Held on this manager in converted form rather than in UserInfo, so it is not part of the
	/// UserInfo value.
	/// </summary>
	public int CurrentHealth {
		set {
			currentHealth = LoadingWindows.NextE(value, Constants.DefalutAppName);
		}
		get{
			return LoadingWindows.NextDint(currentHealth, Constants.DefalutAppName);
		}
	}
	
	public float CurrentItemBuff {
		set {
			currentItemBuff = LoadingWindows.NextE(value, Constants.DefalutAppName);
		}
		get{
			return LoadingWindows.NextDint(currentItemBuff, Constants.DefalutAppName);
		}
	}

	/// <summary>
	/// CharacterList entries use 0 for not opened, 1 for opened and 2 for selected, as the setter
	/// and SetOpenCharacter write them. The getter returns the first index below
	/// MAX_CHARACTER_NUMBER that holds 2; for example {1, 2, 0, ...} gives 1.
	/// </summary>
	public int CurrentCharacter {
		get {
			// Reset before the scan so a stale number never survives when no entry holds 2.
			userInfo.CurrentCharacterNum = 0;
			for (int i = 0; i < userInfo.CharacterList.Length; i++)
			{
				int type = userInfo.CharacterList[i];
				if (type == 2 && i < Constants.MAX_CHARACTER_NUMBER)
				{
					userInfo.CurrentCharacterNum = i;
					break;
				}
			}

			// A result of 0 means either slot 0 is selected or nothing is. Calling the setter with
			// 0 then marks slot 0 as 2 if it is opened and turns every other opened slot into 1,
			// so {1, 1, 0, ...} becomes {2, 1, 0, ...}. If slot 0 is not opened, no slot ends up
			// selected and 0 is still returned.
			if (userInfo.CurrentCharacterNum == 0)
				CurrentCharacter = 0;
			
			return userInfo.CurrentCharacterNum;
		}
		// Selects one character. The entry at value becomes 2 only if it is already opened (1 or
		// 2), every other opened entry becomes 1, and unopened entries stay 0. CurrentCharacterNum
		// changes only when the target is opened. Each change is assigned back through the
		// CharacterList setter, which is what updates the stored string form.
		set {
			for (int i = 0; i < userInfo.CharacterList.Length; i++) {
				int type = userInfo.CharacterList [i];
				if (type == 2 || type == 1) {
					if (value == i) {
						int[] list = userInfo.CharacterList;
						list [value] = 2;
						userInfo.CharacterList = list;
						
						userInfo.CurrentCharacterNum = value;
						// continue skips the demotion below, so the selected entry keeps its 2.
						continue;
					}
				}
				if (type == 2 || type == 1) {
					int[] list = userInfo.CharacterList;
					list [i] = 1;
					userInfo.CharacterList = list;
				}
			}
		}
	}

	/// <summary>
	/// Uses the same 0/1/2 selection scheme as CurrentCharacter, applied to WeaponList and bounded
	/// by MAX_WEAPON_NUMBER. A read that ends on 0 calls the setter with 0, which can rewrite
	/// WeaponList.
	/// </summary>
	public int CurrentWeapon {
		get {
			userInfo.CurrentWeaponNum = 0;
			for (int i = 0; i < userInfo.WeaponList.Length; i++)
			{
				int type = userInfo.WeaponList[i];
				if (type == 2 && i < Constants.MAX_WEAPON_NUMBER)
				{
					userInfo.CurrentWeaponNum = i;
					break;
				}
			}

			if (userInfo.CurrentWeaponNum == 0)
				CurrentWeapon = 0;
			
			return userInfo.CurrentWeaponNum;
		}
		// Marks the weapon at value as 2 if it is opened and sets every other opened weapon to 1;
		// an unopened target leaves no weapon selected.
		set {
			for (int i = 0; i < userInfo.WeaponList.Length; i++) {
				int type = userInfo.WeaponList [i];
				if (type == 2 || type == 1) {
					if (value == i) {
						int[] list = userInfo.WeaponList;
						list [value] = 2;
						userInfo.WeaponList = list;
						
						userInfo.CurrentWeaponNum = value;
						continue;
					}
				}
				if (type == 2 || type == 1) {
					int[] list = userInfo.WeaponList;
					list [i] = 1;
					userInfo.WeaponList = list;
				}
			}
		}
	}
	#endregion
	
	/// <summary>
	/// Applies one reward by type code. Type 0 adds _amount to coins, jewels or upgrade stones for
	/// _subIndex 0, 1 or 2. Types 1, 2 and 4 open the character, weapon or summoner at _subIndex
	/// and ignore _amount. Type 3 adds _amount of shop item _subIndex, and type 5 with _subIndex 0
	/// adds tickets. Any other type or subindex changes nothing.
	/// </summary>
	public void SetRewardItem(int _type, int _subIndex, int _amount){
		if (_type == 0) {
			if (_subIndex == 0) {
				Coin+=_amount;
			}else if(_subIndex == 1){
				Jewel+=_amount;
			}else if(_subIndex == 2){
				UpgradeStone+=_amount;
			}
		}else if(_type == 1){
			SetOpenCharacter(_subIndex);
		}else if(_type == 2){
			SetOpenWeapon(_subIndex);
		}else if(_type == 3){
			SetShopItem(_subIndex, _amount);
		}else if(_type == 4){
			SetOpenSummoner(_subIndex);
		}else if(_type == 5){
			if(_subIndex==0){
				Ticket+=_amount;
			}
		}
	}
	
	/// <summary>
	/// Looks up display text for the same type and subindex codes that SetRewardItem uses, through
	/// Managers.Language. Character, shop item and summoner names come from one '|'-separated text
	/// that is split and indexed by _subIndex, so subindex 2 picks the third segment. Weapon names
	/// use a key ending in the index, such as WeaponScene.WeaponName3. Unknown types return
	/// string.Empty.
	/// </summary>
	public string GetRewardItemName(int _type, int _subIndex){
		string value = string.Empty;
		
		switch(_type){
		case 0:
			if (_subIndex == 0) {
				value = Managers.Language.GetTextValue("Game.Coin");
			}else if(_subIndex == 1){
				value = Managers.Language.GetTextValue("Game.Jewel");
			}else if(_subIndex == 2){
				value = Managers.Language.GetTextValue("Game.UpgradeStone");
			}
			break;
		case 1:
			string[] nameList = Managers.Language.GetTextValue("CharacterUI.characterNameList").Split('|');
			value = nameList[_subIndex];
			break;//	Character
		case 2:
			value = Managers.Language.GetTextValue("WeaponScene.WeaponName"+_subIndex);
			break;//	Weapon
		case 3:
			string[] nameList2 = Managers.Language.GetTextValue("Ranking.shopItemNameList").Split('|');
			value = nameList2[_subIndex];
			break;//	ShopItem
		case 4:
			string[] nameList3 = Managers.Language.GetTextValue("Summoner.Name").Split('|');
			value = nameList3[_subIndex];
			break;
		case 5:
			value = Managers.Language.GetTextValue("Game.Ticket");
			break;
		}
		
		return value;
	}
	
	/// <summary>
	/// Turns an unopened entry (0) into opened (1); entries already at 1 or 2 are left alone, so a
	/// selected character stays selected. _index must fall inside the stored list or the array
	/// access throws.
	/// </summary>
	public void SetOpenCharacter(int _index){
		int[] _characterList = userInfo.CharacterList;
		if (_characterList[_index] == 0) {
			_characterList[_index] = 1;
		}
		userInfo.CharacterList = _characterList;
	}

	public void SetOpenWeapon(int _index){
		int[] _characterList = userInfo.WeaponList;
		if (_characterList[_index] == 0) {
			_characterList[_index] = 1;
		}
		userInfo.WeaponList = _characterList;
	}

	/// <summary>
	/// Sets the entry back to 0 whatever its state, including a selected one. CurrentCharacterNum
	/// is not touched here and is recomputed on the next CurrentCharacter read.
	/// </summary>
	public void SetDeleteCharacter(int _index){
		int[] _characterList = userInfo.CharacterList;
		_characterList [_index] = 0;
		userInfo.CharacterList = _characterList;
	}

	public void SetDeleteWeapon(int _index){
		int[] _characterList = userInfo.WeaponList;
		_characterList [_index] = 0;
		userInfo.WeaponList = _characterList;
	}
	/// <summary>
	/// Returns true only when the summoner was unopened and has just been opened; repeat calls for
	/// the same index return false and leave the list unchanged.
	/// </summary>
	public bool SetOpenSummoner(int _index){
		bool isNewSummoner = false;
		int[] list = userInfo.SummonList;
		if (list [_index] == 0) {
			list [_index] = 1;
			userInfo.SummonList = list;
			isNewSummoner = true;
		}
		return isNewSummoner;
	}

	public void SetDeleteSummoner(int _index){
		int[] _list = userInfo.SummonList;
		_list[_index] = 0;
		userInfo.SummonList = _list;
	}

	/// <summary>
	/// Draws one lucky-box result against cumulative probabilities from LuckBoxDataList, stores it
	/// in luckyboxNum for the LuckyBox property and returns it.
	/// </summary>
	public int SetLuckyBox(){
		int data = 0;
		int random = Random.Range(0, 1001);	//	set random 0 ~ 1000
		
		// Each threshold is the running sum of probabilities up to that entry. With example
		// probabilities 500, 300, 150, 40 and 10, the thresholds are 500, 800, 950, 990 and 1000,
		// and a roll of 850 passes the first two and lands at 2. Rolls at or past the last
		// threshold, including 1000 itself here, fall through to 0.
		if (random < SumLuckBoxProbability(0)) {
			luckyboxNum = 0;
		}else if(random < SumLuckBoxProbability(1)){
			luckyboxNum = 1;
		}else if(random < SumLuckBoxProbability(2)){
			luckyboxNum = 2;
		}else if(random < SumLuckBoxProbability(3)){
			luckyboxNum = 3;
		}else if(random < SumLuckBoxProbability(4)){
			luckyboxNum = 4;
		}else{	//	fail
			luckyboxNum = 0;
		}
		data = luckyboxNum;
		
		return data;
	}

	/// <summary>
	/// Adds Probability for entries 0 through index. If the list has fewer entries, the sum covers
	/// all of them, so later thresholds repeat the total.
	/// </summary>
	private int SumLuckBoxProbability(int index){
		int sum = 0;
		for (int i = 0; i < Managers.Balance.Balance.LuckBoxDataList.Count; i++) {
			if(i <= index){
				sum += Managers.Balance.Balance.LuckBoxDataList[i].Probability;
			}else{
				break;
			}
		}
		return sum;
	}

	/// <summary>
	/// ShopItem is a struct, so the stock is copied out, changed and assigned back; without the
	/// final assignment the change would be lost. value may be negative to consume stock. An index
	/// outside 0 to 5 still writes the unchanged copy back.
	/// </summary>
	public void SetShopItem(int index, int value)
	{
		ShopItem tempShopItem = userInfo.ShopItem;
		if (index == 0) {//	Gold 2x
			tempShopItem.DoubleGold += value;
		} else if (index == 1) {//	Score 2x
			tempShopItem.DoubleScore += value;
		} else if (index == 2) {//	Heart In
			tempShopItem.IncreaseHealth += value;
		} else if (index == 3) {//	Shield In
			tempShopItem.Shield += value;
		} else if (index == 4) {//	Start with Boost
			tempShopItem.StartBooster += value;
		} else if (index == 5) {//	Last Boost
			tempShopItem.LastBooster += value;
		}
		userInfo.ShopItem = tempShopItem;
	}

	public int[] CurrentShopItem {
		get {
			return LoadingWindows.NextDintArray(currentShopItem, Constants.DefalutAppName);
		}
		set {
			currentShopItem = LoadingWindows.NextE(value, Constants.DefalutAppName);
		}
	}

	public int CurrentShopItemCount {
		get {
			return LoadingWindows.NextDint(currentShopItemCount, Constants.DefalutAppName);
		}
		set {
			currentShopItemCount = LoadingWindows.NextE(value, Constants.DefalutAppName);
		}
	}

	/// <summary>
	/// Moves at most one unit of each owned shop item from stock into the current-run slots. Every
	/// slot is reset to 0 first; then each item with stock above 0 gets its slot set to 1, loses
	/// one unit from stock and adds one to CurrentShopItemCount. With DoubleGold stock 3 and Shield
	/// stock 1, slots 0 and 3 are set, the count is 2, and the stocks become 2 and 0.
	/// </summary>
	public void SetCurrentShopItem(){
		currentShopItem [0] = LoadingWindows.NextE(0, Constants.DefalutAppName);
		currentShopItem [1] = LoadingWindows.NextE(0, Constants.DefalutAppName);
		currentShopItem [2] = LoadingWindows.NextE(0, Constants.DefalutAppName);
		currentShopItem [3] = LoadingWindows.NextE(0, Constants.DefalutAppName);
		currentShopItem [4] = LoadingWindows.NextE(0, Constants.DefalutAppName);
		currentShopItem [5] = LoadingWindows.NextE(0, Constants.DefalutAppName);
		
		CurrentShopItemCount = 0;
		// Each check reads the stock fresh from userInfo, since SetShopItem replaces the whole
		// ShopItem on every call.
		if(userInfo.ShopItem.DoubleGold > 0){
			currentShopItem[0] = LoadingWindows.NextE(1, Constants.DefalutAppName);
			SetShopItem(0, -1);
			// The ++ reads the count through the getter, adds one and stores it back through the
			// setter in converted form.
			CurrentShopItemCount++;
		}
		if(userInfo.ShopItem.DoubleScore > 0){
			currentShopItem[1] = LoadingWindows.NextE(1, Constants.DefalutAppName);
			SetShopItem(1, -1);
			CurrentShopItemCount++;
		}
		if(userInfo.ShopItem.IncreaseHealth > 0){
			currentShopItem[2] = LoadingWindows.NextE(1, Constants.DefalutAppName);
			SetShopItem(2, -1);
			CurrentShopItemCount++;
		}
		if(userInfo.ShopItem.Shield > 0){
			currentShopItem[3] = LoadingWindows.NextE(1, Constants.DefalutAppName);
			SetShopItem(3, -1);
			CurrentShopItemCount++;
		}
		if(userInfo.ShopItem.StartBooster > 0){
			currentShopItem[4] = LoadingWindows.NextE(1, Constants.DefalutAppName);
			SetShopItem(4, -1);
			CurrentShopItemCount++;
		}
		if(userInfo.ShopItem.LastBooster > 0){
			currentShopItem[5] = LoadingWindows.NextE(1, Constants.DefalutAppName);
			SetShopItem(5, -1);
			CurrentShopItemCount++;
		}
	}

	/// <summary>
	/// Reverses SetCurrentShopItem: each slot still above 0 is cleared and its unit is returned to
	/// stock through SetShopItem. Each CurrentShopItem check converts the whole array again.
	/// </summary>
	public void RecoveryCurrentShopItem(){
		if(CurrentShopItem[0] > 0){
			currentShopItem[0] = LoadingWindows.NextE(0, Constants.DefalutAppName);
			SetShopItem (0, 1);
		}
		if(CurrentShopItem[1] > 0){
			currentShopItem[1] = LoadingWindows.NextE(0, Constants.DefalutAppName);
			SetShopItem (1, 1);
		}
		if(CurrentShopItem[2] > 0){
			currentShopItem[2] = LoadingWindows.NextE(0, Constants.DefalutAppName);
			SetShopItem (2, 1);
		}
		if(CurrentShopItem[3] > 0){
			currentShopItem[3] = LoadingWindows.NextE(0, Constants.DefalutAppName);
			SetShopItem (3, 1);
		}
		if(CurrentShopItem[4] > 0){
			currentShopItem[4] = LoadingWindows.NextE(0, Constants.DefalutAppName);
			SetShopItem (4, 1);
		}
		if(CurrentShopItem[5] > 0){
			currentShopItem[5] = LoadingWindows.NextE(0, Constants.DefalutAppName);
			SetShopItem (5, 1);
		}
	}
	
	#region CurrentSummoner
	/// <summary>
	/// Selects a summoner the same way CurrentCharacter selects a character, matching value.Index
	/// against SummonList positions. The Summoner value is stored only when its index is opened (1
	/// or 2). Otherwise the stored Summoner stays as it was, while every opened entry is still set
	/// to 1.
	/// </summary>
	public GameBalanceDataManager.Summoner CurrentSummoner {
		get {
			return userInfo.Summoner;
		}
		set {
			for (int i = 0; i < userInfo.SummonList.Length; i++) {
				int type = userInfo.SummonList [i];
				if (type == 1 || type == 2) {
					if (value.Index == i) {
						userInfo.Summoner =  value;
						int[] list = userInfo.SummonList;
						list [i] = 2;
						userInfo.SummonList = list;
						continue;
					}
				}
				if (type == 1 || type == 2) {
					int[] list = userInfo.SummonList;
					list [i] = 1;
					userInfo.SummonList = list;
				}
			}
		}
	}
	#endregion

	/// <summary>
	/// Item buff at the character's current level, init + (level - 1) * increase, so level 1 yields
	/// the initial value. With init 0.5, increase 0.1 and level 4 the result is 0.5 + 3 * 0.1 =
	/// 0.8.
	/// </summary>
	public float CheckItemBuff(int _characterNum){
		float[] itemBuffInitValue = Managers.Balance.Pricedata.ItemBuffInitValue;
		float[] itemBuffIncreaseValue = Managers.Balance.Pricedata.ItemBuffIncreaseValue;
		int[] characterLevelList = userInfo.CharacterLevelList;
		float _value = 0;
		
		_value = itemBuffInitValue[_characterNum] + (characterLevelList[_characterNum] - 1) * itemBuffIncreaseValue[_characterNum];
		return _value;
	}

	/// <summary>
	/// Buff one level above CheckItemBuff, init + level * increase, which gives 0.9 for the same
	/// numbers.
	/// </summary>
	public float CheckNextItemBuff(int _characterNum){
		float[] itemBuffInitValue = Managers.Balance.Pricedata.ItemBuffInitValue;
		float[] itemBuffIncreaseValue = Managers.Balance.Pricedata.ItemBuffIncreaseValue;
		int[] characterLevelList = userInfo.CharacterLevelList;
		float _value = 0;
		
		_value = itemBuffInitValue[_characterNum] + characterLevelList[_characterNum] * itemBuffIncreaseValue[_characterNum];
		return _value;
	}

	/// <summary>
	/// Health at the character's current level, using the same linear rule with integer tables:
	/// init 100, increase 20 and level 3 give 140.
	/// </summary>
	public int CheckHealth(int _characterNum){
		int[] healthInitValue = Managers.Balance.Pricedata.HealthInitValue;
		int[] healthIncreaseValue = Managers.Balance.Pricedata.HealthIncreaseValue;
		int[] characterLevelList = userInfo.CharacterLevelList;
		int _value = 0;
		
		_value = healthInitValue [_characterNum] + (characterLevelList[_characterNum] - 1) * healthIncreaseValue [_characterNum];
		
		return _value;
	}

	/// <summary>
	/// Health one level up, init + level * increase, which gives 160 for the same numbers.
	/// </summary>
	public int CheckNextHealth(int _characterNum){
		int[] healthInitValue = Managers.Balance.Pricedata.HealthInitValue;
		int[] healthIncreaseValue = Managers.Balance.Pricedata.HealthIncreaseValue;
		int[] characterLevelList = userInfo.CharacterLevelList;
		int _value = 0;
		
		_value = healthInitValue [_characterNum] + characterLevelList[_characterNum] * healthIncreaseValue [_characterNum];
		
		return _value;
	}

	/// <summary>
	/// Linear damage for any weapon index, init + increase * (level - 1), worked in int and
	/// returned as float. This rule applies to every index, while CurrentWeaponDamage uses the
	/// triangular sum for indices 5 and 6.
	/// </summary>
	public float CheckDamage(int _weaponNum){
		int[] damageInitValue = Managers.Balance.WeaponDamage.WeaponInitDamageList;
		int[] damageIncreaseValue = Managers.Balance.WeaponDamage.WeaponIncreaseDamageList;
		int[] weaponLevelList = userInfo.WeaponLevelList;
		int _value = 0;
		
		_value = damageInitValue[_weaponNum] + damageIncreaseValue[_weaponNum] * (weaponLevelList[_weaponNum] - 1);
		return _value;
	}

	/// <summary>
	/// Damage one level up, init + increase * level.
	/// </summary>
	public float CheckNextDamage(int _weaponNum){
		int[] damageInitValue = Managers.Balance.WeaponDamage.WeaponInitDamageList;
		int[] damageIncreaseValue = Managers.Balance.WeaponDamage.WeaponIncreaseDamageList;
		int[] weaponLevelList = userInfo.WeaponLevelList;
		int _value = 0;
		
		_value = damageInitValue[_weaponNum] + damageIncreaseValue[_weaponNum] * weaponLevelList[_weaponNum];
		return _value;
	}

	/// <summary>
	/// Character upgrade price, init + (level - 1) * (level + 2) * increase / 2 in integer math.
	/// Level 1 costs init. With init 100 and increase 10, level 2 costs 100 + 1 * 4 * 10 / 2 = 120
	/// and level 3 costs 100 + 2 * 5 * 10 / 2 = 150.
	/// </summary>
	public int CheckUpgradePrice(int index){
		int[] upgradeInitPrice = Managers.Balance.Pricedata.CharacterUpgradeInitPrice;
		int[] upgradeIncreasePrice = Managers.Balance.Pricedata.CharacterUpgradeIncreasePrice;
		int[] upgradeLevel = userInfo.CharacterLevelList;
		int _level = upgradeLevel [index];
		int _value = upgradeInitPrice [index] + (_level - 1) * (2 + _level) * upgradeIncreasePrice [index] / 2;
		
		return _value;
	}
	#region Unity_MonoBehaviour_Action
	/// <summary>
	/// Creates the popup list in Awake, which Unity runs before Start, so PopupItemList returns a
	/// list rather than null unless a caller assigns null.
	/// </summary>
	void Awake ()
	{
		popupItemList = new List<GameBalanceDataManager.PopupItem> ();
	}
	
	// Use this for initialization
	void Start () 
	{
		InitializeNetwork ();
	}
	
	#endregion

	#region Public_Method
	/// <summary>
	/// Builds a fresh profile for a new local player and replaces userInfo with it. The arrays are
	/// created with seven entries, and the UserInfo setters pad or trim them to the Constants
	/// limits. Slot 0 of both the character and weapon lists starts at 2, so the first of each
	/// begins opened and selected.
	/// </summary>
	public void InitializeLocal ()
	{
		ShopItem tempShopItem = new ShopItem ();
		GameBalanceDataManager.Summoner tempSummonEquip = new GameBalanceDataManager.Summoner ();
		userInfo = new UserInfo ();
		userInfo.Level = 1;
		userInfo.GameExp = 0f;
		userInfo.CurrentLevelExp = 0f;
		userInfo.CurrentLevelNeedExp = 0f;
		userInfo.Jewel = 0;
		userInfo.Coin = 0;
		userInfo.Ticket = 0;
		userInfo.Distance = 0;
		userInfo.UpgradeStone = 0;
		userInfo.BestDistance = 0;
		userInfo.BestRecord = 0;
		userInfo.ChargeTime = 0;
		userInfo.InviteNumber = 0;
		userInfo.NewInviteTime = 0;
		userInfo.CharacterList = new int[7]{2, 0, 0, 0, 0, 0, 0};
		userInfo.CharacterLevelList = new int[7]{1, 1, 1, 1, 1, 1, 1};
		userInfo.WeaponList = new int[7]{2, 0, 0, 0, 0, 0, 0};
		userInfo.WeaponLevelList = new int[7]{1, 1, 1, 1, 1, 1, 1};
		userInfo.CurrentCharacterNum = 0;
		userInfo.CurrentWeaponNum = 0;
		userInfo.ShopItem = tempShopItem;
		userInfo.Summoner = tempSummonEquip;
		userInfo.SummonList = new int[25];
		userInfo.DailyReward_flag = false;
		userInfo.DailyRewardMessage = string.Empty;
		userInfo.SpecialReward_flag = false;
		userInfo.SpecialRewardMessageList = new List<string> ();

		userInfo.CurrentScore = 0;
		userInfo.CurrentDistance = 0;
		userInfo.CurrentCoin = 0;
		userInfo.CurrentUpgradeStone = 0;
		userInfo.KillBoss1 = 0;
		userInfo.KillBoss2 = 0;
		userInfo.KillBoss3 = 0;
		userInfo.KillBoss4 = 0;
		userInfo.ServerStamp = 0;
		userInfo.TutorialRewarded_flag = false;

		userInfo.RewardPresentList = new int[4];
		userInfo.ProfileBlock_flag = false;
		userInfo.IsInitailize = true;

		// These later assignments set the starting balance that takes effect: 2500 coins, 10
		// jewels and 3 upgrade stones.
		userInfo.Coin = 2500;
		userInfo.Jewel = 10;
		userInfo.UpgradeStone = 3;
	}
    #endregion

	#region Network_Method
	private void InitializeNetwork ()
	{
	}
	

	#endregion
	public void ClearAllList(){
	}

	/// <summary>
	/// Holds level and experience figures and a release list. It does no conversion and computes
	/// nothing, so its values are only what callers assign.
	/// </summary>
	public class UserLevelInfo{
		private int level;
		private int nextLevel;
		private float needExp;
		private float nextNeedExp;
		private float myExp;
		private float nextMyExp;
		public int Level {
			set {
				level = value;
			}
			get {
				return level;
			}
		}
		
		public int NextLevel {
			set {
				nextLevel = value;
			}
			get {
				return nextLevel;
			}
		}
		
		public float NeedExp {
			set {
				needExp = value;
			}
			get {
				return needExp;
			}
		}
		
		public float NextNeedExp {
			set {
				nextNeedExp = value;
			}
			get {
				return nextNeedExp;
			}
		}
		
		public float MyExp {
			set {
				myExp = value;
			}
			get {
				return myExp;
			}
		}
		
		public float NextMyExp {
			set {
				nextMyExp = value;
			}
			get {
				return nextMyExp;
			}
		}
		
		private List<GameBalanceDataManager.ReleaseItem> releaseList;
		
		public List<GameBalanceDataManager.ReleaseItem> ReleaseList {
			set {
				releaseList = value;
			}
			get {
				return releaseList;
			}
		}
	}

	/// <summary>
	/// Stores the player profile. Most fields are strings from LoadingWindows.NextE, and the
	/// property getters turn them back with the matching NextD call. The daily and special reward
	/// flags and messages, the summoner, the shop item, the server stamp and wrankUserKey are kept
	/// as they are. Being a struct, it is copied on every assignment.
	/// </summary>
	public struct UserInfo
	{
		private string level;
		private string gameExp;
		private string currentLevelExp;
		private string currentLevelNeedExp;

		private string jewel;
		private string coin;
		private string upgradeStone;
		private string ticket;
		private string distance;
		private string bestDistance;
		private string bestRecord;
		private string chargeTime;
		private string inviteNumber;
		private string newInviteTime;

		private string currentScore;
		private string currentDistance;
		private string currentCoin;
		private string currentUpgradeStone;
		private string killBoss1;
		private string killBoss2;
		private string killBoss3;
		private string killBoss4;
		
		private string[] characterList;
		private string[] characterLevelList;
		private string[] weaponList;
		private string[] weaponLevelList;
		private string currentCharacterNum;
		private string currentWeaponNum;
		private ShopItem shopItem;

		private GameBalanceDataManager.Summoner summoner;
		private string[] summonList;

		private bool dailyReward_flag;
		private string dailyRewardMessage;
		private bool specialReward_flag;
		private List<string> specialRewardMessageList;
		
		private double serverStamp;

		private string tutorialRewarded_flag;

		private string[] rewardPresentList;
		private string profileBlock_flag;
		private string wrankUserKey;
		private string isInitailize;

		public int Level {
			get {
				return LoadingWindows.NextDint(level, Constants.DefalutAppName);
			}
			set {
				level = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}

		public float GameExp {
			get {
				return LoadingWindows.NextDfloat(gameExp, Constants.DefalutAppName);
			}
			set {
				gameExp = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}

		public float CurrentLevelExp {
			get {
				return LoadingWindows.NextDfloat(currentLevelExp, Constants.DefalutAppName);
			}
			set {
				currentLevelExp = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}
		
		public float CurrentLevelNeedExp {
			get {
				return LoadingWindows.NextDfloat(currentLevelNeedExp, Constants.DefalutAppName);
			}
			set {
				currentLevelNeedExp = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}

		public int Jewel {
			get {
				return LoadingWindows.NextDint(jewel, Constants.DefalutAppName);
			}
			set {
				jewel = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}
		
		public int Coin {
			get {
				return LoadingWindows.NextDint(coin, Constants.DefalutAppName);
			}
			set {
				coin = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}

		public int Distance {
			get {
				return LoadingWindows.NextDint(distance, Constants.DefalutAppName);
			}
			set {
				distance = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}

		public int UpgradeStone {
			get {
				return LoadingWindows.NextDint(upgradeStone, Constants.DefalutAppName);
			}
			set {
				upgradeStone = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}

		public int Ticket {
			get {
				return LoadingWindows.NextDint(ticket, Constants.DefalutAppName);
			}
			set {
				ticket = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}

		public int BestDistance {
			get {
				return LoadingWindows.NextDint(bestDistance, Constants.DefalutAppName);
			}
			set {
				bestDistance = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}

		public float BestRecord {
			get {
				return LoadingWindows.NextDfloat(bestRecord, Constants.DefalutAppName);
			}
			set {
				bestRecord = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}

		public float ChargeTime {
			get {
				return LoadingWindows.NextDfloat(chargeTime, Constants.DefalutAppName);
			}
			set {
				chargeTime = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}

		public int InviteNumber {
			get {
				return LoadingWindows.NextDint(inviteNumber, Constants.DefalutAppName);
			}
			set {
				inviteNumber = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}

		public int NewInviteTime {
			get {
				return LoadingWindows.NextDint(newInviteTime, Constants.DefalutAppName);
			}
			set {
				newInviteTime = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}

		public int[] CharacterList {
			get {
				return LoadingWindows.NextDintArray(characterList, Constants.DefalutAppName);
			}
			set {
				// Pads or trims the list to MAX_CHARACTERDATA_LIMIT. With a limit of 10, a 7-entry
				// input keeps its 7 values and gains three 0s (not opened), and a longer input
				// loses the entries past the limit. A null value throws when Length is read.
				if(value.Length != Constants.MAX_CHARACTERDATA_LIMIT){
					int[] _characterList = new int[Constants.MAX_CHARACTERDATA_LIMIT];
					int[] _targetList = value;
					
					for(int i=0; i<_characterList.Length; i++){
						if(i < _targetList.Length){
							_characterList[i] = _targetList[i];
						}else{
							_characterList[i] = 0;
						}
					}
					characterList = LoadingWindows.NextE(_characterList, Constants.DefalutAppName);
				}else{
					characterList = LoadingWindows.NextE(value, Constants.DefalutAppName);
				}
			}
		}
		
		/// <summary>
		/// Clamps every level above Managers.Balance.MaxLevel down to it and writes the clamped
		/// array back through the setter, so each read also corrects the stored list. When reached
		/// through a copy of the struct, the write-back lands only in that copy.
		/// </summary>
		public int[] CharacterLevelList {
			get {
				int[] _data = LoadingWindows.NextDintArray(characterLevelList, Constants.DefalutAppName);
				for(int i=0; i<_data.Length; i++){
					if(_data[i] > Managers.Balance.MaxLevel)
						_data[i] = Managers.Balance.MaxLevel;
				}
				CharacterLevelList = _data;
				return _data;
			}
			set {
				if(value.Length != Constants.MAX_CHARACTERDATA_LIMIT){
					int[] _characterLevelList = new int[Constants.MAX_CHARACTERDATA_LIMIT];
					int[] _targetList = value;
					
					for(int i=0; i<_characterLevelList.Length; i++){
						if(i < _targetList.Length){
							_characterLevelList[i] = _targetList[i];
						}else{
							// Missing levels default to 1, the starting level, unlike the 0 used
							// for CharacterList.
							_characterLevelList[i] = 1;
						}
					}
					characterLevelList = LoadingWindows.NextE(_characterLevelList, Constants.DefalutAppName);
				}else{
					characterLevelList = LoadingWindows.NextE(value, Constants.DefalutAppName);
				}
			}
		}
		
		/// <summary>
		/// Sized by MAX_WEAPON_NUMBER, with missing entries padded as 0 (not opened).
		/// </summary>
		public int[] WeaponList {
			get {
				return LoadingWindows.NextDintArray(weaponList, Constants.DefalutAppName);
			}
			set {
				if(value.Length != Constants.MAX_WEAPON_NUMBER){
					int[] _weaponList = new int[Constants.MAX_WEAPON_NUMBER];
					int[] _targetList = value;
					
					for(int i=0; i<_weaponList.Length; i++){
						if(i < _targetList.Length){
							_weaponList[i] = _targetList[i];
						}else{
							_weaponList[i] = 0;
						}
					}
				weaponList = LoadingWindows.NextE(_weaponList, Constants.DefalutAppName);
				}else{
				weaponList = LoadingWindows.NextE(value, Constants.DefalutAppName);
				}
			}
		}
		
		/// <summary>
		/// Applies the same clamping and write-back as CharacterLevelList, against
		/// Managers.Balance.MaxWeaponLevel.
		/// </summary>
		public int[] WeaponLevelList {
			get {
				int[] _data = LoadingWindows.NextDintArray(weaponLevelList, Constants.DefalutAppName);
				for(int i=0; i<_data.Length; i++){
					if(_data[i] > Managers.Balance.MaxWeaponLevel)
						_data[i] = Managers.Balance.MaxWeaponLevel;
				}
				WeaponLevelList = _data;
				return _data;
			}
			set {
				if(value.Length != Constants.MAX_WEAPON_NUMBER){
					int[] _weaponLevelList = new int[Constants.MAX_WEAPON_NUMBER];
					int[] _targetList = value;
					
					for(int i=0; i<_weaponLevelList.Length; i++){
						if(i < _targetList.Length){
							_weaponLevelList[i] = _targetList[i];
						}else{
							// Missing weapon levels default to 1.
							_weaponLevelList[i] = 1;
						}
					}
					weaponLevelList = LoadingWindows.NextE(_weaponLevelList, Constants.DefalutAppName);
				}else{
					weaponLevelList = LoadingWindows.NextE(value, Constants.DefalutAppName);
				}
			}
		}
		
		public int CurrentCharacterNum {
			get {
				return LoadingWindows.NextDint(currentCharacterNum, Constants.DefalutAppName);
			}
			set {
				currentCharacterNum = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}
		
		public int CurrentWeaponNum {
			get {
				return LoadingWindows.NextDint(currentWeaponNum, Constants.DefalutAppName);
			}
			set {
				currentWeaponNum = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}

		public ShopItem ShopItem {
			get {
				return shopItem;
			}
			set {
				shopItem = value;
			}
		}

		public GameBalanceDataManager.Summoner Summoner {
			get {
				return summoner;
			}
			set {
				summoner = value;
			}
		}
		
		/// <summary>
		/// Padded or trimmed to MAX_SUMMON_NUMBER, with 0 for missing entries, then stored in
		/// converted form.
		/// </summary>
		public int[] SummonList {
			set {
				if(value.Length != Constants.MAX_SUMMON_NUMBER){
					int[] _list = new int[Constants.MAX_SUMMON_NUMBER];
					int[] _targetList = value;
					
					for(int i=0; i<_list.Length; i++){
						if(i < _targetList.Length){
							_list[i] = _targetList[i];
						}else{
							_list[i] = 0;
						}
					}
					summonList = LoadingWindows.NextE(_list, Constants.DefalutAppName);
				}else{
					summonList = LoadingWindows.NextE(value, Constants.DefalutAppName);
				}
			}
			get {
				return LoadingWindows.NextDintArray(summonList, Constants.DefalutAppName);
			}
		}
		
		public bool DailyReward_flag {
			set {
				dailyReward_flag = value;
			}
			get {
				return dailyReward_flag;
			}
		}
		
		public string DailyRewardMessage {
			set {
				dailyRewardMessage = value;
			}
			get {
				return dailyRewardMessage;
			}
		}

		public bool SpecialReward_flag {
			set {
				specialReward_flag = value;
			}
			get {
				return specialReward_flag;
			}
		}
		
		public List<string> SpecialRewardMessageList {
			set {
				specialRewardMessageList = value;
			}
			get {
				return specialRewardMessageList;
			}
		}
		
		public float CurrentScore {
			get {
				return LoadingWindows.NextDfloat(currentScore, Constants.DefalutAppName);
			}
			set {
				currentScore = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}
		
		public int CurrentDistance {
			get {
				return LoadingWindows.NextDint(currentDistance, Constants.DefalutAppName);
			}
			set {
				currentDistance = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}
		
		public int CurrentCoin {
			get {
				return LoadingWindows.NextDint(currentCoin, Constants.DefalutAppName);
			}
			set {
				currentCoin = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}
		
		public int CurrentUpgradeStone {
			get {
				return LoadingWindows.NextDint(currentUpgradeStone, Constants.DefalutAppName);
			}
			set {
				currentUpgradeStone = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}
		
		public int KillBoss1 {
			get {
				return LoadingWindows.NextDint(killBoss1, Constants.DefalutAppName);
			}
			set {
				killBoss1 = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}
		
		public int KillBoss2 {
			get {
				return LoadingWindows.NextDint(killBoss2, Constants.DefalutAppName);
			}
			set {
				killBoss2 = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}
		
		public int KillBoss3 {
			get {
				return LoadingWindows.NextDint(killBoss3, Constants.DefalutAppName);
			}
			set {
				killBoss3 = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}
		
		public int KillBoss4 {
			get {
				return LoadingWindows.NextDint(killBoss4, Constants.DefalutAppName);
			}
			set {
				killBoss4 = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}
		
		public double ServerStamp {
			get {
				return serverStamp;
			}
			set {
				serverStamp = value;
			}
		}

		/// <summary>
		/// Booleans are also stored as converted strings and read back with NextDbool.
		/// </summary>
		public bool TutorialRewarded_flag {
			get {
				return LoadingWindows.NextDbool(tutorialRewarded_flag, Constants.DefalutAppName);
			}
			set {
				tutorialRewarded_flag = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}
		
		public int[] RewardPresentList {
			get {
				return LoadingWindows.NextDintArray(rewardPresentList, Constants.DefalutAppName);
			}
			set {
				rewardPresentList = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}
		
		public string WrankUserKey {
			get {
				return wrankUserKey;
			}
			set {
				wrankUserKey = value;
			}
		}

		public bool ProfileBlock_flag {
			get {
				return LoadingWindows.NextDbool(profileBlock_flag, Constants.DefalutAppName);
			}
			set {
				profileBlock_flag = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}

		public bool IsInitailize {
			get {
				return LoadingWindows.NextDbool(isInitailize, Constants.DefalutAppName);
			}
			set {
				isInitailize = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}
	}

	/// <summary>
	/// Stock counts for the six consumable shop items, each stored as a converted string. As a
	/// struct it is copied on every read of UserInfo.ShopItem, which is why SetShopItem assigns the
	/// changed copy back.
	/// </summary>
	public struct ShopItem 
	{
		private string doubleGold;
		private string doubleScore;
		private string increaseHealth;
		private string shield;
		private string startBooster;
		private string lastBooster;
		public int StartBooster {
			get {
				return LoadingWindows.NextDint(startBooster, Constants.DefalutAppName);
			}
			set {
				startBooster = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}

		public int DoubleScore {
			get {
				return LoadingWindows.NextDint(doubleScore, Constants.DefalutAppName);
			}
			set {
				doubleScore = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}

		public int DoubleGold {
			get {
				return LoadingWindows.NextDint(doubleGold, Constants.DefalutAppName);
			}
			set {
				doubleGold = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}

		public int IncreaseHealth {
			get {
				return LoadingWindows.NextDint(increaseHealth, Constants.DefalutAppName);
			}
			set {
				increaseHealth = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}

		public int Shield {
			get {
				return LoadingWindows.NextDint(shield, Constants.DefalutAppName);
			}
			set {
				shield = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}

		public int LastBooster {
			get {
				return LoadingWindows.NextDint(lastBooster, Constants.DefalutAppName);
			}
			set {
				lastBooster = LoadingWindows.NextE(value, Constants.DefalutAppName);
			}
		}
	}

	/// <summary>
	/// Holds one ranking entry as plain values; nothing in it is converted.
	/// </summary>
	public struct Ranking
	{
		private int index;
		private int level;
		private int characterIndex;
		private string name;
		private float score;
		private bool isRecive;
		private float sendTime;

		/// <summary>
		/// The _grade argument is stored as level.
		/// </summary>
		public Ranking (int _index, int _grade, int _characterIndex, string _name, 
		                float _score, bool _isRecive, float _sendTime)
		{
			this.index = _index;
			this.level = _grade;
			this.characterIndex = _characterIndex;
			this.name = _name;
			this.score = _score;
			this.isRecive = _isRecive;
			this.sendTime = _sendTime;
		}

		public int Index {
			set {
				index = value;
			}
			get {
				return index;
			}
		}

		public int Level {
			set {
				level = value;
			}
			get {
				return level;
			}
		}

		public int CharacterIndex {
			set {
				characterIndex = value;
			}
			get {
				return characterIndex;
			}
		}
		
		public string Name {
			get {
				return name;
			}
			set {
				name = value;
			}
		}

		public float Score {
			set {
				score = value;
			}
			get {
				return score;
			}
		}

		public bool IsRecive {
			set {
				isRecive = value;
			}
			get {
				return isRecive;
			}
		}
		 

		public float SendTime {
			set {
				sendTime = value;
			}
			get {
				return sendTime;
			}
		}
	}
}
