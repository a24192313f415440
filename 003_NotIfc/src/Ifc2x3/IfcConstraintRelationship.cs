/*
 * Holds a relationship record with a name, a description, one relating constraint id and a
 * collection of related constraint ids, stored in an IfcDatabase. It follows the same lifecycle as
 * the classification relationship: parsing and copying go through the registering public
 * constructor, and Spawn reuses an existing equal record before allocating a new id. Unlike that
 * record, AddOnTo names no host. As a result, the deep hash and deep equality always include all
 * four fields regardless of callAsAddOn.
 */
using System;
using System.Collections.Generic;
using Obtevia;
using NotIfc;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3 {
public sealed class IfcConstraintRelationship : IfcBase
{
	public override IfcClassId ClassId() { return IfcClassId.IfcConstraintRelationship; }
	/// <summary>
	/// Name and Description are stored as ids, though ToString writes them through the select
	/// writer.
	/// </summary>
	public readonly Entry<IfcId> Name;
	public readonly Entry<IfcId> Description;
	public readonly Entry<IfcId> RelatingConstraint;
	/// <summary>
	/// Parsed with the plain collection parser rather than the select one, and written back with
	/// plain ToIfcString.
	/// </summary>
	public readonly Entry<ReadOnlyCollection<IfcId>> RelatedConstraints;
	/// <summary>
	/// All four arguments feed the hash, so a change to any of them, Description included, changes
	/// the input the hash is computed from.
	/// </summary>
	public IfcConstraintRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingConstraint_3, Entry<ReadOnlyCollection<IfcId>> relatedConstraints_4) : this (database, id, name_1, description_2, relatingConstraint_3, relatedConstraints_4, ComputeContentHash(name_1, description_2, relatingConstraint_3, relatedConstraints_4)) { AddToDatabase(); }
	private IfcConstraintRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingConstraint_3, Entry<ReadOnlyCollection<IfcId>> relatedConstraints_4, uint contentHash) : base(database, id, contentHash) { this.Name = name_1; this.Description = description_2; this.RelatingConstraint = relatingConstraint_3; this.RelatedConstraints = relatedConstraints_4; }
	public static IfcConstraintRelationship Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingConstraint_3, Entry<ReadOnlyCollection<IfcId>> relatedConstraints_4)
	{
		uint contentHash = ComputeContentHash(name_1, description_2, relatingConstraint_3, relatedConstraints_4);
		IEnumerable<IfcId> candidates = db.ExistingIfcId(new IfcConstraintRelationship(null, IfcId.Null, name_1, description_2, relatingConstraint_3, relatedConstraints_4, contentHash));
		// Of several matching records such as #7, #9 and #30, #7 is returned; ExistingIfcId
		// receives the probe with its precomputed hash.
		if (candidates != null) { return (IfcConstraintRelationship)db.GetObject(new IfcId(candidates.Select(x => x.Id).Min())); }
		IfcConstraintRelationship result = new IfcConstraintRelationship(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, relatingConstraint_3, relatedConstraints_4, contentHash);
		result.AddToDatabase();
		return result;
	}
	public static new (bool ok, IfcBase value) TryConstraintRelationshipFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
	{
		bool ok = true;
		string s; // single use variable for current input
		// If data holds only two strings, the third and fourth attributes are read as "$" rather
		// than indexing past the end.
		s = (0 < data.Count ? data[0] : "$");
		Entry<IfcId> name_1;
		// Each failed attribute logs its own warning naming this id, and all four are still
		// attempted after an earlier failure.
		if (!ImportIO.TryFromIfcString(s, out name_1)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcConstraintRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
		s = (1 < data.Count ? data[1] : "$");
		Entry<IfcId> description_2;
		if (!ImportIO.TryFromIfcString(s, out description_2)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcConstraintRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
		s = (2 < data.Count ? data[2] : "$");
		Entry<IfcId> relatingConstraint_3;
		if (!ImportIO.TryFromIfcString(s, out relatingConstraint_3)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcConstraintRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); relatingConstraint_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
		s = (3 < data.Count ? data[3] : "$");
		Entry<ReadOnlyCollection<IfcId>> relatedConstraints_4;
		// The fallback uses ImportIO.EmptyIfcIdCollection rather than null, so the field always
		// holds a collection after parsing.
		if (!ImportIO.TryFromIfcString(s, out relatedConstraints_4)) { ok = false; Messages.Handle(Messages.Type.Warning, "IfcConstraintRelationship " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); relatedConstraints_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
		// ok is false if any attribute fell back, but the record is already registered either way.
		return (ok, new IfcConstraintRelationship(database, id, name_1, description_2, relatingConstraint_3, relatedConstraints_4));
	}
	public override string ToString()
	{
		// Fields appear in attribute order separated by commas; Name and Description need the
		// database for the select writer.
		return this.IfcId.ToIfcString() + "= IFCCONSTRAINTRELATIONSHIP(" + ImportIO.SelectToIfcString(this.Name, this.Database) + "," + ImportIO.SelectToIfcString(this.Description, this.Database) + "," + this.RelatingConstraint.ToIfcString() + "," + this.RelatedConstraints.ToIfcString() + ");";
	}
	/// <summary>
	/// The three single references are yielded first in field order, followed by each non-null id
	/// of the collection.
	/// </summary>
	public override IEnumerable<IfcId> ReferencedIfcIds()
	{
		{ if (this.Name.Data == DataEntry.Value) { IfcId id = this.Name.Value; if (!id.IsNull) yield return this.Name.Value; } } 
		{ if (this.Description.Data == DataEntry.Value) { IfcId id = this.Description.Value; if (!id.IsNull) yield return this.Description.Value; } } 
		{ if (this.RelatingConstraint.Data == DataEntry.Value) { IfcId id = this.RelatingConstraint.Value; if (!id.IsNull) yield return this.RelatingConstraint.Value; } } 
		if (this.RelatedConstraints.Data == DataEntry.Value && this.RelatedConstraints.Value != null) { foreach (var id in this.RelatedConstraints.Value.Where(id => !id.IsNull)) { yield return id; } }
	}
	public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
	{
		// The copy keeps field order and goes through the registering constructor, so other gains
		// one record per call.
		IfcId ifcId = this.IfcId.IfcIdCopy(map);
		Entry<IfcId> name_1 = this.Name.IfcIdCopy(map);
		Entry<IfcId> description_2 = this.Description.IfcIdCopy(map);
		Entry<IfcId> relatingConstraint_3 = this.RelatingConstraint.IfcIdCopy(map);
		Entry<ReadOnlyCollection<IfcId>> relatedConstraints_4 = this.RelatedConstraints.IfcIdCopy(map);
		new IfcConstraintRelationship(other, ifcId, name_1, description_2, relatingConstraint_3, relatedConstraints_4);
	}
	public override bool SameData(IIfcBase item) => this.SameContent(item);
	public override bool SameContent(IIfcBase item)
	{
		if (item is IfcConstraintRelationship t)
		{
			// Each single entry must be equal under Entry's != operator; only the collection uses
			// the set comparison.
			if (this.Name != t.Name) return false;
			if (this.Description != t.Description) return false;
			if (this.RelatingConstraint != t.RelatingConstraint) return false;
			if (!this.RelatedConstraints.ContentEqualsExpressSet(t.RelatedConstraints)) return false;
			return true;
		}
		return false;
	}
	private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingConstraint_3, Entry<ReadOnlyCollection<IfcId>> relatedConstraints_4)
	{
		Crc32 crc = new Crc32();
		ImportIO.Add(crc, name_1);
		ImportIO.Add(crc, description_2);
		ImportIO.Add(crc, relatingConstraint_3);
		// The order of the Add calls matches the attribute order used by parsing and ToString.
		crc.AddExpressSet(relatedConstraints_4);
		return crc.Inverse;
	}

	// 2 deep comparison
	public override IEnumerable<IfcId> AddOnTo()
	{
		// With no host, this record is never treated as another record's add-on during deep
		// comparison.
		return Enumerable.Empty<IfcId>();
	}

	// 2 deep comparison
	public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
	{
		Crc32 crc = new Crc32();
		// callAsAddOn is not consulted, so all four fields are always hashed.
		crc.AddDeepHash((IfcDataStorage)this.Database, this.Name, addOns);
		crc.AddDeepHash((IfcDataStorage)this.Database, this.Description, addOns);
		crc.AddDeepHash((IfcDataStorage)this.Database, this.RelatingConstraint, addOns);
		crc.AddDeepHashExpressSet(this.Database, this.RelatedConstraints, addOns);
		List<IfcId> thisAddOns = (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> tA)) ? tA : null;
		// The list stored under this id in addOns, if any, is hashed as a set and added last.
		crc.Add(this.Database.DeepHashExpressSet(thisAddOns, addOns, true));
		return crc.Inverse;
	}

	// 2 deep comparison
	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
	{
		if (item == null) return false;
		if (!(item is IfcConstraintRelationship t)) return false;
		// No field is skipped in add-on mode, matching DeepHash and keeping the two methods
		// aligned.
		if (!((IfcDataStorage)this.Database).DeepEquals(this.Name, thisAddOns, (IfcDataStorage)t.Database, t.Name, itemAddOns)) return false;
		if (!((IfcDataStorage)this.Database).DeepEquals(this.Description, thisAddOns, (IfcDataStorage)t.Database, t.Description, itemAddOns)) return false;
		if (!((IfcDataStorage)this.Database).DeepEquals(this.RelatingConstraint, thisAddOns, (IfcDataStorage)t.Database, t.RelatingConstraint, itemAddOns)) return false;
		if (!this.Database.DeepEqualsExpressSet(this.RelatedConstraints, thisAddOns, t.Database, t.RelatedConstraints, itemAddOns)) return false;
		List<IfcId> thisAddOnsT = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> tAT)) ? tAT : null;
		List<IfcId> itemAddOnsT = (itemAddOns != null && itemAddOns.TryGetValue(t.IfcId, out List<IfcId> iAT)) ? iAT : null;
		// Both sides' add-on lists, each looked up by its own id, are compared as sets last; a
		// missing entry on either side passes null.
		return this.Database.DeepEqualsExpressSet(thisAddOnsT, thisAddOns, t.Database, itemAddOnsT, itemAddOns, true);
	}
}
}
