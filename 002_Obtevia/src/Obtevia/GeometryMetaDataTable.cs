/*
 * Keeps two libraries of geometry metadata, axis curve sets and layer usage parameters, each
 * reached from QGuid keys through a mapping onto library items. Modifications between two tables
 * come from comparing their mappings. Applying a modification unregisters removed guids, copies
 * added or changed items into this table (reusing equivalent items already present), and then
 * prunes items that no guid maps to anymore. Conflicts between two modification sets are found for
 * each library separately. The binary form is a version number, both libraries, then both
 * mappings, and reading must follow exactly that order.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Obtevia.Library;
using OblaVio.MathUtilities;

namespace Obtevia
{
    /// <summary>
    /// Several guids can map to one library item, because copies reuse an existing equivalent item
    /// instead of adding a duplicate.
    /// </summary>
    public class GeometryMetaDataTable : MasterDataSegment<GeometryMetaDataModifications>, ILibraryHolder, IAsyncBinarySerializable
    {
        public const string FILE_NAME = "GeometryMetaDataTable.bin";
        /// <summary>
        /// Written first by Serialize and checked by ReadAndFill; a stream with any other value is
        /// rejected.
        /// </summary>
        public const ushort CURRENT_FILE_VERSION = 1;
        /// <summary>
        /// Holds the axis items themselves; AxisMapping, built over this library in the
        /// constructor, resolves guids to them.
        /// </summary>
        protected readonly LibraryBase<AxisMetaData, GeometryMetaDataTable> AxisData;
        protected readonly LibraryBase<LayerUsageMetaData, GeometryMetaDataTable> LayerUsageData;
        /// <summary>
        /// The guid-to-item maps are what Compare, GetConflicts and RemoveUnreferenced work on;
        /// library items no guid reaches are pruned.
        /// </summary>
        protected readonly LibraryMapping<QGuid, AxisMetaData, GeometryMetaDataTable> AxisMapping;
        protected readonly LibraryMapping<QGuid, LayerUsageMetaData, GeometryMetaDataTable> LayerUsageMapping;

        /// <summary>
        /// Applies a modification set and returns its inverse for undo. The inverse pairs a clone
        /// of the current data for the removed and changed guids with the inverted modification
        /// sets, so applying it restores the previous mapping.
        /// </summary>
        public override async Task<GeometryMetaDataModifications> ApplyModification(GeometryMetaDataModifications modificationsWithData)
        {
            // ModificationData must be a MutableGeometryMetaDataTable here, otherwise the cast
            // throws InvalidCastException.
            var modTable = (MutableGeometryMetaDataTable)modificationsWithData.ModificationData;

            // Cloned before any change so the clone still holds the old data of every guid that is
            // about to be removed or replaced.
            var filteredClone = FilteredClone(
                modificationsWithData.AxisModifications.Removed
                    .Concat(modificationsWithData.AxisModifications.Changed)
                    .Concat(modificationsWithData.LayerUsageModifications.Removed)
                    .Concat(modificationsWithData.LayerUsageModifications.Changed)
            );

            // Removing a guid only drops its mapping; the item itself is left for
            // RemoveUnreferenced, because other guids may still map to it.
            foreach (var id in modificationsWithData.AxisModifications.Removed)
            {
                AxisMapping.UnregisterExternalReference(id);
            }

            foreach (var id in modificationsWithData.LayerUsageModifications.Removed)
            {
                LayerUsageMapping.UnregisterExternalReference(id);
            }

            // AddCopyTo returns an equivalent item already in this table or creates a new one, so
            // identical axis data is stored once however many guids use it.
            foreach (var id in modificationsWithData.AxisModifications.AddedOrChanged)
            {
                var data = modTable.GetAxisData(id).AddCopyTo(this);
                AxisMapping.RegisterExternalReference(data, id);
            }

            foreach (var id in modificationsWithData.LayerUsageModifications.AddedOrChanged)
            {
                var data = modTable.GetLayerUsageData(id).AddCopyTo(this);
                LayerUsageMapping.RegisterExternalReference(data, id);
            }

            // Built before pruning; the filtered clone is a separate table, so RemoveUnreferenced
            // on this table does not touch it.
            var result = new GeometryMetaDataModifications(filteredClone, modificationsWithData.AxisModifications.Invert(), modificationsWithData.LayerUsageModifications.Invert());
            // Drops items left without any mapping, for example the old item of a guid whose data
            // changed.
            RemoveUnreferenced();
            return result;
        }

        /// <summary>
        /// Each library is checked on its own, passing each side's modification set together with
        /// the mapping of that side's data. The two results are wrapped into one composite conflict
        /// object.
        /// </summary>
        public static GeometryMetaDataConflicts GetConflicts(GeometryMetaDataModifications modifications1, GeometryMetaDataModifications modifications2)
        {
            var axisConflicts = LibraryMapping<QGuid, AxisMetaData, GeometryMetaDataTable>.GetConflicts(
                modifications1.AxisModifications, modifications1.ModificationData.AxisMapping,
                modifications2.AxisModifications, modifications2.ModificationData.AxisMapping);

            var layerUsageConflicts = LibraryMapping<QGuid, LayerUsageMetaData, GeometryMetaDataTable>.GetConflicts(
                modifications1.LayerUsageModifications, modifications1.ModificationData.LayerUsageMapping,
                modifications2.LayerUsageModifications, modifications2.ModificationData.LayerUsageMapping);

            return new GeometryMetaDataConflicts(new Conflicts<QGuid>(axisConflicts), new Conflicts<QGuid>(layerUsageConflicts));
        }

        /// <summary>
        /// Computes the changes that turn `from` into `to` by comparing the mappings of each
        /// library, and keeps `to` as the data source so added or changed items can be fetched when
        /// the set is applied.
        /// </summary>
        public static GeometryMetaDataModifications Modifications(GeometryMetaDataTable from, GeometryMetaDataTable to)
        {
            var axisModifications = LibraryMapping<QGuid, AxisMetaData, GeometryMetaDataTable>.Compare(from.AxisMapping, to.AxisMapping);
            var layerUsageModifications = LibraryMapping<QGuid, LayerUsageMetaData, GeometryMetaDataTable>.Compare(from.LayerUsageMapping, to.LayerUsageMapping);

            return GeometryMetaDataModifications.CreateFromSource(to, axisModifications, layerUsageModifications);
        }

        /// <summary>
        /// Produces a new mutable table holding only the entries for the given guids.
        /// </summary>
        public MutableGeometryMetaDataTable FilteredClone(IEnumerable<QGuid> filter)
        {
            var result = new MutableGeometryMetaDataTable();
            result.ImportFrom(this, filter, false);
            return result;
        }

        /// <summary>
        /// The libraries must exist before the mappings, since each mapping is constructed over its
        /// library; the Create factories are used by the libraries to rebuild items when reading
        /// binary data.
        /// </summary>
        public GeometryMetaDataTable()
        {
            AxisData = new LibraryBase<AxisMetaData, GeometryMetaDataTable>(null, AxisMetaData.Create, this);
            LayerUsageData = new LibraryBase<LayerUsageMetaData, GeometryMetaDataTable>(null, LayerUsageMetaData.Create, this);
            AxisMapping = new LibraryMapping<QGuid, AxisMetaData, GeometryMetaDataTable>(
                AxisData, QGuidSerializer.Instance);
            LayerUsageMapping = new LibraryMapping<QGuid, LayerUsageMetaData, GeometryMetaDataTable>(
                LayerUsageData, QGuidSerializer.Instance);
        }

        /// <summary>
        /// Both the provider's stream and the reader are disposed once the table has been read.
        /// </summary>
        public static async Task<GeometryMetaDataTable> Load(ModelDataProvider modelDataProvider)
        {
            using (var data = await modelDataProvider.GeometryMetaData())
            using (var reader = new BinaryReader(data))
            {
                return Read(reader);
            }
        }

        /// <summary>
        /// Disposing the BinaryReader also closes the passed stream, so callers cannot reuse it
        /// afterwards.
        /// </summary>
        public static GeometryMetaDataTable Load(Stream binaryStream)
        {
            using (var reader = new BinaryReader(binaryStream))
            {
                return Read(reader);
            }
        }

        /// <summary>
        /// Leaves the reader open; the caller owns it.
        /// </summary>
        public static GeometryMetaDataTable Read(BinaryReader reader)
        {
            var result = new GeometryMetaDataTable();
            ReadAndFill(result, reader);
            return result;
        }

        /// <summary>
        /// Order must match ReadAndFill exactly: version, axis library, layer usage library, axis
        /// mapping, layer usage mapping.
        /// </summary>
        public void Serialize(BinaryWriter writer)
        {
            writer.Write(CURRENT_FILE_VERSION);
            AxisData.SerializeBinary(writer);
            LayerUsageData.SerializeBinary(writer);

            AxisMapping.SerializeBinary(writer);
            LayerUsageMapping.SerializeBinary(writer);
        }

        /// <summary>
        /// Looks up by library item id, not by external guid.
        /// </summary>
        public AxisMetaData GetAxisData(int id)
        {
            return AxisData.GetItem(id);
        }

        /// <summary>
        /// Resolves the guid through the mapping to the shared library item.
        /// </summary>
        public AxisMetaData GetAxisData(QGuid externalReferenceGuid)
        {
            return AxisMapping.GetItem(externalReferenceGuid);
        }

        /// <summary>
        /// Returns null when the lookup gives no axis data for the guid.
        /// </summary>
        public List<IwCurve> GetAxisCurves(QGuid externalReferenceGuid)
        {
            var axisData = GetAxisData(externalReferenceGuid);
            return axisData?.AxisCurves;
        }

        public LayerUsageMetaData GetLayerUsageData(int id)
        {
            return LayerUsageData.GetItem(id);
        }

        public LayerUsageMetaData GetLayerUsageData(QGuid externalReferenceGuid)
        {
            return LayerUsageMapping.GetItem(externalReferenceGuid);
        }

        /// <summary>
        /// Serializes the whole table into memory and hands the bytes to the storage under the path
        /// for this version; the data is only staged here.
        /// </summary>
        public void StageSave(IDataStorage storage, string versionId)
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                Serialize(writer);
                storage.StageDataForWrite(StoragePaths.GeometryMetaData(versionId), stream.ToArray());
            }
        }

        /// <summary>
        /// Collects the item ids still reached by a mapping into hash sets for constant-time
        /// lookup, then removes every other item. ToArray materializes the candidates first so the
        /// libraries are not changed while being enumerated.
        /// </summary>
        public void RemoveUnreferenced()
        {
            var referencedAxisData = AxisMapping.GetMappedIds().ToHashSet();
            var referencedLayerUsageData = LayerUsageMapping.GetMappedIds().ToHashSet();

            foreach(var axis in AxisData.GetItems().Where(item => !referencedAxisData.Contains(item.Id)).ToArray())
            {
                AxisData.RemoveItem(axis);
            }

            foreach(var axisLaterUsage in LayerUsageData.GetItems().Where(item => !referencedLayerUsageData.Contains(item.Id)).ToArray())
            {
                LayerUsageData.RemoveItem(axisLaterUsage);
            }
        }

        /// <summary>
        /// Only version 1 is readable; any other value, older or newer, throws InvalidDataException
        /// before anything is read into the table.
        /// </summary>
        protected static void ReadAndFill(GeometryMetaDataTable table, BinaryReader reader)
        {
            var fileVersion = reader.ReadUInt16();
            if(fileVersion == CURRENT_FILE_VERSION)
            {
                table.AxisData.ReadBinary(reader);
                table.LayerUsageData.ReadBinary(reader);

                table.AxisMapping.ReadBinary(reader);
                table.LayerUsageMapping.ReadBinary(reader);
            }
            else
            {
                throw new InvalidDataException("GeometryMetaDataTable.bin has no valid file version.");
            }
        }

	    /// <summary>
	    /// Runs Serialize synchronously, so the returned task is already complete; an exception
	    /// from Serialize is carried by the task.
	    /// </summary>
	    public async Task SerializeAsync(BinaryWriter writer)
        {
            Serialize(writer);
        }

        /// <summary>
        /// Pairs the conflicting guids of the two libraries. Each part is tagged with its
        /// SubConflicts value, and Read expects a count followed by tag and data pairs.
        /// </summary>
        public class GeometryMetaDataConflicts : CompositeConflicts
        {
	        public readonly Conflicts<QGuid> AxisConflicts;
	        public readonly Conflicts<QGuid> LayerUsageConflicts;

	        /// <summary>
	        /// Yields zero, one or two entries, axis first, and leaves out empty parts, so a reader
	        /// sees only the kinds that actually conflict.
	        /// </summary>
	        public override IEnumerable<(int, IConflicts)> NonEmptyConflicts()
	        {
		        if (AxisConflicts.Any)
		        {
                    yield return ((int)SubConflicts.AxisConflicts, AxisConflicts);
                }

		        if (LayerUsageConflicts.Any)
		        {
                    yield return ((int)SubConflicts.LayerUsageConflicts, LayerUsageConflicts);
                }
            }

	        /// <summary>
	        /// Both parts empty, so NonEmptyConflicts yields nothing.
	        /// </summary>
	        public static GeometryMetaDataConflicts Empty()
        {
	            return new GeometryMetaDataConflicts(Conflicts<QGuid>.Empty(), Conflicts<QGuid>.Empty());
	        }

            /// <summary>
            /// Wraps plain guid lists into conflict objects.
            /// </summary>
            public GeometryMetaDataConflicts(IReadOnlyList<QGuid> axisConflicts, IReadOnlyList<QGuid> layerUsageConflicts)
            {
	            this.AxisConflicts = new Conflicts<QGuid>(axisConflicts);
	            this.LayerUsageConflicts = new Conflicts<QGuid>(layerUsageConflicts);
            }

            public GeometryMetaDataConflicts(Conflicts<QGuid> axisConflicts, Conflicts<QGuid> layerUsageConflicts)
            {
	            this.AxisConflicts = axisConflicts;
	            this.LayerUsageConflicts = layerUsageConflicts;
            }

            /// <summary>
            /// Reads a count, then for each entry an int tag followed by that kind's conflict list.
            /// Kinds that never appear stay empty, and a repeated tag replaces the earlier list.
            /// </summary>
            public static GeometryMetaDataConflicts Read(BinaryReader reader)
            {
	            var axisConflicts = Conflicts<QGuid>.Empty();
	            var layerConflicts = Conflicts<QGuid>.Empty();

	            var count = reader.ReadInt32();
	            for (var i = 0; i < count; i++)
	            {
                    switch ((SubConflicts)reader.ReadInt32())
                    {
                        case SubConflicts.AxisConflicts:
	                        axisConflicts = Conflicts<QGuid>.Read(reader, QGuidSerializer.Instance);
                            break;
                        case SubConflicts.LayerUsageConflicts:
	                        layerConflicts = Conflicts<QGuid>.Read(reader, QGuidSerializer.Instance);
                            break;
                    }
	            }

	            return new GeometryMetaDataConflicts(axisConflicts, layerConflicts);
            }

            /// <summary>
            /// These numbers are the tags stored in serialized conflicts; renumbering them breaks
            /// reading existing data.
            /// </summary>
            public enum SubConflicts
            {
	            AxisConflicts = 0,
	            LayerUsageConflicts = 1
            }
            
        }
        
        /// <summary>
        /// Copying this struct copies only the list reference, so copies share the same curve list.
        /// </summary>
        public struct AxisMetaDataContent
        {
            public readonly List<IwCurve> AxisCurves;

            public AxisMetaDataContent(List<IwCurve> axisCurves)
            {
                this.AxisCurves = axisCurves;
            }
        }

        /// <summary>
        /// Axis curve data stored in a library. Equality first compares the stored hash and then
        /// the exact binary encoding of the curves.
        /// </summary>
        public class AxisMetaData : LibraryItem
        {
            public readonly AxisMetaDataContent Content;
            public readonly GeometryMetaDataTable Table;
            /// <summary>
            /// Platform-independent hash of the curves, computed at construction or taken from the
            /// file; it is also what GetHashCode returns.
            /// </summary>
            private readonly int _hash;
            /// <summary>
            /// Binary encoding of the curves, built on first use by GetSerializedCurves and reused
            /// afterwards.
            /// </summary>
            private byte[] _serializedCurves;
            
            public List<IwCurve> AxisCurves => Content.AxisCurves;


            /// <summary>
            /// Ties the new item to the mutable table's axis library and hashes the curves.
            /// </summary>
            public AxisMetaData(MutableGeometryMetaDataTable table, List<IwCurve> axisCurves) : base(table.AxisData)
            {
                Content = new AxisMetaDataContent(axisCurves);
                _hash = GeometryTableUtilities.PlatFormIndependentHash(axisCurves);
                Table = table;
                OnConstructionComplete(this);
            }

            public AxisMetaData(MutableGeometryMetaDataTable table, AxisMetaDataContent content) : base(table.AxisData)
            {
                Content = content;
                _hash = GeometryTableUtilities.PlatFormIndependentHash(Content.AxisCurves);
                Table = table;
                OnConstructionComplete(this);
            }

            /// <summary>
            /// Used by AddCopyTo to create an item in another table's library; the hash is computed
            /// again from the curves.
            /// </summary>
            private AxisMetaData(LibraryBase<AxisMetaData, GeometryMetaDataTable> table, List<IwCurve> axisCurves) : base(table)
            {
                Content = new AxisMetaDataContent(axisCurves);
                _hash = GeometryTableUtilities.PlatFormIndependentHash(axisCurves);
                Table = table.Holder;
                OnConstructionComplete(this);
            }

            /// <summary>
            /// Used when reading: the id and hash come from the stream and the hash is not computed
            /// again.
            /// </summary>
            private AxisMetaData(LibraryBase<AxisMetaData, GeometryMetaDataTable> table, int id, List<IwCurve> axisCurves, int hash) : base(table, id)
            {
                Content = new AxisMetaDataContent(axisCurves);
                _hash = hash;
                Table = table.Holder;
                OnConstructionComplete(this);
            }

            /// <summary>
            /// Reads the hash and then the object list, the same order SerializeBinaryImpl writes.
            /// Objects that are not IwCurve become null entries because of the `as` cast.
            /// </summary>
            public static AxisMetaData Create(LibraryBase<AxisMetaData, GeometryMetaDataTable> table, int id, Guid? externalGuid, BinaryReader reader)
            {
                var hash = reader.ReadInt32();
                ReadWriteUtils.ReadBinary(reader, out List<IwObject> objects);
                return new AxisMetaData(table,
                    id,
                    objects.Select(obj => obj as IwCurve).ToList(),
                    hash);
            }

            /// <summary>
            /// Hash first, then the curves written as an IwObject list, mirroring Create.
            /// </summary>
            protected override void SerializeBinaryImpl(BinaryWriter writer)
            {
                writer.Write(_hash);
                var curveObjects = AxisCurves.Select(curve => (IwObject) curve).ToList();
                ReadWriteUtils.WriteBinary(curveObjects, writer);
            }

            /// <summary>
            /// JSON form: the stored hash and the curves in their binary encoding, as base64.
            /// </summary>
            protected override void SerializeImpl(JObject result)
            {
                result["Hash"] = _hash;
                result["Curves"] = Convert.ToBase64String(GetSerializedCurves());
            }

            /// <summary>
            /// Same instance returns true at once. Different hashes return false without
            /// serializing anything; only when the hashes match are the two binary encodings
            /// compared byte by byte.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj is AxisMetaData other)
                {
                    if (ReferenceEquals(this, other))
                    {
                        return true;
                    }

                    if (GetHashCode() == other.GetHashCode())
                    {
                        return GetSerializedCurves().SequenceEqual(other.GetSerializedCurves());
                    }
                }

                return false;
            }

            public override int GetHashCode()
            {
                return _hash;
            }

            /// <summary>
            /// Reuses an equivalent item already in the other table, otherwise creates one there.
            /// The new item receives the same list instance, not a copy of the curves.
            /// </summary>
            public AxisMetaData AddCopyTo(GeometryMetaDataTable otherTable)
            {
                var equivalentData = otherTable.AxisData.GetEquivalentItem(this);
                return equivalentData ?? new AxisMetaData(otherTable.AxisData, AxisCurves);
            }

            /// <summary>
            /// Does nothing when the other table has no equivalent item.
            /// </summary>
            public void RemoveEquivalentFrom(GeometryMetaDataTable otherTable)
            {
                var equivalentData = otherTable.AxisData.GetEquivalentItem(this);
                if (equivalentData != null)
                {
                    otherTable.AxisData.RemoveItem(equivalentData);
                }
            }

            /// <summary>
            /// Serializes the curves exactly as SerializeBinaryImpl does, minus the hash, and
            /// caches the bytes for later Equals calls and JSON output.
            /// </summary>
            private byte[] GetSerializedCurves()
            {
                if (_serializedCurves == null)
                {
                    using (var stream = new MemoryStream())
                    using (var writer = new BinaryWriter(stream))
                    {
                        var curveObjects = AxisCurves.Select(curve => (IwObject) curve).ToList();
                        ReadWriteUtils.WriteBinary(curveObjects, writer);
                        _serializedCurves = stream.ToArray();
                    }
                }
                return _serializedCurves;
            }
        }

        /// <summary>
        /// A null value means the parameter is unset; ForceFlip always has a value.
        /// </summary>
        public struct LayerUsageMetaDataContent
        {
            public readonly double? OffsetFromAxis;
            public readonly IwVector3d? RefNormalDirection;
            public readonly double? TotalThickness;
            public readonly bool ForceFlip;

            public LayerUsageMetaDataContent(double? offsetFromAxis, IwVector3d? refNormalDirection, double? totalThickness, bool forceFlip)
            {
                OffsetFromAxis = offsetFromAxis;
                RefNormalDirection = refNormalDirection;
                TotalThickness = totalThickness;
                ForceFlip = forceFlip;
            }
        }

        /// <summary>
        /// Layer usage parameters stored in a library; equal items are shared in the same way as
        /// axis data.
        /// </summary>
        public class LayerUsageMetaData : LibraryItem
        {
            public readonly LayerUsageMetaDataContent Content;
            public readonly GeometryMetaDataTable Table;

            public double? OffsetFromAxis => Content.OffsetFromAxis;
            public IwVector3d? RefNormalDirection => Content.RefNormalDirection;
            public double? TotalThickness => Content.TotalThickness;
            public bool ForceFlip => Content.ForceFlip;
            
            /// <summary>
            /// Ties the new item to the mutable table's layer usage library.
            /// </summary>
            public LayerUsageMetaData(MutableGeometryMetaDataTable table, double? offsetFromAxis, IwVector3d? refNormalDirection, double? totalThickness, bool forceFlip) : base(table.LayerUsageData)
            {
                Content = new LayerUsageMetaDataContent(offsetFromAxis, refNormalDirection, totalThickness, forceFlip);
                Table = table;
                OnConstructionComplete(this);
            }

            public LayerUsageMetaData(MutableGeometryMetaDataTable table, LayerUsageMetaDataContent content) : base(table.LayerUsageData)
            {
                Content = content;
                Table = table;
                OnConstructionComplete(this);
            }

            /// <summary>
            /// Used by AddCopyTo to place the same content into another table's library.
            /// </summary>
            private LayerUsageMetaData(LibraryBase<LayerUsageMetaData, GeometryMetaDataTable> table, LayerUsageMetaDataContent content) : base(table)
            {
                Content = content;
                Table = table.Holder;
                OnConstructionComplete(this);
            }
            
            /// <summary>
            /// Used when reading, with the id that comes from the stream.
            /// </summary>
            private LayerUsageMetaData(LibraryBase<LayerUsageMetaData, GeometryMetaDataTable> table, int id, double? offsetFromAxis, IwVector3d? refNormalDirection, double? totalThickness, bool forceFlip) : base(table, id)
            {
                Content = new LayerUsageMetaDataContent(offsetFromAxis, refNormalDirection, totalThickness, forceFlip);
                Table = table.Holder;
                OnConstructionComplete(this);
            }
            
            /// <summary>
            /// Each nullable value is preceded by a presence flag and the normal is read as three
            /// doubles, x, y, z. For example offset 2.5, no normal, no thickness and ForceFlip true
            /// reads as true, 2.5, false, false, true.
            /// </summary>
            public static LayerUsageMetaData Create(LibraryBase<LayerUsageMetaData, GeometryMetaDataTable> table, int id, Guid? externalGuid, BinaryReader reader)
            {
                var offsetFromAxis = reader.ReadBoolean() ? reader.ReadDouble() : default(double?);
                var refNormalDirection = reader.ReadBoolean() ? new IwVector3d(reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble()) : default(IwVector3d?);
                var totalThickness = reader.ReadBoolean() ? reader.ReadDouble() : default(double?);
                var forceFlip = reader.ReadBoolean();
                return new LayerUsageMetaData(
                    table,
                    id,
                    offsetFromAxis,
                    refNormalDirection,
                    totalThickness,
                    forceFlip);
            }

            /// <summary>
            /// The offset must match exactly. The normal and the thickness must both be present or
            /// both absent, and present values are compared within 1e-10. A missing thickness is
            /// compared as 0.
            /// </summary>
            public override bool Equals(object obj)
            {
                return obj is LayerUsageMetaData other
                       && OffsetFromAxis == other.OffsetFromAxis
                       && RefNormalDirection.HasValue == other.RefNormalDirection.HasValue
                       && (!RefNormalDirection.HasValue || VectorCompare.Equal(RefNormalDirection.Value, other.RefNormalDirection.Value, 1e-10))
                       && TotalThickness.HasValue == other.TotalThickness.HasValue
                       && DoubleCompare.Equal(TotalThickness.GetValueOrDefault(), other.TotalThickness.GetValueOrDefault(), 1e-10)
                       && ForceFlip == other.ForceFlip;
            }

            /// <summary>
            /// Combines all four values as they stand, including null ones.
            /// </summary>
            public override int GetHashCode()
            {
                return HashCode.Combine(OffsetFromAxis, RefNormalDirection, TotalThickness, ForceFlip);
            }

            /// <summary>
            /// Writes a presence flag before each nullable value so that Create can read the fields
            /// in the same order.
            /// </summary>
            protected override void SerializeBinaryImpl(BinaryWriter writer)
            {
                writer.Write(OffsetFromAxis.HasValue);
                if (OffsetFromAxis.HasValue)
                {
                    writer.Write(OffsetFromAxis.Value);
                }
                writer.Write(RefNormalDirection.HasValue);
                if (RefNormalDirection.HasValue)
                {
                    writer.Write(RefNormalDirection.Value.x);
                    writer.Write(RefNormalDirection.Value.y);
                    writer.Write(RefNormalDirection.Value.z);
                }

                writer.Write(TotalThickness.HasValue);
                if (TotalThickness.HasValue)
                {
                    writer.Write(TotalThickness.Value);
                }
                writer.Write(ForceFlip);
            }

            /// <summary>
            /// JSON form: unset values are written as null, the normal as [x, y, z].
            /// </summary>
            protected override void SerializeImpl(JObject result)
            {
                result["OffsetFromAxis"] = OffsetFromAxis.HasValue ? new JValue(OffsetFromAxis.Value) : JValue.CreateNull();
                result["RefNormalDirection"] = RefNormalDirection.HasValue
                    ? new JArray(RefNormalDirection.Value.x, RefNormalDirection.Value.y, RefNormalDirection.Value.z)
                    : JValue.CreateNull();
                result["TotalThickness"] = TotalThickness.HasValue ? new JValue(TotalThickness.Value) : JValue.CreateNull();
                result["ForceFlip"] = ForceFlip;
            }

            /// <summary>
            /// Reuses an equivalent item in the other table, or creates one there from the same
            /// content struct.
            /// </summary>
            public LayerUsageMetaData AddCopyTo(GeometryMetaDataTable otherTable)
            {
                var equivalentData = otherTable.LayerUsageData.GetEquivalentItem(this);
                return equivalentData ?? new LayerUsageMetaData(otherTable.LayerUsageData, this.Content);
            }

            /// <summary>
            /// Does nothing when the other table has no equivalent item.
            /// </summary>
            public void RemoveEquivalentFrom(GeometryMetaDataTable otherTable)
            {
                var equivalentData = otherTable.LayerUsageData.GetEquivalentItem(this);
                if (equivalentData != null)
                {
                    otherTable.LayerUsageData.RemoveItem(equivalentData);
                }
            }
        }
    }
}
