/*
 * Converts Mirror's network message structs to and from bytes, and registers those converters in
 * the static Reader<T>.read and Writer<T>.write slots alongside converters for basic and Unity
 * types. Each message has a Read and a Write method that handle the same fields in the same order,
 * so the reader consumes exactly the bytes the writer produced. Messages with no fields write
 * nothing and read back as their default value. InitReadWriters fills every slot once before the
 * first scene loads, so it has to have run before any generic Reader<T> or Writer<T> lookup for
 * these types.
 */
using System;
using UnityEngine;

namespace Mirror
{
    /// <summary>
    /// Generated serializers for NetworkMessage types and registration of
    /// Reader<T> and Writer<T> functions for basic types and all NetworkMessage types.
    /// </summary>
    public static class GeneratedNetworkCode
    {
        /// <summary>
        /// Reads the single byte that WriteErrorMessage stores as the whole message body.
        /// </summary>
        public static ErrorMessage ReadErrorMessage(NetworkReader reader)
        {
            return new ErrorMessage { value = NetworkReaderExtensions.ReadByte(reader) };
        }

        public static void WriteErrorMessage(NetworkWriter writer, ErrorMessage value)
        {
            NetworkWriterExtensions.WriteByte(writer, value.value);
        }

        /// <summary>
        /// ReadyMessage has no fields, so the reader consumes no bytes and returns the
        /// zero-initialised struct, which matches a writer that emits nothing. NotReadyMessage,
        /// AddPlayerMessage, DisconnectMessage and ConnectMessage below follow the same empty
        /// pairing.
        /// </summary>
        public static ReadyMessage ReadReadyMessage(NetworkReader reader)
        {
            return default(ReadyMessage);
        }

        /// <summary>
        /// Writes nothing. If a field is added to ReadyMessage, this method and ReadReadyMessage
        /// must both handle it in the same order, or the bytes that follow will be misread.
        /// </summary>
        public static void WriteReadyMessage(NetworkWriter writer, ReadyMessage value)
        {
        }

        public static NotReadyMessage ReadNotReadyMessage(NetworkReader reader)
        {
            return default(NotReadyMessage);
        }

        public static void WriteNotReadyMessage(NetworkWriter writer, NotReadyMessage value)
        {
        }

        public static AddPlayerMessage ReadAddPlayerMessage(NetworkReader reader)
        {
            return default(AddPlayerMessage);
        }

        public static void WriteAddPlayerMessage(NetworkWriter writer, AddPlayerMessage value)
        {
        }

        public static DisconnectMessage ReadDisconnectMessage(NetworkReader reader)
        {
            return default(DisconnectMessage);
        }

        public static void WriteDisconnectMessage(NetworkWriter writer, DisconnectMessage value)
        {
        }

        public static ConnectMessage ReadConnectMessage(NetworkReader reader)
        {
            return default(ConnectMessage);
        }

        public static void WriteConnectMessage(NetworkWriter writer, ConnectMessage value)
        {
        }

        /// <summary>
        /// Object initializer assignments run top to bottom, which ties the field order to the byte
        /// order: scene name string, one byte for the operation, then the customHandling flag.
        /// Changing one side alone shifts every later field; for example, swapping the byte and the
        /// bool would make the operation byte be read as the flag.
        /// </summary>
        public static SceneMessage ReadSceneMessage(NetworkReader reader)
        {
            return new SceneMessage
            {
                sceneName = NetworkReaderExtensions.ReadString(reader),
                sceneOperation = ReadSceneOperation(reader),
                customHandling = NetworkReaderExtensions.ReadBoolean(reader)
            };
        }

        /// <summary>
        /// Reads one byte and casts it to SceneOperation, the inverse of WriteSceneOperation.
        /// </summary>
        public static SceneOperation ReadSceneOperation(NetworkReader reader)
        {
            return (SceneOperation)NetworkReaderExtensions.ReadByte(reader);
        }

        public static void WriteSceneMessage(NetworkWriter writer, SceneMessage value)
        {
            NetworkWriterExtensions.WriteString(writer, value.sceneName);
            // The operation goes through its own helper, so an embedded SceneOperation and one
            // written on its own share a single one-byte encoding.
            WriteSceneOperation(writer, value.sceneOperation);
            NetworkWriterExtensions.WriteBoolean(writer, value.customHandling);
        }

        public static void WriteSceneOperation(NetworkWriter writer, SceneOperation value)
        {
            // Stores the enum as one byte. The cast keeps only the low eight bits of the
            // underlying value, so this format carries values 0 to 255.
            NetworkWriterExtensions.WriteByte(writer, (byte)value);
        }

