/*
 * Stores an IFC organization relationship in an IfcDatabase: two single references for name and
 * description, one reference to the relating organization, and a set of references to related
 * organizations. A record enters a database in one of four ways: the public constructor, which
 * hashes its content and registers itself; Spawn, which first reuses an existing record with equal
 * content; parsing of positional attribute strings; or AddCopyTo, which copies it into another
 * database. ComputeContentHash and SameContent compare fields directly. DeepHash and DeepEquals
 * follow references through the database and also fold in the add-ons listed for this record's id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3 {
  public sealed class IfcOrganizationRelationship : IfcBase {

    /// <summary>
    /// Each field is an Entry whose Data flag tells whether a value is present, and only entries
    /// flagged DataEntry.Value are reported by ReferencedIfcIds.
    /// </summary>
    public readonly Entry<IfcId> Name;
    public readonly Entry<IfcId> Description;
    public readonly Entry<IfcId> RelatingOrganization;
    /// <summary>
    /// Hashed through AddExpressSet and compared through ContentEqualsExpressSet, so those two
    /// calls must be changed together to keep hash and equality in agreement.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> RelatedOrganizations;

    public override IfcClassId ClassId() { return IfcClassId.IfcOrganizationRelationship; }

    // constructors =========================================================================================

    public IfcOrganizationRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingOrganization_3, Entry<ReadOnlyCollection<IfcId>> relatedOrganizations_4) : this(database, id, name_1, description_2, relatingOrganization_3, relatedOrganizations_4, ComputeContentHash(name_1, description_2, relatingOrganization_3, relatedOrganizations_4)) {
      // Registration happens only on this public path. Because the private constructor does not
      // register, Spawn can build an unregistered probe object with a null database.
      AddToDatabase();
    }


    /// <summary>
    /// Takes a precomputed hash so Spawn computes it once and shares it between the probe and the
    /// final object.
    /// </summary>
    private IfcOrganizationRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingOrganization_3, Entry<ReadOnlyCollection<IfcId>> relatedOrganizations_4, uint contentHash) : base(database, id, contentHash) {
      Name = name_1;
      Description = description_2;
      RelatingOrganization = relatingOrganization_3;
      RelatedOrganizations = relatedOrganizations_4;
    }

    /// <summary>
    /// Deduplicating factory. If ExistingIfcId finds matches, the one with the smallest numeric id
    /// is returned; for example, matches #12 and #7 yield #7. Otherwise a new record gets one more
    /// than the database's maximum id, so a maximum of 40 gives #41.
    /// </summary>
    public static IfcOrganizationRelationship Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingOrganization_3, Entry<ReadOnlyCollection<IfcId>> relatedOrganizations_4) {
      uint contentHash = ComputeContentHash(name_1, description_2, relatingOrganization_3, relatedOrganizations_4);
      // The probe carries IfcId.Null and no database and is only used for the lookup; it is never
      // added anywhere.
      IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcOrganizationRelationship(null, IfcId.Null, name_1, description_2, relatingOrganization_3, relatedOrganizations_4, contentHash));
      if(existing != null) { return (IfcOrganizationRelationship)db.GetObject(new IfcId(existing.Select(x => x.Id).Min())); }
      IfcOrganizationRelationship result = new IfcOrganizationRelationship(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, relatingOrganization_3, relatedOrganizations_4, contentHash);
      // Uses the private constructor, so registration must be done explicitly here.
      result.AddToDatabase();
      return result;
    }

    // fromIFC ===================================================================================

    public static (bool, IfcBase) TryOrganizationRelationshipFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data) {
      // Reads four positional attributes. When an attribute fails to parse, an error is logged, ok
      // is cleared and a null entry is substituted. The object is still built and registered under
      // the given id, so the caller receives both the flag and the object.
      string s;
      bool ok = true;

      // Missing positions count as "$"; with only two strings in data, attributes three and four
      // are both parsed from "$".
      s = (0 < data.Count) ? data[0] : "$";
      if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1)) {
        ok = false;
        Messages.Handle(Messages.Type.ERROR, "IfcOrganizationRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (1 < data.Count) ? data[1] : "$";
      if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_2)) {
        ok = false;
        Messages.Handle(Messages.Type.ERROR, "IfcOrganizationRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (2 < data.Count) ? data[2] : "$";
      if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> relatingOrganization_3)) {
        ok = false;
        Messages.Handle(Messages.Type.ERROR, "IfcOrganizationRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        relatingOrganization_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (3 < data.Count) ? data[3] : "$";
      if(!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> relatedOrganizations_4)) {
        ok = false;
        Messages.Handle(Messages.Type.ERROR, "IfcOrganizationRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
        // The set's fallback holds an empty collection rather than null.
        relatedOrganizations_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      IfcBase result = new IfcOrganizationRelationship(database, id, name_1, description_2, relatingOrganization_3, relatedOrganizations_4);
      return (ok, result);
    }

    // toIFC ==============================================================================================

    public override string ToString() {
      // Emits the STEP line in attribute order. Name and Description go through SelectToIfcString
      // with the owning Database, while the other two use plain ToIfcString.
      return ImportIO.ToIfcString(IfcId) + "= IFCORGANIZATIONRELATIONSHIP(" + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.ToIfcString(RelatingOrganization) + "," + ImportIO.ToIfcString(RelatedOrganizations) + ");";
    }


    // lists =========================================================================================================

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      // Yields only present, non-null ids, in the order name, description, relating organization,
      // then each related organization.
      if(Name.Data == DataEntry.Value) { IfcId _id = Name.Value; if(!_id.IsNull) { yield return Name.Value; } }
      if(Description.Data == DataEntry.Value) { IfcId _id = Description.Value; if(!_id.IsNull) { yield return Description.Value; } }
      if(RelatingOrganization.Data == DataEntry.Value) { IfcId _id = RelatingOrganization.Value; if(!_id.IsNull) { yield return RelatingOrganization.Value; } }
      if(RelatedOrganizations.Data == DataEntry.Value && RelatedOrganizations.Value != null) { foreach(IfcId _id in RelatedOrganizations.Value.Where(id => !id.IsNull)) { yield return _id; } }
    }

    // copying ==========================================================================================================================

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      // Translates the record's own id and every reference through map, then builds the copy in
      // other with the public constructor, which registers it there.
      IfcId id = IfcId.IfcIdCopy(map);
      Entry<IfcId> name_1 = Name.IfcIdCopy(map);
      Entry<IfcId> description_2 = Description.IfcIdCopy(map);
      Entry<IfcId> relatingOrganization_3 = RelatingOrganization.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> relatedOrganizations_4 = RelatedOrganizations.IfcIdCopy(map);
      new IfcOrganizationRelationship(other, id, name_1, description_2, relatingOrganization_3, relatedOrganizations_4);
    }

    // compare ===========================================================================================================

    public override bool SameData(IIfcBase item) { return SameContent(item); }
    /// <summary>
    /// SameData delegates here, so both checks agree; any object that is not an
    /// IfcOrganizationRelationship is unequal.
    /// </summary>
    public override bool SameContent(IIfcBase item) {
      if(item == null) { return false; }
      IfcOrganizationRelationship o = item as IfcOrganizationRelationship;
      if(o == null) { return false; }
      if(Name != o.Name) { return false; }
      if(Description != o.Description) { return false; }
      if(RelatingOrganization != o.RelatingOrganization) { return false; }
      // Uses the set comparison that matches the set hashing in ComputeContentHash.
      if(!RelatedOrganizations.ContentEqualsExpressSet(o.RelatedOrganizations)) { return false; }
      return true;
    }

    // ContentHashCode ===============================================================================================

    private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingOrganization_3, Entry<ReadOnlyCollection<IfcId>> relatedOrganizations_4) {
      // Fields are fed to the CRC in attribute order and the result is c.Inverse. Changing the
      // order changes every record's hash and must stay consistent with SameContent.
      Crc32 c = new Crc32();
      ImportIO.Add(c, name_1);
      ImportIO.Add(c, description_2);
      ImportIO.Add(c, relatingOrganization_3);
      c.AddExpressSet(relatedOrganizations_4);
      return c.Inverse;
    }

    // ContentCopyHierarchy ==============================================================================

    public override IEnumerable<IfcId> AddOnTo() {
      // The related organizations are the records this one is attached to as an add-on. An absent
      // or null set yields no targets.
      if(RelatedOrganizations.Data == DataEntry.Value && RelatedOrganizations.Value != null) { return RelatedOrganizations.Value.Where(id => !id.IsNull); }
      return Enumerable.Empty<IfcId>();
    }


    // DeepHash & DeepEquals ==================================================

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      // Hashes the three single references deeply. When callAsAddOn is true, the related set is
      // skipped, because that set is exactly the AddOnTo targets. The hash of this record's own
      // add-on list is then mixed in.
      Crc32 c = new Crc32();
      c.AddDeepHash(Database, Name, addOns);
      c.AddDeepHash(Database, Description, addOns);
      c.AddDeepHash(Database, RelatingOrganization, addOns);
      if(!callAsAddOn) { c.AddDeepHashExpressSet(Database, RelatedOrganizations, addOns); }
      // l stays null when addOns is null or has no entry for this id.
      List<IfcId> l = addOns != null && addOns.TryGetValue(IfcId, out l) ? l : null;
      c.Add(Database.DeepHashExpressSet(l, addOns, true));
      return c.Inverse;
    }

    /// <summary>
    /// Mirrors DeepHash step by step, including skipping the related set when callAsAddOn is true.
    /// Both must change together so that deeply equal records hash alike.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if(item == null) { return false; }
      IfcOrganizationRelationship o = item as IfcOrganizationRelationship;
      if(o == null) { return false; }
      if(!Database.DeepEquals(Name, thisAddOns, o.Database, o.Name, itemAddOns)) { return false; }
      if(!Database.DeepEquals(Description, thisAddOns, o.Database, o.Description, itemAddOns)) { return false; }
      if(!Database.DeepEquals(RelatingOrganization, thisAddOns, o.Database, o.RelatingOrganization, itemAddOns)) { return false; }
      if(!callAsAddOn) { if(!Database.DeepEqualsExpressSet(RelatedOrganizations, thisAddOns, o.Database, o.RelatedOrganizations, itemAddOns)) { return false; } }
      // Each side looks up its add-ons under its own id in its own dictionary before the two lists
      // are compared as sets.
      List<IfcId> l = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out l) ? l : null;
      List<IfcId> k = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out k) ? k : null;
      if(!Database.DeepEqualsExpressSet(l, thisAddOns, o.Database, k, itemAddOns, true)) { return false; }
      return true;
    }
  }
}
