/*
 * Represents a cooling tower type record inside an IfcDatabase, adding one enumerated
 * PredefinedType attribute to the energy conversion device type. Records enter a database in four
 * ways: Spawn picks the next free id, TryCoolingTowerTypeFromIfcString parses attribute strings,
 * and AddCopyTo and SpawnDeepCopyTo move a record into another database. A content hash over every
 * attribute except GlobalId and OwnerHistory is computed at construction and kept in step with
 * SameContent. DeepHash and DeepEquals instead follow references into the database and also cover
 * the add-on records listed for this id.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
namespace NotIfc.Ifc4
{
	public sealed class IfcCoolingTowerType : IfcEnergyConversionDeviceType
	{
		/// <summary>
		/// An Entry carries a Data state beside its value; the enum value counts in the hashes only
		/// when Data is DataEntry.Value, and it is never remapped when copying because it refers to
		/// no record.
		/// </summary>
		public readonly Entry<IfcCoolingTowerTypeEnum> PredefinedType;
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcCoolingTowerType;
		}
		/// <summary>
		/// Computes the content hash from the attributes, then registers the record with
		/// AddToDatabase, so every call to this constructor adds to the given database.
		/// </summary>
		public IfcCoolingTowerType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCoolingTowerTypeEnum> predefinedType_10):this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Takes a precomputed hash and does not register the record; SpawnDeepCopyTo uses it both
		/// for a probe with a null database and for a record it registers afterwards.
		/// </summary>
		IfcCoolingTowerType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCoolingTowerTypeEnum> predefinedType_10, uint contentHash):base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}
		public static IfcCoolingTowerType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCoolingTowerTypeEnum> predefinedType_10)
		{
			// A guid may appear only once per database, so a second record with the same guid is
			// refused with an exception.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcCoolingTowerType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// New ids go past the current maximum; with a largest id of 41 the record gets 42.
			var id = new IfcId(db.MaxIfcId() + 1);
			return new IfcCoolingTowerType(db, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}
		/// <summary>
		/// Positions 1 to 9 of data map in constructor order to OwnerHistory through
		/// PredefinedType; position 0 is not read, since the guid arrives as globalId_1. Each parse
		/// failure logs an error, sets ok to false and substitutes a null entry, so a record is
		/// still built and registered when ok is false.
		/// </summary>
		public static (bool ok, IfcBase item) TryCoolingTowerTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool ok = true;
			// A short list is tolerated because a missing position reads as "$"; with data.Count
			// 5, positions 5 to 9 are all parsed from "$".
			var text = 1 < data.Count ? data[1] : "$";
			bool flag = ImportIO.TryFromIfcString(text, out Entry<IfcId> ownerHistory);
			if (!flag)
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcCoolingTowerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
				ownerHistory = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = 2 < data.Count ? data[2] : "$";
			flag = ImportIO.TryFromIfcString(text, out Entry<IfcId> name);
			if (!flag)
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcCoolingTowerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
				name = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = 3 < data.Count ? data[3] : "$";
			flag = ImportIO.TryFromIfcString(text, out Entry<IfcId> description);
			if (!flag)
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcCoolingTowerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
				description = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = 4 < data.Count ? data[4] : "$";
			flag = ImportIO.TryFromIfcString(text, out Entry<IfcId> applicableOccurrence);
			if (!flag)
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcCoolingTowerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
				applicableOccurrence = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = 5 < data.Count ? data[5] : "$";
			flag = ImportIO.TryFromIfcString(text, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets);
			if (!flag)
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcCoolingTowerType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text);
				hasPropertySets = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			text = 6 < data.Count ? data[6] : "$";
			flag = ImportIO.TryFromIfcString(text, out Entry<ReadOnlyCollection<IfcId>> representationMaps);
			if (!flag)
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcCoolingTowerType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text);
				representationMaps = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			text = 7 < data.Count ? data[7] : "$";
			flag = ImportIO.TryFromIfcString(text, out Entry<IfcId> tag);
			if (!flag)
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcCoolingTowerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
				tag = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = 8 < data.Count ? data[8] : "$";
			flag = ImportIO.TryFromIfcString(text, out Entry<IfcId> elementType);
			if (!flag)
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcCoolingTowerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + text);
				elementType = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = 9 < data.Count ? data[9] : "$";
			flag = ImportIO.TryFromIfcString(text, out Entry<IfcCoolingTowerTypeEnum> predefinedType);
			if (!flag)
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcCoolingTowerType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcCoolingTowerTypeEnum> from " + text);
				predefinedType = new Entry<IfcCoolingTowerTypeEnum>(DataEntry.Null, IfcCoolingTowerTypeEnum.NULL);
			}
			// The named arguments put the record in item2 and the flag in item1, so callers read
			// ok first and the item second.
			return new ValueTuple<bool, IfcBase>(item2: new IfcCoolingTowerType(database, id, globalId_1, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, predefinedType), item1: ok);
		}
		public override string ToString()
		{
			// Writes the record as one line: the id, the entity keyword, then the ten attributes
			// in constructor order. Name, Description, ApplicableOccurrence, Tag and ElementType
			// go through SelectToIfcString, which is given the database; the other attributes
			// format themselves.
			return this.IfcId.ToIfcString() + "= IFCCOOLINGTOWERTYPE(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + PredefinedType.ToIfcString() + ");";
		}
		/// <summary>
		/// Adds nothing beyond the base attributes, because PredefinedType is an enum and refers to
		/// no record.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}
		/// <summary>
		/// Recreates the record in other with every id remapped through map, keeping GlobalId and
		/// PredefinedType as they are; the public constructor registers it in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = this.IfcId.IfcIdCopy(map);
			var entry = OwnerHistory.IfcIdCopy(map);
			var entry2 = Name.IfcIdCopy(map);
			var entry3 = Description.IfcIdCopy(map);
			var entry4 = ApplicableOccurrence.IfcIdCopy(map);
			var entry5 = HasPropertySets.IfcIdCopy(map);
			var entry6 = RepresentationMaps.IfcIdCopy(map);
			var entry7 = Tag.IfcIdCopy(map);
			var entry8 = ElementType.IfcIdCopy(map);
			new IfcCoolingTowerType(other, id, GlobalId, entry, entry2, entry3, entry4, entry5, entry6, entry7, entry8, PredefinedType);
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An id already in map was copied or matched before, which prevents repeated work and
			// loops through add-ons that refer back.
			if (!map.ContainsKey(this.IfcId))
			{
				// Referenced records are spawned first, so their target ids are known before the
				// hash and the duplicate search use them.
				var entry = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var entry2 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var entry3 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var entry4 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var entry5 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var entry6 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var entry7 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var entry8 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// Keeps the source guid unless the target already uses it, in which case the
				// target supplies a fresh one.
				var guid = (!target.GetIfcIdForGuid(GlobalId).HasValue) ? GlobalId : target.SpawnGuid();
				var num = ComputeContentHash(entry2, entry3, entry4, entry5, entry6, entry7, entry8, PredefinedType);
				// Builds an unregistered probe with a null database and a null id, only so
				// ExistingIfcId can look up target records with matching content.
				var ifcIds = target.ExistingIfcId(new IfcCoolingTowerType(null, NotIfc.IfcId.Null, guid, entry, entry2, entry3, entry4, entry5, entry6, entry7, entry8, PredefinedType, num));
				if (ifcIds != null)
				{
					// Candidates are tried in ascending id order, so when several match deeply the
					// lowest id is reused. A match maps this id to it and returns without spawning
					// any add-ons.
					foreach (var current in from x in ifcIds
					orderby x.Id
					select x)
					{
						var ifcCoolingTowerType = (IfcCoolingTowerType)target.GetObject(current);
						if (DeepEquals(thisAddOns, ifcCoolingTowerType, targetAddOns, false))
						{
							map.Add(this.IfcId, current);
							return;
						}
					}
				}
				// With no deep match, the record is added under the next free id and reuses the
				// hash computed for the probe.
				var ifcCoolingTowerType2 = new IfcCoolingTowerType(target, new IfcId(target.MaxIfcId() + 1), guid, entry, entry2, entry3, entry4, entry5, entry6, entry7, entry8, PredefinedType, num);
				ifcCoolingTowerType2.AddToDatabase();
				// The map entry is written before the add-ons are spawned, so an add-on that
				// reaches back to this record finds it mapped instead of copying it again.
				map.Add(this.IfcId, ifcCoolingTowerType2.IfcId);
				// Add-ons listed for this id are copied and hooked to the new record; ids that
				// resolve to no object in the source database are skipped.
				if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> value) && value != null)
				{
					foreach (var current2 in from x in (from id in value
					select Database.GetObject(id)).Where(delegate(IfcBase x)
					{
						return x != null;
					})
					select x)
					{
						current2.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ifcCoolingTowerType2.IfcId);
					}
				}
			}
		}
		/// <summary>
		/// Does nothing when asked to act as an add-on; AddOnTo likewise names no hook.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		/// <summary>
		/// Full equality requires matching GlobalId and OwnerHistory, then the remaining attributes
		/// through SameContent; a null item or one of another type gives false.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item != null)
			{
				var ifcCoolingTowerType = item as IfcCoolingTowerType;
				if (ifcCoolingTowerType != null && GlobalId == ifcCoolingTowerType.GlobalId && OwnerHistory == ifcCoolingTowerType.OwnerHistory)
				{
					return SameContent(ifcCoolingTowerType);
				}
			}
			return false;
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				var ifcCoolingTowerType = item as IfcCoolingTowerType;
				// Compares the same attributes that ComputeContentHash covers, leaving out
				// GlobalId and OwnerHistory. HasPropertySets uses the set form of the comparison
				// and RepresentationMaps the plain form, the same pairing the hash uses, so
				// records equal here hash alike.
				var num = ifcCoolingTowerType != null && Name == ifcCoolingTowerType.Name && Description == ifcCoolingTowerType.Description && ApplicableOccurrence == ifcCoolingTowerType.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(ifcCoolingTowerType.HasPropertySets) && RepresentationMaps.ContentEquals(ifcCoolingTowerType.RepresentationMaps) && Tag == ifcCoolingTowerType.Tag && ElementType == ifcCoolingTowerType.ElementType;
				return num && PredefinedType == ifcCoolingTowerType.PredefinedType;
			}
			return false;
		}
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCoolingTowerTypeEnum> predefinedType_10)
		{
			var crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
			ImportExtensions.Add(crc, representationMaps_7);
			ImportIO.Add(crc, tag_8);
			ImportIO.Add(crc, elementType_9);
			// The Data state always enters the hash but the enum value only when Data is Value, so
			// a null entry hashes the same whatever placeholder value it holds.
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
			{
				crc.Add((byte)predefinedType_10.Value);
			}
			return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Works like ComputeContentHash, but each referenced id is followed into Database, so
		/// records with equal content but different ids can hash alike. The last step folds in a
		/// hash of this record's add-on set, which is null when addOns is null or lists nothing for
		/// this id, matching the add-on check that ends DeepEquals.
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
			if (PredefinedType.Data == DataEntry.Value)
			{
				crc.Add((byte)PredefinedType.Value);
			}
			var ifcIds = (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> value)) ? value : null;
			var num = SharedDeepComparison.DeepHashExpressSet(Database, ifcIds, addOns, true);
			crc.Add(num);
			return crc.Inverse;
		}
		/// <summary>
		/// Checks the attributes in the same order and with the same set or plain helpers as
		/// DeepHash, returning false at the first mismatch. PredefinedType is compared directly,
		/// and the add-on sets of both records are compared last, each looked up in its own
		/// dictionary.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			var ifcCoolingTowerType = item as IfcCoolingTowerType;
			if (ifcCoolingTowerType == null)
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, ifcCoolingTowerType.Database, ifcCoolingTowerType.Name, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, ifcCoolingTowerType.Database, ifcCoolingTowerType.Description, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, ifcCoolingTowerType.Database, ifcCoolingTowerType.ApplicableOccurrence, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, ifcCoolingTowerType.Database, ifcCoolingTowerType.HasPropertySets, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, ifcCoolingTowerType.Database, ifcCoolingTowerType.RepresentationMaps, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, ifcCoolingTowerType.Database, ifcCoolingTowerType.Tag, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, ifcCoolingTowerType.Database, ifcCoolingTowerType.ElementType, itemAddOns))
			{
				return false;
			}
			if (PredefinedType != ifcCoolingTowerType.PredefinedType)
			{
				return false;
			}
			var ifcIds = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> value)) ? value : null;
			var ifcIds2 = (itemAddOns != null && itemAddOns.TryGetValue(ifcCoolingTowerType.IfcId, out List<IfcId> value2)) ? value2 : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, ifcIds, thisAddOns, ifcCoolingTowerType.Database, ifcIds2, itemAddOns, true);
		}
	}
}