        /// <summary>
        /// CommandMessage and RpcMessage share one wire layout: netId as a packed unsigned 32-bit
        /// value, componentIndex and functionHash as packed signed 32-bit values, then the payload
        /// segment.
        /// </summary>
        public static CommandMessage ReadCommandMessage(NetworkReader reader)
        {
            return new CommandMessage
            {
                netId = NetworkReaderExtensions.ReadPackedUInt32(reader),
                componentIndex = NetworkReaderExtensions.ReadPackedInt32(reader),
                functionHash = NetworkReaderExtensions.ReadPackedInt32(reader),
                payload = NetworkReaderExtensions.ReadBytesAndSizeSegment(reader)
            };
        }

        public static void WriteCommandMessage(NetworkWriter writer, CommandMessage value)
        {
            NetworkWriterExtensions.WritePackedUInt32(writer, value.netId);
            NetworkWriterExtensions.WritePackedInt32(writer, value.componentIndex);
            NetworkWriterExtensions.WritePackedInt32(writer, value.functionHash);
            // The payload goes last, through the writer helper that pairs with
            // ReadBytesAndSizeSegment, so the reader gets the same bytes back as a segment.
            NetworkWriterExtensions.WriteBytesAndSizeSegment(writer, value.payload);
        }

        /// <summary>
        /// Same layout as ReadCommandMessage. Nothing ties the two pairs together, so each must be
        /// kept in step with its own writer.
        /// </summary>
        public static RpcMessage ReadRpcMessage(NetworkReader reader)
        {
            return new RpcMessage
            {
                netId = NetworkReaderExtensions.ReadPackedUInt32(reader),
                componentIndex = NetworkReaderExtensions.ReadPackedInt32(reader),
                functionHash = NetworkReaderExtensions.ReadPackedInt32(reader),
                payload = NetworkReaderExtensions.ReadBytesAndSizeSegment(reader)
            };
        }

        public static void WriteRpcMessage(NetworkWriter writer, RpcMessage value)
        {
            NetworkWriterExtensions.WritePackedUInt32(writer, value.netId);
            NetworkWriterExtensions.WritePackedInt32(writer, value.componentIndex);
            NetworkWriterExtensions.WritePackedInt32(writer, value.functionHash);
            NetworkWriterExtensions.WriteBytesAndSizeSegment(writer, value.payload);
        }

        /// <summary>
        /// Reads nine fields in exactly the order WriteSpawnMessage writes them. Position and scale
        /// are both Vector3, so swapping them on one side would still parse, but objects would be
        /// placed at their scale and scaled by their position.
        /// </summary>
        public static SpawnMessage ReadSpawnMessage(NetworkReader reader)
        {
            return new SpawnMessage
            {
                netId = NetworkReaderExtensions.ReadPackedUInt32(reader),
                isLocalPlayer = NetworkReaderExtensions.ReadBoolean(reader),
                isOwner = NetworkReaderExtensions.ReadBoolean(reader),
                sceneId = NetworkReaderExtensions.ReadPackedUInt64(reader),
                assetId = NetworkReaderExtensions.ReadGuid(reader),
                position = NetworkReaderExtensions.ReadVector3(reader),
                rotation = NetworkReaderExtensions.ReadQuaternion(reader),
                scale = NetworkReaderExtensions.ReadVector3(reader),
                payload = NetworkReaderExtensions.ReadBytesAndSizeSegment(reader)
            };
        }

        /// <summary>
        /// The two flags, one boolean each, sit between netId and sceneId. sceneId goes out as a
        /// packed 64-bit value and assetId as a Guid.
        /// </summary>
        public static void WriteSpawnMessage(NetworkWriter writer, SpawnMessage value)
        {
            NetworkWriterExtensions.WritePackedUInt32(writer, value.netId);
            NetworkWriterExtensions.WriteBoolean(writer, value.isLocalPlayer);
            NetworkWriterExtensions.WriteBoolean(writer, value.isOwner);
            NetworkWriterExtensions.WritePackedUInt64(writer, value.sceneId);
            NetworkWriterExtensions.WriteGuid(writer, value.assetId);
            NetworkWriterExtensions.WriteVector3(writer, value.position);
            NetworkWriterExtensions.WriteQuaternion(writer, value.rotation);
            NetworkWriterExtensions.WriteVector3(writer, value.scale);
            NetworkWriterExtensions.WriteBytesAndSizeSegment(writer, value.payload);
        }

