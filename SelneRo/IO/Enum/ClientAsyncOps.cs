/*
 * Numbers client socket operations 0 to 4; Count, 5, equals how many precede it.
 */
using System;
using System.Net.Sockets;
namespace SelneRo.IO.Enum
{
    #region 客户端SocketAsyncArgs
    public enum ClientAsyncOps
    {
        Connect = 0,
        Close = 1,
        Receive = 2,
        Send = 3,
        Exception = 4,
        Count = 5,
    }
    #endregion
}
