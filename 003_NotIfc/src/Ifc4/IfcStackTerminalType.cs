/*
 * Holds one stack terminal type record of an IFC database and lets it be parsed from record
 * fields, created with a fresh id, written back as a text line and copied into another database.
 * The public constructor hashes the eight content attributes, leaving out the global id and owner
 * history, and then registers the object. The private constructor takes a ready hash and does not
 * call AddToDatabase itself, so SpawnDeepCopyTo can build an unregistered probe for a lookup
 * before it adds a real object. Equality comes in three levels: SameContent, SameData (which also
 * checks the global id and owner history), and DeepEquals (which follows references and add-ons).
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
	public sealed class IfcStackTerminalType : IfcFlowTerminalType
	{
		/// <summary>
		/// The only attribute this type adds to its base. It is an Entry, so it carries a DataEntry
		/// tag as well as an enum value. It takes part in the hash, every equality check and the
		/// text output.
		/// </summary>
		public readonly Entry<IfcStackTerminalTypeEnum> PredefinedType;
	
		public override IfcClassId ClassId() { return IfcClassId.IfcStackTerminalType; }
	
		/// <summary>
		/// The hash is worked out before the base constructor runs and is passed on through the
		/// private constructor. AddToDatabase runs only after all fields are set, so the object
		/// never enters the database half built.
		/// </summary>
		public IfcStackTerminalType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcStackTerminalTypeEnum> predefinedType_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) {
			AddToDatabase();
		}
			/// <summary>
			/// Takes a precomputed content hash and does not register the object. SpawnDeepCopyTo
			/// calls it with a null database to build a lookup probe, and again for the real copy,
			/// which it then registers explicitly.
			/// </summary>
			private IfcStackTerminalType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcStackTerminalTypeEnum> predefinedType_10,
			uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}
	
		/// <summary>
		/// Rejects a global id the database already holds. The new id is one above the current
		/// maximum: if MaxIfcId() returns 41, the object gets 42.
		/// </summary>
		public static IfcStackTerminalType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcStackTerminalTypeEnum> predefinedType_10)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcStackTerminalType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcStackTerminalType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
	    }
	
		/// <summary>
		/// Reads fields from data[1] to data[9]; data[0] is not read here, and the global id
		/// arrives as a parameter. Each field that fails to parse logs a warning, sets success to
		/// false and falls back to a null entry. The object is still built and registered through
		/// the public constructor, so a partial record still ends up in the database.
		/// </summary>
		public static (bool, IfcBase) TryStackTerminalTypeFromIfcString(IfcDatabase database, IfcId id , QGuid globalId_1, List<string> data)
		{
			var success = true;
			// A list shorter than the field index yields "$", the STEP unset marker, which is then
			// parsed like any other text. With five items, indices 5 to 9 all read "$".
			string temp = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(temp, out Entry<IfcId> f_0))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcStackTerminalType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + temp);
				f_0 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			temp = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(temp, out Entry<IfcId> f_1))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcStackTerminalType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + temp);
				f_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			temp = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(temp, out Entry<IfcId> f_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcStackTerminalType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + temp);
				f_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			temp = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(temp, out Entry<IfcId> f_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcStackTerminalType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + temp);
				f_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			temp = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(temp, out Entry<ReadOnlyCollection<IfcId>> f_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcStackTerminalType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + temp);
				// Collection fallbacks use the shared empty collection, not null, so later hashing
				// and comparison get a collection to work with.
				f_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			temp = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(temp, out Entry<ReadOnlyCollection<IfcId>> f_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcStackTerminalType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + temp);
				f_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			temp = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(temp, out Entry<IfcId> f_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcStackTerminalType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + temp);
				f_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			temp = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(temp, out Entry<IfcId> f_7))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcStackTerminalType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + temp);
				f_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			temp = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(temp, out Entry<IfcStackTerminalTypeEnum> f_8))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcStackTerminalType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcStackTerminalTypeEnum> from " + temp);
				f_8 = new Entry<IfcStackTerminalTypeEnum>(DataEntry.Null, IfcStackTerminalTypeEnum.NULL);
			}
			// The flag reports whether every field parsed; the returned object exists either way.
			return (success, new IfcStackTerminalType(database, id, globalId_1, f_0, f_1, f_2, f_3, f_4, f_5, f_6, f_7, f_8));
		}
	
		/// <summary>
		/// Writes attributes in the constructor's order. The five single references go through
		/// SelectToIfcString with the database. Owner history, both collections and the enum use
		/// plain ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return IfcId.ToIfcString() + @"= IFCSTACKTERMINALTYPE(" + GlobalId.ToIfcString() + @"," + 
				OwnerHistory.ToIfcString() + @"," + Name.SelectToIfcString(Database) + @"," +
				Description.SelectToIfcString(Database) + @"," + ApplicableOccurrence.SelectToIfcString(Database) + @"," +
				HasPropertySets.ToIfcString() + @"," + RepresentationMaps.ToIfcString() + @"," +
				Tag.SelectToIfcString(Database) + @"," + ElementType.SelectToIfcString(Database) + @"," +
				PredefinedType.ToIfcString() + @");";
		}
	
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Adds no ids of its own, because PredefinedType is an enum value and not a reference.
			return base.ReferencedIfcIds();
		}
	
		/// <summary>
		/// Translates this object's own id and every referenced id through map. GlobalId and
		/// PredefinedType are carried over unchanged. The public constructor recomputes the hash
		/// and registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var thisid = IfcId.IfcIdCopy(map);
			var ownerhistory = OwnerHistory.IfcIdCopy(map);
			var name = Name.IfcIdCopy(map);
			var description = Description.IfcIdCopy(map);
			var applicableoccurrence = ApplicableOccurrence.IfcIdCopy(map);
			var haspropertysets = HasPropertySets.IfcIdCopy(map);
			var representationmaps = RepresentationMaps.IfcIdCopy(map);
			var tag = Tag.IfcIdCopy(map);
			var elementtype = ElementType.IfcIdCopy(map);
			new IfcStackTerminalType(other, thisid, GlobalId, ownerhistory, name,
				description, applicableoccurrence, haspropertysets, representationmaps, tag, elementtype, PredefinedType);
		}
	
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// Returns early if this object is already mapped, so an object reached through several
			// references is copied only once.
			if (map.ContainsKey(IfcId))
				return;
			// Referenced objects are spawned first, so their target ids are known before the hash
			// and the probe are built.
			var ownerhistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var description = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var applicableoccurrence = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var haspropertysets = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var representationmaps = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var tag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var elementtype = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			// If the target already uses this guid, a new one is generated, so the copy does not
			// share a guid with an existing target object.
			var globalId = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
			var contentHash = ComputeContentHash(name, description, applicableoccurrence, haspropertysets, representationmaps, tag, elementtype, PredefinedType);
			// The probe has a null database and IfcId.Null. It exists only so the target can
			// return ids whose content may match; it is never added.
			var potentialEqualIds = target.ExistingIfcId(new IfcStackTerminalType(null, IfcId.Null, globalId, ownerhistory, name, description, applicableoccurrence, haspropertysets, representationmaps, tag, elementtype, PredefinedType, contentHash));
			if (potentialEqualIds != null)
			{
				// Candidates are checked in ascending id order, so the lowest-numbered deep-equal
				// object is reused. On a match, nothing new is created and this object's add-ons
				// are not copied.
				foreach (var item in potentialEqualIds.OrderBy(x => x.Id))
				{
					var potentialEqual = (IfcStackTerminalType)target.GetObject(item);
					if (!DeepEquals(thisAddOns, potentialEqual, targetAddOns, false)) continue;
					map.Add(IfcId, item);
					return;
				}
			}
			// No equal object exists, so the copy gets the next id and is registered. It is mapped
			// before add-ons are spawned, so they can resolve this object through map. Add-on ids
			// that the source database cannot resolve are skipped.
			var thisId = new IfcId(target.MaxIfcId() + 1);
			var newIfcBase = new IfcStackTerminalType(target, thisId, globalId, ownerhistory, name, description, applicableoccurrence, haspropertysets, representationmaps, tag, elementtype, PredefinedType, contentHash);
			newIfcBase.AddToDatabase();
			map.Add(IfcId, newIfcBase.IfcId);
			if (!thisAddOns.TryGetValue(this.IfcId, out var addOnIds)) return;
			if (addOnIds is null) return;
			foreach (var addOn in addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
				addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newIfcBase.IfcId);
		}
	
		/// <summary>
		/// Empty body, which matches AddOnTo returning no hosts: this type does not attach itself
		/// to another object.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
	
		public override bool SameData(IIfcBase item)
		{
			// A different runtime type never matches, even with identical attribute values.
			if (!(item is IfcStackTerminalType x)) return false;
			if (GlobalId != x.GlobalId) return false;
			if (OwnerHistory != x.OwnerHistory) return false;
			return SameContent(x);
		}
	
		/// <summary>
		/// Property sets go through the set-specific comparer, while representation maps use the
		/// ordinary one. ComputeContentHash, DeepHash and DeepEquals make the same split, so the
		/// hashes and the comparisons treat these collections alike.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (!(item is IfcStackTerminalType x)) return false;
			if (Name != x.Name) return false;
			if (Description != x.Description) return false;
			if (ApplicableOccurrence != x.ApplicableOccurrence) return false;
			if (!HasPropertySets.ContentEqualsExpressSet(x.HasPropertySets)) return false;
			if (!RepresentationMaps.ContentEquals(x.RepresentationMaps)) return false;
			if (Tag != x.Tag) return false;
			if (ElementType != x.ElementType) return false;
			return (PredefinedType == x.PredefinedType);
		}
	
		/// <summary>
		/// Feeds the attributes into a CRC32 in a fixed order, and the result goes to the probe
		/// lookup in SpawnDeepCopyTo. Global id and owner history are left out, so two objects that
		/// differ only in those hash alike.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3,
			Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcStackTerminalTypeEnum> predefinedType_10)
		{
			var crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
			ImportExtensions.Add(crc, representationMaps_7);
			ImportIO.Add(crc, tag_8);
			ImportIO.Add(crc, elementType_9);
			// The DataEntry tag byte is always added. The enum byte is added only when the tag is
			// Value, so two null entries hash the same whatever enum value they hold.
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
			return crc.Inverse;
		}
	
		/// <summary>
		/// Returns an empty sequence: this type hosts on no other object.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
	
		/// <summary>
		/// Mirrors ComputeContentHash, but each reference contributes the deep hash of the object
		/// it points to, resolved through this object's database. The hash of the add-on list is
		/// appended last, so attached objects affect the result too.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ElementType, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
			// If addOns is null or has no entry for this id, a null list is hashed in its place.
			var addOnList = addOns is null || !addOns.TryGetValue(IfcId, out var list) ? null : list;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnList, addOns, true));
			return crc.Inverse;
		}
	
		/// <summary>
		/// Checks the attributes in the same order as DeepHash, comparing referenced objects across
		/// the two databases. Both databases are cast to IfcDataStorage, which throws if either is
		/// another kind. The last step compares the two objects' add-on lists with the set-specific
		/// comparer, so their order does not matter.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (!(item is IfcStackTerminalType x)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)x.Database, x.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)x.Database, x.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ApplicableOccurrence, thisAddOns, (IfcDataStorage)x.Database, x.ApplicableOccurrence, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, x.Database, x.HasPropertySets, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, RepresentationMaps, thisAddOns, (IfcDataStorage)x.Database, x.RepresentationMaps, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)x.Database, x.Tag, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ElementType, thisAddOns, (IfcDataStorage)x.Database, x.ElementType, itemAddOns)) return false;
			if (PredefinedType != x.PredefinedType) return false;
			// A missing dictionary or entry becomes a null list on each side independently, so one
			// side may have add-ons while the other has none.
			var thisAddOnList = thisAddOns is null || !thisAddOns.TryGetValue(IfcId, out var thisList) ? null : thisList;
			var itemAddOnList = itemAddOns is null || !itemAddOns.TryGetValue(x.IfcId, out var itemList) ? null : itemList;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnList, thisAddOns, x.Database, itemAddOnList, itemAddOns, true);
		}
	}
}
