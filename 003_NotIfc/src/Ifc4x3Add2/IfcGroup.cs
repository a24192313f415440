/*
 * Models a group object in an IfcDatabase, carrying the global id, owner history, name,
 * description and object type inherited from IfcObject. Groups are keyed by global id: Spawn
 * throws on a guid already present and never reuses an existing record. The content hash and the
 * shallow and deep comparisons cover only name, description and object type, while SameData also
 * checks global id and owner history. Two inverse properties find relationship records that point
 * at this group by scanning every record of that type on each enumeration: IsGroupedBy matches
 * RelatingGroup, and ReferencedInStructures searches non-null RelatedElements lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {
	public class IfcGroup : IfcObject, IIfcSpatialReferenceSelect {
		public override IfcClassId ClassId() { return IfcClassId.IfcGroup; }
		/// <summary>
		/// The content hash is built from name, description and object type only, so groups
		/// differing just in global id or owner history hash alike. This constructor registers the
		/// group, while the protected one lets subclasses supply their own hash and does not
		/// register.
		/// </summary>
		public IfcGroup(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, ComputeContentHash(name_3, description_4, objectType_5)) { AddToDatabase(); }
		protected IfcGroup(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash) {
		}
		
		public static IfcGroup Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5) {
			// A guid may appear once per database, so a duplicate throws instead of returning the
			// existing group. The new id is one above the current maximum.
			if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcGroup.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcGroup(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5);
		}

		/// <summary>
		/// Parsing starts at data[1] because the global id arrives already parsed as globalId_1,
		/// and positions past the list read as "$". Each failing field is logged, becomes a Null
		/// entry and clears success, yet the group is still built and registered.
		/// </summary>
		public static (bool, IfcBase) TryGroupFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
			string s;
			var success = true;
			s = (1 < data.Count ? data[1] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcGroup "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s); 
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (2 < data.Count ? data[2] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcGroup "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s); 
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (3 < data.Count ? data[3] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcGroup "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s); 
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (4 < data.Count ? data[4] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcGroup "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s); 
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			return (success, new IfcGroup(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5));
		}

		public override string ToString() {
			return ImportIO.ToIfcString(IfcId) + "= IFCGROUP(" +
				global::ImportIO.ToIfcString(GlobalId) + "," +
				ImportIO.ToIfcString(OwnerHistory) + "," +
				ImportIO.SelectToIfcString(Name, Database) + "," +
				ImportIO.SelectToIfcString(Description, Database) + "," +
				ImportIO.SelectToIfcString(ObjectType, Database) 
				+ ");";
		}

		/// <summary>
		/// A group adds no references of its own beyond the inherited ones.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() { 
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Ids are remapped through map, but GlobalId is passed unchanged, so the copy in other
		/// carries the original's guid.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var ifcIdCopy = IfcId.IfcIdCopy(map);
			var ownerHistory_2Copy = OwnerHistory.IfcIdCopy(map);
			var name_3Copy = Name.IfcIdCopy(map);
			var description_4Copy = Description.IfcIdCopy(map);
			var objectType_5Copy = ObjectType.IfcIdCopy(map);
			new IfcGroup(other, ifcIdCopy, GlobalId, ownerHistory_2Copy, name_3Copy, description_4Copy, objectType_5Copy);
		}
		/// <summary>
		/// Identity fields are checked first, then the shared content check decides.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			if (item == null) return false;
			if (!(item is IfcGroup t)) return false;
			if (GlobalId != t.GlobalId) return false;
			if (OwnerHistory != t.OwnerHistory) return false;
			return SameContent(t);
		}

		/// <summary>
		/// Simple shallow content comparison. Does not check reference values. 
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			// The type test also accepts subclasses. The class-id check below therefore makes a
			// plain IfcGroup unequal to any subclass instance with the same fields.
			if (item == null) return false;
			if (!(item is IfcGroup t)) return false;
			// IfcClassId from the actual item is compared as well  
			if (IfcClassId.IfcGroup != t.ClassId()) return false;
			if (Name != t.Name) return false;
			if (Description != t.Description) return false;
			if (ObjectType != t.ObjectType) return false;
			return true;
		}

		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5) {
			var crc32 = new Crc32();
			ImportIO.Add(crc32, name_3);
			ImportIO.Add(crc32, description_4);
			ImportIO.Add(crc32, objectType_5);
			return crc32.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		
		/// <summary>
		/// Global id and owner history are left out here as in the content hash. References are
		/// hashed by their targets, then add-ons registered for this id, with none when absent.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var crc32 = new Crc32();
			ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns); 
			ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns); 
			ImportDeepComparison.AddDeepHash(crc32, Database, ObjectType, addOns); 
			var addOnIds = (addOns != null) && addOns.TryGetValue(IfcId, out var addOnValues) ? addOnValues : null; crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));
			return crc32.Inverse; 
		}
		/// <summary>
		/// Rejects other classes as SameContent does. It then compares referenced content across
		/// both databases, and finally each side's add-on set looked up under its own id.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) return false;
			if (!(item is IfcGroup t)) return false;
			if (IfcClassId.IfcGroup != t.ClassId()) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, t.Database, t.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, t.Database, t.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, t.Database, t.ObjectType, itemAddOns)) return false;
			var addOnIds = (thisAddOns != null) && thisAddOns.TryGetValue(IfcId, out var addOnValues) ? addOnValues : null; 
			var itemAddOnIds = (itemAddOns != null) && itemAddOns.TryGetValue(t.IfcId, out var itemAddOnValues) ? itemAddOnValues : null; 
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addOnIds, thisAddOns, t.Database, itemAddOnIds, itemAddOns, true)) return false;
			return true; }
		
		/// <summary>
		/// Inverse attribute "IsGroupedBy" of type List&lt;IfcRelAssignsToGroup&gt; set by IfcRelAssignsToGroup. 
		/// </summary>
		public IEnumerable<IfcRelAssignsToGroup> IsGroupedBy { get { return Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssignsToGroup).Select(x => (IfcRelAssignsToGroup)x).Where(x => x.RelatingGroup.Data == DataEntry.Value && x.RelatingGroup.Value == IfcId); }}
		
		/// <summary>
		/// Inverse attribute "ReferencedInStructures" of type List&lt;IfcRelReferencedInSpatialStructure&gt; set by IfcRelReferencedInSpatialStructure. 
		/// </summary>
		public IEnumerable<IfcRelReferencedInSpatialStructure> ReferencedInStructures { get { return Database.GetAllEntitiesOfType(IfcClassId.IfcRelReferencedInSpatialStructure).Select(x => (IfcRelReferencedInSpatialStructure)x).Where(x => x.RelatedElements.Data == DataEntry.Value && x.RelatedElements.Value != null && x.RelatedElements.Value.Contains(IfcId)); }}
	}
}
