/*
 * Holds one flow-treatment-device entity in an IfcDatabase: a GlobalId, an OwnerHistory reference
 * and six content references. New entities come from Spawn, parsed records from
 * TryFlowTreatmentDeviceFromIfcString and copies from AddCopyTo. All three build through the
 * public constructor, which hashes the content and then calls AddToDatabase. ToString emits
 * attributes in the same order the parser reads them. The content hash, SameContent, DeepHash and
 * DeepEquals all cover exactly the six content attributes, skipping GlobalId and OwnerHistory, so
 * a change to one of them needs the same change in the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcFlowTreatmentDevice : IfcDistributionFlowElement
	{
		public override IfcClassId ClassId() => IfcClassId.IfcFlowTreatmentDevice;
		/// <summary>
		/// Computes the content hash before delegating to the private constructor, so AddToDatabase
		/// in this body runs only once the base holds every value.
		/// </summary>
		public IfcFlowTreatmentDevice(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Only reached through the public constructor; it never calls AddToDatabase on its own.
		/// </summary>
		IfcFlowTreatmentDevice(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
		}
		/// <summary>
		/// Makes a new entity with a freshly chosen id; the GlobalId must not already be present in
		/// db.
		/// </summary>
		public static IfcFlowTreatmentDevice Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
		{
			// A guid that db already resolves to an id makes this throw, so two entities never
			// share a guid through this path.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new System.Exception("IfcFlowTreatmentDevice.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			// The id is db.MaxIfcId() plus one, e.g. 7 becomes 8; the public constructor then
			// calls AddToDatabase.
			IfcFlowTreatmentDevice result = new IfcFlowTreatmentDevice(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
			return result;
		}
		/// <summary>
		/// Parses the attribute strings of one record into an entity. Index 0 of data is not read;
		/// the GlobalId is supplied already parsed as globalId_1. The bool is true only when every
		/// attribute parsed, and an object is returned in both cases.
		/// </summary>
		public static (bool, IfcBase) TryFlowTreatmentDeviceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool allOk = true;
			// Items past the end of data are read as "$"; a record of 3 items leaves indices 3 to
			// 7 reading it.
			string v_1 = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(v_1, out Entry<IfcId> ownerHistory_2))
			{
				// On a parse failure it clears the overall flag, warns with the entity id and
				// offending text, and uses a null entry so parsing continues with the next
				// attribute.
				allOk = false;
				Messages.Handle(Messages.Type.Warning, "IfcFlowTreatmentDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + v_1);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string v_2 = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(v_2, out Entry<IfcId> name_3))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Warning, "IfcFlowTreatmentDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + v_2);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string v_3 = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(v_3, out Entry<IfcId> description_4))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Warning, "IfcFlowTreatmentDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + v_3);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string v_4 = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(v_4, out Entry<IfcId> objectType_5))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Warning, "IfcFlowTreatmentDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + v_4);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string v_5 = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(v_5, out Entry<IfcId> objectPlacement_6))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Warning, "IfcFlowTreatmentDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + v_5);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string v_6 = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(v_6, out Entry<IfcId> representation_7))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Warning, "IfcFlowTreatmentDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + v_6);
				representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			string v_7 = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(v_7, out Entry<IfcId> tag_8))
			{
				allOk = false;
				Messages.Handle(Messages.Type.Warning, "IfcFlowTreatmentDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + v_7);
				tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			// Every attribute now holds either a parsed value or a null entry; the public
			// constructor hashes them and calls AddToDatabase.
			IfcFlowTreatmentDevice res = new IfcFlowTreatmentDevice(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
			return (allOk, res);
		}
		/// <summary>
		/// Produces one record: entity id, the keyword, then all eight attributes in read order.
		/// Name, Description, ObjectType and Tag use SelectToIfcString with the database, and the
		/// remaining references use ToIfcString.
		/// </summary>
		public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCFLOWTREATMENTDEVICE(" +
					global::ImportIO.ToIfcString(GlobalId) + "," +
					ImportIO.ToIfcString(OwnerHistory) + "," +
					ImportIO.SelectToIfcString(Name, Database) + "," +
					ImportIO.SelectToIfcString(Description, Database) + "," +
					ImportIO.SelectToIfcString(ObjectType, Database) + "," +
					ImportIO.ToIfcString(ObjectPlacement) + "," +
					ImportIO.ToIfcString(Representation) + "," +
					ImportIO.SelectToIfcString(Tag, Database) + ");";
		/// <summary>
		/// Adds no references of its own to the base's list.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Builds a copy in other: its own id and every reference are translated through map, and
		/// GlobalId is reused as it is. Because the copy goes through the public constructor,
		/// AddToDatabase is called on it, and nothing is returned.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var cp_id = SharedExtensions.IfcIdCopy(IfcId, map);
			var cp_ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			var cp_name_3 = ImportExtensions.IfcIdCopy(Name, map);
			var cp_description_4 = ImportExtensions.IfcIdCopy(Description, map);
			var cp_objectType_5 = ImportExtensions.IfcIdCopy(ObjectType, map);
			var cp_objectPlacement_6 = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
			var cp_representation_7 = ImportExtensions.IfcIdCopy(Representation, map);
			var cp_tag_8 = ImportExtensions.IfcIdCopy(Tag, map);
			var cp = new IfcFlowTreatmentDevice(other, cp_id, GlobalId, cp_ownerHistory_2, cp_name_3, cp_description_4, cp_objectType_5, cp_objectPlacement_6, cp_representation_7, cp_tag_8);
		}

		/// <summary>
		/// Matches only another IfcFlowTreatmentDevice with equal GlobalId, equal OwnerHistory and
		/// equal content per SameContent; the nested ifs short-circuit like &amp;&amp;.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is not null && item is IfcFlowTreatmentDevice other)
			{
				if (this.GlobalId == other.GlobalId)
				if (this.OwnerHistory == other.OwnerHistory)
				if (SameContent(other)) return true;
			}
			return false;
		}

		/// <summary>
		/// Uses == on the six content attributes only, so entities with different guids or owner
		/// histories can still match. This list must stay the same as the one in
		/// ComputeContentHash, so that equal content always hashes the same.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is not null && item is IfcFlowTreatmentDevice other)
			{
				if (this.Name == other.Name)
				if (this.Description == other.Description)
				if (this.ObjectType == other.ObjectType)
				if (this.ObjectPlacement == other.ObjectPlacement)
				if (this.Representation == other.Representation)
				if (this.Tag == other.Tag) return true;
			}
			return false;
		}

		/// <summary>
		/// Folds the six content attributes into a single CRC32 in fixed order; swapping any two
		/// calls changes the resulting hash.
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

		/// <summary>
		/// Reports an empty sequence because this entity does not attach to any other.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Adds each content attribute's deep hash in the same order DeepEquals checks them, then a
		/// hash of the add-on id list stored under this entity's id.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 hashCode = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(hashCode, this.Database, this.Name, addOns);
			ImportDeepComparison.AddDeepHash(hashCode, this.Database, this.Description, addOns);
			ImportDeepComparison.AddDeepHash(hashCode, this.Database, this.ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(hashCode, this.Database, this.ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(hashCode, this.Database, this.Representation, addOns);
			ImportDeepComparison.AddDeepHash(hashCode, this.Database, this.Tag, addOns);
			// Gives null when addOns is null or has no entry for this id, so a missing map does
			// not throw.
			List<IfcId> addOns2 = addOns is not null && addOns.TryGetValue(this.IfcId, out List<IfcId> value) ? value : null;
			hashCode.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, addOns2, addOns, true));

			return hashCode.Inverse;
		}

		/// <summary>
		/// Compares content structurally, resolving each side's references in its own database and
		/// add-on map, and returns false at the first mismatch. GlobalId and OwnerHistory are left
		/// out, just as in DeepHash.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null) return false;
			if (!(item is IfcFlowTreatmentDevice other)) return false;

			if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
			// Each side's add-on list is taken from its own map under its own id; a missing map or
			// key gives null.
			List<IfcId> thisAddOns2 = thisAddOns is not null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisValue) ? thisValue : null;
			List<IfcId> itemAddOns2 = itemAddOns is not null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> itemValue) ? itemValue : null;
			return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOns2, thisAddOns, other.Database, itemAddOns2, itemAddOns, true);
		}
	}
}
