/*
 * Holds one immutable mechanical fastener record in an IfcDatabase: eight inherited reference
 * entries plus a nominal diameter, a nominal length and a predefined type. New objects come from
 * Spawn, from parsing a list of field strings, or from rebuilding an existing object with a new
 * geometry or in another database with remapped ids. Each object carries a CRC32 content hash over
 * every field except GlobalId and OwnerHistory. SpawnDeepCopyTo uses that hash to find candidate
 * twins in the target, and DeepEquals confirms a match before it reuses one. ToString writes the
 * fields in the same order the parser reads them.
 */
namespace NotIfc.Ifc4
{
	// ENTITY IfcMechanicalFastener
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using static SharedExtensions;
	using static ImportExtensions;
	using static ImportDeepComparison;
	using static ImportIO;
	using static SharedDeepComparison;
	using Obtevia;

	// SUBTYPE OF IfcElementComponent

	public sealed class IfcMechanicalFastener : IfcElementComponent
	{
		/// <summary>
		/// Each Entry pairs a DataEntry state with a value. The two measures and the enum are held
		/// by value, so copy methods pass them through unchanged instead of remapping them.
		/// </summary>
		public readonly Entry<double> NominalDiameter; // IfcPositiveLengthMeasure
		public readonly Entry<double> NominalLength; // IfcPositiveLengthMeasure
		public readonly Entry<IfcMechanicalFastenerTypeEnum> PredefinedType; // IfcMechanicalFastenerTypeEnum

        public override IfcClassId ClassId() { return IfcClassId.IfcMechanicalFastener; }

