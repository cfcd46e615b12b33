// Stands in for Unity's UNET high-level API (namespace UnityEngine.Networking): NetworkBehaviour with
// its SyncVar dirty bits, the SyncVar/ClientRpc/Command attributes, NetworkWriter/NetworkReader (which
// really encode into a byte buffer, with UNET's packed-integer scheme), NetworkServer.Spawn and
// NetworkManager. A match runs in one process: the hosting side is server and local client at once, so
// every spawned object is isServer and isLocalPlayer, and a ClientRpc or Command runs at once.
using System;
using System.Text;

namespace UnityEngine.Networking
{
	/// <summary>Marks a field replicated from server to clients.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class SyncVarAttribute : Attribute { }

	/// <summary>A method the server calls to run on every client (here: runs at once).</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class ClientRpcAttribute : Attribute { }

	/// <summary>A method a client calls to run on the server (here: runs at once).</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class CommandAttribute : Attribute { }

	/// <summary>A script on a networked object. Not spawned, it is neither server nor client (a local game).</summary>
	public class NetworkBehaviour : MonoBehaviour
	{
		uint m_SyncVarDirtyBits;
		bool m_IsServer, m_IsLocalPlayer;

		/// <summary>True once the object is spawned on the hosting side.</summary>
		public bool isServer => m_IsServer;
		/// <summary>True once spawned: every player of a one-process match is local to the host.</summary>
		public bool isLocalPlayer => m_IsLocalPlayer;

		/// <summary>The SyncVars changed since the last ClearAllDirtyBits, one bit per SyncVar.</summary>
		public uint syncVarDirtyBits => m_SyncVarDirtyBits;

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

		internal void MarkSpawned()
		{
			m_IsServer = m_IsLocalPlayer = true;
		}

		// A copy of a spawned object is a fresh, unspawned object (as in Unity).
		internal override void OnCloned(Component source)
		{
			m_IsServer = m_IsLocalPlayer = false;
			m_SyncVarDirtyBits = 0;
		}
	}

	/// <summary>The server side. Spawn makes an object live on the host, which is server and local client.</summary>
	public static class NetworkServer
	{
		/// <summary>Marks every NetworkBehaviour of obj (and its children) as server and local player.</summary>
		public static void Spawn(GameObject obj)
		{
			foreach (NetworkBehaviour nb in obj.GetComponentsInChildren<NetworkBehaviour>(true)) nb.MarkSpawned();
		}
	}

	/// <summary>The component that runs a networked game. The lobby builds on it.</summary>
	public class NetworkManager : MonoBehaviour
	{
		public int networkPort = 7777;
	}

	/// <summary>Serializes values into a growing byte buffer, in UNET's formats (little-endian numbers,
	/// strings as a ushort UTF-8 byte count then the bytes, packed variable-length integers).</summary>
	public class NetworkWriter
	{
		byte[] m_Buffer = new byte[64];
		int m_Position;

		/// <summary>A copy of the bytes written.</summary>
		public byte[] ToArray()
		{
			var copy = new byte[m_Position];
			Array.Copy(m_Buffer, copy, m_Position);
			return copy;
		}

		void Put(byte b)
		{
			if (m_Position == m_Buffer.Length) Array.Resize(ref m_Buffer, m_Buffer.Length * 2);
			m_Buffer[m_Position++] = b;
		}
		void PutLE(uint value, int bytes)
		{
			for (int i = 0; i < bytes; i++) Put((byte)(value >> (8 * i)));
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

		public void Write(bool value) => Put(value ? (byte)1 : (byte)0);
		public void Write(ushort value) => PutLE(value, 2);
		public void Write(float value) => PutLE(BitConverter.SingleToUInt32Bits(value), 4);
		public void Write(Color value) { Write(value.r); Write(value.g); Write(value.b); Write(value.a); }

		/// <summary>A ushort byte count then the UTF-8 bytes; null is written as an empty string.</summary>
		public void Write(string value)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(value ?? "");
			Write((ushort)bytes.Length);
			foreach (byte b in bytes) Put(b);
		}
	}

	/// <summary>Reads what a NetworkWriter wrote, in the same order; reading past the end throws.</summary>
	public class NetworkReader
	{
		readonly byte[] m_Buffer;
		int m_Position;

		public NetworkReader(byte[] buffer) { m_Buffer = buffer; }

		public byte ReadByte()
		{
			if (m_Position >= m_Buffer.Length) throw new IndexOutOfRangeException("NetworkReader:ReadByte out of range: NetBuf sz:" + m_Buffer.Length);
			return m_Buffer[m_Position++];
		}
		uint GetLE(int bytes)
		{
			uint v = 0;
			for (int i = 0; i < bytes; i++) v |= (uint)ReadByte() << (8 * i);
			return v;
		}

		public bool ReadBoolean() => ReadByte() == 1;
		public ushort ReadUInt16() => (ushort)GetLE(2);
		public float ReadSingle() => BitConverter.UInt32BitsToSingle(GetLE(4));
		public Color ReadColor() => new Color(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle());

		public uint ReadPackedUInt32()
		{
			byte a0 = ReadByte();
			if (a0 <= 240) return a0;
			if (a0 <= 248) return 240 + 256u * (uint)(a0 - 241) + ReadByte();
			if (a0 == 249) { uint hi = ReadByte(); return 2288 + 256u * hi + ReadByte(); }
			if (a0 == 250) return GetLE(3);
			if (a0 == 251) return GetLE(4);
			throw new IndexOutOfRangeException("ReadPackedUInt32() failure: " + a0);
		}

		public string ReadString()
		{
			ushort count = ReadUInt16();
			byte[] bytes = new byte[count];
			for (int i = 0; i < count; i++) bytes[i] = ReadByte();
			return Encoding.UTF8.GetString(bytes);
		}
	}
}
