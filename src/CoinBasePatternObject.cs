// Base of the coins in a pattern (CoinPatternObject).
public class CoinBasePatternObject : PatternObject
{
	public enum CoinObjectType
	{
		None = 0,
		GoldCoin,
		SilverCoin,
		BronzeCoin,
		KingCoin,
		UpgradeStone
	}
	public CoinObjectType _coinObjectType = CoinObjectType.None;

	public enum CoinState
	{
		Idle = 0,
		Ready,
		Clash,
		Gone
	}
	protected CoinState _coinState;

	protected float _currentGameLevel;
}
