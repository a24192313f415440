/*
 * Holds a stair type in an IfcDatabase: the building-element-type attributes go to the base class,
 * and a PredefinedType enum entry is added here. Objects come from Spawn, which checks the guid
 * and picks a new id, from TryStairTypeFromIfcString, which parses attribute strings, from
 * AddCopyTo, which remaps ids into another database, or from SpawnDeepCopyTo, which copies into a
 * target but reuses an equal object if one is already there. The public constructor computes a CRC
 * content hash and registers the object with its database, while the private one does neither.
 * SameData and SameContent compare attributes directly, whereas DeepHash and DeepEquals follow
 * references and add-on lists through the databases.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace NotIfc.Ifc4
{
	public sealed class IfcStairType : IfcBuildingElementType
	{
		/// <summary>
		/// The tenth attribute. The content hash and DeepHash take its Data state byte, and they
		/// take the enum value as a byte only when Data is Value.
		/// </summary>
		public readonly Entry<IfcStairTypeEnum> PredefinedType;

		public override IfcClassId ClassId() => IfcClassId.IfcStairType;

		/// <summary>
		/// The hash covers Name through PredefinedType but leaves out GlobalId and OwnerHistory,
		/// the same fields that SameContent compares, so objects that differ only in guid or owner
		/// history get the same hash.
		/// </summary>
		public IfcStairType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcStairTypeEnum> predefinedType_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, contentHash: ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			// Registration happens only on this path. The private constructor skips it, so
			// SpawnDeepCopyTo can build a detached probe with a null database without adding it
			// anywhere.
			AddToDatabase();
		}

		private IfcStairType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcStairTypeEnum> predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Throws if db already maps globalId to an id. Otherwise the new id is one past the
		/// current maximum, so if the highest id is 41 the stair type gets 42. It is then hashed
		/// and registered through the public constructor.
		/// </summary>
		public static IfcStairType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcStairTypeEnum> predefinedType_10)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcStairType.Spawn : database already contains guid " + globalId_1.IfcGuid );
			return new IfcStairType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Positions 1 to 9 of data feed attributes 2 to 10, and position 0 is not read because the
		/// guid arrives separately. A field that fails to parse is logged as an error, sets ok to
		/// false and is replaced by a null entry. The object is still built through the public
		/// constructor and registered, so a caller gets an object even when ok is false.
		/// </summary>
		public static (bool ok, IfcBase obj) TryStairTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool ok = true;
			string s;
			// A list shorter than the attribute count reads the missing positions as "$". With 5
			// strings, for example, positions 5 to 9 all get "$".
			s = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString(s, out ownerHistory_2))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcStairType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 2 < data.Count ? data[2] : "$";
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(s, out name_3))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcStairType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 3 < data.Count ? data[3] : "$";
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(s, out description_4))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcStairType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 4 < data.Count ? data[4] : "$";
			Entry<IfcId> applicableOccurrence_5;
			if (!ImportIO.TryFromIfcString(s, out applicableOccurrence_5))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcStairType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 5 < data.Count ? data[5] : "$";
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
			if (!ImportIO.TryFromIfcString(s, out hasPropertySets_6))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcStairType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				// The two collection attributes fall back to the shared empty id collection
				// instead of a null id.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			s = 6 < data.Count ? data[6] : "$";
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
			if (!ImportIO.TryFromIfcString(s, out representationMaps_7))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcStairType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			s = 7 < data.Count ? data[7] : "$";
			Entry<IfcId> tag_8;
			if (!ImportIO.TryFromIfcString(s, out tag_8))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcStairType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 8 < data.Count ? data[8] : "$";
			Entry<IfcId> elementType_9;
			if (!ImportIO.TryFromIfcString(s, out elementType_9))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcStairType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 9 < data.Count ? data[9] : "$";
			Entry<IfcStairTypeEnum> predefinedType_10;
			if (!ImportIO.TryFromIfcString(s, out predefinedType_10))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcStairType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcStairTypeEnum> from " + s);
				// The enum falls back to IfcStairTypeEnum.NULL with Null data.
				predefinedType_10 = new Entry<IfcStairTypeEnum>(DataEntry.Null, IfcStairTypeEnum.NULL);
			}
			// The public constructor is used here, so even a partly failed parse is added to the
			// database.
			return (ok, new IfcStairType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		/// <summary>
		/// Attributes are written in the order they are parsed. Name, Description,
		/// ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with the
		/// database, while the other fields use plain ToIfcString.
		/// </summary>
		public override string ToString()
			=> "" + ImportIO.ToIfcString(IfcId) + "= IFCSTAIRTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
		
		/// <summary>
		/// PredefinedType holds an enum, not a reference, so the base ids are the full set.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
			=> base.ReferencedIfcIds();

		/// <summary>
		/// Each reference, and this object's own id, is translated through map with IfcIdCopy.
		/// GlobalId and PredefinedType are kept as they are. The public constructor then hashes the
		/// object and registers it in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = base.IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			var tag_8 = Tag.IfcIdCopy(map);
			var elementType_9 = ElementType.IfcIdCopy(map);
			var predefinedType_10 = PredefinedType;
			new IfcStairType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Does nothing once this id is in map, so repeated requests copy the object only once.
		/// References are spawned first so that their target ids are known before the hash is
		/// computed. A match already in target is reused; otherwise a new object is created there.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(IfcId))
			{
				var ownerHistory_2 = OwnerHistory.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var name_3 = Name.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var description_4 = Description.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var hasPropertySets_6 = HasPropertySets.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var representationMaps_7 = RepresentationMaps.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var tag_8 = Tag.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				var elementType_9 = ElementType.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				// Keeps the source guid unless the target already uses it, in which case the
				// target issues a fresh one.
				QGuid guid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
				var predefinedType_10 = PredefinedType;
				// The hash is built from the target-side ids, so it can be compared with the
				// hashes of objects already in target.
				uint contentHash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
				// A probe with a null database and a Null id. It is never registered and only
				// serves to look up candidates with the same content.
				var exists = target.ExistingIfcId(new IfcStairType(null, NotIfc.IfcId.Null, guid, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, contentHash));
				if (exists != null)
				{
					// Candidates are tried in ascending id order, so when several match, the
					// lowest id is reused.
					foreach (var id in exists.OrderBy(x => x.Id))
					{
						var other = (IfcStairType)target.GetObject(id);
						// Compares this object in the source database with the candidate in
						// target, including both add-on lists, and passes callAsAddOn as false.
						if (DeepEquals(thisAddOns, other, targetAddOns, false))
						{
							map.Add(this.IfcId, id);
							return;
						}
					}
				}
				// The already computed hash is passed in. The private constructor does not
				// register, so AddToDatabase must follow.
				var copy = new IfcStairType(target, new IfcId(target.MaxIfcId() + 1), guid, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, contentHash);
				copy.AddToDatabase();
				// The mapping is stored before the add-ons are spawned, so they receive copy.IfcId
				// as their hook.
				map.Add(this.IfcId, copy.IfcId);
				if (thisAddOns.TryGetValue(IfcId, out var addOns) && addOns != null)
				{
					// Add-on ids whose object GetObject cannot find are skipped.
					foreach (var obj in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
						obj.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
				}
			}
		}
		
		/// <summary>
		/// Left empty: a stair type does nothing when asked to spawn as an add-on, which fits
		/// AddOnTo returning nothing.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// Requires the same concrete type, the same GlobalId and an equal OwnerHistory entry, then
		/// hands the rest to SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item != null)
				if (item is IfcStairType sameData)
					if (GlobalId == sameData.GlobalId)
						if (OwnerHistory == sameData.OwnerHistory)
							return SameContent(sameData);
			return false;
		}

		/// <summary>
		/// HasPropertySets is compared as an express set and RepresentationMaps with ContentEquals.
		/// These are the same two helpers, AddExpressSet and Add, that ComputeContentHash uses for
		/// those fields.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
				if (item is IfcStairType sameData)
					if (Name == sameData.Name)
						if (Description == sameData.Description)
							if (ApplicableOccurrence == sameData.ApplicableOccurrence)
								if (HasPropertySets.ContentEqualsExpressSet(sameData.HasPropertySets))
									if (RepresentationMaps.ContentEquals(sameData.RepresentationMaps))
										if (Tag == sameData.Tag)
											if (ElementType == sameData.ElementType)
												if (PredefinedType == sameData.PredefinedType)
													return true;
			return false;
		}

		/// <summary>
		/// Adds to a CRC32 the same eight attributes that SameContent checks, in the same order,
		/// and returns the inverse. For the enum, the Data state byte always goes in, and the enum
		/// value goes in only when Data is Value.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcStairTypeEnum> predefinedType_10)
		{
			var crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
			ImportExtensions.Add(crc, representationMaps_7);
			ImportIO.Add(crc, tag_8);
			ImportIO.Add(crc, elementType_9);
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
				crc.Add((byte)predefinedType_10.Value);
			return crc.Inverse;
		}

		/// <summary>
		/// A stair type is never attached as an add-on to another object.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
			=> Enumerable.Empty<IfcId>();

		/// <summary>
		/// Hashes the referenced objects' content through the database, with add-ons included, in
		/// the same field order as DeepEquals. It then folds in a set hash of the add-ons attached
		/// to this id.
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
			if (PredefinedType.Data == DataEntry.Value)
				crc.Add((byte)PredefinedType.Value);
			// If addOns is null or has no entry for this id, a null list goes to the set hash.
			var typeAddOns = addOns != null && addOns.TryGetValue(IfcId, out var typeList) ? typeList : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, typeAddOns, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// The two objects may live in different databases. Each reference is compared in depth
		/// with its own side's add-on map, the enum entries are compared directly, and the add-on
		/// lists attached to each object are compared last.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcStairType comp))
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, this.Name, thisAddOns, (IfcDataStorage)comp.Database, comp.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, this.Description, thisAddOns, (IfcDataStorage)comp.Database, comp.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, this.ApplicableOccurrence, thisAddOns, (IfcDataStorage)comp.Database, comp.ApplicableOccurrence, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(this.Database, this.HasPropertySets, thisAddOns, comp.Database, comp.HasPropertySets, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, this.RepresentationMaps, thisAddOns, (IfcDataStorage)comp.Database, comp.RepresentationMaps, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, this.Tag, thisAddOns, (IfcDataStorage)comp.Database, comp.Tag, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, this.ElementType, thisAddOns, (IfcDataStorage)comp.Database, comp.ElementType, itemAddOns))
				return false;
			if (this.PredefinedType != comp.PredefinedType)
				return false;
			// Each side's add-on list is looked up under that side's own id, and a missing entry
			// becomes null.
			var typeAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var typeList) ? typeList : null;
			var compAddOns = itemAddOns != null && itemAddOns.TryGetValue(comp.IfcId, out var compList) ? compList : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, typeAddOns, thisAddOns, comp.Database, compAddOns, itemAddOns, true))
				return false;
			return true;
		}
	}
}
