/*
 * Models a flow controller element in an IfcDatabase, using only the inherited attributes Name
 * through Tag. Unlike a sealed entity class, this class can be derived from. Its public
 * constructor computes the content hash and adds the object to the database, while the protected
 * constructor only passes a precomputed hash to the base. Objects come from parsing, Spawn or
 * AddCopyTo, and each path ends in the public constructor. Equality and hashing cover every
 * attribute except GlobalId and OwnerHistory, and both equality checks require the other object's
 * ClassId to be exactly IfcFlowController.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	using IfcIds = System.Collections.Generic.IEnumerable<IfcId>;
	
	/// <summary>
	/// IfcFlowController
	/// 
	/// NotIfc attributes:
	/// (specified)      GlobalId
	/// (specified)      OwnerHistory
	/// (optional)       Name
	/// (optional)       Description
	/// (optional)       ObjectType
	/// (specified)      ObjectPlacement
	/// (specified)      Representation
	/// (optional)       Tag
	/// </summary>
	public class IfcFlowController : IfcDistributionFlowElement
	{
		override public IfcClassId ClassId()
		{
			return IfcClassId.IfcFlowController;
			
		}

		/// <summary>
		/// Computes the hash of the six content attributes first and passes it down; AddToDatabase
		/// runs only here, after the whole chain has finished.
		/// </summary>
		public IfcFlowController(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
				: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Does not call AddToDatabase, so a subclass constructor chaining here does not get the
		/// object added through this class.
		/// </summary>
		protected IfcFlowController(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash)
				: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
		}

		public static IfcFlowController Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
		{
			// Throws before building anything when the GUID already maps to an id.
			if (db.GetIfcIdForGuid(globalId_1) != null)
				throw new System.Exception("IfcFlowController.Spawn : database already contains guid " + globalId_1.IfcGuid);

			// The new id is the current maximum plus one, e.g. 99 gives 100.
			return new IfcFlowController(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
		}

		/// <summary>
		/// Reads indexes 1 to 7 of data; index 0 is not read because GlobalId arrives already
		/// parsed. Each failure is logged, replaced by a Null entry and clears conversionSuccess,
		/// and the object is still built and added.
		/// </summary>
		public static ValueTuple<bool, IfcBase> TryFlowControllerFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string value;
			// Missing trailing attributes are read as "$" instead of indexing past the end.
			bool conversionSuccess = true;			value = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> ownerHistory_2))
			{
				conversionSuccess = false;
				Messages.Handle(Messages.Type.Error, "IfcFlowController " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}			value = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> name_3))
			{
				conversionSuccess = false;
				Messages.Handle(Messages.Type.Error, "IfcFlowController " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}			value = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> description_4))
			{
				conversionSuccess = false;
				Messages.Handle(Messages.Type.Error, "IfcFlowController " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}			value = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> objectType_5))
			{
				conversionSuccess = false;
				Messages.Handle(Messages.Type.Error, "IfcFlowController " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}			value = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> objectPlacement_6))
			{
				conversionSuccess = false;
				Messages.Handle(Messages.Type.Error, "IfcFlowController " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}			value = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> representation_7))
			{
				conversionSuccess = false;
				Messages.Handle(Messages.Type.Error, "IfcFlowController " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
				representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}			value = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> tag_8))
			{
				conversionSuccess = false;
				Messages.Handle(Messages.Type.Error, "IfcFlowController " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
				tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			// Always builds a plain IfcFlowController, never a subclass.
			return (conversionSuccess, new IfcFlowController(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8));
		}

		override public string ToString()
		{
			// Output order matches parse order; Name, Description, ObjectType and Tag go through
			// SelectToIfcString with the Database.
			return (ImportIO.ToIfcString(this.IfcId) + "= IFCFLOWCONTROLLER(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + ");");
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			 // The class has no attributes of its own, so its references are the base's.
			 return base.ReferencedIfcIds();
		}
		public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
		{
			// Every id-carrying attribute is remapped through map.
			IfcId newId = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> newOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> newName_3 = Name.IfcIdCopy(map);
			Entry<IfcId> newDescription_4 = Description.IfcIdCopy(map);
			Entry<IfcId> newObjectType_5 = ObjectType.IfcIdCopy(map);
			Entry<IfcId> newObjectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			Entry<IfcId> newRepresentation_7 = Representation.IfcIdCopy(map);
			Entry<IfcId> newTag_8 = Tag.IfcIdCopy(map);
	
			// GlobalId is kept unchanged, and the constructor adds the copy to other.
			new IfcFlowController(other, newId, GlobalId, newOwnerHistory_2, newName_3, newDescription_4, newObjectType_5, newObjectPlacement_6, newRepresentation_7, newTag_8);
		}

		public override bool SameData(IIfcBase item)
		{
			// GlobalId and OwnerHistory must match before SameContent is consulted.
			if (item != null && item is IfcFlowController other) 
			{
				if(GlobalId == other.GlobalId)
				if (OwnerHistory == other.OwnerHistory)
				{
					return SameContent(other);
				}
			}
			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item != null && item is IfcFlowController other) 
			{
				// Because is also accepts subclasses, this ClassId check rejects a subclass
				// instance; without it, a derived object with equal attributes would compare equal
				// to a plain one.
				if (IfcClassId.IfcFlowController == other.ClassId())
				if (Name == other.Name)
				if (Description == other.Description)
				if (ObjectType == other.ObjectType)
				if (ObjectPlacement == other.ObjectPlacement)
				if (Representation == other.Representation)
				if (Tag == other.Tag)
				{
					return true;
				}
			}
			return false;
		}

		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
		{
			// GlobalId and OwnerHistory are left out of the hash, matching SameContent.
			var crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(objectType_5);
			crc.Add(objectPlacement_6);
			crc.Add(representation_7);
			crc.Add(tag_8);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			// References are followed through Database with addOns, in the same order in which
			// DeepEquals compares them.
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ObjectType, addOns);
			crc.AddDeepHash(Database, ObjectPlacement, addOns);
			crc.AddDeepHash(Database, Representation, addOns);
			crc.AddDeepHash(Database, Tag, addOns);

			List<IfcId> addOns_0;
			// Add-ons stored under this IfcId, or null when the map is null or lacks the key, are
			// hashed as a set.
			var addOnsFromThis = (addOns is not null) && addOns.TryGetValue(this.IfcId, out addOns_0) ? addOns_0 : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsFromThis, addOns, true));
			return crc.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (item is IfcFlowController other) 
			{
				// Applies the same exact-class rule as SameContent.
				if (!(IfcClassId.IfcFlowController == other.ClassId())) return false;
				if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
				if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
				if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
				if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
				if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
				if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;

				List<IfcId> addOns_0;
				// Each side takes its add-ons from its own map under its own IfcId.
				var addOnsFromThis = (thisAddOns is not null) && thisAddOns.TryGetValue(this.IfcId, out addOns_0) ? addOns_0 : null;

				List<IfcId> addOns_1;
				var addOns2FromThis = (itemAddOns is not null) && itemAddOns.TryGetValue(other.IfcId, out addOns_1) ? addOns_1 : null;

				// The result is the set comparison of the two add-on lists.
				return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsFromThis, thisAddOns, other.Database, addOns2FromThis, itemAddOns, true);

			}
			return false;
		}

	}
}
