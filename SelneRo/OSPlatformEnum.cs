
/// <summary>
/// Platform codes numbered 1 to 4; no member has the value 0.
/// </summary>
public enum OSPlatformEnum
{
    PC = 1,
    Android = 2,
    IOS = 3,
    WEB = 4,
}