        /// <summary>
        /// ObjectSpawnStartedMessage and ObjectSpawnFinishedMessage are empty as well: they add no
        /// body bytes, and their meaning comes entirely from the message type.
        /// </summary>
        public static ObjectSpawnStartedMessage ReadObjectSpawnStartedMessage(NetworkReader reader)
        {
            return default(ObjectSpawnStartedMessage);
        }

        public static void WriteObjectSpawnStartedMessage(NetworkWriter writer, ObjectSpawnStartedMessage value)
        {
        }

        public static ObjectSpawnFinishedMessage ReadObjectSpawnFinishedMessage(NetworkReader reader)
        {
            return default(ObjectSpawnFinishedMessage);
        }

        public static void WriteObjectSpawnFinishedMessage(NetworkWriter writer, ObjectSpawnFinishedMessage value)
        {
        }

        public static ObjectDestroyMessage ReadObjectDestroyMessage(NetworkReader reader)
        {
            // ObjectDestroyMessage and ObjectHideMessage each carry only a packed netId, so their
            // bodies are byte-for-byte alike and only the message type tells them apart.
            return new ObjectDestroyMessage { netId = NetworkReaderExtensions.ReadPackedUInt32(reader) };
        }

        public static void WriteObjectDestroyMessage(NetworkWriter writer, ObjectDestroyMessage value)
        {
            NetworkWriterExtensions.WritePackedUInt32(writer, value.netId);
        }

        public static ObjectHideMessage ReadObjectHideMessage(NetworkReader reader)
        {
            return new ObjectHideMessage { netId = NetworkReaderExtensions.ReadPackedUInt32(reader) };
        }

        public static void WriteObjectHideMessage(NetworkWriter writer, ObjectHideMessage value)
        {
            NetworkWriterExtensions.WritePackedUInt32(writer, value.netId);
        }

        /// <summary>
        /// netId first, then the payload segment, mirroring WriteUpdateVarsMessage.
        /// </summary>
        public static UpdateVarsMessage ReadUpdateVarsMessage(NetworkReader reader)
        {
            return new UpdateVarsMessage
            {
                netId = NetworkReaderExtensions.ReadPackedUInt32(reader),
                payload = NetworkReaderExtensions.ReadBytesAndSizeSegment(reader)
            };
        }

        public static void WriteUpdateVarsMessage(NetworkWriter writer, UpdateVarsMessage value)
        {
            NetworkWriterExtensions.WritePackedUInt32(writer, value.netId);
            NetworkWriterExtensions.WriteBytesAndSizeSegment(writer, value.payload);
        }

        public static NetworkPingMessage ReadNetworkPingMessage(NetworkReader reader)
        {
            // Reads back the single double clientTime written by WriteNetworkPingMessage.
            return new NetworkPingMessage { clientTime = NetworkReaderExtensions.ReadDouble(reader) };
        }

        public static void WriteNetworkPingMessage(NetworkWriter writer, NetworkPingMessage value)
        {
            NetworkWriterExtensions.WriteDouble(writer, value.clientTime);
        }

        /// <summary>
        /// clientTime comes before serverTime. Both are doubles, so reversing the order on one side
        /// would still parse and would silently swap the two times.
        /// </summary>
        public static NetworkPongMessage ReadNetworkPongMessage(NetworkReader reader)
        {
            return new NetworkPongMessage
            {
                clientTime = NetworkReaderExtensions.ReadDouble(reader),
                serverTime = NetworkReaderExtensions.ReadDouble(reader)
            };
        }

        public static void WriteNetworkPongMessage(NetworkWriter writer, NetworkPongMessage value)
        {
            NetworkWriterExtensions.WriteDouble(writer, value.clientTime);
            NetworkWriterExtensions.WriteDouble(writer, value.serverTime);
        }

