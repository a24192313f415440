/*
 * Represents a mechanical fastener held in an IfcDatabase, adding a nominal diameter and a nominal
 * length to the inherited fastener attributes. Instances come from parsed STEP fields, from Spawn
 * or from AddCopyTo, and the public constructor registers each one in its database. Those
 * attributes then drive STEP output, id remapping on copy, shallow comparison, a content hash
 * fixed at construction, and deep hashing and equality that follow references and add-ons through
 * the database. GlobalId and OwnerHistory stay out of both the content hash and SameContent, so
 * those two must keep the same attribute list.
 */
#pragma warning disable 169

using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcMechanicalFastener : IfcFastener
	{
		/// <summary>
		/// Numeric attributes are held as Entry&lt;double&gt; so each carries a DataEntry state
		/// next to its value. A failed parse stores DataEntry.Null with 0.
		/// </summary>
		public readonly Entry<double> NominalDiameter;
        public readonly Entry<double> NominalLength;

		#region Class ID
		public override IfcClassId ClassId() => IfcClassId.IfcMechanicalFastener;
		#endregion
		
        #region Constructor

		/// <summary>
		/// The content hash is computed from the arguments before the private constructor runs.
		/// AddToDatabase is called only after both numeric fields are assigned, so the object
		/// enters the database fully set up.
		/// </summary>
		public IfcMechanicalFastener(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> nominalDiameter_9, Entry<double> nominalLength_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, nominalDiameter_9, nominalLength_10, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, nominalDiameter_9, nominalLength_10))
		{
			AddToDatabase();
		}

		/// <summary>
		/// This constructor stores the two numeric fields. Every other argument, including the
		/// precomputed hash, goes to the IfcFastener base.
		/// </summary>
		private IfcMechanicalFastener(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> nominalDiameter_9, Entry<double> nominalLength_10, UInt32 contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			NominalDiameter = nominalDiameter_9;
            NominalLength = nominalLength_10;
		}

		/// <summary>
		/// Creates and registers a new entity under the next id above the current maximum. For
		/// example, if MaxIfcId() returns 41, the new entity gets 42.
		/// </summary>
		public static IfcMechanicalFastener Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> nominalDiameter_9, Entry<double> nominalLength_10)
		{
            // A GlobalId may occur only once per database, so a duplicate throws instead of
            // creating a second entity.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcMechanicalFastener.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcMechanicalFastener(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, nominalDiameter_9, nominalLength_10);
		}

		/// <summary>
		/// Reads attributes from already split STEP fields. data[0] is never read, because the
		/// global id arrives parsed as globalId_1. Each field is tried on its own, so one bad field
		/// does not stop the rest, and the returned flag turns false if any field failed.
		/// </summary>
		public static (bool, IfcBase) TryMechanicalFastenerFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
            string field_ownerHistory_2;
			bool success = true;
            // Fields past the end of a short list are read as $ (the STEP unset marker) rather
            // than indexed out of range. For example, with data.Count of 5, fields 5 to 9 all
            // become $.
            field_ownerHistory_2 = data.Count>1 ? data[1] : "$";
            if (!field_ownerHistory_2.TryFromIfcString(out Entry<IfcId> ownerHistory_2)) {
                success = false; 
                Messages.Handle(Messages.Type.Error, "IfcMechanicalFastener " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + field_ownerHistory_2);
				// On failure the reference falls back to a Null entry with IfcId.Null, so
				// construction can still go ahead.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); 
                }
            string field_name_3;
                field_name_3 = data.Count>2 ? data[2] : "$";
            if (!field_name_3.TryFromIfcString(out Entry<IfcId> name_3)) {
                success = false; 
                Messages.Handle(Messages.Type.Error, "IfcMechanicalFastener " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + field_name_3);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); 
                }
            string field_description_4;
                field_description_4 = data.Count>3 ? data[3] : "$";
            if (!field_description_4.TryFromIfcString(out Entry<IfcId> description_4)) {
                success = false; 
                Messages.Handle(Messages.Type.Error, "IfcMechanicalFastener " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + field_description_4);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); 
                }
            string field_objectType_5;
                field_objectType_5 = data.Count>4 ? data[4] : "$";
            if (!field_objectType_5.TryFromIfcString(out Entry<IfcId> objectType_5)) {
                success = false; 
                Messages.Handle(Messages.Type.Error, "IfcMechanicalFastener " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + field_objectType_5);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); 
                }
            string field_objectPlacement_6;
                field_objectPlacement_6 = data.Count>5 ? data[5] : "$";
            if (!field_objectPlacement_6.TryFromIfcString(out Entry<IfcId> objectPlacement_6)) {
                success = false; 
                Messages.Handle(Messages.Type.Error, "IfcMechanicalFastener " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + field_objectPlacement_6);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); 
                }
            string field_representation_7;
                field_representation_7 = data.Count>6 ? data[6] : "$";
            if (!field_representation_7.TryFromIfcString(out Entry<IfcId> representation_7)) {
                success = false; 
                Messages.Handle(Messages.Type.Error, "IfcMechanicalFastener " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + field_representation_7);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); 
                }
            string field_tag_8;
                field_tag_8 = data.Count>7 ? data[7] : "$";
            if (!field_tag_8.TryFromIfcString(out Entry<IfcId> tag_8)) {
                success = false; 
                Messages.Handle(Messages.Type.Error, "IfcMechanicalFastener " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + field_tag_8);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); 
                }
            string field_nominalDiameter_9;
                field_nominalDiameter_9 = data.Count>8 ? data[8] : "$";
            if (!field_nominalDiameter_9.TryFromIfcString(out Entry<double> nominalDiameter_9)) {
                success = false; 
                Messages.Handle(Messages.Type.Error, "IfcMechanicalFastener " + id.ToIfcString() + " : Cannot parse Entry<double> from " + field_nominalDiameter_9);
				// The numeric fallback is DataEntry.Null with value 0, the same as for
				// nominalLength_10 below.
				nominalDiameter_9 = new Entry<double>(DataEntry.Null, 0); 
                }
            string field_nominalLength_10;
                field_nominalLength_10 = data.Count>9 ? data[9] : "$";
            if (!field_nominalLength_10.TryFromIfcString(out Entry<double> nominalLength_10)) {
                success = false; 
                Messages.Handle(Messages.Type.Error, "IfcMechanicalFastener " + id.ToIfcString() + " : Cannot parse Entry<double> from " + field_nominalLength_10);
				nominalLength_10 = new Entry<double>(DataEntry.Null, 0); 
                }
			// The entity is built, and through the public constructor added to the database, even
			// when success is false. Callers read the flag to learn that some fields were
			// substituted.
			return (success, new IfcMechanicalFastener(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, nominalDiameter_9, nominalLength_10));
		}

        #endregion
        #region Write

		/// <summary>
		/// Writes the entity as one STEP instance line with attributes in the same order the parser
		/// reads them by index. Name, Description, ObjectType and Tag are written through
		/// SelectToIfcString with the database; the other references use ToIfcString.
		/// </summary>
		public override string ToString()
		{
		    return ""
				+ this.IfcId.ToIfcString() + "= IFCMECHANICALFASTENER("
				+ GlobalId.ToIfcString() + ","
                + OwnerHistory.ToIfcString() + ","
                + Name.SelectToIfcString(Database) + ","
                + Description.SelectToIfcString(Database) + ","
                + ObjectType.SelectToIfcString(Database) + ","
                + ObjectPlacement.ToIfcString() + ","
                + Representation.ToIfcString() + ","
                + Tag.SelectToIfcString(Database) + ","
                + NominalDiameter.ToIfcString() + ","
                + NominalLength.ToIfcString()
				+ ");";
		}
        #endregion
		#region References
		/// <summary>
		/// Only the inherited references are reported, because the two added attributes are numbers
		/// and point at no other entity.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
        #endregion
		#region Copy
		/// <summary>
		/// Rebuilds this entity inside another database with every reference rewritten through map.
		/// GlobalId and the two numbers carry over unchanged. The new instance registers itself in
		/// other through the public constructor, so nothing needs to be returned.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
            IfcId newId = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> newOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> newName_3 = Name.IfcIdCopy(map);
            Entry<IfcId> newDescription_4 = Description.IfcIdCopy(map);
            Entry<IfcId> newObjectType_5 = ObjectType.IfcIdCopy(map);
            Entry<IfcId> newObjectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> newRepresentation_7 = Representation.IfcIdCopy(map);
            Entry<IfcId> newTag_8 = Tag.IfcIdCopy(map);
			new IfcMechanicalFastener(other, newId, GlobalId, newOwnerHistory_2, newName_3, newDescription_4, newObjectType_5, newObjectPlacement_6, newRepresentation_7, newTag_8, NominalDiameter, NominalLength);
		}
		#endregion
		#region Compare
		/// <summary>
		/// Shallow equality is the identity fields GlobalId and OwnerHistory plus everything
		/// SameContent checks.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
			if (!(item is IfcMechanicalFastener other)) return false;
			return GlobalId == other.GlobalId
			&& OwnerHistory == other.OwnerHistory
		 && SameContent(other);
 		}
		/// <summary>
		/// Compares the attributes covered by the content hash, so two entities that differ only in
		/// GlobalId or OwnerHistory still match. References are compared as ids and are not
		/// followed.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			if (!(item is IfcMechanicalFastener other)) return false;
			return Name == other.Name
			&& Description == other.Description
			&& ObjectType == other.ObjectType
			&& ObjectPlacement == other.ObjectPlacement
			&& Representation == other.Representation
			&& Tag == other.Tag
			&& NominalDiameter == other.NominalDiameter
			&& NominalLength == other.NominalLength
		 ;
 		}
		#endregion

		#region ContentHash

		/// <summary>
		/// Hashes the same eight attributes that SameContent compares, in declaration order. Keep
		/// both lists in step, or two entities that compare equal could carry different content
		/// hashes.
		/// </summary>
		private static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> nominalDiameter_9, Entry<double> nominalLength_10)
		{
			Crc32 hash = new Crc32();
			hash.Add(name_3);
			hash.Add(description_4);
			hash.Add(objectType_5);
			hash.Add(objectPlacement_6);
			hash.Add(representation_7);
			hash.Add(tag_8);
			hash.Add(nominalDiameter_9);
			hash.Add(nominalLength_10);

			return hash.Inverse;
		}

        #endregion

		#region Hash
		/// <summary>
		/// This entity attaches as an add-on to no other entity.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Hashes what references resolve to in the database rather than the raw ids. The numbers
        /// are added directly and the add-ons registered for this id are folded in last. GlobalId
        /// and OwnerHistory are left out, as in the content hash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 item = new Crc32();
			item.AddDeepHash(Database, this.Name, addOns);
			item.AddDeepHash(Database, this.Description, addOns);
			item.AddDeepHash(Database, this.ObjectType, addOns);
			item.AddDeepHash(Database, this.ObjectPlacement, addOns);
			item.AddDeepHash(Database, this.Representation, addOns);
			item.AddDeepHash(Database, this.Tag, addOns);
			item.Add(this.NominalDiameter);
			item.Add(this.NominalLength);
			// addOns may be null or have no entry for this id; in both cases null is passed on.
			List<IfcId> addOns2 = (addOns!=null && addOns.TryGetValue(this.IfcId, out addOns2)) ? addOns2 : null;
			item.Add(Database.DeepHashExpressSet(addOns2, addOns, true));
			return item.Inverse;
		}
		#endregion
		#region Equals
		/// <summary>
		/// Mirrors DeepHash attribute for attribute, resolving each reference in its own database
		/// and returning false at the first difference. The two numbers are compared directly and
		/// the add-on lists of both entities last.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item==null) return false;
			IfcMechanicalFastener that = item as IfcMechanicalFastener;
			if (that==null) return false;
			if (!Database.DeepEquals(Name, thisAddOns, that.Database, that.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, that.Database, that.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(ObjectType, thisAddOns, that.Database, that.ObjectType, itemAddOns)) return false;
			if (!Database.DeepEquals(ObjectPlacement, thisAddOns, that.Database, that.ObjectPlacement, itemAddOns)) return false;
			if (!Database.DeepEquals(Representation, thisAddOns, that.Database, that.Representation, itemAddOns)) return false;
			if (!Database.DeepEquals(Tag, thisAddOns, that.Database, that.Tag, itemAddOns)) return false;
			if (NominalDiameter!=that.NominalDiameter) return false;
			if (NominalLength!=that.NominalLength) return false;
			List<IfcId> addOns = (thisAddOns!=null && thisAddOns.TryGetValue(this.IfcId, out addOns)) ? addOns : null;
			List<IfcId> thatAddOns;
			// The other entity's add-ons are looked up in its own dictionary under its own id,
			// since the two databases may number entities differently.
			thatAddOns = (itemAddOns!=null && itemAddOns.TryGetValue(that.IfcId, out thatAddOns)) ? thatAddOns : null;
		 	return Database.DeepEqualsExpressSet(addOns, thisAddOns, that.Database, thatAddOns, itemAddOns, true);
			
		}
        #endregion

	}

} // end namespace NotIfc.Ifc2x3
