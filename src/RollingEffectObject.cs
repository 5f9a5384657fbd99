/*
 * Runs a pooled effect that plays or stops the "TrapEnemyExplosion" clip depending on the state
 * code passed to MovePatternSet, and moves left in world space while _isMove is set. Awake caches
 * the sprite and the camera's view size. Update moves the effect each frame and checks whether it
 * has gone past the left edge. The effect ends when the clip finishes, when it leaves the screen,
 * or when CheckEffectIsAlive finds it stopped; every one of these paths goes through
 * DestroyEffectObject(0). That method notifies the listener with state 0 and then despawns the
 * object.
 */
using UnityEngine;

/**
 * @class RollingEffectObject
 * @brief 이펙트 베이스가 되는 클래스
*/
public class RollingEffectObject : DHPoolGameObject {
	
	/* 델리게이트 선언부 */
	/**
	 * @var RollingEffectObjectDelegate
	 * @brief 이펙트 객체가 반환될 때 실행 될 델리게이트
	*/
	[HideInInspector]
	public delegate void RollingEffectObjectDelegate ( RollingEffectObject rollingEffectObject, int state );

	/// <summary>
	/// Each add clears the stored delegate before attaching the new handler, so only the most
	/// recent subscriber is ever called.
	/// </summary>
	public event RollingEffectObjectDelegate RollingEffectObjectEvent {
		add {
			_rollingEffectObjectDelegate = null;
			if(_rollingEffectObjectDelegate == null)
				_rollingEffectObjectDelegate += value;
		}
		
		remove {
			_rollingEffectObjectDelegate -= value;
		}
	}

	/* 프로퍼티 선언부 */
	/**
	 * @var rollingEffectObjectMoveSpeed
	 * @brief 이펙트가 이동할 속도
	*/
	public float RollingEffectObjectMoveSpeed {
		get { return _rollingEffectObjectMoveSpeed; }
		set { _rollingEffectObjectMoveSpeed = value; }
	}
	
	
	protected RollingEffectObjectDelegate	_rollingEffectObjectDelegate;	/**< RollingEffectObjectDelegate를 이용하기 위해 선언 */

	protected tk2dAnimatedSprite			_thisEffectAnimation;			/**< 이펙트의 애니메이션 제어 */
	
	protected Vector2 _screenCenterPosition; /**< 스크린의 중심 좌표 */
	protected Vector2 _screenSize;			 /**< 스크린의 사이즈 */
	
	
	protected float	_rollingEffectObjectMoveSpeed;	/**< rollingEffectObjectMoveSpeed 이동 할 속도 */
	/// <summary>
	/// Gates both the per-frame movement and the screen-exit check, and it decides what
	/// CheckEffectIsAlive returns. It is cleared when the clip completes or the effect leaves the
	/// screen.
	/// </summary>
	protected bool	_isMove;						/**< isMove : 이동 여부 판단 */
	
	/// <summary>
	/// Makes sure the screen-exit despawn fires once per activation; OnEnable resets it.
	/// </summary>
	protected bool	_patternSetScreenOutState;		/**< 화면 밖인지 판단 */
	
	
	/**
	 * @brief 초기화 / 상속받은 부모가 가지고있는 Awake를 실행시키고 자신이 가지는 초기화를 진행한다.
	*/
	protected override void Awake () {
		base.Awake ();
		// 이펙트 애니메이션
		_thisEffectAnimation = _thisGameObject.GetComponent<tk2dAnimatedSprite>();
		
		_screenCenterPosition = new Vector2 ( UnityEngine.Camera.main.transform.position.x, UnityEngine.Camera.main.transform.position.y );

		// For example, orthographicSize 5 and aspect 16/9 give a view 10 units high and about
		// 17.78 units wide.
		float screenHeight = 2.0f * UnityEngine.Camera.main.orthographicSize;
		float screenWidth = screenHeight * UnityEngine.Camera.main.aspect;
		
		_screenSize = new Vector2 ( screenWidth, screenHeight );
	}
	
	/**
	 * @brief 초기화 / 오브젝트가 활성화 될 경우 불려짐
	*/
	protected virtual void OnEnable () {
		// Clears the exit flag so a respawned pooled object can be despawned again on its next
		// screen exit.
		_patternSetScreenOutState = false;
	}
	
	/**
	 * @brief 초기화 / 상속받은 부모가 가지고있는 Start를 실행시키고 자신이 가지는 초기화를 진행한다.
	*/
	protected override void Start () {
		base.Start ();
	}
	
	/**
	 * @brief 이펙트가 동작 중인지 판단하는 기능 & 종료되면 오브젝트를 반환
	 * @return true 재생중 / false 재생종료
	*/
	protected bool CheckEffectIsAlive () {
		if(false != _isMove) {
			return true;
		} else {
			// 애니메이션 파괴 명령
			DestroyEffectObject(0);
			return false;
		}
	}
	
	/**
	 * @brief 애니메이션 재생이 완료되면 호출되는 콜백 함수
	 * @param sprite 적용된 스프라이트
	 * @param clipId 애니메이션에서 지정된 클립 아이디
	*/
	private void DeadCompleteDelegate ( tk2dAnimatedSprite sprite, int clipId ) {
		// Clearing _isMove first stops Update from moving the object any further before it is
		// despawned.
		_isMove = false;
		DestroyEffectObject(0);
	}
	
