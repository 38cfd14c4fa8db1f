using UnityEngine;

/// <summary>
/// Stand-in for the sign-in and data platform services of the publisher (a platform SDK that cannot
/// be had here): the game's own account login is the service in use (Self); platform sign-in is
/// refused; behaviour reports are only logged; no version update is offered.
/// </summary>
public class PlatformController
{
    public enum ServicePlatformType
    {
        Self,
        Xiaomi,
    }

    private static PlatformController _instance;

    public static PlatformController Instance
    {
        get
        {
            if (_instance == null) _instance = new PlatformController();
            return _instance;
        }
    }

    public ServicePlatformType SP = ServicePlatformType.Self;

    public void Login()
    {
        Debug.LogWarning("Platform sign-in is not available.");
    }

    public void UpdateBehaviour(DPBehaviourType type, params string[] values)
    {
        Debug.Log("Behaviour " + type + ": " + string.Join(",", values));
    }

    public void StartVertion()
    {
        Debug.Log("No version update.");
    }
}
