using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using System;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// IfcPropertyEnumeration
	/// </summary>
	public sealed class IfcPropertyEnumeration : IfcPropertyAbstraction
	{
		/// <summary>
		/// Attribute slots of the step line, in step order: Name at position 0, EnumerationValues
		/// at 1 and Unit at 2. Parsing, writing, hashing and comparison all use this order.
		/// </summary>
		public readonly Entry<IfcId> Name;
		public readonly Entry<ReadOnlyCollection<IfcId>> EnumerationValues;
		public readonly Entry<IfcId> Unit;

		public override IfcClassId ClassId() { return IfcClassId.IfcPropertyEnumeration; }

		/// <summary>
		/// Create a new ifc instance and add to database.
		/// </summary>
		public IfcPropertyEnumeration(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> enumerationValues_2, Entry<IfcId> unit_3)
			: this(database, id, name_1, enumerationValues_2, unit_3, ComputeContentHash(name_1, enumerationValues_2, unit_3))
		{
			// AddToDatabase runs only after the chained constructor has set every field and the
			// content hash, so the database never holds a half-built instance.
			AddToDatabase(); // Must be done last in a .Spawn method!
		}

		/// <summary>
		/// Create a new IfcPropertyEnumeration instance from a step string but do not yet add it to database
		/// </summary>
		private IfcPropertyEnumeration(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> enumerationValues_2, Entry<IfcId> unit_3, uint contentHash)
			: base(database, id, contentHash)
		{
			Name = name_1;
			EnumerationValues = enumerationValues_2;
			Unit = unit_3;
		}

		/// <summary>
		/// Create a new entity or return an existing one if there is one with identical data.
		/// The content hash is first used as a quick filter and then full comparison.
		/// If there is no similar already existing then the new one will be registered in the database with a new id.
		/// </summary>
		public static IfcPropertyEnumeration Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> enumerationValues_2, Entry<IfcId> unit_3)
		{
			uint contentHash = ComputeContentHash(name_1, enumerationValues_2, unit_3); 
			// This probe instance has a null database and a null id and is never added. It only
			// carries the content hash and fields so the database can look for an identical
			// entity.
			var old = db.ExistingIfcId(new IfcPropertyEnumeration(null, IfcId.Null, name_1, enumerationValues_2, unit_3, contentHash)); // Probably old
			// If several identical entities already exist, the one with the smallest id is
			// returned, so repeated Spawn calls with the same data give the same instance.
			if (old != null)
				return (IfcPropertyEnumeration)db.GetObject(new IfcId(old.Select(x => x.Id).Min()));

			// The new id is one above the current maximum. The maximum must be read before
			// AddToDatabase, or the id could clash with this instance's own registration.
			IfcPropertyEnumeration s = new IfcPropertyEnumeration(db, new IfcId(db.MaxIfcId() + 1), name_1, enumerationValues_2, unit_3, contentHash); // Else spawn a new
			s.AddToDatabase(); // Must be done last in a .Spawn method!
			return s;
		}

		/// <summary>
		/// Try create a new IfcPropertyEnumeration instance from step string data.
		/// Note that result is true if no parse errors but this instance may still contain errors (bad data treated as null).
		/// </summary>
		public static (bool, IfcBase) TryPropertyEnumerationFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			// Only syntax failures clear this flag. Parsing goes on after a failure, so every bad
			// field is reported, and the failed field is stored as a null entry.
			bool done = true; // Set to false if there is some syntax failure only, not on semantic level

			// Start at 0 because callee has already determined ifc label and removed from list. 
			// Ie there may be 1 step string argument but it has index 0, so start at 0.
			// If one parameter fails then continue with next and return false at end.

			// IfcPropertyEnumeration                   

			string s = 0 < data.Count ? data[0] : "$"; // Name : IfcIdentifier
			// A missing trailing argument is read as "$", so a short data list gives null entries
			// rather than an index error.
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1)) { done = false; Messages.Handle(Messages.Type.Warning, "IfcPropertyEnumeration " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } // Pos 0

			s = 1 < data.Count ? data[1] : "$"; // EnumerationValues : SET [1:?] OF IfcValue
			// EnumerationValues is read as a select over the database. On failure it falls back to
			// the shared empty collection rather than a null reference.
			if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<ReadOnlyCollection<IfcId>> enumerationValues_2)) { done = false; Messages.Handle(Messages.Type.Warning, "IfcPropertyEnumeration " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s); enumerationValues_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); } // Pos 1

			s = 2 < data.Count ? data[2] : "$"; // Unit : IfcUnit : ... : OPTIONAL
			if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> unit_3)) { done = false; Messages.Handle(Messages.Type.Warning, "IfcPropertyEnumeration " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s); unit_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } // Pos 2

			// The public constructor adds the instance to the database even when done is false.
			// The caller gets both the flag and the registered instance.
			return (done, new IfcPropertyEnumeration(database, id, name_1, enumerationValues_2, unit_3));
		}

		/// <summary>
		/// This instance as Ifc SPF file LINE string
		/// </summary>
		public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCPROPERTYENUMERATION(" + ImportIO.SelectToIfcString(Name, Database) + "," // IfcIdentifier pos 0
			+ ImportIO.SelectToIfcString(EnumerationValues, Database) + "," // SET [1:?] OF IfcValue pos 1
			+ ImportIO.SelectToIfcString(Unit, Database) // IfcUnit : ... : OPTIONAL pos 2
			+ ");"; }

		/// <summary>
		/// Return all IfcIds this instance refers to
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Only entries flagged as values with a non-null id are yielded. Null entries and null
			// ids inside the collection are skipped, so callers never see IfcId.Null.
			if (Name.Data == DataEntry.Value) 
				{ var e = Name.Value; if (!e.IsNull) yield return Name.Value; }
			if (EnumerationValues.Data == DataEntry.Value && EnumerationValues.Value != null) 
				foreach(var valueId in EnumerationValues.Value.Where(id => !id.IsNull))
					yield return valueId;
			if (Unit.Data == DataEntry.Value) 
				{ var e = Unit.Value; if (!e.IsNull) yield return Unit.Value; }
			yield break;
		}

		/// <summary>
		/// Internal method used by copy
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The map is shared across the whole copy, so an id already mapped is reused and
			// references between copied instances stay consistent.
			var id_0 = IfcId.IfcIdCopy(map); // Copy/map instance ifc id to other if not already done
			var name_1 = Name.IfcIdCopy(map); // Copy/map attribute if not already done
			var enumerationValues_2 = EnumerationValues.IfcIdCopy(map); // Copy/map attribute if not already done
			var unit_3 = Unit.IfcIdCopy(map); // Copy/map attribute if not already done
			// The public constructor registers the copy in the other database as a side effect, so
			// the result need not be kept.
			new IfcPropertyEnumeration(other, id_0, name_1, enumerationValues_2, unit_3);
		}

		/// <summary>
		/// No recursion. A =? A
		/// </summary>
		public override bool SameData(IIfcBase item) { return SameContent(item); }

		/// <summary>
		/// No recursion. A =? A
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			if (! (item is IfcPropertyEnumeration x)) return false;
			// The collection is compared by content, not by reference, while the single-id entries
			// use the Entry equality operator.
			return Name == x.Name // Same Entry<IfcId> pos 0
			&& EnumerationValues.ContentEquals(x.EnumerationValues) // Same Entry<ReadOnlyCollection<IfcId>> pos 1
			&& Unit == x.Unit // Same Entry<IfcId> pos 2
			;
		}

		/// <summary>
		/// Helper
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<ReadOnlyCollection<IfcId>> enumerationValues_2, Entry<IfcId> unit_3)
		{
			var h = new Obtevia.Crc32();
			h.Add(name_1); // Add value or type for Entry<IfcId>
			h.Add(enumerationValues_2); // Add value or type for Entry<ReadOnlyCollection<IfcId>>
			h.Add(unit_3); // Add value or type for Entry<IfcId>
			// The field order here must match the constructor and SameContent. Spawn's hash filter
			// depends on identical data giving an identical hash.
			return h.Inverse;
		}

		// --------------------------- Deep copy, hash and equals -------------------- 

		/// <summary>
		/// Nearest parent. Overridden in some express generated instances
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// Return a hash value that will remain invariant to whatever ifc spf file the instance exists.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var h = new Obtevia.Crc32();
			// The deep hash follows the referenced content rather than raw ids, so the same data
			// in different files hashes alike.
			h.AddDeepHash(Database, Name, addOns); // Pos 0
			h.AddDeepHash(Database, EnumerationValues, addOns); // Pos 1
			h.AddDeepHash(Database, Unit, addOns); // Pos 2
			// Add-ons are looked up by this instance's id. With no map or no entry, a null set is
			// hashed, so both cases give the same result.
			var set = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> o) ? o : null; // AddOns of this
			h.Add(SharedDeepComparison.DeepHashExpressSet(Database, set, addOns, true)); // No check callAsAddOn since never called as AddOn

			return h.Inverse;
		}

		/// <summary>
		/// Return true if ifc instances and all its attributes, recursively, are considered equal. 
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false; // No equality guess
			if (! (item is IfcPropertyEnumeration x)) return false; // No equality guess

			// Each attribute is compared recursively across the two databases, and the method
			// stops at the first difference.
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, EnumerationValues, thisAddOns, x.Database, x.EnumerationValues, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Unit, thisAddOns, x.Database, x.Unit, itemAddOns)) return false;
			var thisSet = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> t) ? t : null; // AddOns of this
			var itemSet = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> i) ? i : null; // AddOns of item
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisSet, thisAddOns, x.Database, itemSet, itemAddOns, true);
		}
	}
}
