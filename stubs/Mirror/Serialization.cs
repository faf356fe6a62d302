// Stand-in for Mirror's serialization (Mirror): NetworkWriter/NetworkReader, their Write*/Read* extensions, Writer<T>/Reader<T> and the built-in message structs.
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace Mirror
{
    public class NetworkWriter
    {
        byte[] buffer = new byte[64];
        public int Position;

        public void WriteByte(byte value)
        {
            Grow(1);
            buffer[Position++] = value;
        }

        public void WriteBytes(byte[] buffer, int offset, int count)
        {
            Grow(count);
            Buffer.BlockCopy(buffer, offset, this.buffer, Position, count);
            Position += count;
        }

        void Grow(int count)
        {
            if (Position + count > buffer.Length)
            {
                Array.Resize(ref buffer, Math.Max(buffer.Length * 2, Position + count));
            }
        }

        public byte[] ToArray() => ToArraySegment().ToArray();
        public ArraySegment<byte> ToArraySegment() => new(buffer, 0, Position);
    }

    public class NetworkReader
    {
        readonly ArraySegment<byte> buffer;
        public int Position;

        public NetworkReader(byte[] bytes) => buffer = new ArraySegment<byte>(bytes);
        public NetworkReader(ArraySegment<byte> segment) => buffer = segment;
        public int Remaining => buffer.Count - Position;

        public byte ReadByte() => ReadBytesSegment(1)[0];
        public byte[] ReadBytes(int count) => ReadBytesSegment(count).ToArray();

        public ArraySegment<byte> ReadBytesSegment(int count)
        {
            if (count < 0 || count > Remaining)
            {
                throw new EndOfStreamException($"NetworkReader: cannot read {count} bytes, {Remaining} remaining");
            }
            ArraySegment<byte> result = new(buffer.Array, buffer.Offset + Position, count);
            Position += count;
            return result;
        }
    }

    public static class Writer<T>
    {
        public static Action<NetworkWriter, T> write;
    }

    public static class Reader<T>
    {
        public static Func<NetworkReader, T> read;
    }

    public static class NetworkWriterExtensions
    {
        static void Fixed(NetworkWriter w, ulong v, int size)
        {
            for (int i = 0; i < size; i++)
            {
                w.WriteByte((byte)(v >> (8 * i)));
            }
        }

        /// <summary>
        /// Writer&lt;T&gt;.write is a plain static field, and nothing in this stub fills it.
        /// Write&lt;T&gt; for a type with no assigned writer therefore throws
        /// NullReferenceException. In Mirror, generated code registers writers, and a missing one
        /// is reported as a logged error instead.
        /// </summary>
        public static void Write<T>(this NetworkWriter w, T value) => Writer<T>.write(w, value);
        public static void WriteByte(this NetworkWriter w, byte value) => w.WriteByte(value);
        public static void WriteSByte(this NetworkWriter w, sbyte value) => w.WriteByte((byte)value);
        public static void WriteChar(this NetworkWriter w, char value) => Fixed(w, value, 2);
        public static void WriteBoolean(this NetworkWriter w, bool value) => w.WriteByte((byte)(value ? 1 : 0));
        public static void WriteUInt16(this NetworkWriter w, ushort value) => Fixed(w, value, 2);
        public static void WriteInt16(this NetworkWriter w, short value) => Fixed(w, (ushort)value, 2);
        public static void WriteSingle(this NetworkWriter w, float value) => Fixed(w, (uint)BitConverter.SingleToInt32Bits(value), 4);
        public static void WriteDouble(this NetworkWriter w, double value) => Fixed(w, (ulong)BitConverter.DoubleToInt64Bits(value), 8);

        public static void WriteDecimal(this NetworkWriter w, decimal value)
        {
            foreach (int part in decimal.GetBits(value))
            {
                Fixed(w, (uint)part, 4);
            }
        }

        /// <summary>
        /// Each byte carries 7 bits, lowest group first, with the high bit set on all but the last
        /// byte. For example, 300 gives 0xAC 0x02. Mirror's own packed format differs: there,
        /// values up to 240 fit in one byte. Bytes written here do not match real Mirror traffic.
        /// </summary>
        public static void WritePackedUInt64(this NetworkWriter w, ulong value)
        {
            for (; value >= 0x80; value >>= 7)
            {
                w.WriteByte((byte)(value | 0x80));
            }
            w.WriteByte((byte)value);
        }

        public static void WritePackedUInt32(this NetworkWriter w, uint value) => w.WritePackedUInt64(value);
        public static void WritePackedInt64(this NetworkWriter w, long value) => w.WritePackedUInt64((ulong)((value << 1) ^ (value >> 63)));
        public static void WritePackedInt32(this NetworkWriter w, int value) => w.WritePackedInt64(value);

        public static void WriteBytesAndSize(this NetworkWriter w, byte[] value)
        {
            if (value == null)
            {
                w.WritePackedUInt32(0);
                return;
            }
            w.WriteBytesAndSizeSegment(new ArraySegment<byte>(value));
        }

        public static void WriteBytesAndSizeSegment(this NetworkWriter w, ArraySegment<byte> value)
        {
            w.WritePackedUInt32((uint)value.Count + 1);
            if (value.Count > 0)
            {
                w.WriteBytes(value.Array, value.Offset, value.Count);
            }
        }

        public static void WriteString(this NetworkWriter w, string value) => w.WriteBytesAndSize(value == null ? null : Encoding.UTF8.GetBytes(value));
        public static void WriteUri(this NetworkWriter w, Uri value) => w.WriteString(value?.OriginalString);
        public static void WriteGuid(this NetworkWriter w, Guid value) => w.WriteBytes(value.ToByteArray(), 0, 16);

        public static void WriteVector2(this NetworkWriter w, Vector2 v)
        {
            w.WriteSingle(v.x);
            w.WriteSingle(v.y);
        }

        public static void WriteVector3(this NetworkWriter w, Vector3 v)
        {
            w.WriteSingle(v.x);
            w.WriteSingle(v.y);
            w.WriteSingle(v.z);
        }

        public static void WriteVector4(this NetworkWriter w, Vector4 v)
        {
            w.WriteSingle(v.x);
            w.WriteSingle(v.y);
            w.WriteSingle(v.z);
            w.WriteSingle(v.w);
        }

        public static void WriteVector2Int(this NetworkWriter w, Vector2Int v)
        {
            w.WritePackedInt32(v.x);
            w.WritePackedInt32(v.y);
        }

        public static void WriteVector3Int(this NetworkWriter w, Vector3Int v)
        {
            w.WritePackedInt32(v.x);
            w.WritePackedInt32(v.y);
            w.WritePackedInt32(v.z);
        }

        public static void WriteColor(this NetworkWriter w, Color c) => w.WriteVector4(new Vector4(c.r, c.g, c.b, c.a));
        public static void WriteColor32(this NetworkWriter w, Color32 c) => w.WriteBytes(new[] { c.r, c.g, c.b, c.a }, 0, 4);
        public static void WriteQuaternion(this NetworkWriter w, Quaternion q) => w.WriteVector4(new Vector4(q.x, q.y, q.z, q.w));
        public static void WriteRect(this NetworkWriter w, Rect r) => w.WriteVector4(new Vector4(r.x, r.y, r.width, r.height));

        public static void WritePlane(this NetworkWriter w, Plane p)
        {
            w.WriteVector3(p.normal);
            w.WriteSingle(p.distance);
        }

        public static void WriteRay(this NetworkWriter w, Ray r)
        {
            w.WriteVector3(r.origin);
            w.WriteVector3(r.direction);
        }

        public static void WriteMatrix4x4(this NetworkWriter w, Matrix4x4 m)
        {
            w.WriteVector4(new Vector4(m.m00, m.m01, m.m02, m.m03));
            w.WriteVector4(new Vector4(m.m10, m.m11, m.m12, m.m13));
            w.WriteVector4(new Vector4(m.m20, m.m21, m.m22, m.m23));
            w.WriteVector4(new Vector4(m.m30, m.m31, m.m32, m.m33));
        }

        public static void WriteNetworkIdentity(this NetworkWriter w, NetworkIdentity value) => w.WritePackedUInt32(value != null ? value.netId : 0u);
        public static void WriteTransform(this NetworkWriter w, Transform value) => w.WriteNetworkIdentity(value != null ? value.GetComponent<NetworkIdentity>() : null);
        public static void WriteGameObject(this NetworkWriter w, GameObject value) => w.WriteNetworkIdentity(value != null ? value.GetComponent<NetworkIdentity>() : null);
    }

    public static class NetworkReaderExtensions
    {
        static ulong Fixed(NetworkReader r, int size)
        {
            ulong v = 0;
            for (int i = 0; i < size; i++)
            {
                v |= (ulong)r.ReadByte() << (8 * i);
            }
            return v;
        }

        /// <summary>
        /// Reader&lt;T&gt;.read is likewise unset unless assigned, so Read&lt;T&gt; throws
        /// NullReferenceException for an unregistered type, where Mirror logs an error and returns
        /// default.
        /// </summary>
        public static T Read<T>(this NetworkReader r) => Reader<T>.read(r);
        public static byte ReadByte(this NetworkReader r) => r.ReadByte();
        public static sbyte ReadSByte(this NetworkReader r) => (sbyte)r.ReadByte();
        public static char ReadChar(this NetworkReader r) => (char)Fixed(r, 2);
        public static bool ReadBoolean(this NetworkReader r) => r.ReadByte() != 0;
        public static ushort ReadUInt16(this NetworkReader r) => (ushort)Fixed(r, 2);
        public static short ReadInt16(this NetworkReader r) => (short)Fixed(r, 2);
        public static float ReadSingle(this NetworkReader r) => BitConverter.Int32BitsToSingle((int)Fixed(r, 4));
        public static double ReadDouble(this NetworkReader r) => BitConverter.Int64BitsToDouble((long)Fixed(r, 8));
        public static decimal ReadDecimal(this NetworkReader r) => new(new[] { (int)Fixed(r, 4), (int)Fixed(r, 4), (int)Fixed(r, 4), (int)Fixed(r, 4) });

        public static ulong ReadPackedUInt64(this NetworkReader r)
        {
            ulong value = 0;
            for (int shift = 0; ; shift += 7)
            {
                if (shift > 63)
                {
                    throw new InvalidDataException("NetworkReader: packed integer too long");
                }
                byte b = r.ReadByte();
                value |= (ulong)(b & 0x7F) << shift;
                if (b < 0x80)
                {
                    return value;
                }
            }
        }

        public static uint ReadPackedUInt32(this NetworkReader r) => checked((uint)r.ReadPackedUInt64());

        public static long ReadPackedInt64(this NetworkReader r)
        {
            ulong u = r.ReadPackedUInt64();
            return (long)(u >> 1) ^ -(long)(u & 1);
        }

        public static int ReadPackedInt32(this NetworkReader r) => checked((int)r.ReadPackedInt64());

        public static byte[] ReadBytesAndSize(this NetworkReader r)
        {
            uint count = r.ReadPackedUInt32();
            return count == 0 ? null : r.ReadBytes(checked((int)(count - 1)));
        }

        public static ArraySegment<byte> ReadBytesAndSizeSegment(this NetworkReader r)
        {
            uint count = r.ReadPackedUInt32();
            return count <= 1 ? ArraySegment<byte>.Empty : r.ReadBytesSegment(checked((int)(count - 1)));
        }

        public static string ReadString(this NetworkReader r)
        {
            byte[] bytes = r.ReadBytesAndSize();
            return bytes == null ? null : Encoding.UTF8.GetString(bytes);
        }

        public static Uri ReadUri(this NetworkReader r)
        {
            string s = r.ReadString();
            return s == null ? null : new Uri(s, UriKind.RelativeOrAbsolute);
        }

        public static Guid ReadGuid(this NetworkReader r) => new(r.ReadBytes(16));
        public static Vector2 ReadVector2(this NetworkReader r) => new(r.ReadSingle(), r.ReadSingle());
        public static Vector3 ReadVector3(this NetworkReader r) => new(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
        public static Vector4 ReadVector4(this NetworkReader r) => new(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
        public static Vector2Int ReadVector2Int(this NetworkReader r) => new(r.ReadPackedInt32(), r.ReadPackedInt32());
        public static Vector3Int ReadVector3Int(this NetworkReader r) => new(r.ReadPackedInt32(), r.ReadPackedInt32(), r.ReadPackedInt32());
        public static Color ReadColor(this NetworkReader r) => new(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
        public static Color32 ReadColor32(this NetworkReader r) => new(r.ReadByte(), r.ReadByte(), r.ReadByte(), r.ReadByte());
        public static Quaternion ReadQuaternion(this NetworkReader r) => new(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
        public static Rect ReadRect(this NetworkReader r) => new(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
        public static Plane ReadPlane(this NetworkReader r) => new(r.ReadVector3(), r.ReadSingle());
        public static Ray ReadRay(this NetworkReader r) => new(r.ReadVector3(), r.ReadVector3());

        public static Matrix4x4 ReadMatrix4x4(this NetworkReader r) => new()
        {
            m00 = r.ReadSingle(), m01 = r.ReadSingle(), m02 = r.ReadSingle(), m03 = r.ReadSingle(),
            m10 = r.ReadSingle(), m11 = r.ReadSingle(), m12 = r.ReadSingle(), m13 = r.ReadSingle(),
            m20 = r.ReadSingle(), m21 = r.ReadSingle(), m22 = r.ReadSingle(), m23 = r.ReadSingle(),
            m30 = r.ReadSingle(), m31 = r.ReadSingle(), m32 = r.ReadSingle(), m33 = r.ReadSingle()
        };

        /// <summary>
        /// Ids are looked up only in NetworkServer.spawned, whereas Mirror uses the client's
        /// spawned table when running as a client. An id of 0, or one not in the table, gives null.
        /// </summary>
        public static NetworkIdentity ReadNetworkIdentity(this NetworkReader r)
        {
            uint netId = r.ReadPackedUInt32();
            return netId != 0 && NetworkServer.spawned.TryGetValue(netId, out NetworkIdentity identity) ? identity : null;
        }

        public static Transform ReadTransform(this NetworkReader r)
        {
            NetworkIdentity identity = r.ReadNetworkIdentity();
            return identity != null ? identity.transform : null;
        }

        public static GameObject ReadGameObject(this NetworkReader r)
        {
            NetworkIdentity identity = r.ReadNetworkIdentity();
            return identity != null ? identity.gameObject : null;
        }
    }

    public enum SceneOperation : byte
    {
        Normal,
        LoadAdditive,
        UnloadAdditive
    }

    public struct ErrorMessage
    {
        public byte value;
    }

    public struct ReadyMessage
    {
    }

    public struct NotReadyMessage
    {
    }

    public struct AddPlayerMessage
    {
    }

    public struct DisconnectMessage
    {
    }

    public struct ConnectMessage
    {
    }

    public struct SceneMessage
    {
        public string sceneName;
        public SceneOperation sceneOperation;
        public bool customHandling;
    }

    public struct CommandMessage
    {
        public uint netId;
        public int componentIndex, functionHash;
        public ArraySegment<byte> payload;
    }

    public struct RpcMessage
    {
        public uint netId;
        public int componentIndex, functionHash;
        public ArraySegment<byte> payload;
    }

    public struct SpawnMessage
    {
        public uint netId;
        public bool isLocalPlayer, isOwner;
        public ulong sceneId;
        public Guid assetId;
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 scale;
        public ArraySegment<byte> payload;
    }

    public struct ObjectSpawnStartedMessage
    {
    }

    public struct ObjectSpawnFinishedMessage
    {
    }

    public struct ObjectDestroyMessage
    {
        public uint netId;
    }

    public struct ObjectHideMessage
    {
        public uint netId;
    }

    public struct UpdateVarsMessage
    {
        public uint netId;
        public ArraySegment<byte> payload;
    }

    public struct NetworkPingMessage
    {
        public double clientTime;
    }

    public struct NetworkPongMessage
    {
        public double clientTime, serverTime;
    }
}
