/*
 * Stores one relationship record made of four Entry<IfcId> attributes inside an IfcDatabase.
 * Objects come from one of three paths: the public constructor, which hashes the attributes and
 * registers the object; Spawn, which reuses the lowest-id object with the same content or appends
 * one at MaxIfcId()+1; or the string parser, which puts null entries in place of missing or
 * unparseable attributes. Serialisation, reference listing, copying, shallow equality and deep
 * hashing/equality all walk the four attributes in the same order. The related callout is the one
 * target AddOnTo reports, and deep hashing and comparison leave it out when called as an add-on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3 {
  ///<summary>
  /// <para>This entity specifies the relationship between one DraughtingCallout and another DraughtingCallout.</para>
  /// <para>HISTORY New entity in IFC2X2</para>
  /// </summary>
  /// <attribute name="Name">
  ///<para>Definition from IAI: An optional label by which the draughting callout relationship may be identified.</para>
  /// </attribute>
  /// <attribute name="Description">
  ///<para>Definition from IAI: An optional description determining the draughting callout relationship. It can be used for textual representation of the relationship, such as 'Detail of ...' or 'Section A-A' etc.</para>
  ///<para>Definition from ISO/CD 10303-202:1995: The text associated with the entity instance.</para>
  /// </attribute>
  /// <attribute name="RelatingDraughtingCallout">
  ///<para>Definition from IAI: Reference to the relating draughting callout (or any subtype).</para>
  /// </attribute>
  /// <attribute name="RelatedDraughtingCallout">
  ///<para>Definition from IAI: Reference to the related draughting callout (or any subtype).</para>
  /// </attribute>
  public class IfcDraughtingCalloutRelationship : IfcBase {
    /// <summary>
    /// Each entry carries a Data flag, and only entries whose flag is DataEntry.Value hold an id
    /// that other methods follow. Name and Description are serialised through SelectToIfcString,
    /// while the two callout references use plain ToIfcString.
    /// </summary>
    public readonly Entry<IfcId> Name;
    public readonly Entry<IfcId> Description;
    public readonly Entry<IfcId> RelatingDraughtingCallout;
    public readonly Entry<IfcId> RelatedDraughtingCallout;

    public override IfcClassId ClassId() { return IfcClassId.IfcDraughtingCalloutRelationship; }

    /// <summary>
    /// Every object built this way registers itself through AddToDatabase, so the parser and
    /// AddCopyTo need no separate registration step.
    /// </summary>
    public IfcDraughtingCalloutRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> relatingDraughtingCallout, Entry<IfcId> relatedDraughtingCallout)
    : this(database, id, name, description, relatingDraughtingCallout, relatedDraughtingCallout, ComputeContentHash(name, description, relatingDraughtingCallout, relatedDraughtingCallout)) {
      AddToDatabase();
    }
    
    /// <summary>
    /// This constructor does not register the object, which lets Spawn build a probe with a null
    /// database and IfcId.Null purely for lookup. The hash is passed in so that Spawn computes it
    /// only once.
    /// </summary>
    protected IfcDraughtingCalloutRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> relatingDraughtingCallout, Entry<IfcId> relatedDraughtingCallout, UInt32 contentHash) : base(database, id, contentHash) {
      Name = name;
      Description = description;
      RelatingDraughtingCallout = relatingDraughtingCallout;
      RelatedDraughtingCallout = relatedDraughtingCallout;
    }    

    public static IfcDraughtingCalloutRelationship Spawn(IfcDatabase db, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> relatingDraughtingCallout, Entry<IfcId> relatedDraughtingCallout) {
      uint contentHash = ComputeContentHash(name, description, relatingDraughtingCallout, relatedDraughtingCallout);
      // The probe is matched by content, so a value that is not null means at least one equal
      // object already exists.
      var existing = db.ExistingIfcId(new IfcDraughtingCalloutRelationship(null, IfcId.Null, name, description, relatingDraughtingCallout, relatedDraughtingCallout, contentHash));
      if (existing != null)
        return (IfcDraughtingCalloutRelationship)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
      // A new id is one past the current maximum. With a maximum of 40, the new object gets 41.
      var result = new IfcDraughtingCalloutRelationship(db, new IfcId(db.MaxIfcId() + 1), name, description, relatingDraughtingCallout, relatedDraughtingCallout, contentHash);
      // Registration is explicit here because the protected constructor skips it.
      result.AddToDatabase();
      return result;
    }
    
    /// <summary>
    /// The entries in data are attribute strings in declaration order. A missing position is read
    /// as "$", so a two-item list leaves both callout references parsed from "$".
    /// </summary>
    public static (bool success, IfcBase obj) TryDraughtingCalloutRelationshipFromIfcString(IfcDatabase database, IfcId id, QGuid  guid, List<string> data) {
      string s;
      bool success = true;
      // On a parse failure the error is reported, success becomes false and a null entry is
      // substituted, so construction can still go ahead.
      s = 0 < data.Count ? data[0] : "$"; if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> name)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcDraughtingCalloutRelationship {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}"); name = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      s = 1 < data.Count ? data[1] : "$"; if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> description)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcDraughtingCalloutRelationship {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}"); description = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      s = 2 < data.Count ? data[2] : "$"; if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> relatingDraughtingCallout)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcDraughtingCalloutRelationship {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}"); relatingDraughtingCallout = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      s = 3 < data.Count ? data[3] : "$"; if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> relatedDraughtingCallout)) { success = false; Messages.Handle(Messages.Type.Error, $"IfcDraughtingCalloutRelationship {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}"); relatedDraughtingCallout = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      // The object is built and registered even when success is false, so callers must check the
      // flag to learn whether any attribute was replaced.
      return (success, new IfcDraughtingCalloutRelationship(database, id, name, description, relatingDraughtingCallout, relatedDraughtingCallout));
    }

    /// <summary>
    /// The attributes are written in the same order the parser reads them.
    /// </summary>
    public override string ToString() {
      return 
        ImportIO.ToIfcString(IfcId) + 
        $"= IFCDRAUGHTINGCALLOUTRELATIONSHIP({ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.ToIfcString(RelatingDraughtingCallout)},{ImportIO.ToIfcString(RelatedDraughtingCallout)});";
    }

    /// <summary>
    /// Entries without a value, and entries holding a null id, yield nothing, so the result can
    /// have zero to four ids.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      if (Name.Data == DataEntry.Value) { var id = Name.Value; if (!id.IsNull) yield return Name.Value; }
      if (Description.Data == DataEntry.Value) { var id = Description.Value; if (!id.IsNull) yield return Description.Value; }
      if (RelatingDraughtingCallout.Data == DataEntry.Value) { var id = RelatingDraughtingCallout.Value; if (!id.IsNull) yield return RelatingDraughtingCallout.Value; }
      if (RelatedDraughtingCallout.Data == DataEntry.Value) { var id = RelatedDraughtingCallout.Value; if (!id.IsNull) yield return RelatedDraughtingCallout.Value; }
    }


    /// <summary>
    /// The new id and every reference are mapped through map. The public constructor registers the
    /// result in other, so nothing is returned.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var newid = this.IfcId.IfcIdCopy(map);
      var name = Name.IfcIdCopy(map);
      var description = Description.IfcIdCopy(map);
      var relatingDraughtingCallout = RelatingDraughtingCallout.IfcIdCopy(map);
      var relatedDraughtingCallout = RelatedDraughtingCallout.IfcIdCopy(map);
      var obj = new IfcDraughtingCalloutRelationship(other, newid, name, description, relatingDraughtingCallout, relatedDraughtingCallout);
    }

    /// <summary>
    /// Shallow data equality and content equality are the same test for this type.
    /// </summary>
    public override bool SameData(IIfcBase item) =>
      SameContent(item);

    /// <summary>
    /// All four attributes count, compared with Entry's inequality operator. These are the same
    /// values ComputeContentHash reads, so objects that are equal here also share a content hash.
    /// </summary>
    public override bool SameContent(IIfcBase item) {
      if (item is null)
        return false;
      if (!(item is IfcDraughtingCalloutRelationship obj))
        return false;
      // The type test also accepts subclasses, so this check rejects any object that reports a
      // different class id.
      if (IfcClassId.IfcDraughtingCalloutRelationship != obj.ClassId())
        return false;
      if (Name != obj.Name)
        return false;
      if (Description != obj.Description)
        return false;
      if (RelatingDraughtingCallout != obj.RelatingDraughtingCallout)
        return false;
      if (RelatedDraughtingCallout != obj.RelatedDraughtingCallout)
        return false;
      return true;
    }

    /// <summary>
    /// The attributes are added in a fixed order; swapping two Add calls changes every hash and
    /// breaks lookups against objects hashed earlier.
    /// </summary>
    static private uint ComputeContentHash(Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> relatingDraughtingCallout, Entry<IfcId> relatedDraughtingCallout) {
      Crc32 hash = new Crc32();
      ImportIO.Add(hash, name);
      ImportIO.Add(hash, description);
      ImportIO.Add(hash, relatingDraughtingCallout);
      ImportIO.Add(hash, relatedDraughtingCallout);
      return hash.Inverse;
    }

    /// <summary>
    /// Only the related callout is reported, and only when it holds a non-null id; otherwise the
    /// result is empty.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() {
      if (RelatedDraughtingCallout.Data == DataEntry.Value) { var id = RelatedDraughtingCallout.Value; if (!id.IsNull) return new IfcId[] { id }; }
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// When callAsAddOn is true, the related callout (the target AddOnTo reports) is left out of
    /// the hash.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      Crc32 hash = new Crc32();
      ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(hash, Database, RelatingDraughtingCallout, addOns);
      if (!callAsAddOn) ImportDeepComparison.AddDeepHash(hash, Database, RelatedDraughtingCallout, addOns);
      // This is the add-on list recorded under this object's id. It is null when the dictionary is
      // null or has no such key, and its set hash is folded in last.
      var a = addOns != null && addOns.TryGetValue(IfcId, out var v) ? v : null;
      hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, a, addOns, true));
      return hash.Inverse;
    }

    /// <summary>
    /// This mirrors DeepHash field for field, including the callAsAddOn skip, so objects that are
    /// deep-equal under the same flag produce equal deep hashes.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (item == null)
        return false;
      if (!(item is IfcDraughtingCalloutRelationship obj))
        return false;
      if (IfcClassId.IfcDraughtingCalloutRelationship != obj.ClassId())
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, obj.Database, obj.Name, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, obj.Database, obj.Description, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, RelatingDraughtingCallout, thisAddOns, obj.Database, obj.RelatingDraughtingCallout, itemAddOns))
        return false;
      if (!callAsAddOn) if (!ImportDeepComparison.DeepEquals(Database, RelatedDraughtingCallout, thisAddOns, obj.Database, obj.RelatedDraughtingCallout, itemAddOns))
        return false;
      // Each side looks up its add-ons in its own dictionary under its own id, because the two
      // objects may live in different databases.
      var a = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var va) ? va : null;
      var b = itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out var vb) ? vb : null;
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, a, thisAddOns, obj.Database, b, itemAddOns, true))
        return false;
      return true;
    }

  }
}
