/*
 * Represents one distribution-element record in an IfcDatabase. It is built directly, through
 * Spawn with a fresh id, or from the attribute strings of an imported line, and each public
 * construction registers it in the database. Six attributes, Name through Tag, form the content
 * that SameContent compares and ComputeContentHash hashes; GlobalId and OwnerHistory enter only
 * SameData. DeepHash and DeepEquals follow references through the database and fold in
 * caller-supplied add-on lists, so elements in different databases can be matched by structure.
 * ToString writes the record back as one IFCDISTRIBUTIONELEMENT line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using static Obtevia.Messages;
using static NotIfc.ImportDeepComparison;
using static NotIfc.ImportExtensions;

namespace NotIfc.Ifc4x3Add2
{
	public class IfcDistributionElement : IfcElement
	{
		public override IfcClassId ClassId() { return IfcClassId.IfcDistributionElement; }

		/// <summary>
		/// Computes the content hash before the instance exists and then calls AddToDatabase. Every
		/// object made through this constructor is therefore registered in database, including
		/// those from Spawn, import and AddCopyTo.
		/// </summary>
		public IfcDistributionElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Takes an already computed hash and does not call AddToDatabase, so registration is left
		/// to the caller.
		/// </summary>
		protected IfcDistributionElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
		}

		/// <summary>
		/// Rejects a GlobalId the database already maps to an id, so a guid belongs to at most one
		/// entity. The new id is one past the current maximum: a maximum of 41 gives 42.
		/// </summary>
		public static IfcDistributionElement Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcDistributionElement.Spawn : database already contains guid " + globalId_1.IfcGuid); }
			return new IfcDistributionElement(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
		}

		/// <summary>
		/// Index 0 of data is skipped because GlobalId arrives already parsed, so OwnerHistory is
		/// data[1] and Tag is data[7]. A short list is padded with "$": with four entries,
		/// ObjectType through Tag all read as "$". A string that fails to parse is reported as an
		/// error, clears the flag and is replaced by a null entry. The element is still built and
		/// registered, so callers must check the returned flag.
		/// </summary>
		public static (bool, IfcBase) TryDistributionElementFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var correct = true;
			var str = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2)) { correct = false; Handle(Messages.Type.Error, "IfcDistributionElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } // "Attribute OwnerHistory:Entry<IfcId>:$"
			str = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3)) { correct = false; Handle(Messages.Type.Error, "IfcDistributionElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } // "Attribute Name:Entry<IfcId>:$"
			str = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4)) { correct = false; Handle(Messages.Type.Error, "IfcDistributionElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } // "Attribute Description:Entry<IfcId>:$"
			str = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectType_5)) { correct = false; Handle(Messages.Type.Error, "IfcDistributionElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } // "Attribute ObjectType:Entry<IfcId>:$"
			str = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectPlacement_6)) { correct = false; Handle(Messages.Type.Error, "IfcDistributionElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } // "Attribute ObjectPlacement:Entry<IfcId>:$"
			str = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> representation_7)) { correct = false; Handle(Messages.Type.Error, "IfcDistributionElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } // "Attribute Representation:Entry<IfcId>:$"
			str = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8)) { correct = false; Handle(Messages.Type.Error, "IfcDistributionElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } // "Attribute Tag:Entry<IfcId>:$"
			return (correct, new IfcDistributionElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8));
		}

		/// <summary>
		/// Name, Description, ObjectType and Tag are written through SelectToIfcString with the
		/// database, and the others as plain references. The eight arguments follow the order the
		/// parser reads them.
		/// </summary>
		public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCDISTRIBUTIONELEMENT(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + ");"; }

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// The element's own id and each reference are translated through map into the id space of
		/// other. GlobalId is passed unchanged, so the copy keeps the same guid, and the public
		/// constructor registers it in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
			var ownerHistory = OwnerHistory.IfcIdCopy(map);
			var name_2 = Name.IfcIdCopy(map);
			var description_3 = Description.IfcIdCopy(map);
			var objectType_4 = ObjectType.IfcIdCopy(map);
			var objectPlacement_5 = ObjectPlacement.IfcIdCopy(map);
			var representation_6 = Representation.IfcIdCopy(map);
			var tag_7 = Tag.IfcIdCopy(map);
			new IfcDistributionElement(other, id, GlobalId, ownerHistory, name_2, description_3, objectType_4, objectPlacement_5, representation_6, tag_7);
		}

		/// <summary>
		/// Holds only when identity (GlobalId, OwnerHistory) and content both match.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) { return false; }
			if (item is not IfcDistributionElement i) { return false; }
			if (GlobalId != i.GlobalId) { return false; }
			if (OwnerHistory != i.OwnerHistory) { return false; }
			return SameContent(i);
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item == null) { return false; }
			if (item is not IfcDistributionElement i) { return false; }
			// The type pattern above also admits derived classes; this narrows the match to
			// instances whose ClassId is exactly IfcDistributionElement.
			if (IfcClassId.IfcDistributionElement != i.ClassId()) { return false; }
			if (Name != i.Name) { return false; }
			if (Description != i.Description) { return false; }
			if (ObjectType != i.ObjectType) { return false; }
			if (ObjectPlacement != i.ObjectPlacement) { return false; }
			if (Representation != i.Representation) { return false; }
			if (Tag != i.Tag) { return false; }
			return true;
		}

		/// <summary>
		/// Feeds the six content attributes into a CRC32 in a fixed order and returns its Inverse.
		/// This uses the same attributes SameContent compares, and the order must stay fixed for
		/// stored hashes to remain comparable.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
		{
			var hash = new Crc32();
			ImportIO.Add(hash, name_3);
			ImportIO.Add(hash, description_4);
			ImportIO.Add(hash, objectType_5);
			ImportIO.Add(hash, objectPlacement_6);
			ImportIO.Add(hash, representation_7);
			ImportIO.Add(hash, tag_8);
			return hash.Inverse;
		}

		/// <summary>
		/// Returns no ids, so this element is attached as an add-on to nothing.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Each attribute is hashed through the database by what it refers to, not by its raw id.
		/// The add-ons recorded under this element's id are hashed as a set and added last; none
		/// are used when addOns is null or lacks the id.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 hash = new Crc32();
			hash.AddDeepHash(Database, Name, addOns);
			hash.AddDeepHash(Database, Description, addOns);
			hash.AddDeepHash(Database, ObjectType, addOns);
			hash.AddDeepHash(Database, ObjectPlacement, addOns);
			hash.AddDeepHash(Database, Representation, addOns);
			hash.AddDeepHash(Database, Tag, addOns);
			IList<IfcId> ie = (addOns != null && addOns.TryGetValue(IfcId, out var l)) ? l : null;
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, ie, addOns, true));
			return hash.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash attribute by attribute in the same order, comparing across two
		/// databases. Each side's add-on list is looked up by its own id, and a missing list is
		/// passed as null.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is not IfcDistributionElement data) { return false; }
			if (IfcClassId.IfcDistributionElement != data.ClassId()) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, data.Database, data.Name, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, data.Database, data.Description, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, data.Database, data.ObjectType, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, data.Database, data.ObjectPlacement, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, data.Database, data.Representation, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, data.Database, data.Tag, itemAddOns)) { return false; }
			IList<IfcId> ieThis = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var lThis)) ? lThis : null;
			IList<IfcId> ieItem = (itemAddOns != null && itemAddOns.TryGetValue(data.IfcId, out var lItem)) ? lItem : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, ieThis, thisAddOns, data.Database, ieItem, itemAddOns, true);
		}

		/// <summary>
		/// The ports of this distribution element
		/// </summary>
		public IEnumerable<IfcRelConnectsPortToElement> HasPorts => Database.GetAllEntitiesOfType(IfcClassId.IfcRelConnectsPortToElement).Select(x => (IfcRelConnectsPortToElement)x).Where(x => (x.RelatedElement.Data == DataEntry.Value && x.RelatedElement.Value == IfcId));
	}
}
