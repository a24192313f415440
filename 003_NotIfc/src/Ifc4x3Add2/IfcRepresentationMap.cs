/*
 * Models a representation map as two id references: a mapping origin and a mapped representation.
 * The public constructor and the parser register the new object in its database right away. Spawn
 * first looks up an existing object with equal content by its CRC content hash and returns it, and
 * only creates and registers a new object when none is found. ToString writes the
 * IFCREPRESENTATIONMAP line. DeepHash and DeepEquals follow both references through the database
 * and then fold in the add-on ids stored under this object's id. Two inverse properties scan the
 * database for shape aspects and mapped items that point at this map.
 */
#pragma warning disable CA1051, CA1707, CS1591, CS3016

using Obtevia; // QReal
using System; // IEquatable
using System.Collections.Generic; // IEnumerable
using System.Linq; // Linq
using System.Threading.Tasks; // Parallel

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcRepresentationMap : IfcBase, IIfcProductRepresentationSelect, IIfcBase
	{
		public override IfcClassId ClassId() { return IfcClassId.IfcRepresentationMap; }

		/// <summary>
		/// Parsed with TrySelectFromIfcString and written with SelectToIfcString against the
		/// database, while MappedRepresentation uses the plain id routines.
		/// </summary>
		public readonly Entry<IfcId> MappingOrigin;
		public readonly Entry<IfcId> MappedRepresentation;

		/// <summary>
		/// The chained private constructor assigns both fields first, so AddToDatabase below sees a
		/// fully built object.
		/// </summary>
		public IfcRepresentationMap(IfcDatabase database, IfcId id, Entry<IfcId> mappingOrigin_1, Entry<IfcId> mappedRepresentation_2)
			: this(database, id, mappingOrigin_1, mappedRepresentation_2, ComputeContentHash(mappingOrigin_1, mappedRepresentation_2))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Never registers the object itself, so Spawn can use it both for a lookup probe and for a
		/// new object that it registers explicitly.
		/// </summary>
		private IfcRepresentationMap(IfcDatabase database, IfcId id, Entry<IfcId> mappingOrigin_1, Entry<IfcId> mappedRepresentation_2, uint contentHash)
			: base(database, id, contentHash)
		{
			MappingOrigin = mappingOrigin_1;
			MappedRepresentation = mappedRepresentation_2;
		}

		public static IfcRepresentationMap Spawn(IfcDatabase db, Entry<IfcId> mappingOrigin_1, Entry<IfcId> mappedRepresentation_2)
		{
			uint contentHash = ComputeContentHash(mappingOrigin_1, mappedRepresentation_2);
			// The probe has no database and a Null id; it only carries the content and hash that
			// ExistingIfcId matches against.
			var existingIds = db.ExistingIfcId(new IfcRepresentationMap(database: null, id: IfcId.Null, mappingOrigin_1, mappedRepresentation_2, contentHash));
			// When several objects share the content, the smallest id wins; for matches 12 and 7,
			// object 7 is returned and nothing new is created.
			if (existingIds != null) return (IfcRepresentationMap)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
			// The new id is one past the current maximum, so a database whose highest id is 40
			// gets 41.
			var obj = new IfcRepresentationMap(db, new IfcId(db.MaxIfcId() + 1), mappingOrigin_1, mappedRepresentation_2, contentHash);
			obj.AddToDatabase();
			return obj;
		}

		/// <summary>
		/// Missing positions are read as "$". A field that fails to parse is logged, forces ok to
		/// false and is replaced by a Null entry, so an object is still built and registered.
		/// </summary>
		public static (bool, IfcBase) TryRepresentationMapFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			string s;
			bool ok = true;
			s = (0 < data.Count)? data[0] : "$"; if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> mappingOrigin_1)) { ok = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcRepresentationMap " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s); mappingOrigin_1 = new Entry<IfcId>(DataEntry.Null, (IfcId)NotIfc.IfcId.Null); }
			s = (1 < data.Count)? data[1] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> mappedRepresentation_2)) { ok = false; Obtevia.Messages.Handle(Messages.Type.Error, "IfcRepresentationMap " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); mappedRepresentation_2 = new Entry<IfcId>(DataEntry.Null, (IfcId)NotIfc.IfcId.Null); }
			return (ok, new IfcRepresentationMap(database, id, mappingOrigin_1, mappedRepresentation_2));
		}

		public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCREPRESENTATIONMAP(" + ImportIO.SelectToIfcString(MappingOrigin, Database) + "," + ImportIO.ToIfcString(MappedRepresentation) + ");"; }

		/// <summary>
		/// Yields the origin first, then the representation, each only when it holds a value that
		/// is not a Null id.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (MappingOrigin.Data == DataEntry.Value && !(MappingOrigin.Value.IsNull)) yield return MappingOrigin.Value;
			if (MappedRepresentation.Data == DataEntry.Value && !(MappedRepresentation.Value.IsNull)) yield return MappedRepresentation.Value;
			yield break;
		}

		/// <summary>
		/// Translates this object's id and both references through map, then builds the copy with
		/// the public constructor, which registers it in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> mappingOrigin_1 = ImportExtensions.IfcIdCopy(MappingOrigin, map);
			Entry<IfcId> mappedRepresentation_2 = ImportExtensions.IfcIdCopy(MappedRepresentation, map);
			new IfcRepresentationMap(other, id, mappingOrigin_1, mappedRepresentation_2);
		}

		public override bool SameData(IIfcBase item) { return SameContent(item); }

		/// <summary>
		/// Any other entity type is never equal; both fields are compared with Entry equality.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcRepresentationMap other)
			{
				return MappingOrigin == other.MappingOrigin
				 && MappedRepresentation == other.MappedRepresentation;
			}
			return false;
		}

		/// <summary>
		/// Hashes the same two fields that SameContent compares, in field order, so the Spawn
		/// lookup and the equality test agree.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> mappingOrigin_1, Entry<IfcId> mappedRepresentation_2)
		{
			var crc = new Crc32();
			ImportIO.Add(crc, mappingOrigin_1);
			ImportIO.Add(crc, mappedRepresentation_2);
			return crc.Inverse;
		}

		/// <summary>
		/// A representation map never attaches itself as an add-on to another entity.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, MappingOrigin, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, MappedRepresentation, addOns);
			// ids stays null when there is no add-on dictionary or no entry for this id, and that
			// null is still hashed as a set.
			List<IfcId> ids = addOns != null && addOns.TryGetValue(this.IfcId, out ids)? ids : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ids, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Stops at the first field that differs, and only then compares the add-on sets found
		/// under each side's own id in its own dictionary.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcRepresentationMap other)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, MappingOrigin, thisAddOns, other.Database, other.MappingOrigin, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, MappedRepresentation, thisAddOns, other.Database, other.MappedRepresentation, itemAddOns)) return false;
			List<IfcId> thisIds = thisAddOns                   != null && thisAddOns                  .TryGetValue(this.IfcId, out thisIds)? thisIds  : null;
			List<IfcId> itemIds = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out itemIds)? itemIds : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisIds, thisAddOns, other.Database, itemIds, itemAddOns, true);
		}

		/// <summary>
		/// Lazily scans every IfcShapeAspect in the database each time it is enumerated, keeping
		/// those whose PartOfProductDefinitionShape holds this id.
		/// </summary>
		public IEnumerable<IfcShapeAspect> HasShapeAspects
		{
			get
			{
				return Database.GetAllEntitiesOfType(IfcClassId.IfcShapeAspect).Select(x => (IfcShapeAspect)x).Where(x => x.PartOfProductDefinitionShape.Data == DataEntry.Value && x.PartOfProductDefinitionShape.Value == IfcId);
			}
		}

		/// <summary>
		/// Scans every IfcMappedItem in the same way, keeping those whose MappingSource holds this
		/// id.
		/// </summary>
		public IEnumerable<IfcMappedItem> MapUsage
		{
			get
			{
				return Database.GetAllEntitiesOfType(IfcClassId.IfcMappedItem).Select(x => (IfcMappedItem)x).Where(x => x.MappingSource.Data == DataEntry.Value && x.MappingSource.Value == IfcId);
			}
		}
	}
}
#pragma warning restore CA1051, CA1707, CS1591, CS3016
