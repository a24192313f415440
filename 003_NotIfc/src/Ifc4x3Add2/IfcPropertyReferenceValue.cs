using System.Collections.Generic;
using System.Linq;
using Obtevia;
using System;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// IfcPropertyReferenceValue
	/// </summary>
	public sealed class IfcPropertyReferenceValue : IfcSimpleProperty
	{
		/// <summary>
		/// UsageName and PropertyReference follow the inherited Name and Specification, at step
		/// positions 2 and 3.
		/// </summary>
		public readonly Entry<IfcId> UsageName;
		public readonly Entry<IfcId> PropertyReference;

		public override IfcClassId ClassId() { return IfcClassId.IfcPropertyReferenceValue; }

		/// <summary>
		/// Create a new ifc instance and add to database.
		/// </summary>
		public IfcPropertyReferenceValue(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> specification_2, Entry<IfcId> usageName_3, Entry<IfcId> propertyReference_4)
			: this(database, id, name_1, specification_2, usageName_3, propertyReference_4, ComputeContentHash(name_1, specification_2, usageName_3, propertyReference_4))
		{
			// AddToDatabase runs only after all fields and the content hash are set by the chained
			// constructor.
			AddToDatabase(); // Must be done last in a .Spawn method!
		}

		/// <summary>
		/// Create a new IfcPropertyReferenceValue instance from a step string but do not yet add it to database
		/// </summary>
		private IfcPropertyReferenceValue(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> specification_2, Entry<IfcId> usageName_3, Entry<IfcId> propertyReference_4, uint contentHash)
			: base(database, id, name_1, specification_2, contentHash)
		{
			UsageName = usageName_3;
			PropertyReference = propertyReference_4;
		}

		/// <summary>
		/// Create a new entity or return an existing one if there is one with identical data.
		/// The content hash is first used as a quick filter and then full comparison.
		/// If there is no similar already existing then the new one will be registered in the database with a new id.
		/// </summary>
		public static IfcPropertyReferenceValue Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> specification_2, Entry<IfcId> usageName_3, Entry<IfcId> propertyReference_4)
		{
			uint contentHash = ComputeContentHash(name_1, specification_2, usageName_3, propertyReference_4); 
			// This probe has a null database and a null id, and it is never registered. It only
			// carries the hash and the fields for the lookup of an identical entity.
			var old = db.ExistingIfcId(new IfcPropertyReferenceValue(null, IfcId.Null, name_1, specification_2, usageName_3, propertyReference_4, contentHash)); // Probably old
			// When duplicates exist, the one with the smallest id is returned, so Spawn is
			// deterministic.
			if (old != null)
				return (IfcPropertyReferenceValue)db.GetObject(new IfcId(old.Select(x => x.Id).Min()));

			// The new id is one above the current maximum, and it is read before this instance is
			// registered.
			IfcPropertyReferenceValue s = new IfcPropertyReferenceValue(db, new IfcId(db.MaxIfcId() + 1), name_1, specification_2, usageName_3, propertyReference_4, contentHash); // Else spawn a new
			s.AddToDatabase(); // Must be done last in a .Spawn method!
			return s;
		}

		/// <summary>
		/// Try create a new IfcPropertyReferenceValue instance from step string data.
		/// Note that result is true if no parse errors but this instance may still contain errors (bad data treated as null).
		/// </summary>
		public static (bool, IfcBase) TryPropertyReferenceValueFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			// Only syntax failures clear this flag. Parsing continues, and each failed field is
			// stored as a null entry.
			bool done = true; // Set to false if there is some syntax failure only, not on semantic level

			// Start at 0 because callee has already determined ifc label and removed from list. 
			// Ie there may be 1 step string argument but it has index 0, so start at 0.
			// If one parameter fails then continue with next and return false at end.

			// IfcPropertyReferenceValue                   

			string s = 0 < data.Count ? data[0] : "$"; // Name : IfcIdentifier
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1)) { done = false; Messages.Handle(Messages.Type.Warning, "IfcPropertyReferenceValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } // Pos 0

			s = 1 < data.Count ? data[1] : "$"; // Specification : IfcText : ... : OPTIONAL
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> specification_2)) { done = false; Messages.Handle(Messages.Type.Warning, "IfcPropertyReferenceValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); specification_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } // Pos 1

			s = 2 < data.Count ? data[2] : "$"; // UsageName : IfcText : ... : OPTIONAL
			// UsageName is read as a plain id entry, not as a select.
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> usageName_3)) { done = false; Messages.Handle(Messages.Type.Warning, "IfcPropertyReferenceValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); usageName_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } // Pos 2

			s = 3 < data.Count ? data[3] : "$"; // PropertyReference : IfcObjectReferenceSelect : ... : OPTIONAL
			// PropertyReference is a select resolved against the database, unlike the three
			// text-like fields before it.
			if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> propertyReference_4)) { done = false; Messages.Handle(Messages.Type.Warning, "IfcPropertyReferenceValue " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s); propertyReference_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } // Pos 3

			// The instance is registered in the database even when done is false.
			return (done, new IfcPropertyReferenceValue(database, id, name_1, specification_2, usageName_3, propertyReference_4));
		}

		/// <summary>
		/// This instance as Ifc SPF file LINE string
		/// </summary>
		public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCPROPERTYREFERENCEVALUE(" + ImportIO.SelectToIfcString(Name, Database) + "," // IfcIdentifier pos 0
			+ ImportIO.SelectToIfcString(Specification, Database) + "," // IfcText : ... : OPTIONAL pos 1
			+ ImportIO.SelectToIfcString(UsageName, Database) + "," // IfcText : ... : OPTIONAL pos 2
			+ ImportIO.SelectToIfcString(PropertyReference, Database) // IfcObjectReferenceSelect : ... : OPTIONAL pos 3
			+ ");"; }

		/// <summary>
		/// Return all IfcIds this instance refers to
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
		{
			// The inherited references come first. Null entries and null ids are skipped for the
			// two added fields.
			foreach (var id in base.ReferencedIfcIds())
				yield return id;
			if (UsageName.Data == DataEntry.Value) 
				{ var e = UsageName.Value; if (!e.IsNull) yield return UsageName.Value; }
			if (PropertyReference.Data == DataEntry.Value) 
				{ var e = PropertyReference.Value; if (!e.IsNull) yield return PropertyReference.Value; }
			yield break;
		}

		/// <summary>
		/// Internal method used by copy
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The shared map makes each source id map to one target id across the whole copy.
			var id_0 = IfcId.IfcIdCopy(map); // Copy/map instance ifc id to other if not already done
			var name_1 = Name.IfcIdCopy(map); // Copy/map attribute if not already done
			var specification_2 = Specification.IfcIdCopy(map); // Copy/map attribute if not already done
			var usageName_3 = UsageName.IfcIdCopy(map); // Copy/map attribute if not already done
			var propertyReference_4 = PropertyReference.IfcIdCopy(map); // Copy/map attribute if not already done
			// The constructor registers the copy in the other database as a side effect.
			new IfcPropertyReferenceValue(other, id_0, name_1, specification_2, usageName_3, propertyReference_4);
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
			if (! (item is IfcPropertyReferenceValue x)) return false;
			// All four attributes are single ids compared with the Entry equality operator. No
			// collection compare is needed here.
			return Name == x.Name // Same Entry<IfcId> pos 0
			&& Specification == x.Specification // Same Entry<IfcId> pos 1
			&& UsageName == x.UsageName // Same Entry<IfcId> pos 2
			&& PropertyReference == x.PropertyReference // Same Entry<IfcId> pos 3
			;
		}

		/// <summary>
		/// Helper
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> specification_2, Entry<IfcId> usageName_3, Entry<IfcId> propertyReference_4)
		{
			var h = new Obtevia.Crc32();
			h.Add(name_1); // Add value or type for Entry<IfcId>
			h.Add(specification_2); // Add value or type for Entry<IfcId>
			h.Add(usageName_3); // Add value or type for Entry<IfcId>
			// The hash order must match SameContent and the constructor arguments, so that Spawn's
			// hash filter finds duplicates.
			h.Add(propertyReference_4); // Add value or type for Entry<IfcId>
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
			// The deep hash follows referenced content, so equal data in different files hashes
			// alike.
			h.AddDeepHash(Database, Name, addOns); // Pos 0
			h.AddDeepHash(Database, Specification, addOns); // Pos 1
			h.AddDeepHash(Database, UsageName, addOns); // Pos 2
			h.AddDeepHash(Database, PropertyReference, addOns); // Pos 3
			// With no add-on map or no entry for this id, a null set is hashed.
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
			if (! (item is IfcPropertyReferenceValue x)) return false; // No equality guess

			// Each attribute is compared recursively across the two databases, and the method
			// stops at the first mismatch.
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Specification, thisAddOns, x.Database, x.Specification, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, UsageName, thisAddOns, x.Database, x.UsageName, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, PropertyReference, thisAddOns, x.Database, x.PropertyReference, itemAddOns)) return false;
			var thisSet = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> t) ? t : null; // AddOns of this
			var itemSet = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> i) ? i : null; // AddOns of item
			// Add-ons are compared last. Each side's set is looked up by its own id in its own
			// map.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisSet, thisAddOns, x.Database, itemSet, itemAddOns, true);
		}
	}
}
