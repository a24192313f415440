/*
 * Represents a property value with optional upper and lower bounds and a unit, all held as id
 * references into an IfcDatabase. Objects come from Spawn, which returns an object already
 * reported by ExistingIfcId before creating one, from parsing a file record, or from AddCopyTo
 * into another database. The public constructor registers each instance and the private one does
 * not, which lets Spawn build an unregistered probe for the lookup. With no GlobalId, SameData and
 * SameContent are the same five-attribute comparison, matching the fields hashed by
 * ComputeContentHash.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3 {
	/// <summary>The IfcPropertyBoundedValue defines a property, which consists of a value with an upper boundary, an lower boundary or both. If boundary values are defined, then they apply only to those values for which ordering is defined. The IfcPropertyBoundedValue is described by IfcMeasureResource.IfcValue.</summary>
	public sealed class IfcPropertyBoundedValue : IfcSimpleProperty, IPropertyBoundedValue {
		/// <summary>
		/// Upper bound reference, resolved to an object through GetData.
		/// </summary>
		public readonly Entry<IfcId> UpperBoundValue;
		public readonly Entry<IfcId> LowerBoundValue;
		public readonly Entry<IfcId> Unit;
		public override IfcClassId ClassId() => IfcClassId.IfcPropertyBoundedValue;
		/// <summary>
		/// Two-element array with index 0 for the upper bound and index 1 for the lower bound. An
		/// element is null when the entry is unset, its id is null, or the referenced object does
		/// not implement IValue.
		/// </summary>
		public IValue[] GetData => new[] 
			{ UpperBoundValue.Data == DataEntry.Value && !UpperBoundValue.Value.IsNull ? Database.GetObject(UpperBoundValue.Value) as IValue : null,
			  LowerBoundValue.Data == DataEntry.Value && !LowerBoundValue.Value.IsNull ? Database.GetObject(LowerBoundValue.Value) as IValue : null };
		/// <summary>
		/// Gives IfcId.Null when Unit is unset, so callers need no state check.
		/// </summary>
		public IfcId UnitIfcId => Unit.Data == DataEntry.Value ? Unit.Value : IfcId.Null;
		/// <summary>
		/// Computes the content hash, then registers the instance once its fields are set.
		/// </summary>
		public IfcPropertyBoundedValue(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> upperBoundValue_3, Entry<IfcId> lowerBoundValue_4, Entry<IfcId> unit_5)
			: this(database, id, name_1, description_2, upperBoundValue_3, lowerBoundValue_4, unit_5, ComputeContentHash(name_1, description_2, upperBoundValue_3, lowerBoundValue_4, unit_5)) => AddToDatabase();
		/// <summary>
		/// Does not register. Spawn uses it both for the probe with no database and for the new
		/// item.
		/// </summary>
		private IfcPropertyBoundedValue(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> upperBoundValue_3, Entry<IfcId> lowerBoundValue_4, Entry<IfcId> unit_5, uint contentHash) : base(database, id, name_1, description_2, contentHash) {
			UpperBoundValue = upperBoundValue_3;
			LowerBoundValue = lowerBoundValue_4;
			Unit = unit_5;
		}
		/// <summary>
		/// The hash is computed once and shared by the probe and the new item.
		/// </summary>
		public static IfcPropertyBoundedValue Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> upperBoundValue_3, Entry<IfcId> lowerBoundValue_4, Entry<IfcId> unit_5) {
			var contentHash = ComputeContentHash(name_1, description_2, upperBoundValue_3, lowerBoundValue_4, unit_5);
			// The probe has a null database and IfcId.Null and is never added; it only serves as
			// the query for ExistingIfcId.
			var existing = db.ExistingIfcId(new IfcPropertyBoundedValue(null, IfcId.Null, name_1, description_2, upperBoundValue_3, lowerBoundValue_4, unit_5, contentHash));
			// Of several matches the smallest id wins, e.g. matches 12 and 7 return object 7.
			if (existing != null) return (IfcPropertyBoundedValue)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			// The new id is one past the current maximum. AddToDatabase must follow because the
			// private constructor does not register.
			var item = new IfcPropertyBoundedValue(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, upperBoundValue_3, lowerBoundValue_4, unit_5, contentHash);
			item.AddToDatabase();
			return item;
		}
		/// <summary>
		/// Reads indices 0 to 4 as Name through Unit, treating missing positions as "$". Name and
		/// Description use TryFromIfcString, and the bounds and unit use TrySelectFromIfcString
		/// with the database. A failure logs an error, clears ok and substitutes an unset entry,
		/// and the object is built and registered in any case.
		/// </summary>
		public static (bool, IfcBase) TryPropertyBoundedValueFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_0, List<string> data) {
			String s;
			bool ok = true;
			s = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPropertyBoundedValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			} 		s = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_2)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPropertyBoundedValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			} 		s = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> upperBoundValue_3)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPropertyBoundedValue " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
				upperBoundValue_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			} 		s = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> lowerBoundValue_4)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPropertyBoundedValue " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
				lowerBoundValue_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			} 		s = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> unit_5)) {
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPropertyBoundedValue " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
				unit_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			} 		return (ok, new IfcPropertyBoundedValue(database, id, name_1, description_2, upperBoundValue_3, lowerBoundValue_4, unit_5));
		}
		/// <summary>
		/// All five attributes are written through SelectToIfcString.
		/// </summary>
		public override string ToString() => IfcId.ToIfcString() + "= IFCPROPERTYBOUNDEDVALUE(" + Name.SelectToIfcString(Database) +
			"," + Description.SelectToIfcString(Database) +
			"," + UpperBoundValue.SelectToIfcString(Database) +
			"," + LowerBoundValue.SelectToIfcString(Database) +
			"," + Unit.SelectToIfcString(Database) +
			");";
		/// <summary>
		/// Yields the base class's references, then each bound and the unit when set and non-null.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			foreach (var id in base.ReferencedIfcIds()) yield return id;
			if (UpperBoundValue.Data == DataEntry.Value) { var id = UpperBoundValue.Value; if (!id.IsNull) yield return UpperBoundValue.Value; }
			if (LowerBoundValue.Data == DataEntry.Value) { var id = LowerBoundValue.Value; if (!id.IsNull) yield return LowerBoundValue.Value; }
			if (Unit.Data == DataEntry.Value) { var id = Unit.Value; if (!id.IsNull) yield return Unit.Value; }
		}
		/// <summary>
		/// Translates this object's id and all five references through map; the public constructor
		/// registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			IfcId ifcId = IfcId.IfcIdCopy(map);
			Entry<IfcId> name_1 = Name.IfcIdCopy(map);
			Entry<IfcId> description_2 = Description.IfcIdCopy(map);
			Entry<IfcId> upperBoundValue_3 = UpperBoundValue.IfcIdCopy(map);
			Entry<IfcId> lowerBoundValue_4 = LowerBoundValue.IfcIdCopy(map);
			Entry<IfcId> unit_5 = Unit.IfcIdCopy(map);
			new IfcPropertyBoundedValue(other, ifcId, name_1, description_2, upperBoundValue_3, lowerBoundValue_4, unit_5);
		}
		/// <summary>
		/// Equality of data is equality of content, since no identity attributes are held.
		/// </summary>
		public override bool SameData(IIfcBase item) => SameContent(item);

		public override bool SameContent(IIfcBase item) {
			if (item is IfcPropertyBoundedValue other && (Name == other.Name) && (Description == other.Description) && (UpperBoundValue == other.UpperBoundValue) && (LowerBoundValue == other.LowerBoundValue) && (Unit == other.Unit))
				return true;
			else return false;
		}
		/// <summary>
		/// Hashes the same five entries that SameContent compares, so equal content gives equal
		/// hashes.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> upperBoundValue_3, Entry<IfcId> lowerBoundValue_4, Entry<IfcId> unit_5) {
			Obtevia.Crc32 hash = new Obtevia.Crc32();
			hash.Add(name_1);
			hash.Add(description_2);
			hash.Add(upperBoundValue_3);
			hash.Add(lowerBoundValue_4);
			hash.Add(unit_5);
			return hash.Inverse;
		}
		/// <summary>
		/// This entity attaches to no other entity as an add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Each reference is hashed through AddDeepHash with the database. Then come the add-ons
		/// stored under this object's id, or a null list when the dictionary or key is absent.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			Obtevia.Crc32 hash = new Obtevia.Crc32();
			hash.AddDeepHash(Database, Name, addOns);
			hash.AddDeepHash(Database, Description, addOns);
			hash.AddDeepHash(Database, UpperBoundValue, addOns);
			hash.AddDeepHash(Database, LowerBoundValue, addOns);
			hash.AddDeepHash(Database, Unit, addOns);
			List<IfcId> thisAddOns = (addOns is object && addOns.TryGetValue(IfcId, out List<IfcId> a)) ? a : null;
			hash.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
			return hash.Inverse;
		}
		/// <summary>
		/// Compares the five references in the same order as DeepHash and returns false at the
		/// first mismatch. After that it compares the add-on sets each side keeps under its own id.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item is null) return false;
			if (!(item is IfcPropertyBoundedValue other)) return false;
			if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(UpperBoundValue, thisAddOns, other.Database, other.UpperBoundValue, itemAddOns)) return false;
			if (!Database.DeepEquals(LowerBoundValue, thisAddOns, other.Database, other.LowerBoundValue, itemAddOns)) return false;
			if (!Database.DeepEquals(Unit, thisAddOns, other.Database, other.Unit, itemAddOns)) return false;
			List<IfcId> thisAddOns_5 = (thisAddOns is object && thisAddOns.TryGetValue(IfcId, out List<IfcId> a)) ? a : null;
			List<IfcId> otherAddOns_5 = (itemAddOns is object && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> other_a)) ? other_a : null;
			if (!Database.DeepEqualsExpressSet(thisAddOns_5, thisAddOns, other.Database, otherAddOns_5, itemAddOns, true)) return false;
			return true;
		}
	}
}
