/*
 * Models a named enumeration: a list of allowed value ids and an optional unit, kept in an
 * IfcDatabase. Instances are parsed from attribute strings, spawned with reuse of an equal
 * existing object, or copied to another database through an id map. The constructor path that
 * registers an object is the public constructor or an explicit AddToDatabase after the private
 * one. The content hash computed at construction drives Spawn's duplicate lookup, while the deep
 * methods compare through referenced objects and add-ons.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3 {
	/// <summary>
	/// Derives straight from IfcBase, so Name is held here rather than inherited, and all three
	/// fields are fixed at construction.
	/// </summary>
	public sealed class IfcPropertyEnumeration : IfcBase {
		public readonly Entry<IfcId> Name;
		public readonly Entry<ReadOnlyCollection<IfcId>> EnumerationValues;
		public readonly Entry<IfcId> Unit;
		
		public override IfcClassId ClassId() {
			return IfcClassId.IfcPropertyEnumeration;
		}
		
		/// <summary>
		/// Hashes the arguments first, then registers the new object with its database.
		/// </summary>
		public IfcPropertyEnumeration(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> enumerationValues_2, Entry<IfcId> unit_3) : this(database, id, name_1, enumerationValues_2, unit_3 , ComputeContentHash(name_1, enumerationValues_2, unit_3)){
			AddToDatabase();
		}
		
		/// <summary>
		/// Builds the object without registering it; Spawn relies on this for its probe.
		/// </summary>
		private IfcPropertyEnumeration(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> enumerationValues_2, Entry<IfcId> unit_3, uint contentHash) : base(database, id, contentHash){
			Name = name_1;
			EnumerationValues = enumerationValues_2;
			Unit = unit_3;
		}
		
		public static IfcPropertyEnumeration Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> enumerationValues_2, Entry<IfcId> unit_3) {
			uint contentHash = ComputeContentHash(name_1, enumerationValues_2, unit_3);
			// The probe has a null database and a Null id and is used only to look up equal
			// content; it is never registered.
			IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcPropertyEnumeration(null, IfcId.Null, name_1, enumerationValues_2, unit_3, contentHash));
			if (existing != null) {
				// When there are several matches, the smallest id wins; for example, ids 9 and 4
				// return #4.
				return (IfcPropertyEnumeration)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			}
			// A fresh id is one above the current maximum, and the object is registered only after
			// it is fully built.
			IfcPropertyEnumeration created = new IfcPropertyEnumeration(db, new IfcId(db.MaxIfcId()+1), name_1, enumerationValues_2, unit_3, contentHash);
			created.AddToDatabase();
			return created;
		}
		
		/// <summary>
		/// Takes attributes by position and falls back to "$" when the list is short; for example,
		/// two strings leave the unit unset. Each failure is logged and nulled and clears the flag,
		/// but the object is still created and registered.
		/// </summary>
		public static (bool, IfcBase) TryPropertyEnumerationFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data) {
			string str;
			bool read = true;
			str = 0 < data.Count ? data[0] : "$";
			Entry<IfcId> name_1;
			if (!ImportIO.TryFromIfcString(str, out name_1)) {
				read = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertyEnumeration " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 1 < data.Count ? data[1] : "$";
			Entry<ReadOnlyCollection<IfcId>> enumerationValues_2;
			if (!ImportIO.TrySelectFromIfcString(str, database, out enumerationValues_2)) {
				read = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertyEnumeration " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
				enumerationValues_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			str = 2 < data.Count ? data[2] : "$";
			Entry<IfcId> unit_3;
			// The unit goes through the select parser with the database, like the values.
			if (!ImportIO.TrySelectFromIfcString(str, database, out unit_3)) {
				read = false;
				Messages.Handle(Messages.Type.Error, "IfcPropertyEnumeration " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
				unit_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			return (read, new IfcPropertyEnumeration(database, id, name_1, enumerationValues_2, unit_3));
		}
		
		public override string ToString() {
			return IfcId.ToIfcString() + "= IFCPROPERTYENUMERATION(" + Name.SelectToIfcString(Database) + "," + EnumerationValues.SelectToIfcString(Database) + "," + Unit.SelectToIfcString(Database) + ");";
		}
		
		/// <summary>
		/// Yields the set name id, then each non-null value id, then the set unit id, skipping Null
		/// ids; no base references are added.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			if(Name.Data == DataEntry.Value){
				IfcId id = Name.Value;
				if(!id.IsNull){
					yield return Name.Value;
				}
			}
			// The inner if belongs to the outer one, so the values are read only when the entry
			// holds a value and the collection is not null.
			if (EnumerationValues.Data == DataEntry.Value)
			if(EnumerationValues.Value != null){
				foreach (var id2 in EnumerationValues.Value.Where(id => !id.IsNull)) {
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
		/// Maps its own id and every referenced id through map, and constructs the copy in other,
		/// where the public constructor registers it.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			IfcId retId = IfcId.IfcIdCopy(map);
			Entry<IfcId> retName_1 = Name.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> retEnumerationValues_2 = EnumerationValues.IfcIdCopy(map);
			Entry<IfcId> retUnit_3 = Unit.IfcIdCopy(map);
			new IfcPropertyEnumeration(other, retId, retName_1, retEnumerationValues_2, retUnit_3);
		}
		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}
		/// <summary>
		/// Compares single ids with == and the value list with ContentEquals; neither database nor
		/// own id takes part.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (item == null) {
				return false;
			}
			IfcPropertyEnumeration item2 = item as IfcPropertyEnumeration;
			if (item2 == null) {
				return false;
			}
			return Name == item2.Name && EnumerationValues.ContentEquals(item2.EnumerationValues) && Unit == item2.Unit;
		}
		
		/// <summary>
		/// The attribute order fixes the hash, so changing it changes the hash of every object of
		/// this type.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> enumerationValues_2, Entry<IfcId> unit_3) {
			Crc32 contentHasher = new Crc32();
			ImportIO.Add(contentHasher, name_1);
			ImportExtensions.Add(contentHasher, enumerationValues_2);
			ImportIO.Add(contentHasher, unit_3);
			return contentHasher.Inverse;
		}
		/// <summary>
		/// Attaches to no other object as an add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}
		
		/// <summary>
		/// Combines the attributes' deep hashes with the hash of the add-ons keyed by this id; a
		/// null map or an absent key contributes null.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			Crc32 deep = new Crc32();
			ImportDeepComparison.AddDeepHash(deep, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(deep, Database, EnumerationValues, addOns);
			ImportDeepComparison.AddDeepHash(deep, Database, Unit, addOns);
			var addOnsToMe = addOns == null ? null : (addOns.TryGetValue(IfcId, out var a) ? a : null);
			deep.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsToMe, addOns, true));
			return deep.Inverse;
		}
		
		/// <summary>
		/// Checks the type, then each attribute in turn, stopping at the first mismatch. It then
		/// compares add-on sets taken from each side's own dictionary by each side's own id.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) {
				return false;
			}
			IfcPropertyEnumeration typedItem = item as IfcPropertyEnumeration;
			if (typedItem == null) {
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns)) {
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, EnumerationValues, thisAddOns, typedItem.Database, typedItem.EnumerationValues, itemAddOns)) {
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
