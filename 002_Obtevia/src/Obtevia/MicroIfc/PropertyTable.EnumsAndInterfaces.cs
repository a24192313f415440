/*
 * Declares the enums and interfaces shared by the property table: bucket kinds, merge and insert
 * outcomes, and the contracts for diff buckets, state buckets, packed values and binary
 * serialization. Diff buckets tag each entry with a ModificationEnum, while state buckets hold
 * plain values; both are keyed by a QGuid and a FullPropertyPathId. IPacked links unpacked values
 * to their id-based form through Deduplication.Buckets and reports the ids it uses into
 * Deduplication.References, which is what keeps those ids alive through garbage collection.
 */
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System;
using Obtevia.Units;

namespace Obtevia.MicroIfc
{
    public static partial class PropertyTable
    {
        /// <summary>
        /// Value 9 is unused, and the list kinds occupy 64 and up, apart from the scalar kinds
        /// below 64.
        /// </summary>
        public enum BucketEnum : byte
        {
            Null = 0,

            Boolean = 1,
            Double = 2,
            Integer = 3,
            Logical = 4,
            String = 5,
            Select = 6,
            ComplexNumber = 7,
            CompoundPlaneAngle = 8,
            CompactString = 10,

            ListBoolean = 64,
            ListDouble = 65,
            ListInteger = 66,
            ListSelect = 67,
            ListString = 68
        }

        /// <summary>
        /// ForbidConflict shares the value 0 with KeepNone, so the two cannot be told apart at run
        /// time and cannot both appear as cases in one switch.
        /// </summary>
        public enum MergeConflictResolution
        {
            KeepNone,
            KeepLeft,
            KeepRight,
            /// <summary>Keeps neither side: a conflict is an error.</summary>
            ForbidConflict = KeepNone,
        }

        /// <summary>
        /// Null is the zero value, so a default Result means no outcome. SuccessExists and
        /// FailExistsButUnequal separate an equal existing entry from a differing one.
        /// </summary>
        public enum Result : byte
        {
            Null = 0,

            SuccessExists = 1,
            SuccessAdded = 2,
            SuccessOverwrite = 3,
            FailExistsButUnequal = 4
        }

        public interface IModifiableDiffBucket<T> : IReadOnlyDiffBucket<T> where T : struct, IEquatable<T>
        {
            void Add(QGuid guid, FullPropertyPathId fppId, ModificationEnum modification, T data);
            void InsertOrOverwrite(QGuid guid, FullPropertyPathId fppId, ModificationEnum modification, T data);
            void Import(QGuid guid, FullPropertyPathId fppId, T data);
            void Import(IList<QGuid> guids, FullPropertyPathId fppId, T data);
            bool Remove(QGuid guid, FullPropertyPathId fppId);
        }

        private interface IModifiableStateBucket<T> : IReadOnlyStateBucket<T> where T : struct, IEquatable<T>
        {
            Result TryInsert(QGuid guid, FullPropertyPathId fppId, T novel);
            Result InsertOrOverwrite(QGuid guid, FullPropertyPathId fppId, T novel, out T original);
            bool Remove(QGuid guid, FullPropertyPathId fppId);
            bool TryGetAndRemove(QGuid guid, FullPropertyPathId fppId, out T data);
        }

        public interface IReadOnlyDiffBucket<T> where T : struct, IEquatable<T>
        {
            BucketEnum Bucket { get; }
            int Count { get; }
            bool ContainsData(QGuid guid, FullPropertyPathId fppId);
            bool TryGetValue(QGuid guid, FullPropertyPathId fppId, out ModificationEnum modification, out T data);
            IEnumerable<(FullPropertyPathId fppId, ModificationEnum modification)> GetAllPaths(QGuid guid);
            IEnumerable<(QGuid guid, FullPropertyPathId fppId, ModificationEnum modification, T data)> GetEnumerator();
            IEnumerable<(QGuid guid, FullPropertyPathId fppId, ModificationEnum modification)> GetModifications();
        }

        public interface IReadOnlyStateBucket<T> where T : struct, IEquatable<T>
        {
            BucketEnum Bucket { get; }
            int Count { get; }
            bool ContainsData(QGuid guid, FullPropertyPathId fppId);
            bool TryGetValue(QGuid guid, FullPropertyPathId fppId, out T data);
            IEnumerable<(QGuid guid, FullPropertyPathId fppId)> GetAllKeys();
            IEnumerable<(QGuid guid, FullPropertyPathId fppId)> GetAllKeys(T data);
            IEnumerable<FullPropertyPathId> GetAllPaths(QGuid guid);
            IEnumerable<(QGuid guid, FullPropertyPathId fppId, T data)> GetEnumerator();
            IEnumerable<(FullPropertyPathId fppId, T data)> GetAllProperties(QGuid guid);
            IEnumerable<(T, IEnumerable<(QGuid, FullPropertyPathId)>)> GetValueGroupedEnumerator();
        }

        /// <summary>
        /// AddReferences must record every id a packed value holds. An id left out is purged by
        /// Buckets.GarbageCollect, after which resolving it through the Get methods throws.
        /// </summary>
        private interface IPacked<Torig, Tref>
            where Torig : struct
            where Tref : struct
        {
            void AddReferences(Deduplication.References references);
            Torig Unpack(Deduplication.Buckets buckets);
            Tref Pack(Torig unpacked, Deduplication.Buckets buckets);
            bool ImmutableTryPack(Torig unpacked, Deduplication.Buckets buckets, out Tref packed);
            bool HasValue { get; }
        }

        /// <summary>
        /// Deserialize is an instance method that returns a new value, so Map&lt;T&gt; calls it on
        /// default(T); in the wrappers shown, the receiver's own fields play no part.
        /// </summary>
        public interface IFixedSerializable<T> where T : struct
        {
            void Serialize(BinaryWriter writer);

            T Deserialize(BinaryReader reader);
        }

        /// <summary>
        /// Unlike IFixedSerializable, table data takes Widths, so that stored ids are written and
        /// read at each map's width.
        /// </summary>
        private interface ITableData<T> where T : struct
        {
            void Serialize(BinaryWriter writer, Deduplication.Widths widths);
            T Deserialize(BinaryReader reader, Deduplication.Widths widths);
        }
    }
}
