/*
 * Moves a sub-character to a given position 0.1 seconds after ChangeSubPosition is called, setting
 * the position in one step rather than moving it gradually.
 */
using UnityEngine;
using System.Collections;

public class SubCharacter : MonoBehaviour {
	
	Transform thisTransForm;
	Vector2 jumpDirectionMove;
	
	Vector3 initPosition;

	float downSpeed = 3.3f;
	float gravity	= 8f;
	
	/// <summary>
	/// thisTransForm is cached here, so ChangeSubPosition must not run before Start.
	/// </summary>
	void Start () {
		thisTransForm = this.transform;
		initPosition = thisTransForm.position;
	}
	
	void Update () {
		
	}
	
	public void ChangeSubPosition(Vector3 _pos) {
		
		StartCoroutine(MovePosition(_pos));
	}

	IEnumerator MovePosition(Vector3 _pos) {
		yield return new WaitForSeconds(0.1f);
		thisTransForm.position = _pos;
	}
}
