/*
 * Round-trips add/remove/change sets in binary as three count-prefixed sections, in the order
 * Added, Removed, Changed. The same order is used for reading, with a serializer chosen per
 * element type. The public wrappers fix the serializer to QGuid or MeasureType, and a boolean
 * modification is stored as a single flag.
 */
using Obtevia.Units;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Obtevia
{
    public static class DataModificationExtensions
    {
        public static AddRemoveChange<QGuid> ReadQGuidModifications(this BinaryReader reader) => Read<QGuid>(reader, QGuidSerializer.Instance);

        public static AddRemoveChange<MeasureType> ReadMeasureTypeModifications(this BinaryReader reader)=> Read<MeasureType>(reader, MeasureTypeSerializer.Instance);

        public static void Serialize(this AddRemoveChange<QGuid> me, BinaryWriter writer) => me.Serialize(writer, QGuidSerializer.Instance);

        public static void Serialize(this BooleanModification me, BinaryWriter writer) => writer.Write(me.Changed);

        /// <summary>
        /// The sections must be read in exactly the order Serialize writes them, or additions,
        /// removals and changes would be swapped.
        /// </summary>
        private static AddRemoveChange<T> Read<T>(BinaryReader reader, ISerializer<T> serializer)
        {
            var added = ReadValues(reader, serializer);
            var removed = ReadValues(reader, serializer);
            var changed = ReadValues(reader, serializer);

            return new AddRemoveChange<T>(added, removed, changed);
        }

        private static void Serialize<T>(this AddRemoveChange<T> me, BinaryWriter writer, ISerializer<T> serializer)
        {
            WriteValues(me.Added, writer, serializer);
            WriteValues(me.Removed, writer, serializer);
            WriteValues(me.Changed, writer, serializer);
        }

        private static HashSet<T> ReadValues<T>(BinaryReader reader, ISerializer<T> serializer)
        {
            int count = reader.ReadInt32();
            // An empty section comes back as null rather than as an empty set. A set written with
            // an empty Removed section, for example, reads back with Removed null.
            if (count == 0)
            {
                return null;
            }
            HashSet<T> set = new HashSet<T>();
            for (int i = 0; i < count; i++)
            {
                set.Add(serializer.FromBinary(reader));
            }
            return set;
        }

        private static void WriteValues<T>(IEnumerable<T> values, BinaryWriter writer, ISerializer<T> serializer)
        {
            // Count() walks the values once for the length and foreach walks them again, so both
            // passes must yield the same items.
            writer.Write(values.Count());
            foreach(var value in values)
            {
                serializer.ToBinary(value, writer);
            }
        }
    }
}
