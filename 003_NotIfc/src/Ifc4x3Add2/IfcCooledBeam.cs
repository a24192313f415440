/*
 * Holds a cooled beam record in an IfcDatabase: inherited object attributes plus a PredefinedType
 * enum entry. Records are created in three ways. The public constructor hashes the content and
 * registers the object, Spawn assigns the next free id after checking the guid, and
 * TryCooledBeamFromIfcString builds a record from positional attribute strings. ToString writes
 * the attributes back in the same order, and AddCopyTo rebuilds the record in another database
 * with remapped ids. SameData and SameContent compare stored values, while DeepHash and DeepEquals
 * follow references and add-on lists through the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using NotIfc.Ifc4x3Add2;
namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcCooledBeam : IfcEnergyConversionDevice
	{
		/// <summary>
		/// This is the only attribute added on top of the base class. It is set once and used in
		/// hashing, comparison and output.
		/// </summary>
		public readonly Entry<IfcCooledBeamTypeEnum> PredefinedType;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcCooledBeam;
		}

		/// <summary>
		/// Hashes every attribute except globalId and ownerHistory, builds the object, then
		/// registers it in database.
		/// </summary>
		public IfcCooledBeam(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCooledBeamTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			// Registration comes after PredefinedType has been assigned in the chained
			// constructor.
			AddToDatabase();
		}

		/// <summary>
		/// Takes a precomputed hash and does not register the object.
		/// </summary>
		IfcCooledBeam(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCooledBeamTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			this.PredefinedType = predefinedType_9;
		}

		/// <summary>
		/// Throws when globalId_1 is already in db. Otherwise the id is MaxIfcId() + 1; for
		/// example, a highest id of 9 yields 10.
		/// </summary>
		public static IfcCooledBeam Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCooledBeamTypeEnum> predefinedType_9)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new System.Exception("IfcCooledBeam.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcCooledBeam(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}

		/// <summary>
		/// data[1] to data[8] become ownerHistory to predefinedType, and data[0] is not read.
		/// Missing trailing positions are parsed as "$"; for example, with data.Count 7, positions
		/// 7 and 8 both parse "$". Each failure is logged, clears success and substitutes a Null
		/// entry, but parsing goes on.
		/// </summary>
		public static (bool success, IfcBase result) TryCooledBeamFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string str;
			bool success = true;
			str = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcCooledBeam " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcCooledBeam " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcCooledBeam " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectType_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcCooledBeam " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectPlacement_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcCooledBeam " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> representation_7))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcCooledBeam " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcCooledBeam " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcCooledBeamTypeEnum> predefinedType_9))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcCooledBeam " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcCooledBeamTypeEnum> from " + str);
				// The enum field falls back to a Null entry holding the NULL enum member.
				predefinedType_9 = new Entry<IfcCooledBeamTypeEnum>(DataEntry.Null, IfcCooledBeamTypeEnum.NULL);
			}
			// Built through the public constructor, so the record joins database even when success
			// is false.
			return (success, new IfcCooledBeam(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}

		/// <summary>
		/// Name, Description, ObjectType and Tag go through SelectToIfcString with Database.
		/// ObjectPlacement, Representation, owner history and the enum use plain ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCCOOLEDBEAM(" + global::ImportIO.ToIfcString(GlobalId) + "," +
						ImportIO.ToIfcString(OwnerHistory) + "," +
						ImportIO.SelectToIfcString(Name, Database) + "," +
						ImportIO.SelectToIfcString(Description, Database) + "," +
						ImportIO.SelectToIfcString(ObjectType, Database) + "," +
						ImportIO.ToIfcString(ObjectPlacement) + "," +
						ImportIO.ToIfcString(Representation) + "," +
						ImportIO.SelectToIfcString(Tag, Database) + "," +
						ImportIO.ToIfcString(PredefinedType) + ");"
						;
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Every reference and the object's own id are remapped through map, while GlobalId and the
		/// enum are kept as they are. The public constructor rehashes the copy and registers it in
		/// other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId ifcid = IfcId.IfcIdCopy(map);
			Entry<IfcId> entry = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> entry2 = Name.IfcIdCopy(map);
			Entry<IfcId> entry3 = Description.IfcIdCopy(map);
			Entry<IfcId> entry4 = ObjectType.IfcIdCopy(map);
			Entry<IfcId> entry5 = ObjectPlacement.IfcIdCopy(map);
			Entry<IfcId> entry6 = Representation.IfcIdCopy(map);
			Entry<IfcId> entry7 = Tag.IfcIdCopy(map);
			new IfcCooledBeam(other, ifcid, GlobalId, entry, entry2, entry3, entry4, entry5, entry6, entry7, PredefinedType);
		}

		/// <summary>
		/// Matches only when GlobalId and OwnerHistory are equal, then leaves the remaining
		/// attributes to SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item != null)
			{
				IfcCooledBeam ifcCooledBeam = item as IfcCooledBeam;
				if (ifcCooledBeam != null && GlobalId == ifcCooledBeam.GlobalId && OwnerHistory == ifcCooledBeam.OwnerHistory)
				{
					return SameContent(ifcCooledBeam);
				}
			}
			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				IfcCooledBeam ifcCooledBeam = item as IfcCooledBeam;
				// Compares the same seven attributes that ComputeContentHash consumes, all by
				// direct equality.
				if (ifcCooledBeam != null && Name == ifcCooledBeam.Name && Description == ifcCooledBeam.Description && ObjectType == ifcCooledBeam.ObjectType && ObjectPlacement == ifcCooledBeam.ObjectPlacement && Representation == ifcCooledBeam.Representation && Tag == ifcCooledBeam.Tag && PredefinedType == ifcCooledBeam.PredefinedType)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// CRC32 over the attributes in declaration order, excluding globalId and ownerHistory.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCooledBeamTypeEnum> predefinedType_9)
		{
			Crc32 crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, objectType_5);
			ImportIO.Add(crc, objectPlacement_6);
			ImportIO.Add(crc, representation_7);
			ImportIO.Add(crc, tag_8);
			// The marker byte is always added, and the value byte only for a present value. A Null
			// enum entry therefore hashes the same whatever it holds.
			crc.Add((byte)predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value)
				crc.Add((byte)predefinedType_9.Value);
			return crc.Inverse;
		}

		/// <summary>
		/// Reports that this record is an add-on to no other record.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return System.Linq.Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// References are hashed through Database instead of by id. The add-on list found under
		/// this record's IfcId is then folded in, and a null list is passed when addOns is null or
		/// has no such entry.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ObjectType, addOns);
			crc.AddDeepHash(Database, ObjectPlacement, addOns);
			crc.AddDeepHash(Database, Representation, addOns);
			crc.AddDeepHash(Database, Tag, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
				crc.Add((byte)PredefinedType.Value);
			List<IfcId> l1 = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> l0) ? l0 : null;
			crc.Add(Database.DeepHashExpressSet(l1, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Stops at the first difference, in this order: type, each reference resolved across both
		/// databases, the enum, then the add-on lists looked up by each side's own IfcId. GlobalId
		/// and OwnerHistory are not compared.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcCooledBeam u))
				return false;
			if (!Database.DeepEquals(Name, thisAddOns, u.Database, u.Name, itemAddOns))
				return false;
			if (!Database.DeepEquals(Description, thisAddOns, u.Database, u.Description, itemAddOns))
				return false;
			if (!Database.DeepEquals(ObjectType, thisAddOns, u.Database, u.ObjectType, itemAddOns))
				return false;
			if (!Database.DeepEquals(ObjectPlacement, thisAddOns, u.Database, u.ObjectPlacement, itemAddOns))
				return false;
			if (!Database.DeepEquals(Representation, thisAddOns, u.Database, u.Representation, itemAddOns))
				return false;
			if (!Database.DeepEquals(Tag, thisAddOns, u.Database, u.Tag, itemAddOns))
				return false;
			if (PredefinedType != u.PredefinedType)
				return false;
			List<IfcId> t0 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> l0) ? l0 : null;
			List<IfcId> u0 = itemAddOns != null && itemAddOns.TryGetValue(u.IfcId, out List<IfcId> l1) ? l1 : null;
			if (!Database.DeepEqualsExpressSet(t0, thisAddOns, u.Database, u0, itemAddOns, true))
				return false;
			return true;
		}
	}
}
