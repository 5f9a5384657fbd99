/*
 * Inspector-wired NGUI labels and sprites that show one ranking row; the class has no logic.
 */
using UnityEngine;

public class RankingWorldMyRankCell : MonoBehaviour {
	public UILabel myRank;
	public UILabel myScore;
	public UILabel myNickname;
	public UISprite myFlag;
	public UISprite myChar;
	public UISprite myCountry;
}
