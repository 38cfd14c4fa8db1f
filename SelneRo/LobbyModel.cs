/*
 * Lobby server entry with a host, a port and a state that starts as Free.
 */
using UnityEngine;
using ZStart.Core;

/// <summary>
/// 大厅数据
/// </summary>
public class LobbyModel : ZDataBase
{
    public ServerStateEnum state = ServerStateEnum.Free;
    public string host;
    public int port;

    public LobbyModel()
    {

    }
}
