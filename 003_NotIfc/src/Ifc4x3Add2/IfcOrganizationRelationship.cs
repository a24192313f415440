/*
 * Holds one relationship record that links a relating organization to a list of related
 * organizations, with Name and Description passed to the base IfcResourceLevelRelationship.
 * Construction, Spawn deduplication, parsing and writing follow the same pattern as
 * IfcOrganization. The related list is treated as a set: it is hashed with AddExpressSet and
 * compared with ContentEqualsExpressSet. It is also reported through AddOnTo, and DeepHash and
 * DeepEquals leave it out when called as an add-on. IfcOrganization.IsRelatedBy and Relates find
 * these records through the two organization fields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using static NotIfc.ImportIO;

namespace NotIfc.Ifc4x3Add2
{
  /// <summary>
  /// An organizational relationship combines organizations into a single complex organization as might be found in a corporate logical hierarchy.
  /// </summary>
  public sealed class IfcOrganizationRelationship : IfcResourceLevelRelationship
  {
    /// <summary>
    /// The organization that has authorized or is responsible for an organization relationship.
    /// </summary>
    public readonly Entry<IfcId> RelatingOrganization;
    /// <summary>
    /// The particular organizations that have a relationship to an organization.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> RelatedOrganizations;

    public override IfcClassId ClassId() => IfcClassId.IfcOrganizationRelationship;

    /// <summary>
    /// Normal constructor
    /// </summary>
    public IfcOrganizationRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingOrganization_3, Entry<ReadOnlyCollection<IfcId>> relatedOrganizations_4)
      : this(database, id, name_1, description_2, relatingOrganization_3, relatedOrganizations_4,
             ComputeContentHash(name_1, description_2, relatingOrganization_3, relatedOrganizations_4))
      => AddToDatabase();

    /// <summary>
    /// Internal constructor that short-circuits contentHash computation.
    /// Used by static Spawn() method, which needs contentHash to query DataBase.
    /// </summary>
    private IfcOrganizationRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingOrganization_3, Entry<ReadOnlyCollection<IfcId>> relatedOrganizations_4, uint contentHash)
      : base(database, id, name_1, description_2, contentHash)
    {
      // The base receives the name, description and precomputed hash; as in IfcOrganization, this
      // constructor does not register the object.
      RelatingOrganization = relatingOrganization_3;
      RelatedOrganizations = relatedOrganizations_4;
    }

    /// <summary>
    /// Reuses the lowest-numbered existing match, or else creates a record numbered one past
    /// MaxIfcId and registers it explicitly.
    /// </summary>
    public static IfcOrganizationRelationship Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingOrganization_3, Entry<ReadOnlyCollection<IfcId>> relatedOrganizations_4)
    {
      // The related list enters the hash through AddExpressSet, matching the ExpressSet comparison
      // in SameContent, so the duplicate lookup agrees with content equality.
      var newContentHash = ComputeContentHash(name_1, description_2, relatingOrganization_3, relatedOrganizations_4);
      var equalIds = db.ExistingIfcId(new IfcOrganizationRelationship(null, IfcId.Null, name_1, description_2, relatingOrganization_3, relatedOrganizations_4, newContentHash));
      if (equalIds != null)
        return (IfcOrganizationRelationship)db.GetObject(new IfcId(equalIds.Select(x => x.Id).Min()));

      var newObject = new IfcOrganizationRelationship(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, relatingOrganization_3, relatedOrganizations_4, newContentHash);
      newObject.AddToDatabase();
      return newObject;
    }

    /// <summary>
    /// Reads four positional tokens: name, description, relating organization and related
    /// organizations, with missing positions treated as "$".
    /// </summary>
    public static (bool, IfcBase) TryOrganizationRelationshipFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      var parseSuccess = true;

      // Name
      string v = 0 < data.Count ? data[0] : "$";
      // A bad token is reported and replaced by a Null entry while parsing goes on; parseSuccess
      // records that a replacement happened.
      if (!ImportIO.TryFromIfcString(v, out Entry<IfcId> name_1))
      {
        parseSuccess = false;
        Messages.Handle(Messages.Type.Error, $"IfcOrganizationRelationship {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {v}");
        name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      // Description
      v = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(v, out Entry<IfcId> description_2))
      {
        parseSuccess = false;
        Messages.Handle(Messages.Type.Error, $"IfcOrganizationRelationship {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {v}");
        description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      // RelatingOrganization
      v = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(v, out Entry<IfcId> relatingOrganization_3))
      {
        parseSuccess = false;
        Messages.Handle(Messages.Type.Error, $"IfcOrganizationRelationship {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {v}");
        relatingOrganization_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      // RelatedOrganizations
      v = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(v, out Entry<ReadOnlyCollection<IfcId>> relatedOrganizations_4))
      {
        parseSuccess = false;
        Messages.Handle(Messages.Type.Error, $"IfcOrganizationRelationship {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {v}");
        // The list fallback is an empty collection, so enumerating Value does not meet null.
        relatedOrganizations_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      // The object is built and registered even after a failed field; the caller checks the flag.
      return (parseSuccess, new IfcOrganizationRelationship(database, id, name_1, description_2, relatingOrganization_3, relatedOrganizations_4));
    }

    /// <summary>
    /// Name and Description go through SelectToIfcString, and the organization fields through
    /// ToIfcString, in the order the parser reads them.
    /// </summary>
    public override string ToString()
      => ImportIO.ToIfcString(IfcId) + "= IFCORGANIZATIONRELATIONSHIP("
      + ImportIO.SelectToIfcString(Name, Database) + ","
      + ImportIO.SelectToIfcString(Description, Database) + ","
      + ImportIO.ToIfcString(RelatingOrganization) + ","
      + ImportIO.ToIfcString(RelatedOrganizations) + ");";

    #region Generic Utilities
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // Base ids come first, then the relating organization, then each non-null related
      // organization.
      foreach (var id in base.ReferencedIfcIds())
        yield return id;

      if (RelatingOrganization.Data == DataEntry.Value) { var id = RelatingOrganization.Value; if (!id.IsNull) yield return RelatingOrganization.Value; };
      if (RelatedOrganizations.Data == DataEntry.Value && RelatedOrganizations.Value != null)
        foreach (var id in RelatedOrganizations.Value.Where(id => !id.IsNull))
          yield return id;
    }

    /// <summary>
    /// Every id, including this record's own, is mapped through map before the public constructor
    /// registers the copy in other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var id = IfcId.IfcIdCopy(map);
      var name_1 = Name.IfcIdCopy(map);
      var description_2 = Description.IfcIdCopy(map);
      var relatingOrganization_3 = RelatingOrganization.IfcIdCopy(map);
      var relatedOrganizations_4 = RelatedOrganizations.IfcIdCopy(map);
      new IfcOrganizationRelationship(other, id, name_1, description_2, relatingOrganization_3, relatedOrganizations_4);
    }

    public override bool SameData(IIfcBase item) => SameContent(item);

    /// <summary>
    /// Name, Description and RelatingOrganization compare with ==, and the related list uses the
    /// ExpressSet comparison.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item != null && item is IfcOrganizationRelationship x)
        return
          Name == x.Name &&
          Description == x.Description &&
          RelatingOrganization == x.RelatingOrganization &&
          RelatedOrganizations.ContentEqualsExpressSet(x.RelatedOrganizations);
      return false;
    }

    /// <summary>
    /// Field order must stay as it is, since the hash depends on the order of Add calls.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingOrganization_3, Entry<ReadOnlyCollection<IfcId>> relatedOrganizations_4)
    {
      var crc = new Crc32();
      crc.Add(name_1);
      crc.Add(description_2);
      crc.Add(relatingOrganization_3);
      crc.AddExpressSet(relatedOrganizations_4);
      return crc.Inverse;
    }
    #endregion

    #region Deep comparison
    ///  Some addOn-IfcIds must be moved after self in lexical order
    public override IEnumerable<IfcId> AddOnTo()
    {
      // Reports each non-null related organization id; a list that is absent or null reports none,
      // using the same guards as ReferencedIfcIds.
      if (RelatedOrganizations.Data == DataEntry.Value && RelatedOrganizations.Value != null)
        return RelatedOrganizations.Value.Where(id => !id.IsNull);
      return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var hash = new Crc32();
      hash.AddDeepHash(Database, Name, addOns);
      hash.AddDeepHash(Database, Description, addOns);
      hash.AddDeepHash(Database, RelatingOrganization, addOns);
      // When hashed as an add-on, the related set is left out, so the hash then depends only on
      // name, description, relating organization and this record's own add-ons.
      if (!callAsAddOn)
        hash.AddDeepHashExpressSet(Database, RelatedOrganizations, addOns);

      var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var xx) ? xx : null;
      hash.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));

      return hash.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;

      if (!(item is IfcOrganizationRelationship x))
        return false;
      if (!Database.DeepEquals(Name, thisAddOns, x.Database, x.Name, itemAddOns))
        return false;
      if (!Database.DeepEquals(Description, thisAddOns, x.Database, x.Description, itemAddOns))
        return false;
      if (!Database.DeepEquals(RelatingOrganization, thisAddOns, x.Database, x.RelatingOrganization, itemAddOns))
        return false;
      // Skips the related set under the same condition as DeepHash, so records judged equal here
      // also hash alike there.
      if (!callAsAddOn)
        if (!Database.DeepEqualsExpressSet(RelatedOrganizations, thisAddOns, x.Database, x.RelatedOrganizations, itemAddOns))
          return false;

      // Add-ons are looked up by each record's own id in its own map; a missing map or key gives
      // null.
      var xxxxA = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var xxx) ? xxx : null;
      var xxxxB = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var xxxx) ? xxxx : null;
      if (!Database.DeepEqualsExpressSet(xxxxA, thisAddOns, x.Database, xxxxB, itemAddOns, true))
        return false;

      return true;
    }
    #endregion

  }
}
