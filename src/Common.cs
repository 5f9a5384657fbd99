/*
 * Holds the client id and secret constants read elsewhere, plus sResponseError, a value type
 * carrying a message, an error string and an integer status.
 */
using UnityEngine;

public class Common {

    public static readonly string KAKAO_CLIENT_ID = "YOUR_KAKAO_CLIENT_ID";
    public static readonly string KAKAO_CLIENT_SECRET = "YOUR_KAKAO_CLIENT_SECRET";

	public Common () {}	

}

public struct sResponseError
{
	private string _message;

	public string message
	{
		get{ return _message;}
		set{ _message = value;}
	}

	private string _error;

	public string error
	{
		get{ return _error;}
		set{ _error = value;}
	}

	private int _status;
	
	public int status
	{
		get{ return _status;}
		set{ _status = value;}
	}
}
