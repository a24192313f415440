/*
 * Represents an IFCACTOR record: the object attributes of the base class plus TheActor, a
 * select-typed reference that is parsed and printed with the help of the database. The class is
 * not sealed, and its protected constructor lets subtypes pass in their own content hash without
 * registering. For that reason SameContent and DeepEquals also require the other object's class id
 * to be exactly IfcActor, so a subtype never equals a plain actor. Spawn rejects a global id
 * already in the database. The IsActingUpon inverse scans every IfcRelAssignsToActor record for a
 * RelatingActor equal to this id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3 {
	public class IfcActor : IfcObject {
		/// <summary>
		/// Select-typed reference to the actor. Unset or null values are left out of
		/// ReferencedIfcIds.
		/// </summary>
		public readonly Entry<IfcId> TheActor;

		public override IfcClassId ClassId() {
			return IfcClassId.IfcActor;
		}
		#region constructors

		/// <summary>
		/// Registers the object once the protected constructor has stored the attributes. The hash
		/// leaves out global id and owner history.
		/// </summary>
		public IfcActor (IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> theActor_6)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, theActor_6, ComputeContentHash(name_3, description_4, objectType_5, theActor_6)) {
			AddToDatabase();
		}
			
		/// <summary>
		/// This constructor does not add the object to the database, so a subclass that calls it
		/// must register the object itself.
		/// </summary>
		protected IfcActor (IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> theActor_6, uint contentHash)
			: base (database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
		{
			TheActor = theActor_6;
		}

		/// <summary>
		/// A new record takes the id after the current maximum, and a duplicate global id throws
		/// instead.
		/// </summary>
		public static IfcActor Spawn (IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> theActor_6) {
			if(db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcActor.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcActor(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, theActor_6);
		}
	
	
		#endregion
		#region statics

		/// <summary>
		/// Field 0 is the global id and arrives already parsed. An absent field reads as "$". A
		/// field that fails is logged, makes ok false and becomes a Null entry, and parsing carries
		/// on.
		/// </summary>
		public static (bool, IfcBase) TryActorFromIfcString (IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
			var ok = true;
			var item_1 = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> ownerHistory_2 ;
			if(!ImportIO.TryFromIfcString(item_1, out ownerHistory_2)) {
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcActor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item_1);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var item_2 = 2 < data.Count ? data[2] : "$";
			Entry<IfcId> name_3 ;
			if(!ImportIO.TryFromIfcString(item_2, out name_3)) {
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcActor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item_2);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var item_3 = 3 < data.Count ? data[3] : "$";
			Entry<IfcId> description_4 ;
			if(!ImportIO.TryFromIfcString(item_3, out description_4)) {
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcActor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item_3);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var item_4 = 4 < data.Count ? data[4] : "$";
			Entry<IfcId> objectType_5 ;
			if(!ImportIO.TryFromIfcString(item_4, out objectType_5)) {
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcActor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item_4);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var item_5 = 5 < data.Count ? data[5] : "$";
			Entry<IfcId> theActor_6 ;
			// TheActor is a select, so it is parsed with the database and not as a plain
			// reference.
			if(!ImportIO.TrySelectFromIfcString(item_5, database, out theActor_6)) {
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcActor " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + item_5);
				theActor_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var obj = new IfcActor(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, theActor_6);
			return (ok, obj);
		}
		#endregion
		#region methods
		public override string ToString() {
			return this.IfcId.ToIfcString() + "= IFCACTOR(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.SelectToIfcString(TheActor, Database) + ");";
		}
	
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			foreach(var id in base.ReferencedIfcIds()) yield return id;
			if(TheActor.Data == DataEntry.Value && !TheActor.Value.IsNull) yield return TheActor.Value;
		}
		/// <summary>
		/// Creates an IfcActor in the other database with the same GlobalId and every reference
		/// mapped, and the new object registers itself.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var map_this = this.IfcId.IfcIdCopy(map);
			var map_ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var map_name_3 = Name.IfcIdCopy(map);
			var map_description_4 = Description.IfcIdCopy(map);
			var map_objectType_5 = ObjectType.IfcIdCopy(map);
			var map_theActor_6 = TheActor.IfcIdCopy(map);
			var objCopy = new IfcActor(other, map_this, GlobalId, map_ownerHistory_2, map_name_3, map_description_4, map_objectType_5, map_theActor_6);
		}

		public override bool SameData(IIfcBase item) {
			// Global id and owner history must match before content is compared.
			if(item != null && item is IfcActor itemTyped && GlobalId == itemTyped.GlobalId && OwnerHistory == itemTyped.OwnerHistory)
				return SameContent(itemTyped);
			return false;
		}
		public override bool SameContent (IIfcBase item) {
			// The exact class id test stops an IfcActor from matching a subtype instance that
			// passes the is test.
			if(item != null && item is IfcActor itemTyped && IfcClassId.IfcActor == itemTyped.ClassId() && Name == itemTyped.Name && Description == itemTyped.Description && ObjectType == itemTyped.ObjectType && TheActor == itemTyped.TheActor)
					return true;
			return false;
		}
		/// <summary>
		/// This method is private, so subtypes compute their own hash before they call the
		/// protected constructor.
		/// </summary>
		static uint ComputeContentHash (Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> theActor_6) {
			var crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(objectType_5);
			crc.Add(theActor_6);
			return crc.Inverse;
		}


		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// The four content references are hashed through the database, followed by this record's
		/// add-on list looked up by its id, which is null when there is none.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, TheActor, addOns);
			var addsThis = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> addsThisIds) ? addsThisIds : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addsThis, addOns, true));
			return crc.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if(item is null) return false;
			if(!(item is IfcActor itemTyped)) return false;

			// Rejects subtype instances that passed the is test above.
			if(IfcClassId.IfcActor != itemTyped.ClassId()) return false;
			if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, itemTyped.Database, itemTyped.Name, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, itemTyped.Database, itemTyped.Description, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, itemTyped.Database, itemTyped.ObjectType, itemAddOns)) return false;
			if(!ImportDeepComparison.DeepEquals(Database, TheActor, thisAddOns, itemTyped.Database, itemTyped.TheActor, itemAddOns)) return false;
			var addOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOnId) ? addOnId : null;
			var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(itemTyped.IfcId, out List<IfcId> itemAddOnId) ? itemAddOnId : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, addOn, thisAddOns, itemTyped.Database, itemAddOn, itemAddOns, true);
		}
		#endregion
		#region inverses

		/// <summary>
		/// The type scan is fetched again on every property access and filtered lazily, so its cost
		/// grows with the number of IfcRelAssignsToActor records and the results reflect the
		/// database at the time they are enumerated.
		/// </summary>
		public IEnumerable<IfcRelAssignsToActor> IsActingUpon
			=> Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssignsToActor).Select(x => (IfcRelAssignsToActor)x).Where(x => x.RelatingActor.Data == DataEntry.Value && x.RelatingActor.Value == this.IfcId);
		#endregion
	}
}
