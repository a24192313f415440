using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// HISTORY : New entity adopted in IFC Release 2.0
	/// </summary>
	public sealed class IfcCondition : IfcGroup
	{

		/// <summary>
		/// Class id used for the IFCCONDITION record.
		/// </summary>
		public override IfcClassId ClassId() {
			return IfcClassId.IfcCondition;
		}

		/// <summary>
		/// Main constructor.
		/// </summary>
		public IfcCondition(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5) : 
				this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, ComputeContentHash(name_3, description_4, objectType_5)) {
			// Only this public constructor registers the instance; the private one leaves it out
			// of the database.
			AddToDatabase();
		}

		/// <summary>
		/// Full constructor with pre-computed content hash. Does not add to the database.
		/// </summary>
		IfcCondition(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, uint contentHash) : 
				base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash) {
		}

		//--Other constructors: Spawn---------------------------------------------------------------

		/// <summary>
		/// Defining constructor. Globally unique id (globalId) gets assigned automatically.
		/// Spawns a new IfcCondition and adds it to the database. The argument db sets the database to which the spawned instance will be added.
		/// Use Spawn instead of constructors whenever possible.
		/// </summary>
		public static IfcCondition Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5) {
			// A guid may appear only once per database, so Spawn throws on a duplicate.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) {
				throw new Exception("IfcCondition.Spawn : database already contains guid " + globalId_1.IfcGuid);
			} else {
				// The new id is one above the current maximum id.
				return new IfcCondition(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5);
			}
		}
		/// <summary>
		/// Parses the attribute list of one IFCCONDITION record, starting at index 1 because the
		/// globalId arrives already parsed. All attributes are attempted so that every parse error
		/// is reported. An instance is always built and added; the bool is false if any attribute
		/// was replaced by null.
		/// </summary>
		public static (bool, IfcBase) TryConditionFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
			bool result = true;
			// A short list is read as "$", so missing attributes become null instead of an index
			// error.
			string data_2 = (1 < data.Count) ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString(data_2, out ownerHistory_2)) {
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_2);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string data_3 = (2 < data.Count) ? data[2] : "$";
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(data_3, out name_3)) {
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_3);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string data_4 = (3 < data.Count) ? data[3] : "$";
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(data_4, out description_4)) {
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_4);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string data_5 = (4 < data.Count) ? data[4] : "$";
			Entry<IfcId> objectType_5;
			if (!ImportIO.TryFromIfcString(data_5, out objectType_5)) {
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data_5);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// The public constructor adds the instance to the database even after parse failures.
			return (result, new IfcCondition(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5));
		}

		/// <summary>
		/// Returns a string representation in the STEP format (without trailing new line).
		/// </summary>
		public override String ToString() {
			// Name, Description and ObjectType are select-typed and are written through the
			// database.
			return ImportIO.ToIfcString(IfcId)
				+ "= IFCCONDITION(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + ","
				+ ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + ");"
			;
		}

		/// <summary>
		/// Returns a collection of all IfcIds of IfcBase instances that are directly referenced from this instance.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			// No attributes of its own, so the base references are complete.
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Adds a copy of this instance to another database.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			// References and this instance's own id are translated through map into the other
			// database's ids; GlobalId is copied as it is.
			IfcId id = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
			new IfcCondition(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5);
		}

		/// <summary>
		/// Returns true if this instance has all attributes equal to another instance's attributes.
		/// Two instances are same data if they have the same globalId and ownerHistory. Such instances are supposed to be identical.
		/// Assumes that item is in a different database, so IfcIds are not compared.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			if (item != null) {
				IfcCondition i = item as IfcCondition;
				if (i != null) {
					// Takes SameContent and also requires the same GlobalId and OwnerHistory.
					return (
						(GlobalId == i.GlobalId)
						&& (OwnerHistory == i.OwnerHistory)
						&& SameContent(i)
					);
				}
			}
			return false;
		}

		/// <summary>
		/// Returns true if this instance has all attributes equal to another instance's attributes.
		/// Two instances are same content if all other attributes are same but globalId and ownerHistory are different.
		/// Assumes that item is in a different database, so IfcIds are not compared.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (item != null) {
				IfcCondition i = item as IfcCondition;
				if (i != null) {
					return (
						(Name == i.Name)
						&& (Description == i.Description)
						&& (ObjectType == i.ObjectType)
					);
				}
			}
			return false;
		}

		/// <summary>
		/// GlobalId and OwnerHistory are left out so the hash matches SameContent; the order of the
		/// Add calls determines the result.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5) {
			Crc32 crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, objectType_5);
			return crc.Inverse;
		}

		/// <summary>
		/// Only for geometrical nodes, e.g. IfcPolyLoop. Otherwise returns an empty enumerable.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Computes a uint Crc32 which should be same for identical instances.Two instances with same DeepHash are assumed to be identical.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			Crc32 crc = new Crc32();
			// References are hashed by following them through Database, so ids specific to one
			// database do not affect the result.
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
			// Add-ons registered for this id are hashed as a set; if there are none, null is
			// passed on.
			List<IfcId> otherIds = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> oi)) ? oi : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, otherIds, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Returns true if this instance would produce the same Obtevia for Building Geometry as the argument instance.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) return false;
			IfcCondition go = item as IfcCondition;
			if (go == null) return false;
			// Same attributes as DeepHash, in the same order; returns at the first difference.
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, go.Database, go.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, go.Database, go.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, go.Database, go.ObjectType, itemAddOns)) return false;
			List<IfcId> otherIds = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> oi)) ? oi : null;
			// Each side's add-ons are looked up by its own id in its own dictionary.
			List<IfcId> itemOtherIds = (itemAddOns != null && itemAddOns.TryGetValue(go.IfcId, out List<IfcId> ooi)) ? ooi : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, otherIds, thisAddOns, go.Database, itemOtherIds, itemAddOns, true)) return false;
			return true;
		}
	}
}
