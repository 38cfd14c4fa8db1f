
/// <summary>
/// Maps Unity's runtime platform to the project's platform enum or to a platform name string. Both
/// methods read UnityEngine.Application.platform on each call and keep no state, and the private
/// constructor means the class is used only through its static methods.
/// </summary>
public class PlatformUtil{
	private PlatformUtil(){}

	/// <summary>
	/// 获取当前操作系统平台
	/// </summary>
	/// <returns></returns>
    public static OSPlatformEnum GetCurrentOSPlatform()
    {
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
            return OSPlatformEnum.Android;
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
            return OSPlatformEnum.IOS;
        // The Windows editor counts as PC, so editor runs take the same path as the Windows
        // player.
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsPlayer ||
            UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsEditor)
            return OSPlatformEnum.PC;
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsWebPlayer)
            return OSPlatformEnum.WEB;
        // Any platform not listed above, such as macOS or Linux, falls back to PC.
        return OSPlatformEnum.PC;
    }

    /// <summary>
    /// 获取当前操作系统平台名称
    /// </summary>
    /// <returns></returns>
    public static string GetCurrentPlatformName() {
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android) 
			return "Android";
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) 
			return "IOS";
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsWebPlayer) 
			return "WEB";
		// Every other platform, including the Windows editor, is named "PC".
		return "PC";
	}

}