	/**
	 * @brief 새로운 스폰 위치와 속도를 지정해주는 기능 / 객체를 생성하면 바로사용하기 위한 초기화
	 * @param effectObjectSpeed 지정 방향으로 이동 할 스피드
	 * @param createPosition 오브젝트 스폰 포지션
	*/
	public virtual void ResetEffectObject ( float effectObjectSpeed, Vector3 createPosition ) {
		// Only x and y come from the spawn point, so the object keeps its current z and its draw
		// depth stays the same.
		_rollingEffectObjectMoveSpeed	= effectObjectSpeed;
		
		// 생성 위치
		_thisTransform.position = new Vector3 ( createPosition.x, createPosition.y, _thisTransform.position.z );
	}
	
	/**
	 * @brief 이펙트가 이동 / 기능 재사용을 위해 가상함수로 작성
	*/
	public virtual void MovePatternSet ( bool isMove, int moveState ) {
		// In the moving branch only states 1 and 4 start the clip. In the stopped branch only
		// states 2 and 3 stop it. Any other state changes only _isMove.
		_isMove		= isMove;
		
		if(true == _isMove) {
			switch (moveState) {
				case 1:		// 함정 발생 이펙트
				{
					if(false == _thisEffectAnimation.IsPlaying("TrapEnemyExplosion")) {
						_thisEffectAnimation.Play("TrapEnemyExplosion");
						
						// Clearing before adding leaves DeadCompleteDelegate as the only
						// completion callback, so repeated plays don't stack handlers.
						_thisEffectAnimation.animationCompleteDelegate = null;
						_thisEffectAnimation.animationCompleteDelegate += DeadCompleteDelegate;
					}
				}
				break;
				
				case 4:		// 몬스터 폭파 이펙트
				{
					if(false == _thisEffectAnimation.IsPlaying("TrapEnemyExplosion")) {
						// 연출 시작
						_thisEffectAnimation.Play("TrapEnemyExplosion");
						
						_thisEffectAnimation.animationCompleteDelegate = null;
						_thisEffectAnimation.animationCompleteDelegate += DeadCompleteDelegate;
					}
				}
				break;
				
				default:
					break;
				
			}
			
		} else {
			// 모든 Effect 중지
			switch (moveState) {
				case 2:		// 몬스터 부활 이펙트
				{
					// 이펙트가 재생 중이라면 연출 중지
					if(false != _thisEffectAnimation.IsPlaying("TrapEnemyExplosion")) {
						// 연출 중지
						_thisEffectAnimation.Stop();
					}
				}
				break;
				
				case 3:		// 함정 사망 이펙트
				{
					// 이펙트가 재생 중이라면 연출 중지
					if(false != _thisEffectAnimation.IsPlaying("TrapEnemyExplosion")) {
						// 연출 중지
						_thisEffectAnimation.Stop();
					}
				}
				break;
				default:
					break;
			}
		}
		
		// Applies one movement step right away, on top of the steps Update applies each frame.
		TranslatePatternSet ( _rollingEffectObjectMoveSpeed );
	}
	
	/**
	 * @brief 트랜스 폼에 이동하는 부분을 따로 분리 시킴 / 기능 재사용을 위해 가상함수로 작성
	 * @param moveSpeed 지정 방향으로 이동 할 스피드
	*/
	public virtual void TranslatePatternSet ( float moveSpeed ) {
		if(false != _isMove) {
			float movePosition	= moveSpeed * Time.deltaTime;
			// A speed of 5 with a 0.02 s frame moves the object 0.1 units toward negative x.
			_thisTransform.Translate(-Vector3.right * movePosition, Space.World);
		}
	}
	
	/**
	 * @brief 업데이트에서 화면 밖으로 나갔는지 체크 / 기능 재사용을 위해 가상함수로 작성
	*/
	protected virtual void CheckPatternSetState () {
		// ScreenOut Check
		if(_thisTransform.position.x <= -_screenSize.x && false == _patternSetScreenOutState) {
			// The exit test compares x with the negative full view width, for example -17.78. It
			// does not measure from the camera position.
			_patternSetScreenOutState	= true;
			_isMove						= false;
			
			// 생성한 객체 파괴 함수 호출
			DestroyEffectObject ( 0 );
		}
	}
	
	/**
	 * @brief 해당 객체에 이펙트 재생이 종료되면 객체 풀로 반환 시키는 기능 / 기능 재사용을 위해 가상함수로 작성
	*/
	public virtual void DestroyEffectObject ( int destroyType ) {
		switch (destroyType) {
			case 0:
			{
				// 만약 델리게이트가 설치되어 있을 경우에는 호출한다.
				if(_rollingEffectObjectDelegate != null )
					_rollingEffectObjectDelegate(this, 0);
					
				// The listener runs before the object is detached and despawned, so it still sees
				// the object's live state. Any destroyType other than 0 does nothing.
				_thisTransform.parent = null;
				PoolManager.Despawn(_thisGameObject);
			}
			break;
			
			default:
				break;
		}
	}
	
	/**
	 * @brief 프레임 당 Update에서 실행되어야 할 명령어들 집합
	*/
	protected virtual void Update () {
		// The exit check runs only while moving, so a stopped effect stays where it is until
		// something else despawns it.
		if(true == _isMove) {
			TranslatePatternSet ( _rollingEffectObjectMoveSpeed );
			
			CheckPatternSetState ();
		}
	}
}
