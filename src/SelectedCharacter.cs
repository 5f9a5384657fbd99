/*
 * Animates a character preview in place: it runs, picks a random jump every 3 seconds, falls under
 * gravity and lands back on its start position. States are coroutines named after the
 * CharacterState members and started by string. Each loops while its state holds, then starts the
 * coroutine for the new state, so member names must match coroutine names. PlayAnimations only
 * changes characterState and restarts itself; Stop resets the position, freezes the run pose and
 * stops every coroutine.
 */
using UnityEngine;
using System.Collections;

public class SelectedCharacter : MonoBehaviour {

	[HideInInspector]
	public enum CharacterState {
		Run = 0,
		Jump1 = 1,
		Jump2 = 2,
		Downhill = 3
	}

	SmoothMoves.BoneAnimation _animation;

	[HideInInspector]
	public CharacterState characterState;

	Vector3 initPosition;

	/// <summary>
	/// In units per second; with gravity 6.5, a 2.2 jump rises for about 0.34 s before falling.
	/// </summary>
	float jumpSpeed	= 2.2f;
	float gravity	= 6.5f;
	float _moveSpeed = 1;

	bool isGround = true;

	Vector2 jumpDirectionMove;
	Transform thisTransform;

	int characterNum = 1;

	public int CharacterNum {
		get { return characterNum; }
		set { characterNum = value; }
	}

	void Awake () {
		thisTransform = this.transform;
		_animation = gameObject.GetComponent<SmoothMoves.BoneAnimation>();
		initPosition = thisTransform.position;
	}
	
	void Start () {
	
	}
	
	void Update () {
	}

	public void StartAnimation(){
		characterState = CharacterState.Run;
		StartCoroutine(characterState.ToString());
		PlayAnimationStart();
	}

	void PlayAnimationStart() {
		StartCoroutine(PlayAnimations());
	}

	IEnumerator PlayAnimations() {
		
		yield return new WaitForSeconds(3.0f);

		jumpSpeed	= 2.2f;

		// Integer Random.Range excludes the upper bound, so _type is 1, 2 or 3.
		int _type = Random.Range(1, 4);

		if(_type == 1) {
			characterState = CharacterState.Jump1;
		}else if(_type == 2){
			characterState = CharacterState.Jump2;
		}else if(_type == 3){

			// Character 3 jumps higher, at 2.7, before its downhill.
			if(characterNum == 3) {
				jumpSpeed	= 2.7f;
			}

			characterState = CharacterState.Jump1;
			// Jump1 runs for 0.3 s, then Downhill takes over mid-air and keeps the current
			// vertical speed.
			yield return new WaitForSeconds(0.3f);
			characterState = CharacterState.Downhill;
		}

		PlayAnimationStart();
	}
	
	IEnumerator Run() {
		_animation["run"].speed = 1.0f;
		if(!_animation.IsPlaying("run")){
			_animation.Play ("run");
		}
		
		// Waits each frame until PlayAnimations changes the state, then hands control to that
		// state's coroutine.
		while(characterState == CharacterState.Run) {
			yield return null;
		}
		StartCoroutine(characterState.ToString());
	}
	
	IEnumerator Jump1() {
		jumpDirectionMove.x = 0f;
		jumpDirectionMove.y = jumpSpeed;
		
		if(!_animation.IsPlaying("jump1up")){
			_animation.Play("jump1up");
		}
		
		isGround = false;
		while(characterState == CharacterState.Jump1) {
			if(!isGround){
				// Velocity uses deltaTime and position uses smoothDeltaTime; jump1down starts once
				// vertical speed reaches zero.
				jumpDirectionMove.y -= gravity * Time.deltaTime;
				
				thisTransform.Translate(jumpDirectionMove * Time.smoothDeltaTime);
				
				if(jumpDirectionMove.y <= 0f && (!_animation.IsPlaying("jump1down"))){
					_animation.Play("jump1down");
				}
				checkGround();
			}else {
				if(!_animation.IsPlaying("jump1done")){
					_animation.Play("jump1done");
				}
				characterState = CharacterState.Run;
			}
			
			yield return null;
		}

		StartCoroutine(characterState.ToString());
	}
	
	IEnumerator Jump2() {
		if(!_animation.IsPlaying("jump2")){
            _animation.Play("jump2");
        }
		
		jumpDirectionMove.x = 0f;
		jumpDirectionMove.y = jumpSpeed;
		
		yield return null;
		// isGround is cleared one frame after the jump starts, because checkGround returns early
		// while it is true.
		isGround = false;

		while(characterState == CharacterState.Jump2) {
			if(!isGround) {
				jumpDirectionMove.y -= gravity * Time.deltaTime;
				
				thisTransform.Translate(jumpDirectionMove * Time.smoothDeltaTime);
				
				checkGround();
			}else {

				if(!_animation.IsPlaying("jump1done")){
					_animation.Play("jump1done");
				}
				characterState = CharacterState.Run;
			}
			
			yield return null;
		}

		StartCoroutine(characterState.ToString());
	}
	
	IEnumerator Downhill() {
		if(characterNum == 3) {
			jumpSpeed = 2.7f;
			_animation.Play("transform");
		}else {
			_animation.Play("downhill");
		}

		float totalTime = 0f;
		yield return null;
		isGround = false;
		
		while(characterState == CharacterState.Downhill) {
			if(!isGround) {

				// For character 3 the transform clip plays first, and downhill replaces it after
				// 0.76 s.
				if(characterNum == 3) {
					totalTime += Time.smoothDeltaTime;
					if(totalTime > 0.76f) {
						_animation.Play("downhill");
					}
				}

				// Downward speed is reset to -0.35 before gravity is added each frame, which keeps
				// the fall slow: at 60 fps with gravity 6.5 it stays near -0.46.
				if(jumpDirectionMove.y < 0f) {
					jumpDirectionMove.y = -0.35f;
				}
				jumpDirectionMove.y -= gravity * Time.deltaTime;
				
				thisTransform.Translate(jumpDirectionMove * Time.smoothDeltaTime);
				
				checkGround();
			}else {
				if(!_animation.IsPlaying("jump1done")){
					_animation.Play("jump1done");
				}
				characterState = CharacterState.Run;
			}
			
			yield return null;
		}

		StartCoroutine(characterState.ToString());
	}

	void checkGround() {
		if(isGround) {
			return;
		}

		// Landing happens when y is back at or below the start; snapping to initPosition also
		// resets x and z.
		if(initPosition.y >= thisTransform.position.y) {
			isGround = true;
			thisTransform.position = initPosition;
		}

	}

	/// <summary>
	/// The run clip is set to time 0 and speed 0.0001, so the pose stays almost frozen on its first
	/// frame.
	/// </summary>
	public void Stop() {
		thisTransform.position = initPosition;
		_animation.Stop();

		if(!_animation.IsPlaying("run")){
			_animation.Play ("run");
		}
		_animation["run"].time = 0;
		animation["run"].speed = 0.0001f;

		// This also ends PlayAnimations, so StartAnimation must be called again to resume.
		StopAllCoroutines();
	}
}
