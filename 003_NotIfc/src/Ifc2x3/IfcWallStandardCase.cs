/*
 * Represents one IFCWALLSTANDARDCASE record held in an IfcDatabase. It builds the wall from parsed
 * STEP fields or from fresh values, writes it back as a STEP line, copies it into another
 * database, and compares or hashes it. Every public construction path computes a CRC32 content
 * hash over the six content attributes and then calls AddToDatabase, so creating an instance also
 * registers it. Equality comes at three depths: SameContent compares stored attribute values,
 * SameData also requires the same GlobalId and OwnerHistory, and DeepHash and DeepEquals follow
 * referenced entities and add-on lists through the database.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcWallStandardCase : IfcWall

	{
		public override IfcClassId ClassId() => IfcClassId.IfcWallStandardCase;

		/// <summary>
		/// The content hash is computed before chaining to the private constructor, so the base
		/// receives it at construction. The hash leaves out GlobalId and OwnerHistory, so two walls
		/// that differ only in those attributes hash alike.
		/// </summary>
		public IfcWallStandardCase(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8))
		{
			// Registration runs after the base constructor has stored every attribute, so the
			// database only sees a fully initialised wall. Every caller of this constructor,
			// including parsing and copying, adds the wall to the database.
			AddToDatabase();
		}

		/// <summary>
		/// Kept private so the content hash always comes from ComputeContentHash over the same
		/// attributes that are stored.
		/// </summary>
		private IfcWallStandardCase(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
		}

		public static IfcWallStandardCase Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
		{
			// A GUID already mapped in db throws, so no second entity with the same GlobalId is
			// created.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcWallStandardCase.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one past the current maximum: a MaxIfcId() of 41 gives #42.
			return new IfcWallStandardCase(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
		}

		/// <summary>
		/// Parses the attributes at indexes 1 to 7 of data; index 0 is not read here, because the
		/// GlobalId arrives already parsed as globalId_1. A bad field does not abort the parse. It
		/// is logged, replaced by a null Entry, and success is set false, and the wall is still
		/// built and registered, so the caller gets an object either way.
		/// </summary>
		public static (bool success, IfcBase result) TryWallStandardCaseFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			var success = true;
			// Short records are padded: if data.Count is 5, indexes 5, 6 and 7 all read as "$",
			// the STEP marker for an unset attribute.
			var field1 = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(field1, out Entry<IfcId> ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWallStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field1); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			var field2 = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(field2, out Entry<IfcId> name_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWallStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field2); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			var field3 = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(field3, out Entry<IfcId> description_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWallStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field3); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			var field4 = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(field4, out Entry<IfcId> objectType_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWallStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field4); objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			var field5 = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(field5, out Entry<IfcId> objectPlacement_6)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWallStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field5); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			var field6 = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(field6, out Entry<IfcId> representation_7)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWallStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field6); representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			var field7 = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(field7, out Entry<IfcId> tag_8)) { success = false; Messages.Handle(Messages.Type.Error, "IfcWallStandardCase " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field7); tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			// This goes through the public constructor, so even a partly failed parse adds the
			// wall to database.
			return (success, new IfcWallStandardCase(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8));
		}

		public override string ToString()
		{
			// The attribute order must match the parse indexes. Name, Description, ObjectType and
			// Tag are written through SelectToIfcString with the database, while GlobalId,
			// OwnerHistory, ObjectPlacement and Representation are written directly.
			return ImportIO.ToIfcString(IfcId) + "= IFCWALLSTANDARDCASE("
				+ global::ImportIO.ToIfcString(GlobalId) + ","
				+ ImportIO.ToIfcString(OwnerHistory) + ","
				+ ImportIO.SelectToIfcString(Name, Database) + "," 
				+ ImportIO.SelectToIfcString(Description, Database) + ","
				+ ImportIO.SelectToIfcString(ObjectType, Database) + ","
				+ ImportIO.ToIfcString(ObjectPlacement) + ","
				+ ImportIO.ToIfcString(Representation) + ","
				+ ImportIO.SelectToIfcString(Tag, Database) + ");";
		}

		/// <summary>
		/// Adds no references of its own, because every id reference is an inherited attribute
		/// already listed by the base.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds()
				;
		}

		/// <summary>
		/// Rebuilds the wall in other, with its own id and every reference translated through map.
		/// The GlobalId is kept unchanged, and the public constructor registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var copyId = IfcId.IfcIdCopy(map);
			var copyOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var copyName_3 = Name.IfcIdCopy(map);
			var copyDescription_4 = Description.IfcIdCopy(map);
			var copyObjectType_5 = ObjectType.IfcIdCopy(map);
			var copyObjectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			var copyRepresentation_7 = Representation.IfcIdCopy(map);
			var copyTag_8 = Tag.IfcIdCopy(map);
			var copy = new IfcWallStandardCase(other, copyId, GlobalId, copyOwnerHistory_2, copyName_3, copyDescription_4, copyObjectType_5, copyObjectPlacement_6, copyRepresentation_7, copyTag_8);
		}

		public override bool SameData(IIfcBase item)
		{
			if (item == null)
			{
				return false;
			}

			// Identity attributes are checked first; content is then delegated to SameContent,
			// which repeats the type check.
			if(item is IfcWallStandardCase typedItem 
				&& GlobalId == typedItem.GlobalId
				&& OwnerHistory == typedItem.OwnerHistory)
			{
				return SameContent(typedItem);
			}

			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item == null)
			{
				return false;
			}

			// Compares only the stored Entry values with ==, so it tells whether the references
			// are identical, not whether the entities they point to are equal; DeepEquals covers
			// that.
			if (item is IfcWallStandardCase typedItem
				&& Name == typedItem.Name
				&& Description == typedItem.Description
				&& ObjectType == typedItem.ObjectType
				&& ObjectPlacement == typedItem.ObjectPlacement
				&& Representation == typedItem.Representation
				&& Tag == typedItem.Tag)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// The order of the Add calls fixes the hash, so reordering them changes the content hash
		/// of every wall.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
		{
			var hash = new Crc32();
			hash.Add(name_3);
			hash.Add(description_4);
			hash.Add(objectType_5);
			hash.Add(objectPlacement_6);
			hash.Add(representation_7);
			hash.Add(tag_8);
			return hash.Inverse;
		}

		/// <summary>
		/// A standard wall is never an add-on to another entity, so it reports none.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Unlike the content hash, each attribute is hashed through Database together with addOns
		/// rather than by its stored value. The same six attributes are hashed in the same order,
		/// and the add-on list is folded in last.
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
			// Looks up the add-on list keyed by this wall's IfcId. When addOns is null or has no
			// entry, null is passed on.
			var addOns2 = (addOns != null && addOns.TryGetValue(IfcId, out var addOns3)) ? addOns3 : null;
			hash.Add(Database.DeepHashExpressSet(addOns2, addOns, true));
			return hash.Inverse;
		}

		/// <summary>
		/// Checks the same six attributes in the same order as DeepHash and stops at the first
		/// mismatch, then compares the add-on lists of both walls. GlobalId and OwnerHistory are
		/// not compared.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}

			if (!(item is IfcWallStandardCase typedItem))
			{
				return false;
			}

			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns))
			{
				return false;
			}

			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns))
			{
				return false;
			}

			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, typedItem.Database, typedItem.ObjectType, itemAddOns))
			{
				return false;
			}

			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, typedItem.Database, typedItem.ObjectPlacement, itemAddOns))
			{
				return false;
			}

			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, typedItem.Database, typedItem.Representation, itemAddOns))
			{
				return false;
			}

			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, typedItem.Database, typedItem.Tag, itemAddOns))
			{
				return false;
			}

			// Each side's add-on list is looked up in its own dictionary under its own IfcId,
			// because the two walls may sit in different databases with different ids.
			var addOns2 = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var addOns3)) ? addOns3 : null;
			var addOns4 = (itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out var addOns5)) ? addOns5 : null;
			if (!Database.DeepEqualsExpressSet(addOns2, thisAddOns, typedItem.Database, addOns4, itemAddOns, true))
			{
				return false;
			}
			return true;
		}
	}
}
