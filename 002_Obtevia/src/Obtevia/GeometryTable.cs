/*
 * Stores geometry as id-keyed nodes in one table, brep leaves plus composites and transforms that
 * name other nodes by id, and maps external reference guids to root ids with optional cached
 * extents. Constructing a node registers it in its table, which Read and the copy paths rely on.
 * AddEquivalentTo reuses an equivalent node found through a lazily built index and reports id
 * pairs to listeners such as GeometryTracker. Guid-level diffs are computed, checked for conflicts
 * and applied, and nodes that are no longer reachable are pruned. Serialize writes one binary
 * layout and moves large breps into separate or grouped files, whose bytes and objects load lazily
 * according to BrepInMemory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Newtonsoft.Json;
using Obtevia.Utils;
using OblaVio.BoundingBoxes;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;
using OblaVio.ReadWrite;
using OblaVio.Transformations;

namespace Obtevia
{
	public partial class GeometryTable : MasterDataSegment<GeometryTableModifications>, IAsyncBinarySerializable
	{
		public const string FILE_NAME = "GeometryTable.bin";

		/// <summary>
		/// Written first by Serialize; ReadAndFill requires an exact match and throws
		/// InvalidDataException for any other value.
		/// </summary>
		public const ushort CURRENT_FILE_VERSION = 1;

		/// <summary>
		/// Tag written as an int before each node's payload; Geometry.Create casts the int it reads
		/// to byte and dispatches on it, returning null for any value not listed here.
		/// </summary>
		public enum GeometryType : byte
		{
			BrepValueGeometryType = 0, // for empty geometry with lone brep value
			BrepReferenceGeometryType = 1, // for empty geometry with lone brep reference
			CompositeGeometryType = 2, // for a full composition of other geometry
			TransformedGeometryType = 3, // for a transformation of other geometry
			BrepSharedReferenceGeometryType = 4, // for empty geometry with lone brep reference with some index
		}

		/// <summary>
		/// Chooses which form of each brep stays cached. With All, both the Brep object and its
		/// bytes stay once produced. With BrepOnly, the bytes are regenerated on every request.
		/// With SerializedOnly, the Brep object is rebuilt from bytes on every request.
		/// </summary>
		public enum BrepInMemoryType : byte
		{
			All = 0, // every brep will be readily accessable in memory
			BrepOnly = 1, // breps will be converted to byte[] on demand
			SerializedOnly = 2, // serialized breps will be converted to Breps on demand
		}

		/// <summary>
		/// Read only by the public constructor, so changing it affects tables created afterwards
		/// and not existing ones.
		/// </summary>
		public static BrepInMemoryType ActiveBrepInMemoryType;
		/// <summary>
		/// Copied from ActiveBrepInMemoryType by the public constructor; tables built through the
		/// protected parameterless constructor, as Read does, keep the default value All.
		/// </summary>
		public readonly BrepInMemoryType BrepInMemory;

		/// <summary>
		/// Applies a guid-level diff whose ModificationData table holds the new geometry, and
		/// returns the inverse diff. For example, removing guid A and changing guid B first copies
		/// the current A and B geometry into garbageTable. It then drops A's reference, repoints B
		/// at a copy of B's new geometry, and prunes nodes that are no longer reachable. The
		/// returned modifications carry garbageTable and the inverted add/remove/change sets.
		/// </summary>
		public override async Task<GeometryTableModifications> ApplyModification(GeometryTableModifications modificationsWithData)
		{
			modificationsWithData.OnApplyStarted(this);
			try
			{
				GeometryTable data = modificationsWithData.ModificationData;

				// Snapshot taken before any reference is touched, because afterwards the old
				// geometry of removed or changed guids may already be pruned; it becomes the data
				// of the returned inverse.
				MutableGeometryTable garbageTable =
						await FilteredClone(modificationsWithData.GeometryModifications.Removed.Concat(modificationsWithData.GeometryModifications.Changed));

				foreach (QGuid guid in modificationsWithData.GeometryModifications.Removed)
				{
					TryRemoveExternalReference(guid);
				}

				// AddEquivalentTo reuses an equivalent node already in this table instead of
				// duplicating it; the extents from the source table, computed there if not cached,
				// are stored with the reference.
				foreach (QGuid guid in modificationsWithData.GeometryModifications.AddedOrChanged)
				{
					Geometry geomCopy = await data.GetGeometry(guid).AddEquivalentTo(this);
					RegisterExternalReference(geomCopy.Id, guid, await data.GetExtents(guid));
				}

				// Changed guids now point at new roots, so their previous nodes and the nodes of
				// removed guids are deleted here unless another reference still reaches them.
				await RemoveUnreferenced();

				if (modificationsWithData.GlobalTranslationChanged)
				{
					_globalTranslation = data.GlobalTranslation;
				}

				return new GeometryTableModifications(garbageTable,
																							modificationsWithData.GeometryModifications.Invert(),
																							modificationsWithData.GlobalTranslationChanged);
			}
			finally
			{
				// Sits in finally so the end notification pairs with OnApplyStarted even when a
				// step throws.
				await modificationsWithData.OnApplyEnded();
			}
		}

		/// <summary>
		/// Diffs two tables by external reference guid: guids only in to are added, guids only in
		/// from are removed, and common guids whose geometry is not AsyncEquals are changed. A
		/// translation change is reported when the two global translations differ by more than the
		/// 1e-10 tolerance. The result takes to as its source data.
		/// </summary>
		public static async Task<GeometryTableModifications>
		Modifications(GeometryTable from, GeometryTable to)
		{
			IEnumerable<QGuid> intersect = from.GetExternalReferenceGuids().Intersect(to.GetExternalReferenceGuids());
			var changed = new List<QGuid>();
			foreach (QGuid guid in intersect)
			{
				// Nodes are compared by equivalence rather than by id, since each table numbers
				// its own nodes.
				if (!(await from.GetGeometry(guid).AsyncEquals(to.GetGeometry(guid))))
				{
					changed.Add(guid);
				}
			}

			var geomModifications = new AddRemoveChange<QGuid>(to.GetExternalReferenceGuids().Except(from.GetExternalReferenceGuids()),
																												 from.GetExternalReferenceGuids().Except(to.GetExternalReferenceGuids()),
																												 changed);

			bool globalTransChange = !VectorCompare.Equal(from.GlobalTranslation, to.GlobalTranslation, 1e-10);

			return await GeometryTableModifications.CreateFromSource(to, geomModifications, globalTransChange);
		}

		/// <summary>
		/// Pairs the guids whose geometry conflicts with a flag for conflicting global
		/// translations; NonEmptyConflicts reports each non-empty part under its SubConflicts tag.
		/// </summary>
		public class GeometryConflicts : CompositeConflicts
		{
			public enum SubConflicts
			{
				Geometry = 0,
				GlobalTranslation = 1,
			}

			public readonly Conflicts<QGuid> Geometry;
			public readonly BooleanConflict GlobalTranslation;

			public GeometryConflicts(Conflicts<QGuid> geometryConflicts, bool globalTranslationConflict)
			{
				Geometry = geometryConflicts;
				GlobalTranslation = new BooleanConflict(globalTranslationConflict);
			}

			public static GeometryConflicts Empty()
			{
				return new GeometryConflicts(Conflicts<QGuid>.Empty(), false);
			}

			public override IEnumerable<(int, IConflicts)> NonEmptyConflicts()
			{
				if (Geometry.Any)
					yield return ((int)SubConflicts.Geometry, Geometry);
				if (GlobalTranslation.Any)
					yield return ((int)SubConflicts.GlobalTranslation, GlobalTranslation);
			}

			/// <summary>
			/// Expects a count followed by that many entries, each an int SubConflicts tag and its
			/// payload. A part absent from the stream stays empty or false, so a count of zero
			/// gives the same result as Empty().
			/// </summary>
			public static GeometryConflicts Read(BinaryReader reader)
			{
				Conflicts<QGuid> geomConflicts = Conflicts<QGuid>.Empty();
				bool globalTransConflict = false;

				int numConflicts = reader.ReadInt32();
				for (int i = 0; i < numConflicts; i++)
				{
					switch ((SubConflicts)reader.ReadInt32())
					{
						case SubConflicts.Geometry:
							geomConflicts = Conflicts<QGuid>.Read(reader, QGuidSerializer.Instance);
							break;
						case SubConflicts.GlobalTranslation:
							globalTransConflict = reader.ReadBoolean();
							break;
					}
				}

				return new GeometryConflicts(geomConflicts, globalTransConflict);
			}
		}

		/// <summary>
		/// Finds where two diffs made against the same base disagree. A guid conflicts when one
		/// side added or changed it and the other removed it, or when both added or changed it to
		/// geometry that is not AsyncEquals. Both changing it to equivalent geometry is no
		/// conflict. Example: side 1 changes g and side 2 removes g, so g is listed. The
		/// translation conflicts only when both sides changed it, to values more than 1e-10 apart.
		/// </summary>
		public static async Task<GeometryConflicts> GetConflicts(GeometryTableModifications modifications1,
																														 GeometryTableModifications modifications2)
		{
			IEnumerable<QGuid> fromGeom = modifications1.GeometryModifications.AddedOrChanged;
			IEnumerable<QGuid> toGeom = modifications2.GeometryModifications.AddedOrChanged;

			List<QGuid> geometryConflicts = fromGeom.Intersect(modifications2.GeometryModifications.Removed).ToList();
			geometryConflicts.AddRange(toGeom.Intersect(modifications1.GeometryModifications.Removed));

			IEnumerable<QGuid> bothChanged = fromGeom.Intersect(toGeom);
			foreach (QGuid id in bothChanged)
			{
				if (!(await modifications1.ModificationData.GetGeometry(id).AsyncEquals(modifications2.ModificationData.GetGeometry(id))))
					geometryConflicts.Add(id);
			}

			bool globalTranslationConflict = false;
			if (modifications1.GlobalTranslationChanged && modifications2.GlobalTranslationChanged)
				globalTranslationConflict = !VectorCompare.Equal(modifications1.ModificationData.GlobalTranslation,
																												 modifications2.ModificationData.GlobalTranslation, 1e-10);

			return new GeometryConflicts(new Conflicts<QGuid>(geometryConflicts), globalTranslationConflict);
		}

		/// <summary>
		/// Records how node ids from other tables map to ids in TargetTable while geometry is
		/// copied into it, by listening to IncomingGeometryMapping, and rewrites paths with that
		/// map. It must be disposed to detach the handler. A later mapping for the same source id
		/// replaces the earlier one.
		/// </summary>
		public class GeometryTracker : IDisposable
		{
			private Dictionary<uint, uint> _oldToNew;
			public readonly GeometryTable TargetTable;

			public GeometryTracker(GeometryTable targetTable)
			{
				// With a null table nothing is subscribed and the map stays null, so the mapping
				// methods need a tracker built with a table.
				if (targetTable == null)
					return;

				TargetTable = targetTable;
				_oldToNew = new Dictionary<uint, uint>();
				targetTable.IncomingGeometryMapping += RegisterMapping;
			}

			/// <summary>
			/// A path already in TargetTable is returned unchanged. Otherwise each id is
			/// translated, and ids with no recorded mapping are kept as they are, so the result can
			/// mix translated and untranslated ids.
			/// </summary>
			public InstancePath MapInstancePath(InstancePath path)
			{
				if (path.GeometryTable == TargetTable)
					return path;

				return new InstancePath(TargetTable, path.ProductGuid, MapGeometryIdList(path.GeometryIdPath));
			}

			public FullSubentPath MapFSP(in FullSubentPath fsp)
			{
				if (fsp.InstancePath.GeometryTable == TargetTable)
					return fsp;

				return new FullSubentPath(new InstancePath(TargetTable, fsp.ProductGuid, MapGeometryIdList(fsp.InstancePath.GeometryIdPath)),
																	fsp.SubentId);
			}

			/// <summary>
			/// Returns null when no mapping was recorded for the node's id, or when the mapped id
			/// is not in TargetTable.
			/// </summary>
			public Geometry MapGeometry(Geometry geom)
			{
				if (!_oldToNew.TryGetValue(geom.Id, out uint newId))
				{
					return null;
				}

				return TargetTable.GetGeometry(newId);
			}

			public void Dispose()
			{
				// Detaches the handler added in the constructor so the table no longer holds this
				// tracker.
				if (TargetTable != null)
					TargetTable.IncomingGeometryMapping -= RegisterMapping;
			}

			private void RegisterMapping(uint sourceId, uint targetid)
			{
				_oldToNew[sourceId] = targetid;
			}

			private List<uint> MapGeometryIdList(List<uint> ids)
			{
				List<uint> newIds = new List<uint>(ids.Count);
				foreach (uint id in ids)
				{
					if (_oldToNew.TryGetValue(id, out uint newid))
						newIds.Add(newid);
					else
						newIds.Add(id);
				}

				return newIds;
			}
		}

		/// <summary>
		/// Raised by AddEquivalentTo with the pair (source id, id in this table) for each node
		/// copied or matched into this table; the submappings of a matched node are collected only
		/// while a handler is attached.
		/// </summary>
		public event Action<uint, uint> IncomingGeometryMapping;

		/// <summary>
		/// Every node of this table by id; a Geometry adds itself here in its constructor.
		/// </summary>
		private readonly Dictionary<uint, Geometry> _geometries = new Dictionary<uint, Geometry>();
		/// <summary>
		/// Roots addressed from outside by guid. The extents are read from the file, carried over
		/// by ApplyModification, or filled in by GetExtents on first computation.
		/// </summary>
		private readonly Dictionary<QGuid, (uint GeometryId, IwExtent3d? Extents)> _externalGeometryReferences =
				new Dictionary<QGuid, (uint, IwExtent3d?)>();
		/// <summary>
		/// Highest id registered so far, raised by the Geometry constructor.
		/// </summary>
		private uint _maxGeomId;

		private double _oneMeter;

		public double OneMeter => _oneMeter;

		private IwVector3d _globalTranslation;

		public IwVector3d GlobalTranslation => _globalTranslation;

		/// <summary>
		/// Equivalence index from a representative node to the ids of all nodes equivalent to it.
		/// It is null until the first lookup; after that, new nodes are queued in
		/// _toAddToGeometryToId and merged in on the next UpdateGeometryToId.
		/// </summary>
		private AsyncDictionary<Geometry, List<uint>> _geometryToId;
		private readonly List<Geometry> _toAddToGeometryToId = new List<Geometry>();

		public IDataProvider BrepDataProvider { get; private set; }

		/// <summary>
		/// One lazily created collection per shared brep file guid, used by every
		/// BrepSharedReferenceGeometry that names that guid.
		/// </summary>
		private Dictionary<QGuid, BrepCollection> _brepCollections = new Dictionary<QGuid, BrepCollection>();

		/// <summary>
		/// Loads a geometry table from a specified model.
		/// </summary>
		public static async Task<GeometryTable> Load(ModelDataProvider modelDataProvider)
		{
			// Disposing the reader also closes the stream obtained from the provider.
			Stream stream = await modelDataProvider.Geometry();
			using (BinaryReader reader = new BinaryReader(stream))
			{
				return Read(reader, modelDataProvider.GetBrepDataProvider());
			}
		}

		public static GeometryTable Load(Stream geoTableStream, IDataProvider brepDataProvider)
		{
			using (BinaryReader reader = new BinaryReader(geoTableStream))
			{
				return Read(reader, brepDataProvider);
			}
		}

		public async Task SerializeAsync(BinaryWriter writer)
		{
			// Passes no storage, so every BrepValueGeometry is embedded and no brep files are
			// staged.
			await Serialize(writer, null, null, 0, false); // only serialize in memory
		}

		public static GeometryTable Read(BinaryReader reader, IDataProvider brepDataProvider)
		{
			var result = new GeometryTable();
			ReadAndFill(result, reader, brepDataProvider);
			return result;
		}

		/// <summary>
		/// The geometry table.
		/// </summary>
		/// <param name="globalTranslation">
		/// The global translation of all geometries</param>
		/// <param name="oneMeter">
		/// The scale of the geometries in meters.
		/// </param>
		public GeometryTable(IwVector3d globalTranslation, double oneMeter)
		{
			_oneMeter = oneMeter;
			_globalTranslation = globalTranslation;

			BrepInMemory = ActiveBrepInMemoryType;
		}

		/// <summary>
		/// Layout: version (ushort); OneMeter and the three translation components (doubles); the
		/// geometry count (int) and each node; then the reference count (int) and, per reference,
		/// its guid, root id and extents. A BrepValueGeometry goes to a separate brep file only
		/// when brepStorage is given and its bytes exceed maxNBytesForBrepEmbedding. With the
		/// default of 0, every non-empty brep then goes to a file.
		/// </summary>
		public async Task Serialize(BinaryWriter writer,
																IDataStorage brepStorage = null,
																IDataProvider brepProvider = null,
																int maxNBytesForBrepEmbedding = 0,
																bool doBrepGrouping = false)
		{
			writer.Write(CURRENT_FILE_VERSION);
			writer.Write(OneMeter);
			writer.Write(GlobalTranslation.x);
			writer.Write(GlobalTranslation.y);
			writer.Write(GlobalTranslation.z);

			writer.Write(_geometries.Count);

			BrepGeometryGroups brepGroups = null;
			// Grouping needs both the flag and a provider. Only groups of two or more breps become
			// shared files, each under a new guid, so a brep that is in no group is written as its
			// own file.
			if (doBrepGrouping && brepProvider != null)
			{
				BrepGrouping grouping = new BrepGrouping(this, true);
				IList<IList<BrepGeometry>> groups = grouping.GetBrepGroups().Where(g => g.Count > 1).ToList();

				brepGroups = new BrepGeometryGroups(this);
				foreach(IList<BrepGeometry> group in groups)
				{
					brepGroups.AddGroup(new QGuid(Guid.NewGuid()), group);
				}
			}

			// Nodes are written in dictionary order, which is enough because nodes name each other
			// by id and ids are resolved only when accessed after reading.
			foreach (Geometry geom in _geometries.Values)
			{
				await geom.Serialize(writer, brepStorage, maxNBytesForBrepEmbedding, brepGroups);
			}

			writer.Write(_externalGeometryReferences.Count);
			// GetExtentsReadOnly is used so that writing does not change the in-memory extents
			// cache while every written reference still carries extents.
			foreach ((QGuid guid, (uint id, IwExtent3d? _)) in _externalGeometryReferences)
			{
				QGuidSerializationExtensions.Write(writer, guid);
				writer.Write(id);
				// force calculating and writing extents
				Teltazo.SolidsSharp.Core.SerializationUtilities.Write(writer, (await GetExtentsReadOnly(guid)).Item1);
			}

			// Group files are staged after the node loop, which has already written each grouped
			// node's group guid and index.
			if (brepGroups != null)
			{
				await brepGroups.StageDataForWrite(brepStorage);
			}
		}

		/// <summary>
		/// Returns the geometry of a specific id. Null, if the geometry does not exist.
		/// </summary>
		public Geometry GetGeometry(uint id)
		{
			if (_geometries.TryGetValue(id, out Geometry geom))
				return geom;
			else
				return null;
		}

		/// <summary>
		/// Returns all existing geometries in no particlar order.
		/// </summary>
		public IEnumerable<Geometry> GetGeometry()
		{
			return _geometries.Values;
		}

		/// <summary>
		/// Returns all brep geometry containged in the GeometryTable.
		/// </summary>
		public async Task<IList<Brep>> GetTemplateBreps()
		{
			// Loads the Brep of every brep node in the table, including nodes reached only through
			// composites or transforms, in dictionary order and without any transformation.
			List<Brep> templates = new List<Brep>();
			foreach (BrepGeometry geom in _geometries.Values.OfType<BrepGeometry>())
			{
				templates.Add(await geom.GetBrep());
			}

			return templates;
		}

		internal async Task ForceDownloadAllBreps()
		{
			// Requests every brep node's bytes so they are fetched from the provider now; whether
			// they stay cached afterwards depends on BrepInMemory.
			foreach(BrepGeometry geom in _geometries.Values.OfType<BrepGeometry>())
			{
				await geom.GetSerializedBrep();
			}
		}

		/// <summary>
		/// Returns all external references pointing to a model.
		/// </summary>
		public IEnumerable<QGuid> GetExternalReferenceGuids()
		{
			return _externalGeometryReferences.Keys;
		}

		/// <summary>
		/// Returns the geometry pointed to from a referencing model.
		/// </summary>
		public Geometry GetGeometry(QGuid externalReferenceGuid)
		{
			// Returns null both for an unknown guid and for a guid whose root id is not in the
			// table.
			if (_externalGeometryReferences.TryGetValue(externalReferenceGuid, out (uint GeometryId, IwExtent3d? Extents) value))
			{
				var geometry = GetGeometry(value.GeometryId);
				return geometry;
			}

			return null;
		}

		/// <summary>
		/// Returns the reference's extents, computing them from the geometry the first time and
		/// caching the result in the reference entry; null when the guid is unknown or its root is
		/// missing.
		/// </summary>
		public async Task<IwExtent3d?> GetExtents(QGuid externalReferenceGuid)
		{
			(IwExtent3d? extent, bool readOnly) = await GetExtentsReadOnly(externalReferenceGuid);
			// A value that was already cached comes back with readOnly set and is not written
			// again.
			if (!extent.HasValue)
				return null;
			
			if (!readOnly)
			{
				// cache extent
				(uint geomID, var _) = _externalGeometryReferences[externalReferenceGuid];
				_externalGeometryReferences[externalReferenceGuid] = (geomID, extent);
			}
				
			return extent;
		}

		public async Task<SystemNumericsExtensions.Vector3Bounds?> GetBounds(QGuid externalReferenceGuid)
		{
			// Same as GetExtents but converted to Vector3Bounds, and null in the same cases.
			var extents = await GetExtents(externalReferenceGuid);
			return extents is null ? (SystemNumericsExtensions.Vector3Bounds?)null : Conversion.ToVector3Bounds(extents.Value);
		}

		/// <summary>
		/// Looks the node up by equivalence (hash, then AsyncEquals) rather than by id, so the
		/// argument may come from another table; the result is the representative node stored as
		/// the index key, which belongs to this table.
		/// </summary>
		public async Task<Geometry> GetEquivalentGeometry(Geometry externalGeometry)
		{
			await UpdateGeometryToId();
			var (exists, _, geom) = await _geometryToId.TryGetValueWithKey(externalGeometry);
			if (exists)
				return geom;

			return null;
		}

		/// <summary>
		/// Mark and sweep: every root of an external reference and every node it reaches is marked,
		/// and every other node is deleted. Example: reference A on composite 5 holding nodes 2 and
		/// 3, plus a leftover transform 7 over node 3; nodes 5, 2 and 3 stay and 7 goes. A
		/// reference whose root id is missing marks nothing.
		/// </summary>
		public async Task RemoveUnreferenced()
		{
			// Queued nodes must be indexed first, because RemoveFromGeometryToId throws for a node
			// it cannot find.
			if (_geometryToId != null)
				await UpdateGeometryToId();

			using (var checkout = ObjectPool.CheckoutHashSet<uint>(_geometries.Count, out var allreferenced, null))
			{
				foreach ((QGuid guid, (uint geomId, IwExtent3d? _)) in _externalGeometryReferences)
				{
					var geom = GetGeometry(geomId);
					if (geom is null)
						continue;

					allreferenced.Add(geom.Id);
					geom.AddAllReferencedGeometryIds(allreferenced);
				}

				// The index is cleaned while the nodes are still in _geometries, since
				// RemoveFromGeometryToId may re-key an entry through _geometries[ids[0]].
				if (_geometryToId != null)
				{
					foreach (Geometry geom in _geometries.Values)
					{
						if (!allreferenced.Contains(geom.Id))
						{
							await RemoveFromGeometryToId(geom);
						}
					}
				}

				// Keys are copied to an array because entries are removed during the loop.
				foreach (uint geomId in _geometries.Keys.ToArray())
				{
					if (!allreferenced.Contains(geomId))
						_geometries.Remove(geomId);
				}
			}
		}

		public int CountBrepsInState(BrepGeometry.BrepState state)
		{
			// Shared-reference nodes report their collection's state, so several nodes can count
			// for one collection.
			return _geometries.Count(kv => kv.Value is BrepGeometry brepGeom && brepGeom.GetMemoryState() == state);
		}

		public void FreeBrepMemory()
		{
			// Frees both the Brep objects and the bytes; a ready Brep that cannot be reset to its
			// generator is kept but has its caches deep-cleared.
			foreach (Geometry geom in _geometries.Values)
			{
				if (geom is BrepGeometry brepGeom)
					brepGeom.FreeMemory(BrepInMemoryType.All);
			}
		}

		/// <summary>
		/// Serializes into memory first, then stages the finished bytes under the version's
		/// geometry path; brep files go to brepStorage through Serialize.
		/// </summary>
		public async Task StageSave(IDataStorage storage,
																string versionId,
																IDataStorage brepStorage = null,
																IDataProvider brepDataProvider = null,
																int maxNBytesForBrepEmbedding = 0,
																bool doBrepGrouping = false)
		{
			using (MemoryStream stream = new MemoryStream())
			using (BinaryWriter writer = new BinaryWriter(stream))
			{
				await Serialize(writer, brepStorage, brepDataProvider, maxNBytesForBrepEmbedding, doBrepGrouping);
				storage.StageDataForWrite(StoragePaths.Geometry(versionId), stream.ToArray());
			}
		}

		public TransformSRT GetGlobalToModelTransform()
		{
			IwVector3d translation = GlobalTranslation;
			// Built from the negated global translation, the unit X and Y axes and OneMeter.
			return new TransformSRT(-translation, IwVector3d.UnitX, IwVector3d.UnitY, OneMeter);
		}

		private uint GenerateNewGeomId()
		{
			// Example: after nodes 3 and 9 are registered, this returns 10. Removing node 9 does
			// not lower _maxGeomId, so a removed id is not handed out again here.
			return _maxGeomId + 1;
		}

		private async Task UpdateGeometryToId()
		{
			// On first use every node is indexed; on later calls only the nodes queued by the
			// Geometry constructor since the last call are added, and the queue is then cleared.
			if (_geometryToId is null)
			{
				_geometryToId = new AsyncDictionary<Geometry, List<uint>>();
				foreach (var kv in _geometries)
				{
					await AddToGeometryToId(kv.Value, kv.Key);
				}
			}

			foreach (var geom in _toAddToGeometryToId)
			{
				await AddToGeometryToId(geom, geom.Id);
			}
			_toAddToGeometryToId.Clear();
		}

		private async Task AddToGeometryToId(Geometry geom, uint id)
		{
			// Equivalent nodes share one entry: the id is appended to the existing list, otherwise
			// a new entry keyed by this node is created.
			var (exists, ids, _) = await _geometryToId.TryGetValueWithKey(geom);
			if (exists)
				ids.Add(id);
			else
				await _geometryToId.Add(geom, new List<uint>() { id });
		}

		/// <summary>
		/// Drops one node from its equivalence entry. If it was the last id, the entry goes. If it
		/// was the key node, the entry is re-added under the first remaining node, so the key never
		/// points at a removed node. Example: key node 4 with ids [4, 8]; removing 4 leaves [8]
		/// keyed by node 8.
		/// </summary>
		private async Task RemoveFromGeometryToId(Geometry geom)
		{
			var (exists, ids, geomOld) = await _geometryToId.TryGetValueWithKey(geom);
			if (!exists)
				throw new ArgumentException("Geom should exist!");
			if (ids.Count == 1)
				await _geometryToId.Remove(geom);
			else
			{
				ids.Remove(geom.Id);
				if (geom.Id == geomOld.Id)
				{
					await _geometryToId.Remove(geom);
					await _geometryToId.Add(_geometries[ids[0]], ids);
				}
			}
		}

		private async Task<(IwExtent3d?, bool)> GetExtentsReadOnly(QGuid externalReferenceGuid)
		{
			// Returns cached extents with true, or freshly computed extents with false, leaving
			// the cache untouched; returns (null, false) for an unknown guid or a missing root.
			if (!_externalGeometryReferences.TryGetValue(externalReferenceGuid, out var val))
				return (null, false);

			if (val.Extents != null)
				return (val.Extents, true);

			Geometry geom = GetGeometry(val.GeometryId);
			if (geom is null)
				return (null, false);
			var bounds = await geom.ComputeExtents();
			return (bounds, false);
		}

		/// <summary>
		/// Copies only the listed references into a new table, reusing equivalent nodes so that
		/// shared subgeometry is copied once; guids with no geometry are skipped.
		/// </summary>
		public async Task<MutableGeometryTable> FilteredClone(IEnumerable<QGuid> filter)
		{
			var newTable = new MutableGeometryTable(GlobalTranslation, OneMeter);

			foreach (var guid in filter)
			{
				var geom = GetGeometry(guid);
				if (geom is null)
					continue;
				var copy = await geom.AddEquivalentTo(newTable);
				await newTable.RegisterExternalReference(copy, guid, false);
			}

			return newTable;
		}

		/// <summary>
		/// First copies the listed references with every brep turned into an in-memory
		/// BrepValueGeometry, then runs FilteredClone on that copy, which merges the equivalent
		/// nodes the first pass duplicated.
		/// </summary>
		public async Task<MutableGeometryTable> FilteredCloneWithoutReferenceGeometry(IEnumerable<QGuid> filter)
		{
			var copyVisitor = await CopyAsValuesWithoutCompression.GetCopy(this, filter);
			return await copyVisitor.FilteredClone(filter);
		}

		public static string GetBrepFileName(QGuid reference)
		{
			// Example: reference g gives the guid's string followed by .Brep; the same naming
			// serves single brep files and group files.
			return reference.ToString() + ".Brep";
		}

		protected void RegisterExternalReference(uint geomId, QGuid externalReferenceGuid, in IwExtent3d? extents)
		{
			// Replaces any existing entry for the guid.
			_externalGeometryReferences[externalReferenceGuid] = (geomId, extents);
		}

		protected bool TryRemoveExternalReference(QGuid externalReferenceGuid)
		{
			// Only drops the guid; the nodes it reached stay until RemoveUnreferenced.
			return _externalGeometryReferences.Remove(externalReferenceGuid);
		}

		protected void SetGlobalTranslationInternal(IwVector3d globalTranslation)
		{
			_globalTranslation = globalTranslation;
		}
		#region Serialization
		protected GeometryTable()
		{
			// Defaults used by Read before ReadAndFill overwrites the scale and translation.
			_oneMeter = 1.0;
			_globalTranslation = IwVector3d.Zero;
		}

		/// <summary>
		/// Geometry.Create registers each node through its constructor, so its return value is not
		/// needed, and an unknown type tag yields no node. References are read last and registered
		/// with their stored extents.
		/// </summary>
		protected static void ReadAndFill(GeometryTable table, BinaryReader reader, IDataProvider brepDataProvider)
		{
			table.BrepDataProvider = brepDataProvider;

			ushort version = reader.ReadUInt16();
			if (version != CURRENT_FILE_VERSION)
				throw new InvalidDataException("GeometryTable.bin has no valid file version.");

			table._oneMeter = reader.ReadDouble();
			table._globalTranslation = new IwVector3d(reader.ReadDouble(), reader.ReadDouble(), reader.ReadDouble());

			int numGeometries = reader.ReadInt32();

			for (int i = 0; i < numGeometries; i++)
			{
				Geometry.Create(brepDataProvider, in table, reader);
			}

			int numExternalGeomReferences = reader.ReadInt32();
			for (int i = 0; i < numExternalGeomReferences; i++)
			{
				QGuid externalGuid = reader.ReadQGuid();
				uint geomId = reader.ReadUInt32();
				IwExtent3d? optExtents = Teltazo.SolidsSharp.Core.SerializationUtilities.ReadOptExtent3d(reader);
				table.RegisterExternalReference(geomId, externalGuid, optExtents);
			}
		}

		#endregion
		#region Geometry
		public abstract partial class Geometry : IAsyncDictionaryKey
		{
			/// <summary>
			/// Unique within GeometryTable; the constructor throws on a duplicate.
			/// </summary>
			public readonly uint Id;
			public readonly GeometryTable GeometryTable;

			/// <summary>
			/// Reads the id and the int type tag, then lets the subtype read its payload; each
			/// payload layout must match that subtype's SerializeGeometryImplementation.
			/// </summary>
			public static Geometry Create(IDataProvider brepDataProvider,
																		in GeometryTable geometryTable,
																		BinaryReader reader)
			{
				uint id = reader.ReadUInt32();
				// Types are written as int but cast to byte here, so only the low byte selects the
				// case.
				switch ((GeometryType)(byte)reader.ReadInt32())
				{
					case GeometryType.BrepValueGeometryType:
						{
							return BrepValueGeometry.Create(geometryTable, id, reader);
						}
					case GeometryType.BrepReferenceGeometryType:
						{
							return BrepReferenceGeometry.Create(brepDataProvider, geometryTable, id, reader);
						}
					case GeometryType.BrepSharedReferenceGeometryType:
						{
							return BrepSharedReferenceGeometry.Create(brepDataProvider, geometryTable, id, reader);
						}
					case GeometryType.CompositeGeometryType:
						{
							return CompositeGeometry.Create(geometryTable, id, reader);
						}
					case GeometryType.TransformedGeometryType:
						{
							return TransformedGeometry.Create(geometryTable, id, reader);
						}
					default:
						break;
				}

				return null;
			}

			/// <summary>
			/// Serializes the geometry and its dependencies.
			/// </summary>
			public async Task Serialize(BinaryWriter writer, IDataStorage storage = null, int maxNBytesForBrepEmbedding = 0, BrepGeometryGroups brepGroups = null)
			{
				// The id comes before the type tag, matching Create's read order. The subtype
				// writes the tag itself because a value brep may write a reference tag instead.
				writer.Write(Id);
				await SerializeGeometryImplementation(writer, storage, maxNBytesForBrepEmbedding, brepGroups);
			}

			protected abstract Task SerializeGeometryImplementation(BinaryWriter writer,
																															IDataStorage storage = null,
																															int maxNBytesForBrepEmbedding = 0,
																															BrepGeometryGroups brepGroups = null);

			/// <summary>
			/// Constructing a node is what adds it to the table. A duplicate id throws before
			/// anything changes; otherwise the node is queued for the equivalence index when one
			/// exists, stored, and _maxGeomId is raised.
			/// </summary>
			protected Geometry(in GeometryTable geometryTable, in uint id)
			{
				GeometryTable = geometryTable;
				Id = id;

				if (GeometryTable.GetGeometry(Id) != null)
					throw new ArgumentException("Duplicate Id's in GeometryTable");

				if (GeometryTable._geometryToId != null)
					GeometryTable._toAddToGeometryToId.Add(this);

				GeometryTable._geometries[Id] = this;

				if (id > GeometryTable._maxGeomId)
					GeometryTable._maxGeomId = id;
			}

			public abstract Task<IList<Brep>> GetInstancedBreps();

			/// <summary>
			/// Returns all geometry breps and their transformations. Note that two components with the same brep but different transformation may
			/// appear twice in the list.
			/// </summary>
			public abstract Task<IList<LabeledBrep>> GetTemplateBreps();

			public abstract IEnumerable<Geometry> GetDirectlyReferencedGeometry();

			public abstract void AddAllReferencedGeometryIds(HashSet<uint> referencedGeometryIds);

			public async Task<SystemNumericsExtensions.Vector3Bounds?> ComputeBounds()
			{
				IwExtent3d? extents = await ComputeExtents();
				return extents is null ? (SystemNumericsExtensions.Vector3Bounds?)null : Conversion.ToVector3Bounds(extents.Value);
			}

			/// <summary>
			/// Combines the template breps with the transforms collected along the subtree;
			/// ComputeBounds returns the same box as Vector3Bounds and null when there is none.
			/// </summary>
			public async Task<IwExtent3d?> ComputeExtents()
			{
				IList<LabeledBrep> templates = await GetTemplateBreps();
				return BoundingBoxUtilities.CalculateExtents(templates);
			}

			public abstract Task<R> Accept<R, A>(IGeometryVisitor<R, A> v, A accumulatedProperty);

			public abstract Task<bool> AsyncEquals(IAsyncDictionaryKey other);

			/// <summary>
			/// Adds a geometry that is equivalent to the current one. This also helps building mappings of geometries with different ids in different
			/// tables. If an equivalent geometry already exists, that one is returned instead.
			/// </summary>
			public async Task<Geometry> AddEquivalentTo(GeometryTable otherTable)
			{
				// If an equivalent node already exists there, it is reused, and while someone
				// listens, this node's descendants are paired with their equivalents so trackers
				// learn them too. Otherwise a copy is built, and the copy maps descendants
				// recursively. Either way the pair (this id, returned id) is raised last.
				Geometry added = await otherTable.GetEquivalentGeometry(this);
				if (added == null)
				{
					added = await AddCopyToImplementation(otherTable);
				}
				else if (otherTable.IncomingGeometryMapping != null)
				{
					List<(uint, uint)> submappings = new List<(uint, uint)>();
					await AddEquivalentSubMappings(otherTable, submappings);
					foreach ((uint thisSubId, uint otherSubId) in submappings)
					{
						otherTable.IncomingGeometryMapping?.Invoke(thisSubId, otherSubId);
					}
				}

				otherTable.IncomingGeometryMapping?.Invoke(Id, added.Id);
				return added;
			}

			protected abstract Task<Geometry> AddCopyToImplementation(GeometryTable otherTable);
			public abstract Task AddEquivalentSubMappings(GeometryTable otherTable, List<(uint, uint)> submappings);
		}

		/// <summary>
		/// Accept dispatches to the overload for the node's kind; every brep leaf kind arrives as
		/// BrepGeometry.
		/// </summary>
		public interface IGeometryVisitor<R, A>
		{
			Task<R> Visit(BrepGeometry g, A accumulatedProperty);
			Task<R> Visit(CompositeGeometry g, A accumulatedProperty);
			Task<R> Visit(TransformedGeometry g, A accumulatedProperty);
		}

		/// <summary>
		/// Computes a node's bounding box by walking the tree with the transform accumulated from
		/// the root: brep leaves transform their box, composites merge their children's boxes, and
		/// transformed nodes combine their own transform with the accumulated one.
		/// </summary>
		public class GeometryExtentCalculator : IGeometryVisitor<IwExtent3d?, TransformSRT>
		{
			public async Task<IwExtent3d?> ComputeBounds(Geometry g)
			{
				return await g.Accept(this, TransformSRT.Identity());
			}

			public async Task<IwExtent3d?> Visit(BrepGeometry g, TransformSRT accumulatedTransform)
			{
				IwExtent3d? bbox = (await g.GetBrep()).CalculateBoundingBox();
				return bbox?.GetTransformed(accumulatedTransform);
			}

			public async Task<IwExtent3d?> Visit(CompositeGeometry g, TransformSRT accumulatedTransform)
			{
				var bboxBuilder = new IwExtent3dBuilder();
				foreach (Geometry geom in g.Composition)
				{
					IwExtent3d? bbox = await geom.Accept(this, accumulatedTransform);
					// Children without a box are left out of the merge.
					if (bbox.HasValue)
						bboxBuilder.AddExtent(bbox.Value);
				}

				return bboxBuilder.ToExtent(0.0);
			}

			public async Task<IwExtent3d?> Visit(TransformedGeometry g, TransformSRT accumulatedTransform)
			{
				TransformSRT combinedTrans = g.Transformation.ConcatenateBefore(accumulatedTransform);
				return await g.Geometry.Accept(this, combinedTrans);
			}
		}

		/// <summary>
		/// Copies the visited tree into a fresh table with every brep node replaced by a
		/// BrepValueGeometry holding its loaded Brep. Nothing is looked up for reuse, so a node
		/// reached twice is copied twice.
		/// </summary>
		private class CopyAsValuesWithoutCompression : IGeometryVisitor<Geometry, object>
		{
			private MutableGeometryTable _copyTable;

			public CopyAsValuesWithoutCompression(IwVector3d globalTranslation, double oneMeter)
			{
				_copyTable = new MutableGeometryTable(globalTranslation, oneMeter);
			}

			public static async Task<MutableGeometryTable> GetCopy(GeometryTable table, IEnumerable<QGuid> productGuids)
			{
				var visitor = new CopyAsValuesWithoutCompression(table.GlobalTranslation, table.OneMeter);
				foreach (QGuid guid in productGuids)
				{
					Geometry geom = table.GetGeometry(guid);
					// References whose geometry is missing are skipped.
					if (geom is null)
						continue;
					Geometry copy = await geom.Accept(visitor, null);
					await visitor._copyTable.RegisterExternalReference(copy, guid, false);
				}

				return visitor._copyTable;
			}

			public async Task<Geometry> Visit(BrepGeometry g, object accumulatedProperty)
			{
				Brep brep = await g.GetBrep();
				return new BrepValueGeometry(_copyTable, brep);
			}

			public async Task<Geometry> Visit(CompositeGeometry g, object accumulatedProperty)
			{
				var copyComposition = new List<Geometry>();
				foreach (Geometry geom in g.Composition)
				{
					copyComposition.Add(await geom.Accept(this, null));
				}
				IList<Geometry> composition = copyComposition;
				return new CompositeGeometry(_copyTable, composition);
			}

			public async Task<Geometry> Visit(TransformedGeometry g, object accumulatedProperty)
			{
				Geometry innerCopy = await g.Geometry.Accept(this, null);
				return new TransformedGeometry(_copyTable, innerCopy, g.Transformation);
			}
		}
		#endregion Geometry

		#region Brep Geometry
		/// <summary>
		/// Leaf node holding one brep, with a hash given by the subtype or the file. It has no
		/// children, so reference marking and sub-mapping stop here.
		/// </summary>
		public abstract class BrepGeometry : Geometry
		{
			// polymorphic hash in geometry subclasses
			protected readonly int Hash;

			protected BrepGeometry(in GeometryTable geometryTable, in int hash, in uint id)
				: base(geometryTable, id)
			{
				Hash = hash;
			}

			protected BrepGeometry(in GeometryTable geometryTable, in int hash)
				: base(geometryTable)
			{
				Hash = hash;
			}

			/// <summary>
			/// Which of the Brep object and its bytes are currently cached.
			/// </summary>
			public enum BrepState : byte { NotLoaded = 0, BrepInMemory = 1, BytesInMemory = 2, AllInMemory = 3 }

			/// <summary>
			/// The template is the brep itself with this node's id and the identity transform;
			/// nodes above it on the path add their transforms.
			/// </summary>
			public override async Task<IList<LabeledBrep>> GetTemplateBreps()
			{
				Brep brep = await GetBrep();
				return new LabeledBrep[] { new LabeledBrep(brep, Id, TransformSRT.Identity()) };
			}

			/// <summary>
			/// A clone is returned so callers may transform it without touching the cached Brep.
			/// </summary>
			public override async Task<IList<Brep>> GetInstancedBreps()
			{
				Brep brep = await GetBrep();
				return new Brep[] { brep.Clone() };
			}

			public override async Task<R> Accept<R, A>(IGeometryVisitor<R, A> v, A accumulatedProperty)
			{
				return await v.Visit(this, accumulatedProperty);
			}

			/// <summary>
			/// AsyncEquals checks this hash first, so two brep nodes with different hashes are
			/// never equivalent.
			/// </summary>
			public override int GetHashCode()
			{
				return Hash;
			}

			public abstract Task<Brep> GetBrep();
			public abstract Task<byte[]> GetSerializedBrep();
			public abstract BrepState GetMemoryState();
			public abstract void FreeMemory(BrepInMemoryType toFree);

			public override IEnumerable<Geometry> GetDirectlyReferencedGeometry()
			{
				return Enumerable.Empty<Geometry>();
			}

			public override void AddAllReferencedGeometryIds(HashSet<uint> referencedGeometryIds)
			{ }

			public override async Task AddEquivalentSubMappings(GeometryTable otherTable, List<(uint, uint)> submappings)
			{
			}
		}

		/// <summary>
		/// Brep leaf that owns a pair of lazy values, one for the Brep object and one for its
		/// bytes, each produced by a generator that may read the other; the table's BrepInMemory
		/// decides which of them is reset after each read and what FreeMemory can release.
		/// </summary>
		public abstract class BrepOwningGeometry : BrepGeometry
		{
			protected readonly BrepGenerators Generators;

			protected BrepOwningGeometry(in GeometryTable geometryTable, in BrepGenerators generators, in int hash, in uint id)
				: base(geometryTable, hash, id)
			{
				Generators = generators;
			}

			protected BrepOwningGeometry(in GeometryTable geometryTable, in BrepGenerators generators, in int hash)
				: base(geometryTable, hash)
			{
				Generators = generators;
			}

			/// <summary>
			/// With SerializedOnly the Brep is reset after every GetBrep, so each call rebuilds it;
			/// with BrepOnly the bytes are reset after every GetSerializedBrep.
			/// </summary>
			private bool ResetBrepGenerator => GeometryTable.BrepInMemory == BrepInMemoryType.SerializedOnly;
			private bool ResetByteGenerator => GeometryTable.BrepInMemory == BrepInMemoryType.BrepOnly;

			public override BrepState GetMemoryState()
			{
				var brepReady = Generators.Brep.TryGetReadyValue(out var _);
				var bytesReady = Generators.Bytes.TryGetReadyValue(out _);
				if (brepReady && bytesReady)
					return BrepState.AllInMemory;
				if (brepReady)
					return BrepState.BrepInMemory;
				if (bytesReady)
					return BrepState.BytesInMemory;

				return BrepState.NotLoaded;
			}

			/// <summary>
			/// A ready Brep that cannot be reset to its generator has its caches deep-cleared
			/// instead; bytes are only reset.
			/// </summary>
			public override void FreeMemory(BrepInMemoryType toFree)
			{
				if (toFree == BrepInMemoryType.All || toFree == BrepInMemoryType.BrepOnly)
				{
					if (Generators.Brep.TryGetReadyValue(out var brep))
					{
						if (!Generators.Brep.TryResetToGenerator())
							brep.DeepClearCache();
					}
				}
				if (toFree == BrepInMemoryType.All || toFree == BrepInMemoryType.SerializedOnly)
				{
					if (Generators.Bytes.TryGetReadyValue(out var _))
						Generators.Bytes.TryResetToGenerator();
				}
			}

			public override async Task<Brep> GetBrep()
			{
				Brep brep = await Generators.Brep.Get();

				if (ResetBrepGenerator)
				{
					Generators.Brep.TryResetToGenerator();
				}
				return brep;
			}
			public override async Task<byte[]> GetSerializedBrep()
			{
				byte[] bytes = await Generators.Bytes.Get();
				if (ResetByteGenerator)
				{
					Generators.Bytes.TryResetToGenerator();
				}
				return bytes;
			}

			/// <summary>
			/// The two lazy values handed between nodes; AddCopyToImplementation passes the same
			/// pair to the copy, so both nodes share whatever is cached.
			/// </summary>
			protected struct BrepGenerators
			{
				public readonly IAsyncValue<Brep> Brep;
				public readonly IAsyncValue<byte[]> Bytes;

				public BrepGenerators(IAsyncValue<Brep> brep, IAsyncValue<byte[]> bytes)
				{
					Brep = brep;
					Bytes = bytes;
				}
			}
		}

		public partial class BrepValueGeometry : BrepOwningGeometry
		{
			/// <summary>
			/// Payload is the brep, read directly by Brep.ReadBinary, followed by the hash.
			/// Serialize writes the brep bytes without a length prefix, so the brep reader must
			/// consume exactly those bytes.
			/// </summary>
			internal static BrepGeometry Create(GeometryTable geometryTable, uint id, BinaryReader reader)
			{
				Brep brep = Brep.ReadBinary(reader);
				int hash = reader.ReadInt32();

				return new BrepValueGeometry(in geometryTable, in id, brep, hash);
			}

			/// <summary>
			/// SerializedOnly keeps the serialized bytes as a constant and rebuilds the Brep from
			/// them; every other mode keeps the Brep as a constant and serializes it on demand.
			/// </summary>
			private static BrepGenerators GetGenerators(Brep brep, BrepInMemoryType type)
			{
				switch (type)
				{
					case (BrepInMemoryType.SerializedOnly):
						{
							byte[] bytes = BrepSerialization.BrepToBytes(brep);
							var brepGen = ConversionTools.FuncBrep(bytes);
							return new BrepGenerators(AsyncValues.CreateFromGenerator(in brepGen, true),
																								AsyncValues.CreateConstant<byte[]>(bytes));
						}
					case (BrepInMemoryType.BrepOnly):
					default:
						{
							var byteGen = ConversionTools.FuncBytes(brep);
							return new BrepGenerators(AsyncValues.CreateConstant(brep), AsyncValues.CreateFromGenerator(in byteGen, true));
						}
				}
			}

			protected override async Task SerializeGeometryImplementation(BinaryWriter writer,
																																		  IDataStorage storage = null,
																																		  int maxNBytesForBrepEmbedding = 0,
																																		  BrepGeometryGroups brepGroups = null)
			{
				byte[] serializedBrep = await GetSerializedBrep();

				// Example: with a limit of 1000 and a storage given, a 600-byte brep is embedded
				// and a 5000-byte one is written as a reference.
				if (storage == null || serializedBrep.Length <= maxNBytesForBrepEmbedding)
				{
					writer.Write((int)GeometryType.BrepValueGeometryType);
					writer.Write(serializedBrep);
				}
				else
				{
					await WriteAsReference(writer, storage, brepGroups, serializedBrep);
				}

				// The hash follows every variant, since each reader takes it last.
				writer.Write(Hash);
			}

			/// <summary>
			/// Writes a reference payload in place of the brep. A grouped node gets the shared tag
			/// with its group guid and index; otherwise a new guid is created and the bytes are
			/// staged as that guid's brep file. The group files themselves are staged later by
			/// BrepGeometryGroups.
			/// </summary>
			private async Task WriteAsReference(BinaryWriter writer, IDataStorage storage, BrepGeometryGroups brepGroups, byte[] brepBytes)
			{
				QGuid guid;
				var groupReference = brepGroups?.GetGroupInfo(this);
				if (groupReference.HasValue)
				{
					// 4 is BrepSharedReferenceGeometryType, which Create reads back as a shared
					// reference.
					writer.Write(4);
					QGuidSerializationExtensions.Write(writer, groupReference.Value.GeometryGroup);
					writer.Write(groupReference.Value.IndexInGroups);
				}
				else
				{
					// A new guid per write means the same brep gets a differently named file each
					// time the table is saved.
					guid = new QGuid(Guid.NewGuid());
					writer.Write((int)GeometryType.BrepReferenceGeometryType);
					QGuidSerializationExtensions.Write(writer, guid);

					using (var ms = new MemoryStream(brepBytes))
					{
						storage.StageDataForWrite(QPath.Combine(StoragePaths.BrepDir(), GetBrepFileName(guid)), await StreamConverter.ToByteArray(ms));
					}
				}
			}

			/// <summary>
			/// Requires the same kind and hash, then a byte-for-byte comparison of the serialized
			/// breps; reference nodes holding the same brep are not equal to a value node.
			/// </summary>
			public override async Task<bool> AsyncEquals(IAsyncDictionaryKey other)
			{
				if (other is BrepValueGeometry otherBrepGeom)
				{
					if (this == other)
						return true;

					// hash is just over energy and mass, could be the same, but
					// breps may still be different
					if (GetHashCode() == other.GetHashCode())
						return (await GetSerializedBrep()).SequenceEqual(await otherBrepGeom.GetSerializedBrep());
				}

				return false;
			}

			protected override async Task<Geometry> AddCopyToImplementation(GeometryTable otherTable)
			{
				// The copy shares this node's generators and hash, so it sees the same cached Brep
				// and bytes.
				return new BrepValueGeometry(in otherTable, Hash, in Generators);
			}

			private BrepValueGeometry(in GeometryTable geometryTable, in uint id, int hash, in BrepGenerators generators)
				: base(geometryTable, in generators, hash, id)
			{ }

			private BrepValueGeometry(in GeometryTable geometryTable, int hash, in BrepGenerators generators)
				: base(geometryTable, in generators, hash) {}
		}

		public partial class BrepReferenceGeometry : BrepOwningGeometry
		{
			/// <summary>
			/// Guid of the brep file this node loads from the provider.
			/// </summary>
			public readonly QGuid Reference;
			private readonly IDataProvider _brepDataProvider;

			internal static BrepGeometry Create(IDataProvider brepDataProvider, GeometryTable geometryTable, uint id, BinaryReader reader)
			{
				QGuid guid = reader.ReadQGuid();
				int hash = reader.ReadInt32();

				return new BrepReferenceGeometry(in geometryTable, in id, brepDataProvider, in guid, hash);
			}

			/// <summary>
			/// BrepOnly loads the Brep from the file and derives the bytes from it; SerializedOnly
			/// and All load the bytes and parse the Brep from them.
			/// </summary>
			private static BrepGenerators GetGenerators(IDataProvider provider, QGuid reference, BrepInMemoryType type)
			{
				switch (type)
				{
					case (BrepInMemoryType.BrepOnly):
						{
							var brepGen = ConversionTools.FuncBrep(provider, reference);
							IAsyncValue<Brep> brepVal = AsyncValues.CreateFromGenerator(in brepGen, true);
							var byteGen = ConversionTools.FuncBytes(brepVal);
							return new BrepGenerators(brepVal, AsyncValues.CreateFromGenerator(in byteGen, true));
						}
					case (BrepInMemoryType.SerializedOnly):
					default:
						{
							var byteGen = ConversionTools.FuncBytes(provider, reference);
							IAsyncValue<byte[]> byteGenerator = AsyncValues.CreateFromGenerator(in byteGen, true);
							var brepGen = ConversionTools.FuncBrep(byteGenerator);
							return new BrepGenerators(AsyncValues.CreateFromGenerator(in brepGen, true), byteGenerator);
						}
				}
			}

			protected override async Task SerializeGeometryImplementation(BinaryWriter writer,
																																		  IDataStorage storage = null,
																																		  int maxNBytesForBrepEmbedding = 0,
																																		  BrepGeometryGroups brepGroups = null)
			{
				// Only the guid and hash are written; this method never stages the brep file.
				writer.Write((int)GeometryType.BrepReferenceGeometryType);
				QGuidSerializationExtensions.Write(writer, Reference);
				writer.Write(Hash);
			}

			public override async Task<bool> AsyncEquals(IAsyncDictionaryKey other)
			{
				// Two reference nodes are equivalent exactly when they name the same file guid;
				// the hash is not compared.
				if (other is BrepReferenceGeometry otherBrepRef)
				{
					if (this == other)
						return true;
					return Reference.Equals(otherBrepRef.Reference);
				}

				return false;
			}

			/// <summary>
			/// copy reference to other table
			/// </summary>
			protected override async Task<Geometry> AddCopyToImplementation(GeometryTable otherTable)
			{
				return new BrepReferenceGeometry(in otherTable, _brepDataProvider, Reference, Hash, in Generators);
			}

			private BrepReferenceGeometry(in GeometryTable geometryTable, in uint id, IDataProvider brepDataProvider, QGuid reference, int hash, in BrepGenerators generators)
				: base(geometryTable, in generators, hash, id)
			{
				Reference = reference;
				_brepDataProvider = brepDataProvider;
			}

			private BrepReferenceGeometry(in GeometryTable geometryTable, IDataProvider brepDataProvider, QGuid reference, int hash, in BrepGenerators generators)
				: base(geometryTable, in generators, hash)
			{
				Reference = reference;
				_brepDataProvider = brepDataProvider;
			}
		}

		/// <summary>
		/// Brep leaf that is one entry of a multi-brep file: Reference names the file and
		/// IndexInReference the position in it. Loading and caching are delegated to the table's
		/// BrepCollection for that file, so all nodes naming the file share one load and one memory
		/// state.
		/// </summary>
		public class BrepSharedReferenceGeometry : BrepGeometry
		{
			public readonly QGuid Reference;
			public readonly uint IndexInReference;

			private readonly IDataProvider _brepDataProvider;

			internal static BrepGeometry Create(IDataProvider brepDataProvider, GeometryTable geometryTable, uint id, BinaryReader reader)
			{
				QGuid guid = reader.ReadQGuid();
				uint indexInReference = reader.ReadUInt32();
				int hash = reader.ReadInt32();
				return new BrepSharedReferenceGeometry(in geometryTable, in id, brepDataProvider, guid, in indexInReference, hash);
			}

			protected override async Task SerializeGeometryImplementation(BinaryWriter writer,
																																		  IDataStorage storage = null,
																																		  int maxNBytesForBrepEmbedding = 0,
																																		  BrepGeometryGroups brepGroups = null)
			{
				writer.Write((int)GeometryType.BrepSharedReferenceGeometryType);
				QGuidSerializationExtensions.Write(writer, Reference);
				writer.Write(IndexInReference);
				writer.Write(Hash);
			}

			public override async Task<bool> AsyncEquals(IAsyncDictionaryKey other)
			{
				// Equivalent when both the file guid and the index match.
				if (other is BrepSharedReferenceGeometry otherBrepRef)
				{
					if (this == other)
						return true;
					return Reference.Equals(otherBrepRef.Reference) && IndexInReference == otherBrepRef.IndexInReference;
				}

				return false;
			}

			/// <summary>
			/// copy reference to other table -> same data can be in two different BrepCollections! But just reference one
			/// </summary>
			protected override async Task<Geometry> AddCopyToImplementation(GeometryTable otherTable)
			{
				// The copy finds or creates its own collection in the other table, so the same
				// file data can be loaded once per table.
				return new BrepSharedReferenceGeometry(in otherTable, _brepDataProvider, in Reference, in IndexInReference, in Hash);
			}

			public override async Task<Brep> GetBrep()
			{
				return await GetCollection().GetBrep((int)IndexInReference);
			}

			public override async Task<byte[]> GetSerializedBrep()
			{
				return await GetCollection().GetBytes((int)IndexInReference);

			}
			public override BrepState GetMemoryState()
			{
				return GetCollection().GetMemoryState();
			}

			public override void FreeMemory(BrepInMemoryType toFree)
			{
				GetCollection().FreeMemory(toFree);
			}

			private BrepCollection GetCollection()
			{
				// Created on first use with this node's provider and the table's BrepInMemory;
				// later nodes with the same Reference reuse it, whatever provider they hold.
				if (!GeometryTable._brepCollections.TryGetValue(Reference, out BrepCollection collection))
				{
					collection = new BrepCollection(Reference, _brepDataProvider, GeometryTable.BrepInMemory);
					GeometryTable._brepCollections[Reference] = collection;
				}
				return collection;
			}

			private BrepSharedReferenceGeometry(in GeometryTable geometryTable, IDataProvider brepDataProvider, in QGuid reference, in uint indexInReference, in int hash)
				: base(geometryTable, in hash)
			{
				Reference = reference;
				IndexInReference = indexInReference;
				_brepDataProvider = brepDataProvider;
			}

			private BrepSharedReferenceGeometry(in GeometryTable geometryTable, in uint id, IDataProvider brepDataProvider, QGuid reference, in uint indexInReference, int hash)
				: base(geometryTable, in hash, in id)
			{
				Reference = reference;
				IndexInReference = indexInReference;
				_brepDataProvider = brepDataProvider;
			}
		}

		/// <summary>
		/// Loads a whole multi-brep file once and serves entries by index, keeping a list of Brep
		/// objects and a list of byte arrays, one derived from the other according to the memory
		/// type.
		/// </summary>
		protected class BrepCollection
		{
			private readonly IAsyncValue<List<Brep>> _brepList;
			private readonly IAsyncValue<List<byte[]>> _bytesList;
			private readonly BrepInMemoryType _memoryType;

			public BrepCollection(QGuid reference, IDataProvider brepDataProvider, BrepInMemoryType memoryType)
			{
				// BrepOnly reads the file as Breps and derives the bytes from them; otherwise the
				// bytes are read and the Breps are derived from the bytes.
				switch (memoryType)
				{
					case (BrepInMemoryType.BrepOnly):
						{
							var brepValGenFunc = ConversionTools.FuncBrepList(brepDataProvider, reference);
							_brepList = AsyncValues.CreateFromGenerator(in brepValGenFunc, false);
							var byteValGenFunc = ConversionTools.FuncBytesList(_brepList);
							_bytesList = AsyncValues.CreateFromGenerator(in byteValGenFunc, false);
							break;
						}
					case (BrepInMemoryType.SerializedOnly):
					default:
						{
							var byteValGenFunc = ConversionTools.FuncBytesList(brepDataProvider, reference);
							_bytesList = AsyncValues.CreateFromGenerator(in byteValGenFunc, false);

							var brepValGenFunc = ConversionTools.FuncBrepList(_bytesList);
							_brepList = AsyncValues.CreateFromGenerator(in brepValGenFunc, false);
							break;
						}
				}

				_memoryType = memoryType;
			}

			/// <summary>
			/// With SerializedOnly each call decodes a new Brep from the cached bytes; otherwise
			/// the cached Brep object itself is returned. An index outside the list throws
			/// ArgumentException.
			/// </summary>
			public async Task<Brep> GetBrep(int index)
			{
				if (_memoryType == BrepInMemoryType.SerializedOnly)
				{
					List<byte[]> list = await _bytesList.Get();

					if (index < 0 || index >= list.Count)
						throw new ArgumentException();

					return BrepSerialization.BytesToBrep(list[index]);
				}
				else
				{
					List<Brep> list = await _brepList.Get();
					if (index < 0 || index >= list.Count)
						throw new ArgumentException();

					return list[index];
				}
			}


			/// <summary>
			/// With BrepOnly each call serializes the cached Brep again; otherwise the cached byte
			/// array itself is returned.
			/// </summary>
			public async Task<byte[]> GetBytes(int index)
			{
				if (_memoryType == BrepInMemoryType.BrepOnly)
				{
					List<Brep> list = await _brepList.Get();

					if (index < 0 || index >= list.Count)
						throw new ArgumentException();

					return BrepSerialization.BrepToBytes(list[index]);
				}
				else
				{
					List<byte[]> list = await _bytesList.Get();
					if (index < 0 || index >= list.Count)
						throw new ArgumentException();

					return list[index];
				}
			}

			/// <summary>
			/// Freeing Breps resets the list or, if it cannot be reset, deep-clears each Brep;
			/// freeing bytes only resets the list.
			/// </summary>
			public void FreeMemory(BrepInMemoryType toFree)
			{
				if (toFree == BrepInMemoryType.All || toFree == BrepInMemoryType.BrepOnly)
				{
					if (_brepList.TryGetReadyValue(out List<Brep> brepList))
					{
						if (!_brepList.TryResetToGenerator())
						{
							foreach (Brep brep in brepList)
								brep.DeepClearCache();
						}
					}
				}

				if (toFree == BrepInMemoryType.All || toFree == BrepInMemoryType.SerializedOnly)
				{
					if (_bytesList.TryGetReadyValue(out List<byte[]> _))
						_bytesList.TryResetToGenerator();
				}
			}
			public BrepGeometry.BrepState GetMemoryState()
			{
				var brepReady = _brepList.TryGetReadyValue(out var _);
				var bytesReady = _bytesList.TryGetReadyValue(out var _);
				if (brepReady && bytesReady)
					return BrepGeometry.BrepState.AllInMemory;
				if (brepReady)
					return BrepGeometry.BrepState.BrepInMemory;
				if (bytesReady)
					return BrepGeometry.BrepState.BytesInMemory;

				return BrepGeometry.BrepState.NotLoaded;
			}
		}

		/// <summary>
		/// Collection of static functions realizing how to convert obj to (List<> of) Brep(BrepObj instance) to byte[]
		/// </summary>
		private static class ConversionTools
		{
			/// <summary>
			/// Overloads that take an in-memory list convert it eagerly when the function is built
			/// and return that same list on each call; the single-value, provider and generator
			/// overloads do their work on every call.
			/// </summary>
			public static Func<Task<byte[]>> FuncBytes(Brep brep)
			{
				return () => Task.FromResult(BrepSerialization.BrepToBytes(brep));
			}
			
			public static Func<Task<Brep>> FuncBrep(byte[] bytes)
			{
				return () => Task.FromResult(BrepSerialization.BytesToBrep(bytes));
			}

			public static Func<Task<List<byte[]>>> FuncBytesList(List<Brep> brepList)
			{
				List<byte[]> bytesList = brepList.Select(b => BrepSerialization.BrepToBytes(b)).ToList();

				return () => Task.FromResult(bytesList);
			}
			
			public static Func<Task<List<Brep>>> FuncBrepList(List<byte[]> bytesList)
			{
				List<Brep> brepList = bytesList.Select(b => BrepSerialization.BytesToBrep(b)).ToList();

				return () => Task.FromResult(brepList);
			}
			
			
			public static Func<Task<Brep>> FuncBrep(IDataProvider provider, QGuid reference)
			{
				return async () => 
				{
					using (Stream stream = await provider.GetData(GetBrepFileName(reference)))
					using (BinaryReader reader = new BinaryReader(stream))
						return Brep.ReadBinary(reader);
				};
			}

			public static Func<Task<List<Brep>>> FuncBrepList(IDataProvider provider, QGuid reference)
			{
				return async () =>
				{
					using (Stream stream = await provider.GetData(GetBrepFileName(reference)))
					using (BinaryReader reader = new BinaryReader(stream))
						return BrepSerialization.ReadListBinary(reader);
				};
			}
			
			
			public static Func<Task<Brep>> FuncBrep(IAsyncValue<byte[]> byteGenerator)
			{
				return async () =>
				{
					byte[] bytes = await byteGenerator.Get();
					return BrepSerialization.BytesToBrep(bytes);
				};
			}
			
			public static Func<Task<List<Brep>>> FuncBrepList(IAsyncValue<List<byte[]>> byteListGenerator)
			{
				return async () =>
				{
					List<byte[]> list = await byteListGenerator.Get();
					return list.Select(b => BrepSerialization.BytesToBrep(b)).ToList();
				};
			}

			
			public static Func<Task<byte[]>> FuncBytes(IDataProvider provider, QGuid reference)
			{
				return async () =>
				{
					return await provider.GetDataByteArray(GetBrepFileName(reference));
				};
			}

			/// <summary>
			/// The file holds a brep list, so the bytes are produced by re-serializing each parsed
			/// brep rather than by slicing the file.
			/// </summary>
			public static Func<Task<List<byte[]>>> FuncBytesList(IDataProvider provider, QGuid reference)
			{
				return async () =>
				{
					using (Stream stream = await provider.GetData(GetBrepFileName(reference)))
					using (BinaryReader reader = new BinaryReader(stream))
						return BrepSerialization.ReadListBinary(reader).Select(b => BrepSerialization.BrepToBytes(b)).ToList();
				};
			}

			
			public static Func<Task<byte[]>> FuncBytes(IAsyncValue<Brep> brepGenerator)
			{
				return async () =>
				{
					Brep brep = await brepGenerator.Get();
					return BrepSerialization.BrepToBytes(brep);
				};
			}

			public static Func<Task<List<byte[]>>> FuncBytesList(IAsyncValue<List<Brep>> brepListGenerator)
			{
				return async () =>
				{
					List<Brep> list = await brepListGenerator.Get();
					return list.Select(b => BrepSerialization.BrepToBytes(b)).ToList();
				};
			}
		}

		/// <summary>
		/// Assigns brep nodes to shared files during Serialize: each group is a guid with an
		/// ordered id list, and a node's position in that list is the IndexInReference written for
		/// it and the order its brep takes in the group file.
		/// </summary>
		public class BrepGeometryGroups
		{
			private Dictionary<QGuid, IList<uint>> _groups;
			private Dictionary<uint, QGuid> _idToGroup;

			private GeometryTable _geometryTable;

			public BrepGeometryGroups(GeometryTable geometryTable)
			{
				_geometryTable = geometryTable;
				_groups = new Dictionary<QGuid, IList<uint>>();
				_idToGroup = new Dictionary<uint, QGuid>();
			}

			public void AddGroup(QGuid reference, IList<BrepGeometry> group)
			{
				_groups[reference] = group.Select(g => g.Id).ToArray();
				foreach (BrepGeometry geom in group)
				{
					_idToGroup[geom.Id] = reference;
				}
			}

			/// <summary>
			/// Null when the node is in no group.
			/// </summary>
			public (QGuid GeometryGroup, uint IndexInGroups)? GetGroupInfo(BrepGeometry geom)
			{
				if (_idToGroup.TryGetValue(geom.Id, out QGuid groupIndex))
				{
					if (!_groups.TryGetValue(groupIndex, out IList<uint> group))
						return null;

					int index = group.IndexOf(geom.Id);
					if (index < 0)
						return null;

					return (groupIndex, (uint)index);
				}
				else
				{
					return null;
				}
			}

			public async Task StageDataForWrite(IDataStorage storage)
			{
				foreach (var (groupIndex, group) in _groups)
				{
					using (MemoryStream stream = new MemoryStream())
					using (BinaryWriter writer = new BinaryWriter(stream))
					{
						await WriteGroupBreps(writer, group);
						storage.StageDataForWrite(Path.Combine(StoragePaths.BrepDir(), GetBrepFileName(groupIndex)), stream.ToArray());
					}
				}
			}

			/// <summary>
			/// Breps whose object is null are left out of the file.
			/// </summary>
			private async Task WriteGroupBreps(BinaryWriter writer, IList<uint> group)
			{
				IEnumerable<BrepGeometry> geoms = group.Select(id => _geometryTable.GetGeometry(id) as BrepGeometry);
				List<IwObject> brepObjects = new List<IwObject>();
				foreach (var geom in geoms)
				{
					IwAObject brepObj = (await geom.GetBrep()).Get();
					if (brepObj != null)
						brepObjects.Add((IwObject)brepObj);
				}

				ObjectsSerializator.WriteBinary(brepObjects, writer, null);
			}
		}
		#endregion Brep_Geometry
		#region Composite_Geometry
		public partial class CompositeGeometry : Geometry
		{
			/// <summary>
			/// Child ids resolved through the table on each access, so Composition yields null for
			/// an id the table lacks.
			/// </summary>
			public readonly IList<uint> CompositionIds;
			public IEnumerable<Geometry> Composition => CompositionIds.Select(id => GeometryTable.GetGeometry(id));

			private CompositeGeometry(in GeometryTable geometryTable, in uint id, in IList<uint> composition)
				: base(geometryTable, id)
			{
				CompositionIds = composition;
			}

			internal CompositeGeometry(in GeometryTable geometryTable, in IList<Geometry> composition)
				: base(geometryTable)
			{
				CompositionIds = composition.Select(g => g.Id).ToArray();
			}

			protected override async Task SerializeGeometryImplementation(BinaryWriter writer,
																																		  IDataStorage storage = null,
																																		  int maxNBytesForBrepEmbedding = 0,
																																		  BrepGeometryGroups brepGroups = null)
			{
				// Payload: the child count, then each child id, read back by Create in the same
				// order.
				writer.Write((int)GeometryType.CompositeGeometryType);
				writer.Write(CompositionIds.Count);
				foreach (uint id in CompositionIds)
				{
					writer.Write(id);
				}
			}

			internal static CompositeGeometry Create(GeometryTable geometryTable, uint id, BinaryReader reader)
			{
				int count = reader.ReadInt32();
				var listids = new List<uint>();
				for (int i = 0; i < count; i++)
				{
					listids.Add(reader.ReadUInt32());
				}
				IList<uint> compGeom = listids;
				return new CompositeGeometry(in geometryTable, in id, in compGeom);
			}

			public override async Task<R> Accept<R, A>(IGeometryVisitor<R, A> v, A accumulatedProperty)
			{
				return await v.Visit(this, accumulatedProperty);
			}

			public override async Task<IList<Brep>> GetInstancedBreps()
			{
				var result = new List<Brep>();

				foreach (Geometry geom in Composition)
				{
					result.AddRange(await geom.GetInstancedBreps());
				}

				return result;
			}

			public override async Task<IList<LabeledBrep>> GetTemplateBreps()
			{
				var result = new List<LabeledBrep>();

				foreach (Geometry geom in Composition)
				{
					result.AddRange(await geom.GetTemplateBreps());
				}

				return result;
			}

			public override IEnumerable<Geometry> GetDirectlyReferencedGeometry()
			{
				return Composition;
			}

			public override void AddAllReferencedGeometryIds(HashSet<uint> referencedGeometryIds)
			{
				foreach (var geom in Composition)
				{
					referencedGeometryIds.Add(geom.Id);
					geom.AddAllReferencedGeometryIds(referencedGeometryIds);
				}
			}

			public override async Task<bool> AsyncEquals(IAsyncDictionaryKey other)
			{
				// Children are compared without regard to order, after an order-independent hash
				// match.
				if (other is CompositeGeometry otherCompGeom)
				{
					if (this == other)
						return true;

					if (GetHashCode() == otherCompGeom.GetHashCode())
						return await GeometryTableUtilities.ScrambledAsyncEquals(Composition, otherCompGeom.Composition);
				}
				return false;
			}

			public override int GetHashCode()
			{
				// Combined from the children's own hashes, so every call recurses through the
				// whole subtree.
				return HashAndCompareExtensions.GetOrderIndependentHashCode(Composition);
			}

			protected override async Task<Geometry> AddCopyToImplementation(GeometryTable otherTable)
			{
				// Children are added to the other table first so the new composite can name their
				// ids there.
				var compositionCopy = new List<Geometry>();
				foreach (Geometry oldgeom in Composition)
				{
					compositionCopy.Add(await oldgeom.AddEquivalentTo(otherTable));
				}
				IList<Geometry> toCopy = compositionCopy;
				return new CompositeGeometry(in otherTable, toCopy);
			}

			public override async Task AddEquivalentSubMappings(GeometryTable otherTable, List<(uint, uint)> submappings)
			{
				// Only children that already have an equivalent in the other table are paired;
				// their descendants are mapped by calling AddEquivalentTo on them, which raises
				// their mapping events.
				foreach (Geometry geom in Composition)
				{
					var otherGeom = await otherTable.GetEquivalentGeometry(geom);
					if (otherGeom != null)
					{
						submappings.Add((geom.Id, otherGeom.Id));
						await geom.AddEquivalentTo(otherTable);
					}
				}
			}
		}
		#endregion Composite_Geometry
		#region Transformed_Geometry
		public partial class TransformedGeometry : Geometry
		{
			/// <summary>
			/// Resolved by id on each access; null when the child is not in the table.
			/// </summary>
			public Geometry Geometry => GeometryTable.GetGeometry(GeometryId);
			public readonly uint GeometryId;
			public readonly TransformSRT Transformation;

			private TransformedGeometry(in GeometryTable geometryTable, in uint id, in uint geometryId, in TransformSRT transformation)
				: base(geometryTable, id)
			{
				GeometryId = geometryId;
				Transformation = transformation;
			}

			internal TransformedGeometry(in GeometryTable geometryTable, in Geometry geometry, in TransformSRT transformation)
				: base(geometryTable)
			{
				GeometryId = geometry.Id;
				Transformation = transformation;
			}

			protected override async Task SerializeGeometryImplementation(BinaryWriter writer,
																																		  IDataStorage storage = null,
																																		  int maxNBytesForBrepEmbedding = 0,
																																		  BrepGeometryGroups brepGroups = null)
			{
				// Payload: the child id, then the transform.
				writer.Write((int)GeometryType.TransformedGeometryType);
				writer.Write(GeometryId);
				Transformation.SerializeBinary(writer);
			}

			internal static TransformedGeometry Create(GeometryTable geometryTable, uint id, BinaryReader reader)
			{
				uint geomId = reader.ReadUInt32();
				TransformSRT transformation = TransformSRT.DeserializeBinary(reader);
				return new TransformedGeometry(geometryTable, id, geomId, transformation);
			}

			public override async Task<R> Accept<R, A>(IGeometryVisitor<R, A> v, A accumulatedProperty)
			{
				return await v.Visit(this, accumulatedProperty);
			}

			public override async Task<IList<Brep>> GetInstancedBreps()
			{
				var result = new List<Brep>();
				// Each child brep is cloned before it is transformed, so the child's own instances
				// stay untouched.
				foreach (Brep geom in await Geometry.GetInstancedBreps())
				{
					Brep toTransform = geom.Clone();
					toTransform.Transform(Transformation);
					result.Add(toTransform);
				}

				return result;
			}

			public override async Task<IList<LabeledBrep>> GetTemplateBreps()
			{
				var result = new List<LabeledBrep>();

				// Each child template keeps its brep and id and gets this node's transform
				// combined with its own through ConcatenateAfter.
				foreach (LabeledBrep geom in await Geometry.GetTemplateBreps())
				{
					result.Add(new LabeledBrep(geom.Brep, geom.Id, Transformation.ConcatenateAfter(geom.Transformation)));
				}

				return result;
			}

			public override IEnumerable<Geometry> GetDirectlyReferencedGeometry()
			{
				return new[] { Geometry };
			}

			public override void AddAllReferencedGeometryIds(HashSet<uint> referencedGeometryIds)
			{
				referencedGeometryIds.Add(Geometry.Id);
				Geometry.AddAllReferencedGeometryIds(referencedGeometryIds);
			}

			public override async Task<bool> AsyncEquals(IAsyncDictionaryKey other)
			{
				// Requires a matching hash, an equal transform and an equivalent child.
				if (other is TransformedGeometry otherTransGeom)
				{
					if (this == other)
						return true;

					if (GetHashCode() == other.GetHashCode())
						return Transformation.Equals(otherTransGeom.Transformation) && await Geometry.AsyncEquals(otherTransGeom.Geometry);
				}
				return false;
			}

			public override int GetHashCode()
			{
				return HashCode.Combine(Transformation, Geometry);
			}

			protected override async Task<Geometry> AddCopyToImplementation(GeometryTable otherTable)
			{
				// have to get new geomeotry of different table version
				Geometry newGeom = await Geometry.AddEquivalentTo(otherTable);

				// new transformed geometry in other table
				return new TransformedGeometry(in otherTable, in newGeom, in Transformation);
			}

			public override async Task AddEquivalentSubMappings(GeometryTable otherTable, List<(uint, uint)> submappings)
			{
				// When the child has an equivalent there, the pair is recorded and the search
				// continues down that child.
				var otherGeom = await otherTable.GetEquivalentGeometry(Geometry);
				if (otherGeom == null)
					return;

				submappings.Add((GeometryId, otherGeom.Id));
				await Geometry.AddEquivalentSubMappings(otherTable, submappings);
			}
		}
		#endregion Transformed_Geometry
		#region GeomendtIdPath
		/// <summary>
		/// Addresses a node chain starting at a product's root by ids in one table; GeometryPath
		/// resolves the ids on every access, and the leaf-to-world transform is cached on first
		/// use.
		/// </summary>
		public class InstancePath : IAsyncDictionaryKey
		{
			public readonly List<uint> GeometryIdPath;
			public readonly GeometryTable GeometryTable;
			public readonly QGuid ProductGuid;

			public List<Geometry> GeometryPath
			{
				get
				{
					return GeometryIdPath.Select(id => GeometryTable.GetGeometry(id)).ToList();
				}
			}

			/// <summary>
			/// Cached result of LeafToWorld.
			/// </summary>
			private TransformSRT? _leafToWorld;

			public InstancePath(in GeometryTable geometryTable, QGuid productGuid)
			{
				GeometryTable = geometryTable;
				ProductGuid = productGuid;
				GeometryIdPath = new List<uint>();
			}

			public InstancePath(in GeometryTable geometryTable, QGuid productGuid, List<uint> geometryIdPath)
			{
				GeometryTable = geometryTable;
				ProductGuid = productGuid;
				GeometryIdPath = geometryIdPath;
			}

			public InstancePath(in GeometryTable geometryTable, QGuid productGuid, List<Geometry> geometryPath)
			{
				GeometryTable = geometryTable;
				ProductGuid = productGuid;
				GeometryIdPath = new List<uint>(geometryPath.Select(g => g.Id));
			}

			public InstancePath AddToPath(Geometry geom)
			{
				List<uint> newPath = new List<uint>(GeometryIdPath);
				newPath.Add(geom.Id);
				return new InstancePath(GeometryTable, ProductGuid, newPath);
			}

			/// <summary>
			/// Returns null for a null node or an empty path.
			/// </summary>
			public InstancePath InsertInFront(Geometry toInsert)
			{
				if (toInsert == null || GeometryIdPath.Count == 0)
					return null;

				List<uint> newPath = new List<uint>(GeometryIdPath);
				newPath.Insert(0, toInsert.Id);
				return new InstancePath(GeometryTable, ProductGuid, newPath);
			}

			/// <summary>
			/// Inserts before the first occurrence of geomHint; null when geomHint is null or not
			/// on the path.
			/// </summary>
			public InstancePath InsertBefore(Geometry toInsert, Geometry geomHint)
			{
				if (geomHint == null)
					return null;

				List<uint> newPath = new List<uint>(GeometryIdPath);
				int index = newPath.IndexOf(geomHint.Id);
				if (index == -1)
					return null;

				newPath.Insert(index, toInsert.Id);
				return new InstancePath(GeometryTable, ProductGuid, newPath);
			}

			/// <summary>
			/// A path with no table, the empty guid and no ids, used by FullSubentPath.CreateNull.
			/// </summary>
			public static InstancePath CreateNull()
			{
				GeometryTable table = null;
				return new InstancePath(table, QGuid.Empty);
			}

			/// <summary>
			/// Number of components in the path
			/// </summary>
			public int Count => GeometryPath.Count;

			/// <summary>
			///  Checks whether the encoded path actually belongs to the product and forms a valid path.
			/// </summary>
			public bool IsValid()
			{
				// Valid when every id resolves, the first node is the product's root and each node
				// directly references the next. Example: root composite 5 holding transform 7 over
				// brep 2 gives a valid [5, 7, 2], while [5, 2] fails. A product with no geometry
				// is valid only with an empty path.
				Geometry firstGeom = GeometryTable.GetGeometry(ProductGuid);
				List<Geometry> fullPath = GeometryPath;

				if (fullPath.Any(g => g == null))
					return false;

				if (firstGeom == null)
					return fullPath.Count == 0;

				if (firstGeom != fullPath[0])
					return false;
				for (int i = 0; i < fullPath.Count - 1; i++)
				{
					if (!fullPath[i].GetDirectlyReferencedGeometry().Contains(fullPath[i + 1]))
						return false;
				}

				return true;
			}

			public Geometry Leaf()
			{
				if (!GeometryPath.Any())
					return null;
				return GeometryPath.Last();
			}

			/// <summary>
			/// Composes the transforms of every TransformedGeometry on the path, from root to leaf,
			/// with ConcatenateAfter; other nodes contribute nothing.
			/// </summary>
			public TransformSRT LeafToWorld()
			{
				if (_leafToWorld != null)
					return _leafToWorld.Value;

				var toWorld = TransformSRT.Identity();

				foreach (Geometry geom in GeometryPath)
				{
					if (geom is TransformedGeometry trgeom)
					{
						toWorld = toWorld.ConcatenateAfter(trgeom.Transformation);
					}
				}

				_leafToWorld = toWorld;
				return toWorld;
			}

			/// <summary>
			/// Returns an empty LabeledBrep when the path is empty or ends in a non-brep node;
			/// otherwise returns the leaf's Brep with the leaf id and LeafToWorld.
			/// </summary>
			public async Task<LabeledBrep> GetBrep()
			{
				if (GeometryPath.Count == 0)
					return LabeledBrep.Empty();

				if (!(Leaf() is BrepGeometry geom))
					return LabeledBrep.Empty();

				Brep brep = await geom.GetBrep();
				return new LabeledBrep(brep, geom.Id, LeafToWorld());
			}

			public async Task<bool> AsyncEquals(IAsyncDictionaryKey other)
			{
				// Requires equal hashes, which cover the guid and the ids, and then equivalent
				// resolved nodes in the same order.
				if (other is InstancePath otherGeom)
				{
					if (this == other)
						return true;
					if (GetHashCode() == otherGeom.GetHashCode())
						return await GeometryTableUtilities.SequenceAsyncEquals(GeometryPath, otherGeom.GeometryPath);
				}

				return false;
			}

			public override bool Equals(object obj)
			{
				// Tables are compared by reference; GetHashCode leaves the table out, so paths
				// that differ only in table share a hash.
				if (!(obj is InstancePath otherGeom))
					return false;

				if (GeometryTable != otherGeom.GeometryTable)
					return false;

				if (!ProductGuid.Equals(otherGeom.ProductGuid))
					return false;

				return GeometryIdPath.SequenceEqual(otherGeom.GeometryIdPath);
			}

			public override int GetHashCode()
			{
				HashCode hash = new HashCode();
				hash.Add(ProductGuid.GetHashCode());
				hash.Add(GeometryIdPath.GetOrderDependentHashCode());
				return hash.ToHashCode();
			}

			public override string ToString()
			{
				// Example: product IfcGuid G with ids 5 and 7 formats as G\5\7.
				List<string> allPaths = new List<string>() { ProductGuid.IfcGuid };

				allPaths.AddRange(GeometryIdPath.Select(id => id.ToString()).ToList());
				return Format(allPaths.ToArray());
			}

			public static String Format(string[] aSub)
			{
				return String.Join("\\", aSub);
			}

			public void Serialize(BinaryWriter writer)
			{
				// Layout: the id count, the ids, then the product guid; the table is not stored,
				// so Deserialize must be given it.
				writer.Write(GeometryIdPath.Count);

				for (int i = 0; i < GeometryIdPath.Count; i++)
				{
					writer.Write(GeometryIdPath[i]);
				}

				QGuidSerializationExtensions.Write(writer, ProductGuid);
			}

			public static InstancePath Deserialize(BinaryReader reader, GeometryTable geometryTable)
			{
				int count = reader.ReadInt32();
				List<uint> path = new List<uint>(count);

				while (count-- > 0)
				{
					path.Add(reader.ReadUInt32());
				}
				QGuid guid = reader.ReadQGuid();
				return new InstancePath(geometryTable, guid, path);
			}
		}
		#endregion GeomendtIdPath
		#region SubentId
		/// <summary>
		/// Identifies a face, edge or vertex of a brep by index. None with id -1 marks the absence
		/// of one, and ToString gives the type's first letter and the index, such as f_3 for face
		/// 3.
		/// </summary>
		public struct SubentId : IEquatable<SubentId>
		{
			public readonly int Id;
			public readonly EType Type;

			public enum EType : byte { None, Vertex, Edge, Face }

			public SubentId(int id, EType type)
			{
				Id = id;
				Type = type;
			}

			public static SubentId CreateNull()
			{
				return new SubentId(-1, EType.None);
			}

			public bool IsEmpty()
			{
				return Type == EType.None;
			}

			public static SubentId Create(int index, EType type)
			{
				// Rejects negative indices; the constructor does not, which CreateNull relies on.
				if (index < 0)
					throw new ArgumentException("Wrong index");

				return new SubentId(index, type);
			}

			public static SubentId Create(Face face)
			{
				return new SubentId(face.GetIndex(), EType.Face);
			}

			public static SubentId Create(Edge edge)
			{
				return new SubentId(edge.GetIndex(), EType.Edge);
			}

			public static SubentId Create(Vertex vertex)
			{
				return new SubentId(vertex.GetIndex(), EType.Vertex);
			}

			public override string ToString()
			{
				if (Type == EType.None)
					return "None";

				return $"{Type.ToString().ToLower()[0]}_{Id}";
			}

			public bool Equals(SubentId other)
			{
				return Type == other.Type && Id == other.Id;
			}

			public override bool Equals(object obj)
			{
				return obj is SubentId other && Equals(other);
			}

			public override int GetHashCode()
			{
				return HashCode.Combine(Id, Type);
			}

			public void Serialize(BinaryWriter writer)
			{
				// The id as an int, then the type as one byte, read back in that order.
				writer.Write(Id);
				writer.Write((byte)Type);
			}

			public static SubentId Deserialize(BinaryReader reader)
			{
				int id = reader.ReadInt32();
				EType type = (EType)reader.ReadByte();
				return new SubentId(id, type);
			}
		}
		#endregion SubentId
		#region Full_Subent_Path
		/// <summary>
		/// An InstancePath plus an optional subentity. A set subentity makes the path final, so
		/// AddToPath throws on it, and Cut clears it again.
		/// </summary>
		public struct FullSubentPath : IEquatable<FullSubentPath>
		{
			public readonly InstancePath InstancePath;
			public readonly SubentId SubentId;

			public QGuid ProductGuid => InstancePath.ProductGuid;

			public FullSubentPath(InstancePath instancePath, SubentId subentId)
			{
				InstancePath = instancePath;
				SubentId = subentId;
			}

			public FullSubentPath AddToPath(SubentId subentId)
			{
				if (SubentId.Type != SubentId.EType.None)
					throw new ArgumentException("Adding geometry to FSP which is final");
				return new FullSubentPath(InstancePath, subentId);
			}

			public FullSubentPath AddToPath(Geometry geom)
			{
				if (SubentId.Type != SubentId.EType.None)
					throw new ArgumentException("Adding geometry to FSP which is final");
				return new FullSubentPath(InstancePath.AddToPath(geom), SubentId.CreateNull());
			}

			public bool IsEmpty()
			{
				// Empty when there is no InstancePath, or when its guid is invalid, it has no ids
				// and no subentity is set.
				if (InstancePath != null)
					return !InstancePath.ProductGuid.IsValid && InstancePath.Count == 0 && SubentId.Type == SubentId.EType.None;
				else
					return true;
			}

			public static FullSubentPath CreateNull()
			{
				return new FullSubentPath(InstancePath.CreateNull(), SubentId.CreateNull());
			}

			public static FullSubentPath Create(InstancePath path)
			{
				return new FullSubentPath(path, SubentId.CreateNull());
			}

			public static FullSubentPath Create(InstancePath path, Face face)
			{
				return new FullSubentPath(path, SubentId.Create(face));
			}

			public static FullSubentPath Create(InstancePath path, Edge edge)
			{
				return new FullSubentPath(path, SubentId.Create(edge));
			}

			public static FullSubentPath Create(InstancePath path, Vertex vertex)
			{
				return new FullSubentPath(path, SubentId.Create(vertex));
			}

			public static FullSubentPath Create(InstancePath path, SubentId.EType subentType, int subentIndex)
			{
				return new FullSubentPath(path, SubentId.Create(subentIndex, subentType));
			}

			public FullSubentPath Cut()
			{
				return new FullSubentPath(InstancePath, SubentId.CreateNull());
			}

			public async Task<LabeledBrep> GetBrep()
			{
				return await InstancePath.GetBrep();
			}

			public override bool Equals(object obj)
			{
				if (!(obj is FullSubentPath))
					return false;
				return Equals((FullSubentPath)obj);
			}

			public override int GetHashCode()
			{
				return HashCode.Combine(InstancePath.GetHashCode(), SubentId.GetHashCode());
			}

			public override string ToString()
			{
				if (IsEmpty())
				{
					// With a null InstancePath the empty guid is formatted instead of the path's
					// product guid.
					return InstancePath?.ProductGuid.ToString() ?? QGuid.Empty.ToString();
				}
				// Example: path G\5\7 with face 3 formats as G\5\7\f_3.
				return InstancePath.Format(new[] { InstancePath.ToString(), SubentId.ToString() });
			}

			public bool Equals(FullSubentPath other)
			{
				// Path equality includes the table reference; after that the subentity must match
				// too.
				if (InstancePath.Equals(other.InstancePath))
					return SubentId.Equals(other.SubentId);
				return false;
			}
		}

		/// <summary>
		/// Resolves a face path to the brep face and its surface in world coordinates.
		/// </summary>
		public static class FSPUtils
		{
			public static async Task<(IwSurface surface, bool normalIsOutward)> GetFaceSurface(FullSubentPath fsp)
			{
				var optPair = await GetFace(fsp);
				return GetFaceSurface(optPair);
			}
			public static (IwSurface surface, bool normalIsOutward) GetFaceSurface((Face, TransformSRT)? optPair)
			{
				// Returns (null, false) when no face was found. Otherwise the face's surface,
				// taken in leaf coordinates, is transformed by the path's leaf-to-world transform,
				// and the flag is the face's SurfaceNormalIsOutward result.
				if (!optPair.HasValue)
					return (null, false);
				var (face, toWorld) = optPair.Value;
				bool flip = face.SurfaceNormalIsOutward();
				return (toWorld.GetTransformedSurface(face.GetSurface(true)), flip);
			}

			public static async Task<(Face, TransformSRT)?> GetFace(FullSubentPath fsp)
			{
				// Null unless the subentity is a face and the path exists; also null when the
				// index is past the leaf brep's face count.
				if (fsp.SubentId.Type != SubentId.EType.Face || fsp.InstancePath == null)
					return null;

				LabeledBrep brep = await fsp.GetBrep();
				var faces = brep.Brep.GetFaces();
				if (faces.Count <= fsp.SubentId.Id)
					return null;
				Face iwFace = faces[fsp.SubentId.Id];

				return (iwFace, fsp.InstancePath.LeafToWorld());
			}
		}
		#endregion Full_Subent_Path
	}
}
