using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

/// IfcDistributionFlowElement
// An DistributionFlowElement is a physically existing element that is part of an overall flow system (aka distribution system) used for transporting medium from one location to another.
// 
// Definition from IAI: A distribution flow element is a physically existing element that conveys (guides) the medium by creating a bounded flow path. The medium being conveyed is not an integral part of this element.
// 
// NOTE  A IfcDistributionFlowElement does not have any connectivity until it's connected with another IfcDistributionFlowElement, this connectivity is available though the association of the element with a IfcFlowSegment (IfcDistributionSegments used to connect flow elements.
// 
// HISTORY  New entity in IFC2x
// NOTE IFC4 change: the direction of the medium which is flowing through the flow element has moved from the IfcDistributionFlowElement-entity to the associated IfcFlowDirectionEnum=IfcRelConnectsPortToElement. It is now a local flow definition, in IFC2x3 it was a global flow definition.

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// Concrete flow element. ClassId takes part in every equality check, so objects of different
	/// entity types never compare equal.
	/// </summary>
	public class IfcDistributionFlowElement : IfcDistributionElement
	{

		public override IfcClassId ClassId() { return IfcClassId.IfcDistributionFlowElement; }

		/// IfcDistributionFlowElement
		// An DistributionFlowElement is a physically existing element that is part of an overall flow system (aka distribution system) used for transporting medium from one location to another.
		// 
		// Definition from IAI: A distribution flow element is a physically existing element that conveys (guides) the medium by creating a bounded flow path. The medium being conveyed is not an integral part of this element.
		// 
		// NOTE  A IfcDistributionFlowElement does not have any connectivity until it's connected with another IfcDistributionFlowElement, this connectivity is available though the association of the element with a IfcFlowSegment (IfcDistributionSegments used to connect flow elements.
		// 
		// HISTORY  New entity in IFC2x
		// NOTE IFC4 change: the direction of the medium which is flowing through the flow element has moved from the IfcDistributionFlowElement-entity to the associated IfcFlowDirectionEnum=IfcRelConnectsPortToElement. It is now a local flow definition, in IFC2x3 it was a global flow definition.

		public IfcDistributionFlowElement (IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
			: this(database, id, globalId_1, ownerHistory_2, name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8, ComputeContentHash(name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8))
		{ AddToDatabase(); }

		/// <summary>
		/// Receives the hash from the caller and does not register the object. Only the public
		/// constructor adds it to the database.
		/// </summary>
		protected IfcDistributionFlowElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash)
		: base(database,id,globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8, contentHash) { }
		/// <summary>
		/// Allocates MaxIfcId + 1 as the new id and throws if the global id already exists in the
		/// database.
		/// </summary>
		public static IfcDistributionFlowElement Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcDistributionFlowElement." + "Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcDistributionFlowElement(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
		}

		/// <summary>
		/// Parses one data line of this entity. Index 0 is the global id, parsed by the caller.
		/// Missing positions default to "$". Each failed field is logged and set to an unset entry,
		/// and the method still returns an object, with success set to false.
		/// </summary>
		public static (bool, IfcBase) TryDistributionFlowElementFromIfcString (IfcDatabase database, IfcId id, QGuid globalId_1, List<String> data)
		{
			bool success = true;
			string d;
			d = (1 < data.Count ? data[1] : "$");
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(d, out name_3)) { 
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionFlowElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
				// Null fallback keeps construction possible after a logged parse error.
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			d = (2 < data.Count ? data[2] : "$");
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(d, out description_4)) { 
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionFlowElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			d = (3 < data.Count ? data[3] : "$");
			Entry<IfcId> objectType_5;
			if (!ImportIO.TryFromIfcString(d, out objectType_5)) { 
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionFlowElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			d = (4 < data.Count ? data[4] : "$");
			Entry<IfcId> name_6;
			if (!ImportIO.TryFromIfcString(d, out name_6)) { 
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionFlowElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
				name_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			d = (5 < data.Count ? data[5] : "$");
			Entry<IfcId> objectPlacement_7;
			if (!ImportIO.TryFromIfcString(d, out objectPlacement_7)) { 
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionFlowElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
				objectPlacement_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			d = (6 < data.Count ? data[6] : "$");
			Entry<IfcId> representation_8;
			if (!ImportIO.TryFromIfcString(d, out representation_8)) { 
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionFlowElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
				representation_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			d = (7 < data.Count ? data[7] : "$");
			Entry<IfcId> tag_9;
			if (!ImportIO.TryFromIfcString(d, out tag_9)) { 
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionFlowElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
				tag_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			// The object is built, and so added to the database, even when success is false.
			return (success, new IfcDistributionFlowElement(database, id, globalId_1, name_3, description_4, objectType_5, name_6, objectPlacement_7, representation_8, tag_9));
		}

		// data section override

		public override string ToString ()
		{
			// Name, Description, ObjectType and Tag are written as select values resolved through
			// the database. Placement and representation are plain references.
			return "" + ImportIO.ToIfcString(IfcId) + "= IFCDISTRIBUTIONFLOWELEMENT(" + 
				global::ImportIO.ToIfcString(GlobalId) + "," + 
				ImportIO.ToIfcString(OwnerHistory) + "," + 
				ImportIO.SelectToIfcString(Name,Database) + "," + 
				ImportIO.SelectToIfcString(Description,Database) + "," + 
				ImportIO.SelectToIfcString(ObjectType,Database) + "," + 
				ImportIO.ToIfcString(ObjectPlacement) + "," + 
				ImportIO.ToIfcString(Representation) + "," + 
				ImportIO.SelectToIfcString(Tag,Database) + 
				");" ;
		}

		/// <summary>
		/// No references beyond the base attributes.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds ()
		{
			return base.ReferencedIfcIds();
		}

		// methods section override


		public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
		{
			// All references are remapped through the map. The global id is copied unchanged, so
			// it must be new to the other database.
			var M_id = IfcId.IfcIdCopy(map);
			var M_1 = GlobalId;
			var M_2 = OwnerHistory.IfcIdCopy(map);
			var M_3 = Name.IfcIdCopy(map);
			var M_4 = Description.IfcIdCopy(map);
			var M_5 = ObjectType.IfcIdCopy(map);
			var M_6 = ObjectPlacement.IfcIdCopy(map);
			var M_7 = Representation.IfcIdCopy(map);
			var M_8 = Tag.IfcIdCopy(map);
			// The result is discarded because the constructor adds it to the other database.
			new IfcDistributionFlowElement(other, M_id, M_1, M_2, M_3, M_4, M_5, M_6, M_7, M_8);
		}
		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
			var impitem = item as IfcDistributionFlowElement;
			if (impitem == null) return false;
			// Identity fields are checked first, then content.
			if (this.GlobalId != impitem.GlobalId) return false;
			if (this.OwnerHistory != impitem.OwnerHistory) return false;
			return SameContent(impitem);
		}

		/// <summary>
		/// Value comparison of the content fields, excluding global id and owner history.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			var impitem = item as IfcDistributionFlowElement;
			if (impitem == null) return false;
			if (IfcClassId.IfcDistributionFlowElement != impitem.ClassId()) return false;
			if (this.Name != impitem.Name) return false;
			if (this.Description != impitem.Description) return false;
			if (this.ObjectType != impitem.ObjectType) return false;
			if (this.ObjectPlacement != impitem.ObjectPlacement) return false;
			if (this.Representation != impitem.Representation) return false;
			if (this.Tag != impitem.Tag) return false;
			return true;
		}

		/// <summary>
		/// Same fields and order as SameContent, so objects equal there always get the same stored
		/// hash.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
		{
			var hash = new Obtevia.Crc32();
			ImportIO.Add(hash, name_3);
			ImportIO.Add(hash, description_4);
			ImportIO.Add(hash, objectType_5);
			ImportIO.Add(hash, objectPlacement_6);
			ImportIO.Add(hash, representation_7);
			ImportIO.Add(hash, tag_8);
			return hash.Inverse;
		}
		
		/// <summary>
		/// No add-on role for this entity.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes referenced content, and must match the field list and order of DeepEquals.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
			// A missing map or a missing entry means no add-ons. Add-ons are hashed as an
			// unordered set.
			var addOnFrom = addOns != null && addOns.TryGetValue(IfcId, out var af) ? af : null;
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnFrom, addOns, true));
			return hash.Inverse;
		}

		/// <summary>
		/// Cross-database structural equality. Each side resolves references in its own database
		/// and add-on map.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			var impitem = item as IfcDistributionFlowElement;
			if (impitem == null) return false;
			if (IfcClassId.IfcDistributionFlowElement != impitem.ClassId()) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, impitem.Database, impitem.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, impitem.Database, impitem.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, impitem.Database, impitem.ObjectType, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, impitem.Database, impitem.ObjectPlacement, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, impitem.Database, impitem.Representation, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, impitem.Database, impitem.Tag, itemAddOns)) return false;
			var thisAddOnFrom = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var taf) ? taf : null;
			var itemAddOnFrom = itemAddOns != null && itemAddOns.TryGetValue(impitem.IfcId, out var iaf) ? iaf : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnFrom, thisAddOns, impitem.Database, itemAddOnFrom, itemAddOns, true)) return false;
			return true;
		}
		/// <summary>
		/// Computed on every read by scanning all relationship objects of that class. The cost
		/// grows with the model size, and nothing is cached. Only relationships whose relating
		/// element is set and equals this id are yielded.
		/// </summary>
		public IEnumerable<IfcRelFlowControlElements> HasControlElements
		{
			get
			{
				return Database.GetAllEntitiesOfType(IfcClassId.IfcRelFlowControlElements).Select(x => (IfcRelFlowControlElements)x).Where(x => (x.RelatingFlowElement.Data == DataEntry.Value && x.RelatingFlowElement.Value == IfcId));
			}
		}
	}
}
