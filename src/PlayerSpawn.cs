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
        // [ServerCallback] runs this only while a server runs, matching the subscription made in
        // OnStartServer.
        NetworkManagerLobby.OnServerReadied-=SpawnPlayer;
    }

    [Server]
    public void SpawnPlayer(NetworkConnection conn)
    {
        GameObject gameObjectInstance=Instantiate(selectCharacter);
        // This instance becomes the connection's player until a character choice replaces it.
        NetworkServer.AddPlayerForConnection(conn,gameObjectInstance);
    }

}
