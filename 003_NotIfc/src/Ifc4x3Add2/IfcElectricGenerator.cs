/*
 * Holds one IFCELECTRICGENERATOR record in an IfcDatabase: a device occurrence with object type,
 * placement, representation, tag and a PredefinedType enum entry. Spawn, STEP parsing and
 * AddCopyTo all build it through the public constructor. That constructor computes the content
 * hash, sets up the base through the private constructor and then registers the object.
 * SameContent and ComputeContentHash cover the same seven attributes, and SameData adds GlobalId
 * and OwnerHistory. DeepHash and DeepEquals compare through referenced records and the add-on
 * lists in the supplied dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Obtevia;

#nullable enable

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// A converter of electrical energy from one form (chemical, mechanical) to another (electrical energy).
	/// </summary>
	public sealed class IfcElectricGenerator : IfcEnergyConversionDevice
	{
		/// <summary>
		/// Only the Value of this Entry is hashed when its Data state is DataEntry.Value.
		/// </summary>
		public readonly Entry<IfcElectricGeneratorTypeEnum> PredefinedType;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcElectricGenerator;
		}

		/// <summary>
		/// The hash is computed from the arguments before construction, and AddToDatabase runs
		/// last, after the base and PredefinedType are set.
		/// </summary>
		public IfcElectricGenerator(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricGeneratorTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Only the public constructor calls this, so the stored contentHash always comes from
		/// ComputeContentHash of the same attributes; this overload does not register.
		/// </summary>
		private IfcElectricGenerator(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricGeneratorTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			PredefinedType = predefinedType_9;
		}

		/// <summary>
		/// Spawn a new IfcElectricGenerator.
		/// </summary>
		public static IfcElectricGenerator Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricGeneratorTypeEnum> predefinedType_9)
		{
			// A guid already in the database throws instead of producing a duplicate record.
			if (db.GetIfcIdForGuid(globalId_1) is not null)
			{
				throw new Exception("IfcElectricGenerator.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}

			// The id is the database's current maximum plus one, e.g. 100 becomes 101.
			return new IfcElectricGenerator(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}

		/// <summary>
		/// data[0] is skipped because the guid arrives as globalId_1; data[1] to data[8] fill the
		/// remaining attributes in order. Each failure is logged, replaced by a null entry and
		/// clears isGood without stopping the loop.
		/// </summary>
		public static (bool, IfcBase) TryElectricGeneratorFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool isGood = true;
			// Missing trailing attributes read as "$", the STEP unset marker, so a list of four
			// items leaves attributes 4 to 8 unset.
			string dataA1 = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(dataA1, out Entry<IfcId> ownerHistory_2))
			{
				isGood = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricGenerator " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataA1);
				ownerHistory_2 = new(DataEntry.Null, IfcId.Null);
			}
			string dataA2 = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(dataA2, out Entry<IfcId> name_3))
			{
				isGood = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricGenerator " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataA2);
				name_3 = new(DataEntry.Null, IfcId.Null);
			}
			string dataA3 = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(dataA3, out Entry<IfcId> description_4))
			{
				isGood = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricGenerator " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataA3);
				description_4 = new(DataEntry.Null, IfcId.Null);
			}
			string dataA4 = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(dataA4, out Entry<IfcId> objectType_5))
			{
				isGood = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricGenerator " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataA4);
				objectType_5 = new(DataEntry.Null, IfcId.Null);
			}
			string dataA5 = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(dataA5, out Entry<IfcId> objectPlacement_6))
			{
				isGood = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricGenerator " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataA5);
				objectPlacement_6 = new(DataEntry.Null, IfcId.Null);
			}
			string dataA6 = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(dataA6, out Entry<IfcId> representation_7))
			{
				isGood = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricGenerator " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataA6);
				representation_7 = new(DataEntry.Null, IfcId.Null);
			}
			string dataA7 = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(dataA7, out Entry<IfcId> tag_8))
			{
				isGood = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricGenerator " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataA7);
				tag_8 = new(DataEntry.Null, IfcId.Null);
			}
			string dataA8 = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(dataA8, out Entry<IfcElectricGeneratorTypeEnum> predefinedType_9))
			{
				isGood = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricGenerator " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcElectricGeneratorTypeEnum> from " + dataA8);
				// A failed enum falls back to the NULL member with a Null data state.
				predefinedType_9 = new(DataEntry.Null, IfcElectricGeneratorTypeEnum.NULL);
			}
			
			// The record is built and registered even when isGood is false; callers must check the
			// flag.
			return (isGood, new IfcElectricGenerator(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}

		/// <summary>
		/// Emits the attributes in parser order. Name, Description, ObjectType and Tag use
		/// SelectToIfcString with the database, while placement and representation use the entry's
		/// own ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return
			ImportIO.ToIfcString(IfcId) +
			"= IFCELECTRICGENERATOR" +
			"(" + GlobalId.ToIfcString() +
			"," + OwnerHistory.ToIfcString() +
			"," + ImportIO.SelectToIfcString(Name, Database) +
			"," + ImportIO.SelectToIfcString(Description, Database) +
			"," + ImportIO.SelectToIfcString(ObjectType, Database) +
			"," + ObjectPlacement.ToIfcString() +
			"," + Representation.ToIfcString() +
			"," + ImportIO.SelectToIfcString(Tag, Database) +
			"," + PredefinedType.ToIfcString() +
			");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// The enum attribute contributes no ids, so only the base references are returned.
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Every id, including this record's own, is translated through map before the copy is
		/// built in other. GlobalId and PredefinedType carry over unchanged, and the copy registers
		/// itself.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var objectType_5 = ObjectType.IfcIdCopy(map);
			var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			var representation_7 = Representation.IfcIdCopy(map);
			var tag_8 = Tag.IfcIdCopy(map);
			_ = new IfcElectricGenerator(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
		}

		public override bool SameData(IIfcBase? item)
		{
			if (item is IfcElectricGenerator other)
			{
				return (GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory && SameContent(other));
			}

			return false;
		}

		public override bool SameContent(IIfcBase? item)
		{
			if (item is IfcElectricGenerator other)
			{
				// Uses the same attributes as ComputeContentHash, without GlobalId and
				// OwnerHistory, so records equal here also hash equal.
				return (Name == other.Name && Description == other.Description && ObjectType == other.ObjectType && ObjectPlacement == other.ObjectPlacement && Representation == other.Representation && Tag == other.Tag && PredefinedType == other.PredefinedType);
			}

			return false;
		}

		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricGeneratorTypeEnum> predefinedType_9)
		{
			Crc32 crc = new();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, objectType_5);
			ImportIO.Add(crc, objectPlacement_6);
			ImportIO.Add(crc, representation_7);
			ImportIO.Add(crc, tag_8);
			// Adding the state byte before the optional value byte keeps an unset entry distinct
			// from any set value.
			crc.Add((byte)predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value)
			{
				crc.Add((byte)predefinedType_9.Value);
			}
			return crc.Inverse;
		}

		#region deep comparison
		/// <summary>
		/// A generator never attaches to another record as an add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Each reference is hashed through the record it points to in Database rather than by id.
		/// The hash of this record's add-on list, looked up under its IfcId, is mixed in last.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
		{
			Crc32 crc = new();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
			{
				crc.Add((byte)PredefinedType.Value);
			}
			// A null dictionary or a missing entry yields a null list.
			List<IfcId>? hasAddOns = addOns is null
				? null
				: addOns.TryGetValue(IfcId, out var foundAddOns)
				? foundAddOns
				: null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, hasAddOns, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Runs in the same order as DeepHash, resolving each side in its own database and add-on
		/// dictionary, and stops at the first unequal attribute.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
		{
			if (item is null)
			{
				return false;
			}

			if (item is not IfcElectricGenerator other)
			{
				return false;
			}

			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
			{
				return false;
			}
			// The enum entries are compared directly because they reference nothing.
			if (PredefinedType != other.PredefinedType)
			{
				return false;
			}

			// Both add-on lists are found under their own record's IfcId, since ids differ between
			// the two databases.
			List<IfcId>? thisHasAddOns = thisAddOns is null
				? null
				: thisAddOns.TryGetValue(IfcId, out var theseHasAddOns)
				? theseHasAddOns
				: null;
			List<IfcId>? itemHasAddOns = itemAddOns is null
				? null
				: itemAddOns.TryGetValue(other.IfcId, out var itemsHasAddOns)
				? itemsHasAddOns
				: null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisHasAddOns, thisAddOns, other.Database, itemHasAddOns, itemAddOns, true))
			{
				return false;
			}

			return true;
		}
		#endregion
	}
}
