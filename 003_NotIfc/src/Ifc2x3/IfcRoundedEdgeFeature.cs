/*
 * Models a rounded edge feature entity, adding an optional Radius to the attributes of
 * IfcEdgeFeature, and supports creating, parsing, writing, copying and comparing it. The public
 * constructor builds every object: it computes a CRC-32 content hash over all attributes except
 * GlobalId and OwnerHistory and registers the object in its database. Spawn, the text parser and
 * AddCopyTo all go through that constructor. SameContent and the content hash cover the same
 * attributes. DeepHash and DeepEquals follow referenced entities and add-ons through the database,
 * and the two check the same attributes in the same order.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc2x3 {

	public sealed class IfcRoundedEdgeFeature : IfcEdgeFeature {
		public override IfcClassId ClassId()=> IfcClassId.IfcRoundedEdgeFeature;
		/// <summary>
		/// Set once in the private constructor. When parsing fails it holds a Null entry whose
		/// placeholder value is 0.
		/// </summary>
		public readonly Entry<double> Radius;	//double (optional)
		/// <summary>
		/// Computes the content hash before chaining, then registers the object with AddToDatabase,
		/// so parsed objects and copies also enter the given database. GlobalId and OwnerHistory
		/// are left out of the hash, so two features that differ only in those get the same hash.
		/// </summary>
		public IfcRoundedEdgeFeature(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> featureLength_9, Entry<double> radius_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, featureLength_9, radius_10, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, featureLength_9, radius_10)) {
			AddToDatabase();
		}
		/// <summary>
		/// Takes an already computed hash and does not register the object. Only the public
		/// constructor calls it here.
		/// </summary>
		private IfcRoundedEdgeFeature(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> featureLength_9, Entry<double> radius_10, UInt32 contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, featureLength_9, contentHash) {
			this.Radius = radius_10;
		}
		public static IfcRoundedEdgeFeature Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> featureLength_9, Entry<double> radius_10) {
			// The guid must be new to the database. A clash throws instead of returning the
			// existing object.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcRoundedEdgeFeature.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one past the current maximum; a maximum of 41 gives #42.
			return new IfcRoundedEdgeFeature(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, featureLength_9, radius_10);
		}
		/// <summary>
		/// Parsing starts at data[1] because index 0 holds the GlobalId, which arrives already
		/// parsed as globalId_1. A failed attribute is logged, replaced by a Null entry and
		/// reported as false in the result. The object is still built and added to the database, so
		/// callers must check the flag rather than expect a missing object.
		/// </summary>
		public static (bool, IfcBase) TryRoundedEdgeFeatureFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
			string s;
			bool ok = true;
			//parse attribute 1 : Entry<IfcId> OwnerHistory
			s = (1 < data.Count ? data[1] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcRoundedEdgeFeature " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			//parse attribute 2 : Entry<IfcId> Name
			s = (2 < data.Count ? data[2] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcRoundedEdgeFeature " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			//parse attribute 3 : Entry<IfcId> Description
			s = (3 < data.Count ? data[3] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcRoundedEdgeFeature " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			//parse attribute 4 : Entry<IfcId> ObjectType
			s = (4 < data.Count ? data[4] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcRoundedEdgeFeature " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			//parse attribute 5 : Entry<IfcId> ObjectPlacement
			s = (5 < data.Count ? data[5] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcRoundedEdgeFeature " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			//parse attribute 6 : Entry<IfcId> Representation
			s = (6 < data.Count ? data[6] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcRoundedEdgeFeature " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			//parse attribute 7 : Entry<IfcId> Tag
			s = (7 < data.Count ? data[7] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcRoundedEdgeFeature " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			//parse attribute 8 : Entry<double> FeatureLength
			s = (8 < data.Count ? data[8] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<double> featureLength_9)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcRoundedEdgeFeature " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
				// The numeric fallback is a Null entry with 0 as its placeholder value, which
				// ComputeContentHash then hashes like any other entry.
				featureLength_9 = new Entry<double>(DataEntry.Null,0);
			}
			//parse attribute 9 : Entry<double> Radius
			s = (9 < data.Count ? data[9] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<double> radius_10)) {
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcRoundedEdgeFeature " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s);
				radius_10 = new Entry<double>(DataEntry.Null,0);
			}
			return (ok, new IfcRoundedEdgeFeature(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, featureLength_9, radius_10));
		}
		public override string ToString() {
			// Writes attributes in the same order the parser reads them, GlobalId first, so the
			// output lines up with the parser's indices.
			string str = this.IfcId.ToIfcString() + "= IFCROUNDEDEDGEFEATURE(";
			str += global::ImportIO.ToIfcString(GlobalId) + ",";
			str += ImportIO.ToIfcString(OwnerHistory) + ",";
			// Name, Description, ObjectType and Tag are written through SelectToIfcString with the
			// database. The other attributes are written directly.
			str += ImportIO.SelectToIfcString(Name,Database) + ",";
			str += ImportIO.SelectToIfcString(Description,Database) + ",";
			str += ImportIO.SelectToIfcString(ObjectType,Database) + ",";
			str += ImportIO.ToIfcString(ObjectPlacement) + ",";
			str += ImportIO.ToIfcString(Representation) + ",";
			str += ImportIO.SelectToIfcString(Tag,Database) + ",";
			str += ImportIO.ToIfcString(FeatureLength) + ",";
			str += ImportIO.ToIfcString(Radius);
			return str + ");";
		}
		/// <summary>
		/// Radius is a number, so this entity adds no references beyond those collected by the base
		/// class.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return base.ReferencedIfcIds();
		}
		/// <summary>
		/// Maps this entity's own id and every reference through map. GlobalId, FeatureLength and
		/// Radius are kept as they are, and the public constructor registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			IfcId copyId = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> copy_OwnerHistory = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> copy_Name = Name.IfcIdCopy(map);
			Entry<IfcId> copy_Description = Description.IfcIdCopy(map);
			Entry<IfcId> copy_ObjectType = ObjectType.IfcIdCopy(map);
			Entry<IfcId> copy_ObjectPlacement = ObjectPlacement.IfcIdCopy(map);
			Entry<IfcId> copy_Representation = Representation.IfcIdCopy(map);
			Entry<IfcId> copy_Tag = Tag.IfcIdCopy(map);
			IfcRoundedEdgeFeature copy = new IfcRoundedEdgeFeature(other, copyId, GlobalId, copy_OwnerHistory, copy_Name, copy_Description, copy_ObjectType, copy_ObjectPlacement, copy_Representation, copy_Tag, FeatureLength, Radius);
		}
		/// <summary>
		/// Identity check: GlobalId and OwnerHistory must match, as well as everything SameContent
		/// compares.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			if (item == null) return false;
			if (!(item is IfcRoundedEdgeFeature other)) return false;
			if (GlobalId != other.GlobalId) return false;
			if (OwnerHistory != other.OwnerHistory) return false;
			return SameContent(other);
		}
		/// <summary>
		/// Compares exactly the attributes hashed by ComputeContentHash, so equal content also
		/// means an equal content hash. References are compared as ids and are not followed.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (item == null) return false;
			if (!(item is IfcRoundedEdgeFeature other)) return false;
			if (Name != other.Name) return false;
			if (Description != other.Description) return false;
			if (ObjectType != other.ObjectType) return false;
			if (ObjectPlacement != other.ObjectPlacement) return false;
			if (Representation != other.Representation) return false;
			if (Tag != other.Tag) return false;
			if (FeatureLength != other.FeatureLength) return false;
			if (Radius != other.Radius) return false;
			return true;
		}
		/// <summary>
		/// The order of the Add calls defines the hash, so reordering them changes the hash of
		/// every object.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<double> featureLength_9, Entry<double> radius_10) {
			Crc32 crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(objectType_5);
			crc.Add(objectPlacement_6);
			crc.Add(representation_7);
			crc.Add(tag_8);
			crc.Add(featureLength_9);
			crc.Add(radius_10);
			return crc.Inverse;
		}
		/// <summary>
		/// Empty, because this entity is never attached as an add-on to another entity.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Follows references through AddDeepHash instead of hashing their ids, so the same
		/// structure stored under different ids can hash alike. The two numbers are hashed
		/// directly. Add-ons listed under this IfcId are hashed last; if addOns is null or has no
		/// entry for this IfcId, null is passed instead.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			Crc32 crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ObjectType, addOns);
			crc.AddDeepHash(Database, ObjectPlacement, addOns);
			crc.AddDeepHash(Database, Representation, addOns);
			crc.AddDeepHash(Database, Tag, addOns);
			crc.Add(FeatureLength);
			crc.Add(Radius);
			List<IfcId> addOn = (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> addOnlist) ? addOnlist : null);
			crc.Add(Database.DeepHashExpressSet(addOn, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// Checks the attributes DeepHash uses, in the same order, resolving each side's references
		/// in its own database, then compares the two add-on sets. GlobalId and OwnerHistory are
		/// not compared, so copies with new ids can still be deep-equal.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) return false;
			if (!(item is IfcRoundedEdgeFeature other)) return false;
			if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
			if (!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
			if (!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
			if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
			if (FeatureLength != other.FeatureLength) return false;
			if (Radius != other.Radius) return false;
			List<IfcId> addOn = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOnlist) ? addOnlist : null);
			List<IfcId> thatAddOn = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> thatAddOnlist) ? thatAddOnlist : null);
			if (!Database.DeepEqualsExpressSet(addOn, thisAddOns, other.Database, thatAddOn, itemAddOns, true)) return false;
			return true;
		}
	}
}
