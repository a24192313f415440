/*
 * Holds one entity of a model database and supports its whole life cycle: creating it with a fresh
 * id, parsing it from the split fields of a text record, writing it back as a record, copying it
 * into another database, and comparing or hashing it at two depths. Every construction path goes
 * through the public constructor. That constructor computes a content hash over the six fields
 * other than the guid and owner history, passes it to the base class, and then registers the
 * object with the database. SameData and SameContent compare the stored entries as they are.
 * DeepHash and DeepEquals instead follow each reference into its database and also take in the
 * add-on ids recorded under this entity's id.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// Because the class is sealed, any object that passes the cast in the comparison methods is
	/// exactly this class, so unlike the type class no ClassId check is made there.
	/// </summary>
	public sealed class IfcDiscreteAccessory : IfcElementComponent
	{
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcDiscreteAccessory;
		}
		/// <summary>
		/// Spawn, the parser and AddCopyTo all call this constructor, so every instance they make
		/// is registered. It chains to the private constructor with a hash of the six content
		/// fields, and only then calls AddToDatabase on the completed object.
		/// </summary>
		public IfcDiscreteAccessory(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Receives the hash already computed and passes everything to the base; registration is
		/// left to the public constructor.
		/// </summary>
		private IfcDiscreteAccessory(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
		}
		/// <summary>
		/// Assigns the id one past the database's current maximum, so a maximum of 41 gives 42. It
		/// throws when the guid already maps to an id, which keeps guids unique among entities
		/// created this way.
		/// </summary>
		public static IfcDiscreteAccessory Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new Exception("IfcDiscreteAccessory.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			return new IfcDiscreteAccessory(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
		}
		/// <summary>
		/// Reads fields 1 to 7 of a record already split into strings; index 0 is not read, because
		/// the guid arrives separately. An index past the end of data is read as "$", so a list of
		/// 5 items leaves fields 5 to 7 as "$". A field that fails to parse is reported, replaced
		/// with a null entry, and makes the returned flag false, but parsing carries on with the
		/// next field.
		/// </summary>
		public static (bool, IfcBase) TryDiscreteAccessoryFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool result = true;
			string text = ((1 < data.Count) ? data[1] : "$");
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> value))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				value = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = ((2 < data.Count) ? data[2] : "$");
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> value2))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				value2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = ((3 < data.Count) ? data[3] : "$");
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> value3))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				value3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = ((4 < data.Count) ? data[4] : "$");
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> value4))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				value4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = ((5 < data.Count) ? data[5] : "$");
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> value5))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				value5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = ((6 < data.Count) ? data[6] : "$");
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> value6))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				value6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = ((7 < data.Count) ? data[7] : "$");
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> value7))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				value7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			// The entity is built and registered even when the flag is false, so the caller gets
			// back an object with null entries for the fields that failed.
			return (result, new IfcDiscreteAccessory(database, id, globalId_1, value, value2, value3, value4, value5, value6, value7));
		}
		public override string ToString()
		{
			// Fields are written in the same order the parser reads them. Name, Description,
			// ObjectType and Tag go through SelectToIfcString with the database, while
			// OwnerHistory, ObjectPlacement and Representation use ToIfcString.
			return ImportIO.ToIfcString(base.IfcId) + "= IFCDISCRETEACCESSORY(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + ");";
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}
		/// <summary>
		/// Rebuilds this entity in other with its own id and every reference translated through
		/// map, keeping the guid unchanged. Nothing is returned, because the new object registers
		/// itself through the public constructor.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId orInitIfcId = SharedExtensions.IfcIdCopy(base.IfcId, map);
			Entry<IfcId> ownerHistory_ = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			Entry<IfcId> name_ = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> description_ = ImportExtensions.IfcIdCopy(Description, map);
			Entry<IfcId> objectType_ = ImportExtensions.IfcIdCopy(ObjectType, map);
			Entry<IfcId> objectPlacement_ = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
			Entry<IfcId> representation_ = ImportExtensions.IfcIdCopy(Representation, map);
			Entry<IfcId> tag_ = ImportExtensions.IfcIdCopy(Tag, map);
			new IfcDiscreteAccessory(other, orInitIfcId, GlobalId, ownerHistory_, name_, description_, objectType_, objectPlacement_, representation_, tag_);
		}
		/// <summary>
		/// The guid and owner history must match first; the remaining fields are left to
		/// SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item != null)
			{
				IfcDiscreteAccessory ifcDiscreteAccessory = item as IfcDiscreteAccessory;
				if (ifcDiscreteAccessory != null && GlobalId == ifcDiscreteAccessory.GlobalId && OwnerHistory == ifcDiscreteAccessory.OwnerHistory)
				{
					return SameContent(ifcDiscreteAccessory);
				}
			}
			return false;
		}
		/// <summary>
		/// Compares the stored entries of the same six fields that feed the content hash; unlike
		/// DeepEquals, it does not resolve references in the database.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				IfcDiscreteAccessory ifcDiscreteAccessory = item as IfcDiscreteAccessory;
				if (ifcDiscreteAccessory != null && Name == ifcDiscreteAccessory.Name && Description == ifcDiscreteAccessory.Description && ObjectType == ifcDiscreteAccessory.ObjectType && ObjectPlacement == ifcDiscreteAccessory.ObjectPlacement && Representation == ifcDiscreteAccessory.Representation)
				{
					return Tag == ifcDiscreteAccessory.Tag;
				}
			}
			return false;
		}
		/// <summary>
		/// The CRC depends on the order of these calls, so reordering them changes every computed
		/// hash. The field list stays in step with SameContent so that content judged equal there
		/// hashes equally here.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
		{
			Crc32 crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, objectType_5);
			ImportIO.Add(crc, objectPlacement_6);
			ImportIO.Add(crc, representation_7);
			ImportIO.Add(crc, tag_8);
			return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Hashes each content field by what it resolves to in Database, in the same order
		/// DeepEquals checks them. It then appends the hash of the add-on list stored under this
		/// entity's id, always computed with callAsAddOn set to true.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
			// Null stands for no add-ons, both when addOns itself is null and when it has no entry
			// for this id.
			List<IfcId> value = addOns != null && addOns.TryGetValue(base.IfcId, out var value2) ? value2 : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, value, addOns, callAsAddOn: true));
			return crc.Inverse;
		}
		/// <summary>
		/// Checks the six fields in turn, resolving each side in its own database and add-on map,
		/// and returns false at the first mismatch. Only when all fields agree are the add-on lists
		/// looked up under each side's own id compared.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcDiscreteAccessory ifcDiscreteAccessory))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, ifcDiscreteAccessory.Database, ifcDiscreteAccessory.Name, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, ifcDiscreteAccessory.Database, ifcDiscreteAccessory.Description, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, ifcDiscreteAccessory.Database, ifcDiscreteAccessory.ObjectType, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, ifcDiscreteAccessory.Database, ifcDiscreteAccessory.ObjectPlacement, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, ifcDiscreteAccessory.Database, ifcDiscreteAccessory.Representation, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, ifcDiscreteAccessory.Database, ifcDiscreteAccessory.Tag, itemAddOns))
			{
				return false;
			}
			List<IfcId> value = (thisAddOns != null && thisAddOns.TryGetValue(base.IfcId, out var value2)) ? value2 : null;
			List<IfcId> value3 = (itemAddOns != null && itemAddOns.TryGetValue(ifcDiscreteAccessory.IfcId, out var value4)) ? value4 : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, value, thisAddOns, ifcDiscreteAccessory.Database, value3, itemAddOns, callAsAddOn: true);
		}
	}
}
