// Stands in for Unity's UNET high-level API (namespace UnityEngine.Networking): NetworkBehaviour with
// its SyncVar dirty bits, the SyncVar/ClientRpc/Command attributes, NetworkWriter/NetworkReader (which
// really encode into a byte buffer, with UNET's packed-integer scheme), NetworkServer.Spawn and
// NetworkManager. A match runs in one process: the hosting side is server and local client at once, so
// every object is isServer, isClient and isLocalPlayer, and a ClientRpc or Command runs at once.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
	/// <summary>Marks a field replicated from server to clients; hook names a method called with the new value.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class SyncVarAttribute : Attribute { public string hook; }

	/// <summary>A method the server calls to run on every client (here: runs at once).</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class ClientRpcAttribute : Attribute { public int channel = 0; }

	/// <summary>A method a client calls to run on the server (here: runs at once).</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class CommandAttribute : Attribute { public int channel = 0; }

	[AttributeUsage(AttributeTargets.Method)] public class ServerAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public class ServerCallbackAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public class ClientAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Method)] public class ClientCallbackAttribute : Attribute { }

	/// <summary>A script on a networked object. Not spawned, it is neither server nor client (a local game).</summary>
	public class NetworkBehaviour : MonoBehaviour
	{
		uint m_SyncVarDirtyBits;
		bool m_IsServer, m_IsClient, m_IsLocalPlayer, m_HasAuthority;

		/// <summary>True once the object is spawned on the hosting side.</summary>
		public bool isServer => m_IsServer;
		/// <summary>True once the object is spawned: the host is also a client.</summary>
		public bool isClient => m_IsClient;
		/// <summary>True once spawned: every player of a one-process match is local to the host.</summary>
		public bool isLocalPlayer => m_IsLocalPlayer;
		public bool hasAuthority => m_HasAuthority;

		/// <summary>The SyncVars changed since the last ClearAllDirtyBits, one bit per SyncVar.</summary>
		public uint syncVarDirtyBits => m_SyncVarDirtyBits;
		/// <summary>Set by the weaver's setters while a hook runs, so the hook's own assignment does not recurse.</summary>
		protected bool syncVarHookGuard { get; set; }

		/// <summary>Assigns the field and sets dirtyBit when the value changed (as the weaver's Network* setters do).</summary>
		protected void SetSyncVar<T>(T value, ref T fieldValue, uint dirtyBit)
		{
			bool changed = value == null ? fieldValue != null : !value.Equals(fieldValue);
			if (!changed) return;
			SetDirtyBit(dirtyBit);
			fieldValue = value;
		}

		public void SetDirtyBit(uint dirtyBit) => m_SyncVarDirtyBits |= dirtyBit;
		public void ClearAllDirtyBits() => m_SyncVarDirtyBits = 0;

		/// <summary>Writes the state (all of it when initialState); returns whether anything was written.</summary>
		public virtual bool OnSerialize(NetworkWriter writer, bool initialState) => false;
		public virtual void OnDeserialize(NetworkReader reader, bool initialState) { }

		public virtual void OnStartServer() { }
		public virtual void OnStartClient() { }
		public virtual void OnStartLocalPlayer() { }

		internal void MarkSpawned()
		{
			m_IsServer = m_IsClient = m_IsLocalPlayer = m_HasAuthority = true;
		}

		// A copy of a spawned object is a fresh, unspawned object (as in Unity).
		internal override void OnCloned(Component source)
		{
			m_IsServer = m_IsClient = m_IsLocalPlayer = m_HasAuthority = false;
			m_SyncVarDirtyBits = 0;
		}
	}

	/// <summary>The server side. Spawn makes an object live on the host, which is server and local client.</summary>
	public static class NetworkServer
	{
		/// <summary>True once the host has spawned an object (until Shutdown).</summary>
		public static bool active { get; private set; }
		/// <summary>The host's own client runs in the same process.</summary>
		public static bool localClientActive { get; private set; }

		/// <summary>Marks every NetworkBehaviour of obj (and its children) as server, client, local player and
		/// authority, then calls OnStartServer, OnStartClient and OnStartLocalPlayer on them.</summary>
		public static void Spawn(GameObject obj)
		{
			if (obj == null) throw new ArgumentNullException(nameof(obj));
			active = localClientActive = true;
			NetworkBehaviour[] all = obj.GetComponentsInChildren<NetworkBehaviour>(true);
			foreach (NetworkBehaviour nb in all) nb.MarkSpawned();
			foreach (NetworkBehaviour nb in all) nb.OnStartServer();
			foreach (NetworkBehaviour nb in all) nb.OnStartClient();
			foreach (NetworkBehaviour nb in all) nb.OnStartLocalPlayer();
		}

		public static void Shutdown() => active = localClientActive = false;
	}

	/// <summary>The component that runs a networked game. The lobby builds on it.</summary>
	public class NetworkManager : MonoBehaviour
	{
		static NetworkManager s_Singleton;

		/// <summary>The one set, or else the first live, active NetworkManager.</summary>
		public static NetworkManager singleton
		{
			get
			{
				if (s_Singleton == null || s_Singleton.gameObject.isPrefab) s_Singleton = FindObjectOfType<NetworkManager>();
				return s_Singleton;
			}
			set => s_Singleton = value;
		}

		/// <summary>The address a client joins; the host program sets it (no address is fixed in code).</summary>
		public string networkAddress = "";
		public int networkPort = 7777;
		public int maxConnections = 4;
		public GameObject playerPrefab;
		public string onlineScene = "";
		public string offlineScene = "";
		public bool isNetworkActive;
	}

	/// <summary>Serializes values into a growing byte buffer, in UNET's formats (little-endian numbers,
	/// strings as a ushort UTF-8 byte count then the bytes, packed variable-length integers).</summary>
	public class NetworkWriter
	{
		const int MaxStringLength = 1024 * 32;
		byte[] m_Buffer;
		int m_Position;

		public NetworkWriter() { m_Buffer = new byte[64]; }
		/// <summary>Writes into buffer (grown as needed) from its start.</summary>
		public NetworkWriter(byte[] buffer) { m_Buffer = buffer ?? new byte[64]; }

		/// <summary>The number of bytes written so far.</summary>
		public short Position => (short)m_Position;

		/// <summary>A copy of the bytes written.</summary>
		public byte[] ToArray()
		{
			var copy = new byte[m_Position];
			Array.Copy(m_Buffer, copy, m_Position);
			return copy;
		}
		/// <summary>The internal buffer itself (may be longer than Position).</summary>
		public byte[] AsArray() => m_Buffer;
		public void SeekZero() => m_Position = 0;

		void Reserve(int count)
		{
			if (m_Position + count <= m_Buffer.Length) return;
			int size = Math.Max(m_Buffer.Length * 2, m_Position + count);
			Array.Resize(ref m_Buffer, size);
		}
		void Put(byte b) { Reserve(1); m_Buffer[m_Position++] = b; }
		void PutLE(ulong value, int bytes)
		{
			Reserve(bytes);
			for (int i = 0; i < bytes; i++) m_Buffer[m_Position++] = (byte)(value >> (8 * i));
		}

		/// <summary>UNET's packed unsigned int: 0-240 in one byte; 241-2287 in two (first byte 241-248);
		/// 2288-67823 in three (first byte 249); up to 16777215 in four (250); else five (251).</summary>
		public void WritePackedUInt32(uint value)
		{
			if (value <= 240) { Put((byte)value); return; }
			if (value <= 2287)
			{
				uint v = value - 240;
				Put((byte)(241 + v / 256));
				Put((byte)(v % 256));
				return;
			}
			if (value <= 67823)
			{
				uint v = value - 2288;
				Put(249);
				Put((byte)(v / 256));
				Put((byte)(v % 256));
				return;
			}
			if (value <= 0xFFFFFF) { Put(250); PutLE(value, 3); return; }
			Put(251);
			PutLE(value, 4);
		}

		/// <summary>As WritePackedUInt32, continuing with prefixes 252-255 for 5 to 8 little-endian bytes.</summary>
		public void WritePackedUInt64(ulong value)
		{
			if (value <= 67823) { WritePackedUInt32((uint)value); return; }
			int bytes = 3;
			while (bytes < 8 && value >> (8 * bytes) != 0) bytes++;
			Put((byte)(247 + bytes));
			PutLE(value, bytes);
		}

		public void Write(byte value) => Put(value);
		public void Write(sbyte value) => Put((byte)value);
		public void Write(bool value) => Put(value ? (byte)1 : (byte)0);
		public void Write(short value) => PutLE((ushort)value, 2);
		public void Write(ushort value) => PutLE(value, 2);
		public void Write(int value) => PutLE((uint)value, 4);
		public void Write(uint value) => PutLE(value, 4);
		public void Write(long value) => PutLE((ulong)value, 8);
		public void Write(ulong value) => PutLE(value, 8);
		public void Write(float value) => PutLE(BitConverter.SingleToUInt32Bits(value), 4);
		public void Write(double value) => PutLE(BitConverter.DoubleToUInt64Bits(value), 8);

		/// <summary>A ushort byte count then the UTF-8 bytes; null is written as an empty string.</summary>
		public void Write(string value)
		{
			if (value == null) { Write((ushort)0); return; }
			byte[] bytes = Encoding.UTF8.GetBytes(value);
			if (bytes.Length >= MaxStringLength) throw new IndexOutOfRangeException("Serialize(string) too long: " + value.Length);
			Write((ushort)bytes.Length);
			Write(bytes, 0, bytes.Length);
		}

		public void Write(byte[] buffer, int count) => Write(buffer, 0, count);
		public void Write(byte[] buffer, int offset, int count)
		{
			Reserve(count);
			Array.Copy(buffer, offset, m_Buffer, m_Position, count);
			m_Position += count;
		}
		/// <summary>A ushort count then the bytes; null is written as count 0.</summary>
		public void WriteBytesAndSize(byte[] buffer, int count)
		{
			if (buffer == null || count == 0) { Write((ushort)0); return; }
			if (count > ushort.MaxValue) throw new IndexOutOfRangeException("NetworkWriter WriteBytesAndSize: buffer is too large (" + count + ") bytes. The maximum buffer size is 64K bytes.");
			Write((ushort)count);
			Write(buffer, 0, count);
		}

		public void Write(Vector2 value) { Write(value.x); Write(value.y); }
		public void Write(Vector3 value) { Write(value.x); Write(value.y); Write(value.z); }
		public void Write(Quaternion value) { Write(value.x); Write(value.y); Write(value.z); Write(value.w); }
		public void Write(Color value) { Write(value.r); Write(value.g); Write(value.b); Write(value.a); }
		public void Write(Color32 value) { Put(value.r); Put(value.g); Put(value.b); Put(value.a); }
	}

	/// <summary>Reads what a NetworkWriter wrote, in the same order; reading past the end throws.</summary>
	public class NetworkReader
	{
		const int MaxStringLength = 1024 * 32;
		readonly byte[] m_Buffer;
		readonly int m_Length;
		int m_Position;

		public NetworkReader() : this(new byte[0]) { }
		public NetworkReader(byte[] buffer) { m_Buffer = buffer ?? new byte[0]; m_Length = m_Buffer.Length; }
		/// <summary>Reads the bytes the writer has written so far.</summary>
		public NetworkReader(NetworkWriter writer) { m_Buffer = writer.ToArray(); m_Length = m_Buffer.Length; }

		public uint Position => (uint)m_Position;
		public int Length => m_Length;
		public void SeekZero() => m_Position = 0;

		void Need(int count, string what)
		{
			if (m_Position + count > m_Length)
				throw new IndexOutOfRangeException("NetworkReader:" + what + " out of range:" + ToString());
		}
		ulong GetLE(int bytes, string what)
		{
			Need(bytes, what);
			ulong v = 0;
			for (int i = 0; i < bytes; i++) v |= (ulong)m_Buffer[m_Position++] << (8 * i);
			return v;
		}

		public byte ReadByte() { Need(1, "ReadByte"); return m_Buffer[m_Position++]; }
		public sbyte ReadSByte() => (sbyte)ReadByte();
		public bool ReadBoolean() => ReadByte() == 1;
		public short ReadInt16() => (short)GetLE(2, "ReadInt16");
		public ushort ReadUInt16() => (ushort)GetLE(2, "ReadUInt16");
		public int ReadInt32() => (int)GetLE(4, "ReadInt32");
		public uint ReadUInt32() => (uint)GetLE(4, "ReadUInt32");
		public long ReadInt64() => (long)GetLE(8, "ReadInt64");
		public ulong ReadUInt64() => GetLE(8, "ReadUInt64");
		public float ReadSingle() => BitConverter.UInt32BitsToSingle((uint)GetLE(4, "ReadSingle"));
		public double ReadDouble() => BitConverter.UInt64BitsToDouble(GetLE(8, "ReadDouble"));

		public uint ReadPackedUInt32()
		{
			byte a0 = ReadByte();
			if (a0 <= 240) return a0;
			if (a0 <= 248) return 240 + 256u * (uint)(a0 - 241) + ReadByte();
			if (a0 == 249) { uint hi = ReadByte(); return 2288 + 256u * hi + ReadByte(); }
			if (a0 == 250) return (uint)GetLE(3, "ReadPackedUInt32");
			if (a0 == 251) return (uint)GetLE(4, "ReadPackedUInt32");
			throw new IndexOutOfRangeException("ReadPackedUInt32() failure: " + a0);
		}

		public ulong ReadPackedUInt64()
		{
			byte a0 = ReadByte();
			if (a0 <= 240) return a0;
			if (a0 <= 248) return 240 + 256ul * (ulong)(a0 - 241) + ReadByte();
			if (a0 == 249) { ulong hi = ReadByte(); return 2288 + 256ul * hi + ReadByte(); }
			return GetLE(a0 - 247, "ReadPackedUInt64");
		}

		public string ReadString()
		{
			ushort count = ReadUInt16();
			if (count == 0) return "";
			if (count >= MaxStringLength) throw new IndexOutOfRangeException("ReadString() too long: " + count);
			Need(count, "ReadString");
			string s = Encoding.UTF8.GetString(m_Buffer, m_Position, count);
			m_Position += count;
			return s;
		}

		public byte[] ReadBytes(int count)
		{
			if (count < 0) throw new IndexOutOfRangeException("NetworkReader ReadBytes " + count);
			Need(count, "ReadBytes");
			var bytes = new byte[count];
			Array.Copy(m_Buffer, m_Position, bytes, 0, count);
			m_Position += count;
			return bytes;
		}
		/// <summary>Reads what WriteBytesAndSize wrote; a count of 0 gives an empty array.</summary>
		public byte[] ReadBytesAndSize()
		{
			ushort count = ReadUInt16();
			return count == 0 ? new byte[0] : ReadBytes(count);
		}

		public Vector2 ReadVector2() => new Vector2(ReadSingle(), ReadSingle());
		public Vector3 ReadVector3() => new Vector3(ReadSingle(), ReadSingle(), ReadSingle());
		public Quaternion ReadQuaternion() => new Quaternion(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle());
		public Color ReadColor() => new Color(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle());
		public Color32 ReadColor32() => new Color32(ReadByte(), ReadByte(), ReadByte(), ReadByte());

		public override string ToString() => "NetBuf sz:" + m_Length + " pos:" + m_Position;
	}
}
