/*
 * Represents a ramp-flight entity in an IfcDatabase and carries it through import, text output,
 * copying between databases and comparison. Parsing builds an instance from positional attribute
 * strings, and ToString writes the attributes back in the same order. A content hash over every
 * attribute except GlobalId and OwnerHistory is handed to the base at construction.
 * SpawnDeepCopyTo passes that hash, through a probe object, to target.ExistingIfcId to find
 * candidates, then reuses a deep-equal candidate or adds a new instance. SameContent, SameData,
 * DeepHash and DeepEquals compare the same attributes at growing depth, and the last two also
 * follow references and add-ons.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
	public sealed class IfcRampFlight : IfcBuildingElement
	{
		/// <summary>
		/// Enumeration entry for the flight type; its Data field tells whether a value is present,
		/// which the hashing code checks before reading Value.
		/// </summary>
		public readonly Entry<IfcRampFlightTypeEnum> PredefinedType;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcRampFlight;
		}

		/// <summary>
		/// Computes the content hash from the attributes first, then chains to the private
		/// constructor; GlobalId and OwnerHistory are not hashed, so objects differing only in
		/// those share a hash.
		/// </summary>
		public IfcRampFlight(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcRampFlightTypeEnum> predefinedType_9)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9,
				ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			// Runs only after the private constructor has set every field, so the object is
			// complete when it is registered.
			AddToDatabase();
		}

		/// <summary>
		/// Takes a precomputed hash and does not call AddToDatabase, which lets SpawnDeepCopyTo
		/// build a probe with a null database and reuse one hash for both probe and copy.
		/// </summary>
		private IfcRampFlight(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8,Entry<IfcRampFlightTypeEnum> predefinedType_9, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			this.PredefinedType = predefinedType_9;
		}

		/// <summary>
		/// Rejects a guid the database already maps to an id; the new id is one past the current
		/// maximum, e.g. a maximum of 41 gives 42.
		/// </summary>
		public static IfcRampFlight Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcRampFlightTypeEnum> predefinedType_9)
		{
			if (db.GetIfcIdForGuid(globalId_1) != null)
				throw new Exception("IfcRampFlight.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcRampFlight(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}
		
		/// <summary>
		/// Attribute positions start at 1 because the guid is passed in separately. Each failed
		/// parse logs an error, sets success to false and substitutes a null entry, so parsing
		/// continues and every bad attribute is reported.
		/// </summary>
		public static (bool, IfcBase) TryRampFlightFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string arg;
			bool success = true;
			// A missing trailing attribute reads as "$"; with data.Count of 5, positions 5 to 8
			// all take that default.
			arg = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRampFlight " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
				// The null fallback lets construction proceed even though this attribute was
				// unreadable.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			arg = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRampFlight " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			arg = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRampFlight " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			arg = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> objectType_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRampFlight " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			arg = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> objectPlacement_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRampFlight " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			arg = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> representation_7))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRampFlight " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			arg = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcId> tag_8))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRampFlight " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			arg = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(arg, out Entry<IfcRampFlightTypeEnum> predefinedType_9))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRampFlight " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcRampFlightTypeEnum> from " + arg);
				predefinedType_9 = new Entry<IfcRampFlightTypeEnum>(DataEntry.Null, IfcRampFlightTypeEnum.NULL);
			}
			// The object is built and added through the public constructor even when success is
			// false; callers must check the flag.
			return (success, new IfcRampFlight(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}
		
		public override string ToString()
		{
			// Name, Description, ObjectType and Tag go through SelectToIfcString with the
			// database, the other references through ToIfcString, matching the order
			// TryRampFlightFromIfcString reads.
			return $"{ImportIO.ToIfcString(IfcId)}= IFCRAMPFLIGHT({(global::ImportIO.ToIfcString(GlobalId))},{ImportIO.ToIfcString(OwnerHistory)},{ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.SelectToIfcString(ObjectType, Database)},{ImportIO.ToIfcString(ObjectPlacement)},{ImportIO.ToIfcString(Representation)},{ImportIO.SelectToIfcString(Tag, Database)},{ImportIO.ToIfcString(PredefinedType)});";
		}

		/// <summary>
		/// Builds a replacement with the same IfcId and Database through the public constructor; a
		/// null id becomes a null entry, any other id a value entry, and all other attributes carry
		/// over unchanged.
		/// </summary>
		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
		{
			return new IfcRampFlight(Database, IfcId, GlobalId, OwnerHistory, Name, Description,
				ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId),
				new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// PredefinedType is an enumeration rather than an id, so there are no references
			// beyond the base ones.
			return base.ReferencedIfcIds();
		}
		
		/// <summary>
		/// Remaps this object's id and each reference through map, keeping GlobalId and
		/// PredefinedType. The new object is not kept here; the public constructor's AddToDatabase
		/// call is what records it in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var ifcId_2_ = IfcId.IfcIdCopy(map);
			var ownerHistory_3_ = OwnerHistory.IfcIdCopy(map);
			var name_4_ = Name.IfcIdCopy(map);
			var description_5_ = Description.IfcIdCopy(map);
			var objectType_6_ = ObjectType.IfcIdCopy(map);
			var objectPlacement_7_ = ObjectPlacement.IfcIdCopy(map);
			var representation_8_ = Representation.IfcIdCopy(map);
			var tag_9_ = Tag.IfcIdCopy(map);
			new IfcRampFlight(other, ifcId_2_, GlobalId, ownerHistory_3_, name_4_, description_5_, objectType_6_, objectPlacement_7_, representation_8_, tag_9_, PredefinedType);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An id already in map has been copied or matched, so shared objects are handled once
			// and repeated calls do nothing.
			if (!map.ContainsKey(IfcId))
			{
				// References are spawned first so the target-side ids exist before hashing and
				// matching.
				var ownerHistory_3_ = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var name_4_ = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var description_5_ = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var objectType_6_ = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var objectPlacement_7_ = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var representation_8_ = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var tag_9_ = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// Keeps the original guid unless the target already uses it, in which case a new
				// one is spawned.
				var spawnGuid = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
				var hash = ComputeContentHash(name_4_, description_5_, objectType_6_, objectPlacement_7_, representation_8_, tag_9_, PredefinedType);
				// The probe has no database and a null id; it only carries the attributes and hash
				// for the ExistingIfcId lookup.
				IEnumerable<IfcId> member = target.ExistingIfcId(new IfcRampFlight(null, IfcId.Null, spawnGuid, ownerHistory_3_, name_4_, description_5_, objectType_6_, objectPlacement_7_, representation_8_, tag_9_, PredefinedType, hash));
				if (member != null)
				{
					// Ordering by Id makes the choice deterministic: the lowest-numbered
					// deep-equal candidate wins.
					foreach (var candidate in member.OrderBy(x => x.Id))
					{
						IfcRampFlight ifcRampFlight = (IfcRampFlight)target.GetObject(candidate);
						// A deep-equal object in the target is mapped and reused, and no copy is
						// created.
						if (DeepEquals(thisAddOns, ifcRampFlight, targetAddOns, false))
						{
							map.Add(IfcId, candidate);
							return;
						}
					}
				}
				// Uses the private constructor to reuse the computed hash, which is why
				// AddToDatabase is called explicitly on the next line.
				var copied = new IfcRampFlight(target, new IfcId(target.MaxIfcId() + 1), spawnGuid, ownerHistory_3_, name_4_, description_5_, objectType_6_, objectPlacement_7_, representation_8_, tag_9_, PredefinedType, hash);
				copied.AddToDatabase();
				// The mapping is recorded before add-ons are spawned, so add-ons referring back to
				// this object resolve to the copy.
				map.Add(IfcId, copied.IfcId);
				// Each add-on id that resolves in the source database is spawned with the copy's
				// id as its hook; ids that do not resolve are skipped.
				if (thisAddOns.TryGetValue(IfcId, out var addOns) && addOns != null)
				{
					foreach (var item in from id in addOns select Database.GetObject(id) into x where x != null select x)
					{
						item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copied.IfcId);
					}
				}
			}
		}

		/// <summary>
		/// Reached as an add-on, this type adds nothing, in line with AddOnTo returning no hooks.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// Requires the same GlobalId and OwnerHistory on top of SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item != null && item is IfcRampFlight x)
			{
				if (GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory && SameContent(x))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Compares the entries themselves, without following the ids they hold into the database.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null && item is IfcRampFlight x)
			{
				if (Name == x.Name && Description == x.Description && ObjectType == x.ObjectType &&
					ObjectPlacement == x.ObjectPlacement && Representation == x.Representation && Tag == x.Tag && PredefinedType == x.PredefinedType)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Hashes the six reference entries, then PredefinedType's Data byte, and its value byte
		/// only when a value is present, so two null entries hash alike whatever enum they hold.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcRampFlightTypeEnum> predefinedType_9)
		{
			var crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(objectType_5);
			crc.Add(objectPlacement_6);
			crc.Add(representation_7);
			crc.Add(tag_8);
			crc.Add((byte)predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value)
				crc.Add((byte)predefinedType_9.Value);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Follows each reference through ImportDeepComparison, adds PredefinedType like
		/// ComputeContentHash, then hashes this object's add-on set; a null dictionary or missing
		/// entry yields a null list.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
				crc.Add((byte)PredefinedType.Value);
			var ownAddOns = addOns != null && addOns.TryGetValue(IfcId, out var addOn) ? addOn : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ownAddOns, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Checks attributes in order and returns false at the first mismatch; referenced objects
		/// are compared deeply across the two databases, PredefinedType directly, and the add-on
		/// sets last.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null || !(item is IfcRampFlight other)) 
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
				return false;
			if (PredefinedType != other.PredefinedType)
				return false;
			var ownAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var addOn) ? addOn : null;
			var otherOwnAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherAddOn) ? otherAddOn : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, ownAddOns, thisAddOns, other.Database, otherOwnAddOns, itemAddOns, true);
		}
	}
}
