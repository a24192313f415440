/*
 * Holds one approval relationship in an IfcDatabase: a relating approval id and a collection of
 * related approval ids, on top of the name and description kept by the base class. Instances are
 * made in three ways. The public constructor hashes the content and registers the object. Spawn
 * returns an existing entity with equal content before it creates a new one. The parser builds one
 * from text fields and logs bad fields without stopping. A built entity writes itself back as a
 * text line, lists the ids it references, copies itself into another database through an id map,
 * and supports shallow and deep comparison. The related approvals are hashed and compared with the
 * set helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;
using System.Linq;
using System.Runtime.CompilerServices;

namespace NotIfc.Ifc4x3Add2
{
  /// <summary>
  /// Sealed, so the `is` test in SameContent and DeepEquals is enough and no ClassId check is made,
  /// unlike the profile classes.
  /// </summary>
  public sealed class IfcApprovalRelationship : IfcResourceLevelRelationship
  {
    // Generated from EXPRESS attributes
    public readonly Entry<global::NotIfc.IfcId> RelatingApproval;
    /// <summary>
    /// Even when Data is Value, the collection itself may be null and may hold Null ids, so every
    /// reader below guards against both.
    /// </summary>
    public readonly Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<global::NotIfc.IfcId>> RelatedApprovals;

    // Constructors
    public override Ifc4x3Add2.IfcClassId ClassId()
    {
      return Ifc4x3Add2.IfcClassId.IfcApprovalRelationship;
    }
    // constructor for creating a new instance with given id
    public IfcApprovalRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingApproval_3, Entry<System.Collections.ObjectModel.ReadOnlyCollection<global::NotIfc.IfcId>> relatedApprovals_4) : this(database, id, name_1, description_2, relatingApproval_3, relatedApprovals_4, ComputeContentHash(name_1, description_2, relatingApproval_3, relatedApprovals_4))
    {
      // Only this public path registers the object; the private constructor leaves it unregistered
      // so Spawn can build a throwaway probe.
      AddToDatabase();
    }
    // constructor taking a precomputed content hash
    private IfcApprovalRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingApproval_3, Entry<System.Collections.ObjectModel.ReadOnlyCollection<global::NotIfc.IfcId>> relatedApprovals_4, uint contentHash) : base(database, id, name_1, description_2, contentHash)
    {
      RelatingApproval = relatingApproval_3;
      RelatedApprovals = relatedApprovals_4;
    }
    /// <summary>
    /// Reuses an existing entity with equal content when the database finds one, otherwise creates
    /// one with the next id. Example: if ExistingIfcId yields ids 7 and 12, the entity with id 7 is
    /// returned; if nothing matches and MaxIfcId is 40, the new entity gets id 41.
    /// </summary>
    public static IfcApprovalRelationship Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingApproval_3, Entry<System.Collections.ObjectModel.ReadOnlyCollection<global::NotIfc.IfcId>> relatedApprovals_4)
    {
      uint contentHash = ComputeContentHash(name_1, description_2, relatingApproval_3, relatedApprovals_4);
      // The probe has a null database and IfcId.Null and is never added; it only carries the
      // content and the precomputed hash for the lookup, and a null result means no match.
      IEnumerable<IfcId> existingId = db.ExistingIfcId(new IfcApprovalRelationship(null, IfcId.Null, name_1, description_2, relatingApproval_3, relatedApprovals_4, contentHash));
      if (existingId != null)
      {
        return (IfcApprovalRelationship)db.GetObject(new IfcId(existingId.Select(x => x.Id).Min()));
      }
      // The private constructor takes the hash computed above so it is not computed twice, which
      // is why AddToDatabase must be called explicitly here.
      IfcApprovalRelationship s = new IfcApprovalRelationship(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, relatingApproval_3, relatedApprovals_4, contentHash);
      s.AddToDatabase();
      return s;
    }
    /// <summary>
    /// Reads the four fields from data in order. A missing position is read as "$". A field that
    /// fails to parse is logged, replaced by a Null entry, and sets success to false. The entity is
    /// still created and registered. Example: with only two elements in data, RelatingApproval and
    /// RelatedApprovals are parsed from "$".
    /// </summary>
    public static (bool success, IfcBase entity) TryApprovalRelationshipFromIfcString(IfcDatabase database, IfcId id, QGuid value, List<string> data)
    {
      bool success = true;
      string part0 = (0 < data.Count) ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(part0, out Entry<IfcId> name_1))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcApprovalRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+ part0);
        name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      part0 = (1 < data.Count) ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(part0, out Entry<IfcId> description_2))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcApprovalRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+ part0);
        description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      part0 = (2 < data.Count) ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(part0, out Entry<IfcId> relatingApproval_3))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcApprovalRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "+ part0);
        relatingApproval_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      part0 = (3 < data.Count) ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(part0, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<global::NotIfc.IfcId>> relatedApprovals_4))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcApprovalRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+ part0);
        // The fallback is an empty collection rather than null, so later readers see no related
        // ids.
        relatedApprovals_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      // The public constructor is used, so the parsed entity is registered in the database even
      // when success is false.
      return (success, new IfcApprovalRelationship(database, id, name_1,
        description_2,
        relatingApproval_3,
        relatedApprovals_4));
    }

    // ToString
    public override string ToString()
    {
      // Name and Description are written with SelectToIfcString and the database; the two approval
      // fields are written with plain ToIfcString.
      return ImportIO.ToIfcString(IfcId)
        + "= IFCAPPROVALRELATIONSHIP("
        + ImportIO.SelectToIfcString(Name, Database) + ","
        + ImportIO.SelectToIfcString(Description, Database) + ","
        + ImportIO.ToIfcString(RelatingApproval) + ","
        + ImportIO.ToIfcString(RelatedApprovals)
        + ");";
    }


    // Navigation
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // Base ids come first, then the relating approval, then each non-Null related id. Example:
      // with relating 5 and related [8, Null, 9], the ids 5, 8 and 9 follow the base ids.
      foreach (IfcId id in base.ReferencedIfcIds()) yield return id;
      if (RelatingApproval.Data == DataEntry.Value && !RelatingApproval.Value.IsNull) yield return RelatingApproval.Value;
      if (RelatedApprovals.Data == DataEntry.Value && RelatedApprovals.Value != null) foreach (IfcId id in RelatedApprovals.Value.Where(id => !id.IsNull)) yield return id;
    }

    // Copy
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // The entity's own id and each referenced id are translated through map. The public
      // constructor registers the copy in other, so nothing is returned.
      IfcId newId = SharedExtensions.IfcIdCopy(IfcId, map);
      Entry<IfcId> newName = ImportExtensions.IfcIdCopy(Name, map);
      Entry<IfcId> newDescription = ImportExtensions.IfcIdCopy(Description, map);
      Entry<IfcId> newRelatingApproval = ImportExtensions.IfcIdCopy(RelatingApproval, map);
      Entry<ReadOnlyCollection<IfcId>> newRelatedApprovals = ImportExtensions.IfcIdCopy(RelatedApprovals, map);
      new IfcApprovalRelationship(other, newId, newName, newDescription, newRelatingApproval, newRelatedApprovals);
    }

    public override bool SameData(IIfcBase item) { return SameContent(item); }
    public override bool SameContent(IIfcBase item)
    {
      if (item is IfcApprovalRelationship other)
      {
        // The three single ids are compared with ==, while the related approvals go through the
        // set comparison, matching the set hashing in ComputeContentHash.
        return Name == other.Name &&
          Description == other.Description &&
          RelatingApproval == other.RelatingApproval &&
          RelatedApprovals.ContentEqualsExpressSet(other.RelatedApprovals);
      }
      return false;
    }
    /// <summary>
    /// Hashes the fields in constructor order, using the set variant for the related approvals.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingApproval_3, Entry<System.Collections.ObjectModel.ReadOnlyCollection<global::NotIfc.IfcId>> relatedApprovals_4)
    {
      Crc32 crc32 = new Crc32();
      ImportIO.Add(crc32, name_1);
      ImportIO.Add(crc32, description_2);
      ImportIO.Add(crc32, relatingApproval_3);
      crc32.AddExpressSet(relatedApprovals_4);
      return crc32.Inverse;
    }

    // Navigation from an instance that wants to add itself to the object that gets referenced, e.g. walls that want to add relation to common wall type object.
    public override IEnumerable<IfcId> AddOnTo()
    {
      // The relationship attaches itself to each non-Null related approval; it attaches to nothing
      // when the entry is not a value or the collection is null.
      if (RelatedApprovals.Data == DataEntry.Value && RelatedApprovals.Value != null) return RelatedApprovals.Value.Where(id => !id.IsNull);
      return Enumerable.Empty<IfcId>();
    }
    // Deep compare
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 crc32 = new Crc32();
      ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(crc32, Database, RelatingApproval, addOns);
      // When hashed as an add-on, the related approvals are left out, because those ids are the
      // entities this relationship attaches itself to through AddOnTo.
      if (!callAsAddOn) {
        ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, RelatedApprovals, addOns);
      }
      // The add-ons registered under this entity's id are hashed as a set and folded in, so
      // entities attached to this one change its deep hash.
      List<IfcId> thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> list) ? list : null;
      crc32.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
      return crc32.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      if (!(item is IfcApprovalRelationship other)) return false;
      if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
      if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
      if (!Database.DeepEquals(RelatingApproval, thisAddOns, other.Database, other.RelatingApproval, itemAddOns)) return false;
      // Mirrors DeepHash: the related approvals are compared only when this is not called as an
      // add-on.
      if (!callAsAddOn && !Database.DeepEqualsExpressSet(RelatedApprovals, thisAddOns, other.Database, other.RelatedApprovals, itemAddOns)) return false;
      List<IfcId> thisAddOns2 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> list) ? list : null;
      List<IfcId> otherAddOns2 = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherList) ? otherList : null;
      // The result depends on the add-on lists of both sides, each looked up by its own id and
      // compared as a set.
      return Database.DeepEqualsExpressSet(thisAddOns2, thisAddOns, other.Database, otherAddOns2, itemAddOns, true);
    }
  }

}
