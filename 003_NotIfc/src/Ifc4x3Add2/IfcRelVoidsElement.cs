/*
 * Models a voiding relationship as a database entity that links one building element, on the
 * relating side, to one opening element, on the related side; global id, owner history, name and
 * description come from the IfcRelDecomposes base. The public constructor computes a CRC32 content
 * hash and registers the object, and Spawn, the STEP parser and AddCopyTo all create objects
 * through it. Spawn chooses a fresh id and refuses a guid already in the database. SameData and
 * SameContent compare stored fields directly, while DeepHash and DeepEquals follow references and
 * add-on lists, leaving out the building element when the object is treated as that element's
 * add-on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcRelVoidsElement : IfcRelDecomposes {
    /// <summary>
    /// Reference to the element that holds the void. AddOnTo reports it as the entity this
    /// relationship attaches to, and RespawnRelationship deletes the relationship when it is unset,
    /// null or deprecated.
    /// </summary>
    public readonly Entry<IfcId> RelatingBuildingElement;//IfcId<IfcElement>
    public readonly Entry<IfcId> RelatedOpeningElement;//IfcId<IfcFeatureElementSubtraction>
    public override IfcClassId ClassId() {
      return IfcClassId.IfcRelVoidsElement;
    } // ClassId
    /// <summary>
    /// The content hash covers only name, description and the two element references, not global id
    /// or owner history, so relationships that differ only in those fields get equal hashes.
    /// AddToDatabase runs after the chained constructor has set every field.
    /// </summary>
    public IfcRelVoidsElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingBuildingElement_5, Entry<IfcId> relatedOpeningElement_6)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingBuildingElement_5, relatedOpeningElement_6, ComputeContentHash(name_3, description_4, relatingBuildingElement_5, relatedOpeningElement_6)) {
      AddToDatabase();
    }// IfcRelVoidsElement
    /// <summary>
    /// Takes a precomputed hash and does not register the object; in this class only the public
    /// constructor calls it.
    /// </summary>
    private IfcRelVoidsElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingBuildingElement_5, Entry<IfcId> relatedOpeningElement_6, uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash) {
      RelatingBuildingElement = relatingBuildingElement_5;
      RelatedOpeningElement = relatedOpeningElement_6;
    }// IfcRelVoidsElement
    /// <summary> Spawn is a factory method to create an entity of this class with computed content hash, where you must not pass an id. </summary>
    public static IfcRelVoidsElement Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingBuildingElement_5, Entry<IfcId> relatedOpeningElement_6) {
      // A guid already present in the database makes Spawn throw, so a second relationship with
      // that guid is never created.
      if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcRelVoidsElement.Spawn : database already contains guid " + globalId_1.IfcGuid); }
      // The new id is one above the current maximum, e.g. a database whose largest id is 41 gets
      // #42; the public constructor then registers the object.
      return new IfcRelVoidsElement(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingBuildingElement_5, relatedOpeningElement_6);
    }// Spawn
    /// <summary>
    /// data holds the raw attribute texts. Index 0 is not read here because the global id arrives
    /// already parsed as globalId_1, so parsing starts at index 1.
    /// </summary>
    public static (bool, IfcBase) TryRelVoidsElementFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
      bool success = true;
      {
        // A missing trailing attribute is read as "$", the STEP unset marker, e.g. with four
        // texts, indices 4 and 5 are both read as "$" for entry_3 and entry_4.
        string text_0 = 1 < data.Count ? data[1] : "$";
        // On a parse failure the error is logged, success becomes false and a Null entry takes its
        // place, so the object can still be built.
        if (!ImportIO.TryFromIfcString(text_0, out Entry<IfcId> entry_0)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRelVoidsElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text_0); entry_0 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
        text_0 = 2 < data.Count ? data[2] : "$";
        if (!ImportIO.TryFromIfcString(text_0, out Entry<IfcId> entry_1)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRelVoidsElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text_0); entry_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
        text_0 = 3 < data.Count ? data[3] : "$";
        if (!ImportIO.TryFromIfcString(text_0, out Entry<IfcId> entry_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRelVoidsElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text_0); entry_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
        text_0 = 4 < data.Count ? data[4] : "$";
        if (!ImportIO.TryFromIfcString(text_0, out Entry<IfcId> entry_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRelVoidsElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text_0); entry_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
        text_0 = 5 < data.Count ? data[5] : "$";
        if (!ImportIO.TryFromIfcString(text_0, out Entry<IfcId> entry_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRelVoidsElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text_0); entry_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
        // The object is constructed and registered even when success is false; the caller gets
        // both the flag and the object.
        return (success, new IfcRelVoidsElement(database, id, globalId_1, entry_0, entry_1, entry_2, entry_3, entry_4));
      };
    } // TryRelVoidsElementFromIfcString
    /// <summary> Returns the STEP string for this instance. </summary>
    public override string ToString() {
      // Name and Description go through SelectToIfcString with the database, unlike the plain id
      // references beside them.
      return ImportIO.ToIfcString(IfcId) + "= IFCRELVOIDSELEMENT(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.ToIfcString(RelatingBuildingElement) + "," + ImportIO.ToIfcString(RelatedOpeningElement) + ");";
    }// ToString
    public override IfcId GetRelatingObjectId() {
      return RelatingBuildingElement.Value;
    }// GetRelatingObjectId
    /// <summary>
    /// Yields at most one id, and only when the opening reference is set and non-null.
    /// </summary>
    public override IEnumerable<IfcId> GetRelatedObjectIds() {
      if (RelatedOpeningElement.Data == DataEntry.Value) {
        IfcId id = RelatedOpeningElement.Value;
        if (!id.IsNull) {
          yield return RelatedOpeningElement.Value;
        }
      }
    } // GetRelatedObjectIds
    /// <summary>
    /// Base ids come first, then the building element and then the opening, each only when set and
    /// non-null.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      foreach (IfcId ifcId in base.ReferencedIfcIds()) {
        yield return ifcId;
      }
      if (RelatingBuildingElement.Data == DataEntry.Value) {
        IfcId id = RelatingBuildingElement.Value;
        if (!id.IsNull) {
          yield return RelatingBuildingElement.Value;
        }
      }
      if (RelatedOpeningElement.Data == DataEntry.Value) {
        IfcId id = RelatedOpeningElement.Value;
        if (!id.IsNull) {
          yield return RelatedOpeningElement.Value;
        }
      }
    } // ReferencedIfcIds
    /// <summary>
    /// Every id reference, including this object's own id, is mapped through map. GlobalId is
    /// passed through unchanged, so the other database receives the same guid, and the public
    /// constructor registers the copy there.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
      Entry<IfcId> owner_history_2 = OwnerHistory.IfcIdCopy(map);
      Entry<IfcId> name_3 = Name.IfcIdCopy(map);
      Entry<IfcId> description_4 = Description.IfcIdCopy(map);
      Entry<IfcId> relating_building_element_5 = RelatingBuildingElement.IfcIdCopy(map);
      Entry<IfcId> related_opening_element_6 = RelatedOpeningElement.IfcIdCopy(map);
      _ = new IfcRelVoidsElement(other, id, GlobalId, owner_history_2, name_3, description_4, relating_building_element_5, related_opening_element_6);
    } // AddCopyTo
    /// <summary>
    /// Keeps the relationship only when both ends are set, non-null and not in deprecations, and
    /// then returns null. Otherwise it removes itself from its database and returns IfcId.Null,
    /// checking the building element first.
    /// </summary>
    public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations) {
      if (RelatingBuildingElement.Data == DataEntry.Value && !RelatingBuildingElement.Value.IsNull && !deprecations.Contains(RelatingBuildingElement.Value)) {
      } else { Database.RemoveObject(IfcId); return IfcId.Null; }
      if (RelatedOpeningElement.Data == DataEntry.Value && !RelatedOpeningElement.Value.IsNull && !deprecations.Contains(RelatedOpeningElement.Value)) {
      } else { Database.RemoveObject(IfcId); return IfcId.Null; }
      return null;
    }// RespawnRelationship
    /// <summary>
    /// Adds global id and owner history to the field comparison done by SameContent.
    /// </summary>
    public override bool SameData(IIfcBase item) {
      if (item is IfcRelVoidsElement o) {
        if (GlobalId == o.GlobalId) {
          if (OwnerHistory == o.OwnerHistory) {
            return SameContent(o);
          }
        }
      }
      return false;
    } // SameData
    /// <summary>
    /// Compares the same four fields that ComputeContentHash uses, so two objects equal here also
    /// have equal content hashes.
    /// </summary>
    public override bool SameContent(IIfcBase item) {
      if (item is IfcRelVoidsElement o) {
        if (Name == o.Name) {
          if (Description == o.Description) {
            if (RelatingBuildingElement == o.RelatingBuildingElement) {
              if (RelatedOpeningElement == o.RelatedOpeningElement) {
                return true;
              }
            }
          }
        }
      }
      return false;
    } // SameContent
    /// <summary>
    /// Feeds the four entries into the CRC in a fixed order and returns the inverted CRC, so
    /// reordering these calls changes every stored hash.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingBuildingElement_5, Entry<IfcId> relatedOpeningElement_6) {
      Crc32 crc32 = new Crc32();
      crc32.Add(name_3);
      crc32.Add(description_4);
      crc32.Add(relatingBuildingElement_5);
      crc32.Add(relatedOpeningElement_6);
      return crc32.Inverse;
    } // ComputeContentHash
    #region Deep Hash and Equality
    /// <summary>
    /// The relationship is an add-on only of its building element; an unset or null reference gives
    /// an empty sequence.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() {
      if (RelatingBuildingElement.Data == DataEntry.Value) {
        IfcId id = RelatingBuildingElement.Value;
        if (!id.IsNull) {
          return new IfcId[] { RelatingBuildingElement.Value };
        }
      }
      return Enumerable.Empty<IfcId>();
    } // AddOnTo
    /// <summary>
    /// When called as an add-on, the reference back to the building element it attaches to (see
    /// AddOnTo) is left out. The add-on list for this id is null when addOns is null or has no
    /// entry.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      Crc32 crc32 = new Crc32();
      crc32.AddDeepHash(Database, Name, addOns);
      crc32.AddDeepHash(Database, Description, addOns);
      if (!callAsAddOn) {
        crc32.AddDeepHash(Database, RelatingBuildingElement, addOns);
      }
      crc32.AddDeepHash(Database, RelatedOpeningElement, addOns);
      List<IfcId> addIds = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> ofId) ? ofId : null;
      // Make order of the added thingies irrelevant.
      crc32.Add(Database.DeepHashExpressSet(addIds, addOns, true));
      return crc32.Inverse;
    } // DeepHash
    /// <summary>
    /// Checks the same fields as DeepHash, in the same order and with the same callAsAddOn skip,
    /// and each field is resolved in its own object's database.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (item == null) { return false; }
      if (!(item is IfcRelVoidsElement o)) { return false; }
      if (!Database.DeepEquals(Name, thisAddOns, o.Database, o.Name, itemAddOns)) { return false; }
      if (!Database.DeepEquals(Description, thisAddOns, o.Database, o.Description, itemAddOns)) { return false; }
      if (!callAsAddOn) {
        if (!Database.DeepEquals(RelatingBuildingElement, thisAddOns, o.Database, o.RelatingBuildingElement, itemAddOns)) { return false; }
      }
      if (!Database.DeepEquals(RelatedOpeningElement, thisAddOns, o.Database, o.RelatedOpeningElement, itemAddOns)) { return false; }
      {
        // Each side's add-on list is looked up under that object's own id in its own dictionary,
        // and the lists are compared as sets.
        List<IfcId> addIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> ofId) ? ofId : null;
        List<IfcId> otherAddIds = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> tofId) ? tofId : null;
        if (!Database.DeepEqualsExpressSet(addIds, thisAddOns, o.Database, otherAddIds, itemAddOns, true)) { return false; }
      }
      return true;
    } // DeepEquals
    #endregion
  } // IfcRelVoidsElement
} // NotIfc.Ifc4x3Add2
