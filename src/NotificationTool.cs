using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 事件通知模組
/// </summary>
public class NotificationTool : MonoBehaviour {
    /// <summary>
    /// Backing field for ins; Awake fills it with the first instance that wakes, and later
    /// instances leave it unchanged.
    /// </summary>
    private static NotificationTool Instance;
    public static NotificationTool ins {
        get {
            if (Instance == null) {
                // If nothing has woken yet, the accessor asks Method.GetInstance for one, so
                // callers never need to place the hub in the scene first.
                Instance = Method.GetInstance<NotificationTool>(true);
            }
            return Instance;
        }
    }

    /// <summary>
    /// 持續監聽同一action，不會重複送出資料
    /// </summary>
    private Dictionary<string, List<INotification>> NotifyList = new Dictionary<string, List<INotification>>();

    /// <summary>
    /// 註冊接收對象的方法
    /// </summary>
    /// <param name="action">觸發條件</param>
    /// <param name="inf">接收對象</param>
    public void Register( string action, INotification inf ) {
        // The list for an action is created on first registration; registering the same listener
        // twice adds it twice, so it is notified twice.
        if ( !NotifyList.ContainsKey( action ) ) {
            NotifyList.Add( action, new List<INotification>() );
        }
        NotifyList[action].Add( inf );
    }

    /// <summary>
    /// 刪除接收對象的方法
    /// </summary>
    /// <param name="action">觸發條件</param>
    /// <param name="inf">接收對象</param>
    public void Unregister( string action, INotification inf ) {
        if ( NotifyList.ContainsKey( action ) ) {
            if ( NotifyList[action].Contains( inf ) ) {
                NotifyList[action].Remove( inf );
            }
            // An action with no listeners left is dropped from the map, so SendData on it becomes
            // a no-op.
            if ( NotifyList[action].Count == 0 ) {
                NotifyList.Remove( action );
            }
        }
    }

    /// <summary>
    /// 發送通知
    /// </summary>
    /// <param name="action">觸發條件</param>
    /// <param name="data">資料</param>
    public void SendData( string action, object data ) {
        SendData( null, action, data );
    }

    /// <summary>
    /// 發送通知(多加一個發送者(null接收所有))
    /// </summary>
    /// <param name="sender">發送者</param>
    /// <param name="action">觸發條件</param>
    /// <param name="data">資料</param>
    public void SendData( object sender, string action, object data ) {
        if ( NotifyList.ContainsKey( action ) ) {
            List<INotification> list = new List<INotification>( NotifyList[action] );
            // The listeners are copied before the loop, so ones registered during dispatch wait for
            // the next send, and ones unregistered during it are still called in this pass.
            for ( int i = 0,imax = list.Count; i < imax; i++ ) {
                // Null entries are skipped rather than removed, so a listener that registered null
                // stays in the list.
                if ( list[i] != null ) {
                    list[i].OnNotifiaction( sender, action, data );
                }
            }
        }
    }

    void Awake() {
        if ( Instance == null ) {
            Instance = this;
        }
    }
}
