/*
 * Spawns the player prefab for each connection at lorvilorSpawn and binds it to that connection.
 */
using UnityEngine;
using Mirror;

[AddComponentMenu("")]
public class NetworkManagerPrincipal : NetworkManager
{
    public Transform lorvilorSpawn;

    public override void OnServerAddPlayer(NetworkConnection conn)
    {
        // Both branches give lorvilorSpawn, so every player starts there.
        Transform startPos = numPlayers == 0 ? lorvilorSpawn : lorvilorSpawn;

        GameObject player = Instantiate(playerPrefab, startPos.position, startPos.rotation);
        NetworkServer.AddPlayerForConnection(conn, player);
    }

    public override void OnServerDisconnect(NetworkConnection conn)
    {
        base.OnServerDisconnect(conn);
    }
}
