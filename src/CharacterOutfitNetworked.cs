/*
 * Keeps one character's name, three colors and fourteen integer outfit choices in step between
 * server and clients through UNET SyncVars. Each Network-prefixed property stores its value
 * through SetSyncVar with its own bit, from 1 for the name up to 131072 for pelvis, so changing a
 * value marks that bit dirty. OnSerialize then sends either every field for a full snapshot, or
 * the dirty mask followed by only the flagged fields, and OnDeserialize reads them back. The
 * stream carries no field tags, so both methods must list the fields in the same order and test
 * the same bits.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;

public partial class CharacterOutfitNetworked : NetworkBehaviour
{
	/// <summary>
	/// Synced from server to clients; assign through NetworkcharName rather than the field so the
	/// change is flagged for sending.
	/// </summary>
	[SyncVar]
	public string charName;

	/// <summary>
	/// Each int is an outfit id for one slot. It is sent as a packed unsigned value and cast back,
	/// so a negative id survives the round trip: -1 goes out as 4294967295 and reads back as -1.
	/// </summary>
	[SyncVar]
	public int eyebrow;
	[SyncVar]
	public int eye;
	[SyncVar]
	public int mouth;
	[SyncVar]
	public int beard;
	[SyncVar]
	public int helmet;
	[SyncVar]
	public int glasses;
	[SyncVar]
	public int mask;
	[SyncVar]
	public int hair;
	[SyncVar]
	public int back;
	[SyncVar]
	public int legs;
	[SyncVar]
	public int armL;
	[SyncVar]
	public int armR;
	[SyncVar]
	public int torso;
	[SyncVar]
	public int pelvis;

	private void UNetVersion()
	{
	}

	/// <summary>
	/// The setter hands the value to SetSyncVar with dirty bit 1. The bit doubles for each later
	/// property (2, 4, 8, up to 131072), one bit per field, and that bit is what OnSerialize and
	/// OnDeserialize test.
	/// </summary>
	public string NetworkcharName
	{
		get
		{
			return this.charName;
		}
		[param: In]
		set
		{
			base.SetSyncVar<string>(value, ref this.charName, 1U);
		}
	}

	/// <summary>
	/// Wraps skinColor with bit 2. The hair and eye colors that follow take bits 4 and 8.
	/// </summary>
	public Color NetworkskinColor
	{
		get
		{
			return this.skinColor;
		}
		[param: In]
		set
		{
			base.SetSyncVar<Color>(value, ref this.skinColor, 2U);
		}
	}

	public Color NetworkhairColor
	{
		get
		{
			return this.hairColor;
		}
		[param: In]
		set
		{
			base.SetSyncVar<Color>(value, ref this.hairColor, 4U);
		}
	}

	public Color NetworkeyeColor
	{
		get
		{
			return this.eyeColor;
		}
		[param: In]
		set
		{
			base.SetSyncVar<Color>(value, ref this.eyeColor, 8U);
		}
	}

	public int Networkeyebrow
	{
		get
		{
			return this.eyebrow;
		}
		[param: In]
		set
		{
			base.SetSyncVar<int>(value, ref this.eyebrow, 16U);
		}
	}

	public int Networkeye
	{
		get
		{
			return this.eye;
		}
		[param: In]
		set
		{
			base.SetSyncVar<int>(value, ref this.eye, 32U);
		}
	}

	public int Networkmouth
	{
		get
		{
			return this.mouth;
		}
		[param: In]
		set
		{
			base.SetSyncVar<int>(value, ref this.mouth, 64U);
		}
	}

	public int Networkbeard
	{
		get
		{
			return this.beard;
		}
		[param: In]
		set
		{
			base.SetSyncVar<int>(value, ref this.beard, 128U);
		}
	}

	public int Networkhelmet
	{
		get
		{
			return this.helmet;
		}
		[param: In]
		set
		{
			base.SetSyncVar<int>(value, ref this.helmet, 256U);
		}
	}

	public int Networkglasses
	{
		get
		{
			return this.glasses;
		}
		[param: In]
		set
		{
			base.SetSyncVar<int>(value, ref this.glasses, 512U);
		}
	}

	public int Networkmask
	{
		get
		{
			return this.mask;
		}
		[param: In]
		set
		{
			base.SetSyncVar<int>(value, ref this.mask, 1024U);
		}
	}

	public int Networkhair
	{
		get
		{
			return this.hair;
		}
		[param: In]
		set
		{
			base.SetSyncVar<int>(value, ref this.hair, 2048U);
		}
	}

	public int Networkback
	{
		get
		{
			return this.back;
		}
		[param: In]
		set
		{
			base.SetSyncVar<int>(value, ref this.back, 4096U);
		}
	}

	public int Networklegs
	{
		get
		{
			return this.legs;
		}
		[param: In]
		set
		{
			base.SetSyncVar<int>(value, ref this.legs, 8192U);
		}
	}

	public int NetworkarmL
	{
		get
		{
			return this.armL;
		}
		[param: In]
		set
		{
			base.SetSyncVar<int>(value, ref this.armL, 16384U);
		}
	}

	public int NetworkarmR
	{
		get
		{
			return this.armR;
		}
		[param: In]
		set
		{
			base.SetSyncVar<int>(value, ref this.armR, 32768U);
		}
	}

	public int Networktorso
	{
		get
		{
			return this.torso;
		}
		[param: In]
		set
		{
			base.SetSyncVar<int>(value, ref this.torso, 65536U);
		}
	}

	public int Networkpelvis
	{
		get
		{
			return this.pelvis;
		}
		[param: In]
		set
		{
			base.SetSyncVar<int>(value, ref this.pelvis, 131072U);
		}
	}

	/// <summary>
	/// With forceAll set, for a full snapshot, every field is written unconditionally in a fixed
	/// order, and the method reports that data was written.
	/// </summary>
	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		if (forceAll)
		{
			writer.Write(this.charName);
			// Colors are written whole with the writer's Color overload and read back with
			// ReadColor.
			writer.Write(this.skinColor);
			writer.Write(this.hairColor);
			writer.Write(this.eyeColor);
			// Ints go through WritePackedUInt32, which uses fewer bytes for small values. The read
			// side undoes this with ReadPackedUInt32 and a cast to int.
			writer.WritePackedUInt32((uint)this.eyebrow);
			writer.WritePackedUInt32((uint)this.eye);
			writer.WritePackedUInt32((uint)this.mouth);
			writer.WritePackedUInt32((uint)this.beard);
			writer.WritePackedUInt32((uint)this.helmet);
			writer.WritePackedUInt32((uint)this.glasses);
			writer.WritePackedUInt32((uint)this.mask);
			writer.WritePackedUInt32((uint)this.hair);
			writer.WritePackedUInt32((uint)this.back);
			writer.WritePackedUInt32((uint)this.legs);
			writer.WritePackedUInt32((uint)this.armL);
			writer.WritePackedUInt32((uint)this.armR);
			writer.WritePackedUInt32((uint)this.torso);
			writer.WritePackedUInt32((uint)this.pelvis);
			return true;
		}
		// Tracks whether the mask has been written yet, so it goes out exactly once and ahead of
		// the first changed field.
		bool wroteDirtyMask = false;
		// Each block writes its field only when its bit is set, in ascending bit order. Example:
		// if only eye and mouth changed, the dirty bits are 32 + 64 = 96, so the stream is 96,
		// then eye, then mouth.
		if ((this.syncVarDirtyBits & 1U) != 0U)
		{
			if (!wroteDirtyMask)
			{
				writer.WritePackedUInt32(this.syncVarDirtyBits);
				wroteDirtyMask = true;
			}
			writer.Write(this.charName);
		}
		if ((this.syncVarDirtyBits & 2U) != 0U)
		{
			if (!wroteDirtyMask)
			{
				writer.WritePackedUInt32(this.syncVarDirtyBits);
				wroteDirtyMask = true;
			}
			writer.Write(this.skinColor);
		}
		if ((this.syncVarDirtyBits & 4U) != 0U)
		{
			if (!wroteDirtyMask)
			{
				writer.WritePackedUInt32(this.syncVarDirtyBits);
				wroteDirtyMask = true;
			}
			writer.Write(this.hairColor);
		}
		if ((this.syncVarDirtyBits & 8U) != 0U)
		{
			if (!wroteDirtyMask)
			{
				writer.WritePackedUInt32(this.syncVarDirtyBits);
				wroteDirtyMask = true;
			}
			writer.Write(this.eyeColor);
		}
		if ((this.syncVarDirtyBits & 16U) != 0U)
		{
			if (!wroteDirtyMask)
			{
				writer.WritePackedUInt32(this.syncVarDirtyBits);
				wroteDirtyMask = true;
			}
			writer.WritePackedUInt32((uint)this.eyebrow);
		}
		if ((this.syncVarDirtyBits & 32U) != 0U)
		{
			if (!wroteDirtyMask)
			{
				writer.WritePackedUInt32(this.syncVarDirtyBits);
				wroteDirtyMask = true;
			}
			writer.WritePackedUInt32((uint)this.eye);
		}
		if ((this.syncVarDirtyBits & 64U) != 0U)
		{
			if (!wroteDirtyMask)
			{
				writer.WritePackedUInt32(this.syncVarDirtyBits);
				wroteDirtyMask = true;
			}
			writer.WritePackedUInt32((uint)this.mouth);
		}
		if ((this.syncVarDirtyBits & 128U) != 0U)
		{
			if (!wroteDirtyMask)
			{
				writer.WritePackedUInt32(this.syncVarDirtyBits);
				wroteDirtyMask = true;
			}
			writer.WritePackedUInt32((uint)this.beard);
		}
		if ((this.syncVarDirtyBits & 256U) != 0U)
		{
			if (!wroteDirtyMask)
			{
				writer.WritePackedUInt32(this.syncVarDirtyBits);
				wroteDirtyMask = true;
			}
			writer.WritePackedUInt32((uint)this.helmet);
		}
		if ((this.syncVarDirtyBits & 512U) != 0U)
		{
			if (!wroteDirtyMask)
			{
				writer.WritePackedUInt32(this.syncVarDirtyBits);
				wroteDirtyMask = true;
			}
			writer.WritePackedUInt32((uint)this.glasses);
		}
		if ((this.syncVarDirtyBits & 1024U) != 0U)
		{
			if (!wroteDirtyMask)
			{
				writer.WritePackedUInt32(this.syncVarDirtyBits);
				wroteDirtyMask = true;
			}
			writer.WritePackedUInt32((uint)this.mask);
		}
		if ((this.syncVarDirtyBits & 2048U) != 0U)
		{
			if (!wroteDirtyMask)
			{
				writer.WritePackedUInt32(this.syncVarDirtyBits);
				wroteDirtyMask = true;
			}
			writer.WritePackedUInt32((uint)this.hair);
		}
		if ((this.syncVarDirtyBits & 4096U) != 0U)
		{
			if (!wroteDirtyMask)
			{
				writer.WritePackedUInt32(this.syncVarDirtyBits);
				wroteDirtyMask = true;
			}
			writer.WritePackedUInt32((uint)this.back);
		}
		if ((this.syncVarDirtyBits & 8192U) != 0U)
		{
			if (!wroteDirtyMask)
			{
				writer.WritePackedUInt32(this.syncVarDirtyBits);
				wroteDirtyMask = true;
			}
			writer.WritePackedUInt32((uint)this.legs);
		}
		if ((this.syncVarDirtyBits & 16384U) != 0U)
		{
			if (!wroteDirtyMask)
			{
				writer.WritePackedUInt32(this.syncVarDirtyBits);
				wroteDirtyMask = true;
			}
			writer.WritePackedUInt32((uint)this.armL);
		}
		if ((this.syncVarDirtyBits & 32768U) != 0U)
		{
			if (!wroteDirtyMask)
			{
				writer.WritePackedUInt32(this.syncVarDirtyBits);
				wroteDirtyMask = true;
			}
			writer.WritePackedUInt32((uint)this.armR);
		}
		if ((this.syncVarDirtyBits & 65536U) != 0U)
		{
			if (!wroteDirtyMask)
			{
				writer.WritePackedUInt32(this.syncVarDirtyBits);
				wroteDirtyMask = true;
			}
			writer.WritePackedUInt32((uint)this.torso);
		}
		if ((this.syncVarDirtyBits & 131072U) != 0U)
		{
			if (!wroteDirtyMask)
			{
				writer.WritePackedUInt32(this.syncVarDirtyBits);
				wroteDirtyMask = true;
			}
			writer.WritePackedUInt32((uint)this.pelvis);
		}
		// With nothing dirty, a zero mask is still written so the reader always finds a mask to
		// consume. Returning false reports that no field changed.
		if (!wroteDirtyMask)
		{
			writer.WritePackedUInt32(this.syncVarDirtyBits);
		}
		return wroteDirtyMask;
	}

	/// <summary>
	/// initialState mirrors forceAll on the sending side. It means a full snapshot in the same
	/// field order; otherwise the data is a mask plus the flagged fields.
	/// </summary>
	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		if (initialState)
		{
			// Fields are assigned directly instead of through the Network properties, so applying
			// received values marks nothing dirty on this side.
			this.charName = reader.ReadString();
			this.skinColor = reader.ReadColor();
			this.hairColor = reader.ReadColor();
			this.eyeColor = reader.ReadColor();
			this.eyebrow = (int)reader.ReadPackedUInt32();
			this.eye = (int)reader.ReadPackedUInt32();
			this.mouth = (int)reader.ReadPackedUInt32();
			this.beard = (int)reader.ReadPackedUInt32();
			this.helmet = (int)reader.ReadPackedUInt32();
			this.glasses = (int)reader.ReadPackedUInt32();
			this.mask = (int)reader.ReadPackedUInt32();
			this.hair = (int)reader.ReadPackedUInt32();
			this.back = (int)reader.ReadPackedUInt32();
			this.legs = (int)reader.ReadPackedUInt32();
			this.armL = (int)reader.ReadPackedUInt32();
			this.armR = (int)reader.ReadPackedUInt32();
			this.torso = (int)reader.ReadPackedUInt32();
			this.pelvis = (int)reader.ReadPackedUInt32();
			return;
		}
		// The mask is read first, and each set bit consumes one value in the same ascending order
		// the writer used. With mask 96, eye and then mouth are read, and every other field keeps
		// its current value.
		int dirtyMask = (int)reader.ReadPackedUInt32();
		if ((dirtyMask & 1) != 0)
		{
			this.charName = reader.ReadString();
		}
		if ((dirtyMask & 2) != 0)
		{
			this.skinColor = reader.ReadColor();
		}
		if ((dirtyMask & 4) != 0)
		{
			this.hairColor = reader.ReadColor();
		}
		if ((dirtyMask & 8) != 0)
		{
			this.eyeColor = reader.ReadColor();
		}
		if ((dirtyMask & 16) != 0)
		{
			// From here on each id is read as a packed uint and cast to int, undoing the cast made
			// in OnSerialize.
			this.eyebrow = (int)reader.ReadPackedUInt32();
		}
		if ((dirtyMask & 32) != 0)
		{
			this.eye = (int)reader.ReadPackedUInt32();
		}
		if ((dirtyMask & 64) != 0)
		{
			this.mouth = (int)reader.ReadPackedUInt32();
		}
		if ((dirtyMask & 128) != 0)
		{
			this.beard = (int)reader.ReadPackedUInt32();
		}
		if ((dirtyMask & 256) != 0)
		{
			this.helmet = (int)reader.ReadPackedUInt32();
		}
		if ((dirtyMask & 512) != 0)
		{
			this.glasses = (int)reader.ReadPackedUInt32();
		}
		if ((dirtyMask & 1024) != 0)
		{
			this.mask = (int)reader.ReadPackedUInt32();
		}
		if ((dirtyMask & 2048) != 0)
		{
			this.hair = (int)reader.ReadPackedUInt32();
		}
		if ((dirtyMask & 4096) != 0)
		{
			this.back = (int)reader.ReadPackedUInt32();
		}
		if ((dirtyMask & 8192) != 0)
		{
			this.legs = (int)reader.ReadPackedUInt32();
		}
		if ((dirtyMask & 16384) != 0)
		{
			this.armL = (int)reader.ReadPackedUInt32();
		}
		if ((dirtyMask & 32768) != 0)
		{
			this.armR = (int)reader.ReadPackedUInt32();
		}
		if ((dirtyMask & 65536) != 0)
		{
			this.torso = (int)reader.ReadPackedUInt32();
		}
		if ((dirtyMask & 131072) != 0)
		{
			this.pelvis = (int)reader.ReadPackedUInt32();
		}
	}
}
