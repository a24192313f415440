/*
 * Models a distribution control element held in an IfcDatabase, with placement, representation and
 * tag passed to IfcDistributionElement along with the common object attributes. The class can be
 * used directly and also subclassed. A protected constructor lets subclasses supply their own
 * content hash, and SameContent and DeepEquals require the other item's ClassId to be exactly this
 * class. Creation, parsing and copying all end in the public constructor, which hashes the content
 * and registers the object. AssignedToFlowElement adds an inverse lookup over the flow-control
 * relations in the database.
 */
using NotIfc;
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia; // Crc32, Messages

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// Neither sealed nor abstract, so it can be created directly and also extended, which is why
	/// its comparisons check ClassId explicitly.
	/// </summary>
	public  class IfcDistributionControlElement : IfcDistributionElement
	{
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcDistributionControlElement;
		}
		/// <summary>
		/// Hashes the six content attributes, leaving out GlobalId and OwnerHistory, and registers
		/// the object only after all base constructors have run.
		/// </summary>
		public IfcDistributionControlElement(
			IfcDatabase database,
			IfcId id,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> tag_8) :
		this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8)) {
			AddToDatabase();
		}

		/// <summary>
		/// Protected so that subclasses can chain to it with a hash they compute themselves; it
		/// does not call AddToDatabase.
		/// </summary>
		protected IfcDistributionControlElement(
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
			uint contentHash) :
		base(database,id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {
		}
		/// <summary>
		/// Always creates this class itself, never a subclass, under id MaxIfcId() + 1, and throws
		/// if globalId_1 is already in db.
		/// </summary>
		public static IfcDistributionControlElement Spawn(
			IfcDatabase db,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> tag_8) {

			if (db.GetIfcIdForGuid(globalId_1) != null)
				throw new Exception("IfcDistributionControlElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcDistributionControlElement(
				db, 
				new IfcId(db.MaxIfcId() + 1),
 				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				objectType_5,
				objectPlacement_6,
				representation_7,
				tag_8);
		}
		/// <summary>
		/// Reads the attribute strings from data[1] on, because the GlobalId at data[0] arrives
		/// already parsed. Each failure is logged, becomes a null entry and makes the returned bool
		/// false, but the remaining attributes are still parsed.
		/// </summary>
		public static (bool,IfcBase) TryDistributionControlElementFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
			bool result = true;
			string d;

			// An index past the end reads as "$", so with data.Count == 6 both Representation and
			// Tag are taken as "$".
			d = (1 < data.Count) ? data[1] : "$"; // OwnerHistory
			Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString(d, out ownerHistory_2)) {
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionControlElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
				ownerHistory_2 = new(DataEntry.Null, NotIfc.IfcId.Null);
			}

			d = (2 < data.Count) ? data[2] : "$"; // Name
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(d, out name_3)) {
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionControlElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
				name_3 = new(DataEntry.Null, NotIfc.IfcId.Null);
			}

			d = (3 < data.Count) ? data[3] : "$"; // Description
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(d, out description_4)) {
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionControlElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
				description_4 = new(DataEntry.Null, NotIfc.IfcId.Null);
			}

			d = (4 < data.Count) ? data[4] : "$"; // ObjectType
			Entry<IfcId> objectType_5;
			if (!ImportIO.TryFromIfcString(d, out objectType_5)) {
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionControlElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
				objectType_5 = new(DataEntry.Null, NotIfc.IfcId.Null);
			}

			d = (5 < data.Count) ? data[5] : "$"; // ObjectPlacement
			Entry<IfcId> objectPlacement_6;
			if (!ImportIO.TryFromIfcString(d, out objectPlacement_6)) {
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionControlElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
				objectPlacement_6 = new(DataEntry.Null, NotIfc.IfcId.Null);
			}

			d = (6 < data.Count) ? data[6] : "$"; // Representation
			Entry<IfcId> representation_7;
			if (!ImportIO.TryFromIfcString(d, out representation_7)) {
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionControlElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
				representation_7 = new(DataEntry.Null, NotIfc.IfcId.Null);
			}

			d = (7 < data.Count) ? data[7] : "$"; // Tag
			Entry<IfcId> tag_8;
			if (!ImportIO.TryFromIfcString(d, out tag_8)) {
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionControlElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
				tag_8 = new(DataEntry.Null, NotIfc.IfcId.Null);
			}
			// The object is built, and through the constructor added to database, whether or not
			// every attribute parsed.
			return (result, new IfcDistributionControlElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8));
		}
		/// <summary>
		/// ObjectPlacement and Representation are written straight from their entries, while Name,
		/// Description, ObjectType and Tag go through SelectToIfcString with Database.
		/// </summary>
		public override string ToString() {
			return ImportIO.ToIfcString(IfcId)
			+ "= IFCDISTRIBUTIONCONTROLELEMENT("
			+ global::ImportIO.ToIfcString(GlobalId) + ","
			+ ImportIO.ToIfcString(OwnerHistory) + "," // Entry<Ifc4x3Add2.IfcOwnerHistory>
			+ ImportIO.SelectToIfcString(Name, Database) + "," // Entry<System.String>
			+ ImportIO.SelectToIfcString(Description, Database) + "," // Entry<System.String>
			+ ImportIO.SelectToIfcString(ObjectType, Database) + "," // Entry<System.String>
			+ ImportIO.ToIfcString(ObjectPlacement) + "," // Entry<Ifc4x3Add2.IfcObjectPlacement>
			+ ImportIO.ToIfcString(Representation) + "," // Entry<Ifc4x3Add2.IfcProductRepresentation>
			+ ImportIO.SelectToIfcString(Tag, Database) // Entry<System.String>
			+");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Copies into other with its id and all six id-valued attributes translated through map,
		/// keeping GlobalId. The copy is always built as this class itself and is not returned; it
		/// reaches other only through the public constructor.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			IfcId ifcId = IfcId.IfcIdCopy(map);
		// Entry<IfcOwnerHistory>
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
		// Entry<System.String>
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
		// Entry<System.String>
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
		// Entry<System.String>
			Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
		// Entry<IfcObjectPlacement>
			Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
		// Entry<IfcProductRepresentation>
			Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
		// Entry<System.String>
			Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
			new IfcDistributionControlElement(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
		}
		/// <summary>
		/// GlobalId and OwnerHistory must match, and SameContent then decides the rest, including
		/// the exact-class test.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			if (item is null)
				return false;
			// compare data
			return (((item is IfcDistributionControlElement)
				&& (GlobalId == ((IfcDistributionControlElement)item).GlobalId)
				&& (OwnerHistory == ((IfcDistributionControlElement)item).OwnerHistory)
				// all data are equal
			)
				&& SameContent((IfcDistributionControlElement)item)
			);
		}
		public override bool SameContent(IIfcBase item) {
			if (item is null)
				return false;
			return ((item is IfcDistributionControlElement)
				&& IfcClassId.IfcDistributionControlElement == ((IfcDistributionControlElement)item).ClassId()
				&& (Name == ((IfcDistributionControlElement)item).Name)
				&& (Description == ((IfcDistributionControlElement)item).Description)
				&& (ObjectType == ((IfcDistributionControlElement)item).ObjectType)
				&& (ObjectPlacement == ((IfcDistributionControlElement)item).ObjectPlacement)
				&& (Representation == ((IfcDistributionControlElement)item).Representation)
				&& (Tag == ((IfcDistributionControlElement)item).Tag)
				// all data is equal

			);
		}
		/// <summary>
		/// CRC-32 over the six content attributes in constructor order; it must stay in step with
		/// SameContent so that equal content yields equal hashes.
		/// </summary>
		private static uint ComputeContentHash(
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> tag_8) {
			Crc32 add = new Crc32();
			ImportIO.Add(add, name_3);
			ImportIO.Add(add, description_4);
			ImportIO.Add(add, objectType_5);
			ImportIO.Add(add, objectPlacement_6);
			ImportIO.Add(add, representation_7);
			ImportIO.Add(add, tag_8);
			return add.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Hashes each content attribute through AddDeepHash against Database, then the add-ons
		/// listed for this IfcId. No ClassId is mixed in, so a subclass with the same data can hash
		/// alike, and DeepEquals is what tells them apart.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			Crc32 add = new Crc32();
			ImportDeepComparison.AddDeepHash(add, (IfcDataStorage)Database, Name, addOns );
			ImportDeepComparison.AddDeepHash(add, (IfcDataStorage)Database, Description, addOns );
			ImportDeepComparison.AddDeepHash(add, (IfcDataStorage)Database, ObjectType, addOns );
			ImportDeepComparison.AddDeepHash(add, (IfcDataStorage)Database, ObjectPlacement, addOns );
			ImportDeepComparison.AddDeepHash(add, (IfcDataStorage)Database, Representation, addOns );
			ImportDeepComparison.AddDeepHash(add, (IfcDataStorage)Database, Tag, addOns );

			// A null map or a missing entry passes null on to DeepHashExpressSet.
			List<IfcId> thisAddOns = ((addOns != null) && addOns.TryGetValue(IfcId, out var tAddOns)) ? tAddOns : null;
			add.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
		
			return add.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item is null || !(item is IfcDistributionControlElement))
				return false;
			// Rejects subclass instances before any attribute is resolved, mirroring the class
			// check in SameContent.
			if (IfcClassId.IfcDistributionControlElement != ((IfcDistributionControlElement)item).ClassId())
				return false;
			if (!Database.DeepEquals(Name, thisAddOns, ((IfcDistributionControlElement)item).Database, ((IfcDistributionControlElement)item).Name, itemAddOns))
				return false;
			if (!Database.DeepEquals(Description, thisAddOns, ((IfcDistributionControlElement)item).Database, ((IfcDistributionControlElement)item).Description, itemAddOns))
				return false;
			if (!Database.DeepEquals(ObjectType, thisAddOns, ((IfcDistributionControlElement)item).Database, ((IfcDistributionControlElement)item).ObjectType, itemAddOns))
				return false;
			if (!Database.DeepEquals(ObjectPlacement, thisAddOns, ((IfcDistributionControlElement)item).Database, ((IfcDistributionControlElement)item).ObjectPlacement, itemAddOns))
				return false;
			if (!Database.DeepEquals(Representation, thisAddOns, ((IfcDistributionControlElement)item).Database, ((IfcDistributionControlElement)item).Representation, itemAddOns))
				return false;
			if (!Database.DeepEquals(Tag, thisAddOns, ((IfcDistributionControlElement)item).Database, ((IfcDistributionControlElement)item).Tag, itemAddOns))
				return false;
					
			// Once all six attributes match, the add-on lists of both ids are compared, each
			// looked up in its own side's map.
			List<IfcId> thisIfcIdAddOns = ((thisAddOns != null) && thisAddOns.TryGetValue(IfcId, out var tAddOns)) ? tAddOns : null;
			List<IfcId> itemIfcIdAddOns = ((itemAddOns != null) && itemAddOns.TryGetValue(((IfcDistributionControlElement)item).IfcId, out var iAddOns)) ? iAddOns : null;
			if (Database.DeepEqualsExpressSet(thisIfcIdAddOns, thisAddOns, ((IfcDistributionControlElement)item).Database, itemIfcIdAddOns, itemAddOns, true) == false)
				return false;
		
			return true;
		}
		/// <summary>
		/// Inverse lookup that scans every IfcRelFlowControlElements in Database on each
		/// enumeration. It keeps those whose RelatedControlElements is set, non-null and contains
		/// this IfcId. The query is deferred, so it reflects the database as it stands when
		/// enumerated.
		/// </summary>
		public IEnumerable<IfcRelFlowControlElements> AssignedToFlowElement
		=> Database.GetAllEntitiesOfType(IfcClassId.IfcRelFlowControlElements).Select(x => (IfcRelFlowControlElements)x).Where(x => x.RelatedControlElements.Data == DataEntry.Value && x.RelatedControlElements.Value != null && x.RelatedControlElements.Value.Contains(IfcId));
	} // ENTITY IfcDistributionControlElement
}// NAMESPACE Ifc4x3Add2
