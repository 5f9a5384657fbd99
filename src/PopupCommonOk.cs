/*
 * Shows a one-button message chosen by a CommonType; on OK it may quit, open the download page or
 * restart at the title scene. SetDisplay and SetDisplay_Append store the type and set the label.
 * OnClickOK then acts on that stored type, so the popup must be set up before it is shown. Text
 * keys are mostly built from the enum name, which ties the member names to the localization table.
 */
using UnityEngine;

public class PopupCommonOk : PopupDelegate {
    /// <summary>
    /// Member names are part of the text keys: renaming one changes the key
    /// "PopupCommonOk.&lt;name&gt;" that SetDisplay looks up.
    /// </summary>
    public enum CommonType
    {
        None,
        IapNetworkError,
        IapCancel,
        IapDataError,
        InviteReward,
        MaxBox,
        DataNetworkError,
        invalidGame,     //유효하지않은 게임
        Update,

        TimeSyncError,    //시간 동기화 오류
        NetworkTimeError,  //인터넷시간 오류

        TnkReward,        //별보상에 따른 파코인
        TstoreUpdate,     //티스토어 버전 업
        ResetInvitation,  //로컬세이브에 날짜체크해서 추천 목록 초기화

        UpgradeStoneInfo, //강화스톤 팝업

        UpgradeStoneNotEnough,  //강화스톤 부족
        DataNetworkErrorRestart,  //서버에러날경우 비콘 에러
        inviteCount,      //추천 횟수


        hardModeDisableInfo,  //하드스토리 임시 중지
        NotEnoughTicket,  //하드스토리할 티켓없음
    }

    public CommonType commonType;

    public UILabel contentsLabel;

    public void SetDisplay(CommonType _commonType)
    {
        commonType = _commonType;

        // For example, MaxBox looks up PopupCommonOk.MaxBox.
        string locaString = string.Format("PopupCommonOk.{0}", commonType.ToString());

        // Most branches use the built key. DataNetworkErrorRestart and TstoreUpdate reuse the
        // DataNetworkError and Update texts, and the upgrade stone and hard mode types read keys
        // under PopUp.
        if (commonType == CommonType.IapNetworkError)
        {
            contentsLabel.text = Managers.Language.GetTextValue(locaString);

        }
        else if (commonType == CommonType.IapCancel)
        {
            contentsLabel.text = Managers.Language.GetTextValue(locaString);

        }
        else if (commonType == CommonType.IapDataError)
        {
            contentsLabel.text = Managers.Language.GetTextValue(locaString);
        }
        else if (commonType == CommonType.InviteReward)
        {
            contentsLabel.text = Managers.Language.GetTextValue(locaString);
        }
        else if (commonType == CommonType.MaxBox)
        {
            contentsLabel.text = Managers.Language.GetTextValue(locaString);
        }
        else if (commonType == CommonType.DataNetworkError)
        {
            contentsLabel.text = Managers.Language.GetTextValue(locaString);
        }
        else if (commonType == CommonType.DataNetworkErrorRestart)
        {
            contentsLabel.text = Managers.Language.GetTextValue("PopupCommonOk.DataNetworkError");
        }
        else if (commonType == CommonType.invalidGame)
        {
            contentsLabel.text = Managers.Language.GetTextValue(locaString); ;
        }
        else if (commonType == CommonType.Update)
        {
            contentsLabel.text = Managers.Language.GetTextValue(locaString);

        }
        else if (commonType == CommonType.TstoreUpdate)
        {
            contentsLabel.text = Managers.Language.GetTextValue("PopupCommonOk.Update");

        }
        else if (commonType == CommonType.TimeSyncError)
        {
            contentsLabel.text = Managers.Language.GetTextValue(locaString);
        }
        else if (commonType == CommonType.NetworkTimeError)
        {
            contentsLabel.text = Managers.Language.GetTextValue(locaString);
        }
        else if (commonType == CommonType.ResetInvitation)
        {
            contentsLabel.text = Managers.Language.GetTextValue(locaString);

        }
        else if (commonType == CommonType.UpgradeStoneInfo)
        {
            contentsLabel.text = Managers.Language.GetTextValue("PopUp.UpgradeStoneInfo");
        }
        else if (commonType == CommonType.UpgradeStoneNotEnough)
        {
            contentsLabel.text = Managers.Language.GetTextValue("PopUp.UpgradeStoneNotEnough");
        }
        else if (commonType == CommonType.inviteCount)
        {
            // Puts the stored invite count before the count text, followed by a blank line and the
            // alert text.
            contentsLabel.text = string.Format("{0} {1}\n\n{2}",
                KakaoMyInfo.Instance.myInfo.inviteCount.ToString(),
                Managers.Language.GetTextValue("PopupCommonOk.InviteCount"),
                Managers.Language.GetTextValue("PopupCommonOk.InviteAlert")
                );
        }
        else if (commonType == CommonType.hardModeDisableInfo)
        {
            contentsLabel.text = Managers.Language.GetTextValue("PopUp.HardModeDisable");
        }
        else if (commonType == CommonType.NotEnoughTicket)
        {
            contentsLabel.text = Managers.Language.GetTextValue(locaString);
        }
        else
        {
            // None and TnkReward reach this fallback; TnkReward is shown through SetDisplay_Append
            // instead.
            contentsLabel.text = "Error -1000";
        }
    }

    /// <summary>
    /// Only TnkReward is handled: its text is followed by a space and the given string. Any other
    /// type shows the fallback code.
    /// </summary>
    public void SetDisplay_Append(CommonType _commonType, string appendString)
    {
        commonType = _commonType;

        string locaString = string.Format("PopupCommonOk.{0}", commonType.ToString());

        if (commonType == CommonType.TnkReward)
        {
            contentsLabel.text = string.Format("{0} {1}", Managers.Language.GetTextValue(locaString), appendString) ;
        }
        else
        {
            contentsLabel.text = "Error -1001";
        }
    }

    void OnClickOK()
    {
        if(Managers.Audio != null)
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);

        // invalidGame quits the application. The update types open the download address from
        // InitConnect with an mtype query: Update takes the value from Constants.CURRENT_MARKET,
        // and TstoreUpdate uses a fixed value.
        if (commonType == CommonType.invalidGame)
        {
            Application.Quit();
        }
        else if (commonType == CommonType.Update)
        {
            Application.OpenURL(Managers.ConnectData.InitConnect.DownloadURL + "?mtype=" + Constants.CURRENT_MARKET);
        }
        else if (commonType == CommonType.TstoreUpdate)
        {
            Application.OpenURL(Managers.ConnectData.InitConnect.DownloadURL + "?mtype=3");
        }

        // These two types hide the popup and then load the MainTitle scene. Every other type is
        // only hidden, and no delegate is called.
        if (commonType == CommonType.TimeSyncError || commonType == CommonType.DataNetworkErrorRestart)
        {
            gameObject.SetActive(false);
            Application.LoadLevel("MainTitle");
        }
        else
            gameObject.SetActive(false);
    }

}
