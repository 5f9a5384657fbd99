/*
 * Makes this object copy the target's x-axis movement since Awake, keeping its own starting y and
 * z fixed.
 */
using UnityEngine;

public class SyncPosition : MonoBehaviour {

    public Transform target;
    private Vector3 initPosition;
    private Vector3 initTargetPosition;

    Transform thisTransform;
	void Awake () {
        thisTransform = transform;
        initTargetPosition = target.position;
        initPosition = thisTransform.position;
	}

	void Start () {
	
	}

	void Update () {

        // If the target starts at x=2 and moves to x=5, an object that started at x=10 moves to
        // x=13.
        thisTransform.position = new Vector3(initPosition.x + (target.position.x - initTargetPosition.x), initPosition.y, initPosition.z);
	}
}
