/*
 * Represents one spatial zone type record of an IFC4 model held in an IfcDatabase, carrying the
 * attributes it inherits from IfcSpatialElementType plus a predefined type and a long name. A
 * record enters a database in one of three ways: it is parsed from a list of attribute strings,
 * created by Spawn under a fresh id, or copied from another database by AddCopyTo or
 * SpawnDeepCopyTo. A CRC32 content hash is fixed at construction and covers every attribute except
 * the global id and owner history. The target database uses that hash to find candidate
 * duplicates, and DeepEquals then confirms them. DeepHash and DeepEquals follow references into
 * the database and include the add-on lists keyed by this record's id.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ValueTupleBoolAndIfcBase = System.ValueTuple<bool, NotIfc.Ifc4.IfcBase>;

namespace NotIfc.Ifc4
{
	public sealed class IfcSpatialZoneType : IfcSpatialElementType
	{
		/// <summary>
		/// An enum value rather than a reference, so copies carry it over unchanged and comparisons
		/// use plain equality instead of a database lookup.
		/// </summary>
		public readonly Entry<IfcSpatialZoneTypeEnum> PredefinedType;
		/// <summary>
		/// This is the only reference this class adds to the ids reported by ReferencedIfcIds.
		/// </summary>
		public readonly Entry<IfcId> LongName;
		public sealed override IfcClassId ClassId() { return IfcClassId.IfcSpatialZoneType; }
		/// <summary>
		/// Used by parsing, Spawn and AddCopyTo. It hashes the content, chains to the private
		/// constructor and then registers the record in the database with AddToDatabase.
		/// </summary>
		public IfcSpatialZoneType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSpatialZoneTypeEnum> predefinedType_10, Entry<IfcId> longName_11) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, longName_11, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, longName_11)) { AddToDatabase(); }
		/// <summary>
		/// Builds the object without registering it. SpawnDeepCopyTo calls it with a null database
		/// and IfcId.Null to make a lookup probe. It calls it again for the real copy, whose hash
		/// is already computed, and then calls AddToDatabase itself.
		/// </summary>
		private IfcSpatialZoneType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSpatialZoneTypeEnum> predefinedType_10, Entry<IfcId> longName_11, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) { PredefinedType = predefinedType_10; LongName = longName_11; }
		public static IfcSpatialZoneType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSpatialZoneTypeEnum> predefinedType_10, Entry<IfcId> longName_11)
		{
			// Spawn refuses a global id that is already present and throws. Unlike
			// IfcSphere.Spawn, it does not look for an existing record with equal content.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcSpatialZoneType.Spawn : database already contains guid " + globalId_1.IfcGuid); }
			// The new id is one past the current maximum; for example, a database whose highest id
			// is 41 gives the new record 42.
			return new IfcSpatialZoneType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, longName_11);
		}
		/// <summary>
		/// Reads attributes 1 to 10 of the record. Position 0 holds the global id, which arrives
		/// already parsed in globalId_1, and it is also the first value ToString writes.
		/// </summary>
		public static ValueTupleBoolAndIfcBase TrySpatialZoneTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string s;
			bool successful = true;
			// Each attribute follows the same pattern. A missing position reads as "$". A value
			// that fails to parse is logged as an error, clears successful and is replaced by a
			// null entry, so one bad attribute does not stop the rest. For example, a list of only
			// 9 strings gives "$" for positions 9 and 10.
			s = 1 < data.Count ? data[1] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) { successful = false; Messages.Handle(Messages.Type.Error, "IfcSpatialZoneType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = 2 < data.Count ? data[2] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) { successful = false; Messages.Handle(Messages.Type.Error, "IfcSpatialZoneType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = 3 < data.Count ? data[3] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) { successful = false; Messages.Handle(Messages.Type.Error, "IfcSpatialZoneType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = 4 < data.Count ? data[4] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5)) { successful = false; Messages.Handle(Messages.Type.Error, "IfcSpatialZoneType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			// Collection attributes fall back to a null entry holding
			// ImportIO.EmptyIfcIdCollection instead of IfcId.Null.
			s = 5 < data.Count ? data[5] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) { successful = false; Messages.Handle(Messages.Type.Error, "IfcSpatialZoneType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			s = 6 < data.Count ? data[6] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) { successful = false; Messages.Handle(Messages.Type.Error, "IfcSpatialZoneType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			s = 7 < data.Count ? data[7] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8)) { successful = false; Messages.Handle(Messages.Type.Error, "IfcSpatialZoneType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = 8 < data.Count ? data[8] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9)) { successful = false; Messages.Handle(Messages.Type.Error, "IfcSpatialZoneType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			// A failed enum falls back to IfcSpatialZoneTypeEnum.NULL with a null data flag.
			s = 9 < data.Count ? data[9] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcSpatialZoneTypeEnum> predefinedType_10)) { successful = false; Messages.Handle(Messages.Type.Error, "IfcSpatialZoneType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcSpatialZoneTypeEnum> from " + s); predefinedType_10 = new Entry<IfcSpatialZoneTypeEnum>(DataEntry.Null, IfcSpatialZoneTypeEnum.NULL); }
			s = 10 < data.Count ? data[10] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> longName_11)) { successful = false; Messages.Handle(Messages.Type.Error, "IfcSpatialZoneType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); longName_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			// The object is built and registered even when successful is false; the caller
			// receives both the flag and the record.
			return new ValueTupleBoolAndIfcBase(successful, new IfcSpatialZoneType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, longName_11));
		}
		/// <summary>
		/// Writes the attributes in the same order the parser reads them, with the global id first.
		/// Name, Description, ApplicableOccurrence, Tag, ElementType and LongName are written with
		/// SelectToIfcString and given the database. OwnerHistory, the two collections and
		/// PredefinedType use plain ToIfcString.
		/// </summary>
		public sealed override string ToString() { return "" + IfcId.ToIfcString() + "= IFCSPATIALZONETYPE(" + ((Obtevia.QGuid)GlobalId).ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ApplicableOccurrence.SelectToIfcString(Database) + "," + HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + ElementType.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + "," + LongName.SelectToIfcString(Database) + ");"; }
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (IfcId x in base.ReferencedIfcIds())
			{
				yield return x;
			}
			// LongName is reported only when it carries a value that is not a null id; an unset or
			// null entry adds nothing.
			if (this.LongName.Data == DataEntry.Value) { if (!this.LongName.Value.IsNull) { yield return this.LongName.Value; } }
		}
		public sealed override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Each id, including this record's own, is translated through map with IfcIdCopy.
			// GlobalId and PredefinedType are passed on unchanged, so the copy keeps the source's
			// global id.
			IfcId ifcId_1 = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
			Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
			Entry<IfcId> longName_11 = LongName.IfcIdCopy(map);

			// The public constructor registers the copy in other, so the object reference is not
			// kept here.
			new IfcSpatialZoneType(other, ifcId_1, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, longName_11);
		}
		public sealed override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An entry in map means this record was already copied or matched in target, so a
			// second visit does nothing.
			if (!map.ContainsKey(this.IfcId))
			{
				// References are spawned into target first, so every attribute passed on below is
				// an id in target and the content hash is computed over those translated ids.
				Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> elementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> longName_11 = LongName.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// The global id is kept unless target already uses it, in which case
				// target.SpawnGuid supplies a new one. The content hash leaves out the guid, so a
				// record with another guid can still match.
				var targetGuid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId; var targetContentHash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, longName_11);
				// A probe with no database and a null id is used only to ask target for records
				// whose content may match.
				var existing = target.ExistingIfcId(new IfcSpatialZoneType(null, IfcId.Null, targetGuid, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, longName_11, targetContentHash));
				if (existing != null)
				{
					// Candidates are tried in ascending id order. The first one that DeepEquals
					// this record, add-ons included, is reused: map points to it and nothing is
					// created.
					foreach (var ex in existing.OrderBy(x => x.Id))
					{
						var ifcB = (IfcSpatialZoneType)target.GetObject(ex);
						if (DeepEquals(thisAddOns, ifcB, targetAddOns, false)) { map.Add(this.IfcId, ex); return; }
					}
				}
				// Otherwise a new record takes id MaxIfcId()+1 in target. It is registered
				// explicitly because the private constructor does not register.
				var result = new IfcSpatialZoneType(target, new IfcId(target.MaxIfcId() + 1), targetGuid, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, longName_11, targetContentHash);
				result.AddToDatabase();
				// The mapping is recorded before the add-ons are copied, so this record is already
				// present in map while they are spawned.
				map.Add(this.IfcId, result.IfcId);
				// Add-ons listed for this id in thisAddOns are copied with the new record's id as
				// their hook. Ids that do not resolve to an object in the source database are
				// skipped.
				if (thisAddOns.TryGetValue(this.IfcId, out var addOns) && addOns != null) 
				{
					foreach (var addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null)) { addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId); }
				}
			}
		}
		/// <summary>
		/// Does nothing; this type names no hook, as AddOnTo returns an empty sequence.
		/// </summary>
		public sealed override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		/// <summary>
		/// Adds a check on the global id and owner history, which the content hash and SameContent
		/// leave out, and then checks content.
		/// </summary>
		public sealed override bool SameData(IIfcBase item) { if (item != null) { if (item is IfcSpatialZoneType other) { if (this.GlobalId == other.GlobalId) { if (this.OwnerHistory == other.OwnerHistory) { return SameContent(other); } } } } return false; }
		/// <summary>
		/// Compares exactly the attributes fed to ComputeContentHash. HasPropertySets is checked as
		/// an EXPRESS set and RepresentationMaps with ContentEquals, mirroring AddExpressSet versus
		/// Add in the hash.
		/// </summary>
		public sealed override bool SameContent(IIfcBase item) { if (item != null) { if (item is IfcSpatialZoneType other) { if (this.Name == other.Name) { if (this.Description == other.Description) { if (this.ApplicableOccurrence == other.ApplicableOccurrence) { if (this.HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets)) { if (this.RepresentationMaps.ContentEquals(other.RepresentationMaps)) { if (this.Tag == other.Tag) { if (this.ElementType == other.ElementType) { if (this.PredefinedType == other.PredefinedType) { if (this.LongName == other.LongName) { return true; } } } } } } } } } } } return false; }
		/// <summary>
		/// Feeds the attributes in declaration order into a CRC32 and returns its Inverse. The enum
		/// contributes its data-state byte, and its value byte only when that state is Value, so a
		/// non-value entry hashes the same whatever value it holds.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSpatialZoneTypeEnum> predefinedType_10, Entry<IfcId> longName_11) { Crc32 acc = new Crc32(); acc.Add(name_3); acc.Add(description_4); acc.Add(applicableOccurrence_5); acc.AddExpressSet(hasPropertySets_6); acc.Add(representationMaps_7); acc.Add(tag_8); acc.Add(elementType_9); acc.Add((byte)predefinedType_10.Data); if (predefinedType_10.Data == DataEntry.Value) { acc.Add((byte)predefinedType_10.Value); } acc.Add(longName_11); return acc.Inverse; }
		public sealed override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		/// <summary>
		/// Unlike the content hash, references are hashed through the database by what they point
		/// to. The add-on list stored under this id in addOns, or null when there is none, is then
		/// added as a set.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 acc = new Crc32();
			acc.AddDeepHash(Database, Name, addOns);
			acc.AddDeepHash(Database, Description, addOns);
			acc.AddDeepHash(Database, ApplicableOccurrence, addOns);
			acc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			acc.AddDeepHash(Database, RepresentationMaps, addOns);
			acc.AddDeepHash(Database, Tag, addOns);
			acc.AddDeepHash(Database, ElementType, addOns);
			acc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) { acc.Add((byte)PredefinedType.Value); }
			acc.AddDeepHash(Database, LongName, addOns);
			var addOn = addOns != null && addOns.TryGetValue(IfcId, out var ao) ? ao : null;
			acc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
			return acc.Inverse;
		}
		/// <summary>
		/// Compares this record with one that may live in another database, attribute by attribute,
		/// following references in each side's own database. Global id and owner history are not
		/// compared. The two add-on lists are compared last as sets, and a missing dictionary or
		/// entry is passed as null.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) { return false; }
			if (!(item is IfcSpatialZoneType other)) { return false; }
			if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) { return false; }
			if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) { return false; }
			if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) { return false; }
			if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) { return false; }
			if (!Database.DeepEquals(RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) { return false; }
			if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) { return false; }
			if (!Database.DeepEquals(ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) { return false; }
			if (PredefinedType != other.PredefinedType) { return false; }
			if (!Database.DeepEquals(LongName, thisAddOns, other.Database, other.LongName, itemAddOns)) { return false; }
			var thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var tao) ? tao : null;
			var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var oao) ? oao : null;
			return Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, other.Database, itemAddOn, itemAddOns, true);
		}
	}
}
