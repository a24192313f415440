/*
 * Holds one sanitary terminal product record in an IfcDatabase. It carries a global id and an
 * owner history next to its content attributes. The content hash, SameContent, DeepHash and
 * DeepEquals all leave out GlobalId and OwnerHistory, so records that differ only in those are
 * treated as equal content. Spawn always creates a new record and rejects a global id that is
 * already in use. SpawnDeepCopyTo reuses a deeply equal target record when there is one, and
 * otherwise copies this record and picks a fresh global id when the original is taken.
 * UpdateWithGeometry produces a replacement under the same IfcId with new placement and
 * representation references.
 */
namespace NotIfc.Ifc4 {
  using System.Linq;

  /// <summary />
  public sealed class IfcSanitaryTerminal : IfcFlowTerminal {
    /// <summary />
    public readonly Entry<IfcSanitaryTerminalTypeEnum> PredefinedType;

    /// <summary />
    public override IfcClassId ClassId() {
      return IfcClassId.IfcSanitaryTerminal;
    }

    /// <summary />
    public IfcSanitaryTerminal(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSanitaryTerminalTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) {
      // The public constructor registers the record at once. The private one is kept for probes
      // and for paths that register explicitly.
      AddToDatabase();
    }

    private IfcSanitaryTerminal(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSanitaryTerminalTypeEnum> predefinedType_9, uint contentHash) :
      base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {
      PredefinedType = predefinedType_9;
    }

