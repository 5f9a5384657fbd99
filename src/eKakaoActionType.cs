// Platform actions reported through KaKaoManagerDelegate. KakaoManager.Start lists 0..10 as the
// sign-in platform's own actions; Init and GameUserCount are the answer to Initialize.
public enum eKakaoActionType
{
	None = 0,
	Initialize = 1,
	Init = Initialize,
	GameUserCount = Initialize,
	Login = 2,
	Logout = 3,
	LoadGameMe = 4,
	LoadGameFriends = 5,
	Friends = 6,
	SendGameInviteMessage = 7,
	SendMessage = 8,
	UpdateMe = 9,
	Error = 10,
	WorldRankingUpdateResult,
	WorldRankingData,
	FriendsRankingData,
	ServerTimeData,
	LoadGameMessage,
	AcceptMessage,
	AcceptAllMessages,
	GetTimeAndMessageCount,
	GetInviteCount
}
