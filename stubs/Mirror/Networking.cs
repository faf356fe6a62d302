// Stand-in for Mirror's host mode (namespace Mirror): the server and its own client in one process, no sockets, no remote clients.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Mirror
{
    /// <summary>
    /// Nothing in this stub reads these markers; in Mirror the weaver rewrites marked members, so a
    /// [Command] runs on the server and [Server] blocks calls made elsewhere.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SyncVarAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ClientRpcAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ServerAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ServerCallbackAttribute : Attribute
    {
    }

    public class NetworkConnection
    {
        public readonly int connectionId;
        public bool isReady;
        public NetworkIdentity identity;

        public NetworkConnection(int connectionId) { this.connectionId = connectionId; }
        public override string ToString() => "connection(" + connectionId + ")";
    }

    public class NetworkIdentity : MonoBehaviour
    {
        internal bool clientStarted;
        public uint netId { get; internal set; }
        public bool isServer => NetworkServer.active && netId != 0;
        public bool isLocalPlayer { get; internal set; }
        public NetworkConnection connectionToClient { get; internal set; }

        private void OnDestroy() => NetworkServer.spawned.Remove(netId);
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public NetworkIdentity netIdentity => GetComponent<NetworkIdentity>();
        public uint netId => netIdentity.netId;
        public bool isServer => netIdentity.isServer;
        public bool isLocalPlayer => netIdentity.isLocalPlayer;
        public NetworkConnection connectionToClient => netIdentity.connectionToClient;

        public virtual void OnStartServer()
        {
        }

        public virtual void OnStartClient()
        {
        }
    }

    // Messages go through bytes: an id, then the message written by Writer<T>.write and read back by Reader<T>.read.
    internal sealed class Handlers : Dictionary<int, Action<NetworkConnection, NetworkReader>>
    {
        /// <summary>
        /// Ids come from string.GetHashCode, which on .NET Core can differ between processes;
        /// Mirror instead uses a stable hash of the type's full name. Sender and receiver here run
        /// in one process.
        /// </summary>
        private static int Id<T>() => typeof(T).FullName.GetHashCode();

        public void On<T>(Action<NetworkConnection, T> handler) => this[Id<T>()] = (conn, reader) => handler(conn, reader.Read<T>());

        public void Receive<T>(NetworkConnection conn, T message)
        {
            NetworkWriter writer = new NetworkWriter();
            writer.WritePackedInt32(Id<T>());
            writer.Write(message);
            NetworkReader reader = new NetworkReader(writer.ToArraySegment());
            if (TryGetValue(reader.ReadPackedInt32(), out var handler))
            {
                handler(conn, reader);
            }
        }
    }

    public static class NetworkServer
    {
        private static uint lastNetId;
        internal static readonly Handlers handlers = new Handlers();
        public static readonly Dictionary<uint, NetworkIdentity> spawned = new Dictionary<uint, NetworkIdentity>();
        public static readonly Dictionary<int, NetworkConnection> connections = new Dictionary<int, NetworkConnection>();
        public static bool active { get; private set; }

        internal static void Listen(NetworkManager manager)
        {
            active = true;
            handlers.On<ReadyMessage>((conn, msg) => manager.OnServerReady(conn));
            handlers.On<AddPlayerMessage>((conn, msg) => manager.OnServerAddPlayer(conn));
        }

        public static void Shutdown()
        {
            active = false;
            lastNetId = 0;
            spawned.Clear();
            connections.Clear();
            handlers.Clear();
            NetworkClient.handlers.Clear();
            NetworkClient.connection = null;
            NetworkClient.localPlayer = null;
        }

        public static void Spawn(GameObject obj, NetworkConnection ownerConnection = null)
        {
            NetworkIdentity identity = obj.GetComponent<NetworkIdentity>();
            if (!active || identity == null)
            {
                Debug.LogWarning("SpawnObject for " + obj + ": the server is not active or the object has no NetworkIdentity");
                return;
            }
            if (ownerConnection != null)
            {
                identity.connectionToClient = ownerConnection;
            }
            if (identity.netId == 0)
            {
                identity.netId = ++lastNetId;
                spawned[identity.netId] = identity;
                foreach (NetworkBehaviour b in obj.GetComponents<NetworkBehaviour>())
                {
                    b.OnStartServer();
                }
            }
            foreach (NetworkConnection conn in connections.Values.Where(c => c.isReady))
            {
                SendSpawn(conn, identity);
            }
        }

        private static void SendSpawn(NetworkConnection conn, NetworkIdentity identity)
        {
            Transform t = identity.transform;
            NetworkClient.handlers.Receive(conn, new SpawnMessage
            {
                netId = identity.netId,
                isLocalPlayer = conn.identity == identity,
                isOwner = identity.connectionToClient == conn,
                position = t.localPosition,
                rotation = t.localRotation,
                scale = t.localScale
            });
        }

        public static void SetClientReady(NetworkConnection conn)
        {
            conn.isReady = true;
            foreach (NetworkIdentity identity in spawned.Values.ToList())
            {
                SendSpawn(conn, identity);
            }
        }

        public static bool AddPlayerForConnection(NetworkConnection conn, GameObject player)
        {
            if (conn.identity != null)
            {
                Debug.Log("AddPlayer: player object already exists");
                return false;
            }
            return ReplacePlayerForConnection(conn, player, true);
        }

        public static bool ReplacePlayerForConnection(NetworkConnection conn, GameObject player, bool keepAuthority = false)
        {
            NetworkIdentity identity = player.GetComponent<NetworkIdentity>();
            if (identity == null)
            {
                Debug.LogError("Player object " + player + " has no NetworkIdentity");
                return false;
            }
            if (conn.identity != null && !keepAuthority)
            {
                conn.identity.connectionToClient = null;
            }
            conn.identity = identity;
            identity.connectionToClient = conn;
            Spawn(player, conn);
            return true;
        }
    }

    public static class NetworkClient
    {
        internal static readonly Handlers handlers = new Handlers();
        public static NetworkConnection connection { get; internal set; }
        public static NetworkIdentity localPlayer { get; internal set; }

        internal static void ConnectHost(NetworkConnection conn)
        {
            connection = conn;
            handlers.On<SpawnMessage>((c, msg) => OnSpawn(msg));
        }

        public static void Send<T>(T message) => NetworkServer.handlers.Receive(connection, message);

        private static void OnSpawn(SpawnMessage msg)
        {
            if (!NetworkServer.spawned.TryGetValue(msg.netId, out NetworkIdentity identity))
            {
                return;
            }
            if (msg.isLocalPlayer)
            {
                if (localPlayer != null)
                {
                    localPlayer.isLocalPlayer = false;
                }
                identity.isLocalPlayer = true;
                localPlayer = identity;
            }
            if (!identity.clientStarted)
            {
                identity.clientStarted = true;
                foreach (NetworkBehaviour b in identity.gameObject.GetComponents<NetworkBehaviour>())
                {
                    b.OnStartClient();
                }
            }
        }
    }

    public class NetworkManager : MonoBehaviour
    {
        public GameObject playerPrefab;
        public bool autoCreatePlayer = true;

        public int numPlayers => NetworkServer.connections.Values.Count(c => c.identity != null);

        public void StartHost()
        {
            NetworkServer.Listen(this);
            foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy && o.GetComponent<NetworkIdentity>() != null))
            {
                NetworkServer.Spawn(go);
            }
            NetworkConnection conn = new NetworkConnection(0);
            NetworkServer.connections[0] = conn;
            NetworkClient.ConnectHost(conn);
            NetworkClient.Send(new ReadyMessage());
            if (autoCreatePlayer)
            {
                NetworkClient.Send(new AddPlayerMessage());
            }
        }

        public virtual void OnServerReady(NetworkConnection conn) => NetworkServer.SetClientReady(conn);

        /// <summary>
        /// The player here is always instantiated at the prefab's own position; Mirror's version
        /// places it at a registered start position when one exists.
        /// </summary>
        public virtual void OnServerAddPlayer(NetworkConnection conn) => NetworkServer.AddPlayerForConnection(conn, Instantiate(playerPrefab));

        public virtual void OnServerDisconnect(NetworkConnection conn)
        {
            if (conn.identity != null)
            {
                Destroy(conn.identity.gameObject);
            }
            NetworkServer.connections.Remove(conn.connectionId);
        }
    }
}
