/// <summary>
/// Shared callback base: each instance stores one completion handler and one error handler. A
/// subclass passes another instance to setKaKaoManagerDelegate to route both into its own
/// overridable CallResponseComplete and CallBackResponseError, which do nothing here. Each add
/// accessor clears the stored delegate first, so only the most recent subscriber per event is kept.
/// </summary>
public class KaKaoManagerDelegate : ConnectDelegate {

	public delegate void CallResponseCompleteDelegate(eKakaoActionType type, string response);
	
	protected KaKaoManagerDelegate.CallResponseCompleteDelegate rn;
	
	public event KaKaoManagerDelegate.CallResponseCompleteDelegate OnCompleteDelegate
	{
		add
		{
			rn = null;
			if (rn == null)
			{
				rn += value;
			}
		}
		
		remove
		{
			rn -= value;
		}
	}
	
	public delegate void CallBackResponseErrorDelegate(eKakaoActionType type,int errorCode,string response);

	protected KaKaoManagerDelegate.CallBackResponseErrorDelegate onErrorDelegate;
	
	public event KaKaoManagerDelegate.CallBackResponseErrorDelegate OnErrorDelegate
	{
		add
		{
			onErrorDelegate = null;
			if (onErrorDelegate == null)
			{
				onErrorDelegate += value;
			}
		}
		
		remove
		{
			onErrorDelegate -= value;
		}
	}
	
	protected void setKaKaoManagerDelegate(KaKaoManagerDelegate kd)
	{
		kd.OnCompleteDelegate += CallResponseComplete;
		kd.OnErrorDelegate += CallBackResponseError;

	}
	
	
	protected virtual void CallResponseComplete(eKakaoActionType type, string response)
	{
		
	}
	
	protected virtual void CallBackResponseError(eKakaoActionType type, int errorCode, string response)
	{
		
	}

}
