using UnityEngine;

/// <summary>
/// The camera's screen effects. Stand-in: there is no renderer here, so a blur is not drawn.
/// </summary>
public class CameraEffectController : MonoBehaviour
{
    private static CameraEffectController _instance;

    public static CameraEffectController Instance
    {
        get
        {
            if (_instance == null) _instance = new GameObject("CameraEffectController").AddComponent<CameraEffectController>();
            return _instance;
        }
    }

    public void BlurEffect(float time)
    {
    }
}
