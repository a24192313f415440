/*
 * Represents an IFC2x3 pile entity as an immutable record in an IfcDatabase, adding two enum
 * attributes to the eight attributes passed to IfcBuildingElement. New objects come from Spawn,
 * from TryPileFromIfcString for parsed STEP fields, or from AddCopyTo when copying into another
 * database. All three routes end in the public constructor, which hashes the content and then
 * registers the object. ToString writes the fields in the same order the parser reads them.
 * SameData and SameContent compare stored values, while DeepHash and DeepEquals follow references
 * through the database and include add-ons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcPile : IfcBuildingElement
	{
		/// <summary>
		/// Stored together with its DataEntry state, so an unset value stays distinct from a set
		/// one. Hashing reads the state before the value.
		/// </summary>
		public readonly Entry<IfcPileTypeEnum> PredefinedType;
		public readonly Entry<IfcPileConstructionEnum> ConstructionType;
		public override IfcClassId ClassId() { return IfcClassId.IfcPile; }

		/// <summary>
		/// ComputeContentHash runs on the arguments before the base constructor, because the hash
		/// is one of its arguments. The body calls AddToDatabase only after the private constructor
		/// has set PredefinedType and ConstructionType, so the object is complete when it is
		/// registered. Every instance built through this constructor joins database as a side
		/// effect.
		/// </summary>
		public IfcPile(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPileTypeEnum> predefinedType_9, Entry<IfcPileConstructionEnum> constructionType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, constructionType_10, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, constructionType_10))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Takes the precomputed hash and assigns the two enum fields, but registers nothing;
		/// registration is left to the public constructor's body.
		/// </summary>
		private IfcPile(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPileTypeEnum> predefinedType_9, Entry<IfcPileConstructionEnum> constructionType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			PredefinedType = predefinedType_9;
			ConstructionType = constructionType_10;
		}

		public static IfcPile Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPileTypeEnum> predefinedType_9, Entry<IfcPileConstructionEnum> constructionType_10)
		{
			// Rejects a GUID that db already holds, and does so before an id is taken or anything
			// is constructed.
			if(db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcPile.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one above the current maximum: if the largest id is 41, the pile gets
			// 42.
			return new IfcPile(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, constructionType_10);
		}

		/// <summary>
		/// Builds a pile from the split STEP argument list. Index 0 is not read here, because the
		/// GUID arrives already parsed as globalId_1. Any position at or beyond data.Count is read
		/// as "$", so a list of five strings leaves fields 5 to 9 at "$". A field that fails to
		/// parse is logged as an error, sets ok to false and is replaced by a Null entry. The pile
		/// is therefore still built and registered, and the caller must check the returned flag.
		/// </summary>
		public static (bool, IfcBase) TryPileFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string str;
			bool ok = true;
			str = 1 < data.Count ? data[1] : "$";
			if(!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcPile " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = 2 < data.Count ? data[2] : "$";
			if(!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcPile " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = 3 < data.Count ? data[3] : "$";
			if(!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcPile " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = 4 < data.Count ? data[4] : "$";
			if(!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectType_5)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcPile " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = 5 < data.Count ? data[5] : "$";
			if(!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectPlacement_6)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcPile " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = 6 < data.Count ? data[6] : "$";
			if(!ImportIO.TryFromIfcString(str, out Entry<IfcId> representation_7)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcPile " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = 7 < data.Count ? data[7] : "$";
			if(!ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcPile " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = 8 < data.Count ? data[8] : "$";
			// Enum fields fall back to their own NULL member rather than IfcId.Null.
			if(!ImportIO.TryFromIfcString(str, out Entry<IfcPileTypeEnum> predefinedType_9)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcPile " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcPileTypeEnum> from " + str); predefinedType_9 = new Entry<IfcPileTypeEnum>(DataEntry.Null, IfcPileTypeEnum.NULL); }
			str = 9 < data.Count ? data[9] : "$";
			if(!ImportIO.TryFromIfcString(str, out Entry<IfcPileConstructionEnum> constructionType_10)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcPile " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcPileConstructionEnum> from " + str); constructionType_10 = new Entry<IfcPileConstructionEnum>(DataEntry.Null, IfcPileConstructionEnum.NULL); }
			return (ok, new IfcPile(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, constructionType_10));
		}

		/// <summary>
		/// Writes one STEP line with GlobalId between the own id and OwnerHistory, followed by the
		/// fields in parse order. The four attributes written through SelectToIfcString are also
		/// given Database, unlike the plain references.
		/// </summary>
		public override string ToString()
		{
			return
			ImportIO.ToIfcString(IfcId) + "= IFCPILE(" +
			global::ImportIO.ToIfcString(GlobalId) + "," +
			ImportIO.ToIfcString(OwnerHistory) + "," +
			ImportIO.SelectToIfcString(Name, Database) + "," +
			ImportIO.SelectToIfcString(Description, Database) + "," +
			ImportIO.SelectToIfcString(ObjectType, Database) + "," +
			ImportIO.ToIfcString(ObjectPlacement) + "," +
			ImportIO.ToIfcString(Representation) + "," +
			ImportIO.SelectToIfcString(Tag, Database) + "," +
			ImportIO.ToIfcString(PredefinedType) + "," +
			ImportIO.ToIfcString(ConstructionType) + ");";
		}

		/// <summary>
		/// The two enum attributes hold no ids, so the referenced ids are exactly those of the base
		/// class.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }

		/// <summary>
		/// Rewrites the own id and every reference through map before constructing in other, while
		/// GlobalId and both enums are copied unchanged. Because the public constructor is used,
		/// the copy registers itself in other. Its content hash is recomputed from the mapped
		/// references.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var copy_id = IfcId.IfcIdCopy(map);
			var copy_1_2 = OwnerHistory.IfcIdCopy(map);
			var copy_2_3 = Name.IfcIdCopy(map);
			var copy_3_4 = Description.IfcIdCopy(map);
			var copy_4_5 = ObjectType.IfcIdCopy(map);
			var copy_5_6 = ObjectPlacement.IfcIdCopy(map);
			var copy_6_7 = Representation.IfcIdCopy(map);
			var copy_7_8 = Tag.IfcIdCopy(map);
			new IfcPile(other, copy_id, GlobalId, copy_1_2, copy_2_3, copy_3_4, copy_4_5, copy_5_6, copy_6_7, copy_7_8, PredefinedType, ConstructionType);
		}

		/// <summary>
		/// GlobalId and OwnerHistory are compared only here; every other field is left to
		/// SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
			var x = item as IfcPile;
			if (null == x) return false;
			if (GlobalId != x.GlobalId) return false;
			if (OwnerHistory != x.OwnerHistory) return false;
			return SameContent(x);
		}

		/// <summary>
		/// Compares exactly the fields that ComputeContentHash feeds into the hash. Adding a field
		/// to one of the two needs the same change in the other, or equal content could hash
		/// differently.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			var x = item as IfcPile;
			if (null == x) return false;
			if (Name != x.Name) return false;
			if (Description != x.Description) return false;
			if (ObjectType != x.ObjectType) return false;
			if (ObjectPlacement != x.ObjectPlacement) return false;
			if (Representation != x.Representation) return false;
			if (Tag != x.Tag) return false;
			if (PredefinedType != x.PredefinedType) return false;
			if (ConstructionType != x.ConstructionType) return false;
			return true;
		}

		/// <summary>
		/// GlobalId and OwnerHistory are left out, matching SameContent. Each enum adds its
		/// DataEntry byte, and adds its value byte only when that state is Value. Two unset entries
		/// therefore hash alike whatever value they carry.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPileTypeEnum> predefinedType_9, Entry<IfcPileConstructionEnum> constructionType_10)
		{
			Crc32 crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(objectType_5);
			crc.Add(objectPlacement_6);
			crc.Add(representation_7);
			crc.Add(tag_8);
			crc.Add((byte)predefinedType_9.Data); if (predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value);
			crc.Add((byte)constructionType_10.Data); if (constructionType_10.Data == DataEntry.Value) crc.Add((byte)constructionType_10.Value);
			return crc.Inverse;
		}

		/// <summary>
		/// Returns no ids, so a pile is not recorded as an add-on to any other entity.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>() ; }

		/// <summary>
		/// Hashes the referenced entities through Database rather than their raw ids, then the
		/// enums as in ComputeContentHash. It then adds the add-on list stored under this pile's
		/// IfcId; when addOns is null or has no entry, a null list is hashed. GlobalId and
		/// OwnerHistory are left out, as in SameContent.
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
			crc.Add((byte)PredefinedType.Data); if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
			crc.Add((byte)ConstructionType.Data); if (ConstructionType.Data == DataEntry.Value) crc.Add((byte)ConstructionType.Value);
			List<IfcId> addOnList = null;
			if(addOns != null && addOns.TryGetValue(IfcId, out var value)) addOnList = value;
			crc.Add(Database.DeepHashExpressSet(addOnList, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash: references are compared through the two databases and the enums
		/// directly. Each side's add-on list is then compared, looked up under that object's own
		/// IfcId in its own dictionary. The first mismatch returns false.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			var x = item as IfcPile;
			if (null == x) return false;
			if (!Database.DeepEquals(Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, x.Database, x.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(ObjectType, thisAddOns, x.Database, x.ObjectType, itemAddOns)) return false;
			if (!Database.DeepEquals(ObjectPlacement, thisAddOns, x.Database, x.ObjectPlacement, itemAddOns)) return false;
			if (!Database.DeepEquals(Representation, thisAddOns, x.Database, x.Representation, itemAddOns)) return false;
			if (!Database.DeepEquals(Tag, thisAddOns, x.Database, x.Tag, itemAddOns)) return false;
			if (PredefinedType != x.PredefinedType) return false;
			if (ConstructionType != x.ConstructionType) return false;
			List<IfcId> addOnList = null;
			if(thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var value)) addOnList = value;
			List<IfcId> addOnList2 = null;
			if(itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var value2)) addOnList2 = value2;
			if(!Database.DeepEqualsExpressSet(addOnList, thisAddOns, x.Database, addOnList2, itemAddOns, true)) return false;
			return true;
		}

	}
}
