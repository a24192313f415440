/*
 * Represents a mechanical fastener type in an IfcDatabase. It has no attributes of its own: all
 * fields live in IfcFastenerType, and this class supplies the class id, parsing, STEP output,
 * copying, comparison and hashing for them. Construction computes a content hash first and then
 * registers the object in its database. HasPropertySets goes through the ExpressSet variants of
 * comparison and hashing everywhere, while RepresentationMaps uses the plain ones, and GlobalId
 * with OwnerHistory stay out of the content hash and SameContent.
 */
#pragma warning disable 169

using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcMechanicalFastenerType : IfcFastenerType
	{

		#region Class ID
		public override IfcClassId ClassId() => IfcClassId.IfcMechanicalFastenerType;
		#endregion
		
        #region Constructor

		/// <summary>
		/// The hash is computed from the arguments before the private constructor runs, and
		/// AddToDatabase runs only once the base has stored every attribute.
		/// </summary>
		public IfcMechanicalFastenerType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9))
		{
			AddToDatabase();
		}

		/// <summary>
		/// The body is empty because there are no fields of its own; the attributes and the
		/// precomputed hash all go to the base.
		/// </summary>
		private IfcMechanicalFastenerType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, UInt32 contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
		}

		/// <summary>
		/// Creates and registers a new type under the next id above the current maximum. For
		/// example, a MaxIfcId() of 7 gives id 8.
		/// </summary>
		public static IfcMechanicalFastenerType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9)
		{
            // A second entity with the same GlobalId is refused with an exception rather than
            // added.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcMechanicalFastenerType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcMechanicalFastenerType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9);
		}

		/// <summary>
		/// Reads attributes from already split STEP fields, skipping data[0], whose global id
		/// arrives parsed. Each field is tried independently, and any failure turns the returned
		/// flag false without stopping the rest.
		/// </summary>
		public static (bool, IfcBase) TryMechanicalFastenerTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
            string field_ownerHistory_2;
			bool success = true;
            // Missing trailing fields are read as $, the STEP unset marker, instead of indexing
            // past the end. For example, with data.Count of 6, fields 6 to 8 become $.
            field_ownerHistory_2 = data.Count>1 ? data[1] : "$";
            if (!field_ownerHistory_2.TryFromIfcString(out Entry<IfcId> ownerHistory_2)) {
                success = false; 
                Messages.Handle(Messages.Type.Error, "IfcMechanicalFastenerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + field_ownerHistory_2);
				// On failure the reference falls back to a Null entry with IfcId.Null.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); 
                }
            string field_name_3;
                field_name_3 = data.Count>2 ? data[2] : "$";
            if (!field_name_3.TryFromIfcString(out Entry<IfcId> name_3)) {
                success = false; 
                Messages.Handle(Messages.Type.Error, "IfcMechanicalFastenerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + field_name_3);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); 
                }
            string field_description_4;
                field_description_4 = data.Count>3 ? data[3] : "$";
            if (!field_description_4.TryFromIfcString(out Entry<IfcId> description_4)) {
                success = false; 
                Messages.Handle(Messages.Type.Error, "IfcMechanicalFastenerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + field_description_4);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); 
                }
            string field_applicableOccurrence_5;
                field_applicableOccurrence_5 = data.Count>4 ? data[4] : "$";
            if (!field_applicableOccurrence_5.TryFromIfcString(out Entry<IfcId> applicableOccurrence_5)) {
                success = false; 
                Messages.Handle(Messages.Type.Error, "IfcMechanicalFastenerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + field_applicableOccurrence_5);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); 
                }
            string field_hasPropertySets_6;
                field_hasPropertySets_6 = data.Count>5 ? data[5] : "$";
            if (!field_hasPropertySets_6.TryFromIfcString(out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) {
                success = false; 
                Messages.Handle(Messages.Type.Error, "IfcMechanicalFastenerType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + field_hasPropertySets_6);
				// A collection that fails to parse falls back to DataEntry.Null holding
				// ImportIO.EmptyIfcIdCollection instead of a null collection.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); 
                }
            string field_representationMaps_7;
                field_representationMaps_7 = data.Count>6 ? data[6] : "$";
            if (!field_representationMaps_7.TryFromIfcString(out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) {
                success = false; 
                Messages.Handle(Messages.Type.Error, "IfcMechanicalFastenerType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + field_representationMaps_7);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); 
                }
            string field_tag_8;
                field_tag_8 = data.Count>7 ? data[7] : "$";
            if (!field_tag_8.TryFromIfcString(out Entry<IfcId> tag_8)) {
                success = false; 
                Messages.Handle(Messages.Type.Error, "IfcMechanicalFastenerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + field_tag_8);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); 
                }
            string field_elementType_9;
                field_elementType_9 = data.Count>8 ? data[8] : "$";
            if (!field_elementType_9.TryFromIfcString(out Entry<IfcId> elementType_9)) {
                success = false; 
                Messages.Handle(Messages.Type.Error, "IfcMechanicalFastenerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + field_elementType_9);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); 
                }
			// The type is built and registered even when success is false; the flag alone reports
			// substituted fields.
			return (success, new IfcMechanicalFastenerType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9));
		}

        #endregion
        #region Write

		/// <summary>
		/// Writes one STEP instance line with attributes in the index order the parser reads. Name,
		/// Description, ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with
		/// the database; the rest use ToIfcString.
		/// </summary>
		public override string ToString()
		{
		    return ""
				+ this.IfcId.ToIfcString() + "= IFCMECHANICALFASTENERTYPE("
				+ GlobalId.ToIfcString() + ","
                + OwnerHistory.ToIfcString() + ","
                + Name.SelectToIfcString(Database) + ","
                + Description.SelectToIfcString(Database) + ","
                + ApplicableOccurrence.SelectToIfcString(Database) + ","
                + HasPropertySets.ToIfcString() + ","
                + RepresentationMaps.ToIfcString() + ","
                + Tag.SelectToIfcString(Database) + ","
                + ElementType.SelectToIfcString(Database)
				+ ");";
		}
        #endregion
		#region References
		/// <summary>
		/// No references are added beyond those the base reports.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
        #endregion
		#region Copy
		/// <summary>
		/// Copies this type into another database with each single reference and each id inside
		/// both collections rewritten through map, keeping GlobalId. The public constructor
		/// registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
            IfcId newId = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> newOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> newName_3 = Name.IfcIdCopy(map);
            Entry<IfcId> newDescription_4 = Description.IfcIdCopy(map);
            Entry<IfcId> newApplicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> newHasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> newRepresentationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> newTag_8 = Tag.IfcIdCopy(map);
            Entry<IfcId> newElementType_9 = ElementType.IfcIdCopy(map);
			new IfcMechanicalFastenerType(other, newId, GlobalId, newOwnerHistory_2, newName_3, newDescription_4, newApplicableOccurrence_5, newHasPropertySets_6, newRepresentationMaps_7, newTag_8, newElementType_9);
		}
		#endregion
		#region Compare
		/// <summary>
		/// Shallow equality is GlobalId and OwnerHistory plus everything SameContent checks.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
			if (!(item is IfcMechanicalFastenerType other)) return false;
			return GlobalId == other.GlobalId
			&& OwnerHistory == other.OwnerHistory
		 && SameContent(other);
 		}
		/// <summary>
		/// Compares the attributes covered by the content hash, without following references.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			if (!(item is IfcMechanicalFastenerType other)) return false;
			// HasPropertySets uses ContentEqualsExpressSet and RepresentationMaps uses
			// ContentEquals. These choices must match the ones in ComputeContentHash, DeepHash and
			// DeepEquals, or equal types could hash differently.
			return Name == other.Name
			&& Description == other.Description
			&& ApplicableOccurrence == other.ApplicableOccurrence
			&& HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets)
			&& RepresentationMaps.ContentEquals(other.RepresentationMaps)
			&& Tag == other.Tag
			&& ElementType == other.ElementType
		 ;
 		}
		#endregion

		#region ContentHash

		/// <summary>
		/// Hashes the same seven attributes that SameContent compares. Keep both lists and their
		/// collection handling in step.
		/// </summary>
		private static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9)
		{
			Crc32 hash = new Crc32();
			hash.Add(name_3);
			hash.Add(description_4);
			hash.Add(applicableOccurrence_5);
			// AddExpressSet is paired here with ContentEqualsExpressSet in SameContent;
			// RepresentationMaps below uses plain Add, paired with ContentEquals.
			hash.AddExpressSet(hasPropertySets_6);
			hash.Add(representationMaps_7);
			hash.Add(tag_8);
			hash.Add(elementType_9);

			return hash.Inverse;
		}

        #endregion

		#region Hash
		/// <summary>
		/// This type attaches as an add-on to no other entity.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Hashes what references and collection members resolve to in the database, then folds in
        /// the add-ons registered for this id. GlobalId and OwnerHistory are excluded.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 item = new Crc32();
			item.AddDeepHash(Database, this.Name, addOns);
			item.AddDeepHash(Database, this.Description, addOns);
			item.AddDeepHash(Database, this.ApplicableOccurrence, addOns);
			item.AddDeepHashExpressSet(Database, this.HasPropertySets, addOns);
			item.AddDeepHash(Database, this.RepresentationMaps, addOns);
			item.AddDeepHash(Database, this.Tag, addOns);
			item.AddDeepHash(Database, this.ElementType, addOns);
			// A null addOns dictionary or a missing entry for this id both pass null on.
			List<IfcId> addOns2 = (addOns!=null && addOns.TryGetValue(this.IfcId, out addOns2)) ? addOns2 : null;
			item.Add(Database.DeepHashExpressSet(addOns2, addOns, true));
			return item.Inverse;
		}
		#endregion
		#region Equals
		/// <summary>
		/// Mirrors DeepHash attribute for attribute across two databases, using the ExpressSet
		/// comparison for HasPropertySets. It returns false at the first difference and compares
		/// the add-on lists last.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item==null) return false;
			IfcMechanicalFastenerType that = item as IfcMechanicalFastenerType;
			if (that==null) return false;
			if (!Database.DeepEquals(Name, thisAddOns, that.Database, that.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, that.Database, that.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, that.Database, that.ApplicableOccurrence, itemAddOns)) return false;
			if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, that.Database, that.HasPropertySets, itemAddOns)) return false;
			if (!Database.DeepEquals(RepresentationMaps, thisAddOns, that.Database, that.RepresentationMaps, itemAddOns)) return false;
			if (!Database.DeepEquals(Tag, thisAddOns, that.Database, that.Tag, itemAddOns)) return false;
			if (!Database.DeepEquals(ElementType, thisAddOns, that.Database, that.ElementType, itemAddOns)) return false;
			List<IfcId> addOns = (thisAddOns!=null && thisAddOns.TryGetValue(this.IfcId, out addOns)) ? addOns : null;
			List<IfcId> thatAddOns;
			// Each entity's add-ons are looked up in its own dictionary by its own id.
			thatAddOns = (itemAddOns!=null && itemAddOns.TryGetValue(that.IfcId, out thatAddOns)) ? thatAddOns : null;
		 	return Database.DeepEqualsExpressSet(addOns, thisAddOns, that.Database, thatAddOns, itemAddOns, true);
			
		}
        #endregion

	}

} // end namespace NotIfc.Ifc2x3
