namespace ZStart.Core.Enum
{
    /// <summary>
    /// Servers that requests go to; used as the request channel of the world requests.
    /// </summary>
    public enum HttpServerType
    {
        JAVA = 1,
    }
}