    public static IfcSanitaryTerminal Spawn( IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSanitaryTerminalTypeEnum> predefinedType_9) {
      // Global ids must be unique within a database, so Spawn throws instead of reusing an
      // existing record.
      if( db.GetIfcIdForGuid( globalId_1) != null) throw new System.Exception("IfcSanitaryTerminal.Spawn : database already contains guid " + globalId_1.IfcGuid);
      // The record goes under the next free id, and the public constructor registers it.
      return new IfcSanitaryTerminal( db, new IfcId( db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
    }

    /// <summary>Parses the given Ifc-string into an IfcSanitaryTerminal, adds it to the given database and returns true, if successfull. Returns false (lacking elements are filled with defaults) if not.</summary>
    public static System.ValueTuple<bool, Ifc4.IfcBase> TrySanitaryTerminalFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data) {
      var noErrors = true;
      string s;
      // Parsing starts at data[1] because the global id arrives separately as globalId_1. A
      // missing trailing field is parsed as "$".
      s = (1 < data.Count) ? data[1] : "$";
      if (!s.TryFromIfcString(out Entry<IfcId> ownerHistory_2)) {
        noErrors = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSanitaryTerminal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        // A null entry stands in for a bad value, and parsing goes on so every failing attribute
        // is reported.
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (2 < data.Count) ? data[2] : "$";
      if (!s.TryFromIfcString(out Entry<IfcId> name_3)) {
        noErrors = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSanitaryTerminal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (3 < data.Count) ? data[3] : "$";
      if (!s.TryFromIfcString(out Entry<IfcId> description_4)) {
        noErrors = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSanitaryTerminal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (4 < data.Count) ? data[4] : "$";
      if (!s.TryFromIfcString(out Entry<IfcId> objectType_5)) {
        noErrors = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSanitaryTerminal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (5 < data.Count) ? data[5] : "$";
      if (!s.TryFromIfcString(out Entry<IfcId> objectPlacement_6)) {
        noErrors = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSanitaryTerminal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (6 < data.Count) ? data[6] : "$";
      if (!s.TryFromIfcString(out Entry<IfcId> representation_7)) {
        noErrors = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSanitaryTerminal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (7 < data.Count) ? data[7] : "$";
      if (!s.TryFromIfcString(out Entry<IfcId> tag_8)) {
        noErrors = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSanitaryTerminal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = (8 < data.Count) ? data[8] : "$";
      if (!s.TryFromIfcString(out Entry<IfcSanitaryTerminalTypeEnum> predefinedType_9)) {
        noErrors = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSanitaryTerminal " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcSanitaryTerminalTypeEnum> from " + s);
        // An unparsable predefined type becomes a null entry holding
        // IfcSanitaryTerminalTypeEnum.NULL.
        predefinedType_9 = new Entry<IfcSanitaryTerminalTypeEnum>(DataEntry.Null, IfcSanitaryTerminalTypeEnum.NULL);
      }
      // The item is constructed and registered even when some attributes failed to parse. The flag
      // only tells the caller about it.
      var newItem =  new IfcSanitaryTerminal(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
      return (noErrors, newItem);
    }

    /// <summary />
    public override string ToString() {
      // Attributes are written in parse order, starting with the global id.
      return IfcId.ToIfcString() + "= IFCSANITARYTERMINAL("
        + GlobalId.ToIfcString() + ","
        + OwnerHistory.ToIfcString() + ","
        + Name.SelectToIfcString(Database) + ","
        + Description.SelectToIfcString(Database) + ","
        + ObjectType.SelectToIfcString(Database) + ","
        + ObjectPlacement.ToIfcString() + ","
        + Representation.ToIfcString() + ","
        + Tag.SelectToIfcString(Database) + ","
        + PredefinedType.ToIfcString() + ");";
    }

    /// <summary />
    public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) {
      // An IsNull id becomes a null entry; any other id becomes a Value entry. Every other
      // attribute, including GlobalId and IfcId, is carried over unchanged.
      return new IfcSanitaryTerminal( Database, this.IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>((objectPlacementId.IsNull) ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>((representationId.IsNull) ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
    }

    /// <summary />
    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
      // This type adds no references beyond those the base class reports.
      return base.ReferencedIfcIds();
    }

    /// <summary />
    public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      // Every reference, and the record's own id, is translated through map into the other
      // database's numbering.
      var ifcId = IfcId.IfcIdCopy(map);
      var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var name_3 = Name.IfcIdCopy(map);
      var description_4 = Description.IfcIdCopy(map);
      var objectType_5 = ObjectType.IfcIdCopy(map);
      var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
      var representation_7 = Representation.IfcIdCopy(map);
      var tag_8 = Tag.IfcIdCopy(map);
      // The copy keeps the same GlobalId, and no check is made for a clash in the other database.
      new IfcSanitaryTerminal(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
    }

    /// <summary />
    public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns) {
      // This record may already have been spawned as a parent of another object. Adding it to map
      // a second time would throw.
      if (map.ContainsKey(IfcId)) return; // check in case this has already been created as a parent for another
      // All referenced records are spawned or matched first, so their target ids are fixed before
      // hashing and lookup.
      var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      // The source global id is kept unless the target already uses it, in which case the target
      // issues a fresh one.
      var newGuid = (target.GetIfcIdForGuid(GlobalId) != null) ? target.SpawnGuid() : GlobalId;
      // The hash leaves out the global id and owner history, so a target record with a different
      // guid can still be found.
      var contentHash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
      // This probe has no database and is never registered. It only carries the target-side data
      // for the lookup.
      var existingIds = target.ExistingIfcId(new IfcSanitaryTerminal(null, IfcId.Null, newGuid, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash));
      if (existingIds != null) {
        // Candidates are tried in ascending id order, and the first one that passes DeepEquals is
        // reused.
        foreach (var existingId in existingIds.OrderBy(x => x.Id)) {
          var existingObject = (IfcSanitaryTerminal)target.GetObject(existingId);
          // DeepEquals ignores GlobalId and OwnerHistory, so the reused record may carry a
          // different guid than the source.
          var match = DeepEquals(thisAddOns, existingObject, targetAddOns, false);
          if (match) {
            map.Add(IfcId, existingId);
            return;
          }
        }
      }
      // A new record is created only when no candidate matches, using the next free target id.
      var newItem = new IfcSanitaryTerminal(target, new IfcId(target.MaxIfcId() + 1), newGuid, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash);
      newItem.AddToDatabase();
      // Records the source-to-target pairing so later references to this terminal resolve to the
      // new id.
      map.Add(IfcId, newItem.IfcId);
      // recursively look for things this is added to and try to spawn them in target
      if (thisAddOns.TryGetValue(IfcId, out var addOnIds) && addOnIds != null) {
        // Add-ons of the source record are spawned onto the new target item. Ids that resolve to
        // no object are skipped.
        foreach (var addOn in addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
          addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newItem.IfcId);
      }
    }

    /// <summary />
    public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId) {
    }


    /// <summary />
    public override bool SameData(IIfcBase item) {
      // Data equality is stricter than content equality: it also needs the same global id and
      // owner history.
      if (item is IfcSanitaryTerminal r) {
        return GlobalId == r.GlobalId
          && OwnerHistory == r.OwnerHistory
          && SameContent(r);
      }
      return false;

    }

    /// <summary />
    public override bool SameContent(IIfcBase item) {
      // Referenced records are compared by id only, not by what they contain.
      if (item is IfcSanitaryTerminal r) {
        return Name == r.Name
          && Description == r.Description
          && ObjectType == r.ObjectType
          && ObjectPlacement == r.ObjectPlacement
          && Representation == r.Representation
          && Tag == r.Tag
          && PredefinedType == r.PredefinedType;
      }
      return false;
    }

    /// <summary>
    /// The hash takes exactly the fields that SameContent compares, so records with equal content
    /// always produce equal hashes.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSanitaryTerminalTypeEnum> predefinedType_9) {
      var crc = new Obtevia.Crc32();
      crc.Add(name_3);
      crc.Add(description_4);
      crc.Add(objectType_5);
      crc.Add(objectPlacement_6);
      crc.Add(representation_7);
      crc.Add(tag_8);
      // The entry kind is always hashed, but the enum value only when it is set. Null entries
      // therefore hash alike.
      crc.Add((byte)predefinedType_9.Data);
      if (predefinedType_9.Data == DataEntry.Value) 
        crc.Add((byte)predefinedType_9.Value);
      return crc.Inverse;
    }

    /// <summary />
    public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() {
      // A sanitary terminal is never attached to other objects as an add-on.
      return System.Linq.Enumerable.Empty<IfcId>();
    }

    /// <summary />
    public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) {
      // OwnerHistory is left out here too, so two terminals differing only in owner history give
      // equal deep hashes.
      var crc = new Obtevia.Crc32();
      // Each reference adds the deep hash of its target rather than its id, which keeps the hash
      // stable across databases.
      crc.AddDeepHash((IfcDataStorage) Database, Name, addOns);
      crc.AddDeepHash((IfcDataStorage) Database, Description, addOns);
      crc.AddDeepHash((IfcDataStorage) Database, ObjectType, addOns);
      crc.AddDeepHash((IfcDataStorage) Database, ObjectPlacement, addOns);
      crc.AddDeepHash((IfcDataStorage) Database, Representation, addOns);
      crc.AddDeepHash((IfcDataStorage) Database, Tag, addOns);
      crc.Add((byte)PredefinedType.Data);
      if( PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
      // The add-ons attached to this terminal are hashed as a set. A missing entry counts as no
      // add-ons.
      var thisAddedTo = (addOns != null && addOns.TryGetValue(IfcId, out var xx)) ? xx : null;
      crc.Add(Database.DeepHashExpressSet( thisAddedTo, addOns, true));
      return crc.Inverse;
    }

    /// <summary>
    /// Compares structure across two databases. GlobalId and OwnerHistory are deliberately not
    /// compared, matching DeepHash.
    /// </summary>
    public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (item == null) return false;
      if (!(item is IfcSanitaryTerminal o)) return false;
      // Each reference check recurses into the referenced records in their own databases and stops
      // at the first difference.
      if ( !((IfcDataStorage) Database).DeepEquals( Name, thisAddOns, (IfcDataStorage) o.Database, o.Name, itemAddOns)) return false;
      if ( !((IfcDataStorage) Database).DeepEquals( Description, thisAddOns, (IfcDataStorage) o.Database, o.Description, itemAddOns)) return false;
      if ( !((IfcDataStorage) Database).DeepEquals( ObjectType, thisAddOns, (IfcDataStorage) o.Database, o.ObjectType, itemAddOns)) return false;
      if ( !((IfcDataStorage) Database).DeepEquals( ObjectPlacement, thisAddOns, (IfcDataStorage) o.Database, o.ObjectPlacement, itemAddOns)) return false;
      if ( !((IfcDataStorage) Database).DeepEquals( Representation, thisAddOns, (IfcDataStorage) o.Database, o.Representation, itemAddOns)) return false;
      if ( !((IfcDataStorage) Database).DeepEquals( Tag, thisAddOns, (IfcDataStorage) o.Database, o.Tag, itemAddOns)) return false;
      // The enum is compared directly after the reference checks.
      if (PredefinedType != o.PredefinedType) return false;
      // Both sides look up their own add-on lists by their own ids, because the two records
      // generally have different ids.
      var thisAddedTo = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var xx)) ? xx : null;
      var otherAddedTo = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var yy)) ? yy : null;
      return Database.DeepEqualsExpressSet( thisAddedTo, thisAddOns, o.Database, otherAddedTo, itemAddOns, true);
    }

  } // IfcSanitaryTerminal
} // namespace NotIfc.Ifc4
