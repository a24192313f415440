/*
 * An entity record kept in an IfcDatabase. It can be created fresh through Spawn, parsed from a
 * split text record, written back as one line, copied into another database with its ids remapped,
 * and compared or hashed so duplicates can be found. The public constructor computes a CRC content
 * hash over every attribute except GlobalId and OwnerHistory and then registers the object with
 * AddToDatabase. The private constructor takes a precomputed hash and does not call AddToDatabase
 * itself. SpawnDeepCopyTo checks the id map first, then reuses an equal target object if one
 * exists, and only otherwise adds a new one and carries its add-ons across.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc4
{
	public sealed class IfcFireSuppressionTerminalType : IfcFlowTerminalType
	{
		/// <summary>
		/// The only attribute this class adds to its base. It is stored as an Entry, so it carries
		/// both a Data state and a Value, and only the Value counts when Data is DataEntry.Value.
		/// </summary>
		public readonly Entry<IfcFireSuppressionTerminalTypeEnum> PredefinedType;
		public override IfcClassId ClassId() { return IfcClassId.IfcFireSuppressionTerminalType; }
		/// <summary>
		/// Chaining to the private constructor lets the hash be computed from the arguments before
		/// the base is built. AddToDatabase runs last, so the database receives an object whose
		/// fields are all set. Because GlobalId and OwnerHistory are left out of the hash, two
		/// records that differ only in those attributes hash the same.
		/// </summary>
		public IfcFireSuppressionTerminalType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFireSuppressionTerminalTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) { AddToDatabase(); }
		/// <summary>
		/// Takes the content hash ready-made and does not call AddToDatabase itself. This lets
		/// SpawnDeepCopyTo build a lookup probe with a null database, and build a real object that
		/// it registers explicitly.
		/// </summary>
		private IfcFireSuppressionTerminalType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFireSuppressionTerminalTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}
		public static IfcFireSuppressionTerminalType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFireSuppressionTerminalTypeEnum> predefinedType_10)
		{
			// Duplicate guids are rejected with an exception before anything is built. The new id
			// is one above the current maximum, so a database whose highest id is 41 gives the new
			// object id 42.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new System.Exception("IfcFireSuppressionTerminalType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcFireSuppressionTerminalType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}
		/// <summary>
		/// Reads attributes from data indices 1 to 9 in declaration order. Index 0 is not read
		/// here; the guid arrives already parsed as globalId_1. Any index past the end of the list
		/// is read as "$", so a list of 5 entries gives "$" for indices 5 through 9. A field that
		/// fails to parse is logged as an error, replaced with a Null entry and clears the success
		/// flag, but parsing goes on to the remaining fields.
		/// </summary>
		public static (bool, IfcBase) TryFireSuppressionTerminalTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var no_err0 = true; string word0;
			word0 = (1 < data.Count ? data[1] : "$");
			if (!ImportIO.TryFromIfcString(word0, out Entry<IfcId> OwnerHistory)) {
				no_err0 = false;
				Messages.Handle(Messages.Type.Error, "IfcFireSuppressionTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + word0);
				OwnerHistory = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			word0 = (2 < data.Count ? data[2] : "$");
			if (!ImportIO.TryFromIfcString(word0, out Entry<IfcId> Name)) {
				no_err0 = false;
				Messages.Handle(Messages.Type.Error, "IfcFireSuppressionTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + word0);
				Name = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			word0 = (3 < data.Count ? data[3] : "$");
			if (!ImportIO.TryFromIfcString(word0, out Entry<IfcId> Description)) {
				no_err0 = false;
				Messages.Handle(Messages.Type.Error, "IfcFireSuppressionTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + word0);
				Description = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			word0 = (4 < data.Count ? data[4] : "$");
			if (!ImportIO.TryFromIfcString(word0, out Entry<IfcId> ApplicableOccurrence)) {
				no_err0 = false;
				Messages.Handle(Messages.Type.Error, "IfcFireSuppressionTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + word0);
				ApplicableOccurrence = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			word0 = (5 < data.Count ? data[5] : "$");
			if (!ImportIO.TryFromIfcString(word0, out Entry<ReadOnlyCollection<IfcId>> HasPropertySets)) {
				no_err0 = false;
				Messages.Handle(Messages.Type.Error, "IfcFireSuppressionTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + word0);
				// The two list attributes fall back to an empty id collection instead of
				// IfcId.Null, so later code that walks the list still gets a collection.
				HasPropertySets = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			word0 = (6 < data.Count ? data[6] : "$");
			if (!ImportIO.TryFromIfcString(word0, out Entry<ReadOnlyCollection<IfcId>> RepresentationMaps)) {
				no_err0 = false;
				Messages.Handle(Messages.Type.Error, "IfcFireSuppressionTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + word0);
				RepresentationMaps = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			word0 = (7 < data.Count ? data[7] : "$");
			if (!ImportIO.TryFromIfcString(word0, out Entry<IfcId> Tag)) {
				no_err0 = false;
				Messages.Handle(Messages.Type.Error, "IfcFireSuppressionTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + word0);
				Tag = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			word0 = (8 < data.Count ? data[8] : "$");
			if (!ImportIO.TryFromIfcString(word0, out Entry<IfcId> ElementType)) {
				no_err0 = false;
				Messages.Handle(Messages.Type.Error, "IfcFireSuppressionTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + word0);
				ElementType = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			word0 = (9 < data.Count ? data[9] : "$");
			if (!ImportIO.TryFromIfcString(word0, out Entry<IfcFireSuppressionTerminalTypeEnum> PredefinedType)) {
				no_err0 = false;
				Messages.Handle(Messages.Type.Error, "IfcFireSuppressionTerminalType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcFireSuppressionTerminalTypeEnum> from " + word0);
				PredefinedType = new Entry<IfcFireSuppressionTerminalTypeEnum>(DataEntry.Null, IfcFireSuppressionTerminalTypeEnum.NULL);
			}
			// The object is built, and registered by the public constructor, even when some fields
			// failed. The boolean tells the caller whether any fallback value was used.
			return (no_err0, new IfcFireSuppressionTerminalType(database, id, globalId_1, OwnerHistory, Name, Description, ApplicableOccurrence, HasPropertySets, RepresentationMaps, Tag, ElementType, PredefinedType));
		}
		public override string ToString()
		{
			// Writes the attributes in the same order the parser reads them, with the guid first,
			// so a written line parses back to the same field positions. Name, Description,
			// ApplicableOccurrence, Tag and ElementType are written with SelectToIfcString and the
			// database; the other attributes use plain ToIfcString.
			return ImportIO.ToIfcString(IfcId) + "= IFCFIRESUPPRESSIONTERMINALTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
		}
		/// <summary>
		/// PredefinedType is an enumeration and holds no id, so this type adds no references beyond
		/// those its base reports.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
		/// <summary>
		/// Every id-valued attribute, the object's own id included, is translated through map into
		/// the target numbering. GlobalId and PredefinedType are copied unchanged. The public
		/// constructor then registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var newId = SharedExtensions.IfcIdCopy(IfcId, map);
			var newOwnerHistory = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			var newName = ImportExtensions.IfcIdCopy(Name, map);
			var newDescription = ImportExtensions.IfcIdCopy(Description, map);
			var newApplicableOccurrence = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
			var newHasPropertySets = ImportExtensions.IfcIdCopy(HasPropertySets, map);
			var newRepresentationMaps = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
			var newTag = ImportExtensions.IfcIdCopy(Tag, map);
			var newElementType = ImportExtensions.IfcIdCopy(ElementType, map);
			new NotIfc.Ifc4.IfcFireSuppressionTerminalType(other, newId, GlobalId, newOwnerHistory, newName, newDescription, newApplicableOccurrence, newHasPropertySets, newRepresentationMaps, newTag, newElementType, PredefinedType);
		}
		public override void SpawnDeepCopyTo(
			Dictionary<IfcId, IfcId> map,
			Dictionary<IfcId,List<IfcId>> thisAddOns,
			IfcDatabase target,
			Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An id already present in map has been copied or matched before, so a repeated call
			// adds nothing.
			if (!map.ContainsKey(IfcId))
			{
				// Referenced objects are spawned first, so the new fields hold target ids. Both
				// the probe below and the content hash depend on those target ids.
				Entry<IfcId> newOwnerHistory = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> newName = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> newDescription = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> newApplicableOccurrence = ImportExtensions.IfcIdSpawn(ApplicableOccurrence, Database, thisAddOns, target, targetAddOns, map);
				Entry<ReadOnlyCollection<IfcId>> newHasPropertySets = ImportExtensions.IfcIdSpawn(HasPropertySets, Database, thisAddOns, target, targetAddOns, map);
				Entry<ReadOnlyCollection<IfcId>> newRepresentationMaps = ImportExtensions.IfcIdSpawn(RepresentationMaps, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> newTag = ImportExtensions.IfcIdSpawn(Tag, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> newElementType = ImportExtensions.IfcIdSpawn(ElementType, Database, thisAddOns, target, targetAddOns, map);
				// The source guid is kept only when the target does not already use it; otherwise
				// the target supplies a fresh one.
				var guidToUse = !target.GetIfcIdForGuid(GlobalId).HasValue ? GlobalId : target.SpawnGuid();
				// The hash is computed from the remapped fields so it can match the hash of a
				// target object with the same content.
				uint contentHash = ComputeContentHash(newName, newDescription, newApplicableOccurrence, newHasPropertySets, newRepresentationMaps, newTag, newElementType, PredefinedType);
				// The probe is built through the private constructor with no database and
				// IfcId.Null, so it is never registered. ExistingIfcId returns candidate ids in
				// the target, or null when there are none.
				var existingIds = target.ExistingIfcId(new NotIfc.Ifc4.IfcFireSuppressionTerminalType(null, IfcId.Null, guidToUse, newOwnerHistory, newName, newDescription, newApplicableOccurrence, newHasPropertySets, newRepresentationMaps, newTag, newElementType, PredefinedType, contentHash));
				if (existingIds != null)
				foreach (var existingId in existingIds.OrderBy(x => x.Id))
				{
					NotIfc.Ifc4.IfcFireSuppressionTerminalType existing = (NotIfc.Ifc4.IfcFireSuppressionTerminalType)target.GetObject(existingId);
					// Candidates share a hash but may still differ in referenced content or
					// add-ons, so a full DeepEquals decides the match.
					if (DeepEquals(thisAddOns,existing,targetAddOns,false))
					{
						map.Add(IfcId, existingId);
						return;
					}
				}
				// The id is one above the target's maximum. AddToDatabase must be called here
				// because the private constructor does not call it.
				var newItem = new NotIfc.Ifc4.IfcFireSuppressionTerminalType(target, new IfcId(target.MaxIfcId() + 1), guidToUse, newOwnerHistory, newName, newDescription, newApplicableOccurrence, newHasPropertySets, newRepresentationMaps, newTag, newElementType, PredefinedType, contentHash);
				newItem.AddToDatabase();
				// The mapping is recorded before add-ons are spawned, so the add-ons are hooked to
				// the new id.
				map.Add(IfcId, newItem.IfcId);
				var addOnIds = thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnIds_tmp) ? addOnIds_tmp : null;
				// Add-ons are looked up by the source id. Ids with no object in the source
				// database are skipped, and each remaining add-on is spawned with the new object's
				// id as its hook.
				if (addOnIds != null) foreach (var addOnId in addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null)) addOnId.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newItem.IfcId);
			}
		}
		/// <summary>
		/// Does nothing for this type. AddOnTo returns an empty sequence, so this type never acts
		/// as an add-on hooked to another object.
		/// </summary>
		public override void SpawnAddOnTo(
			Dictionary<IfcId, IfcId> map,
			Dictionary<IfcId,List<IfcId>> thisAddOns,
			IfcDatabase target,
			Dictionary<IfcId, List<IfcId>> targetAddOns,
			IfcId hookId)
		{
		}
		/// <summary>
		/// Adds GlobalId and OwnerHistory to the content check. This is the equality that includes
		/// the attributes the content hash leaves out.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
			var i = item as NotIfc.Ifc4.IfcFireSuppressionTerminalType;
			return i != null && GlobalId==i.GlobalId && OwnerHistory==i.OwnerHistory && SameContent(i);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			var i = item as NotIfc.Ifc4.IfcFireSuppressionTerminalType;
			// Compares the same attributes, in the same way, as ComputeContentHash hashes them.
			// HasPropertySets uses the set variant of the comparison and RepresentationMaps the
			// plain one, matching the hash.
			return i != null && Name==i.Name && Description==i.Description && ApplicableOccurrence==i.ApplicableOccurrence && ImportExtensions.ContentEqualsExpressSet(HasPropertySets,i.HasPropertySets) && ImportExtensions.ContentEquals(RepresentationMaps,i.RepresentationMaps) && Tag==i.Tag && ElementType==i.ElementType && PredefinedType==i.PredefinedType;
		}
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFireSuppressionTerminalTypeEnum> predefinedType_10)
		{
			// The field list and the order of the Add calls must stay in step with SameContent, so
			// that objects with equal content always get equal hashes.
			var crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
			ImportExtensions.Add(crc, representationMaps_7);
			ImportIO.Add(crc, tag_8);
			ImportIO.Add(crc, elementType_9);
			// The Data state byte is always added, but the value byte only when Data is Value. Two
			// Null entries therefore hash alike whatever value they carry.
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
			return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		/// <summary>
		/// Unlike the content hash, this hash follows each referenced object in Database, so copies
		/// in different databases with different ids can hash the same. It ends by mixing in a hash
		/// of the object's add-on set.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ElementType, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
			// When addOns is null or has no entry for this id, null is passed on as the add-on
			// list.
			var addOnIds = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> addOnIds_tmp) ? addOnIds_tmp : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// Compares each attribute by following its referenced objects in each object's own
		/// database, and returns false at the first difference. After the attributes, it compares
		/// the two add-on lists with the set variant.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			var i = item as NotIfc.Ifc4.IfcFireSuppressionTerminalType;
			if (i == null) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i.Database, i.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, i.Database, i.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, i.Database, i.ApplicableOccurrence, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, i.Database, i.HasPropertySets, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, i.Database, i.RepresentationMaps, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, i.Database, i.Tag, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, i.Database, i.ElementType, itemAddOns)) return false;
			// The enumeration needs no dereferencing, so it is compared directly.
			if (PredefinedType != i.PredefinedType) return false;
			var addOnsA = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnsA_tmp) ? addOnsA_tmp : null;
			var addOnsB = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out List<IfcId> addOnsB_tmp) ? addOnsB_tmp : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsA, thisAddOns, i.Database, addOnsB, itemAddOns, true);
		}
	}
}
