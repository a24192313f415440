/*
 * Represents an electric time control type record: the inherited type attributes plus a
 * PredefinedType enum entry, held in an IfcDatabase. Records can be built directly, created with
 * Spawn, parsed from tokens by TryElectricTimeControlTypeFromIfcString, or written back as a text
 * line by ToString. The public constructors compute a content hash and register the record. The
 * private constructor does neither, so SpawnDeepCopyTo can build an unregistered probe to look up
 * content-equal records in a target database before it creates a new one. SameContent,
 * ComputeContentHash, DeepHash and DeepEquals all walk the same attributes in the same order.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
	public sealed class IfcElectricTimeControlType : IfcFlowControllerType
	{
		/// <summary>
		/// The only attribute this class adds. It is held as an Entry, so it can lack a value, and
		/// it counts in the content hash, both equality checks and the written text.
		/// </summary>
		public readonly Entry<IfcElectricTimeControlTypeEnum> PredefinedType;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcElectricTimeControlType;
		}

		/// <summary>
		/// Hashes every attribute except GlobalId and OwnerHistory before chaining. Two records
		/// that differ only in those two share a content hash.
		/// </summary>
		public IfcElectricTimeControlType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricTimeControlTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			// Chained constructors run first, so PredefinedType is already set when the record is
			// registered.
			AddToDatabase();
		}

		/// <summary>
		/// Does not register the record. SpawnDeepCopyTo uses it for a probe with a null database
		/// and for a target record that it registers itself.
		/// </summary>
		private IfcElectricTimeControlType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricTimeControlTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Takes the next free id as MaxIfcId()+1. For example, if the largest id is #57, the new
		/// record gets #58. A GlobalId that is already present throws instead.
		/// </summary>
		public static IfcElectricTimeControlType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricTimeControlTypeEnum> predefinedType_10)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new System.Exception("IfcElectricTimeControlType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			return new IfcElectricTimeControlType(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Reads tokens 1 to 9 in order: OwnerHistory, Name, Description, ApplicableOccurrence,
		/// HasPropertySets, RepresentationMaps, Tag, ElementType, PredefinedType. Index 0 is
		/// skipped because the GlobalId arrives already parsed. A bad token logs an error,
		/// substitutes a null entry and clears success, but parsing goes on. For example, with
		/// data.Count of 5, indexes 5 to 9 all read "$".
		/// </summary>
		public static ValueTuple<bool, IfcBase> TryElectricTimeControlTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			// An index past the end of the list is read as "$" rather than throwing.
			string token = (1 < data.Count) ? data[1] : "$";
			Entry<IfcId> ifcId;
			bool success = true;
			if (!ImportIO.TryFromIfcString(token, out ifcId))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricTimeControlType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
				ifcId = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			token = (2 < data.Count) ? data[2] : "$";
			Entry<IfcId> ifcId2;
			if (!ImportIO.TryFromIfcString(token, out ifcId2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricTimeControlType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
				ifcId2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			token = (3 < data.Count) ? data[3] : "$";
			Entry<IfcId> ifcId3;
			if (!ImportIO.TryFromIfcString(token, out ifcId3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricTimeControlType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
				ifcId3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			token = (4 < data.Count) ? data[4] : "$";
			Entry<IfcId> ifcId4;
			if (!ImportIO.TryFromIfcString(token, out ifcId4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricTimeControlType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
				ifcId4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			token = (5 < data.Count) ? data[5] : "$";
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> readOnlyCollection;
			if (!ImportIO.TryFromIfcString(token, out readOnlyCollection))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricTimeControlType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + token);
				// A collection that fails to parse falls back to the shared empty collection, not
				// to a null value.
				readOnlyCollection = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			token = (6 < data.Count) ? data[6] : "$";
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> readOnlyCollection2;
			if (!ImportIO.TryFromIfcString(token, out readOnlyCollection2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricTimeControlType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + token);
				readOnlyCollection2 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			token = (7 < data.Count) ? data[7] : "$";
			Entry<IfcId> ifcId5;
			if (!ImportIO.TryFromIfcString(token, out ifcId5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricTimeControlType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
				ifcId5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			token = (8 < data.Count) ? data[8] : "$";
			Entry<IfcId> ifcId6;
			if (!ImportIO.TryFromIfcString(token, out ifcId6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricTimeControlType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + token);
				ifcId6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			token = (9 < data.Count) ? data[9] : "$";
			Entry<IfcElectricTimeControlTypeEnum> entry;
			if (!ImportIO.TryFromIfcString(token, out entry))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricTimeControlType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcElectricTimeControlTypeEnum> from " + token);
				entry = new Entry<IfcElectricTimeControlTypeEnum>(DataEntry.Null, IfcElectricTimeControlTypeEnum.NULL);
			}
			// The public constructor registers the record even when success is false. Callers must
			// check the flag to spot a partially parsed record.
			return new ValueTuple<bool, IfcBase>(success, new IfcElectricTimeControlType(database, id, globalId_1, ifcId, ifcId2, ifcId3, ifcId4, readOnlyCollection, readOnlyCollection2, ifcId5, ifcId6, entry));
		}

		public override string ToString()
		{
			// Writes fields in the same order the parser reads them, with GlobalId first.
			// Select-typed attributes go through SelectToIfcString, which is given the database.
			return ImportIO.ToIfcString(IfcId) + "= IFCELECTRICTIMECONTROLTYPE" + "("
			+ global::ImportIO.ToIfcString(GlobalId) + ","
			+ ImportIO.ToIfcString(OwnerHistory) + ","
			+ ImportIO.SelectToIfcString(Name, Database) + ","
			+ ImportIO.SelectToIfcString(Description, Database) + ","
			+ ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
			+ ImportIO.ToIfcString(HasPropertySets) + ","
			+ ImportIO.ToIfcString(RepresentationMaps) + ","
			+ ImportIO.SelectToIfcString(Tag, Database) + ","
			+ ImportIO.SelectToIfcString(ElementType, Database) + ","
			+ ImportIO.ToIfcString(PredefinedType) + ");";
		}

		/// <summary>
		/// Adds no references of its own, because PredefinedType holds an enum, not an id.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Remaps its own id and every reference through map, then keeps GlobalId and
		/// PredefinedType unchanged. The public constructor registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId ifcId = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name = Name.IfcIdCopy(map);
			Entry<IfcId> description = Description.IfcIdCopy(map);
			Entry<IfcId> applicableOccurrence = ApplicableOccurrence.IfcIdCopy(map);
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets = HasPropertySets.IfcIdCopy(map);
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> tag = Tag.IfcIdCopy(map);
			Entry<IfcId> elementType = ElementType.IfcIdCopy(map);
			new IfcElectricTimeControlType(other, ifcId, GlobalId, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, PredefinedType);
		}

		/// <summary>
		/// Does nothing if this id is already in map. Otherwise it first copies every referenced
		/// record, so their target ids are known. It then reuses a deep-equal record in target if
		/// one exists. Failing that, it creates a new record and copies its add-ons.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(IfcId))
			{
				Entry<IfcId> ownerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> description = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> applicableOccurrence = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> tag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> elementType = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// Keeps the source GlobalId unless target already uses it, in which case
				// target.SpawnGuid supplies a new one.
				QGuid guid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
				uint contentHash = ComputeContentHash(name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, PredefinedType);
				// The probe has a null database and a Null id. It only carries the content hash
				// and attributes, so target can return candidate ids.
				IEnumerable<IfcId> enumerable = target.ExistingIfcId(new IfcElectricTimeControlType(null, NotIfc.IfcId.Null, guid, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, PredefinedType, contentHash));
				if (enumerable != null)
				{
					// Candidates are tried in ascending id order, so the lowest matching id wins
					// whatever order target returns them in.
					foreach (IfcId existingId in from x in enumerable
					orderby x.Id
					select x)
					{
						IfcElectricTimeControlType existing = (IfcElectricTimeControlType)target.GetObject(existingId);
						if (DeepEquals(thisAddOns, existing, targetAddOns, false))
						{
							// A reused match is mapped and the method returns, so add-ons are not
							// copied in that case.
							map.Add(IfcId, existingId);
							return;
						}
					}
				}
				// The new record gets MaxIfcId()+1 in target and is registered explicitly, because
				// the private constructor skips registration.
				IfcElectricTimeControlType targetInstance = new IfcElectricTimeControlType(target, new IfcId(target.MaxIfcId()+1), guid, ownerHistory, name, description, applicableOccurrence, hasPropertySets, representationMaps, tag, elementType, PredefinedType, contentHash);
				targetInstance.AddToDatabase();
				// The mapping is added before add-ons are spawned, so add-ons that refer back to
				// this record find its target id.
				map.Add(IfcId, targetInstance.IfcId);
				List<IfcId> list;
				// Add-on ids that Database cannot resolve to a record are filtered out before
				// SpawnAddOnTo is called.
				if (thisAddOns.TryGetValue(IfcId, out list) && list != null)
				{
					foreach (IfcBase ifcBase in from x in list
					select Database.GetObject(x) into x
					where x != null
					select x)
					{
						ifcBase.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, targetInstance.IfcId);
					}
				}
			}
		}

		/// <summary>
		/// Empty, so when this record appears in another record's add-on list, nothing is copied
		/// for it.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// Same content plus the same GlobalId and OwnerHistory. Both are compared with == on the
		/// stored values.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item != null)
			{
				IfcElectricTimeControlType ifcElectricTimeControlType = item as IfcElectricTimeControlType;
				if (ifcElectricTimeControlType != null && GlobalId == ifcElectricTimeControlType.GlobalId && OwnerHistory == ifcElectricTimeControlType.OwnerHistory)
				{
					return SameContent(ifcElectricTimeControlType);
				}
			}
			return false;
		}

		/// <summary>
		/// Compares the hashed attributes directly, without following references. HasPropertySets
		/// uses the ExpressSet comparison, matching AddExpressSet in ComputeContentHash.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				IfcElectricTimeControlType ifcElectricTimeControlType = item as IfcElectricTimeControlType;
				if (ifcElectricTimeControlType != null && Name == ifcElectricTimeControlType.Name && Description == ifcElectricTimeControlType.Description && ApplicableOccurrence == ifcElectricTimeControlType.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(ifcElectricTimeControlType.HasPropertySets) && RepresentationMaps.ContentEquals(ifcElectricTimeControlType.RepresentationMaps) && Tag == ifcElectricTimeControlType.Tag && ElementType == ifcElectricTimeControlType.ElementType && PredefinedType == ifcElectricTimeControlType.PredefinedType)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A CRC32 over the hashed attributes, returned through Inverse. The enum always adds its
		/// Data tag byte, and adds a second byte for its value only when Data is Value. So an entry
		/// without a value contributes one byte, and one with a value contributes two.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricTimeControlTypeEnum> predefinedType_10)
		{
			Crc32 crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, applicableOccurrence_5);
			crc.AddExpressSet(hasPropertySets_6);
			crc.Add(representationMaps_7);
			ImportIO.Add(crc, tag_8);
			ImportIO.Add(crc, elementType_9);
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
			{
				crc.Add((byte)predefinedType_10.Value);
			}
			return crc.Inverse;
		}

		/// <summary>
		/// Returns nothing, which says this record hangs off no other record as an add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Same field order as ComputeContentHash, but references are hashed through Database by
		/// following them. The add-on list for this id is mixed in last, and a null list is passed
		/// when addOns is null or has no entry.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
			crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			crc.AddDeepHash(Database, RepresentationMaps, addOns);
			crc.AddDeepHash(Database, Tag, addOns);
			crc.AddDeepHash(Database, ElementType, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
			{
				crc.Add((byte)PredefinedType.Value);
			}
			List<IfcId> list;
			List<IfcId> hashes = (addOns != null && addOns.TryGetValue(IfcId, out list)) ? list : null;
			crc.Add(Database.DeepHashExpressSet(hashes, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Checks the attributes in the same order as DeepHash and returns false at the first
		/// difference. References are compared across the two databases, and PredefinedType is
		/// compared directly. Last, the two add-on lists are compared as sets.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			IfcElectricTimeControlType ifcElectricTimeControlType = item as IfcElectricTimeControlType;
			if (ifcElectricTimeControlType == null)
			{
				return false;
			}
			if (!Database.DeepEquals(Name, thisAddOns, ifcElectricTimeControlType.Database, ifcElectricTimeControlType.Name, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(Description, thisAddOns, ifcElectricTimeControlType.Database, ifcElectricTimeControlType.Description, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, ifcElectricTimeControlType.Database, ifcElectricTimeControlType.ApplicableOccurrence, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, ifcElectricTimeControlType.Database, ifcElectricTimeControlType.HasPropertySets, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(RepresentationMaps, thisAddOns, ifcElectricTimeControlType.Database, ifcElectricTimeControlType.RepresentationMaps, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(Tag, thisAddOns, ifcElectricTimeControlType.Database, ifcElectricTimeControlType.Tag, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(ElementType, thisAddOns, ifcElectricTimeControlType.Database, ifcElectricTimeControlType.ElementType, itemAddOns))
			{
				return false;
			}
			if (PredefinedType != ifcElectricTimeControlType.PredefinedType)
			{
				return false;
			}
			List<IfcId> thisHashes;
			List<IfcId> thisHashes2 = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisHashes)) ? thisHashes : null;
			List<IfcId> itemHashes;
			List<IfcId> itemHashes2 = (itemAddOns != null && itemAddOns.TryGetValue(ifcElectricTimeControlType.IfcId, out itemHashes)) ? itemHashes : null;
			return Database.DeepEqualsExpressSet(thisHashes2, thisAddOns, ifcElectricTimeControlType.Database, itemHashes2, itemAddOns, true);
		}
	}
}
