/*
 * Holds one organization record in an IfcDatabase as five Entry fields, three single ids and two
 * id lists, each pointing at other records. A record is made in one of two ways: the public
 * constructor computes a CRC32 content hash and registers itself, while Spawn first asks the
 * database for an existing record with equal content and reuses the lowest-numbered one.
 * TryOrganizationFromIfcString builds a record from positional text tokens, and ToString writes it
 * back in the same one-line form. ReferencedIfcIds, AddCopyTo, DeepHash and DeepEquals let the
 * database walk, copy and compare the graph of linked records. The three properties at the end
 * find relationship and person-organization records that point at this one by scanning every
 * record of those types.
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
  /// An organization is a kind of party by which a themed grouping of human resources are made.
  /// </summary>
  public sealed class IfcOrganization : IfcBase, IIfcActorSelect, IIfcBase, IEquatable<IIfcBase>, IIfcObjectReferenceSelect, IIfcResourceObjectSelect
  {
    /// <summary>
    /// An identifier for the organization.
    /// </summary>
    public readonly Entry<IfcId> Identification;
    /// <summary>
    /// A label for the organization.
    /// </summary>
    public readonly Entry<IfcId> Name;
    /// <summary>
    /// A summary description of the organization.
    /// </summary>
    public readonly Entry<IfcId> Description;
    /// <summary>
    /// A list of roles that may be assigned to the organization.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> Roles;
    /// <summary>
    /// A list of addresses that may be assigned to the organization.
    /// NOTE The actual assignment of addresses is done through assignment of the related IfcRelAssignsToActor relationship.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> Addresses;

    public override IfcClassId ClassId() => IfcClassId.IfcOrganization;

    /// <summary>
    /// Normal constructor
    /// </summary>
    public IfcOrganization(IfcDatabase database, IfcId id, Entry<IfcId> identification_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<ReadOnlyCollection<IfcId>> roles_4, Entry<ReadOnlyCollection<IfcId>> addresses_5)
      : this(database, id, identification_1, name_2, description_3, roles_4, addresses_5,
             ComputeContentHash(identification_1, name_2, description_3, roles_4, addresses_5))
      => AddToDatabase();

    /// <summary>
    /// Internal constructor that short-circuits contentHash computation.
    /// Used by static Spawn() method, which needs contentHash to query DataBase.
    /// </summary>
    private IfcOrganization(IfcDatabase database, IfcId id, Entry<IfcId> identification_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<ReadOnlyCollection<IfcId>> roles_4, Entry<ReadOnlyCollection<IfcId>> addresses_5, uint contentHash)
      : base(database, id, contentHash)
    {
      // The private constructor does not register the object, so Spawn can build a throwaway probe
      // with a null database and IfcId.Null only to look for duplicates; the public constructor
      // calls AddToDatabase after this body runs.
      Identification = identification_1;
      Name = name_2;
      Description = description_3;
      Roles = roles_4;
      Addresses = addresses_5;
    }

    /// <summary>
    /// Returns an existing record with the same content if the database has one, so repeated calls
    /// with equal arguments do not add duplicates.
    /// </summary>
    public static IfcOrganization Spawn(IfcDatabase db, Entry<IfcId> identification_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<ReadOnlyCollection<IfcId>> roles_4, Entry<ReadOnlyCollection<IfcId>> addresses_5)
    {
      // The hash is computed once and shared by the probe and the new object, so both carry the
      // same value the database used for lookup.
      var newContentHash = ComputeContentHash(identification_1, name_2, description_3, roles_4, addresses_5);
      var equalIds = db.ExistingIfcId(new IfcOrganization(null, IfcId.Null, identification_1, name_2, description_3, roles_4, addresses_5, newContentHash));
      // With several matches the smallest id wins; for example, matches #12 and #7 return the
      // object stored as #7.
      if (equalIds != null)
        return (IfcOrganization)db.GetObject(new IfcId(equalIds.Select(x => x.Id).Min()));

      // The new id is one past the current maximum; if the highest id is #40, the new record
      // becomes #41.
      var newObject = new IfcOrganization(db, new IfcId(db.MaxIfcId() + 1), identification_1, name_2, description_3, roles_4, addresses_5, newContentHash);
      // Registration is explicit here because the private constructor skips it.
      newObject.AddToDatabase();
      return newObject;
    }

    /// <summary>
    /// Reads the five attributes by position from data; a missing trailing position is treated as
    /// "$", as for a short token list.
    /// </summary>
    public static (bool, IfcBase) TryOrganizationFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
      var parseSuccess = true;

      // Identification
      string v = 0 < data.Count ? data[0] : "$";
      // On a parse failure the error is reported, the field falls back to a Null entry, and
      // parsing goes on, so one bad token does not block the other fields.
      if (!ImportIO.TryFromIfcString(v, out Entry<IfcId> identification_1))
      {
        parseSuccess = false;
        Messages.Handle(Messages.Type.Error, $"IfcOrganization {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {v}");
        identification_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      // Name
      v = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(v, out Entry<IfcId> name_2))
      {
        parseSuccess = false;
        Messages.Handle(Messages.Type.Error, $"IfcOrganization {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {v}");
        name_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      // Description
      v = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(v, out Entry<IfcId> description_3))
      {
        parseSuccess = false;
        Messages.Handle(Messages.Type.Error, $"IfcOrganization {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {v}");
        description_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      // Roles
      v = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(v, out Entry<ReadOnlyCollection<IfcId>> roles_4))
      {
        parseSuccess = false;
        Messages.Handle(Messages.Type.Error, $"IfcOrganization {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {v}");
        // List fields fall back to an empty collection rather than null, so later code that
        // enumerates Value has something to walk.
        roles_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      // Addresses
      v = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(v, out Entry<ReadOnlyCollection<IfcId>> addresses_5))
      {
        parseSuccess = false;
        Messages.Handle(Messages.Type.Error, $"IfcOrganization {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {v}");
        addresses_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }

      // The record is built, and registered by the public constructor, even when parseSuccess is
      // false; only the returned flag tells the caller that fields were replaced.
      return (parseSuccess, new IfcOrganization(database, id, identification_1, name_2, description_3, roles_4, addresses_5));
    }

    /// <summary>
    /// Single id fields go through SelectToIfcString with the database, while the two lists use
    /// ToIfcString; the field order matches the positions read by the parser.
    /// </summary>
    public override string ToString()
      => ImportIO.ToIfcString(IfcId) + "= IFCORGANIZATION("
      + ImportIO.SelectToIfcString(Identification, Database) + ","
      + ImportIO.SelectToIfcString(Name, Database) + ","
      + ImportIO.SelectToIfcString(Description, Database) + ","
      + ImportIO.ToIfcString(Roles) + ","
      + ImportIO.ToIfcString(Addresses) + ");";

    #region Generic Utilities
    /// <summary>
    /// Yields ids in field order: Identification, Name, Description, then every non-null Roles
    /// entry, then every non-null Addresses entry. A field yields nothing unless its Data is Value.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      if (Identification.Data == DataEntry.Value)
      {
        var id = Identification.Value;
        if (!id.IsNull)
          yield return Identification.Value;
      }
      if (Name.Data == DataEntry.Value)
      {
        var id = Name.Value;
        if (!id.IsNull)
          yield return Name.Value;
      }
      if (Description.Data == DataEntry.Value)
      {
        var id = Description.Value;
        if (!id.IsNull)
          yield return Description.Value;
      }
      // The null check guards a Value entry that has no collection.
      if (Roles.Data == DataEntry.Value && Roles.Value != null)
        foreach (var id in Roles.Value.Where(id => !id.IsNull))
          yield return id;

      if (Addresses.Data == DataEntry.Value && Addresses.Value != null)
        foreach (var id in Addresses.Value.Where(id => !id.IsNull))
          yield return id;
    }

    /// <summary>
    /// Maps this record's id and each field through map, then uses the public constructor, which
    /// registers the copy in other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var id = IfcId.IfcIdCopy(map);
      var identification_1 = Identification.IfcIdCopy(map);
      var name_2 = Name.IfcIdCopy(map);
      var description_3 = Description.IfcIdCopy(map);
      var roles_4 = Roles.IfcIdCopy(map);
      var addresses_5 = Addresses.IfcIdCopy(map);
      new IfcOrganization(other, id, identification_1, name_2, description_3, roles_4, addresses_5);
    }

    public override bool SameData(IIfcBase item) => SameContent(item);

    /// <summary>
    /// Single ids compare with ==, and the two lists with ContentEquals, not the ExpressSet variant
    /// that IfcOrganizationRelationship uses for its related list.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item != null && item is IfcOrganization x)
        return
          Identification == x.Identification &&
          Name == x.Name &&
          Description == x.Description &&
          Roles.ContentEquals(x.Roles) &&
          Addresses.ContentEquals(x.Addresses);
      return false;
    }

    /// <summary>
    /// Hashes the same five fields, in the same order, that SameContent compares, so records with
    /// equal content get equal hashes for the database lookup.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> identification_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<ReadOnlyCollection<IfcId>> roles_4, Entry<ReadOnlyCollection<IfcId>> addresses_5)
    {
      var crc = new Crc32();
      crc.Add(identification_1);
      crc.Add(name_2);
      crc.Add(description_3);
      crc.Add(roles_4);
      crc.Add(addresses_5);
      return crc.Inverse;
    }
    #endregion

    #region Deep comparison

    ///  Some addOn-IfcIds must be moved after self in lexical order
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    /// <summary>
    /// Folds in the deep hash of each field, then the deep hash of any add-ons stored under this
    /// record's IfcId in addOns. AddOnTo is empty here, yet add-ons recorded for this id still
    /// count.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var hash = new Crc32();
      hash.AddDeepHash(Database, Identification, addOns);
      hash.AddDeepHash(Database, Name, addOns);
      hash.AddDeepHash(Database, Description, addOns);
      hash.AddDeepHash(Database, Roles, addOns);
      hash.AddDeepHash(Database, Addresses, addOns);

      // Missing map or missing key both give null, which DeepHashExpressSet receives as the add-on
      // list.
      var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var xx) ? xx : null;
      hash.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));

      return hash.Inverse;
    }

    /// <summary>
    /// Compares field by field, each side resolved in its own database, and stops at the first
    /// difference before comparing the two add-on sets.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;

      if (!(item is IfcOrganization x))
        return false;
      if (!Database.DeepEquals(Identification, thisAddOns, x.Database, x.Identification, itemAddOns))
        return false;
      if (!Database.DeepEquals(Name, thisAddOns, x.Database, x.Name, itemAddOns))
        return false;
      if (!Database.DeepEquals(Description, thisAddOns, x.Database, x.Description, itemAddOns))
        return false;
      if (!Database.DeepEquals(Roles, thisAddOns, x.Database, x.Roles, itemAddOns))
        return false;
      if (!Database.DeepEquals(Addresses, thisAddOns, x.Database, x.Addresses, itemAddOns))
        return false;

      // Each side's add-ons are looked up by its own IfcId, since the two records may sit in
      // different databases with different numbering.
      var xxxxA = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var xxx) ? xxx : null;
      var xxxxB = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var xxxx) ? xxxx : null;
      if (!Database.DeepEqualsExpressSet(xxxxA, thisAddOns, x.Database, xxxxB, itemAddOns, true))
        return false;

      return true;
    }
    #endregion

    #region Specifics

    /// <summary>
    /// Each call scans every relationship record and keeps those whose related list contains this
    /// id, so the cost grows with the database size.
    /// </summary>
    public IEnumerable<IfcOrganizationRelationship> IsRelatedBy => Database.GetAllEntitiesOfType(IfcClassId.IfcOrganizationRelationship).Select(x => (IfcOrganizationRelationship)x).Where(x => x.RelatedOrganizations.Data == DataEntry.Value && x.RelatedOrganizations.Value != null && x.RelatedOrganizations.Value.Contains(IfcId));

    /// <summary>
    /// Keeps relationships whose relating organization is exactly this record's id.
    /// </summary>
    public IEnumerable<IfcOrganizationRelationship> Relates => Database.GetAllEntitiesOfType(IfcClassId.IfcOrganizationRelationship).Select(x => (IfcOrganizationRelationship)x).Where(x => x.RelatingOrganization.Data == DataEntry.Value && x.RelatingOrganization.Value == IfcId);

    /// <summary>
    /// Keeps person-organization records whose organization field holds this id.
    /// </summary>
    public IEnumerable<IfcPersonAndOrganization> Engages => Database.GetAllEntitiesOfType(IfcClassId.IfcPersonAndOrganization).Select(x => (IfcPersonAndOrganization)x).Where(x => x.TheOrganization.Data == DataEntry.Value && x.TheOrganization.Value == IfcId);

    #endregion

  }
}
