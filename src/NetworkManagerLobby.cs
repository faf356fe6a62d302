/*
 * The lobby's network manager: when a connection becomes ready on the server it raises
 * OnServerReadied, so PlayerSpawn can give that connection its character selection.
 */
using System;
using Mirror;

public class NetworkManagerLobby : NetworkManager
{
    public static event Action<NetworkConnection> OnServerReadied;

    public override void OnServerReady(NetworkConnection conn)
    {
        base.OnServerReady(conn);

        OnServerReadied?.Invoke(conn);
    }
}
