/*
 * Holds one alarm-type entity inside an IfcDatabase, adding a single PredefinedType enum entry to
 * the attributes kept by its base class. Objects reach a database in three ways: Spawn for new
 * objects, TryAlarmTypeFromIfcString when parsing a text record, and AddCopyTo or SpawnDeepCopyTo
 * when copying between databases. ToString writes the record back in the same attribute order the
 * parser reads it. SpawnDeepCopyTo uses a content hash over every attribute except GlobalId and
 * OwnerHistory to find candidate duplicates in the target. DeepEquals then confirms a candidate
 * before it is reused, and DeepHash and DeepEquals also take the object's add-ons into account.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
	public sealed class IfcAlarmType : IfcDistributionControlElementType
	{
		/// <summary>
		/// The tenth attribute of the record, read from data[9] by the parser; it is readonly and
		/// assigned only in the private constructor.
		/// </summary>
		public readonly Entry<IfcAlarmTypeEnum> PredefinedType; // OPTIONAL

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcAlarmType;
		}

		// construct
		public IfcAlarmType
		(
			IfcDatabase database,
			IfcId id,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2, // OPTIONAL
			Entry<IfcId> name_3, // OPTIONAL
			Entry<IfcId> description_4, // OPTIONAL
			Entry<IfcId> applicableOccurrence_5, // OPTIONAL
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, // OPTIONAL
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7, // OPTIONAL
			Entry<IfcId> tag_8, // OPTIONAL
			Entry<IfcId> elementType_9, // OPTIONAL
			Entry<IfcAlarmTypeEnum> predefinedType_10 // OPTIONAL
		)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			// Runs after the chained private constructor has assigned every field, so the object
			// is registered fully built; its content hash was computed from the arguments before
			// the base constructor ran.
			AddToDatabase();
		}

		/// <summary>
		/// Takes a precomputed contentHash and does not register the object. SpawnDeepCopyTo relies
		/// on this both for a throwaway probe with a null database and for the real copy, which it
		/// then registers itself.
		/// </summary>
		private IfcAlarmType
		(
			IfcDatabase database,
			IfcId id,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2, // OPTIONAL
			Entry<IfcId> name_3, // OPTIONAL
			Entry<IfcId> description_4, // OPTIONAL
			Entry<IfcId> applicableOccurrence_5, // OPTIONAL
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, // OPTIONAL
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7, // OPTIONAL
			Entry<IfcId> tag_8, // OPTIONAL
			Entry<IfcId> elementType_9, // OPTIONAL
			Entry<IfcAlarmTypeEnum> predefinedType_10, // OPTIONAL
			UInt32 contentHash
		)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Creates a brand-new object in db under the next free id, which is the largest existing
		/// id plus one, e.g. 41 when the maximum is 40.
		/// </summary>
		public static IfcAlarmType Spawn(
			IfcDatabase db,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2, // OPTIONAL
			Entry<IfcId> name_3, // OPTIONAL
			Entry<IfcId> description_4, // OPTIONAL
			Entry<IfcId> applicableOccurrence_5, // OPTIONAL
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, // OPTIONAL
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7, // OPTIONAL
			Entry<IfcId> tag_8, // OPTIONAL
			Entry<IfcId> elementType_9, // OPTIONAL
			Entry<IfcAlarmTypeEnum> predefinedType_10 // OPTIONAL
		)
		{
			// A GUID may map to only one object per database, so a repeated GlobalId throws
			// instead of producing a second entity.
			if (db.GetIfcIdForGuid(globalId_1) != null)
				throw new Exception("IfcAlarmType.Spawn : database already contains guid " + globalId_1.IfcGuid);

			// spawn
			var obj = new IfcAlarmType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);

			// obj is already registered in db, because the public constructor calls AddToDatabase.
			return obj;
		}

		/// <summary>
		/// data holds the attribute texts with the GlobalId at index 0 already parsed by the
		/// caller, so attribute n is read from data[n-1]. Items past the end of data are treated as
		/// the text "$"; for example, with five items, attributes 6 to 10 all get "$". A parse
		/// failure is not fatal: it logs a warning, substitutes a null entry, clears allOk and
		/// carries on.
		/// </summary>
		public static (bool, IfcBase) TryAlarmTypeFromIfcString(
			IfcDatabase database,
			IfcId id,
			QGuid globalId_1,
			List<String> data
		)
		{
			// Set to false by any failed attribute and returned next to the object, so the caller
			// learns of partial failures even though an object is always built.
			var allOk = true;

			// Entry<IfcId> ownerHistory_2
			string item_2 = 1 < data.Count() ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			// On failure the out value is not used; the block below replaces it with an explicit
			// null entry so the constructor never sees a half-parsed value.
			if (!ImportIO.TryFromIfcString(item_2, out ownerHistory_2))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Warning, "IfcAlarmType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item_2);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			// Entry<IfcId> name_3
			string item_3 = 2 < data.Count() ? data[2] : "$";
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(item_3, out name_3))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Warning, "IfcAlarmType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item_3);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			// Entry<IfcId> description_4
			string item_4 = 3 < data.Count() ? data[3] : "$";
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(item_4, out description_4))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Warning, "IfcAlarmType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item_4);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			// Entry<IfcId> applicableOccurrence_5
			string item_5 = 4 < data.Count() ? data[4] : "$";
			Entry<IfcId> applicableOccurrence_5;
			if (!ImportIO.TryFromIfcString(item_5, out applicableOccurrence_5))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Warning, "IfcAlarmType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item_5);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			// Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6
			string item_6 = 5 < data.Count() ? data[5] : "$";
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
			if (!ImportIO.TryFromIfcString(item_6, out hasPropertySets_6))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Warning, "IfcAlarmType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item_6);
				// Collection attributes fall back to a null-state entry holding the shared empty
				// collection, not a null reference, so later hashing and comparison can still walk
				// them.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			// Entry<ReadOnlyCollection<IfcId>> representationMaps_7
			string item_7 = 6 < data.Count() ? data[6] : "$";
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
			if (!ImportIO.TryFromIfcString(item_7, out representationMaps_7))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Warning, "IfcAlarmType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item_7);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			// Entry<IfcId> tag_8
			string item_8 = 7 < data.Count() ? data[7] : "$";
			Entry<IfcId> tag_8;
			if (!ImportIO.TryFromIfcString(item_8, out tag_8))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Warning, "IfcAlarmType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item_8);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			// Entry<IfcId> elementType_9
			string item_9 = 8 < data.Count() ? data[8] : "$";
			Entry<IfcId> elementType_9;
			if (!ImportIO.TryFromIfcString(item_9, out elementType_9))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Warning, "IfcAlarmType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item_9);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			// Entry<IfcAlarmTypeEnum> predefinedType_10
			string item_10 = 9 < data.Count() ? data[9] : "$";
			Entry<IfcAlarmTypeEnum> predefinedType_10;
			if (!ImportIO.TryFromIfcString(item_10, out predefinedType_10))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Warning, "IfcAlarmType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcAlarmTypeEnum> from " + item_10);
				// The enum attribute falls back to the NULL enum member with a null data state.
				predefinedType_10 = new Entry<IfcAlarmTypeEnum>(DataEntry.Null, IfcAlarmTypeEnum.NULL);
			}

			// create
			var obj = new IfcAlarmType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
			// The object is returned, and already registered by the public constructor, even when
			// allOk is false.
			return (allOk, obj);
		}

		/// <summary>
		/// The attributes are written in the same order the parser reads them. Name, Description,
		/// ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with the
		/// database, while OwnerHistory, the collections and the enum use plain ToIfcString.
		/// </summary>
		public override String ToString()
		{
			return ((ImportIO.ToIfcString(IfcId)) + "= IFCALARMTYPE(" +
			(global::ImportIO.ToIfcString(GlobalId)) + "," +
			(ImportIO.ToIfcString(OwnerHistory)) + "," +
			(ImportIO.SelectToIfcString(Name, Database)) + "," +
			(ImportIO.SelectToIfcString(Description, Database)) + "," +
			(ImportIO.SelectToIfcString(ApplicableOccurrence, Database)) + "," +
			(ImportIO.ToIfcString(HasPropertySets)) + "," +
			(ImportIO.ToIfcString(RepresentationMaps)) + "," +
			(ImportIO.SelectToIfcString(Tag, Database)) + "," +
			(ImportIO.SelectToIfcString(ElementType, Database)) + "," +
			(ImportIO.ToIfcString(PredefinedType)) + ");");
		}

		/// <summary>
		/// PredefinedType is an enum value and references no objects, so the base list of ids is
		/// returned unchanged.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			IEnumerable<IfcId> baseIds;

			baseIds = base.ReferencedIfcIds();


			return baseIds;
		}

		/// <summary>
		/// Translates every referenced id through map and builds the copy in other with the same
		/// GlobalId. The public constructor registers the copy, so ebc needs no further use;
		/// PredefinedType is copied as is.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var newId = this.IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			var tag_8 = Tag.IfcIdCopy(map);
			var elementType_9 = ElementType.IfcIdCopy(map);
			var predefinedType_10 = PredefinedType;
			var ebc = new IfcAlarmType(other, newId, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}


		/// <summary>
		/// Copies this object into target, reusing an equivalent existing object there when one is
		/// found, and records the old-to-new id pair in map.
		/// </summary>
		public override void SpawnDeepCopyTo(
				Dictionary<IfcId, IfcId> map,
				Dictionary<IfcId, List<IfcId>> thisAddOns,
				IfcDatabase target,
				Dictionary<IfcId, List<IfcId>> targetAddOns
			)
		{
			// map also serves as the visited set, so an object that is reached again through
			// another reference is copied at most once.
			if (!map.ContainsKey(this.IfcId))
			{
				// Referenced objects are spawned first, so their ids in the target are known
				// before the content hash and the duplicate search use them.
				var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var elementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// The original GUID is kept unless the target already uses it, in which case a
				// fresh one is generated.
				var globalId_1 = (target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId);
				var predefinedType_10 = PredefinedType;
				// The hash leaves out GlobalId and OwnerHistory, so objects that differ only in
				// those attributes can still be matched as duplicates.
				var uniqueContentHash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
				// The probe object has a null database and is never registered; it exists only to
				// let the target look up ids whose content matches.
				var sameContent = target.ExistingIfcId(new IfcAlarmType(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, uniqueContentHash));
				if (sameContent != null)
				{
					// Candidates are tried in ascending id order, so when several qualify the
					// lowest id that passes DeepEquals is chosen every time.
					foreach (var v in sameContent.OrderBy(x => x.Id))
					{
						var candidate = (IfcAlarmType) target.GetObject(v);
						// A matching hash alone is not treated as proof of equality; the full deep
						// comparison must also succeed before the existing object is mapped and
						// reused.
						if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
						{
							map.Add(IfcId, v);
							return;
						}
					}
				}
				// No equivalent object was found, so a new one is built under the next free id and
				// registered explicitly, because the private constructor skips registration.
				var theNew = new IfcAlarmType(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, uniqueContentHash);
				theNew.AddToDatabase();
				map.Add(IfcId, theNew.IfcId);
				// Add-ons hooked to this object are copied and attached to the new object's id;
				// ids that resolve to no object are skipped. On the reuse path above, the method
				// returns before reaching this step.
				if (thisAddOns.TryGetValue(this.IfcId, out var addOnIds) && addOnIds != null)
				{
					// spawn the add-on objects with the hook item newly spawned
					var addOns = addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null);
					foreach (var addOn in addOns)
					{
						addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, theNew.IfcId);
					}
				}
			}
		}
		/// <summary>
		/// Does nothing because this type is never an add-on hooked to another object.
		/// </summary>
		public override void SpawnAddOnTo(
				Dictionary<IfcId, IfcId> map,
				Dictionary<IfcId, List<IfcId>> thisAddOns,
				IfcDatabase target,
				Dictionary<IfcId, List<IfcId>> targetAddOns,
				IfcId hookId
			)
		{
			// IfcAlarmType is not an add-on
		}
		/// <summary>
		/// Identity check: it requires the same GlobalId and OwnerHistory, then defers to
		/// SameContent for the remaining attributes.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item != null && item is IfcAlarmType other && GlobalId== other.GlobalId && OwnerHistory==other.OwnerHistory)
				return SameContent(other);
			return false;
		}

		/// <summary>
		/// Compares the same attributes the content hash covers. HasPropertySets uses the set
		/// comparison and RepresentationMaps uses ContentEquals, mirroring how ComputeContentHash
		/// adds each of them.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null && item is IfcAlarmType other && Name==other.Name && Description==other.Description && ApplicableOccurrence==other.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets) && RepresentationMaps.ContentEquals(other.RepresentationMaps) && Tag==other.Tag && ElementType==other.ElementType && PredefinedType==other.PredefinedType)
				return true;
			return false;
		}


		///////////////////////////////////////////////////////////////////////
		// deep comparison methods (for exports)
		///////////////////////////////////////////////////////////////////////
		private static UInt32 ComputeContentHash
		(
			Entry<IfcId> name_3, // OPTIONAL
			Entry<IfcId> description_4, // OPTIONAL
			Entry<IfcId> applicableOccurrence_5, // OPTIONAL
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, // OPTIONAL
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7, // OPTIONAL
			Entry<IfcId> tag_8, // OPTIONAL
			Entry<IfcId> elementType_9, // OPTIONAL
			Entry<IfcAlarmTypeEnum> predefinedType_10 // OPTIONAL
		)
		{
			// Feeds the attributes in a fixed order; reordering these calls would change every
			// hash and break duplicate lookups against hashes stored earlier.
			var crc32 = new Crc32();
			ImportIO.Add(crc32, name_3);
			ImportIO.Add(crc32, description_4);
			ImportIO.Add(crc32, applicableOccurrence_5);
			crc32.AddExpressSet(hasPropertySets_6);
			crc32.Add(representationMaps_7);
			ImportIO.Add(crc32, tag_8);
			ImportIO.Add(crc32, elementType_9);
			// The enum is hashed as its data-state byte, followed by its value byte only when a
			// value is present. A present value therefore adds two bytes, while a null entry adds
			// one.
			crc32.Add((byte) predefinedType_10.Data);
			if(predefinedType_10.Data == DataEntry.Value)
				crc32.Add((byte) predefinedType_10.Value);
			// The finished checksum value is returned as the hash.
			return crc32.Inverse;
		}

		/// <summary>
		/// This type hooks onto nothing, so the sequence is always empty.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
 
		/// <summary>
		/// Unlike the content hash, this follows each reference into Database, so the result
		/// reflects the referenced objects themselves. The add-ons of this object are hashed last
		/// as a set.
		/// </summary>
		public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
			crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			crc.AddDeepHash(Database, RepresentationMaps, addOns);
			crc.AddDeepHash(Database, Tag, addOns);
			crc.AddDeepHash(Database, ElementType, addOns);
			crc.Add((byte) PredefinedType.Data);
			if(PredefinedType.Data == DataEntry.Value)
				crc.Add((byte) PredefinedType.Value);
			List<IfcId> optAddOnIds;
			// An object with no entry in addOns, or a null addOns dictionary, passes a null list
			// into the add-on hash.
			var addOnIds = addOns!= null && addOns.TryGetValue(this.IfcId, out optAddOnIds) ? optAddOnIds : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));
			return crc.Inverse;
		}
 
		/// <summary>
		/// Checks the attributes in the same order as DeepHash and returns false at the first
		/// mismatch; references are resolved in each object's own database.
		/// </summary>
		public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			var other= item as IfcAlarmType;
			if (other == null)
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns))
				return false;
			// Entry comparison covers both the data state and the enum value, so a null entry
			// never equals one holding a value.
			if(PredefinedType != other.PredefinedType)
				return false;
			List<IfcId> optThisAddOnIds;
			var thisAddOnIds = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out optThisAddOnIds) ? optThisAddOnIds : null;
			List<IfcId> optItemAddOnIds;
			var itemAddOnIds = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out optItemAddOnIds) ? optItemAddOnIds : null;
			// Finally the two objects' add-on lists are compared as sets; a missing entry on
			// either side is passed as null.
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIds, thisAddOns, other.Database, itemAddOnIds, itemAddOns, true))
				return false;
			return true;
		}
	}
}
