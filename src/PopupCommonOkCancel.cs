/*
 * Shows a two-button confirmation chosen by a CommonType and passes OK to onOkDelegate. Each
 * SetDisplay_ method, or SetDisplay, stores the type and fills the label from the key
 * "PopupCommonOkCancel.<type name>", sometimes inserting a name or price. The click handlers then
 * branch on the stored type. Quit is handled here by closing the application, and any other OK is
 * left to the listener. Cancel is forwarded only for the two retry-network types.
 */
using UnityEngine;


public class PopupCommonOkCancel :PopupDelegate
{
    /// <summary>
    /// Member names feed the text keys, so renaming a member changes which text is shown.
    /// </summary>
    public enum CommonType
    {
        None,
        Invite,                     //친구 초대하기
        Boast,                      //자랑하기
        SignOut,                    //로그아웃
        Intro,                      //소개 및 도움말
        Tutorial,                   //튜토리얼 다시보기
        Quit,                       //보프 끝내기

        RetryPurchase,              //다시구매하기

        RetryNetwork,               //서버 연결 재시도

        ProfileBlock,               //차단     

        ReviveRetryNetwork,         //부활 재시도

        RetryNetwork_FreeCharge,    //무료 충전 재시도

        LogoutFacebook,             //페이스북 로그아웃
        LogoutHub,       //로그아웃

        PremiumPick,    //프리미엄픽 팝업

    }

    public CommonType commonType;

    public UILabel contentsLabel;
    


    public Button_Localization cancelLabel;

    public Button_Localization okLabel;

    /// <summary>
    /// The localized text is a format string whose {0} receives the friend's nickname.
    /// </summary>
    public void SetDisplay_Invite(InviteListData _data)
    {

        commonType = CommonType.Invite;
        string locaString = string.Format("PopupCommonOkCancel.{0}", commonType.ToString());
        contentsLabel.text = string.Format(Managers.Language.GetTextValue(locaString), _data.Nickname);
    }

    /// <summary>
    /// Inserts the friend name from the boast data into {0}.
    /// </summary>
    public void SetDisplay_Boast(BoastChangeManager _data)
    {
        commonType = CommonType.Boast;
        string locaString = string.Format("PopupCommonOkCancel.{0}", commonType.ToString());
        contentsLabel.text = string.Format(Managers.Language.GetTextValue(locaString), _data.FriendName);
    }

    /// <summary>
    /// Texts without arguments still pass through string.Format, so any literal braces in them must
    /// be doubled.
    /// </summary>
    public void SetDisplay_LogoutFacebook()
    {
        commonType = CommonType.LogoutFacebook;
        string locaString = string.Format("PopupCommonOkCancel.{0}", commonType.ToString());
        contentsLabel.text = string.Format(Managers.Language.GetTextValue(locaString));
    }


    public void SetDisplay_LogoutHub()
    {
        commonType = CommonType.LogoutHub;
        string locaString = string.Format("PopupCommonOkCancel.{0}", commonType.ToString());
        contentsLabel.text = string.Format(Managers.Language.GetTextValue(locaString));
    }

    public void SetDisplay_SignOut()
    {
        commonType = CommonType.SignOut;
        string locaString = string.Format("PopupCommonOkCancel.{0}", commonType.ToString());
        contentsLabel.text = string.Format(Managers.Language.GetTextValue(locaString));
    }

    public void SetDisplay_Intro()
    {
        commonType = CommonType.Intro;
        string locaString = string.Format("PopupCommonOkCancel.{0}", commonType.ToString());
        contentsLabel.text = string.Format(Managers.Language.GetTextValue(locaString));
    }

    public void SetDisplay_Tutorial()
    {
        commonType = CommonType.Tutorial;
        string locaString = string.Format("PopupCommonOkCancel.{0}", commonType.ToString());
        contentsLabel.text = string.Format(Managers.Language.GetTextValue(locaString));
    }

    public void SetDisplay_Quit()
    {
        commonType = CommonType.Quit;
        string locaString = string.Format("PopupCommonOkCancel.{0}", commonType.ToString());
        contentsLabel.text = string.Format(Managers.Language.GetTextValue(locaString));
    }

    /// <summary>
    /// Handles the retry, block and premium pick types. The types that have their own SetDisplay_
    /// methods fall through to the Error -2000 text here.
    /// </summary>
    public void SetDisplay(CommonType _commonType)
    {
        commonType = _commonType;

        // Resets the OK label first, so a Retry label left by an earlier ReviveRetryNetwork call
        // doesn't carry over. The SetDisplay_ methods don't touch this label.
        okLabel.SetButtonText(Button_Localization.Type.Ok);

        if (commonType == CommonType.RetryPurchase)
        {
            string locaString = string.Format("PopupCommonOkCancel.{0}", commonType.ToString());
            contentsLabel.text = string.Format(Managers.Language.GetTextValue(locaString));
        }
        else if (commonType == CommonType.RetryNetwork)
        {
            string locaString = string.Format("PopupCommonOkCancel.{0}", commonType.ToString());
            contentsLabel.text = string.Format(Managers.Language.GetTextValue(locaString));
        }
        else if (commonType == CommonType.RetryNetwork_FreeCharge)
        {
            string locaString = string.Format("PopupCommonOkCancel.{0}", commonType.ToString());
            contentsLabel.text = string.Format(Managers.Language.GetTextValue(locaString));
        }
        else if (commonType == CommonType.ProfileBlock)
        {
            string locaString = string.Format("PopupCommonOkCancel.{0}", commonType.ToString());
            contentsLabel.text = string.Format(Managers.Language.GetTextValue(locaString));
        }
        else if (commonType == CommonType.ReviveRetryNetwork)
        {
            okLabel.SetButtonText(Button_Localization.Type.Retry);
            string locaString = string.Format("PopupCommonOkCancel.{0}", commonType.ToString());
            contentsLabel.text = string.Format(Managers.Language.GetTextValue(locaString));
            
        }
        else if (commonType == CommonType.PremiumPick)
        {
            okLabel.SetButtonText(Button_Localization.Type.Ok);
            string locaString = string.Format("PopupCommonOkCancel.{0}", commonType.ToString());
            // The premium pick price from the balance data fills {0}.
            contentsLabel.text = string.Format(Managers.Language.GetTextValue(locaString), Managers.Balance.BalanceSub.PremiumPick.PickPrice.ToString());
        }
        else
        {
            contentsLabel.text = "Error -2000";
        }

        
    }

    /// <summary>
    /// Quit ends the application and skips onOkDelegate. Other types only notify the listener and
    /// don't hide the popup here.
    /// </summary>
    void OnClickOK()
    {
        if(Managers.Audio != null)
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);

        if (commonType == CommonType.Quit)
        {
            Application.Quit();
            return;
        }


        if (onOkDelegate != null)
            onOkDelegate(this);
    }

    void OnClickClose()
    {
        if(Managers.Audio != null)
            Managers.Audio.PlayFXSound(AudioManager.FX_SOUND.FX_BUTTONDOWN);
     
        // For the two retry-network types the listener receives the cancel and the popup is not
        // hidden here. Every other type hides the popup without notifying anyone.
        if (commonType == CommonType.RetryNetwork || commonType == CommonType.ReviveRetryNetwork)
        {
            if(onCancelDelegate != null)
                onCancelDelegate(this);
        }
            
        else
            gameObject.SetActive(false);


        
    }
}
