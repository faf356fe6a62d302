/*
 * Subscribes SpawnPlayer to the lobby's readied event when the server starts, so each connection
 * that becomes ready gets its own selectCharacter instance as its player object.
 */
using Mirror;
using UnityEngine;

public class PlayerSpawn:NetworkBehaviour
{
    [SerializeField]
    private GameObject selectCharacter;

    public override void OnStartServer()
    {
        NetworkManagerLobby.OnServerReadied+=SpawnPlayer;
    }

    [ServerCallback]
    private void OnDestroy()
    {
        // Unsubscribes only while a server runs, matching the subscription made in OnStartServer.
        if(!NetworkServer.active){return;}

        NetworkManagerLobby.OnServerReadied-=SpawnPlayer;
    }

    [Server]
    public void SpawnPlayer(NetworkConnection conn)
    {
        if(!NetworkServer.active)
        {
            Debug.LogWarning("[Server] function 'System.Void PlayerSpawn::SpawnPlayer(Mirror.NetworkConnection)' called when server was not active");
            return;
        }

        GameObject gameObjectInstance=Instantiate(selectCharacter);
        // This instance becomes the connection's player until a character choice replaces it.
        NetworkServer.AddPlayerForConnection(conn,gameObjectInstance);
    }

}
