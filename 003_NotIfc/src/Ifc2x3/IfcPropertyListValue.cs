/*
 * Models a property whose value is an ordered list of value ids with an optional unit, stored in
 * an IfcDatabase. It exposes the list as resolved IValue objects and the unit as a bare id.
 * Objects are parsed from attribute strings, spawned with reuse of an equal existing object, or
 * copied to another database via an id map. A content hash taken at construction supports the
 * duplicate lookup, and the deep methods compare attributes through the objects they reference
 * plus any add-ons.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3 {
	/// <summary>
	/// Name and Description come from IfcSimpleProperty, and ListValues and Unit are added here;
	/// every field is read-only after construction.
	/// </summary>
	public sealed class IfcPropertyListValue : IfcSimpleProperty, IPropertyListValue {
		public readonly Entry<ReadOnlyCollection<IfcId>> ListValues;
		public readonly Entry<IfcId> Unit;
		
		public override IfcClassId ClassId() {
			return IfcClassId.IfcPropertyListValue;
		}
		
		/// <summary>
		/// Returns null unless the list entry holds a non-null collection. Otherwise it resolves
		/// each id in order, and ids whose object is not an IValue become null slots.
		/// </summary>
		public IValue[] GetData {
			get{
				if (ListValues.Data == DataEntry.Value)
				if(ListValues.Value != null){
					return ListValues.Value.Select(ifcId => Database.GetObject(ifcId) as IValue).ToArray();
				}
				return null;
			}
		}
		
		/// <summary>
		/// Gives the Null id when the unit entry holds no value, so callers get an id either way
		/// and never an Entry.
		/// </summary>
		public IfcId UnitIfcId {
			get{
				if(Unit.Data == DataEntry.Value){
					return Unit.Value;
				}
				return IfcId.Null;
			}
		}
		
		/// <summary>
		/// Hashes the arguments, delegates to the private constructor, then registers the object.
		/// </summary>
		public IfcPropertyListValue(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> listValues_3, Entry<IfcId> unit_4) : this(database, id, name_1, description_2, listValues_3, unit_4 , ComputeContentHash(name_1, description_2, listValues_3, unit_4)){
			AddToDatabase();
		}
		
		/// <summary>
		/// Leaves registration to the caller, which lets Spawn build an unregistered probe.
		/// </summary>
		private IfcPropertyListValue(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> listValues_3, Entry<IfcId> unit_4, uint contentHash) : base(database, id, name_1, description_2, contentHash){
			ListValues = listValues_3;
			Unit = unit_4;
		}
		
		public static IfcPropertyListValue Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> listValues_3, Entry<IfcId> unit_4) {
			uint contentHash = ComputeContentHash(name_1, description_2, listValues_3, unit_4);
			// The probe carries content and hash only, with no database and a Null id, and is not
			// registered.
			IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcPropertyListValue(null, IfcId.Null, name_1, description_2, listValues_3, unit_4, contentHash));
			if (existing != null) {
				// Among several equal objects, the lowest id is returned; for example, ids 30 and
				// 18 give #18.
				return (IfcPropertyListValue)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			}
			// Takes the next id after the current maximum, for example 55 after 54, and registers
			// the object explicitly.
			IfcPropertyListValue created = new IfcPropertyListValue(db, new IfcId(db.MaxIfcId()+1), name_1, description_2, listValues_3, unit_4, contentHash);
			created.AddToDatabase();
			return created;
		}
		
		/// <summary>
		/// Reads the attributes by position and uses "$" for positions beyond the list. A parse
		/// failure is logged, replaced by a Null entry and makes the flag false, but the object is
		/// still built and registered.
		/// </summary>
		public static (bool, IfcBase) TryPropertyListValueFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data) {
			string str;
			bool read = true;
			str = 0 < data.Count ? data[0] : "$";
			Entry<IfcId> name_1;
			if (!ImportIO.TryFromIfcString(str, out name_1)) {
				read = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertyListValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> description_2;
			if (!ImportIO.TryFromIfcString(str, out description_2)) {
				read = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertyListValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 2 < data.Count ? data[2] : "$";
			Entry<ReadOnlyCollection<IfcId>> listValues_3;
			// The list and the unit both use the select parser with the database, while name and
			// description use the plain parser.
			if (!ImportIO.TrySelectFromIfcString(str, database, out listValues_3)) {
				read = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertyListValue " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
				listValues_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			str = 3 < data.Count ? data[3] : "$";
			Entry<IfcId> unit_4;
			if (!ImportIO.TrySelectFromIfcString(str, database, out unit_4)) {
				read = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertyListValue " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
				unit_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			return (read, new IfcPropertyListValue(database, id, name_1, description_2, listValues_3, unit_4));
		}
		
		public override string ToString() {
			return IfcId.ToIfcString() + "= IFCPROPERTYLISTVALUE(" + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ListValues.SelectToIfcString(Database) + "," + Unit.SelectToIfcString(Database) + ");";
		}
		
		/// <summary>
		/// Yields the base class's references, then each non-null list id in order, then the unit
		/// id if it is set and non-null.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			foreach (IfcId id in base.ReferencedIfcIds()) {
				yield return id;
			}
			if (ListValues.Data == DataEntry.Value)
			if(ListValues.Value != null){
				foreach (var id2 in ListValues.Value.Where(id => !id.IsNull)) {
					yield return id2;
				}
			}
			if(Unit.Data == DataEntry.Value){
				IfcId id3 = Unit.Value;
				if(!id3.IsNull){
					yield return Unit.Value;
				}
			}
		}
		
		/// <summary>
		/// Maps its own id and all referenced ids through map; the public constructor registers the
		/// copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			IfcId retId = IfcId.IfcIdCopy(map);
			Entry<IfcId> retName_1 = Name.IfcIdCopy(map);
			Entry<IfcId> retDescription_2 = Description.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> retListValues_3 = ListValues.IfcIdCopy(map);
			Entry<IfcId> retUnit_4 = Unit.IfcIdCopy(map);
			new IfcPropertyListValue(other, retId, retName_1, retDescription_2, retListValues_3, retUnit_4);
		}
		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}
		/// <summary>
		/// Uses == for single-id entries and ContentEquals for the list, so content is compared
		/// while database and own id are not.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (item == null) {
				return false;
			}
			IfcPropertyListValue item2 = item as IfcPropertyListValue;
			if (item2 == null) {
				return false;
			}
			return Name == item2.Name && Description == item2.Description && ListValues.ContentEquals(item2.ListValues) && Unit == item2.Unit;
		}
		
		/// <summary>
		/// Hashes the attributes in a fixed order into one Crc32; equal attributes always give the
		/// same hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> listValues_3, Entry<IfcId> unit_4) {
			Crc32 contentHasher = new Crc32();
			ImportIO.Add(contentHasher, name_1);
			ImportIO.Add(contentHasher, description_2);
			ImportExtensions.Add(contentHasher, listValues_3);
			ImportIO.Add(contentHasher, unit_4);
			return contentHasher.Inverse;
		}
		/// <summary>
		/// Attaches to no other object as an add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}
		
		/// <summary>
		/// Adds each attribute's deep hash, then the hash of the add-ons under this id; with a null
		/// map or no entry, null is passed.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			Crc32 deep = new Crc32();
			ImportDeepComparison.AddDeepHash(deep, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(deep, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(deep, Database, ListValues, addOns);
			ImportDeepComparison.AddDeepHash(deep, Database, Unit, addOns);
			var addOnsToMe = addOns == null ? null : (addOns.TryGetValue(IfcId, out var a) ? a : null);
			deep.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsToMe, addOns, true));
			return deep.Inverse;
		}
		
		/// <summary>
		/// Stops with false on null, a wrong type or the first attribute that differs. Otherwise it
		/// compares the two add-on sets, each taken from its own side's dictionary by that side's
		/// id.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) {
				return false;
			}
			IfcPropertyListValue typedItem = item as IfcPropertyListValue;
			if (typedItem == null) {
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns)) {
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns)) {
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, ListValues, thisAddOns, typedItem.Database, typedItem.ListValues, itemAddOns)) {
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Unit, thisAddOns, typedItem.Database, typedItem.Unit, itemAddOns)) {
				return false;
			}
			var thisAddOnsToMe = thisAddOns == null ? null : (thisAddOns.TryGetValue(IfcId, out var a) ? a : null);
			var itemAddOnsToMe = itemAddOns == null ? null : (itemAddOns.TryGetValue(typedItem.IfcId, out var b) ? b : null);
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsToMe, thisAddOns, typedItem.Database, itemAddOnsToMe, itemAddOns, true);
		}
	}
}
