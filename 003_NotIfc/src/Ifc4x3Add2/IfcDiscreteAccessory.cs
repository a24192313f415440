/*
 * Holds one discrete accessory record in an IfcDatabase and moves it between text, the database
 * and comparisons. New records come from Spawn, from TryDiscreteAccessoryFromIfcString while a
 * file is read, or from AddCopyTo when copying into another database. Each of these goes through
 * the public constructor, which hashes the content and registers the object. ToString writes the
 * fields in the same positional order the parser reads them. SameData and SameContent compare
 * stored ids directly, while DeepHash and DeepEquals follow those ids into the database and also
 * take in the add-on items recorded for this record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcDiscreteAccessory : IfcElementComponent
	{
		/// <summary>
		/// The only field added to the inherited ones. Its Data part tells whether a value is
		/// present, and the hash code reads Value only when Data is DataEntry.Value.
		/// </summary>
		public readonly Entry<IfcDiscreteAccessoryTypeEnum> PredefinedType;

		public override IfcClassId ClassId() { return IfcClassId.IfcDiscreteAccessory; }
		/// <summary>
		/// The content hash is computed before the base constructor runs and covers every field
		/// except GlobalId and OwnerHistory, the same split SameContent uses. The chained private
		/// constructor has already stored PredefinedType when AddToDatabase runs, so the object is
		/// complete when it is registered.
		/// </summary>
		public IfcDiscreteAccessory(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcDiscreteAccessoryTypeEnum> predefinedType_9)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Stores the precomputed hash and does not register the object. Within this class it is
		/// reached only through the public constructor.
		/// </summary>
		private IfcDiscreteAccessory(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcDiscreteAccessoryTypeEnum> predefinedType_9, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			this.PredefinedType = predefinedType_9;
		}

		/// <summary>
		/// Throws when db already maps the GUID to an id. The new id is one past the current
		/// maximum, for example 42 when MaxIfcId returns 41. Registration happens inside the
		/// constructor.
		/// </summary>
		public static IfcDiscreteAccessory Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcDiscreteAccessoryTypeEnum> predefinedType_9)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcDiscreteAccessory.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcDiscreteAccessory(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}

		/// <summary>
		/// Builds the record from raw field strings indexed by attribute position. Position 0 is
		/// the GlobalId, which arrives already parsed as globalId_1, so parsing starts at index 1.
		/// A field that fails to parse is logged, clears result and is replaced by a null entry, so
		/// one bad field does not stop the others.
		/// </summary>
		public static (bool result, IfcBase value) TryDiscreteAccessoryFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool result = true;
			string entry;
			Entry<IfcId> ownerHistory_2;
			// A short list reads the missing trailing fields as "$". With data.Count of 5, for
			// example, indexes 5 to 8 are all parsed from "$".
			entry = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(entry, out ownerHistory_2))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entry);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			Entry<IfcId> name_3;
			entry = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(entry, out name_3))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entry);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			Entry<IfcId> description_4;
			entry = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(entry, out description_4))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entry);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			Entry<IfcId> objectType_5;
			entry = data.Count > 4 ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(entry, out objectType_5))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entry);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			Entry<IfcId> objectPlacement_6;
			entry = data.Count > 5 ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(entry, out objectPlacement_6))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entry);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			Entry<IfcId> representation_7;
			entry = data.Count > 6 ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(entry, out representation_7))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entry);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			Entry<IfcId> tag_8;
			entry = data.Count > 7 ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(entry, out tag_8))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entry);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			Entry<IfcDiscreteAccessoryTypeEnum> predefinedType_9;
			entry = data.Count > 8 ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(entry, out predefinedType_9))
			{
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDiscreteAccessory " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcDiscreteAccessoryTypeEnum> from " + entry);
				predefinedType_9 = new Entry<IfcDiscreteAccessoryTypeEnum>(DataEntry.Null, IfcDiscreteAccessoryTypeEnum.NULL);
			}
			// The object is built and registered in database even when result is false, so the
			// caller gets it with the fallbacks in place.
			return (result: result, value: new IfcDiscreteAccessory(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}

		/// <summary>
		/// GlobalId comes first and PredefinedType last, matching the parser's indexes so the
		/// output can be read back. Name, Description, ObjectType and Tag go through
		/// SelectToIfcString with the database, the other entries through plain ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return IfcId.ToIfcString() + "= IFCDISCRETEACCESSORY(" +
				global::ImportIO.ToIfcString(GlobalId) + "," +
				OwnerHistory.ToIfcString() + "," +
				Name.SelectToIfcString(Database) + "," +
				Description.SelectToIfcString(Database) + "," +
				ObjectType.SelectToIfcString(Database) + "," +
				ObjectPlacement.ToIfcString() + "," +
				Representation.ToIfcString() + "," +
				Tag.SelectToIfcString(Database) + "," +
				PredefinedType.ToIfcString() + ");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// The record's own id and each reference are translated through map before the copy is
		/// built in other. GlobalId and PredefinedType hold no ids and pass over unchanged. The
		/// copy registers itself through the public constructor, so the reference is not kept.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id = IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
			Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
			Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
			new IfcDiscreteAccessory(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
		}

		/// <summary>
		/// Two records with equal content but different GUIDs pass SameContent yet fail here.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item != null && item is IfcDiscreteAccessory o)
				if (GlobalId == o.GlobalId && OwnerHistory == o.OwnerHistory)
					return SameContent(o);
			return false;
		}

		/// <summary>
		/// Reference fields are compared by id with ==, not by what they point to.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null && item is IfcDiscreteAccessory o)
				if (Name == o.Name && Description == o.Description && ObjectType == o.ObjectType && ObjectPlacement == o.ObjectPlacement && Representation == o.Representation && Tag == o.Tag)
					return PredefinedType == o.PredefinedType;
			return false;
		}

		/// <summary>
		/// Feeds the content fields into a CRC32 in a fixed order and returns hash.Inverse;
		/// changing the order or the fields changes every hash. The enum's Data tag byte is always
		/// added and its value byte only when a value is present, so an absent entry adds one byte
		/// and a set one adds two.
		/// </summary>
		private static uint ComputeContentHash(
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> tag_8,
			Entry<IfcDiscreteAccessoryTypeEnum> predefinedType_9)
		{
			var hash = new Crc32();
			ImportIO.Add(hash, name_3);
			ImportIO.Add(hash, description_4);
			ImportIO.Add(hash, objectType_5);
			ImportIO.Add(hash, objectPlacement_6);
			ImportIO.Add(hash, representation_7);
			ImportIO.Add(hash, tag_8);
			hash.Add((byte)predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value)
				hash.Add((byte)predefinedType_9.Value);

			return hash.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Same fields and order as ComputeContentHash, but each reference is hashed through
		/// ImportDeepComparison with the database and addOns instead of as a raw id.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 hash = new Crc32();
			ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
			hash.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
				hash.Add((byte)PredefinedType.Value);
			// A null addOns map or a missing entry for this id gives a null list, which is still
			// hashed as this record's add-on set.
			List<IfcId> itemAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> addOn) ? addOn : null;
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, itemAddOns, addOns, true));
			return hash.Inverse;
		}

		/// <summary>
		/// Checks the fields in DeepHash's order and returns false at the first mismatch. Each side
		/// resolves against its own database and add-on map, so the two records may live in
		/// different databases.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcDiscreteAccessory o))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, o.Database, o.ObjectType, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, o.Database, o.ObjectPlacement, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, o.Database, o.Representation, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, o.Database, o.Tag, itemAddOns))
				return false;
			if (PredefinedType != o.PredefinedType)
				return false;

			// Both add-on lists are looked up as in DeepHash, each from its own map, before they
			// are compared.
			List<IfcId> thisItemAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOn) ? thisAddOn : null;
			List<IfcId> otherItemAddOns = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> otherAddOn) ? otherAddOn : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisItemAddOns, thisAddOns, o.Database, otherItemAddOns, itemAddOns, true);
		}
	}
}
