/*
 * Represents the IFC2x3 distribution element type entity inside an IfcDatabase. Instances come
 * from three paths: parsed STEP attribute strings, Spawn with a fresh id, or copying into another
 * database, and the public constructor registers each one in its database. Equality works at three
 * depths. SameData adds GlobalId and OwnerHistory to SameContent, SameContent compares the stored
 * attribute values, and DeepEquals with DeepHash follow references into the database along with
 * any add-on entities listed under this id. ToString writes the entity back as one STEP data line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Obtevia;

/// IfcDistributionElementType
// The type object from which one or more instances of IfcDistributionElement can be created.
// NOTE  This definition does not contain any information on the individual urgency or priority for maintenance or repair of the occurrence object. Individual performance data can be included using the Resource concept.
//
// HISTORY New entity in IFC2x2
// IFC4 change: reference to ProductRepresentation has been replaced by RepresentationMaps
// 
// Definition from IAI: An IfcDistributionElementType is used to define commonly shared information for occurrences of IfcDistributionElement of similar predefined function. The actual type being defined as a string within the subtype - this being supplied by the HIDC type definitions made within part 16 of ISO/IS 10303.

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// Declares no fields of its own, so every value is held by IfcElementType. This class supplies
	/// the entity-specific parsing, writing, copying, hashing and comparison.
	/// </summary>
	public class IfcDistributionElementType : IfcElementType
	{

		/// <summary>
		/// SameContent and DeepEquals compare the other object's ClassId against this exact value.
		/// A subclass instance that passes the 'as' cast is still rejected unless it reports the
		/// same id.
		/// </summary>
		public override IfcClassId ClassId() { return IfcClassId.IfcDistributionElementType; }

		/// IfcDistributionElementType
		// The type object from which one or more instances of IfcDistributionElement can be created.
		// NOTE  This definition does not contain any information on the individual urgency or priority for maintenance or repair of the occurrence object. Individual performance data can be included using the Resource concept.
		//
		// HISTORY New entity in IFC2x2
		// IFC4 change: reference to ProductRepresentation has been replaced by RepresentationMaps
		// 
		// Definition from IAI: An IfcDistributionElementType is used to define commonly shared information for occurrences of IfcDistributionElement of similar predefined function. The actual type being defined as a string within the subtype - this being supplied by the HIDC type definitions made within part 16 of ISO/IS 10303.

		public IfcDistributionElementType (IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9)
			: this(database, id, globalId_1, ownerHistory_2, name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9, ComputeContentHash(name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9))
		{ AddToDatabase(); }

		/// <summary>
		/// Takes a precomputed content hash and does not call AddToDatabase, so subclasses can
		/// supply their own hash and control registration. Only the public constructor above both
		/// hashes and registers.
		/// </summary>
		protected IfcDistributionElementType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, uint contentHash)
		: base(database,id,globalId_1,ownerHistory_2,name_3,description_4,applicableOccurrence_5,hasPropertySets_6,representationMaps_7,tag_8,elementType_9, contentHash) { }
		public static IfcDistributionElementType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9)
		{
			// Refuses a GlobalId the database already maps to an id, throwing rather than creating
			// a second entity with the same guid.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcDistributionElementType." + "Spawn : database already contains guid " + globalId_1.IfcGuid);
			// New ids are one past the current maximum: with MaxIfcId() at 41 the entity gets id
			// 42, and the public constructor then adds it to db.
			return new IfcDistributionElementType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9);
		}

		/// <summary>
		/// Parses attributes by position. data[0] is not read, since the GUID comes in as
		/// globalId_1, and data[1] through data[8] fill OwnerHistory through ElementType in
		/// constructor order. The local names run one position ahead of the parameters they fill,
		/// so reorder by index, not by name.
		/// </summary>
		public static (bool, IfcBase) TryDistributionElementTypeFromIfcString (IfcDatabase database, IfcId id, QGuid globalId_1, List<String> data)
		{
			bool success = true;
			string d;
			// A list shorter than expected yields "$", the STEP unset marker, so a truncated
			// record parses as unset attributes instead of raising an index error.
			d = (1 < data.Count ? data[1] : "$");
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(d, out name_3)) { 
				// A bad value clears success but parsing continues, so every faulty attribute gets
				// its own error message and the entity is still built.
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
				// Falls back to a null entry so the constructor always receives a value for this
				// position.
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			d = (2 < data.Count ? data[2] : "$");
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(d, out description_4)) { 
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			d = (3 < data.Count ? data[3] : "$");
			Entry<IfcId> applicableOccurrence_5;
			if (!ImportIO.TryFromIfcString(d, out applicableOccurrence_5)) { 
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			d = (4 < data.Count ? data[4] : "$");
			Entry<IfcId> name_6;
			if (!ImportIO.TryFromIfcString(d, out name_6)) { 
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
				name_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			d = (5 < data.Count ? data[5] : "$");
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_7;
			if (!ImportIO.TryFromIfcString(d, out hasPropertySets_7)) { 
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + d);
				// Collection attributes fall back to an empty id collection rather than a null
				// reference, so later enumeration and hashing have something to walk.
				hasPropertySets_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			d = (6 < data.Count ? data[6] : "$");
			Entry<ReadOnlyCollection<IfcId>> representationMaps_8;
			if (!ImportIO.TryFromIfcString(d, out representationMaps_8)) { 
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + d);
				representationMaps_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			d = (7 < data.Count ? data[7] : "$");
			Entry<IfcId> tag_9;
			if (!ImportIO.TryFromIfcString(d, out tag_9)) { 
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
				tag_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			d = (8 < data.Count ? data[8] : "$");
			Entry<IfcId> elementType_10;
			if (!ImportIO.TryFromIfcString(d, out elementType_10)) { 
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
				elementType_10 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			// Uses the public constructor, so even a partly failed parse is hashed and added to
			// the database; callers learn of failures only through the returned flag.
			return (success, new IfcDistributionElementType(database, id, globalId_1, name_3, description_4, applicableOccurrence_5, name_6, hasPropertySets_7, representationMaps_8, tag_9, elementType_10));
		}

		// data section override

		public override string ToString ()
		{
			// Name, Description, ApplicableOccurrence, Tag and ElementType go through
			// SelectToIfcString with the database, while GlobalId, OwnerHistory and the two
			// collections are written directly. The argument order must match the parser's data
			// indices so a written line reads back into the same attributes.
			return "" + ImportIO.ToIfcString(IfcId) + "= IFCDISTRIBUTIONELEMENTTYPE(" + 
				global::ImportIO.ToIfcString(GlobalId) + "," + 
				ImportIO.ToIfcString(OwnerHistory) + "," + 
				ImportIO.SelectToIfcString(Name,Database) + "," + 
				ImportIO.SelectToIfcString(Description,Database) + "," + 
				ImportIO.SelectToIfcString(ApplicableOccurrence,Database) + "," + 
				ImportIO.ToIfcString(HasPropertySets) + "," + 
				ImportIO.ToIfcString(RepresentationMaps) + "," + 
				ImportIO.SelectToIfcString(Tag,Database) + "," + 
				ImportIO.SelectToIfcString(ElementType,Database) + 
				");" ;
		}

		public override IEnumerable<IfcId> ReferencedIfcIds ()
		{
			// Adds no references beyond those the base collects.
			return base.ReferencedIfcIds();
		}

		// methods section override


		public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
		{
			// Each reference is translated through map into the other database's ids. GlobalId is
			// kept as is, so the copy carries the same guid as the source.
			var M_id = IfcId.IfcIdCopy(map);
			var M_1 = GlobalId;
			var M_2 = OwnerHistory.IfcIdCopy(map);
			var M_3 = Name.IfcIdCopy(map);
			var M_4 = Description.IfcIdCopy(map);
			var M_5 = ApplicableOccurrence.IfcIdCopy(map);
			var M_6 = HasPropertySets.IfcIdCopy(map);
			var M_7 = RepresentationMaps.IfcIdCopy(map);
			var M_8 = Tag.IfcIdCopy(map);
			var M_9 = ElementType.IfcIdCopy(map);
			// The public constructor registers the copy in other, so no reference to the new
			// instance needs to be kept.
			new IfcDistributionElementType(other, M_id, M_1, M_2, M_3, M_4, M_5, M_6, M_7, M_8, M_9);
		}
		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
			var impitem = item as IfcDistributionElementType;
			if (impitem == null) return false;
			// Identity fields are checked first, then the content comparison that matches what
			// ComputeContentHash covers.
			if (this.GlobalId != impitem.GlobalId) return false;
			if (this.OwnerHistory != impitem.OwnerHistory) return false;
			return SameContent(impitem);
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			var impitem = item as IfcDistributionElementType;
			if (impitem == null) return false;
			if (IfcClassId.IfcDistributionElementType != impitem.ClassId()) return false;
			if (this.Name != impitem.Name) return false;
			if (this.Description != impitem.Description) return false;
			if (this.ApplicableOccurrence != impitem.ApplicableOccurrence) return false;
			// HasPropertySets is compared with the ExpressSet variant and RepresentationMaps with
			// plain ContentEquals. ComputeContentHash, DeepHash and DeepEquals pair the same
			// attributes with the same variants; changing one without the others would let equal
			// content hash differently.
			if (!this.HasPropertySets.ContentEqualsExpressSet(impitem.HasPropertySets)) return false;
			if (!this.RepresentationMaps.ContentEquals(impitem.RepresentationMaps)) return false;
			if (this.Tag != impitem.Tag) return false;
			if (this.ElementType != impitem.ElementType) return false;
			return true;
		}

		/// <summary>
		/// Hashes the seven content attributes in constructor order with CRC-32. GlobalId and
		/// OwnerHistory are left out, so two entities differing only in those share a content hash.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9)
		{
			var hash = new Obtevia.Crc32();
			ImportIO.Add(hash, name_3);
			ImportIO.Add(hash, description_4);
			ImportIO.Add(hash, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(hash, hasPropertySets_6);
			ImportExtensions.Add(hash, representationMaps_7);
			ImportIO.Add(hash, tag_8);
			ImportIO.Add(hash, elementType_9);
			return hash.Inverse;
		}
		
		public override IEnumerable<IfcId> AddOnTo()
		{
			// Returns no ids, so this entity is never attached as an add-on to another.
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Obtevia.Crc32();
			// Each attribute is hashed through what it references in Database, so entities with
			// different ids but equivalent referenced content can hash alike.
			ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(hash, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, ElementType, addOns);
			// A null dictionary or a missing entry for this id gives a null add-on list, which is
			// still fed into the final hash.
			var addOnFrom = addOns != null && addOns.TryGetValue(IfcId, out var af) ? af : null;
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnFrom, addOns, true));
			return hash.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			var impitem = item as IfcDistributionElementType;
			if (impitem == null) return false;
			if (IfcClassId.IfcDistributionElementType != impitem.ClassId()) return false;
			// Attributes are compared across the two databases in the same order DeepHash feeds
			// them, keeping objects that compare equal consistent with their hashes.
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, impitem.Database, impitem.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, impitem.Database, impitem.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, impitem.Database, impitem.ApplicableOccurrence, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, impitem.Database, impitem.HasPropertySets, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, impitem.Database, impitem.RepresentationMaps, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, impitem.Database, impitem.Tag, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, impitem.Database, impitem.ElementType, itemAddOns)) return false;
			var thisAddOnFrom = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var taf) ? taf : null;
			var itemAddOnFrom = itemAddOns != null && itemAddOns.TryGetValue(impitem.IfcId, out var iaf) ? iaf : null;
			// Add-ons of both sides are compared last, with the same set-style call and flag that
			// DeepHash uses.
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnFrom, thisAddOns, impitem.Database, itemAddOnFrom, itemAddOns, true)) return false;
			return true;
		}
	}
}
