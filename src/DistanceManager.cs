/*
 * Counts distance during play with coroutines chosen by name:
 * StartCoroutine(distanceState.ToString()) runs the IEnumerator named after the current
 * DistanceState value. Each coroutine waits for the state to change, then starts the one for the
 * new state. Playing adds one to Distance at an interval set by Speed, updates the label and
 * notifies the UpdateDistance subscriber.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DistanceManager : MonoBehaviour {
    public delegate void DelegateParam1(int _value);
    private DelegateParam1 updateDistance;
    public event DelegateParam1 UpdateDistance {
        add {
            // Only the first handler is kept, and later adds are ignored while one is attached.
            if(this.updateDistance == null) {
                this.updateDistance += value;
            }
        }
        remove {
            this.updateDistance -= value;
        }
    }

    public UILabel distanceLabel;

    [HideInInspector]
    public DistanceState distanceState;
    [HideInInspector]
    public enum DistanceState { Ready, Playing, Restart, Replay, Pause, Dead, Gameover };

    /// <summary>
    /// Stored through LoadingWindows.NextE and read through NextDint with DefalutAppName, so
    /// ++Distance decodes, increments and stores the value again.
    /// </summary>
    private string distance = LoadingWindows.NextE(0, Constants.DefalutAppName);
    public int Distance {
        get { return LoadingWindows.NextDint(this.distance, Constants.DefalutAppName); }
        set { this.distance = LoadingWindows.NextE(value, Constants.DefalutAppName); }
    }

    private float secondPerDistance = 1f;
    private float speed = 1f;
    public float Speed {
        get { return this.speed; }
        set { 
            this.speed = value;
            // Stops the running coroutine and restarts Playing so the new interval applies at
            // once. This also leaves Pause or any other state.
            this.StopAllCoroutines();
            this.distanceState = DistanceState.Playing;
            this.StartCoroutine(this.distanceState.ToString());
        }
    }

    void Awake() {
    }

    // Use this for initialization
    void Start() {
    }

    public void Init() {
        // Unlike the Speed setter, this does not stop coroutines that are already running.
        this.distanceState = DistanceState.Playing;
        this.StartCoroutine(this.distanceState.ToString());
    }

    private void SetInitDistance(int _distance) {
        // "#,#" shows 1234 as "1,234" and shows 0 as an empty string. Distance is incremented
        // before each display, so the first shown value is 1.
        this.distanceLabel.text = _distance.ToString("#,#");
    }

    IEnumerator Ready() {
        yield return null;
        while(this.distanceState == DistanceState.Ready) {
            yield return null;
        }
        this.StartCoroutine(this.distanceState.ToString());
    }

    IEnumerator Playing() {
        yield return null;
        while(this.distanceState == DistanceState.Playing) {
            if(this.speed > 0) {
                // For example, speed 2 gives 1/2/6 ≈ 0.083 seconds per step, about 12 steps a
                // second. Zero or negative speed falls back to one step per second.
                this.secondPerDistance = 1f / this.speed / 6;
            }
            else {
                this.secondPerDistance = 1f;
            }
            yield return new WaitForSeconds(this.secondPerDistance);
            // Rechecks the state after the wait, so a state change during the wait adds no
            // distance.
            if(this.distanceState == DistanceState.Playing) {
                int dd = ++this.Distance;
                this.SetInitDistance(dd);

                // 거리 변경 이벤트
                if(this.updateDistance != null) {
                    this.updateDistance(this.Distance);
                }
            }
        }
        this.StartCoroutine(this.distanceState.ToString());
    }

    IEnumerator Pause() {
        yield return null;
        while(this.distanceState == DistanceState.Pause) {
            yield return null;
        }
        this.StartCoroutine(this.distanceState.ToString());
    }

    IEnumerator Gameover() {
        yield return null;
        // Waits only while the state reads Playing, then ends without starting another coroutine.
        while(this.distanceState == DistanceState.Playing) {
            yield return null;
        }
    }
}
