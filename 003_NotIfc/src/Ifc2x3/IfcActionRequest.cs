/*
 * Represents an IFCACTIONREQUEST record, which adds one RequestID reference to the control
 * attributes held by the base class. Spawn allocates the next free id but refuses a global id that
 * is already present. The parser rebuilds a record from its split STEP fields, with the global id
 * supplied separately. The content hash, SameContent, DeepHash and DeepEquals cover only name,
 * description, object type and RequestID, while SameData also requires an equal global id and
 * owner history. AddCopyTo maps every reference through a shared id dictionary so that the record
 * can be rebuilt in another database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3 {
	public sealed class IfcActionRequest : IfcControl {
		/// <summary>
		/// Reference to the request identifier record. It may be unset, and then ReferencedIfcIds
		/// does not report it.
		/// </summary>
		public readonly Entry<IfcId> RequestID;

		public override IfcClassId ClassId() {
			return IfcClassId.IfcActionRequest;
		}
		#region constructors

		/// <summary>
		/// The content hash is computed from the four content attributes, leaving out global id and
		/// owner history, and the object is then registered.
		/// </summary>
		public IfcActionRequest (IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> requestID_6)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, requestID_6, ComputeContentHash(name_3, description_4, objectType_5, requestID_6)) {
			AddToDatabase();
		}
			
		IfcActionRequest (IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> requestID_6, uint contentHash)
			: base (database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
		{
			RequestID = requestID_6;
		}

		/// <summary>
		/// Unlike Ifc2DCompositeCurve.Spawn, duplicates are detected only by global id, and an
		/// existing guid throws instead of returning the existing record. Otherwise the new record
		/// takes the id after the current maximum.
		/// </summary>
		public static IfcActionRequest Spawn (IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> requestID_6) {
			if(db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcActionRequest.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcActionRequest(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, requestID_6);
		}
	
	
		#endregion
		#region statics

		/// <summary>
		/// data[0] holds the global id, which arrives already parsed as globalId_1, so attribute
		/// parsing starts at index 1. With only four fields, for example, items 4 and 5 fall back
		/// to "$".
		/// </summary>
		public static (bool, IfcBase) TryActionRequestFromIfcString (IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
			var ok = true;
			var item_1 = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> ownerHistory_2 ;
			// Each failed field is logged, sets ok to false and falls back to a Null entry. One
			// bad field therefore never stops the remaining fields from being parsed or the object
			// from being built and registered.
			if(!ImportIO.TryFromIfcString(item_1, out ownerHistory_2)) {
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcActionRequest " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item_1);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var item_2 = 2 < data.Count ? data[2] : "$";
			Entry<IfcId> name_3 ;
			if(!ImportIO.TryFromIfcString(item_2, out name_3)) {
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcActionRequest " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item_2);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var item_3 = 3 < data.Count ? data[3] : "$";
			Entry<IfcId> description_4 ;
			if(!ImportIO.TryFromIfcString(item_3, out description_4)) {
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcActionRequest " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item_3);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var item_4 = 4 < data.Count ? data[4] : "$";
			Entry<IfcId> objectType_5 ;
			if(!ImportIO.TryFromIfcString(item_4, out objectType_5)) {
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcActionRequest " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item_4);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var item_5 = 5 < data.Count ? data[5] : "$";
			Entry<IfcId> requestID_6 ;
			if(!ImportIO.TryFromIfcString(item_5, out requestID_6)) {
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcActionRequest " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item_5);
				requestID_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var obj = new IfcActionRequest(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, requestID_6);
			return (ok, obj);
		}
		#endregion
		#region methods
		public override string ToString() {
			// The select-typed attributes are written with the help of the database, while the
			// global id and owner history use their own plain output.
			return this.IfcId.ToIfcString() + "= IFCACTIONREQUEST(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.SelectToIfcString(RequestID, Database) + ");";
		}
	
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			foreach(var id in base.ReferencedIfcIds()) yield return id;
			// RequestID is added to the base references only when it holds a non-null id.
			if(RequestID.Data == DataEntry.Value && !RequestID.Value.IsNull) yield return RequestID.Value;
		}
		/// <summary>
		/// The GlobalId is carried over unchanged, while every reference goes through the map. The
		/// new object registers itself in the other database.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var map_this = this.IfcId.IfcIdCopy(map);
			var map_ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var map_name_3 = Name.IfcIdCopy(map);
			var map_description_4 = Description.IfcIdCopy(map);
			var map_objectType_5 = ObjectType.IfcIdCopy(map);
			var map_requestID_6 = RequestID.IfcIdCopy(map);
			var objCopy = new IfcActionRequest(other, map_this, GlobalId, map_ownerHistory_2, map_name_3, map_description_4, map_objectType_5, map_requestID_6);
		}

		public override bool SameData(IIfcBase item) {
			// The identity fields are compared first, and content is compared only when both
			// match.
			if(item != null && item is IfcActionRequest itemTyped && GlobalId == itemTyped.GlobalId && OwnerHistory == itemTyped.OwnerHistory)
				return SameContent(itemTyped);
			return false;
		}
		public override bool SameContent (IIfcBase item) {
			if(item != null && item is IfcActionRequest itemTyped && Name == itemTyped.Name && Description == itemTyped.Description && ObjectType == itemTyped.ObjectType && RequestID == itemTyped.RequestID)
					return true;
			return false;
		}
		/// <summary>
		/// The order of the additions fixes the hash. Records that differ only in global id or
		/// owner history get equal hashes.
		/// </summary>
		static uint ComputeContentHash (Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> requestID_6) {
			var crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(objectType_5);
			crc.Add(requestID_6);
			return crc.Inverse; 
		}


		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Each reference is hashed through the database rather than by its raw id. This record's
		/// add-on list, if it has one, is hashed last.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, RequestID, addOns);
			var addsThis = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> addsThisIds) ? addsThisIds : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addsThis, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash attribute by attribute and stops at the first mismatch. The class is
		/// sealed, so the type test matches exactly this class.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if(item is null) return false;
			if(!(item is IfcActionRequest itemTyped)) return false;

			if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, itemTyped.Database, itemTyped.Name, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, itemTyped.Database, itemTyped.Description, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, itemTyped.Database, itemTyped.ObjectType, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, RequestID, thisAddOns, itemTyped.Database, itemTyped.RequestID, itemAddOns)) return false;
			var addOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOnId) ? addOnId : null;
			var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(itemTyped.IfcId, out List<IfcId> itemAddOnId) ? itemAddOnId : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, addOn, thisAddOns, itemTyped.Database, itemAddOn, itemAddOns, true);
		}
		#endregion
	}
}
