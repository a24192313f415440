/*
 * Represents one lamp-type record held in an IfcDatabase: the shared type attributes live in the
 * base class, and this class adds only PredefinedType. Records are built by Spawn (a new record
 * with the next free id), by parsing a split step-file line, or by copying from another database.
 * Each constructor path computes a content hash from every attribute except GlobalId and
 * OwnerHistory; SameContent, DeepHash and DeepEquals check that same attribute set. Deep copy
 * first spawns the referenced records, then either reuses an equal record in the target or creates
 * a new one, and records the old-to-new id in the shared map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Obtevia;

using NotIfc;

namespace NotIfc.Ifc4
{
#pragma warning disable CS1591

	public sealed class IfcLampType : IfcFlowTerminalType
	{
		/// <summary>
		/// Held as an Entry, so a missing or unset value is kept apart from an actual enum value;
		/// the hash and equality code rely on this.
		/// </summary>
		public readonly Entry<IfcLampTypeEnum> PredefinedType;
		public override IfcClassId ClassId() { return IfcClassId.IfcLampType; }
		/// <summary>
		/// Computes the content hash from the eight content attributes (GlobalId and OwnerHistory
		/// are left out) and then registers the new record in the database.
		/// </summary>
		public IfcLampType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcLampTypeEnum> predefinedType_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			// Runs after the chained constructor body, so PredefinedType is already set when the
			// record is registered.
			AddToDatabase();
		}
		/// <summary>
		/// Takes a hash the caller has already computed and does not register the record.
		/// SpawnDeepCopyTo uses it for a lookup probe with a null database, and for a new record
		/// that it then registers itself.
		/// </summary>
		private IfcLampType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcLampTypeEnum> predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}
		public static IfcLampType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcLampTypeEnum> predefinedType_10)
		{
			// Global ids must be unique within one database, so a second record with the same guid
			// is refused with an exception.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcLampType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one past the current maximum; for example, a maximum of 41 gives 42.
			return new IfcLampType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}
		/// <summary>
		/// Reads attributes by position from index 1 to 9; the global id comes in as a separate
		/// argument. A failed attribute is logged and replaced by a null entry, and parsing goes
		/// on, so one call reports every bad field.
		/// </summary>
		public static (bool success, IfcBase item) TryLampTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var success = true;

			// A missing trailing attribute is read as "$". For example, with data.Count of 9,
			// index 9 is out of range, so PredefinedType is parsed from "$".
			var val = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(val, out Entry<IfcId> OwnerHistory))
			{
				// Only the flag is cleared here; the record is still built, so the caller must
				// check success.
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLampType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val);
				OwnerHistory = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			val = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(val, out Entry<IfcId> Name))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLampType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val);
				Name = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			val = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(val, out Entry<IfcId> Description))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLampType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val);
				Description = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			val = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(val, out Entry<IfcId> ApplicableOccurrence))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLampType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val);
				ApplicableOccurrence = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			val = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(val, out Entry<ReadOnlyCollection<IfcId>> HasPropertySets))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLampType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + val);
				// Collection attributes fall back to an empty collection rather than a null one,
				// so later enumeration does not need a null check.
				HasPropertySets = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			val = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(val, out Entry<ReadOnlyCollection<IfcId>> RepresentationMaps))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLampType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + val);
				RepresentationMaps = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			val = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(val, out Entry<IfcId> Tag))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLampType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val);
				Tag = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			val = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(val, out Entry<IfcId> ElementType))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLampType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val);
				ElementType = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			val = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(val, out Entry<IfcLampTypeEnum> PredefinedType))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLampType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcLampTypeEnum> from " + val);
				PredefinedType = new Entry<IfcLampTypeEnum>(DataEntry.Null, IfcLampTypeEnum.NULL);
			}

			// Goes through the public constructor, so the record is added to the database even
			// when success is false.
			return (success, new IfcLampType(database, id, globalId_1, OwnerHistory, Name, Description, ApplicableOccurrence, HasPropertySets, RepresentationMaps, Tag, ElementType, PredefinedType));
		}
		/// <summary>
		/// Select-typed attributes are written through the database; plain id, enum and collection
		/// entries are written on their own.
		/// </summary>
		public override string ToString() { return this.IfcId.ToIfcString() + "= IFCLAMPTYPE(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ApplicableOccurrence.SelectToIfcString(Database) + "," + HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + ElementType.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");"; }
		/// <summary>
		/// PredefinedType is an enum and references no record, so only the base references are
		/// reported.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
		/// <summary>
		/// Copies the record into another database, with every id remapped through map; GlobalId
		/// and PredefinedType are copied unchanged.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The record's own id is remapped too, so the copy takes whatever id the map assigns.
			var imported_ifc_id = this.IfcId.IfcIdCopy(map);
			var imported_OwnerHistory = OwnerHistory.IfcIdCopy(map);
			var imported_Name = Name.IfcIdCopy(map);
			var imported_Description = Description.IfcIdCopy(map);
			var imported_ApplicableOccurrence = ApplicableOccurrence.IfcIdCopy(map);
			var imported_HasPropertySets = HasPropertySets.IfcIdCopy(map);
			var imported_RepresentationMaps = RepresentationMaps.IfcIdCopy(map);
			var imported_Tag = Tag.IfcIdCopy(map);
			var imported_ElementType = ElementType.IfcIdCopy(map);
			var imported_item = new IfcLampType(other, imported_ifc_id, GlobalId, imported_OwnerHistory, imported_Name, imported_Description, imported_ApplicableOccurrence, imported_HasPropertySets, imported_RepresentationMaps, imported_Tag, imported_ElementType, PredefinedType);
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// A record already in the map has been copied or matched before, so it is skipped
			// rather than duplicated.
			if (!map.ContainsKey(IfcId))
			{
				// Referenced records are spawned first, so their target ids are known before the
				// hash and lookup below.
				var new_OwnerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var new_Name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var new_Description = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var new_ApplicableOccurrence = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var new_HasPropertySets = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var new_RepresentationMaps = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var new_Tag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var new_ElementType = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// If the target already uses this guid, the copy gets a new guid instead of
				// clashing.
				var new_GlobalId = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
				// The hash is computed from the target-side ids, so it can match records already
				// in the target.
				var contentHash = ComputeContentHash(new_Name, new_Description, new_ApplicableOccurrence, new_HasPropertySets, new_RepresentationMaps, new_Tag, new_ElementType, PredefinedType);
				// The probe record has a null database and is never registered; it serves only as
				// the lookup key for possible matches.
				var existing_ifc_ids = target.ExistingIfcId(new IfcLampType(null, IfcId.Null, new_GlobalId, new_OwnerHistory, new_Name, new_Description, new_ApplicableOccurrence, new_HasPropertySets, new_RepresentationMaps, new_Tag, new_ElementType, PredefinedType, contentHash));
				if (existing_ifc_ids != null)
				{
					// Candidates are tried in ascending id order, so when several match, the
					// lowest id is always the one reused.
					foreach (var existing_ifc_id in existing_ifc_ids.OrderBy(x => x.Id))
					{
						var existing_item = (IfcLampType)target.GetObject(existing_ifc_id);
						// A matching content hash is not proof of equality, so each candidate is
						// confirmed by a full deep comparison that includes add-ons.
						if (DeepEquals(thisAddOns, existing_item, targetAddOns, false))
						{
							// The equal record in the target is reused, and nothing new is
							// created.
							map.Add(IfcId, existing_ifc_id);
							return;
						}
					}
				}
				var new_item = new IfcLampType(target, new IfcId(target.MaxIfcId() + 1), new_GlobalId, new_OwnerHistory, new_Name, new_Description, new_ApplicableOccurrence, new_HasPropertySets, new_RepresentationMaps, new_Tag, new_ElementType, PredefinedType, contentHash);
				// Registration is done here because the private constructor does not do it.
				new_item.AddToDatabase();
				// The mapping is recorded before the add-ons are spawned, so an add-on that looks
				// up this record finds the new id.
				map.Add(this.IfcId, new_item.IfcId);
				// Add-ons attached to this record are recreated on the new record; ids that no
				// longer resolve to an object are skipped.
				if (thisAddOns.TryGetValue(this.IfcId, out var addOnList) && addOnList != null)
				{
					var addOns = addOnList.Select(id => Database.GetObject(id)).Where(x => x != null);
					foreach (var addOn in addOns)
					{
						addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, new_item.IfcId);
					}
				}
			}
		}
		/// <summary>
		/// Left empty because this type never attaches to another record; AddOnTo below returns
		/// nothing.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }
		/// <summary>
		/// Stricter than SameContent: GlobalId and OwnerHistory must also match.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item != null)
			{
				var other = item as IfcLampType;
				if (other != null && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory)
					return SameContent(other);
			}
			return false;
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				var other = item as IfcLampType;
				// HasPropertySets is compared as an express set and RepresentationMaps with
				// ContentEquals, matching how ComputeContentHash hashes each of them.
				if (other != null && Name == other.Name && Description == other.Description && ApplicableOccurrence == other.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets) && RepresentationMaps.ContentEquals(other.RepresentationMaps) && Tag == other.Tag && ElementType == other.ElementType)
					return PredefinedType == other.PredefinedType;
			}
			return false;
		}
		/// <summary>
		/// Hashes the same attributes that SameContent compares, so records that SameContent treats
		/// as equal get the same hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcLampTypeEnum> predefinedType_10)
		{
			var hasher = new Crc32();
			ImportIO.Add(hasher, name_3);
			ImportIO.Add(hasher, description_4);
			ImportIO.Add(hasher, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(hasher, hasPropertySets_6);
			ImportExtensions.Add(hasher, representationMaps_7);
			ImportIO.Add(hasher, tag_8);
			ImportIO.Add(hasher, elementType_9);
			// The data-state byte is always hashed and the enum value only when one is present, so
			// a null entry and a value entry never feed the same bytes.
			hasher.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
				hasher.Add((byte)predefinedType_10.Value);
			return hasher.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		/// <summary>
		/// Unlike the content hash, this follows referenced records through the database, and it
		/// also folds in the hash of this record's add-on set.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hasher = new Crc32();
			ImportDeepComparison.AddDeepHash(hasher, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(hasher, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(hasher, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(hasher, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(hasher, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(hasher, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(hasher, Database, ElementType, addOns);
			hasher.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
				hasher.Add((byte)PredefinedType.Value);
			// A record with no add-on entry contributes the hash of a null set.
			var ao = (addOns != null && addOns.TryGetValue(this.IfcId, out var list)) ? list : null;
			hasher.Add(Database.DeepHashExpressSet(ao, addOns, true));
			return hasher.Inverse;
		}
		/// <summary>
		/// Compares each attribute by following its references into both databases and stops at the
		/// first difference. The add-on sets of both records are compared last.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			var other = item as IfcLampType;
			if (other == null) return false;
			if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
			if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
			if (!Database.DeepEquals(RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) return false;
			if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
			if (!Database.DeepEquals(ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) return false;
			// Enum entries hold no references, so direct equality is enough.
			if (PredefinedType != other.PredefinedType) return false;
			var ao = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var list)) ? list : null;
			var oo = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherList)) ? otherList : null;
			return Database.DeepEqualsExpressSet(ao, thisAddOns, other.Database, oo, itemAddOns, true);
		}
	}

#pragma warning restore CS1591
}