        /// <summary>
        /// Unity calls this once before the first scene loads, so every slot is filled before scene
        /// objects begin to run.
        /// </summary>
        [UnityEngine.RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        public static void InitReadWriters()
        {
            // Each assignment stores a method group in the static write slot for one type, so
            // Writer<T>.write for that T calls the listed method. Assigning the same type twice
            // would keep only the last assignment.
            Writer<byte>.write = NetworkWriterExtensions.WriteByte;
            Writer<sbyte>.write = NetworkWriterExtensions.WriteSByte;
            Writer<char>.write = NetworkWriterExtensions.WriteChar;
            Writer<bool>.write = NetworkWriterExtensions.WriteBoolean;
            Writer<ushort>.write = NetworkWriterExtensions.WriteUInt16;
            Writer<short>.write = NetworkWriterExtensions.WriteInt16;
            Writer<float>.write = NetworkWriterExtensions.WriteSingle;
            Writer<double>.write = NetworkWriterExtensions.WriteDouble;
            Writer<decimal>.write = NetworkWriterExtensions.WriteDecimal;
            Writer<string>.write = NetworkWriterExtensions.WriteString;
            Writer<byte[]>.write = NetworkWriterExtensions.WriteBytesAndSize;
            Writer<ArraySegment<byte>>.write = NetworkWriterExtensions.WriteBytesAndSizeSegment;
            // int, uint, long and ulong use the Packed writers, while short and ushort use fixed
            // ones. The readers below make the same choice for each type; a mismatch would leave
            // values written one way unreadable the other way.
            Writer<int>.write = NetworkWriterExtensions.WritePackedInt32;
            Writer<uint>.write = NetworkWriterExtensions.WritePackedUInt32;
            Writer<long>.write = NetworkWriterExtensions.WritePackedInt64;
            Writer<ulong>.write = NetworkWriterExtensions.WritePackedUInt64;
            Writer<Vector2>.write = NetworkWriterExtensions.WriteVector2;
            Writer<Vector3>.write = NetworkWriterExtensions.WriteVector3;
            Writer<Vector4>.write = NetworkWriterExtensions.WriteVector4;
            Writer<Vector2Int>.write = NetworkWriterExtensions.WriteVector2Int;
            Writer<Vector3Int>.write = NetworkWriterExtensions.WriteVector3Int;
            Writer<Color>.write = NetworkWriterExtensions.WriteColor;
            Writer<Color32>.write = NetworkWriterExtensions.WriteColor32;
            Writer<Quaternion>.write = NetworkWriterExtensions.WriteQuaternion;
            Writer<Rect>.write = NetworkWriterExtensions.WriteRect;
            Writer<Plane>.write = NetworkWriterExtensions.WritePlane;
            Writer<Ray>.write = NetworkWriterExtensions.WriteRay;
            Writer<Matrix4x4>.write = NetworkWriterExtensions.WriteMatrix4x4;
            Writer<Guid>.write = NetworkWriterExtensions.WriteGuid;
            Writer<NetworkIdentity>.write = NetworkWriterExtensions.WriteNetworkIdentity;
            Writer<Transform>.write = NetworkWriterExtensions.WriteTransform;
            Writer<GameObject>.write = NetworkWriterExtensions.WriteGameObject;
            Writer<Uri>.write = NetworkWriterExtensions.WriteUri;
            // Message types and SceneOperation use the methods above. SceneOperation gets its own
            // slot so it can be written on its own, not only inside SceneMessage.
            Writer<Mirror.ErrorMessage>.write = WriteErrorMessage;
            Writer<Mirror.ReadyMessage>.write = WriteReadyMessage;
            Writer<Mirror.NotReadyMessage>.write = WriteNotReadyMessage;
            Writer<Mirror.AddPlayerMessage>.write = WriteAddPlayerMessage;
            Writer<Mirror.DisconnectMessage>.write = WriteDisconnectMessage;
            Writer<Mirror.ConnectMessage>.write = WriteConnectMessage;
            Writer<Mirror.SceneMessage>.write = WriteSceneMessage;
            Writer<Mirror.SceneOperation>.write = WriteSceneOperation;
            Writer<Mirror.CommandMessage>.write = WriteCommandMessage;
            Writer<Mirror.RpcMessage>.write = WriteRpcMessage;
            Writer<Mirror.SpawnMessage>.write = WriteSpawnMessage;
            Writer<Mirror.ObjectSpawnStartedMessage>.write = WriteObjectSpawnStartedMessage;
            Writer<Mirror.ObjectSpawnFinishedMessage>.write = WriteObjectSpawnFinishedMessage;
            Writer<Mirror.ObjectDestroyMessage>.write = WriteObjectDestroyMessage;
            Writer<Mirror.ObjectHideMessage>.write = WriteObjectHideMessage;
            Writer<Mirror.UpdateVarsMessage>.write = WriteUpdateVarsMessage;
            Writer<Mirror.NetworkPingMessage>.write = WriteNetworkPingMessage;
            Writer<Mirror.NetworkPongMessage>.write = WriteNetworkPongMessage;

            // The readers are registered in a different order from the writers. That is harmless,
            // because each assignment targets its own Reader<T> slot, and each type registered
            // here also has a writer above.
            Reader<byte>.read = NetworkReaderExtensions.ReadByte;
            Reader<sbyte>.read = NetworkReaderExtensions.ReadSByte;
            Reader<char>.read = NetworkReaderExtensions.ReadChar;
            Reader<bool>.read = NetworkReaderExtensions.ReadBoolean;
            Reader<short>.read = NetworkReaderExtensions.ReadInt16;
            Reader<ushort>.read = NetworkReaderExtensions.ReadUInt16;
            Reader<int>.read = NetworkReaderExtensions.ReadPackedInt32;
            Reader<uint>.read = NetworkReaderExtensions.ReadPackedUInt32;
            Reader<long>.read = NetworkReaderExtensions.ReadPackedInt64;
            Reader<ulong>.read = NetworkReaderExtensions.ReadPackedUInt64;
            Reader<float>.read = NetworkReaderExtensions.ReadSingle;
            Reader<double>.read = NetworkReaderExtensions.ReadDouble;
            Reader<decimal>.read = NetworkReaderExtensions.ReadDecimal;
            Reader<string>.read = NetworkReaderExtensions.ReadString;
            Reader<byte[]>.read = NetworkReaderExtensions.ReadBytesAndSize;
            Reader<ArraySegment<byte>>.read = NetworkReaderExtensions.ReadBytesAndSizeSegment;
            Reader<Vector2>.read = NetworkReaderExtensions.ReadVector2;
            Reader<Vector3>.read = NetworkReaderExtensions.ReadVector3;
            Reader<Vector4>.read = NetworkReaderExtensions.ReadVector4;
            Reader<Vector2Int>.read = NetworkReaderExtensions.ReadVector2Int;
            Reader<Vector3Int>.read = NetworkReaderExtensions.ReadVector3Int;
            Reader<Color>.read = NetworkReaderExtensions.ReadColor;
            Reader<Color32>.read = NetworkReaderExtensions.ReadColor32;
            Reader<Quaternion>.read = NetworkReaderExtensions.ReadQuaternion;
            Reader<Rect>.read = NetworkReaderExtensions.ReadRect;
            Reader<Plane>.read = NetworkReaderExtensions.ReadPlane;
            Reader<Ray>.read = NetworkReaderExtensions.ReadRay;
            Reader<Matrix4x4>.read = NetworkReaderExtensions.ReadMatrix4x4;
            Reader<Guid>.read = NetworkReaderExtensions.ReadGuid;
            Reader<Transform>.read = NetworkReaderExtensions.ReadTransform;
            Reader<GameObject>.read = NetworkReaderExtensions.ReadGameObject;
            Reader<NetworkIdentity>.read = NetworkReaderExtensions.ReadNetworkIdentity;
            Reader<Uri>.read = NetworkReaderExtensions.ReadUri;
            Reader<Mirror.ErrorMessage>.read = ReadErrorMessage;
            Reader<Mirror.ReadyMessage>.read = ReadReadyMessage;
            Reader<Mirror.NotReadyMessage>.read = ReadNotReadyMessage;
            Reader<Mirror.AddPlayerMessage>.read = ReadAddPlayerMessage;
            Reader<Mirror.DisconnectMessage>.read = ReadDisconnectMessage;
            Reader<Mirror.ConnectMessage>.read = ReadConnectMessage;
            Reader<Mirror.SceneMessage>.read = ReadSceneMessage;
            Reader<Mirror.SceneOperation>.read = ReadSceneOperation;
            Reader<Mirror.CommandMessage>.read = ReadCommandMessage;
            Reader<Mirror.RpcMessage>.read = ReadRpcMessage;
            Reader<Mirror.SpawnMessage>.read = ReadSpawnMessage;
            Reader<Mirror.ObjectSpawnStartedMessage>.read = ReadObjectSpawnStartedMessage;
            Reader<Mirror.ObjectSpawnFinishedMessage>.read = ReadObjectSpawnFinishedMessage;
            Reader<Mirror.ObjectDestroyMessage>.read = ReadObjectDestroyMessage;
            Reader<Mirror.ObjectHideMessage>.read = ReadObjectHideMessage;
            Reader<Mirror.UpdateVarsMessage>.read = ReadUpdateVarsMessage;
            Reader<Mirror.NetworkPingMessage>.read = ReadNetworkPingMessage;
            Reader<Mirror.NetworkPongMessage>.read = ReadNetworkPongMessage;
        }
    }
}
