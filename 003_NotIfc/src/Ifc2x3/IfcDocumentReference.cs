using System;
using System.Collections.Generic;
using System.Linq;
using NotIfc;

namespace NotIfc.Ifc2x3 {
  /// <summary>
  /// A document reference provides a link to a literature reference that is defined outside of its scope.
  /// </summary>

  public sealed class IfcDocumentReference : IfcExternalReference, IIfcDocumentSelect {
    /// <summary>
    /// The attributes and their storage come from IfcExternalReference; this class adds parsing,
    /// writing, hashing and comparison.
    /// </summary>
    public override IfcClassId ClassId() { return IfcClassId.IfcDocumentReference; }

    public IfcDocumentReference(IfcDatabase database, IfcId id,
             Entry<IfcId> location_1, Entry<IfcId> itemReference_2, Entry<IfcId> name_3) 
      : this(database, id, location_1, itemReference_2, name_3, ComputeContentHash(location_1, itemReference_2, name_3))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Takes a precomputed hash and does not add itself to the database; Spawn uses it both to
    /// probe for matches and to build the entity it stores.
    /// </summary>
    private IfcDocumentReference(IfcDatabase database, IfcId id,
             Entry<IfcId> location_1, Entry<IfcId> itemReference_2, Entry<IfcId> name_3, uint contentHash) : base(database, id, location_1, itemReference_2, name_3, contentHash)
    {
    }

    /// <summary>
    /// Spawn an matching entity in the database. 
    /// Returns the exisiting entity if there exists one.
    /// </summary>
    public static IfcDocumentReference Spawn(IfcDatabase db,
                 Entry<IfcId> location_1, Entry<IfcId> itemReference_2, Entry<IfcId> name_3)
    {
      uint contentHash = ComputeContentHash(location_1, itemReference_2, name_3);
      // Probe instance with no database and a null id, used only to find stored entities with
      // equal content.
      var sameContentButsDifferentId = db.ExistingIfcId(new IfcDocumentReference(null, IfcId.Null, location_1, itemReference_2, name_3, contentHash));
      
      if (sameContentButsDifferentId != null) 
      {
        // The smallest matching id is chosen so repeated spawns with the same content return the
        // same entity.
        return (IfcDocumentReference) db.GetObject(new IfcId(sameContentButsDifferentId.Select(x => x.Id).Min()));
      }
      
      // A new id is one past the current maximum, so it never collides.
      var result = new IfcDocumentReference(db, new IfcId(db.MaxIfcId() + 1), location_1, itemReference_2, name_3, contentHash);
      result.AddToDatabase();
      return result;
    }

