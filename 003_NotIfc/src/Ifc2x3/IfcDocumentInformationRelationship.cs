/*
 * Holds one entity that links a single relating document to a collection of related documents and
 * to a relationship type, all kept as id references inside an IfcDatabase. Instances come from
 * STEP argument parsing, from Spawn (which reuses an entity with the same content), or from
 * AddCopyTo (which remaps ids into another database). Each is given a CRC32 content hash over its
 * three fields, and that hash goes to the base class. Shallow comparison checks the fields
 * directly, while deep hashing and deep equality follow the references through the database along
 * with add-on lists keyed by entity id. The entity declares itself an add-on of its related
 * documents, so when it is reached as an add-on, the deep routines leave that collection out.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NotIfc;

namespace NotIfc.Ifc2x3 {
  public sealed class IfcDocumentInformationRelationship : IfcBase {
    public override IfcClassId ClassId() { return IfcClassId.IfcDocumentInformationRelationship; }

    /// <summary>
    /// Each field is an Entry whose Data flag tells whether a value is present; readers check it
    /// for DataEntry.Value before they use Value.
    /// </summary>
    public readonly Entry<IfcId> RelatingDocument;
    public readonly Entry<ReadOnlyCollection<IfcId>> RelatedDocuments;
    public readonly Entry<IfcId> RelationshipType;


    /// <summary>
    /// The public constructor always calls AddToDatabase, so any instance built with it, including
    /// parse results and copies, is registered in the given database.
    /// </summary>
    public IfcDocumentInformationRelationship(IfcDatabase database, IfcId id,
             Entry<IfcId> relatingDocument_1, Entry<ReadOnlyCollection<IfcId>> relatedDocuments_2,
             Entry<IfcId> relationshipType_3) 
      : this(database, id, relatingDocument_1, relatedDocuments_2, relationshipType_3, ComputeContentHash(relatingDocument_1, relatedDocuments_2, relationshipType_3))
    {
      AddToDatabase();
    }

    /// <summary>
    /// This constructor takes a hash that is already computed and does not register the instance,
    /// so Spawn uses it both for its lookup probe and for the instance it adds itself.
    /// </summary>
    private IfcDocumentInformationRelationship(IfcDatabase database, IfcId id,
             Entry<IfcId> relatingDocument_1, Entry<ReadOnlyCollection<IfcId>> relatedDocuments_2,
             Entry<IfcId> relationshipType_3, uint contentHash) : base(database, id, contentHash)
    {
      RelatingDocument = relatingDocument_1;
      RelatedDocuments = relatedDocuments_2;
      RelationshipType = relationshipType_3;
    }

    /// <summary>
    /// Spawn an matching entity in the database. 
    /// Returns the exisiting entity if there exists one.
    /// </summary>
    public static IfcDocumentInformationRelationship Spawn(IfcDatabase db,
                 Entry<IfcId> relatingDocument_1, Entry<ReadOnlyCollection<IfcId>> relatedDocuments_2,
                 Entry<IfcId> relationshipType_3)
    {
      uint contentHash = ComputeContentHash(relatingDocument_1, relatedDocuments_2, relationshipType_3);
      // The probe has a null database and IfcId.Null and is never added; it only carries content
      // and hash for the lookup.
      var sameContentButsDifferentId = db.ExistingIfcId(new IfcDocumentInformationRelationship(null, IfcId.Null, relatingDocument_1, relatedDocuments_2, relationshipType_3, contentHash));
      
      if (sameContentButsDifferentId != null) 
      {
        // When several entities match, the one with the smallest id is returned, so repeated calls
        // agree; for example, matches 12 and 7 give 7.
        return (IfcDocumentInformationRelationship) db.GetObject(new IfcId(sameContentButsDifferentId.Select(x => x.Id).Min()));
      }
      
      // The new id is one above the current maximum, for example 42 when the maximum is 41.
      var result = new IfcDocumentInformationRelationship(db, new IfcId(db.MaxIfcId() + 1), relatingDocument_1, relatedDocuments_2, relationshipType_3, contentHash);
      result.AddToDatabase();
      return result;
    }

    /// <summary>
    /// TryParse data into a new IfcDocumentInformationRelationship entity.
    /// </summary>
    public static ValueTuple<bool, IfcBase> TryDocumentInformationRelationshipFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data) {
      bool allOk = true;
      // A missing argument is read as "$", the STEP unset marker.
      string arg = (0 < data.Count) ? data[0] : "$";
      Entry<IfcId> relatingDocument_1;
      if (!ImportIO.TryFromIfcString(arg, out relatingDocument_1)) {
        allOk = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcDocumentInformationRelationship {id.ToIfcString()} : Cannot parse Entry<IfcId> from {arg}");
        // A field that fails to parse is reported and becomes a Null entry, and parsing goes on so
        // that every argument is checked. The entity is still built and registered, with allOk set
        // to false.
        relatingDocument_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      arg = (1 < data.Count) ? data[1] : "$";
      Entry<ReadOnlyCollection<IfcId>> relatedDocuments_2;
      if (!ImportIO.TryFromIfcString(arg, out relatedDocuments_2)) {
        allOk = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcDocumentInformationRelationship {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {arg}");
        // A failed collection falls back to the shared empty id collection rather than to null.
        relatedDocuments_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      arg = (2 < data.Count) ? data[2] : "$";
      Entry<IfcId> relationshipType_3;
      if (!ImportIO.TryFromIfcString(arg, out relationshipType_3)) {
        allOk = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcDocumentInformationRelationship {id.ToIfcString()} : Cannot parse Entry<IfcId> from {arg}");
        relationshipType_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      return new ValueTuple<bool, IfcBase>(allOk, new IfcDocumentInformationRelationship(database, id, relatingDocument_1, relatedDocuments_2, relationshipType_3));
    }

    /// <summary>
    /// The step format of the entity.
    /// </summary>
    public override string ToString() {
      // The relationship type is written through the select formatter, which needs the Database;
      // the two document fields are written as plain references.
      return $"{IfcId.ToIfcString()}= IFCDOCUMENTINFORMATIONRELATIONSHIP({ImportIO.ToIfcString(RelatingDocument)},{ImportIO.ToIfcString(RelatedDocuments)},{ImportIO.SelectToIfcString(RelationshipType, Database)});";
    }

    /// <summary>
    /// The IfcIds referenced by this entity.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      // An id is yielded only when the entry holds a value that is not IfcId.Null; null ids inside
      // the related collection are filtered out too.
      if (RelatingDocument.Data == DataEntry.Value) {
        var result_0 = RelatingDocument.Value;
        if (!result_0.IsNull) {
          yield return RelatingDocument.Value;
        }
      }
      if ((RelatedDocuments.Data == DataEntry.Value) && (RelatedDocuments.Value != null)) {
        foreach (var id in RelatedDocuments.Value.Where(id => !id.IsNull)) {
          yield return id;
        }
      }
      if (RelationshipType.Data == DataEntry.Value) {
        var result_2 = RelationshipType.Value;
        if (!result_2.IsNull) {
          yield return RelationshipType.Value;
        }
      }
    }

    /// <summary>
    /// Create a copy of this instance mapping IfcIds with the mapping provided. Missing mappings retain the Id.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      // Ids that are absent from the map keep their value. Constructing the copy is what adds it
      // to the other database, and nothing is returned.
      var ifcId_0 = IfcId.IfcIdCopy(map);
      var relatingDocument_1 = RelatingDocument.IfcIdCopy(map);
      var relatedDocuments_2 = RelatedDocuments.IfcIdCopy(map);
      var relationshipType_3 = RelationshipType.IfcIdCopy(map);
      var copy = new IfcDocumentInformationRelationship(other, ifcId_0, relatingDocument_1, relatedDocuments_2, relationshipType_3);
    }

    /// <summary>
    /// Shallow check on whether the items entities are of the same class and has the same values/references.
    /// </summary>
    public override bool SameData(IIfcBase item) => SameContent(item);
    public override bool SameContent(IIfcBase item) {
      if (item is null) { return false; }
      // An entity of any other class is never equal, even if its referenced ids match.
      if (!(item is IfcDocumentInformationRelationship i)) { return false; }
      return RelatingDocument == i.RelatingDocument
           && RelatedDocuments.ContentEqualsExpressSet(i.RelatedDocuments)
           && RelationshipType == i.RelationshipType;
    }

    private static uint ComputeContentHash(Entry<IfcId> relatingDocument_1, Entry<ReadOnlyCollection<IfcId>> relatedDocuments_2, Entry<IfcId> relationshipType_3) {
      var crc = new Obtevia.Crc32();
      crc.Add(relatingDocument_1);
      crc.AddExpressSet(relatedDocuments_2);
      crc.Add(relationshipType_3);
      return crc.Inverse; // This is done to make the "empty" entity to have the hash value 0
    }

    /// <summary>
    /// List of entity ids which this entity is an Add-On for.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() {
      // The related documents are the entities this one is attached to, and null ids are left out.
      if ((RelatedDocuments.Data == DataEntry.Value) && (RelatedDocuments.Value != null)) {
        return RelatedDocuments.Value.Where(id => !id.IsNull);
      } else {
        return Enumerable.Empty<IfcId>();
      }
    }

    /// <summary>
    /// For use with deep comparison. Returns the same hash for entities that are deeply the same.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      var crc = new Obtevia.Crc32();
      crc.AddDeepHash(Database, RelatingDocument, addOns);
      // When hashing as an add-on, the related documents are skipped, so the hash does not depend
      // on the entities this one is attached to.
      if (!callAsAddOn) {
        crc.AddDeepHashExpressSet(Database, RelatedDocuments, addOns);
      }
      crc.AddDeepHash(Database, RelationshipType, addOns);
      List<IfcId> relatedElements;
      // Add-ons attached to this entity are looked up by its own id; with no map or no entry, null
      // is passed on.
      var addOnContent = (addOns != null && addOns.TryGetValue(IfcId, out relatedElements)) ? relatedElements : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnContent, addOns, true));
      return crc.Inverse;
    }

    /// <summary>
    /// For use with deep comparison. Returns true for entities that are deeply the same.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (item is null) { return false; }
      if (!(item is IfcDocumentInformationRelationship i)) { return false; }
      // The checks follow the same field order and the same callAsAddOn rule as DeepHash, so
      // entities that are deeply equal hash the same.
      if (!Database.DeepEquals(RelatingDocument, thisAddOns, i.Database, i.RelatingDocument, itemAddOns)) { return false; }
      if (!callAsAddOn) {
        if (!Database.DeepEqualsExpressSet(RelatedDocuments, thisAddOns, i.Database, i.RelatedDocuments, itemAddOns)) { return false; }
      }
      if (!Database.DeepEquals(RelationshipType, thisAddOns, i.Database, i.RelationshipType, itemAddOns)) { return false; }
      List<IfcId> thisContent;
      var thisAddOnContent = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisContent)) 
                               ?  thisContent : null;

      List<IfcId> itemContent;
      var itemAddOnContent = (itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out itemContent)) 
                               ? itemContent : null;

      // The last step compares the add-on lists of both entities, each looked up in its own map by
      // its own id.
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnContent, thisAddOns, i.Database, itemAddOnContent, itemAddOns, true);
    }
  }
}
