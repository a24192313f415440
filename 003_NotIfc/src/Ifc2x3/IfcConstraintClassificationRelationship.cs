/*
 * Holds one record that ties a single constraint id to a collection of classification ids inside
 * an IfcDatabase. Records enter a database through the public constructor, which parsing and
 * AddCopyTo use, or through Spawn, which first looks for an existing record with equal content. A
 * CRC32 content hash is built from both fields before construction and passed to the base class.
 * AddOnTo names ClassifiedConstraint as the host, and both DeepHash and DeepEquals drop that field
 * when called in add-on mode.
 */
using System;
using System.Collections.Generic;
using Obtevia;
using NotIfc;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3 {
public sealed class IfcConstraintClassificationRelationship : IfcBase
{
	public override IfcClassId ClassId() { return IfcClassId.IfcConstraintClassificationRelationship; }
	public readonly Entry<IfcId> ClassifiedConstraint;
	public readonly Entry<ReadOnlyCollection<IfcId>> RelatedClassifications;
	/// <summary>
	/// Registers the object in its database as soon as it is built, so every call through this
	/// constructor adds a record.
	/// </summary>
	public IfcConstraintClassificationRelationship(IfcDatabase database, IfcId id, Entry<IfcId> classifiedConstraint_1, Entry<ReadOnlyCollection<IfcId>> relatedClassifications_2) : this (database, id, classifiedConstraint_1, relatedClassifications_2, ComputeContentHash(classifiedConstraint_1, relatedClassifications_2)) { AddToDatabase(); }
	/// <summary>
	/// Does not register, which lets Spawn build a throwaway probe with a null database and
	/// IfcId.Null purely for matching.
	/// </summary>
	private IfcConstraintClassificationRelationship(IfcDatabase database, IfcId id, Entry<IfcId> classifiedConstraint_1, Entry<ReadOnlyCollection<IfcId>> relatedClassifications_2, uint contentHash) : base(database, id, contentHash) { this.ClassifiedConstraint = classifiedConstraint_1; this.RelatedClassifications = relatedClassifications_2; }
	public static IfcConstraintClassificationRelationship Spawn(IfcDatabase db, Entry<IfcId> classifiedConstraint_1, Entry<ReadOnlyCollection<IfcId>> relatedClassifications_2)
	{
		uint contentHash = ComputeContentHash(classifiedConstraint_1, relatedClassifications_2);
		IEnumerable<IfcId> candidates = db.ExistingIfcId(new IfcConstraintClassificationRelationship(null, IfcId.Null, classifiedConstraint_1, relatedClassifications_2, contentHash));
		// When matches exist, the smallest numeric id wins: candidates #12 and #40 return #12, so
		// equal content keeps resolving to the same record.
		if (candidates != null) { return (IfcConstraintClassificationRelationship)db.GetObject(new IfcId(candidates.Select(x => x.Id).Min())); }
		// A fresh id is one above the current maximum, so 57 gives #58; registration is explicit
		// because the private constructor skips it.
		IfcConstraintClassificationRelationship result = new IfcConstraintClassificationRelationship(db, new IfcId(db.MaxIfcId() + 1), classifiedConstraint_1, relatedClassifications_2, contentHash);
		result.AddToDatabase();
		return result;
	}
	public static new (bool ok, IfcBase value) TryConstraintClassificationRelationshipFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
	{
		bool ok = true;
		string s; // single use variable for current input
		s = (0 < data.Count ? data[0] : "$");
		Entry<IfcId> classifiedConstraint_1;
		// A parse failure only clears ok and logs a warning; the field falls back to a Null entry
		// so construction still proceeds.
		if (!ImportIO.TryFromIfcString(s, out classifiedConstraint_1)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcConstraintClassificationRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); classifiedConstraint_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
		s = (1 < data.Count ? data[1] : "$");
		Entry<ReadOnlyCollection<IfcId>> relatedClassifications_2;
		// Unlike the first field, this one goes through the select parser and is handed the
		// database.
		if (!ImportIO.TrySelectFromIfcString(s, database, out relatedClassifications_2)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcConstraintClassificationRelationship " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + s); relatedClassifications_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
		// The object is built and registered even when ok is false, so callers must check ok to
		// learn that fields were defaulted.
		return (ok, new IfcConstraintClassificationRelationship(database, id, classifiedConstraint_1, relatedClassifications_2));
	}
	public override string ToString()
	{
		return this.IfcId.ToIfcString() + "= IFCCONSTRAINTCLASSIFICATIONRELATIONSHIP(" + this.ClassifiedConstraint.ToIfcString() + "," + ImportIO.SelectToIfcString(this.RelatedClassifications, this.Database) + ");";
	}
	public override IEnumerable<IfcId> ReferencedIfcIds()
	{
		// Only entries that hold a value with a non-null id are reported; null ids inside the
		// collection are filtered one by one.
		if (this.ClassifiedConstraint.Data == DataEntry.Value) { IfcId id = this.ClassifiedConstraint.Value; if (!id.IsNull) yield return this.ClassifiedConstraint.Value; }
		if (this.RelatedClassifications.Data == DataEntry.Value && this.RelatedClassifications.Value != null) { foreach (var id in this.RelatedClassifications.Value.Where(id => !id.IsNull)) { yield return id; } }
	}
	public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
	{
		// Every id, this object's own included, is translated through map before the copy is
		// constructed in other.
		IfcId ifcId = this.IfcId.IfcIdCopy(map);
		Entry<IfcId> classifiedConstraint_1 = this.ClassifiedConstraint.IfcIdCopy(map);
		Entry<ReadOnlyCollection<IfcId>> relatedClassifications_2 = this.RelatedClassifications.IfcIdCopy(map);
		new IfcConstraintClassificationRelationship(other, ifcId, classifiedConstraint_1, relatedClassifications_2);
	}
	public override bool SameData(IIfcBase item) => this.SameContent(item);
	public override bool SameContent(IIfcBase item)
	{
		if (item is IfcConstraintClassificationRelationship t)
		{
			if (this.ClassifiedConstraint != t.ClassifiedConstraint) return false;
			// The single id uses Entry inequality, while the collection goes through the
			// express-set helper, the counterpart of AddExpressSet in ComputeContentHash.
			if (!this.RelatedClassifications.ContentEqualsExpressSet(t.RelatedClassifications)) return false;
			return true;
		}
		return false;
	}
	private static uint ComputeContentHash(Entry<IfcId> classifiedConstraint_1, Entry<ReadOnlyCollection<IfcId>> relatedClassifications_2)
	{
		Crc32 crc = new Crc32();
		ImportIO.Add(crc, classifiedConstraint_1);
		// Fields are fed in attribute order, so reordering these calls changes the hash.
		crc.AddExpressSet(relatedClassifications_2);
		return crc.Inverse;
	}

	// 2 deep comparison
	public override IEnumerable<IfcId> AddOnTo()
	{
		// An absent or null reference yields no host, giving an empty result.
		if (this.ClassifiedConstraint.Data == DataEntry.Value) { IfcId id = this.ClassifiedConstraint.Value; if (!id.IsNull) return new[] { this.ClassifiedConstraint.Value }; }
		return Enumerable.Empty<IfcId>();
	}

	// 2 deep comparison
	public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
	{
		Crc32 crc = new Crc32();
		// In add-on mode, ClassifiedConstraint, the id AddOnTo returns, is left out, matching
		// DeepEquals.
		if (!callAsAddOn) { crc.AddDeepHash((IfcDataStorage)this.Database, this.ClassifiedConstraint, addOns); }
		crc.AddDeepHashExpressSet(this.Database, this.RelatedClassifications, addOns);
		// The list stored under this id in addOns, if any, is hashed as a set by the database;
		// with no entry, null is passed on.
		List<IfcId> thisAddOns = (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> tA)) ? tA : null;
		crc.Add(this.Database.DeepHashExpressSet(thisAddOns, addOns, true));
		return crc.Inverse;
	}

	// 2 deep comparison
	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
	{
		if (item == null) return false;
		if (!(item is IfcConstraintClassificationRelationship t)) return false;
		// Mirrors DeepHash: the host field is skipped in add-on mode, and the collection is
		// compared through the set helper.
		if (!callAsAddOn && !((IfcDataStorage)this.Database).DeepEquals(this.ClassifiedConstraint, thisAddOns, (IfcDataStorage)t.Database, t.ClassifiedConstraint, itemAddOns)) return false;
		if (!this.Database.DeepEqualsExpressSet(this.RelatedClassifications, thisAddOns, t.Database, t.RelatedClassifications, itemAddOns)) return false;
		List<IfcId> thisAddOnsT = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> tAT)) ? tAT : null;
		List<IfcId> itemAddOnsT = (itemAddOns != null && itemAddOns.TryGetValue(t.IfcId, out List<IfcId> iAT)) ? iAT : null;
		// Both sides' add-on lists, each looked up by its own id, must match last.
		return this.Database.DeepEqualsExpressSet(thisAddOnsT, thisAddOns, t.Database, itemAddOnsT, itemAddOns, true);
	}
}
}
