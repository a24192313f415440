using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// A converting device that transforms electricity/magnetism into another form that has a mechanical motion (simplex, duplex), including hydraulic pumps, electric fans, machine tools, etc.
	/// </summary>
	public sealed class IfcElectricMotor : IfcEnergyConversionDevice
	{
		/// <summary>
		/// The value is set once in the private constructor and is included in the content hash.
		/// </summary>
		public readonly Entry<IfcElectricMotorTypeEnum> PredefinedType;

		/// <inheritdoc/>
		public override IfcClassId ClassId() { return IfcClassId.IfcElectricMotor; }

		/// <summary>
		/// New IfcElectricMotor as stored in database table.
		/// Do not use this method to create new entities: instead use Spawn.
		/// </summary>
		public IfcElectricMotor(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricMotorTypeEnum> predefinedType_9)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, 
				  ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			// Registering here means every creation path through this constructor stores the motor
			// in the database.
			AddToDatabase();
		}

		/// <summary>
		/// New IfcElectricMotor as stored in database table.
		/// Do not use this method to create new entities: instead use Spawn.
		/// </summary>
		private IfcElectricMotor(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricMotorTypeEnum> predefinedType_9, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			PredefinedType = predefinedType_9;
		}

		/// <summary>
		/// Spawn a new type info that is stored in database with all provided
		/// data.
		/// </summary>
		/// <throws>Exception when there is already an IfcRoot with provided guid.</throws>
		public static IfcElectricMotor Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricMotorTypeEnum> predefinedType_9)
		{
			// The duplicate-guid check applies only to Spawn. Parsing and copying call the
			// constructor directly and skip it.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcElectricMotor.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is MaxIfcId()+1, so if the maximum is 7 the motor gets 8.
			return new IfcElectricMotor(db,
				new IfcId(db.MaxIfcId() + 1),
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				objectType_5,
				objectPlacement_6,
				representation_7,
				tag_8,
				predefinedType_9
			);
		}

		/// <summary>
		/// Try to parse an instance of IfcElectricMotor.
		/// </summary>
		public static (bool, IfcBase) TryElectricMotorFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool success = true;
			string s;
			// Attributes past the end of data are read as "$", the unset marker. The global id at
			// index 0 comes in already parsed.
			s = data.Count > 1 ? data[1] : "$";
			// A parse failure reports an error, substitutes a null entry and continues, so all bad
			// attributes are reported in one pass.
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricMotor " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + s);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricMotor " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + s);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricMotor " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + s);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = data.Count > 4 ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricMotor " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + s);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = data.Count > 5 ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricMotor " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + s);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = data.Count > 6 ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricMotor " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + s);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = data.Count > 7 ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricMotor " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + s);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = data.Count > 8 ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcElectricMotorTypeEnum> predefinedType_9)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricMotor " + id.ToIfcString() + " : Cannot parse " + "Entry<Ifc4x3Add2.IfcElectricMotorTypeEnum>" + " from " + s);
				predefinedType_9 = new Entry<IfcElectricMotorTypeEnum>(DataEntry.Null, IfcElectricMotorTypeEnum.NULL);
			}
			// The motor is registered in the database even when success is false.
			return (success, new IfcElectricMotor(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}

		/// <summary>
		/// Convert the type info to 
		/// a string of that looks like Ifc4x3Add2 STEP physical file format.
		/// </summary>
		public override string ToString()
		{
			// The attribute order matches data[1] to data[8] in TryElectricMotorFromIfcString,
			// which lets the output be parsed back.
			return $"{IfcId.ToIfcString()}= IFCELECTRICMOTOR(" +
				$"{GlobalId.ToIfcString()}," +
				$"{OwnerHistory.ToIfcString()}," +
				$"{Name.SelectToIfcString(Database)}," +
				$"{Description.SelectToIfcString(Database)}," +
				$"{ObjectType.SelectToIfcString(Database)}," +
				$"{ObjectPlacement.ToIfcString()}," +
				$"{Representation.ToIfcString()}," +
				$"{Tag.SelectToIfcString(Database)}," +
				$"{PredefinedType.ToIfcString()});";
		}

		/// <summary>
		/// The ifc Ids of the other ifcs that this one is referencing.
		/// </summary>
		/// <returns></returns>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <inheritdoc/>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every referenced id has to be present in the map. GlobalId and PredefinedType are
			// copied as they are.
			var new_ifcId = IfcId.IfcIdCopy(map);
			var new_ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var new_name_3 = Name.IfcIdCopy(map);
			var new_description_4 = Description.IfcIdCopy(map);
			var new_objectType_5 = ObjectType.IfcIdCopy(map);
			var new_objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			var new_representation_7 = Representation.IfcIdCopy(map);
			var new_tag_8 = Tag.IfcIdCopy(map);
			
			new IfcElectricMotor(other,
				   new_ifcId,
				   GlobalId,
				   new_ownerHistory_2,
				   new_name_3,
				   new_description_4,
				   new_objectType_5,
				   new_objectPlacement_6,
				   new_representation_7,
				   new_tag_8,
				   PredefinedType
			);
		}

		/// <summary>
		/// Is this data the same.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is IfcElectricMotor item_0) {
				// GlobalId and OwnerHistory are compared only here; SameContent and the content
				// hash leave them out.
				return GlobalId == item_0.GlobalId && 
					OwnerHistory == item_0.OwnerHistory && 
					SameContent(item);
			}
			return false;
		}

		/// <summary>
		/// Is this data content the same.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcElectricMotor item_0) {
				return Name == item_0.Name && 
					Description == item_0.Description && 
					ObjectType == item_0.ObjectType && 
					ObjectPlacement == item_0.ObjectPlacement && 
					Representation == item_0.Representation && 
					Tag == item_0.Tag && 
					PredefinedType == item_0.PredefinedType;
			}
			return false;
		}

		/// <summary>
		/// A checksum of the content.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricMotorTypeEnum> predefinedType_9)
		{
			// Identity fields are not hashed. The Add order here has to stay consistent with
			// DeepHash.
			var result = new Crc32();
			result.Add(name_3);
			result.Add(description_4);
			result.Add(objectType_5);
			result.Add(objectPlacement_6);
			result.Add(representation_7);
			result.Add(tag_8);
			// The presence flag is hashed first, and the enum value only when it is set.
			result.Add((byte)predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value)
				result.Add((byte)predefinedType_9.Value);
			return result.Inverse;
		}

		/// <summary>
		/// The ifc ids of those that this entity depends on if it is an AddOn.
		/// </summary>
		/// <returns></returns>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Computes a hash value that represents the content of this instance
		/// and does not depend on the Database and IfcIds.
		/// </summary>
		/// <param name="addOns">Items that declare to be an AddOn on this item.</param>
		/// <param name="callAsAddOn">If true the caller treats this as an AddOn
		/// and will handle this item's addOns therefore.</param>
		/// <returns></returns>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var result = new Crc32();
			result.AddDeepHash(Database, Name, addOns);
			result.AddDeepHash(Database, Description, addOns);
			result.AddDeepHash(Database, ObjectType, addOns);
			result.AddDeepHash(Database, ObjectPlacement, addOns);
			result.AddDeepHash(Database, Representation, addOns);
			result.AddDeepHash(Database, Tag, addOns);
			result.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
				result.Add((byte)PredefinedType.Value);
			// Add-ons for this id are folded in as an unordered set hash; none, or a null map,
			// gives the hash of an empty set.
			var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> thisAddOnsV) ? thisAddOnsV : null;
			result.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
			return result.Inverse;
		}
	
		/// <summary>
		/// Determines if relevant deep data content-equals the provided item.
		/// Note that this is about equals, the item does not need to represent the same IFC content.
		/// To determine equality of non-deep data (excluding other IIfcBase referenced) use SameContent.
		/// </summary>
		/// <param name="thisAddOns">If this item has AddOns specified, their ids are given.</param>
		/// <param name="item">The other.</param>
		/// <param name="itemAddOns">If the other item has AddOns specified, their ids are given.</param>
		/// <param name="callAsAddOn">Handle this item as an add-on even if it would not.</param>
		/// <returns></returns>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcElectricMotor item_0))
				return false;
			// Returns at the first mismatch. Each reference is resolved in its own side's
			// database, so the IfcIds of the two sides need not match.
			if (!Database.DeepEquals(Name, thisAddOns, item_0.Database, item_0.Name, itemAddOns))
				return false;
			if (!Database.DeepEquals(Description, thisAddOns, item_0.Database, item_0.Description, itemAddOns))
				return false;
			if (!Database.DeepEquals(ObjectType, thisAddOns, item_0.Database, item_0.ObjectType, itemAddOns))
				return false;
			if (!Database.DeepEquals(ObjectPlacement, thisAddOns, item_0.Database, item_0.ObjectPlacement, itemAddOns))
				return false;
			if (!Database.DeepEquals(Representation, thisAddOns, item_0.Database, item_0.Representation, itemAddOns))
				return false;
			if (!Database.DeepEquals(Tag, thisAddOns, item_0.Database, item_0.Tag, itemAddOns))
				return false;
			if (PredefinedType != item_0.PredefinedType)
				return false;
			// Each side's add-on list is found by that side's own IfcId and compared as a set.
			var thisAddOns_10 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOns_12) ? thisAddOns_12 : null;
			var otherAddOns = itemAddOns != null && itemAddOns.TryGetValue(item_0.IfcId, out List<IfcId> otherAddOns_13) ? otherAddOns_13 : null;
			if (!Database.DeepEqualsExpressSet(thisAddOns_10, thisAddOns, item_0.Database, otherAddOns, itemAddOns, true))
				return false;
			return true;
		}
	}
}
