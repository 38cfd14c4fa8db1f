namespace ZStart.Core.Enum
{
    /// <summary>
    /// Outcome of an HTTP request, handed to the listener of its channel.
    /// </summary>
    public enum HttpStateType
    {
        /// <summary>The reply arrived.</summary>
        Success = 0,
        /// <summary>The server answered with an error status.</summary>
        Error = 1,
        /// <summary>The request could not be sent; sending again may help.</summary>
        Network = 2,
        /// <summary>No server answered at the address.</summary>
        NoResponse = 3,
        /// <summary>The request object was lost; sending again may help.</summary>
        NoWWW = 4,
        /// <summary>The address does not exist on the server.</summary>
        Noexited = 5,
        /// <summary>The device has no network.</summary>
        NotReachable = 6,
        /// <summary>No reply in time.</summary>
        TimeOut = 7,
    }
}
