using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using System;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// IfcPropertyListValue
	/// </summary>
	public sealed class IfcPropertyListValue : IfcSimpleProperty, IPropertyListValue, IProperty
	{
		/// <summary>
		/// ListValues comes after the inherited Name and Specification, at step position 2, and
		/// Unit is at position 3.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> ListValues;
		public readonly Entry<IfcId> Unit;

		public override IfcClassId ClassId() { return IfcClassId.IfcPropertyListValue; }
		// IPropertyListValue :
		public IValue[] GetData => ListValues.Data == DataEntry.Value && !(ListValues.Value is null) ?
		ListValues.Value.Select(ifcId => Database.GetObject(ifcId) as IValue).ToArray() : null;
		// IProperty :
		public IfcId UnitIfcId => Unit.Data == DataEntry.Value ? Unit.Value : IfcId.Null;

		/// <summary>
		/// Create a new ifc instance and add to database.
		/// </summary>
		public IfcPropertyListValue(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> specification_2, Entry<ReadOnlyCollection<IfcId>> listValues_3, Entry<IfcId> unit_4)
			: this(database, id, name_1, specification_2, listValues_3, unit_4, ComputeContentHash(name_1, specification_2, listValues_3, unit_4))
		{
			// AddToDatabase runs only after the chained constructor has set every field and the
			// content hash.
			AddToDatabase(); // Must be done last in a .Spawn method!
		}

		/// <summary>
		/// Create a new IfcPropertyListValue instance from a step string but do not yet add it to database
		/// </summary>
		private IfcPropertyListValue(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> specification_2, Entry<ReadOnlyCollection<IfcId>> listValues_3, Entry<IfcId> unit_4, uint contentHash)
			: base(database, id, name_1, specification_2, contentHash)
		{
			ListValues = listValues_3;
			Unit = unit_4;
		}

		/// <summary>
		/// Create a new entity or return an existing one if there is one with identical data.
		/// The content hash is first used as a quick filter and then full comparison.
		/// If there is no similar already existing then the new one will be registered in the database with a new id.
		/// </summary>
		public static IfcPropertyListValue Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> specification_2, Entry<ReadOnlyCollection<IfcId>> listValues_3, Entry<IfcId> unit_4)
		{
			uint contentHash = ComputeContentHash(name_1, specification_2, listValues_3, unit_4); 
			// This probe instance has a null database and a null id and is never registered. It is
			// used only to match content against existing entities.
			var old = db.ExistingIfcId(new IfcPropertyListValue(null, IfcId.Null, name_1, specification_2, listValues_3, unit_4, contentHash)); // Probably old
			// Among identical existing entities, the smallest id is returned, so the result is
			// stable.
			if (old != null)
				return (IfcPropertyListValue)db.GetObject(new IfcId(old.Select(x => x.Id).Min()));

			// The new id is one above the current maximum, and it is taken before AddToDatabase
			// registers the instance.
			IfcPropertyListValue s = new IfcPropertyListValue(db, new IfcId(db.MaxIfcId() + 1), name_1, specification_2, listValues_3, unit_4, contentHash); // Else spawn a new
			s.AddToDatabase(); // Must be done last in a .Spawn method!
			return s;
		}

		/// <summary>
		/// Try create a new IfcPropertyListValue instance from step string data.
		/// Note that result is true if no parse errors but this instance may still contain errors (bad data treated as null).
		/// </summary>
		public static (bool, IfcBase) TryPropertyListValueFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			// Only syntax failures clear this flag. The remaining fields are still parsed, and
			// each failed field becomes a null entry.
			bool done = true; // Set to false if there is some syntax failure only, not on semantic level

			// Start at 0 because callee has already determined ifc label and removed from list. 
			// Ie there may be 1 step string argument but it has index 0, so start at 0.
			// If one parameter fails then continue with next and return false at end.

			// IfcPropertyListValue                   

			string s = 0 < data.Count ? data[0] : "$"; // Name : IfcIdentifier
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1)) { done = false; Messages.Handle(Messages.Type.Warning, "IfcPropertyListValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } // Pos 0

			s = 1 < data.Count ? data[1] : "$"; // Specification : IfcText : ... : OPTIONAL
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> specification_2)) { done = false; Messages.Handle(Messages.Type.Warning, "IfcPropertyListValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); specification_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } // Pos 1

			s = 2 < data.Count ? data[2] : "$"; // ListValues : LIST [1:?] OF IfcValue
			// ListValues is a select list resolved against the database. On failure it falls back
			// to the shared empty collection rather than a null reference.
			if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<ReadOnlyCollection<IfcId>> listValues_3)) { done = false; Messages.Handle(Messages.Type.Warning, "IfcPropertyListValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s); listValues_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); } // Pos 2

			s = 3 < data.Count ? data[3] : "$"; // Unit : IfcUnit : ... : OPTIONAL
			if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> unit_4)) { done = false; Messages.Handle(Messages.Type.Warning, "IfcPropertyListValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s); unit_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } // Pos 3

			// The instance is registered even when parsing partly failed.
			return (done, new IfcPropertyListValue(database, id, name_1, specification_2, listValues_3, unit_4));
		}

		/// <summary>
		/// This instance as Ifc SPF file LINE string
		/// </summary>
		public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCPROPERTYLISTVALUE(" + ImportIO.SelectToIfcString(Name, Database) + "," // IfcIdentifier pos 0
			+ ImportIO.SelectToIfcString(Specification, Database) + "," // IfcText : ... : OPTIONAL pos 1
			+ ImportIO.SelectToIfcString(ListValues, Database) + "," // LIST [1:?] OF IfcValue pos 2
			+ ImportIO.SelectToIfcString(Unit, Database) // IfcUnit : ... : OPTIONAL pos 3
			+ ");"; }

		/// <summary>
		/// Return all IfcIds this instance refers to
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
		{
			// The inherited references come first, then the list elements and the unit. Null
			// entries and null ids are never yielded.
			foreach (var id in base.ReferencedIfcIds())
				yield return id;
			if (ListValues.Data == DataEntry.Value && ListValues.Value != null) 
				foreach(var valueId in ListValues.Value.Where(id => !id.IsNull))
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
			// The shared map lets ids already copied be reused, which keeps cross-references
			// consistent in the target database.
			var id_0 = IfcId.IfcIdCopy(map); // Copy/map instance ifc id to other if not already done
			var name_1 = Name.IfcIdCopy(map); // Copy/map attribute if not already done
			var specification_2 = Specification.IfcIdCopy(map); // Copy/map attribute if not already done
			var listValues_3 = ListValues.IfcIdCopy(map); // Copy/map attribute if not already done
			var unit_4 = Unit.IfcIdCopy(map); // Copy/map attribute if not already done
			// The constructor adds the copy to the other database itself.
			new IfcPropertyListValue(other, id_0, name_1, specification_2, listValues_3, unit_4);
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
			if (! (item is IfcPropertyListValue x)) return false;
			// ListValues is compared by content, so two distinct collections with equal elements
			// count as the same.
			return Name == x.Name // Same Entry<IfcId> pos 0
			&& Specification == x.Specification // Same Entry<IfcId> pos 1
			&& ListValues.ContentEquals(x.ListValues) // Same Entry<ReadOnlyCollection<IfcId>> pos 2
			&& Unit == x.Unit // Same Entry<IfcId> pos 3
			;
		}

		/// <summary>
		/// Helper
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> specification_2, Entry<ReadOnlyCollection<IfcId>> listValues_3, Entry<IfcId> unit_4)
		{
			var h = new Obtevia.Crc32();
			h.Add(name_1); // Add value or type for Entry<IfcId>
			h.Add(specification_2); // Add value or type for Entry<IfcId>
			// The hash order must stay aligned with the constructor and SameContent, or Spawn
			// would miss existing duplicates.
			h.Add(listValues_3); // Add value or type for Entry<ReadOnlyCollection<IfcId>>
			h.Add(unit_4); // Add value or type for Entry<IfcId>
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
			// The deep hash follows referenced content rather than raw ids, so it does not depend
			// on which file the instance lives in.
			h.AddDeepHash(Database, Name, addOns); // Pos 0
			h.AddDeepHash(Database, Specification, addOns); // Pos 1
			h.AddDeepHash(Database, ListValues, addOns); // Pos 2
			h.AddDeepHash(Database, Unit, addOns); // Pos 3
			// A null add-on map and a missing entry both hash as a null set.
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
			if (! (item is IfcPropertyListValue x)) return false; // No equality guess

			// The attributes are compared recursively across both databases, and the method
			// returns false at the first mismatch.
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Specification, thisAddOns, x.Database, x.Specification, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ListValues, thisAddOns, x.Database, x.ListValues, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Unit, thisAddOns, x.Database, x.Unit, itemAddOns)) return false;
			var thisSet = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> t) ? t : null; // AddOns of this
			var itemSet = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> i) ? i : null; // AddOns of item
			// Add-ons are compared last, found by each side's own id in its own map.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisSet, thisAddOns, x.Database, itemSet, itemAddOns, true);
		}
	}
}
