using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3 {
  /// <summary>
  /// An organization has no GlobalId or owner history, so identical content is treated as the same
  /// entity and Spawn reuses an existing one.
  /// </summary>
  public sealed class IfcOrganization : IfcBase, IIfcActorSelect, IIfcObjectReferenceSelect {
    // attributes
    public readonly Entry<IfcId> Id;
    public readonly Entry<IfcId> Name;
    public readonly Entry<IfcId> Description;
    public readonly Entry<ReadOnlyCollection<IfcId>> Roles;
    public readonly Entry<ReadOnlyCollection<IfcId>> Addresses;

    // interface
    public override IfcClassId ClassId() {
      return IfcClassId.IfcOrganization;
    }

    // constructors
    /// <summary>Constructor that does not give the entity a unique Id, but does add it to the database.</summary>
    /// <param name="database">The database for this entity.</param>
    /// <param name="id">The actual Id of this entity.</param>
    /// <param name="id_1">Attribute Id of type IfcIdentifier.</param>
    /// <param name="name_2">Attribute Name of type IfcLabel.</param>
    /// <param name="description_3">Attribute Description of type IfcText.</param>
    /// <param name="roles_4">Attribute Roles of type IfcActorRole.</param>
    /// <param name="addresses_5">Attribute Addresses of type IfcAddress.</param>
    public IfcOrganization(IfcDatabase database, IfcId id, Entry<IfcId> id_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<ReadOnlyCollection<IfcId>> roles_4, Entry<ReadOnlyCollection<IfcId>> addresses_5)
        : this(database, id, id_1, name_2, description_3, roles_4, addresses_5, ComputeContentHash(id_1, name_2, description_3, roles_4, addresses_5)) {
      // The public constructor registers without a duplicate check; only Spawn deduplicates.
      AddToDatabase();
    }

    /// <summary>Constructor for internal use.</summary>
    private IfcOrganization(IfcDatabase database, IfcId id, Entry<IfcId> id_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<ReadOnlyCollection<IfcId>> roles_4, Entry<ReadOnlyCollection<IfcId>> addresses_5, uint contentHash)
        : base(database, id, contentHash) {
      Id = id_1;
      Name = name_2;
      Description = description_3;
      Roles = roles_4;
      Addresses = addresses_5;
    }

    /// <summary>Constructor that gives the entity a unique Id, and adds it to the database, if no equal item already exists.</summary>
    public static IfcOrganization Spawn(IfcDatabase db, Entry<IfcId> id_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<ReadOnlyCollection<IfcId>> roles_4, Entry<ReadOnlyCollection<IfcId>> addresses_5) {
      // The hash is computed once and shared by the probe and the new item so both agree.
      var hash = ComputeContentHash(id_1, name_2, description_3, roles_4, addresses_5);

      // produce a temp item
      var temp = new IfcOrganization(null, IfcId.Null, id_1, name_2, description_3, roles_4, addresses_5, hash);
      var existing = db.ExistingIfcId(temp);
      if (existing != null)
        return (IfcOrganization)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));

      // create a new one
      var newItem = new IfcOrganization(db, new IfcId(db.MaxIfcId() + 1), id_1, name_2, description_3, roles_4, addresses_5, hash);
      // The private constructor does not register, so registration is done here explicitly.
      newItem.AddToDatabase();
      return newItem;
    }

    /// <summary>Tries to return tuple values to call the constructor. If this fails, the returned boolean is false, and the tuple contains null values.</summary>
    public static (bool, IfcBase) TryOrganizationFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid _, List<string> data) {
      bool success = true;
      string s;
      s = 0 < data.Count ? (data[0]) : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> parsedId_1)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOrganization " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        parsedId_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 1 < data.Count ? (data[1]) : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> parsedName_2)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOrganization " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        parsedName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 2 < data.Count ? (data[2]) : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> parsedDescription_3)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOrganization " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        parsedDescription_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = 3 < data.Count ? (data[3]) : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> parsedRoles_4)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOrganization " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
        // Failed collections fall back to an empty shared collection with the Null flag, so later
        // code need not null-check Value.
        parsedRoles_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      s = 4 < data.Count ? (data[4]) : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> parsedAddresses_5)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOrganization " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
        parsedAddresses_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      return (success, new IfcOrganization(database, id, parsedId_1, parsedName_2, parsedDescription_3, parsedRoles_4, parsedAddresses_5));
    }

    /// <summary>Returns string representation conform IFC (STEP-File).</summary>
    public override string ToString() {
      // Attribute order must match the indices read by TryOrganizationFromIfcString.
      return
      ImportIO.ToIfcString(this.IfcId) + "= IFCORGANIZATION(" +
      ImportIO.SelectToIfcString(Id, Database) + "," +
      ImportIO.SelectToIfcString(Name, Database) + "," +
      ImportIO.SelectToIfcString(Description, Database) + "," +
      ImportIO.ToIfcString(Roles) + "," +
      ImportIO.ToIfcString(Addresses) + ");";
    }

    /// <summary>Returns all referenced IfcIds, without the null Id. This may introduce duplicate Ids.</summary>
    /// <remarks>Referenced Ids include owner history, attributes, and attributes of underlying classes.</remarks>
    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
      if (Id.Data == DataEntry.Value && !Id.Value.IsNull) yield return Id.Value;
      if (Name.Data == DataEntry.Value && !Name.Value.IsNull) yield return Name.Value;
      if (Description.Data == DataEntry.Value && !Description.Value.IsNull) yield return Description.Value;
      // Collections are yielded element by element, skipping null ids; an unset or null collection
      // yields nothing.
      if (Roles.Data == DataEntry.Value && Roles.Value != null) foreach (var id in Roles.Value.Where(id => !id.IsNull)) yield return id;
      if (Addresses.Data == DataEntry.Value && Addresses.Value != null) foreach (var id in Addresses.Value.Where(id => !id.IsNull)) yield return id;
    }

    /// <summary>Add this object to the dictionary copy, and construct a copy in the other database.</summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var IfcId_copy = this.IfcId.IfcIdCopy(map);
      var id_1 = Id.IfcIdCopy(map);
      var name_2 = Name.IfcIdCopy(map);
      var description_3 = Description.IfcIdCopy(map);
      var roles_4 = Roles.IfcIdCopy(map);
      var addresses_5 = Addresses.IfcIdCopy(map);
      var copy = new IfcOrganization(other, IfcId_copy, id_1, name_2, description_3, roles_4, addresses_5);
    }

    /// <summary>Tests deep equality with other instance, with different ids.</summary>
    /// <returns>True if the items have the same id, and all attributes are deep equal.</returns>
    public override bool SameData(IIfcBase item) {
      // With no GlobalId or owner history to add, SameData is exactly SameContent.
      return SameContent(item);
    }

    /// <summary>Test deep equality with other instance, ignoring own id and ownerhistory.</summary>
    /// <returns>True if all attributes, excluding own id and ownerhistory, are deep equal.</returns>
    public override bool SameContent(IIfcBase item) {
      if (item == null) return false;
      var a = item as IfcOrganization;
      if (a == null) return false;
      if (Id != a.Id) return false;
      if (Name != a.Name) return false;
      if (Description != a.Description) return false;
      // Collections are compared by content rather than by reference, so element order and values
      // must match.
      if (!Roles.ContentEquals(a.Roles)) return false;
      if (!Addresses.ContentEquals(a.Addresses)) return false;
      return true;
    }

    /// <summary>
    /// The hash covers every compared attribute, so items equal under SameContent get the same hash
    /// and Spawn finds them.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> id_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<ReadOnlyCollection<IfcId>> roles_4, Entry<ReadOnlyCollection<IfcId>> addresses_5) {
      var h = new Obtevia.Crc32();
      h.Add(id_1);
      h.Add(name_2);
      h.Add(description_3);
      h.Add(roles_4);
      h.Add(addresses_5);
      return h.Inverse;
    }

    /// <summary>Return addon entries, for non-addon entities the enumeration is empty.</summary>
    public override IEnumerable<IfcId> AddOnTo() {
      return System.Linq.Enumerable.Empty<IfcId>();
    }

    /// <summary>Deep hash, ignores own id.</summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      var h = new Obtevia.Crc32();
      h.AddDeepHash(Database, Id, addOns);
      h.AddDeepHash(Database, Name, addOns);
      h.AddDeepHash(Database, Description, addOns);
      h.AddDeepHash(Database, Roles, addOns);
      h.AddDeepHash(Database, Addresses, addOns);
      var theseAddOns = (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> z1)) ? z1 : null;
      h.Add(SharedDeepComparison.DeepHashExpressSet(Database, theseAddOns, addOns, true));
      return h.Inverse;
    }

    /// <summary>Deep equality, ignores own ids, tests if item is comparable by its type.</summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      // A null or differently typed item yields false through the failed cast.
      var a = item as IfcOrganization;
      if (a == null) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Id, thisAddOns, a.Database, a.Id, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, a.Database, a.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, a.Database, a.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Roles, thisAddOns, a.Database, a.Roles, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Addresses, thisAddOns, a.Database, a.Addresses, itemAddOns)) return false;
      var theseAddOns = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> z1)) ? z1 : null;
      var itemsAddOns = (itemAddOns != null && itemAddOns.TryGetValue(a.IfcId, out List<IfcId> z2)) ? z2 : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, theseAddOns, thisAddOns, a.Database, itemsAddOns, itemAddOns, true);
    }

    /// <summary>The enumeration of IfcOrganizationRelationship inverses.</summary>
    public System.Collections.Generic.IEnumerable<IfcOrganizationRelationship> IsRelatedBy => Database.GetAllEntitiesOfType(IfcClassId.IfcOrganizationRelationship).Select(x => (IfcOrganizationRelationship)x).Where(x => x.RelatedOrganizations.Data == DataEntry.Value && x.RelatedOrganizations.Value != null && x.RelatedOrganizations.Value.Contains(IfcId));

    /// <summary>The enumeration of IfcOrganizationRelationship inverses.</summary>
    public System.Collections.Generic.IEnumerable<IfcOrganizationRelationship> Relates => Database.GetAllEntitiesOfType(IfcClassId.IfcOrganizationRelationship).Select(x => (IfcOrganizationRelationship)x).Where(x => x.RelatingOrganization.Data == DataEntry.Value && x.RelatingOrganization.Value == IfcId);

    /// <summary>The enumeration of IfcPersonAndOrganization inverses.</summary>
    public System.Collections.Generic.IEnumerable<IfcPersonAndOrganization> Engages => Database.GetAllEntitiesOfType(IfcClassId.IfcPersonAndOrganization).Select(x => (IfcPersonAndOrganization)x).Where(x => x.TheOrganization.Data == DataEntry.Value && x.TheOrganization.Value == IfcId);
  } // IfcOrganization

} // namespace NotIfc.Ifc2x3
