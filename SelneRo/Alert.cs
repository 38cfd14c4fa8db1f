/*
 * Static front end that passes tip and window requests to the AlertController singleton and
 * records in isAlert whether a window was last opened through it. ShowWindow calls Close first, so
 * the flag is cleared and the current window closed before the requested window is opened and the
 * flag set again.
 */
using ZStart.Core.Manager;
using UnityEngine;


using SelneRo.IO;

using ZStart.Core;

public class Alert {
    /// <summary>
    /// The private constructor stops instances from being made, so every member is used through the
    /// class.
    /// </summary>
    private Alert() {
    }
    public static string sureLabel = string.Empty;
    public static string OKLabel = string.Empty;
    public static string cancelLabel = string.Empty;

    /// <summary>
    /// Reads the controller's own state, so it can differ from isAlert, which only reflects
    /// ShowWindow and Close calls made here.
    /// </summary>
    public static bool hasWindow {
        get {
            return AlertController.Instance.hasOpenedWindow;
        }
    }

    public static void ShowCoding() {
        ShowTip(ZLanguageManager.GetPopupwin("Alert.Label.Coding"));
    }

    public static void ShowTip(string alert) {
        if (AlertController.Instance == null) {
            UnityEngine.Debug.LogError("AlertController is not find!!!");
        }
        AlertController.Instance.ShowAlert(null, alert, Vector2.zero);
    }

    public static void ShowTip(string alert, Vector2 pos) {
        if (AlertController.Instance == null) {
            UnityEngine.Debug.LogError("AlertController is not find!!!");
        }
        AlertController.Instance.ShowAlert(null, alert, pos);
    }

    public static void ShowTip(Sprite sp, string alert, Vector2 pos) {
        if (AlertController.Instance == null) {
            UnityEngine.Debug.LogError("AlertController is not find!!!");
        }
        AlertController.Instance.ShowAlert(sp, alert, pos);
    }

    /// <summary>
    /// Set to true by ShowWindow and back to false by Close.
    /// </summary>
    public static bool isAlert = false;

    public static T ShowWindow<T>() where T : GameWindow {
        // Closing before opening keeps the flag and the controller's window in step.
        Close();
        if (AlertController.Instance == null) {
            UnityEngine.Debug.LogError("AlertController is not find!!!");
        }
        isAlert = true;
        return AlertController.Instance.ShowWindow<T>();
    }

    public static void Close() {
        isAlert = false;
        AlertController.Instance.CloseWindow();
    }
    
}
