/*
 * A sealed furnishing-element record that adds one enum field, PredefinedType, to the placement,
 * representation and tag fields it inherits. Its lifecycle follows the shared entity pattern. The
 * public constructor hashes every field except GlobalId and OwnerHistory and then registers the
 * object in its database. Spawn, the string parser and AddCopyTo all create objects through that
 * constructor. SameData, SameContent, DeepHash and DeepEquals compare or hash the same field set
 * at increasing depth. The enum field is handled separately in each of them because it holds a
 * value rather than an IfcId reference, so it is never remapped or resolved through the database.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using static ImportIO;
using static Obtevia.Messages;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcSystemFurnitureElement : IfcFurnishingElement
	{
		/// <summary>
		/// Pairs a DataEntry state with an enum value. Hashing reads the enum value only when Data
		/// equals DataEntry.Value.
		/// </summary>
		public readonly Entry<IfcSystemFurnitureElementTypeEnum> PredefinedType;
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcSystemFurnitureElement;
		}
		/// <summary>
		/// Hashes Name through PredefinedType, which is seven fields that exclude GlobalId and
		/// OwnerHistory. It then calls AddToDatabase, so building an object this way also registers
		/// it.
		/// </summary>
		public IfcSystemFurnitureElement(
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
			Entry<IfcSystemFurnitureElementTypeEnum> predefinedType_9)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{ AddToDatabase(); }
		/// <summary>
		/// Does not register the object. PredefinedType is assigned after the base constructor has
		/// stored the inherited fields.
		/// </summary>
		private IfcSystemFurnitureElement(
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
			Entry<IfcSystemFurnitureElementTypeEnum> predefinedType_9,
			uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			PredefinedType = predefinedType_9;
		}
		/// <summary>
		/// Throws when the GlobalId is already present in the database. Otherwise the new element
		/// gets MaxIfcId plus one as its id, so a maximum of 99 gives id 100.
		/// </summary>
		public static IfcSystemFurnitureElement Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSystemFurnitureElementTypeEnum> predefinedType_9)
				{
					if (db.GetIfcIdForGuid(globalId_1).HasValue)
					{
						throw new Exception("IfcSystemFurnitureElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
					}
					return new IfcSystemFurnitureElement(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
				}
		/// <summary>
		/// Reads indices 1 to 8 in attribute order and skips index 0, because the GlobalId is
		/// passed separately. A missing trailing field is read as "$". Each failed field is logged
		/// at Info level, replaced with a null entry and clears success, but the element is still
		/// built and registered.
		/// </summary>
		public static (bool, IfcBase) TrySystemFurnitureElementFromIfcString(
			IfcDatabase database,
			IfcId id,
			QGuid globalId_1,
			List<string> data)
				{
					var success = true;
					string tmp;
					
					tmp = data.Count > 1 ? data[1] : "$";
					if(!tmp.TryFromIfcString(out Entry<IfcId> ownerHistory_2))
					{
						success = false;
						Handle(Messages.Type.Info, "IfcSystemFurnitureElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + tmp);
						ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
					}
					
					tmp = data.Count > 2 ? data[2] : "$";
					if(!tmp.TryFromIfcString(out Entry<IfcId> name_3))
					{
						success = false;
						Handle(Messages.Type.Info, "IfcSystemFurnitureElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + tmp);
						name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
					}
					
					tmp = data.Count > 3 ? data[3] : "$";
					if(!tmp.TryFromIfcString(out Entry<IfcId> description_4))
					{
						success = false;
						Handle(Messages.Type.Info, "IfcSystemFurnitureElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + tmp);
						description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
					}
					
					tmp = data.Count > 4 ? data[4] : "$";
					if(!tmp.TryFromIfcString(out Entry<IfcId> objectType_5))
					{
						success = false;
						Handle(Messages.Type.Info, "IfcSystemFurnitureElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + tmp);
						objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
					}
					
					tmp = data.Count > 5 ? data[5] : "$";
					if(!tmp.TryFromIfcString(out Entry<IfcId> objectPlacement_6))
					{
						success = false;
						Handle(Messages.Type.Info, "IfcSystemFurnitureElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + tmp);
						objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
					}
					
					tmp = data.Count > 6 ? data[6] : "$";
					if(!tmp.TryFromIfcString(out Entry<IfcId> representation_7))
					{
						success = false;
						Handle(Messages.Type.Info, "IfcSystemFurnitureElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + tmp);
						representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
					}
					
					tmp = data.Count > 7 ? data[7] : "$";
					if(!tmp.TryFromIfcString(out Entry<IfcId> tag_8))
					{
						success = false;
						Handle(Messages.Type.Info, "IfcSystemFurnitureElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + tmp);
						tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
					}
					
					// The enum field falls back to a null entry carrying the NULL enum member, not
					// IfcId.Null.
					tmp = data.Count > 8 ? data[8] : "$";
					if(!tmp.TryFromIfcString(out Entry<IfcSystemFurnitureElementTypeEnum> predefinedType_9))
					{
						success = false;
						Handle(Messages.Type.Info, "IfcSystemFurnitureElement " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcSystemFurnitureElementTypeEnum> from " + tmp);
						predefinedType_9 = new Entry<IfcSystemFurnitureElementTypeEnum>(DataEntry.Null, IfcSystemFurnitureElementTypeEnum.NULL);
					}
					return (success, new IfcSystemFurnitureElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
				}
		/// <summary>
		/// Name, Description, ObjectType and Tag go through SelectToIfcString with the database.
		/// ObjectPlacement, Representation and PredefinedType are written directly.
		/// </summary>
		public override string ToString()
		{
			return $"{IfcId.ToIfcString()}= IFCSYSTEMFURNITUREELEMENT({GlobalId.ToIfcString()},{OwnerHistory.ToIfcString()},{Name.SelectToIfcString(Database)},{Description.SelectToIfcString(Database)},{ObjectType.SelectToIfcString(Database)},{ObjectPlacement.ToIfcString()},{Representation.ToIfcString()},{Tag.SelectToIfcString(Database)},{PredefinedType.ToIfcString()});";
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}
		/// <summary>
		/// Maps the element's own id and all seven reference fields through IfcIdCopy. GlobalId and
		/// PredefinedType are copied as they are, since neither holds an id. The constructor
		/// registers the copy in the other database.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var copy_id = IfcId.IfcIdCopy(map);
			var OwnerHistory_copy_id = OwnerHistory.IfcIdCopy(map);
			var Name_copy_id = Name.IfcIdCopy(map);
			var Description_copy_id = Description.IfcIdCopy(map);
			var ObjectType_copy_id = ObjectType.IfcIdCopy(map);
			var ObjectPlacement_copy_id = ObjectPlacement.IfcIdCopy(map);
			var Representation_copy_id = Representation.IfcIdCopy(map);
			var Tag_copy_id = Tag.IfcIdCopy(map);
			new IfcSystemFurnitureElement(
				other,
				copy_id,
				GlobalId,
				OwnerHistory_copy_id,
				Name_copy_id,
				Description_copy_id,
				ObjectType_copy_id,
				ObjectPlacement_copy_id,
				Representation_copy_id,
				Tag_copy_id,
				PredefinedType);
		}
		/// <summary>
		/// Adds GlobalId and OwnerHistory equality to the checks in SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (!(item is IfcSystemFurnitureElement casted))
			{
				return false;
			}
			if(GlobalId != casted.GlobalId){return false;}
			if(OwnerHistory != casted.OwnerHistory){return false;}
			return SameContent(casted);
		}
		/// <summary>
		/// There is no ClassId check here. Because the class is sealed, the is test already limits
		/// matches to this exact type.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (!(item is IfcSystemFurnitureElement casted))
			{
				return false;
			}
			if(Name != casted.Name){return false;}
			if(Description != casted.Description){return false;}
			if(ObjectType != casted.ObjectType){return false;}
			if(ObjectPlacement != casted.ObjectPlacement){return false;}
			if(Representation != casted.Representation){return false;}
			if(Tag != casted.Tag){return false;}
			if(PredefinedType != casted.PredefinedType){return false;}
			return true;
		}
		/// <summary>
		/// Adds the six reference entries, then one byte for the enum's Data state. It adds a
		/// second byte for the enum value only when Data is Value. A null PredefinedType therefore
		/// contributes one byte whatever enum value it carries, and a set one contributes two.
		/// </summary>
		private static uint ComputeContentHash(
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> tag_8,
			Entry<IfcSystemFurnitureElementTypeEnum> predefinedType_9)
				{
					var checksum = new Crc32();
					checksum.Add(name_3);
					checksum.Add(description_4);
					checksum.Add(objectType_5);
					checksum.Add(objectPlacement_6);
					checksum.Add(representation_7);
					checksum.Add(tag_8);
					// Hashing the state byte before the value keeps a null entry apart from a set
					// entry.
					checksum.Add((byte)predefinedType_9.Data);
					if(predefinedType_9.Data == DataEntry.Value)
					{
						checksum.Add((byte)predefinedType_9.Value);
					}
					return checksum.Inverse;
				}
				
		public override IEnumerable<IfcId> AddOnTo()
				{
					return Enumerable.Empty<IfcId>();
				}
		/// <summary>
		/// Resolves the six reference fields through the database and hashes them, then adds the
		/// enum in the same state-then-value way as ComputeContentHash. Last, it folds in the hash
		/// of this element's add-on set, taken from the map under this IfcId, or null when the map
		/// is null or has no entry.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Crc32();
			hash.AddDeepHash(Database, Name, addOns);
			hash.AddDeepHash(Database, Description, addOns);
			hash.AddDeepHash(Database, ObjectType, addOns);
			hash.AddDeepHash(Database, ObjectPlacement, addOns);
			hash.AddDeepHash(Database, Representation, addOns);
			hash.AddDeepHash(Database, Tag, addOns);
			hash.Add((byte)PredefinedType.Data);
			if(PredefinedType.Data == DataEntry.Value)
			{
				hash.Add((byte)PredefinedType.Value);
			}
			var tmp_addOns = addOns != null && addOns.TryGetValue(IfcId, out var addOns_result) ? addOns_result : null;
			hash.Add(Database.DeepHashExpressSet(tmp_addOns, addOns, true));
			return hash.Inverse;
		}
		/// <summary>
		/// Compares the six reference fields across the two databases field by field and stops at
		/// the first mismatch. Because the class is sealed, only another IfcSystemFurnitureElement
		/// passes the type test.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (!(item is IfcSystemFurnitureElement other))
			{
				return false;
			}
			if(!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns))
			{return false;}
			if(!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns))
			{return false;}
			if(!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns))
			{return false;}
			if(!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns))
			{return false;}
			if(!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns))
			{return false;}
			if(!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
			{return false;}
			// PredefinedType holds no reference, so it is compared directly instead of through
			// Database.DeepEquals.
			if(PredefinedType != other.PredefinedType){return false;}
			// The add-on sets are looked up separately, under this element's id in thisAddOns and
			// under the other element's id in itemAddOns, so the two elements need not share an
			// id.
			return Database.DeepEqualsExpressSet(thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOns_result) ? thisAddOns_result : null, thisAddOns, other.Database, itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherAddOn_result) ? otherAddOn_result : null, itemAddOns, true);
		}
	}
}
