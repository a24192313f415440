/*
 * Holds one navigation element record in an IfcDatabase: the attributes inherited from the
 * built-element base plus a PredefinedType enumeration entry. A record is made through the public
 * constructor, which hashes attributes 3–9 and then registers the record. Spawn adds a GUID check
 * and a fresh id, the text parser builds a record from split fields, and AddCopyTo re-creates it
 * in another database with remapped ids. ToString writes fields in the order the parser reads
 * them. The equality checks, the content hash and the deep hash share one attribute order, so
 * edits must keep them aligned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
#pragma warning disable CS8019, CS1591, CS1573, CS8767
namespace NotIfc.Ifc4x3Add2 {
public sealed class IfcNavigationElement : IfcBuiltElement {
		/// <summary>
		/// Assigned once in the private constructor. Hashing reads Value only when Data is
		/// DataEntry.Value, while the equality checks compare the whole entry.
		/// </summary>
		public readonly Entry<IfcNavigationElementTypeEnum> PredefinedType;
		public override IfcClassId ClassId() { return IfcClassId.IfcNavigationElement; }

		/// <summary>
		/// Hashes Name through PredefinedType, leaving out GlobalId and OwnerHistory. AddToDatabase
		/// runs only after the chained constructor has set every field.
		/// </summary>
		public IfcNavigationElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcNavigationElementTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) {
			AddToDatabase();
		}

		/// <summary>
		/// Takes a precomputed hash and does not call AddToDatabase. In this class it is reached
		/// only from the public constructor.
		/// </summary>
		private	IfcNavigationElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcNavigationElementTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {
			this.PredefinedType = predefinedType_9;
		}

		/// <summary>
		/// Throws if the GUID already maps to an id. Otherwise the id is MaxIfcId() + 1, so a
		/// maximum of 41 gives 42.
		/// </summary>
		public static IfcNavigationElement Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcNavigationElementTypeEnum> predefinedType_9) {
			if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcNavigationElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcNavigationElement(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}

		/// <summary>
		/// data[0] is skipped because the GUID is passed in already parsed. Positions 1–8 fill
		/// ownerHistory through predefinedType in ToString's order.
		/// </summary>
		public static (bool,IfcBase) TryNavigationElementFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) { bool ok = true; string txt;
			// An index beyond data.Count is read as "$", so a 6-item list leaves positions 6–8 as
			// "$". A field that fails to parse logs an error, clears ok and falls back to a Null
			// entry.
			txt = 1 < data.Count ? data[1] : "$"; if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> ownerHistory_2)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcNavigationElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + txt); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			txt = 2 < data.Count ? data[2] : "$"; if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> name_3)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcNavigationElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + txt); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			txt = 3 < data.Count ? data[3] : "$"; if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> description_4)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcNavigationElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + txt); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			txt = 4 < data.Count ? data[4] : "$"; if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> objectType_5)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcNavigationElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + txt); objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			txt = 5 < data.Count ? data[5] : "$"; if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> objectPlacement_6)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcNavigationElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + txt); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			txt = 6 < data.Count ? data[6] : "$"; if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> representation_7)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcNavigationElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + txt); representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			txt = 7 < data.Count ? data[7] : "$"; if (!ImportIO.TryFromIfcString(txt, out Entry<IfcId> tag_8)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcNavigationElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + txt); tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			// The enum fallback is a Null entry holding the NULL member. Hashing ignores the Value
			// of a Null entry, so the member has no effect on the hash.
			txt = 8 < data.Count ? data[8] : "$"; if (!ImportIO.TryFromIfcString(txt, out Entry<IfcNavigationElementTypeEnum> predefinedType_9)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcNavigationElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcNavigationElementTypeEnum> from " + txt); predefinedType_9 = new Entry<IfcNavigationElementTypeEnum>(DataEntry.Null, IfcNavigationElementTypeEnum.NULL); }
			// The record is constructed and registered even after failures. ok tells the caller
			// whether any field was defaulted.
			return (ok, new IfcNavigationElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}
		
		/// <summary>
		/// Name, Description, ObjectType and Tag are written with SelectToIfcString and the
		/// database. ObjectPlacement, Representation and the other fields use ToIfcString.
		/// </summary>
		public override string ToString()
			{ return ImportIO.ToIfcString(IfcId) + "= IFCNAVIGATIONELEMENT(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");"; }

		/// <summary>
		/// Adds nothing beyond the base class's ids, because the extra attribute is an enum.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
		foreach (var id in base.ReferencedIfcIds()) yield return id;
			yield break; }

		/// <summary>
		/// Remaps the own id and each reference attribute through map, and keeps GlobalId and
		/// PredefinedType as they are. The public constructor then hashes the copy and registers it
		/// in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) { var IfcId_copy = SharedExtensions.IfcIdCopy(IfcId, map); var OwnerHistory_copy = ImportExtensions.IfcIdCopy(OwnerHistory, map); var Name_copy = ImportExtensions.IfcIdCopy(Name, map); var Description_copy = ImportExtensions.IfcIdCopy(Description, map); var ObjectType_copy = ImportExtensions.IfcIdCopy(ObjectType, map); var ObjectPlacement_copy = ImportExtensions.IfcIdCopy(ObjectPlacement, map); var Representation_copy = ImportExtensions.IfcIdCopy(Representation, map); var Tag_copy = ImportExtensions.IfcIdCopy(Tag, map);
			new IfcNavigationElement(other, IfcId_copy, GlobalId, OwnerHistory_copy, Name_copy, Description_copy, ObjectType_copy, ObjectPlacement_copy, Representation_copy, Tag_copy, PredefinedType); }

		/// <summary>
		/// Requires matching GlobalId and OwnerHistory on top of everything SameContent compares.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			if (item == null) return false;
			if (!(item is IfcNavigationElement typedItem)) return false;
			if (this.GlobalId != typedItem.GlobalId) return false;
			if (this.OwnerHistory != typedItem.OwnerHistory) return false;
			return this.SameContent(typedItem);
		}

		/// <summary>
		/// Compares every attribute except GlobalId and OwnerHistory with entry equality, in the
		/// same order ComputeContentHash and DeepHash use.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (item is null) { return false; }
			if (!(item is IfcNavigationElement typedItem)) return false;
			if (this.Name != typedItem.Name) return false;
			if (this.Description != typedItem.Description) return false;
			if (this.ObjectType != typedItem.ObjectType) return false;
			if (this.ObjectPlacement != typedItem.ObjectPlacement) return false;
			if (this.Representation != typedItem.Representation) return false;
			if (this.Tag != typedItem.Tag) return false;
			if (this.PredefinedType != typedItem.PredefinedType) return false;
			return true;
		}

		/// <summary>
		/// Covers exactly the attributes SameContent checks. Keep both lists in step when adding or
		/// removing an attribute.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcNavigationElementTypeEnum> predefinedType_9) { var crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, objectType_5);
			ImportIO.Add(crc, objectPlacement_6);
			ImportIO.Add(crc, representation_7);
			ImportIO.Add(crc, tag_8);
			// The flag byte is always added, and the value byte only when Data is Value, so Null
			// gives 1 byte and a set value gives 2.
			crc.Add((byte)predefinedType_9.Data); if (predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value);
			return crc.Inverse; }

		/// <summary>
		/// Empty: this record is never attached to another record as an add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// Adds each attribute's deep hash in SameContent's order, then the PredefinedType bytes as
		/// in ComputeContentHash, then the hash of this record's add-on list.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) { var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
			crc.Add((byte)PredefinedType.Data); if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
			// Null when addOns is null or holds no entry for this IfcId.
			var owner = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> list_) ? list_ : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, owner, addOns, true));
			return crc.Inverse; }

		/// <summary>
		/// Follows DeepHash's order, comparing PredefinedType directly. Each side's add-on list is
		/// read from its own dictionary under its own IfcId, and the lists are compared last.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item is null) { return false; }
			if (!(item is IfcNavigationElement typedItem)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, typedItem.Database, typedItem.ObjectType, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, typedItem.Database, typedItem.ObjectPlacement, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, typedItem.Database, typedItem.Representation, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, typedItem.Database, typedItem.Tag, itemAddOns)) return false;
			if (this.PredefinedType != typedItem.PredefinedType) return false;
			var owner = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> list_) ? list_ : null;
			var other = itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out List<IfcId> list0_) ? list0_ : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, owner, thisAddOns, typedItem.Database, other, itemAddOns, true); }
	} // IfcNavigationElement
} // Ifc4x3Add2
