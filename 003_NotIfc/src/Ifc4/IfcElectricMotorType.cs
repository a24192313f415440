/*
 * Holds one electric motor type record in an IfcDatabase, adding a PredefinedType entry to the
 * attributes kept by the base type. Instances come from parsed text fields, from Spawn with a
 * fresh id, or from copies into another database; the public constructor computes a content hash
 * and then calls AddToDatabase. ToString writes the record back in the same field order the parser
 * reads. SameData and SameContent compare stored entries directly, while DeepHash and DeepEquals
 * follow referenced ids and add-on lists through the database. SpawnDeepCopyTo uses DeepEquals to
 * reuse a matching object in the target instead of adding a duplicate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc4
{
	public sealed class IfcElectricMotorType : IfcEnergyConversionDeviceType
	{
		/// <summary>
		/// Set only in the private constructor. It is included in the content hash, SameContent,
		/// DeepHash and DeepEquals, but it holds no ids, so every copy path passes it through
		/// unchanged.
		/// </summary>
		public readonly Entry<IfcElectricMotorTypeEnum> PredefinedType;

		#region Class

		public override IfcClassId ClassId()
		{
			// Ifc4
			return IfcClassId.IfcElectricMotorType;
		}

		/// <summary>
		/// Hashes only fields 3 to 10. GlobalId and OwnerHistory are left out, matching
		/// SameContent, which also ignores them. Spawn, the text parser and AddCopyTo all come
		/// through here, so each object they build is added to its database.
		/// </summary>
		public IfcElectricMotorType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricMotorTypeEnum> predefinedType_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			// Runs after the chained constructor has stored PredefinedType, so the object is
			// complete when it is added.
			AddToDatabase();
		}

		/// <summary>
		/// Takes a precomputed hash and does not call AddToDatabase. SpawnDeepCopyTo uses it for a
		/// probe object with a null database, and for the real copy, which it then adds itself.
		/// </summary>
		private IfcElectricMotorType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricMotorTypeEnum> predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Throws if the guid is already in use. Otherwise it takes the next id above the current
		/// maximum: if the highest id is 41, the new object gets 42.
		/// </summary>
		public static IfcElectricMotorType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricMotorTypeEnum> predefinedType_10)
		{
			// Checked before an id is allocated, so a rejected guid leaves the database unchanged.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcElectricMotorType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcElectricMotorType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		#endregion

		#region Import & Export

		/// <summary>
		/// Reads fields from index 1 upward; globalId_1 arrives already parsed. A shorter list is
		/// read as if each absent field held "$": with five items, indexes 5 to 9 all get "$". A
		/// field that fails to parse is logged as an error, replaced by a Null entry, and sets
		/// result to false. Parsing then carries on, so every bad field is reported in one pass.
		/// </summary>
		public static (bool, IfcBase) TryElectricMotorTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			// Only ever changes from true to false, so one failed field makes the whole result
			// false.
			bool result = true;
			string s;

			s = (1 < data.Count) ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString(s, out ownerHistory_2))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricMotorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = (2 < data.Count) ? data[2] : "$";
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(s, out name_3))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricMotorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = (3 < data.Count) ? data[3] : "$";
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(s, out description_4))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricMotorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = (4 < data.Count) ? data[4] : "$";
			Entry<IfcId> applicableOccurrence_5;
			if (!ImportIO.TryFromIfcString(s, out applicableOccurrence_5))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricMotorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = (5 < data.Count) ? data[5] : "$";
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
			if (!ImportIO.TryFromIfcString(s, out hasPropertySets_6))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricMotorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				// Collection fields fall back to the shared empty collection rather than null, so
				// later set comparisons and hashing still receive a collection.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			s = (6 < data.Count) ? data[6] : "$";
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
			if (!ImportIO.TryFromIfcString(s, out representationMaps_7))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricMotorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			s = (7 < data.Count) ? data[7] : "$";
			Entry<IfcId> tag_8;
			if (!ImportIO.TryFromIfcString(s, out tag_8))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricMotorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = (8 < data.Count) ? data[8] : "$";
			Entry<IfcId> elementType_9;
			if (!ImportIO.TryFromIfcString(s, out elementType_9))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricMotorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = (9 < data.Count) ? data[9] : "$";
			Entry<IfcElectricMotorTypeEnum> predefinedType_10;
			if (!ImportIO.TryFromIfcString(s, out predefinedType_10))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricMotorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcElectricMotorTypeEnum> from " + s);
				// The enum fallback pairs a Null entry with the NULL member. The hash ignores the
				// stored value whenever the entry is not a Value.
				predefinedType_10 = new Entry<IfcElectricMotorTypeEnum>(DataEntry.Null, IfcElectricMotorTypeEnum.NULL);
			}

			// The object is built and added even when result is false; callers must check the flag
			// to know whether the fields are faithful.
			return (result, new IfcElectricMotorType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		/// <summary>
		/// Writes the fields in the order the parser reads them. Name, Description,
		/// ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with the
		/// database; the other fields are written directly.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCELECTRICMOTORTYPE(" +
				global::ImportIO.ToIfcString(GlobalId) + "," +
				ImportIO.ToIfcString(OwnerHistory) + "," +
				ImportIO.SelectToIfcString(Name, Database) + "," +
				ImportIO.SelectToIfcString(Description, Database) + "," +
				ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," +
				ImportIO.ToIfcString(HasPropertySets) + "," +
				ImportIO.ToIfcString(RepresentationMaps) + "," +
				ImportIO.SelectToIfcString(Tag, Database) + "," +
				ImportIO.SelectToIfcString(ElementType, Database) + "," +
				ImportIO.ToIfcString(PredefinedType) + ");";
		}

		#endregion

		#region  References

		/// <summary>
		/// Adds nothing of its own, because PredefinedType holds no ids.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		#endregion

		#region IfcClientDatabase.AddCopy

		/// <summary>
		/// Remaps this object's id and every id-bearing field through map, which must already hold
		/// entries for them. GlobalId and PredefinedType are copied as they are. Because it uses
		/// the public constructor, the hash is recomputed and the copy is added to other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId ifcId = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
			Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
			new IfcElectricMotorType(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
		}

		#endregion

		#region IfcClientDatabase.SpawnDeepCopy

		public override void SpawnDeepCopyTo(
			Dictionary<IfcId, IfcId> map,
			Dictionary<IfcId, List<IfcId>> thisAddOns,
			IfcDatabase target,
			Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An id already in map has been copied or matched before. Returning here avoids a
			// second copy and stops recursion through shared references.
			if (!map.ContainsKey(this.IfcId))
			{
				// Make copies
				Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// Referenced objects are spawned first, so their target ids are known before the
				// hash and the equivalence probe are computed.
				Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> elementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

				// Retrieve Guid
				QGuid globalid_1 = (target.GetIfcIdForGuid(GlobalId).HasValue) ? target.SpawnGuid() : GlobalId;

				// Retrieve content hash
				uint contentHash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);

				// Optional: Does an identical instance of this object already exist in target?
				//           (Note: shallow equality check against items with same Ifc Guid)
				IEnumerable<IfcId> equivalentTargetIfcIds = target.ExistingIfcId(new IfcElectricMotorType(null, IfcId.Null, globalid_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash));
				// The probe built above is never added anywhere, because it has a null database
				// and goes through the private constructor.
				if (equivalentTargetIfcIds != null)
				{
					// Candidates are tried in ascending id order, so when several match, the
					// lowest id is always chosen.
					foreach (IfcId targetId in equivalentTargetIfcIds.OrderBy((x) => x.Id))
					{
						IfcElectricMotorType alreadyExistingTargetMatch = (IfcElectricMotorType)target.GetObject(targetId);
						// Add-ons take part in the comparison, so a target object with different
						// add-ons is not reused.
						if (DeepEquals(thisAddOns, alreadyExistingTargetMatch, targetAddOns, false))
						{
							// use existing object (do not make a new one)
							map.Add(this.IfcId, targetId);
							// The match is reused as it stands, and this object's add-ons are not
							// copied onto it.
							return;
						}
					}
				}

				// Else, instantiate new object and add to target database
				IfcElectricMotorType copyObj = new IfcElectricMotorType(target, new IfcId(target.MaxIfcId() + 1), globalid_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash);
				// Needed because the private constructor does not add the object.
				copyObj.AddToDatabase();
				// Recorded before the add-ons are spawned, so this object's entry is already in
				// map while they are copied.
				map.Add(this.IfcId, copyObj.IfcId);

				// Attempt copying of addOns
				if (thisAddOns.TryGetValue(this.IfcId, out var addOns) && addOns != null)
					foreach (IfcBase addOn in addOns.Select((id) => Database.GetObject(id)).Where((x) => x != null))
						addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copyObj.IfcId);
			}
		}

		#endregion

		#region IfcClientDatabase.SpawnAddOnTo

		public override void SpawnAddOnTo(
			Dictionary<IfcId, IfcId> map,
			Dictionary<IfcId, List<IfcId>> thisAddOns,
			IfcDatabase target,
			Dictionary<IfcId, List<IfcId>> targetAddOns,
			IfcId hookId)
		{
			// Does nothing; AddOnTo below also returns nothing, so this type never acts as an
			// add-on of another object.
			return;
		}

		#endregion

		#region IfcBase.Database actions

		public override bool SameData(IIfcBase item)
		{
			// Compares GlobalId and OwnerHistory first, then defers to SameContent for the hashed
			// fields.
			if (item is IfcElectricMotorType item_t && item != null && GlobalId == item_t.GlobalId && OwnerHistory == item_t.OwnerHistory)
				return SameContent(item_t);
			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			// HasPropertySets uses the set comparison and RepresentationMaps the plain one. The
			// hash and the deep comparison split the same way, so objects SameContent calls equal
			// also produce equal content hashes.
			if (item is IfcElectricMotorType item_t && item != null && Name == item_t.Name && Description == item_t.Description && ApplicableOccurrence == item_t.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(item_t.HasPropertySets) && RepresentationMaps.ContentEquals(item_t.RepresentationMaps) && Tag == item_t.Tag && ElementType == item_t.ElementType && PredefinedType == item_t.PredefinedType)
				return true;
			return false;
		}

		#endregion

		#region IfcBase.ContentHash

		/// <summary>
		/// Utility function to compute content hash for a IfcElectricMotorType
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricMotorTypeEnum> predefinedType_10)
		{
			Crc32 crc = new Crc32();

			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
			ImportExtensions.Add(crc, representationMaps_7);
			ImportIO.Add(crc, tag_8);
			ImportIO.Add(crc, elementType_9);

			// The Data byte is always added, and the value byte only when Data is Value. Two Null
			// entries therefore hash alike whatever value they store.
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
				crc.Add((byte)predefinedType_10.Value);

			// Returns the inverted CRC, the same finishing step DeepHash uses.
			return crc.Inverse;
		}

		#endregion

		#region IfcBase.DeepOperations

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Covers the same fields as the content hash, but each reference is hashed through the
		/// database and the add-on map rather than by its id. It then mixes in the hash of this
		/// object's add-on list.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();

			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ElementType, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
				crc.Add((byte)PredefinedType.Value);

			// When this object has no add-on entry, a null list is still hashed, so the final hash
			// always has the same number of parts.
			if ((addOns != null) && addOns.TryGetValue(IfcId, out var addOnList))
				crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnList, addOns, true));
			else
				crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, (List<IfcId>)null, addOns, true));

			return crc.Inverse;
		}

		/// <summary>
		/// Checks the fields in the same order as DeepHash and returns false at the first
		/// difference. A null item or an item of another type is never equal.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcElectricMotorType item_t))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, item_t.Database, item_t.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, item_t.Database, item_t.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, item_t.Database, item_t.ApplicableOccurrence, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, item_t.Database, item_t.HasPropertySets, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, item_t.Database, item_t.RepresentationMaps, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, item_t.Database, item_t.Tag, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, item_t.Database, item_t.ElementType, itemAddOns))
				return false;
			if (PredefinedType != item_t.PredefinedType)
				return false;

			// Each add-on list is looked up by that object's own id in its own map. A missing map
			// or entry gives null, which is then compared like any other list.
			List<IfcId> thisAddOnList = ((thisAddOns != null) && thisAddOns.TryGetValue(IfcId, out var thisList)) ? thisList : null;
			List<IfcId> itemAddOnList = ((itemAddOns != null) && itemAddOns.TryGetValue(item_t.IfcId, out var itemList)) ? itemList : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnList, thisAddOns, item_t.Database, itemAddOnList, itemAddOns, true);
		}

		#endregion
	}
}
