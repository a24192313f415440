/*
 * Implements a group-assignment relationship that carries a numeric factor and lives in an
 * IfcDatabase. Objects are parsed from positional string fields, written back in the same field
 * order, and copied into another database by mapping referenced ids. Copies are first matched
 * against existing objects by content hash and then DeepEquals. RespawnRelationship prunes the
 * object when related objects are deprecated. The content hash, SameContent, DeepHash and
 * DeepEquals all leave out GlobalId and OwnerHistory and compare RelatedObjects as a set. The
 * public constructor registers the object in its database, while the private one lets callers
 * build an unregistered probe or register it later.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using import = System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>>;

namespace NotIfc.Ifc4
{
	using static ImportDeepComparison;
	using static ImportExtensions;
	using static ImportIO;
	using static Obtevia.Messages;
	using static SharedDeepComparison;
	using static SharedExtensions;

	/* Reading an IfcRelAssignsToGroupByFactor from string */
	public sealed partial class IfcRelAssignsToGroupByFactor : IfcRelAssignsToGroup
	{
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcRelAssignsToGroupByFactor;
		}
		
		// The only constructor that is called from all over, creates an object using its own cached data content hash
		public IfcRelAssignsToGroupByFactor(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingGroup_7, Entry<double> factor_8) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingGroup_7, factor_8, ComputeContentHash(name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingGroup_7, factor_8)) {
			// Runs after the chained constructor has set Factor and the hash, so the object is
			// complete when it is registered.
			AddToDatabase();
		}

		/// <summary>
		/// Takes a precomputed hash and does not call AddToDatabase, so SpawnDeepCopyTo can build a
		/// lookup probe with a null database, or register the object itself later.
		/// </summary>
		private IfcRelAssignsToGroupByFactor(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingGroup_7, Entry<double> factor_8, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingGroup_7, contentHash) {
			Factor = factor_8;
		}

		public static IfcRelAssignsToGroupByFactor Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingGroup_7, Entry<double> factor_8) {
			// A GlobalId may appear only once per database; a duplicate throws before any id is
			// taken.
			if (db.GetIfcIdForGuid(globalId_1) != null) {
				throw new Exception("IfcRelAssignsToGroupByFactor.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			// The new id is one above the current maximum, e.g. 41 when the largest id is 40.
			return new IfcRelAssignsToGroupByFactor(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingGroup_7, factor_8);
		}

		/// <summary>
		/// Fields are read by position from index 1 onward. Index 0 is not read here, and the guid
		/// arrives already parsed. A missing trailing field reads as "$", so with data.Count == 3
		/// only OwnerHistory and Name come from data. Each parse failure logs an error, clears isOk
		/// and substitutes a Null entry, so an object is always built.
		/// </summary>
		public static ( bool, IfcBase ) TryRelAssignsToGroupByFactorFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data) {
			bool isOk = true;
			var ownerHistory_2 = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(ownerHistory_2, out Entry<IfcId> ownerHistory_2P)) {
				isOk = false;
				Handle(Type.Error, "IfcRelAssignsToGroupByFactor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ownerHistory_2);
				ownerHistory_2P = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			var name_3 = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(name_3, out Entry<IfcId> name_3P)) {
				isOk = false;
				Handle(Type.Error, "IfcRelAssignsToGroupByFactor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + name_3);
				name_3P = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			var description_4 = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(description_4, out Entry<IfcId> description_4P)) {
				isOk = false;
				Handle(Type.Error, "IfcRelAssignsToGroupByFactor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + description_4);
				description_4P = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			var relatedObjects_5 = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(relatedObjects_5, out Entry<ReadOnlyCollection<IfcId>> relatedObjects_5P)) {
				isOk = false;
				Handle(Type.Error, "IfcRelAssignsToGroupByFactor " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + relatedObjects_5);
				// A failed set becomes an empty collection rather than null.
				relatedObjects_5P = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			var relatedObjectsType_6 = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(relatedObjectsType_6, out Entry<IfcObjectTypeEnum> relatedObjectsType_6P)) {
				isOk = false;
				Handle(Type.Error, "IfcRelAssignsToGroupByFactor " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcObjectTypeEnum> from " + relatedObjectsType_6);
				relatedObjectsType_6P = new Entry<IfcObjectTypeEnum>(DataEntry.Null, IfcObjectTypeEnum.NULL);
			}
			var relatingGroup_7 = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(relatingGroup_7, out Entry<IfcId> relatingGroup_7P)) {
				isOk = false;
				Handle(Type.Error, "IfcRelAssignsToGroupByFactor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + relatingGroup_7);
				relatingGroup_7P = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			var factor_8 = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(factor_8, out Entry<double> factor_8P)) {
				isOk = false;
				Handle(Type.Error, "IfcRelAssignsToGroupByFactor " + id.ToIfcString() + " : Cannot parse Entry<double> from " + factor_8);
				factor_8P = new Entry<double>(DataEntry.Null, default(double));
			}
			// Goes through the public constructor, so the object is registered even when isOk is
			// false.
			return ( isOk, new IfcRelAssignsToGroupByFactor(database, id, globalId_1, ownerHistory_2P, name_3P, description_4P, relatedObjects_5P, relatedObjectsType_6P, relatingGroup_7P, factor_8P) );
		}

		/* Writing an IfcRelAssignsToGroupByFactor to string */
		public override string ToString() {
			// Name and Description need the database to be written; the other fields write
			// themselves. Fields appear in the parse order.
			return IfcId.ToIfcString() + "= IFCRELASSIGNSTOGROUPBYFACTOR(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + RelatedObjects.ToIfcString() + "," + RelatedObjectsType.ToIfcString() + "," + RelatingGroup.ToIfcString() + "," + Factor.ToIfcString() + ");";
		}
		
		public override IfcId GetRelatingObjectId()
		{
			// Returns Value without checking Data, unlike AddOnTo.
			return RelatingGroup.Value;
		}

		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
			// Only a set in the Value state yields ids, and null ids inside it are skipped.
			if (RelatedObjects.Data == DataEntry.Value && !(RelatedObjects.Value == null)) {
				foreach (var id in RelatedObjects.Value.Where(id => !id.IsNull)) {
					yield return id;
				}
			}
		}

		/// <summary>
		/// Factor is a number, not a reference, so this adds nothing to the base list.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Ids are translated through map. GlobalId, RelatedObjectsType and Factor are copied as
		/// they are, and the public constructor recomputes the hash and registers the copy in
		/// other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var CopyOfIfcId = this.IfcId.IfcIdCopy(map);
			var CopyOfOwnerHistory = OwnerHistory.IfcIdCopy(map);
			var CopyOfName = Name.IfcIdCopy(map);
			var CopyOfDescription = Description.IfcIdCopy(map);
			var CopyOfRelatedObjects = RelatedObjects.IfcIdCopy(map);
			var CopyOfRelatingGroup = RelatingGroup.IfcIdCopy(map);
			new IfcRelAssignsToGroupByFactor(other, CopyOfIfcId, GlobalId, CopyOfOwnerHistory, CopyOfName, CopyOfDescription, CopyOfRelatedObjects, RelatedObjectsType, CopyOfRelatingGroup, Factor);
		}

		/// <summary>
		/// Skips objects already in map. Referenced objects are spawned first so the new entries
		/// hold target ids. The GlobalId is kept unless the target already uses it. An equal
		/// existing object is reused; otherwise a new one is added, and this object's add-ons are
		/// then spawned onto it.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
			if (!map.ContainsKey(this.IfcId)) {
				var SpawnOfOwnerHistory = OwnerHistory.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var SpawnOfName = Name.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var SpawnOfDescription = Description.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var SpawnOfRelatedObjects = RelatedObjects.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var SpawnOfRelatingGroup = RelatingGroup.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var newGuid = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
				var ofContentHash = ComputeContentHash(SpawnOfName, SpawnOfDescription, SpawnOfRelatedObjects, RelatedObjectsType, SpawnOfRelatingGroup, Factor);
				// The probe has no database and is never registered; it only supplies the hash and
				// fields for the lookup.
				var existing = target.ExistingIfcId(new IfcRelAssignsToGroupByFactor(null, NotIfc.IfcId.Null, newGuid, SpawnOfOwnerHistory, SpawnOfName, SpawnOfDescription, SpawnOfRelatedObjects, RelatedObjectsType, SpawnOfRelatingGroup, Factor, ofContentHash));
				if (existing != null) {
					// Candidates are tried in ascending id order, so the lowest matching id wins
					// when several are equal.
					foreach (var candidateId in existing.OrderBy(x => x.Id)) {
						var candidate = (IfcRelAssignsToGroupByFactor)target.GetObject(candidateId);
						if (DeepEquals(thisAddOns, candidate, targetAddOns, false)) {
							// A reused match is not given this object's add-ons.
							map.Add(this.IfcId, candidateId);
							return;
						}
					}
				}
				var spawnOf = new IfcRelAssignsToGroupByFactor(target, new IfcId(target.MaxIfcId() + 1), newGuid, SpawnOfOwnerHistory, SpawnOfName, SpawnOfDescription, SpawnOfRelatedObjects, RelatedObjectsType, SpawnOfRelatingGroup, Factor, ofContentHash);
				spawnOf.AddToDatabase();
				// The mapping is recorded before the add-ons are spawned, so any recursive visit
				// of this object stops at the map check.
				map.Add(this.IfcId, spawnOf.IfcId);
				if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOns) && !(addOns == null)) {
					foreach (var ifcBase in addOns.Select(id => Database.GetObject(id)).Where(x => x != null)) {
						ifcBase.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawnOf.IfcId);
					}
				}
			}
		}

		/// <summary>
		/// Copies this object as an add-on of hookId. RelatingGroup is replaced by the hook and a
		/// fresh guid is always drawn. No existing match is looked up, and the new id is appended
		/// to targetAddOns under hookId.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
			if (!map.ContainsKey(this.IfcId)) {
				var SpawnOfOwnerHistory = OwnerHistory.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var SpawnOfName = Name.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var SpawnOfDescription = Description.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var SpawnOfRelatedObjects = RelatedObjects.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var SpawnOfRelatingGroup = new Entry<IfcId>(DataEntry.Value, hookId);
				var newGuid = target.SpawnGuid();
				var spawnOf = Spawn(target, newGuid, SpawnOfOwnerHistory, SpawnOfName, SpawnOfDescription, SpawnOfRelatedObjects, RelatedObjectsType, SpawnOfRelatingGroup, Factor);
				map.Add(this.IfcId, spawnOf.IfcId);
				if (targetAddOns.TryGetValue(hookId, out List<IfcId> addOns)) {
					addOns.Add(spawnOf.IfcId);
				} else {
					targetAddOns.Add(hookId, new List<IfcId> { spawnOf.IfcId });
				}
			}
		}

		// IfcRelAssignsToGroupByFactor
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations) {
			// Returns IfcId.Null when the object is removed, a new id when it is rebuilt with
			// fewer related objects, and null when nothing changed. For example, with related
			// [#5,#6] and deprecations {#6}, it is rebuilt with [#5].
			var crop = false;
			// Removed if no usable related object would remain.
			if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null || RelatedObjects.Value.Count == 0 || RelatedObjects.Value.All(id => deprecations.Contains(id))) {
				Database.RemoveObject(this.IfcId);
				return IfcId.Null;
			}
			var RelatedObjectsP = RelatedObjects;
			if (RelatedObjects.Value.Any(id => deprecations.Contains(id))) {
				RelatedObjectsP = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
				crop = true;
			}
			// A missing or deprecated group also removes the object, even if cropping was planned.
			if (RelatingGroup.Data != DataEntry.Value || RelatingGroup.Value.IsNull || deprecations.Contains(RelatingGroup.Value)) {
				Database.RemoveObject(this.IfcId);
				return IfcId.Null;
			}
			if (crop) {
				// The old object is removed before its replacement is built with the same
				// GlobalId.
				Database.RemoveObject(this.IfcId);
				return new IfcRelAssignsToGroupByFactor(
					Database,
					new IfcId(Database.MaxIfcId() + 1),
					GlobalId, 
					OwnerHistory, 
					Name, 
					Description, 
					RelatedObjectsP, 
					RelatedObjectsType,
					RelatingGroup, 
					Factor).IfcId;
			}
			return null;
		}

		public override bool SameData(IIfcBase item) {
			if (item is IfcRelAssignsToGroupByFactor x) {
				// Identity fields are added on top of the content comparison.
				return GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory && SameContent(x);
			}
			return false;
		}

		public override bool SameContent(IIfcBase item) {
			if (item is IfcRelAssignsToGroupByFactor x) {
				// RelatedObjects is compared as a set, matching the set hashing in
				// ComputeContentHash.
				return
					Name == x.Name &&
					Description == x.Description &&
					RelatedObjects.ContentEqualsExpressSet(x.RelatedObjects) &&
					RelatedObjectsType == x.RelatedObjectsType &&
					RelatingGroup == x.RelatingGroup &&
					Factor == x.Factor;
			}
			return false;
		}

		/// <summary>
		/// Hashes exactly the fields SameContent compares, which keeps hash lookup consistent with
		/// that comparison.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingGroup_7, Entry<double> factor_8) {
			var crc = new Obtevia.Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.AddExpressSet(relatedObjects_5);
			// The state byte always goes in, and the enum value only when present, so Null entries
			// hash alike whatever value they hold.
			crc.Add((byte)relatedObjectsType_6.Data);
			if (relatedObjectsType_6.Data == DataEntry.Value) {
				crc.Add((byte)relatedObjectsType_6.Value);
			}
			crc.Add(relatingGroup_7);
			crc.Add(factor_8);
			return crc.Inverse;
		}

		/// <summary>
		/// The relating group is the object this relationship hangs on as an add-on; a null or
		/// absent group yields none.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() {
			if (RelatingGroup.Data == DataEntry.Value) {
				var id = RelatingGroup.Value;
				if (!id.IsNull) {
					return new IfcId[] { RelatingGroup.Value };
				}
			}
			return Enumerable.Empty<IfcId>();
		}

		// IfcRelAssignsToGroupByFactor
		public override uint DeepHash(import addOns, bool callAsAddOn) {
			// Hashes referenced objects by their content rather than by their ids, so equal
			// structures in different databases hash alike.
			var crc = new Obtevia.Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHashExpressSet(Database, RelatedObjects, addOns);
			crc.Add((byte)RelatedObjectsType.Data);
			if (RelatedObjectsType.Data == DataEntry.Value) {
				crc.Add((byte)RelatedObjectsType.Value);
			}
			// As an add-on, RelatingGroup is the hook itself and is left out of the hash.
			if (!callAsAddOn) {
				crc.AddDeepHash(Database, RelatingGroup, addOns);
			}
			crc.Add(Factor);
			var addOnsThis = (addOns != null && addOns.TryGetValue(this.IfcId, out var listIfcIdThis)) ? listIfcIdThis : null;
			// Add-ons attached to this object are hashed as a set and folded in.
			crc.Add(Database.DeepHashExpressSet(addOnsThis, addOns, true));
			return crc.Inverse;
		}

		// IfcRelAssignsToGroupByFactor
		public override bool DeepEquals(import thisAddOns, IIfcBase item, import itemAddOns, bool callAsAddOn) {
			// Checks the same fields in the same way as DeepHash, so equal objects give equal deep
			// hashes.
			if (item == null) {
				return false;
			}
			if (!(item is IfcRelAssignsToGroupByFactor x)) {
				return false;
			}
			if (!Database.DeepEquals(Name, thisAddOns, x.Database, x.Name, itemAddOns)) {
				return false;
			}
			if (!Database.DeepEquals(Description, thisAddOns, x.Database, x.Description, itemAddOns)) {
				return false;
			}
			if (!Database.DeepEqualsExpressSet(RelatedObjects, thisAddOns, x.Database, x.RelatedObjects, itemAddOns)) {
				return false;
			}
			if (RelatedObjectsType != x.RelatedObjectsType) {
				return false;
			}
			// The hook is skipped when comparing as an add-on.
			if (!callAsAddOn && !Database.DeepEquals(RelatingGroup, thisAddOns, x.Database, x.RelatingGroup, itemAddOns)) {
				return false;
			}
			if (Factor != x.Factor) {
				return false;
			}
			var addOnsThis = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var listIfcIdThis)) ? listIfcIdThis : null;
			var addOnsItem = (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var listIfcIdOther)) ? listIfcIdOther : null;
			// Finally, the add-on lists attached to both objects must match as sets.
			return Database.DeepEqualsExpressSet(addOnsThis, thisAddOns, x.Database, addOnsItem, itemAddOns, true);
		}
	}
}
