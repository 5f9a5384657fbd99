using UnityEngine;

public class Title_Localization : MonoBehaviour {
	
	[HideInInspector]
	public enum Type {
		None = 0,
		Info, // 잠깐!
		Notice, // 알림!
		Warning, // 경고!
		
		GiftReceive, // 선물 받기
		BuyWeapon, // 무기구입
		BuyCharacter, // 카누구입
		Upgrade, // 승급
		WeaponUpgrade, // 무기 강화
		
		Summon, // 사냥꾼 소환
		Invite, //  초대하기
		
		Setting, // 설정
		
		GiftInbox, // 보관함
		
		Boast, // 소원빌기
		
		BestScore,
		
		Pick,
		
		Login, // 출석부
		
		NewGiftInbox, //보관함(뉴)
		
		Attend, // 출석부
		Attend_sub
	};
	
	public Type titleType;
	
	public UILabel label;
	
	// Use this for initialization
	void Awake () {
		
		if(Managers.Language == null) {
			return;
		}
		
		string localizationValue = string.Empty;
		
		string keyString = "PopUpTitle." + this.titleType.ToString();
		if(Managers.Language.GetTextValue(keyString) != null) {
			localizationValue = Managers.Language.GetTextValue(keyString);
		}
		
		label.text = localizationValue;
	
	}
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
