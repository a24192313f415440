using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
  /// <summary>An IfcRelProjectsElement is a type of IfcRelConnects and is an objectified relationship between an element that potentially projects outside of the element (e.g. protrusions, extensions, appendices).</summary>
  public sealed class IfcRelProjectsElement : IfcRelConnects
  {
    /// <summary>Link to the element that has the possibly still interfering projecting element assigned.</summary>
    public readonly Entry<IfcId> RelatingElement;

    /// <summary>Link to the project, that potentially could be interfering outside the geometric extents of its host element.</summary>
    public readonly Entry<IfcId> RelatedFeatureElement;

    /// <summary>IfcClassId of IfcRelProjectsElement</summary>
    public override IfcClassId ClassId() { return IfcClassId.IfcRelProjectsElement; }

    /// <summary>Construct IfcRelProjectsElement. Invalid ifcId or localId will be reported, but not fixed.</summary>
    public IfcRelProjectsElement(
      IfcDatabase database,
      IfcId id,
      QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> relatingElement_5,
      Entry<IfcId> relatedFeatureElement_6)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingElement_5, relatedFeatureElement_6, ComputeContentHash(name_3, description_4, relatingElement_5, relatedFeatureElement_6))
    {
      // Only the public constructor adds the object to the database. The private one just stores
      // the fields after the hash has been computed from them.
      AddToDatabase();
    }

    /// <summary>Construct IfcRelProjectsElement. Invalid ifcId or localId will be reported, but not fixed.</summary>
    private IfcRelProjectsElement(
      IfcDatabase database,
      IfcId id,
      QGuid globalId_1,
      Entry<IfcId> ownerHistory_2,
      Entry<IfcId> name_3,
      Entry<IfcId> description_4,
      Entry<IfcId> relatingElement_5,
      Entry<IfcId> relatedFeatureElement_6,
      uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
    {
      RelatingElement = relatingElement_5;
      RelatedFeatureElement = relatedFeatureElement_6;
    }

    /// <summary>Spawn IfcRelProjectsElement</summary>
    public static IfcRelProjectsElement Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingElement_5, Entry<IfcId> relatedFeatureElement_6)
    {
      // A duplicate GlobalId makes Spawn throw. The new id is one above the current maximum.
      if (db.GetIfcIdForGuid(globalId_1) != null)
        throw new Exception("IfcRelProjectsElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
      return new IfcRelProjectsElement(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingElement_5, relatedFeatureElement_6);
    }

    /// <summary>Construct IfcRelProjectsElement from the list of Ifc text strings.</summary>
    public static (bool, IfcBase) TryRelProjectsElementFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      bool parseOk = true;
      string dataValue;
      // Index 0 is not read because the global id comes in as globalId_1. Missing trailing fields
      // count as "$", unset.
      dataValue = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(dataValue, out Entry<IfcId> ownerHistory_2))
      {
        // On a parse failure the error is logged, the field becomes a Null entry and parsing
        // continues, so all bad fields are reported in one pass.
        parseOk = false;
        Messages.Handle(Messages.Type.Error, "IfcRelProjectsElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataValue);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      dataValue = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(dataValue, out Entry<IfcId> name_3))
      {
        parseOk = false;
        Messages.Handle(Messages.Type.Error, "IfcRelProjectsElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataValue);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      dataValue = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(dataValue, out Entry<IfcId> description_4))
      {
        parseOk = false;
        Messages.Handle(Messages.Type.Error, "IfcRelProjectsElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataValue);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      dataValue = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(dataValue, out Entry<IfcId> relatingElement_5))
      {
        parseOk = false;
        Messages.Handle(Messages.Type.Error, "IfcRelProjectsElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataValue);
        relatingElement_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      dataValue = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(dataValue, out Entry<IfcId> relatedFeatureElement_6))
      {
        parseOk = false;
        Messages.Handle(Messages.Type.Error, "IfcRelProjectsElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataValue);
        relatedFeatureElement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      // The object is added to the database whatever parseOk says, so callers must act on the flag
      // themselves.
      return (parseOk, new IfcRelProjectsElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingElement_5, relatedFeatureElement_6));
    }

    /// <summary>Express text for all data. Valid Express text for a full property</summary>
    public override string ToString() => IfcId.ToIfcString() + "= IFCRELPROJECTSELEMENT(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + RelatingElement.ToIfcString() + "," + RelatedFeatureElement.ToIfcString() + ");";

    /// <summary>Get id of relating object</summary>
    public override IfcId GetRelatingObjectId() => RelatingElement.Value;

    /// <summary>Get ids of relatedItem objects.</summary>
    public override IEnumerable<IfcId> GetRelatedObjectIds() { if (RelatedFeatureElement.Data == DataEntry.Value && !RelatedFeatureElement.Value.IsNull) yield return RelatedFeatureElement.Value; }

    /// <summary>Get all other Ids for objects that is reference by the resulting Express line.</summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // The base references come first, then the relating element and the related feature. Each is
      // yielded only when it is set and not null.
      foreach (var id in base.ReferencedIfcIds())
        yield return id;
      if (RelatingElement.Data == DataEntry.Value && !RelatingElement.Value.IsNull)
        yield return RelatingElement.Value;
      if (RelatedFeatureElement.Data == DataEntry.Value && !RelatedFeatureElement.Value.IsNull)
        yield return RelatedFeatureElement.Value;
    }

    /// <summary>Add copy to other IfcDatabase.</summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // All ids, including this object's own, go through map. GlobalId is copied unchanged, so
      // both databases hold the same guid.
      var ifcId = IfcId.IfcIdCopy(map);
      var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var name_3 = Name.IfcIdCopy(map);
      var description_4 = Description.IfcIdCopy(map);
      var relatingElement_5 = RelatingElement.IfcIdCopy(map);
      var relatedFeatureElement_6 = RelatedFeatureElement.IfcIdCopy(map);
      _ = new IfcRelProjectsElement(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, relatingElement_5, relatedFeatureElement_6);
    }

    /// <summary>Respawn IfcRelProjectsElement if any is deprecated by replacing deprecated ids with null ids.</summary>
    public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
    {
      // IfcId.Null as the result means the relationship was removed, and null means it is
      // unchanged.
      bool addedReplacement = false;
      // Remove relationship if either RelatingElement.Value or RelatedFeatureElement.Value have become IfcId.Null
      if (RelatingElement.Data != DataEntry.Value || RelatingElement.Value.IsNull || deprecations.Contains(RelatingElement.Value))
      {
        // Both links are single required ids, so a relationship losing either end is removed
        // rather than rebuilt.
        Database.RemoveObject(IfcId);
        return IfcId.Null;
      }
      if (RelatedFeatureElement.Data != DataEntry.Value || RelatedFeatureElement.Value.IsNull || deprecations.Contains(RelatedFeatureElement.Value))
      {
        Database.RemoveObject(IfcId);
        return IfcId.Null;
      }
      // Keep relationship unchanged if nothing was replaced
      if (!addedReplacement)
        return null;
      // Replace this with a new relationship
      Database.RemoveObject(IfcId);
      return new IfcRelProjectsElement(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description,
        RelatingElement, RelatedFeatureElement).IfcId;
    }

    /// <summary>Check if items has the same nominal value as this.</summary>
    public override bool SameData(IIfcBase item) => item is IfcRelProjectsElement item_
      && GlobalId == item_.GlobalId
      && OwnerHistory == item_.OwnerHistory
      && SameContent(item_);

    /// <summary>Check if items has the same nominal value as this.</summary>
    public override bool SameContent(IIfcBase item) => item is IfcRelProjectsElement item_
      && Name == item_.Name
      && Description == item_.Description
      && RelatingElement == item_.RelatingElement
      && RelatedFeatureElement == item_.RelatedFeatureElement;

    /// <summary>Compute the hash value of all content.</summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingElement_5, Entry<IfcId> relatedFeatureElement_6)
    {
      // GlobalId and OwnerHistory are not hashed, matching SameContent, which ignores them too.
      var crc32 = new Crc32();
      crc32.Add(name_3);
      crc32.Add(description_4);
      crc32.Add(relatingElement_5);
      crc32.Add(relatedFeatureElement_6);
      return crc32.Inverse;
    }

    /// <summary>Get ids of add-ons.</summary>
    public override IEnumerable<IfcId> AddOnTo() { if (RelatingElement.Data == DataEntry.Value && !RelatingElement.Value.IsNull) return new IfcId[] { RelatingElement.Value }; else return Enumerable.Empty<IfcId>(); }

    /// <summary>Deep hash from all fields.</summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      // With callAsAddOn, RelatingElement is skipped because it is the host id AddOnTo reports.
      // The add-ons registered for this object are then hashed as a set.
      var crc32 = new Crc32();
      crc32.AddDeepHash(Database, Name, addOns);
      crc32.AddDeepHash(Database, Description, addOns);
      if (!callAsAddOn)
        crc32.AddDeepHash(Database, RelatingElement, addOns);
      crc32.AddDeepHash(Database, RelatedFeatureElement, addOns);
      // Add-on
      crc32.Add(Database.DeepHashExpressSet((addOns != null && addOns.TryGetValue(IfcId, out var list)) ? list : null, addOns, true));
      return crc32.Inverse;
    }

    /// <summary>Deep equal to another item.</summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      // This mirrors DeepHash field by field, including the RelatingElement skip for add-on calls,
      // so deep-equal items hash alike.
      if (item == null || !(item is IfcRelProjectsElement item_))
        return false;
      if (!Database.DeepEquals(Name, thisAddOns, item_.Database, item_.Name, itemAddOns))
        return false;
      if (!Database.DeepEquals(Description, thisAddOns, item_.Database, item_.Description, itemAddOns))
        return false;
      if (!callAsAddOn && !Database.DeepEquals(RelatingElement, thisAddOns, item_.Database, item_.RelatingElement, itemAddOns))
        return false;
      if (!Database.DeepEquals(RelatedFeatureElement, thisAddOns, item_.Database, item_.RelatedFeatureElement, itemAddOns))
        return false;
      // Add-on
      return Database.DeepEqualsExpressSet((thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisList)) ? thisList : null, thisAddOns, item_.Database, (itemAddOns != null && itemAddOns.TryGetValue(item_.IfcId, out var itemList)) ? itemList : null, itemAddOns, true);
    }
  }
}
