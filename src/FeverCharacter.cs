/*
 * Moves the fever-mode character up while the Jump button is held and down otherwise, within a
 * band of the screen height. ReadyStart plays the character's animation, waits one second and then
 * starts the Down coroutine. Up and Down each loop until characterState changes and then start the
 * coroutine named by the new state. Every frame the attached sub-character is moved to subPoint,
 * and OnCoinUpdate plays a coin sound and passes the index to the single registered listener.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// 1. 피버 상태에서 캐릭터 플레이시 캐릭터 조종 위치 + 움직임 정의.
/// start & reset by button onClick. 
/// </summary>
public class FeverCharacter : MonoBehaviour {

	public Transform subPoint;

	Transform thisTransform;

	Transform subPointTransform;

	

	tk2dAnimatedSprite thisAnimatedSprite;

	SubCharacter subCharacter;

	[HideInInspector()]
	public CharacterState characterState;

	[HideInInspector()]
	public enum CharacterState
	{
		Idle,
		Up, 
		Down
	}

	float characterSpeed = 1f;

	public delegate void DelegateParam1(int _coin);

	DelegateParam1 onCoinComplete;


	public event DelegateParam1 OnCoinComplete
	{
		add {
			
			// Only the first subscriber is kept; further adds are ignored until it is removed.
			if(onCoinComplete == null)
			{
				this.onCoinComplete += value;
			}
			
		}
		remove {
			
			this.onCoinComplete -= value;
			
		}
	}

	public SubCharacter Sub_Character
	{
		set
		{
			subCharacter = value;
		}
	}



	// Use this for initialization
	void Awake () 
	{
		thisTransform = transform;

		subPointTransform = subPoint;
		thisAnimatedSprite = GetComponent<tk2dAnimatedSprite>();
	}
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		//왔다갔다 로직 버튼으로 조종 하는것 으로 진행 한다.
		if(Input.GetButtonDown("Jump"))
		{
			JumpButtonDown();
		}
		else if(Input.GetButtonUp("Jump"))
		{
			JumpButtonUp();
		}

		// Set through Sub_Character; until then nothing follows subPoint.
		if(subCharacter != null)
		{
			this.subCharacter.ChangeSubPosition(subPointTransform.position);
		}

	}

	/// <summary>
	/// 코인 동전 드는 부분
	/// </summary>
	/// <param name="_index">Index.</param>
	public void OnCoinUpdate(int _index)
	{
		// With no listener, no sound plays either.
		if(onCoinComplete != null)
		{
			if(Managers.Audio != null)
			{				
				Managers.Audio.PlayFXItemSound(AudioManager.FX_ITEM_SOUND.FX_ITEM_COINADD, false);
			}
		
			onCoinComplete(_index);
		
		}
	
	}

	public void ReadyStart(int charNum)
	{
		this.gameObject.SetActive(true);
		// Stopping first ends any running Up or Down loop, so a restart does not run two movement
		// loops at once.
		this.StopAllCoroutines();
		StartCoroutine(Init(charNum));
	}

	IEnumerator Init(int charNum)
	{
		// For example, charNum 2 plays the clip fever_character2.
		string strPlayName = "fever_character" + charNum ;
		if(thisAnimatedSprite.IsPlaying(strPlayName))
		{
			thisAnimatedSprite.Stop();	
		}
		thisAnimatedSprite.Play(strPlayName);
		yield return new WaitForSeconds(1f);
		this.characterState = FeverCharacter.CharacterState.Down;
		StartCoroutine(Down());
	}


	public void JumpButtonDown()
	{
		characterState = FeverCharacter.CharacterState.Up;	
	}

	public void JumpButtonUp()
	{
		characterState = FeverCharacter.CharacterState.Down;	
	}

	//아이들로 진행했다가 버튼 클릭 조건이 맞는지 물어 보기
	IEnumerator Idle()
	{
		yield return null;
		while(this.characterState == CharacterState.Idle)
		{
			yield return null;
		}

		StartCoroutine(characterState.ToString());
		
	}

	IEnumerator Up()
	{		
		yield return null;
		
		while(this.characterState == CharacterState.Up)
		{
			thisTransform.Translate(Vector3.up * characterSpeed * Time.smoothDeltaTime);
			

			Vector2 pos = Camera.main.WorldToScreenPoint(thisTransform.position);
			// Clamps to 85% of the screen height (918 px on a 1080-high screen), converting that
			// back to a world y while keeping x and z.
			float LimitPosition = Screen.height * 0.85f;
			
			if(pos.y > LimitPosition)
			{
				Vector3 newpos = Camera.main.ScreenToWorldPoint(new Vector3(0, LimitPosition, 0));
				
				thisTransform.position = new Vector3(thisTransform.position.x, newpos.y, this.transform.position.z);
			}
			
	
			yield return null;		
		}
		StartCoroutine(characterState.ToString());
		
	}



	IEnumerator Down()
	{
		yield return null;
		
		while(this.characterState == CharacterState.Down)
		{
			thisTransform.Translate(Vector3.down * characterSpeed * Time.smoothDeltaTime);
			
			Vector2 pos = Camera.main.WorldToScreenPoint(thisTransform.position);
			// The floor is 25% of the screen height, which is 270 px on a 1080-high screen.
			float LimitPosition = Screen.height * 0.25f;
			
			if(pos.y < LimitPosition)
			{
				Vector3 newpos = Camera.main.ScreenToWorldPoint(new Vector3(0, LimitPosition, 0));
				
				thisTransform.position = new Vector3(thisTransform.position.x, newpos.y, this.transform.position.z);
			}
			
			
			yield return null;		
		}
		StartCoroutine(characterState.ToString());
		
	}
}
