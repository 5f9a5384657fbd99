/*
 * A base MonoBehaviour for objects that report request results through four delegate slots:
 * result, error, IAP success and IAP error. Outside code attaches to a slot through the matching
 * event, and each add clears the slot first, so only the handler added last is kept.
 * setConnectDelegate wires this object's overridable handler methods onto another
 * ConnectDelegate's events, letting one object relay another's results. The base handlers do
 * nothing, so subclasses override the ones they need.
 */
using System;
using UnityEngine;

public class ConnectDelegate : MonoBehaviour {
    [HideInInspector]
    public delegate void DataStreamManagerDelegate(string sendMode, int state);
    /// <summary>
    /// Results and errors share one delegate type. A slot is null when nothing is attached, so
    /// invokers check it before calling.
    /// </summary>
    protected DataStreamManagerDelegate _dataStreamManagerDelegate;
    protected DataStreamManagerDelegate _dataStreamManagerErrorDelegate;

    [HideInInspector]
    public delegate void DataStreamIAPOkManagerDelegate(string productIdentifier, int state);
    protected DataStreamIAPOkManagerDelegate _dataStreamIAPOkManagerDelegate;

    [HideInInspector]
    public delegate void DataStreamIAPErrorManagerDelegate(string sendMode, int state, GooglePurchase purchase);
    protected DataStreamIAPErrorManagerDelegate _dataStreamIAPErrorManagerDelegate;

    [HideInInspector]
    public enum type {
        None,
    }
    public type connectType = type.None;

    public event DataStreamManagerDelegate DataStreamManagerEvent {
        add {
            // Clearing first makes add act as a replace: after two += the slot holds only the
            // second handler.
            this._dataStreamManagerDelegate = null;
            if(this._dataStreamManagerDelegate == null) {
                this._dataStreamManagerDelegate += value;
            }
        }
        remove {
            this._dataStreamManagerDelegate -= value;
        }
    }

    public event DataStreamManagerDelegate DataStreamManagerErrorEvent {
        add {
            this._dataStreamManagerErrorDelegate = null;
            if(this._dataStreamManagerErrorDelegate == null) {
                this._dataStreamManagerErrorDelegate += value;
            }
        }
        remove {
            this._dataStreamManagerErrorDelegate -= value;
        }
    }

    public event DataStreamIAPOkManagerDelegate DataStreamIAPOkManagerEvent {
        add {
            this._dataStreamIAPOkManagerDelegate = null;
            if(this._dataStreamIAPOkManagerDelegate == null) {
                this._dataStreamIAPOkManagerDelegate += value;
            }
        }
        remove {
            this._dataStreamIAPOkManagerDelegate -= value;
        }
    }

    public event DataStreamIAPErrorManagerDelegate DataStreamIAPErrorManagerEvent {
        add {
            this._dataStreamIAPErrorManagerDelegate = null;
            if(this._dataStreamIAPErrorManagerDelegate == null) {
                this._dataStreamIAPErrorManagerDelegate += value;
            }
        }
        remove {
            this._dataStreamIAPErrorManagerDelegate -= value;
        }
    }

    /// <summary>
    /// Called with the object whose events should reach this one. Since each add replaces, this
    /// displaces whatever handlers obj had in those four slots.
    /// </summary>
    protected void setConnectDelegate(ConnectDelegate obj) {
        // IAP
        obj.DataStreamIAPOkManagerEvent += this.DataStreamIAPManagerEventMethod;
        // DataStreamManager Event
        obj.DataStreamManagerEvent += this.DataStreamManagerEventMethod;
        // IAP Error
        obj.DataStreamIAPErrorManagerEvent += this.DataStreamIAPManageErrorEventMethod;
        // DataStreamManager Error
        obj.DataStreamManagerErrorEvent += this.DataStreamManagerErrorEventMethod;
    }

    protected virtual void DataStreamManagerEventMethod(string sendMode, int state) {
    }

    protected virtual void DataStreamManagerErrorEventMethod(string sendMode, int state) {
    }

    protected virtual void DataStreamIAPManagerEventMethod(string sendMode, int state) {
    }

    protected virtual void DataStreamIAPManageErrorEventMethod(string productIdentifier, int state, GooglePurchase purchase) {
    }

    public type ConnectType {
        get { return this.connectType; }
    }

    /**
     * 응답에 따른 처리가 끝난 이후 불필요하게 메모리를 차지하는 객체들을 아낌없이 삭제하여 메모리를 관리한다.
     */
    protected virtual void ClearMemory() {
        // Unloads assets that are no longer referenced, then forces a full garbage collection.
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }
}
