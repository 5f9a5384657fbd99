/*
 * Forwards ChangeAnimation calls to a single handler. The custom add accessor keeps only the first
 * subscriber and ignores later ones until it is removed.
 */
using UnityEngine;

public class BoastChangeAnimation : MonoBehaviour {

	public delegate void DelegateNoParam();
	private DelegateNoParam onChangeAnimation;
	
	public event DelegateNoParam OnChangeAnimation {
		add {
			if(onChangeAnimation == null) {
				onChangeAnimation += value;
			}
		}
		remove {
			onChangeAnimation -= value;
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void ChangeAnimation () {
		if(onChangeAnimation != null) {
			onChangeAnimation();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
