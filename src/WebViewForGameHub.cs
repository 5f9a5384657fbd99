using UnityEngine;
using System.Security.Cryptography;
using SimpleJSON;

/// <summary>
/// Hosts a web page in a native web view under a sliding title bar. Login creates the WebViewObject
/// with a URL from makeURL, lays out the title bar just below the screen and sets moveIn; Update
/// then slides it up and, once it reaches the top, ActivateWebView shows the page. The page talks
/// back through JSON messages handled by ProcessMessages, which stores account fields in
/// PlayerPrefs, notifies the hub delegate and can close the view. Closing sets moveOut so the bar
/// slides back down, and Update polls touches on the back and exit buttons against the title-bar
/// rectangles.
/// </summary>
public class WebViewForGameHub : MonoBehaviour
	{
		// Members
		private WebViewObject webViewObject;
		private bool webViewShow;
		private string	ParameterChecksumSeed	=	"CHECKSUM_SEED_PLACEHOLDER";
		private string	osType					=	"2";
		private string	mType					=	"2";
		private string  gameCode				=	"GAME_CODE_PLACEHOLDER";
		
		private string  loginID					=	string.Empty;
		private string  loginPW					=	string.Empty;
		
		public	string	hubUserId				=	string.Empty;
		public	string	hubUserPw				=	string.Empty;
		public	string	hubNickName				=	string.Empty;
		public	bool	hubIsAdmin				=	false;
		
		private	string 	appCountry				=	string.Empty;

	

		// Style
		public GUISkin			guiSkin;
		public Texture			titleBarBack;
		public Texture			titleBarButtonBack;
		public Texture			titleBarButtonExit;
		public Texture			titleBarTitleRentanix;
		public Texture			titleBarTitleRentanixHub;

		// Variable
		private bool			moveIn;
		private bool			moveOut;
		private Rect			boxRect;
		private Rect			rectTitleBarBack;
		private Rect			rectTitleBarButtonBack;
		private Rect			rectTitleBarButtonExit;
		private Rect			rectTitleBarTitleRentanix;
		private int				posBak;
		private int				posBBack;
		private int				posBExit;
		private int				posTitle;
		private bool			titleBarButtonBackShow;
		private Texture			textureTitleBarTitle;
		
		
		//	Hub Method
		[HideInInspector]
		public delegate void HubDelegate(string  sendMode);
		
		//	use the received data of gamehub
		protected HubDelegate hubDelegate;
		public event HubDelegate hubDelegateEvent
		{
			add
			{
				// Clears the delegate first, so each add replaces the previous handler instead of
				// combining with it.
				hubDelegate = null;
				if(hubDelegate == null)
				{
					hubDelegate += value;
				}
			}
			remove
			{
				hubDelegate -= value;
			}
		}
		
		void Awake()
		{	
		}
		
		// Use this for initialization
		void Start()
		{

		}

		void webViewObject_init( )
		{
			// Destroys any previous web view first so that only one WebViewObject exists; its
			// messages are routed to ProcessMessages.
			if (webViewObject != null)
				Destroy( webViewObject.gameObject );
			webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
			webViewShow = false;
			
			webViewObject.setURL( makeURL() );
			webViewObject.Init(msg => {
				ProcessMessages( msg );
			});
			
			
		}
		
		public	string makeURL()
		{
			// Credentials come from PlayerPrefs as written by saveAccountInfo, or are empty when
			// none are stored.
			loginID = PlayerPrefs.GetString("hubUserId", string.Empty);
			loginPW = PlayerPrefs.GetString("hubUserPw", string.Empty);
			
			string	url = "https://gamehub.example/connect.php";
			url	+=	"?deviceid=" +	SystemInfo.deviceUniqueIdentifier;
			url	+=	"&ostype="	+	osType;
			url += 	"&service="	+	gameCode;
			url	+=	"&mtype="	+	mType;
			url	+=	"&loginid="	+	WWW.EscapeURL(loginID);
			url += 	"&loginpw="	+	WWW.EscapeURL(loginPW);
			
			// The checksum hashes the unescaped values joined in this exact order, followed by the
			// seed; reordering or escaping them changes the hash.
			url += 	"&valcheck="+	getParameterCheckSum(SystemInfo.deviceUniqueIdentifier + osType + gameCode + mType + loginID + loginPW);
			url += 	"&os="		+	WWW.EscapeURL(SystemInfo.operatingSystem);
			url	+=	"&language=" +	Application.systemLanguage.ToString();
			url += 	"&model="	+	WWW.EscapeURL(SystemInfo.deviceModel);
			return url;
		}

		// Update is called once per frame
		void Update()
		{
			if (webViewShow)
			{
				if (titleBarButtonBackShow && checkTouchMe(rectTitleBarButtonBack))
				{
					// The back button is passed to the page as a JavaScript call instead of being
					// handled here.
					webViewObject.LoadURL("javascript:touchBackButton()");
				}

				if (checkTouchMe(rectTitleBarButtonExit))
				{
					DeactivateWebView();
					moveOut = true;
				}
			}

			// moveIn takes priority, so moveOut only runs once the slide-in has finished.
			if (moveIn)
				MoveIn();
			else if (moveOut)
				MoveOut();
		}

		// Create GUI view
		void OnGUI()
		{
		}
		
		void OnDestroy()
		{
			if (webViewObject != null)
				Destroy( webViewObject.gameObject );
		}
		

		//	Hub Method
		#region HubMethod

		public void Logout()
		{
		}

		public void Login()
		{
			webViewObject_init();
			SetTitleBar();
			moveIn = true;
		}
		
		public	void	AppInfo()
		{
			webViewObject.GetNativeInfo();
		}
		#endregion

		private void ProcessMessages(string message)
		{
		
			var jsonMessage = JSON.Parse(message);
			
			// Actions that match no branch below have no effect.
			string	action 	=	(string)jsonMessage["action"];
			
			if(action.Equals("settitle"))
			{
				if(jsonMessage["btnback"] != null && jsonMessage["btnback"].Value.Equals("on"))
				{
					titleBarButtonBackShow = true;
				}
				else
				{
					titleBarButtonBackShow = false;
				}

				if(jsonMessage["imgtitle"] != null && jsonMessage["imgtitle"].Value.Equals("Rentanix"))
				{
					textureTitleBarTitle = titleBarTitleRentanix;
				}
				else
				{
					textureTitleBarTitle = titleBarTitleRentanixHub;
				}
				
			}
			else if(action.Equals("saveAccountInfo"))
			{
				if(jsonMessage["userid"] != null)
					hubUserId = jsonMessage["userid"].Value;
				
				if(jsonMessage["userpw"] != null)
					hubUserPw = jsonMessage["userpw"].Value;
				
				if(jsonMessage["hub_nickname"] != null)
					hubNickName = jsonMessage["hub_nickname"].Value;
				
				if(jsonMessage["is_admin"] != null)
				{
					hubIsAdmin = jsonMessage["is_admin"].AsBool;
				}
				
				
				// Account fields are saved before the delegate fires, so a handler reading
				// PlayerPrefs sees the new values.
				saveAccountInfo();
				
				if(hubDelegate != null)
				{
					hubDelegate(action);
				}
			}
			else if(action.Equals("saveAccountInfoAndClose"))
			{
				if(jsonMessage["userid"] != null)
					hubUserId = jsonMessage["userid"].Value;
				
				if(jsonMessage["userpw"] != null)
					hubUserPw = jsonMessage["userpw"].Value;
				
				if(jsonMessage["hub_nickname"] != null)
					hubNickName = jsonMessage["hub_nickname"].Value;
				
				if(jsonMessage["is_admin"] != null)
				{
					hubIsAdmin = jsonMessage["is_admin"].AsBool;
				}

				saveAccountInfo();
				
				if(hubDelegate != null)
				{
					hubDelegate(action);
				}
				
				// Unlike saveAccountInfo, this also hides the view and starts the slide-out.
				DeactivateWebView();
				moveOut = true;
			}
			else if(action.Equals("print"))
			{
			}
			else if(action.Equals("logOut"))
			{
				
				if(hubDelegate != null)
				{
					hubDelegate(action);
				}
				
				DeactivateWebView();
				moveOut = true;
			}
			else if(action.Equals("close"))
			{
				DeactivateWebView();
				moveOut = true;
			}
			else if(action.Equals("AppInfo"))
			{
				if(jsonMessage["Country"] != null)
					appCountry = jsonMessage["Country"].Value;
			}
			else if(action.Equals("OpenURL"))
			{
				if(jsonMessage["Url"] != null)
				{
					// Opens the given address outside the web view with the platform's default
					// handler.
					Application.OpenURL(jsonMessage["Url"].Value);
				}
			}
			
		}

		private void SetTitleBar()
		{
			int	w = Screen.width;
			int	h = Screen.height;
			
			boxRect				= new Rect(0, h, w, h);
			posBak				= 0;
			posBBack			= 0;
			// All offsets come from an 800x480 reference layout scaled to the screen. Every
			// rectangle starts at y = h, just below the visible area, and MoveIn later slides them
			// up.
			posBExit			= scaleY(8);
			posTitle			= scaleY(2);
			rectTitleBarBack 	= new Rect(0, posBak + h, w, scaleY(48));
			rectTitleBarButtonBack 	= new Rect(0, posBBack + h, scaleX(54), scaleY(44));
			rectTitleBarButtonExit	= new Rect(w-scaleX(38), posBExit + h, scaleX(31), scaleY(31));
			rectTitleBarTitleRentanix	= new Rect(w/2 - scaleX(307)/2, posTitle + h, scaleX(307), scaleY(43));

			textureTitleBarTitle	= titleBarTitleRentanix;
		}

		private void DrawTitleBar()
		{
			GUI.depth = 0;
			GUI.skin = guiSkin;
			
			GUI.Box(boxRect, "");
			GUI.DrawTexture(rectTitleBarBack, titleBarBack, ScaleMode.StretchToFill, true);
			if (titleBarButtonBackShow)
				GUI.DrawTexture(rectTitleBarButtonBack, titleBarButtonBack, ScaleMode.ScaleAndCrop, true);
			GUI.DrawTexture(rectTitleBarButtonExit, titleBarButtonExit, ScaleMode.ScaleAndCrop, true);
			GUI.DrawTexture(rectTitleBarTitleRentanix, textureTitleBarTitle, ScaleMode.ScaleAndCrop, true);
		}


		private bool checkTouchMe(Rect rect)
		{
			// Input.mousePosition has its origin at the bottom left while GUI rectangles use the
			// top left, so y is flipped; a height of 480 and a mouse y of 470 give 10.
			if ( Input.GetButtonDown("Fire1") )
				if ( rect.Contains(new Vector2(Input.mousePosition.x,Screen.height - Input.mousePosition.y)) )
					return true;
			return false;
		}

		private void MoveIn()
		{
			if (boxRect.y > 0)
			{
				// Slides at 2000 pixels per second, and the sub-rectangles keep their fixed
				// offsets from boxRect. The web view is shown only once the box reaches 0.
				boxRect.y = Mathf.MoveTowards(boxRect.y, 0, 2000 * Time.deltaTime);
				rectTitleBarBack.y		= boxRect.y + posBak;
				rectTitleBarButtonBack.y	= boxRect.y + posBBack;
				rectTitleBarButtonExit.y	= boxRect.y + posBExit;
				rectTitleBarTitleRentanix.y	= boxRect.y + posTitle;
			}
			else
			{
				moveIn = false;
				ActivateWebView();
			}
		}

		private void MoveOut()
		{
			if (boxRect.y < Screen.height)
			{
				// Slides down at half the entry speed, 1000 pixels per second, until the box is
				// off screen.
				boxRect.y = Mathf.MoveTowards(boxRect.y, Screen.height, 1000 * Time.deltaTime);
				rectTitleBarBack.y		= boxRect.y + posBak;
				rectTitleBarButtonBack.y	= boxRect.y + posBBack;
				rectTitleBarButtonExit.y	= boxRect.y + posBExit;
				rectTitleBarTitleRentanix.y	= boxRect.y + posTitle;
			}
			else
			{
				moveOut = false;
			}
		}

		private void ActivateWebView()
		{
			// The top margin equals the title bar height, scaleY(48), so the page sits just below
			// the bar.
			webViewObject.SetMargins(0, scaleY(48), 0, 0);
			webViewObject.SetVisibility(true);
			webViewShow = true;
			switch(Application.platform)
			{
			case RuntimePlatform.IPhonePlayer:
			case RuntimePlatform.Android:
				// On mobile players the page is reloaded with a fresh URL, which picks up any
				// credentials saved since init.
				webViewObject.LoadURL(makeURL());
				break;
			}
		}

		private void DeactivateWebView()
		{
			Managers.Popup.ShowLoading(false);
			webViewObject.SetVisibility(false);
			// Loading a blank page clears the page content while the view is hidden.
			webViewObject.LoadURL("about:blank");
			webViewShow = false;
		}

		private string getParameterCheckSum(string str)
		{
			return Md5Sum(str + ParameterChecksumSeed);
		}

		
		private string Md5Sum(string strToEncrypt)
		{
			System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
			byte[] bytes = ue.GetBytes(strToEncrypt);
		
			// hash bytes
			System.Security.Cryptography.MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
			byte[] hashBytes = md5.ComputeHash(bytes);
		
			// Convert the hash bytes to a string (base 16)
			string hashString = "";
		
			for (int i = 0; i < hashBytes.Length; i++)
			{
				// Each byte becomes two lowercase hex digits: 10 gives "a", padded to "0a". The 16
				// MD5 bytes therefore always give 32 characters.
				hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
			}
		
			return hashString.PadLeft(32, '0');
		}
		

		private int scaleX(int x)
		{
			// Reference width is 800, so a 1600-pixel-wide screen doubles values and scaleX(38) is
			// 76; the cast truncates.
			double	r = Screen.width / 800.0;
			return (int)(x * r);
		}
		private int scaleY(int y)
		{
			// Reference height is 480, so at 960 pixels scaleY(48) is 96.
			double	r = Screen.height / 480.0;
			return (int)(y * r);
		}

		
		private void saveAccountInfo()
		{
			PlayerPrefs.SetString("hubUserId", hubUserId);
			PlayerPrefs.SetString("hubUserPw", hubUserPw);	
			PlayerPrefs.SetString("hubNickName", hubNickName);
			// This save time lets readAccountInfo accept stored credentials only within 60
			// seconds.
			PlayerPrefs.SetString("lastLoginTime", System.DateTime.Now.ToString());
		}

		private bool readAccountInfo()
		{
			string dateString = PlayerPrefs.GetString("lastLoginTime");
			// Precondition: lastLoginTime must hold a date string that DateTime.Parse accepts,
			// since it throws otherwise.
			System.DateTime dt = System.DateTime.Parse(dateString);
			System.TimeSpan dif = System.DateTime.Now - dt;
			
			double	loginTime = 60;
		// Within 60 seconds of the last save, the stored account is loaded and the timestamp
		// refreshed, which extends the window. Otherwise the stored account is cleared.
		if(dif.TotalSeconds < loginTime)
		{
			hubUserId = PlayerPrefs.GetString("hubUserId", string.Empty);
			hubUserPw = PlayerPrefs.GetString("hubUserPw", string.Empty);	
			hubNickName = PlayerPrefs.GetString("hubNickName", string.Empty);
			PlayerPrefs.SetString("lastLoginTime", System.DateTime.Now.ToString());
			return true;
		}

			PlayerPrefs.SetString("hubUserId", string.Empty);
			PlayerPrefs.SetString("hubUserPw", string.Empty);	
			PlayerPrefs.SetString("hubNickName", string.Empty);
			return false;
		}

		public string GetNativeCoutryCode()
		{
			return webViewObject.GetNativeCoutryCode();
		}
	}
