/*
 * Static settings read across the game. CURRENT_MARKET chooses branches in ConnectDataManager,
 * such as the version string and the Tstore payment hookup. DefalutAppName is the key passed to
 * LoadingWindows when values are stored and read, and the rest cap character, weapon and summon
 * counts and hold display names.
 */
using UnityEngine;

public class Constants : MonoBehaviour {
    /**
     * 마켓 타입에 따른 DEFINE TYPE
     */
    public static readonly int CURRENT_MARKET = 2;

    /**
     * OS 타입에 따른 DEFINE TYPE
     */
    public static readonly int CURRENT_OSTYPE = 2;

    /**
     * 히로 데이터 리미트
     */
    public static readonly int MAX_CHARACTER_NUMBER = 6;
    public static readonly int MAX_CHARACTERDATA_LIMIT = 7;
    public static readonly int MAX_WEAPON_NUMBER = 8;
    public static readonly int MAX_SUMMON_NUMBER = 26;

    public enum CHARACTER_STATE { NotHave, Active, Selected }
    public enum CHARACTER_BUTTON { Active, Selected, NotHaveCoin, NotHave }

    public static readonly string DefalutAppName = "orehrepap";

    public static readonly string[] characterNameList ={
        "피터",
        "꽃청년 피터",
        "호위기사 피터",
        "로봇 피터",
        "스파이 피터"
    };
}
