/*
 * Static helpers that serialize SavedCharacter, ItemInfo and SavedItemInfo through UNET's
 * NetworkWriter and NetworkReader. Each writer emits fields in a fixed order, and the matching
 * reader must consume them in that same order, since the stream carries no field names. All arrays
 * share one shape: a ushort count, then each element, with ints sent as packed uint32 values. A
 * null array is written as count 0 and read back as an empty array, so null does not survive a
 * round trip.
 */
using System.Runtime.InteropServices;
using UnityEngine.Networking;

namespace Unity
{
    /// <summary>
    /// A summary of all the auto-generated serialization methods created by Unity
    /// </summary>
    [StructLayout(LayoutKind.Auto, CharSet=CharSet.Auto)]
    public class GeneratedNetworkCode
    {
        public static int[] _ReadArrayInt32_None(NetworkReader reader)
        {
            // The ushort prefix matches what _WriteArrayInt32_None writes, so a received array
            // holds at most 65535 elements.
            ushort count = reader.ReadUInt16();
            if (count == 0)
            {
                return new int[0];
            }
            int[] array = new int[count];
            for (int i = 0; i < count; i++)
            {
                // The writer cast each int to uint, and this cast restores the sign: -1 goes out
                // as 4294967295 and comes back as -1.
                array[i] = (int)reader.ReadPackedUInt32();
            }
            return array;
        }

        public static DranoDex.SavedCharacter _ReadSavedCharacter_None(NetworkReader reader)
        {
            // Object initializer assignments run top to bottom, so fields are read in exactly the
            // order _WriteSavedCharacter_None writes them.
            return new DranoDex.SavedCharacter
            {
                uniqueId = reader.ReadString(),
                modified = reader.ReadString(),
                charName = reader.ReadString(),
                teamName = reader.ReadString(),
                skinColor = reader.ReadColor(),
                hairColor = reader.ReadColor(),
                eyeColor = reader.ReadColor(),
                isBot = reader.ReadBoolean(),
                OutfitIds = _ReadArrayInt32_None(reader)
            };
        }

        public static void _WriteArrayInt32_None(NetworkWriter writer, int[] value)
        {
            if (value == null)
            {
                // A null array goes out as count 0, which the reader cannot tell apart from an
                // empty array.
                writer.Write((ushort)0);
                return;
            }
            writer.Write((ushort)value.Length);
            for (ushort i = 0; i < value.Length; i += 1)
            {
                writer.WritePackedUInt32((uint)value[i]);
            }
        }

        public static void _WriteSavedCharacter_None(NetworkWriter writer, DranoDex.SavedCharacter value)
        {
            // Keep this sequence in step with the initializer in _ReadSavedCharacter_None;
            // reordering either side shifts every later field.
            writer.Write(value.uniqueId);
            writer.Write(value.modified);
            writer.Write(value.charName);
            writer.Write(value.teamName);
            writer.Write(value.skinColor);
            writer.Write(value.hairColor);
            writer.Write(value.eyeColor);
            writer.Write(value.isBot);
            _WriteArrayInt32_None(writer, value.OutfitIds);
        }

        public static DranoDex.ItemInfo _ReadItemInfo_None(NetworkReader reader)
        {
            // The field order mirrors _WriteItemInfo_None. MaxCount and Count travel as packed
            // uint32 values and are cast back to int.
            return new DranoDex.ItemInfo
            {
                Consumable = reader.ReadBoolean(),
                MaxCount = (int)reader.ReadPackedUInt32(),
                Count = (int)reader.ReadPackedUInt32(),
                ButtonIcon = reader.ReadString(),
                AutoConsume = reader.ReadBoolean(),
                FillToMax = reader.ReadBoolean()
            };
        }

        public static DranoDex.ItemInfo[] _ReadArrayItemInfo_None(NetworkReader reader)
        {
            ushort count = reader.ReadUInt16();
            if (count == 0)
            {
                return new DranoDex.ItemInfo[0];
            }
            DranoDex.ItemInfo[] array = new DranoDex.ItemInfo[count];
            for (int i = 0; i < count; i++)
            {
                // Each element is read with _ReadItemInfo_None, which consumes all six of its
                // fields before the next element begins.
                array[i] = _ReadItemInfo_None(reader);
            }
            return array;
        }

        public static DranoDex.SavedItemInfo _ReadSavedItemInfo_None(NetworkReader reader)
        {
            return new DranoDex.SavedItemInfo
            {
                data = _ReadArrayItemInfo_None(reader)
            };
        }

        public static void _WriteItemInfo_None(NetworkWriter writer, DranoDex.ItemInfo value)
        {
            writer.Write(value.Consumable);
            writer.WritePackedUInt32((uint)value.MaxCount);
            writer.WritePackedUInt32((uint)value.Count);
            writer.Write(value.ButtonIcon);
            writer.Write(value.AutoConsume);
            writer.Write(value.FillToMax);
        }

        public static void _WriteArrayItemInfo_None(NetworkWriter writer, DranoDex.ItemInfo[] value)
        {
            if (value == null)
            {
                writer.Write((ushort)0);
                return;
            }
            writer.Write((ushort)value.Length);
            for (ushort i = 0; i < value.Length; i += 1)
            {
                _WriteItemInfo_None(writer, value[i]);
            }
        }

        public static void _WriteSavedItemInfo_None(NetworkWriter writer, DranoDex.SavedItemInfo value)
        {
            // SavedItemInfo carries only its data array, so its wire form is just the array's
            // count followed by its elements.
            _WriteArrayItemInfo_None(writer, value.data);
        }
    }
}
