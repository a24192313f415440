/*
 * Holds one electric distribution board record inside an IfcDatabase: six references stored as
 * Entry<IfcId> values (name, description, object type, placement, representation, tag), a
 * predefined-type enum, and a GlobalId and OwnerHistory handled by the base class. Instances come
 * from parsing a STEP argument list, from Spawn with a fresh id, from copying into another
 * database, or from rebuilding with new geometry. The public constructor registers each instance
 * with its database. A CRC32 content hash is computed at construction, while DeepHash and
 * DeepEquals follow references and add-on lists keyed by IfcId. SpawnDeepCopyTo uses the id map to
 * reuse an equal entity already in the target before creating one.
 */
using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
	public sealed class IfcElectricDistributionBoard : IfcFlowController
	{
		/// <summary>
		/// Takes a precomputed content hash and does not call AddToDatabase. SpawnDeepCopyTo uses
		/// this to build an unregistered probe with a null database, and to build a real entity
		/// that it registers explicitly.
		/// </summary>
		private IfcElectricDistributionBoard(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricDistributionBoardTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			PredefinedType = predefinedType_9;
		}
		/// <summary>
		/// Computes the content hash from the arguments and then registers the instance.
		/// UpdateWithGeometry and AddCopyTo also go through this constructor, so every object they
		/// build is added to a database.
		/// </summary>
		public IfcElectricDistributionBoard(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricDistributionBoardTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Fails fast on a duplicate GlobalId. Otherwise the new entity takes the next id after the
		/// current maximum: with MaxIfcId() at 41, it gets 42.
		/// </summary>
		public static IfcElectricDistributionBoard Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricDistributionBoardTypeEnum> predefinedType_9)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new Exception("IfcElectricDistributionBoard.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			return new IfcElectricDistributionBoard(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}
		/// <summary>
		/// GlobalId and OwnerHistory are not part of this hash, so two boards differing only in
		/// those get the same value. The order in which fields are fed changes the result, so it
		/// must match every caller that compares hashes.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricDistributionBoardTypeEnum> predefinedType_9)
		{
			Crc32 crc32 = new Crc32();
			ImportIO.Add(crc32, name_3);
			ImportIO.Add(crc32, description_4);
			ImportIO.Add(crc32, objectType_5);
			ImportIO.Add(crc32, objectPlacement_6);
			ImportIO.Add(crc32, representation_7);
			ImportIO.Add(crc32, tag_8);
			// The presence tag byte is always fed. The enum byte is added only for a Value entry,
			// so a Null or unset type contributes one byte and cannot collide with a stored enum
			// value.
			crc32.Add((byte)predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value)
			{
				crc32.Add((byte)predefinedType_9.Value);
			}
			return crc32.Inverse;
		}
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcElectricDistributionBoard;
		}
		/// <summary>
		/// An empty result means this entity reports no host it is attached to as an add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Hashes referenced content through ImportDeepComparison, with Database and addOns passed
		/// in, instead of hashing raw ids. Fields go in the same order as DeepEquals checks them.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc32 = new Crc32();
			ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Tag, addOns);
			crc32.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
			{
				crc32.Add((byte)PredefinedType.Value);
			}
			List<IfcId> value;
			// Add-ons are looked up under this entity's own IfcId. A null dictionary or a missing
			// key passes a null list on to DeepHashExpressSet.
			List<IfcId> ifcIds = ((addOns == null || !addOns.TryGetValue(IfcId, out value)) ? null : value);
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, ifcIds, addOns, true));
			return crc32.Inverse;
		}
		/// <summary>
		/// Stops at the first mismatch, in the same field order as DeepHash. Each side's references
		/// are resolved in its own database with its own add-on dictionary, so the two entities may
		/// sit in different databases.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			IfcElectricDistributionBoard ifcElectricDistributionBoard = item as IfcElectricDistributionBoard;
			if (ifcElectricDistributionBoard == null)
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, ifcElectricDistributionBoard.Database, ifcElectricDistributionBoard.Name, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, ifcElectricDistributionBoard.Database, ifcElectricDistributionBoard.Description, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, ifcElectricDistributionBoard.Database, ifcElectricDistributionBoard.ObjectType, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, ifcElectricDistributionBoard.Database, ifcElectricDistributionBoard.ObjectPlacement, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, ifcElectricDistributionBoard.Database, ifcElectricDistributionBoard.Representation, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, ifcElectricDistributionBoard.Database, ifcElectricDistributionBoard.Tag, itemAddOns))
			{
				return false;
			}
			// The enum entry is compared directly, because it holds no reference to resolve.
			if (PredefinedType != ifcElectricDistributionBoard.PredefinedType)
			{
				return false;
			}
			List<IfcId> value;
			// Each side's add-on list is fetched by that side's IfcId from that side's dictionary.
			// A null dictionary or a missing key yields a null list.
			List<IfcId> expressSet = ((thisAddOns == null || !thisAddOns.TryGetValue(IfcId, out value)) ? null : value);
			List<IfcId> value2;
			List<IfcId> expressSet2 = ((itemAddOns == null || !itemAddOns.TryGetValue(ifcElectricDistributionBoard.IfcId, out value2)) ? null : value2);
			return SharedDeepComparison.DeepEqualsExpressSet(Database, expressSet, thisAddOns, ifcElectricDistributionBoard.Database, expressSet2, itemAddOns, true);
		}
		/// <summary>
		/// Compares reference entries by their raw ids, so a match is meaningful only between
		/// entities whose ids share one numbering. The fields checked are those in the content
		/// hash.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null && item is IfcElectricDistributionBoard ifcElectricDistributionBoard && Name == ifcElectricDistributionBoard.Name && Description == ifcElectricDistributionBoard.Description && ObjectType == ifcElectricDistributionBoard.ObjectType && ObjectPlacement == ifcElectricDistributionBoard.ObjectPlacement && Representation == ifcElectricDistributionBoard.Representation && Tag == ifcElectricDistributionBoard.Tag)
			{
				return PredefinedType == ifcElectricDistributionBoard.PredefinedType;
			}
			return false;
		}
		public override bool SameData(IIfcBase item)
		{
			// Adds GlobalId and OwnerHistory to the SameContent check.
			if (item != null && item is IfcElectricDistributionBoard ifcElectricDistributionBoard && GlobalId == ifcElectricDistributionBoard.GlobalId && OwnerHistory == ifcElectricDistributionBoard.OwnerHistory)
			{
				return SameContent(ifcElectricDistributionBoard);
			}
			return false;
		}
		/// <summary>
		/// Builds a replacement with the same IfcId, GlobalId and other fields, swapping in the new
		/// placement and representation. A null id becomes a DataEntry.Null entry rather than a
		/// Value entry.
		/// </summary>
		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
		{
			return new IfcElectricDistributionBoard(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}
		/// <summary>
		/// Argument 0 is not read here, since the GlobalId arrives separately. Indices 1 to 7 fill
		/// OwnerHistory, Name, Description, ObjectType, ObjectPlacement, Representation and Tag,
		/// and index 8 fills PredefinedType. An index beyond data.Count falls back to "$", the STEP
		/// unset marker: with 5 items, indices 5 to 8 read "$".
		/// </summary>
		public static (bool success, IfcBase entity) TryElectricDistributionBoardFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string fromData = ((1 < data.Count) ? data[1] : "$");
			bool success = true;
			// A failed parse logs an error, clears success and substitutes a Null entry instead of
			// aborting. The entity is therefore still constructed and registered even when success
			// is false.
			if (!ImportIO.TryFromIfcString(fromData, out Entry<IfcId> result))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricDistributionBoard " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + fromData);
				result = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string fromData2 = ((2 < data.Count) ? data[2] : "$");
			if (!ImportIO.TryFromIfcString(fromData2, out Entry<IfcId> result2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricDistributionBoard " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + fromData2);
				result2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string fromData3 = ((3 < data.Count) ? data[3] : "$");
			if (!ImportIO.TryFromIfcString(fromData3, out Entry<IfcId> result3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricDistributionBoard " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + fromData3);
				result3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string fromData4 = ((4 < data.Count) ? data[4] : "$");
			if (!ImportIO.TryFromIfcString(fromData4, out Entry<IfcId> result4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricDistributionBoard " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + fromData4);
				result4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string fromData5 = ((5 < data.Count) ? data[5] : "$");
			if (!ImportIO.TryFromIfcString(fromData5, out Entry<IfcId> result5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricDistributionBoard " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + fromData5);
				result5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string fromData6 = ((6 < data.Count) ? data[6] : "$");
			if (!ImportIO.TryFromIfcString(fromData6, out Entry<IfcId> result6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricDistributionBoard " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + fromData6);
				result6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string fromData7 = ((7 < data.Count) ? data[7] : "$");
			if (!ImportIO.TryFromIfcString(fromData7, out Entry<IfcId> result7))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricDistributionBoard " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + fromData7);
				result7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string fromData8 = ((8 < data.Count) ? data[8] : "$");
			if (!ImportIO.TryFromIfcString(fromData8, out Entry<IfcElectricDistributionBoardTypeEnum> result8))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricDistributionBoard " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcElectricDistributionBoardTypeEnum> from " + fromData8);
				result8 = new Entry<IfcElectricDistributionBoardTypeEnum>(DataEntry.Null, IfcElectricDistributionBoardTypeEnum.NULL);
			}
			return (success: success, entity: new IfcElectricDistributionBoard(database, id, globalId_1, result, result2, result3, result4, result5, result6, result7, result8));
		}
		/// <summary>
		/// Writes attributes in the order they are parsed. Name, Description, ObjectType and Tag go
		/// through SelectToIfcString with the database, while the other entries use plain
		/// ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return IfcId.ToIfcString() + "= IFCELECTRICDISTRIBUTIONBOARD(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");";
		}
		/// <summary>
		/// Translates this entity's id and each reference through map and builds the copy in other.
		/// GlobalId and PredefinedType are carried over unchanged.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId ifcId = IfcId.IfcIdCopy(map);
			Entry<IfcId> ifcId2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> ifcId3 = Name.IfcIdCopy(map);
			Entry<IfcId> ifcId4 = Description.IfcIdCopy(map);
			Entry<IfcId> ifcId5 = ObjectType.IfcIdCopy(map);
			Entry<IfcId> ifcId6 = ObjectPlacement.IfcIdCopy(map);
			Entry<IfcId> ifcId7 = Representation.IfcIdCopy(map);
			Entry<IfcId> ifcId8 = Tag.IfcIdCopy(map);
			new IfcElectricDistributionBoard(other, ifcId, GlobalId, ifcId2, ifcId3, ifcId4, ifcId5, ifcId6, ifcId7, ifcId8, PredefinedType);
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// Returns at once if this entity is already mapped, so repeated or cyclic visits
			// create nothing twice.
			if (!map.ContainsKey(IfcId))
			{
				// References are spawned into the target first, so the entries used below hold
				// target-side ids.
				Entry<IfcId> ifcId = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> e = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> e2 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> e3 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> e4 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> e5 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> e6 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// The GlobalId is kept unless the target already uses it, in which case a fresh
				// one is spawned.
				QGuid globalId = (target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId);
				uint contentHash = ComputeContentHash(e, e2, e3, e4, e5, e6, PredefinedType);
				// The probe has no database and a Null id, and is never registered. It only
				// carries the content hash and fields that ExistingIfcId uses to propose
				// candidates.
				IEnumerable<IfcId> enumerable = target.ExistingIfcId(new IfcElectricDistributionBoard(null, NotIfc.IfcId.Null, globalId, ifcId, e, e2, e3, e4, e5, e6, PredefinedType, contentHash));
				if (enumerable != null)
				{
					// Candidates are tried in ascending id order. The first one that is deep-equal
					// is reused, which makes the choice deterministic when several match.
					foreach (IfcId item in from x in enumerable
										   orderby x.Id
										   select x)
					{
						IfcElectricDistributionBoard ifcElectricDistributionBoard = (IfcElectricDistributionBoard)target.GetObject(item);
						if (DeepEquals(thisAddOns, ifcElectricDistributionBoard, targetAddOns, callAsAddOn: false))
						{
							map.Add(IfcId, item);
							return;
						}
					}
				}
				// No equal entity exists in the target, so a new one takes the id after the
				// target's current maximum and is registered explicitly.
				IfcElectricDistributionBoard ifcElectricDistributionBoard2 = new IfcElectricDistributionBoard(target, new IfcId(target.MaxIfcId() + 1), globalId, ifcId, e, e2, e3, e4, e5, e6, PredefinedType, contentHash);
				ifcElectricDistributionBoard2.AddToDatabase();
				// The mapping is recorded before add-ons are spawned, and each add-on receives the
				// new id as hookId.
				map.Add(IfcId, ifcElectricDistributionBoard2.IfcId);
				// thisAddOns is used here without a null check, so callers reaching this point
				// must pass a dictionary.
				if (thisAddOns.TryGetValue(IfcId, out var value) && value != null)
				{
					// Add-on ids that resolve to no object in the source database are skipped.
					foreach (IfcBase item2 in from x in value.Select((IfcId id) => Database.GetObject(id))
											  where x != null
											  select x)
					{
						item2.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ifcElectricDistributionBoard2.IfcId);
					}
				}
			}
		}
		/// <summary>
		/// Empty body: reaching this entity as another entity's add-on copies nothing.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// Takes part in the content hash, DeepHash, DeepEquals, SameContent and the STEP text.
		/// </summary>
		public readonly Entry<IfcElectricDistributionBoardTypeEnum> PredefinedType;
	}
}