		/// <summary>
		/// Computes the content hash from the fields and then registers the object through
		/// AddToDatabase. Every caller of this constructor, including UpdateWithGeometry and
		/// AddCopyTo, therefore puts the new object into the given database.
		/// </summary>
		public IfcMechanicalFastener(
			IfcDatabase database,
			IfcId id,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> tag_8,
			Entry<double> nominalDiameter_9,
			Entry<double> nominalLength_10,
			Entry<IfcMechanicalFastenerTypeEnum> predefinedType_11)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, nominalDiameter_9, nominalLength_10, predefinedType_11, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, nominalDiameter_9, nominalLength_10, predefinedType_11))
		{
			AddToDatabase();
		}
		
		/// <summary>
		/// Takes a precomputed hash and does not register the object. SpawnDeepCopyTo relies on
		/// this to build an unregistered probe with a null database, and to build the real copy,
		/// which it registers itself afterwards.
		/// </summary>
		private IfcMechanicalFastener(
			IfcDatabase database,
			IfcId id,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> tag_8,
			Entry<double> nominalDiameter_9,
			Entry<double> nominalLength_10,
			Entry<IfcMechanicalFastenerTypeEnum> predefinedType_11,
			uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			NominalDiameter = nominalDiameter_9;
			NominalLength = nominalLength_10;
			PredefinedType = predefinedType_11;
		}

		public static IfcMechanicalFastener Spawn(
			IfcDatabase db,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> tag_8,
			Entry<double> nominalDiameter_9,
			Entry<double> nominalLength_10,
			Entry<IfcMechanicalFastenerTypeEnum> predefinedType_11)
		{
			// A guid already present in the database is rejected with an exception. Otherwise the
			// new id is one past the current maximum: a database whose highest id is 41 gives the
			// new fastener id 42.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcMechanicalFastener.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcMechanicalFastener(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, nominalDiameter_9, nominalLength_10, predefinedType_11);
		}

		/// <summary>
		/// Reads fields 1 to 10 of data. Element 0 is never read, because the global id arrives
		/// already parsed as globalId_1. A field that fails to parse logs an error, sets ok to
		/// false and falls back to a Null entry, and parsing then carries on. The object is still
		/// built and registered even when ok is false, so the caller must check the flag.
		/// </summary>
		public static (bool, IfcBase) TryMechanicalFastenerFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var ok = true;
			// A missing trailing field is read as "$". For example, a list of only 9 elements
			// makes NominalLength and PredefinedType parse from "$" rather than throwing an index
			// error.
			var s = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
			{
				ok = false;
				Obtevia.Messages.Handle(Messages.Type.Error, "IfcMechanicalFastener " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
			{
				ok = false;
				Obtevia.Messages.Handle(Messages.Type.Error, "IfcMechanicalFastener " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
			{
				ok = false;
				Obtevia.Messages.Handle(Messages.Type.Error, "IfcMechanicalFastener " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
			{
				ok = false;
				Obtevia.Messages.Handle(Messages.Type.Error, "IfcMechanicalFastener " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6))
			{
				ok = false;
				Obtevia.Messages.Handle(Messages.Type.Error, "IfcMechanicalFastener " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7))
			{
				ok = false;
				Obtevia.Messages.Handle(Messages.Type.Error, "IfcMechanicalFastener " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
			{
				ok = false;
				Obtevia.Messages.Handle(Messages.Type.Error, "IfcMechanicalFastener " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<double> nominalDiameter_9))
			{
				ok = false;
				Obtevia.Messages.Handle(Messages.Type.Error, "IfcMechanicalFastener " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
				// A failed number becomes a Null entry holding 0, so a later reader has to check
				// the entry's state rather than trust the 0.
				nominalDiameter_9 = new Entry<double>(DataEntry.Null, 0);
			}
			s = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<double> nominalLength_10))
			{
				ok = false;
				Obtevia.Messages.Handle(Messages.Type.Error, "IfcMechanicalFastener " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
				nominalLength_10 = new Entry<double>(DataEntry.Null, 0);
			}
			s = 10 < data.Count ? data[10] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcMechanicalFastenerTypeEnum> predefinedType_11))
			{
				ok = false;
				Obtevia.Messages.Handle(Messages.Type.Error, "IfcMechanicalFastener " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcMechanicalFastenerTypeEnum> from " + s);
				// The enum's NULL member pairs with the Null state, so ComputeContentHash hashes
				// only the state byte for it.
				predefinedType_11 = new Entry<Ifc4.IfcMechanicalFastenerTypeEnum>(DataEntry.Null, Ifc4.IfcMechanicalFastenerTypeEnum.NULL);
			}
			// The tuple hands back both the flag and the object, so one bad field does not lose
			// the rest of the parsed data.
			return (ok, new IfcMechanicalFastener(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, nominalDiameter_9, nominalLength_10, predefinedType_11));
		}

		override public string ToString()
		{
			// Writes the fields in the same order the parser reads them. Name, Description,
			// ObjectType and Tag go through SelectToIfcString with the owning Database, while the
			// remaining references print their entries directly.
			var result = IfcId.ToIfcString() + "= IFCMECHANICALFASTENER(";
			result += GlobalId.ToIfcString() + ",";
			result += OwnerHistory.ToIfcString() + ",";
			result += Name.SelectToIfcString(Database) + ",";
			result += Description.SelectToIfcString(Database) + ",";
			result += ObjectType.SelectToIfcString(Database) + ",";
			result += ObjectPlacement.ToIfcString() + ",";
			result += Representation.ToIfcString() + ",";
			result += Tag.SelectToIfcString(Database) + ",";
			result += NominalDiameter.ToIfcString() + ",";
			result += NominalLength.ToIfcString() + ",";
			result += PredefinedType.ToIfcString() + ");";
            return result;
		}

		/// <summary>
		/// Builds a replacement object with the same IfcId and GlobalId that keeps every field
		/// except placement and representation. A null id becomes a Null entry rather than a Value
		/// entry holding a null id. The replacement goes through the registering public
		/// constructor.
		/// </summary>
		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
		{
			return new IfcMechanicalFastener(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, NominalDiameter, NominalLength, PredefinedType);
		}

        /// <summary>
        /// The fastener's own three fields are plain values, so the referenced ids are just the
        /// inherited ones.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
			return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Every reference, including the object's own id, is translated through map before the new
        /// object is built in other, while GlobalId and the value fields are kept as they are. The
        /// local newValue is not used again, because the public constructor has already registered
        /// the object in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var newId = IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var objectType_5 = ObjectType.IfcIdCopy(map);
			var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			var representation_7 = Representation.IfcIdCopy(map);
			var tag_8 = Tag.IfcIdCopy(map);
			var newValue = new IfcMechanicalFastener(other, newId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, NominalDiameter, NominalLength, PredefinedType);
		}

		/// <summary>
		/// map serves both as the source-to-target id table and as a visited set: an object already
		/// mapped is skipped entirely. References are spawned depth-first before this object, so
		/// their target ids are known when the hash and the probe are built.
		/// </summary>
		public override void SpawnDeepCopyTo(
			Dictionary<IfcId, IfcId> map,
			Dictionary<IfcId, List<IfcId>> thisAddOns,
			IfcDatabase target,
			Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(IfcId))
			{
				var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// A guid already taken in the target is replaced with a freshly spawned one, so a
				// copy never clashes with an existing global id.
				var globalId = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
				var contentHash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, NominalDiameter, NominalLength, PredefinedType);
				// The probe has no database and a null id and is never registered. It only gives
				// ExistingIfcId a hash and field set to look up same-content candidates in the
				// target.
				var same = target.ExistingIfcId(new IfcMechanicalFastener(null, IfcId.Null, globalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, NominalDiameter, NominalLength, PredefinedType, contentHash));
				if (same != null)
				{
					// Candidates are tried in ascending id order, so when several match, the
					// lowest id is always reused and the outcome does not depend on the order the
					// target returns them.
					foreach (var other in same.OrderBy(x => x.Id))
					{
						var otherObject = (IfcMechanicalFastener)target.GetObject(other);
						if (DeepEquals(thisAddOns, otherObject, targetAddOns, false))
						{
							// A full deep match reuses the existing target object, and no copy or
							// add-ons are created.
							map.Add(IfcId, other);
							return;
						}
					}
				}
				// The new id is one past the target's maximum. The private constructor is used so
				// the precomputed hash is reused, which is why AddToDatabase is called explicitly
				// on the next line.
				var copiedObject = new IfcMechanicalFastener(target, new IfcId(target.MaxIfcId() + 1), globalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, NominalDiameter, NominalLength, PredefinedType, contentHash);
				copiedObject.AddToDatabase();
				// The mapping is recorded before the add-ons are spawned. Any recursion that
				// reaches this object again then finds it in map and stops.
				map.Add(IfcId, copiedObject.IfcId);
				if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns) && addOns is not null)
                {
					// Add-on ids that no longer resolve to an object in the source database are
					// skipped. Each remaining add-on is attached to the new copy's id.
					foreach(var addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x is not null ))
                    {
						addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copiedObject.IfcId);
                    }
				}
			}
		}

		/// <summary>
		/// The body is empty because a fastener never attaches itself as an add-on to another
		/// object, which matches AddOnTo returning nothing.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// Identity needs matching GlobalId and OwnerHistory on top of matching content, which
		/// SameContent checks.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is not null)
			{
				if (item is IfcMechanicalFastener otherItem)
				{
					if (GlobalId == otherItem.GlobalId)
					{
						if (OwnerHistory == otherItem.OwnerHistory)
						{
							return SameContent(otherItem);
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Compares the stored entries themselves with ==, without following the referenced ids
		/// into the database as DeepEquals does.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is not null)
			{
				if (item is IfcMechanicalFastener otherItem)
				{
					if (Name == otherItem.Name)
					{
						if (Description == otherItem.Description)
						{
							if (ObjectType == otherItem.ObjectType)
							{
								if (ObjectPlacement == otherItem.ObjectPlacement)
								{
									if (Representation == otherItem.Representation)
									{
										if (Tag == otherItem.Tag)
										{
											if (NominalDiameter == otherItem.NominalDiameter)
											{
												if (NominalLength == otherItem.NominalLength)
												{
													if (PredefinedType == otherItem.PredefinedType)
													{
														return true;
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// GlobalId and OwnerHistory are left out, so two fasteners that differ only in guid or
		/// owner history hash the same. This lets SpawnDeepCopyTo find an equivalent object even
		/// after it has replaced a clashing guid.
		/// </summary>
		private static uint ComputeContentHash(
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> tag_8,
			Entry<double> nominalDiameter_9,
			Entry<double> nominalLength_10,
			Entry<IfcMechanicalFastenerTypeEnum> predefinedType_11)
		{
			var hash = new Crc32();
			hash.Add(name_3);
			hash.Add(description_4);
			hash.Add(objectType_5);
			hash.Add(objectPlacement_6);
			hash.Add(representation_7);
			hash.Add(tag_8);
			hash.Add(nominalDiameter_9);
			hash.Add(nominalLength_10);
			// The state byte is always added, and the value byte only for a Value entry. A Null
			// entry therefore hashes the same whatever value it holds.
			hash.Add((byte)predefinedType_11.Data);
			if (predefinedType_11.Data == DataEntry.Value)
				hash.Add((byte)predefinedType_11.Value);
			return hash.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Unlike the content hash, references are hashed through AddDeepHash with the owning
		/// Database, and the object's own add-on set is folded in last. The result describes the
		/// whole reachable structure rather than the raw ids.
		/// </summary>
		public override uint DeepHash(
			Dictionary<IfcId, List<IfcId>> addOns,
			bool callAsAddOn)
		{
			var hash = new Crc32();
			hash.AddDeepHash(Database, Name, addOns);
			hash.AddDeepHash(Database, Description, addOns);
			hash.AddDeepHash(Database, ObjectType, addOns);
			hash.AddDeepHash(Database, ObjectPlacement, addOns);
			hash.AddDeepHash(Database, Representation, addOns);
			hash.AddDeepHash(Database, Tag, addOns);
			hash.Add(NominalDiameter);
			hash.Add(NominalLength);
			hash.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
				hash.Add((byte)PredefinedType.Value);
			// An object with no entry in addOns, or a null addOns dictionary, passes a null list
			// to DeepHashExpressSet.
			var list = addOns is not null && addOns.TryGetValue(IfcId, out List<IfcId> le) ? le : null;
			hash.Add(Database.DeepHashExpressSet(list, addOns, true));
			return hash.Inverse;
		}

		/// <summary>
		/// Each reference is compared by following it within its own database, so objects in
		/// different databases can match even when their ids differ. The three value fields are
		/// compared directly, and the add-on sets are compared last.
		/// </summary>
		public override bool DeepEquals(
			Dictionary<IfcId, List<IfcId>> thisAddOns,
			IIfcBase item,
			Dictionary<IfcId, List<IfcId>> itemAddOns,
			bool callAsAddOn)
		{
			if (item is null)
				return false;
			if (item is not IfcMechanicalFastener otherItem)
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, otherItem.Database, otherItem.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, otherItem.Database, otherItem.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, otherItem.Database, otherItem.ObjectType, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, otherItem.Database, otherItem.ObjectPlacement, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, otherItem.Database, otherItem.Representation, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, otherItem.Database, otherItem.Tag, itemAddOns))
				return false;
			if (NominalDiameter != otherItem.NominalDiameter)
				return false;
			if (NominalLength != otherItem.NominalLength)
				return false;
			if (PredefinedType != otherItem.PredefinedType)
				return false;
			// The add-on lists are looked up under each object's own id in its own dictionary. A
			// missing entry gives null on that side.
			var list = thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out List<IfcId> le) ? le : null;
			var otherList = itemAddOns is not null && itemAddOns.TryGetValue(otherItem.IfcId, out List<IfcId> le2) ? le2 : null;
			return Database.DeepEqualsExpressSet(list, thisAddOns, otherItem.Database, otherList, itemAddOns, true);
		}
	}
}