    /// <summary>
    /// TryParse data into a new IfcDocumentReference entity.
    /// </summary>
    public static ValueTuple<bool, IfcBase> TryDocumentReferenceFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data) {
      bool allOk = true;
      // A missing trailing argument becomes "$", the unset marker.
      string arg = (0 < data.Count) ? data[0] : "$";
      Entry<IfcId> location_1;
      if (!ImportIO.TryFromIfcString(arg, out location_1)) {
        allOk = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcDocumentReference {id.ToIfcString()} : Cannot parse Entry<IfcId> from {arg}");
        // On failure the attribute becomes unset and parsing continues, so all bad arguments are
        // reported; failure shows only in the returned flag.
        location_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      arg = (1 < data.Count) ? data[1] : "$";
      Entry<IfcId> itemReference_2;
      if (!ImportIO.TryFromIfcString(arg, out itemReference_2)) {
        allOk = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcDocumentReference {id.ToIfcString()} : Cannot parse Entry<IfcId> from {arg}");
        itemReference_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      arg = (2 < data.Count) ? data[2] : "$";
      Entry<IfcId> name_3;
      if (!ImportIO.TryFromIfcString(arg, out name_3)) {
        allOk = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcDocumentReference {id.ToIfcString()} : Cannot parse Entry<IfcId> from {arg}");
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      // The entity is added to the database even when parsing partly failed.
      return new ValueTuple<bool, IfcBase>(allOk, new IfcDocumentReference(database, id, location_1, itemReference_2, name_3));
    }

    /// <summary>
    /// The step format of the entity.
    /// </summary>
    public override string ToString() {
      // All three attributes are written in select form, which resolves the id through the
      // database.
      return $"{IfcId.ToIfcString()}= IFCDOCUMENTREFERENCE({ImportIO.SelectToIfcString(Location, Database)},{ImportIO.SelectToIfcString(ItemReference, Database)},{ImportIO.SelectToIfcString(Name, Database)});";
    }

    /// <summary>
    /// The IfcIds referenced by this entity.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Create a copy of this instance mapping IfcIds with the mapping provided. Missing mappings retain the Id.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var ifcId_0 = IfcId.IfcIdCopy(map);
      var location_1 = Location.IfcIdCopy(map);
      var itemReference_2 = ItemReference.IfcIdCopy(map);
      var name_3 = Name.IfcIdCopy(map);
      // The public constructor registers the copy in the other database; the local is unused.
      var copy = new IfcDocumentReference(other, ifcId_0, location_1, itemReference_2, name_3);
    }

    /// <summary>
    /// Shallow check on whether the items entities are of the same class and has the same values/references.
    /// </summary>
    public override bool SameData(IIfcBase item) => SameContent(item);
    public override bool SameContent(IIfcBase item) {
      if (item is null) { return false; }
      if (!(item is IfcDocumentReference i)) { return false; }
      // Plain equality on each attribute; attribute order matches the content hash.
      return Location == i.Location
           && ItemReference == i.ItemReference
           && Name == i.Name;
    }

    private static uint ComputeContentHash(Entry<IfcId> location_1, Entry<IfcId> itemReference_2, Entry<IfcId> name_3) {
      var crc = new Obtevia.Crc32();
      crc.Add(location_1);
      crc.Add(itemReference_2);
      crc.Add(name_3);
      // The inverse gives an entity with all attributes empty the hash 0.
      return crc.Inverse; // This is done to make the "empty" entity to have the hash value 0
    }

    /// <summary>
    /// List of entity ids which this entity is an Add-On for.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() {
      // A document reference is never an add-on to another entity, so deep comparison always
      // includes all its attributes.
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// For use with deep comparison. Returns the same hash for entities that are deeply the same.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      var crc = new Obtevia.Crc32();
      crc.AddDeepHash(Database, Location, addOns);
      crc.AddDeepHash(Database, ItemReference, addOns);
      crc.AddDeepHash(Database, Name, addOns);
      List<IfcId> relatedElements;
      var addOnContent = (addOns != null && addOns.TryGetValue(IfcId, out relatedElements)) ? relatedElements : null;
      // Add-ons attached to this reference, such as a relation pointing at it, still count toward
      // its deep hash.
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnContent, addOns, true));
      return crc.Inverse;
    }

    /// <summary>
    /// For use with deep comparison. Returns true for entities that are deeply the same.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (item is null) { return false; }
      if (!(item is IfcDocumentReference i)) { return false; }
      if (!Database.DeepEquals(Location, thisAddOns, i.Database, i.Location, itemAddOns)) { return false; }
      if (!Database.DeepEquals(ItemReference, thisAddOns, i.Database, i.ItemReference, itemAddOns)) { return false; }
      if (!Database.DeepEquals(Name, thisAddOns, i.Database, i.Name, itemAddOns)) { return false; }
      List<IfcId> thisContent;
      var thisAddOnContent = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisContent)) 
                               ?  thisContent : null;

      List<IfcId> itemContent;
      var itemAddOnContent = (itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out itemContent)) 
                               ? itemContent : null;

      // Ends on add-on content, matching the last step of DeepHash.
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnContent, thisAddOns, i.Database, itemAddOnContent, itemAddOns, true);
    }

    /// <summary>
    /// Reverse lookup that scans every document information entity on each call, keeping those
    /// whose set DocumentReferences contains this id. Cost grows with model size.
    /// </summary>
    public IEnumerable<IfcDocumentInformation> ReferenceToDocument { get {
      return Database.GetAllEntitiesOfType(IfcClassId.IfcDocumentInformation)
        .Select(x => (IfcDocumentInformation) x)
        .Where(x => (x.DocumentReferences.Data == DataEntry.Value) && (x.DocumentReferences.Value != null) && x.DocumentReferences.Value.Contains(IfcId)); }
    }
  }
}
