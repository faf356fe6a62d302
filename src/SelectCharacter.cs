/*
 * Acts as the placeholder player object: it opens the selection panel when it starts on a client,
 * and each spawn method, a command run on the server, instantiates one character prefab, makes it
 * the connection's player, hides the panel and destroys this placeholder.
 */
using Mirror;
using UnityEngine;

public class SelectCharacter:NetworkBehaviour
{
    [SerializeField]
    private GameObject panel;

    [SerializeField]
    private GameObject lorvilor;

    [SerializeField]
    private GameObject ixmelix;

    [SerializeField]
    private GameObject quararel;

    public override void OnStartClient()
    {
        base.OnStartClient();
        panel.SetActive(true);
    }

    [Command]
    public void LorvilorSpawn()
    {
        // This is the connection that SpawnPlayer added this placeholder for.
        NetworkConnection conn=connectionToClient;

        GameObject player=Instantiate(lorvilor);
        Debug.LogWarning("Saluda Lorvilor:"+conn);
        NetworkServer.ReplacePlayerForConnection(conn,player,true);
        panel.SetActive(false);
        // Destroyed only after the replacement, so the connection still has a player object when
        // the placeholder goes.
        Destroy(this.gameObject);
        
    }

    [Command]
    public void IxmelixSpawn()
    {
        NetworkConnection conn=connectionToClient;

        GameObject player=Instantiate(ixmelix);
        Debug.LogWarning("Saluda Ixmelix: "+conn);
        NetworkServer.ReplacePlayerForConnection(conn,player,true);
        panel.SetActive(false);
        Destroy(this.gameObject);
    }

    [Command]
    public void QuararelSpawn()
    {
        NetworkConnection conn=connectionToClient;

        GameObject player=Instantiate(quararel);
        Debug.LogWarning("Saluda Quararel : "+conn);
        NetworkServer.ReplacePlayerForConnection(conn,player,true);
        panel.SetActive(false);
        Destroy(this.gameObject);
    }
}
