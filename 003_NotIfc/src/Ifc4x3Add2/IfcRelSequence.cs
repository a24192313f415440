/*
 * Models a sequencing relation between two process references, with optional time-lag and
 * user-defined type references and an enum sequence type, all held in an IfcDatabase. Objects come
 * from Spawn (fresh id after a guid check), from TryRelSequenceFromIfcString (parsing a list of
 * text fields) or from AddCopyTo (copying into another database with remapped ids). Each of these
 * paths ends in the public constructor, which computes a content hash and calls AddToDatabase.
 * ToString writes the record back out as an IFCRELSEQUENCE line. RespawnRelationship rebuilds or
 * deletes the relation when referenced ids are deprecated, and SameData, SameContent, DeepHash and
 * DeepEquals compare instances at shallow and deep levels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcRelSequence : IfcRelConnects {
    public readonly Entry<IfcId> RelatingProcess;
    public readonly Entry<IfcId> RelatedProcess;
    /// <summary>
    /// TimeLag and UserDefinedSequenceType are optional references: RespawnRelationship clears them
    /// when deprecated rather than deleting the relation, unlike the two process references.
    /// </summary>
    public readonly Entry<IfcId> TimeLag;
    public readonly Entry<IfcSequenceEnum> SequenceType;
    public readonly Entry<IfcId> UserDefinedSequenceType;
    public override IfcClassId ClassId() => IfcClassId.IfcRelSequence;
    /// <summary>
    /// Hashes only the content fields (Name onward, not GlobalId or OwnerHistory) before
    /// delegating. This is the only constructor that calls AddToDatabase, so every object built
    /// through it is registered in its database.
    /// </summary>
    public IfcRelSequence(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingProcess_5, Entry<IfcId> relatedProcess_6, Entry<IfcId> timeLag_7, Entry<IfcSequenceEnum> sequenceType_8, Entry<IfcId> userDefinedSequenceType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingProcess_5, relatedProcess_6, timeLag_7, sequenceType_8, userDefinedSequenceType_9, ComputeContentHash(name_3, description_4, relatingProcess_5, relatedProcess_6, timeLag_7, sequenceType_8, userDefinedSequenceType_9)) {
      AddToDatabase();
    }
    /// <summary>
    /// Only assigns fields and passes the precomputed hash to the base; it is reached solely
    /// through the public constructor.
    /// </summary>
    IfcRelSequence(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingProcess_5, Entry<IfcId> relatedProcess_6, Entry<IfcId> timeLag_7, Entry<IfcSequenceEnum> sequenceType_8, Entry<IfcId> userDefinedSequenceType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash) {
      RelatingProcess = relatingProcess_5;
      RelatedProcess = relatedProcess_6;
      TimeLag = timeLag_7;
      SequenceType = sequenceType_8;
      UserDefinedSequenceType = userDefinedSequenceType_9;
    }
    public static IfcRelSequence Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingProcess_5, Entry<IfcId> relatedProcess_6, Entry<IfcId> timeLag_7, Entry<IfcSequenceEnum> sequenceType_8, Entry<IfcId> userDefinedSequenceType_9) {
      // A guid already present in the database makes Spawn throw instead of creating a duplicate.
      if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcRelSequence.Spawn : database already contains guid " + globalId_1.IfcGuid);
      // The new id is one past the database's current maximum, e.g. a maximum of 41 yields id 42.
      return new IfcRelSequence(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, relatingProcess_5, relatedProcess_6, timeLag_7, sequenceType_8, userDefinedSequenceType_9);
    }
    /// <summary>
    /// Index 0 of data is not read here, because the guid arrives already parsed as globalId_1;
    /// indices 1 to 8 map to the remaining attributes in order. Parsing never stops early: each bad
    /// field logs an error, clears succeeded and falls back to a Null entry. The object is still
    /// constructed, and so registered, and is returned alongside the flag.
    /// </summary>
    public static (bool succeeded, IfcBase result) TryRelSequenceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
      var succeeded = true;
      // A list shorter than needed is treated as unset fields: with data.Count of 5, indices 5 to
      // 8 all read as "$".
      var s_0 = 1<data.Count?data[1]:"$";
      if (!ImportIO.TryFromIfcString(s_0, out Entry<IfcId> ownerHistory_2)) {
        succeeded = false;
        Messages.Handle(Messages.Type.Error, "IfcRelSequence " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_0);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s_0 = 2<data.Count?data[2]:"$";
      if (!ImportIO.TryFromIfcString(s_0, out Entry<IfcId> name_3)) {
        succeeded = false;
        Messages.Handle(Messages.Type.Error, "IfcRelSequence " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_0);
        name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s_0 = 3<data.Count?data[3]:"$";
      if (!ImportIO.TryFromIfcString(s_0, out Entry<IfcId> description_4)) {
        succeeded = false;
        Messages.Handle(Messages.Type.Error, "IfcRelSequence " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_0);
        description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s_0 = 4<data.Count?data[4]:"$";
      if (!ImportIO.TryFromIfcString(s_0, out Entry<IfcId> relatingProcess_5)) {
        succeeded = false;
        Messages.Handle(Messages.Type.Error, "IfcRelSequence " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_0);
        relatingProcess_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s_0 = 5<data.Count?data[5]:"$";
      if (!ImportIO.TryFromIfcString(s_0, out Entry<IfcId> relatedProcess_6)) {
        succeeded = false;
        Messages.Handle(Messages.Type.Error, "IfcRelSequence " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_0);
        relatedProcess_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s_0 = 6<data.Count?data[6]:"$";
      if (!ImportIO.TryFromIfcString(s_0, out Entry<IfcId> timeLag_7)) {
        succeeded = false;
        Messages.Handle(Messages.Type.Error, "IfcRelSequence " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_0);
        timeLag_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s_0 = 7<data.Count?data[7]:"$";
      if (!ImportIO.TryFromIfcString(s_0, out Entry<IfcSequenceEnum> sequenceType_8)) {
        succeeded = false;
        Messages.Handle(Messages.Type.Error, "IfcRelSequence " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcSequenceEnum> from " + s_0);
        // The enum field falls back to IfcSequenceEnum.NULL rather than to a Null id.
        sequenceType_8 = new Entry<IfcSequenceEnum>(DataEntry.Null, IfcSequenceEnum.NULL);
      }
      s_0 = 8<data.Count?data[8]:"$";
      if (!ImportIO.TryFromIfcString(s_0, out Entry<IfcId> userDefinedSequenceType_9)) {
        succeeded = false;
        Messages.Handle(Messages.Type.Error, "IfcRelSequence " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_0);
        userDefinedSequenceType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      return (succeeded, new IfcRelSequence(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingProcess_5, relatedProcess_6, timeLag_7, sequenceType_8, userDefinedSequenceType_9));
    }
    /// <summary>
    /// Name, Description and UserDefinedSequenceType are written with SelectToIfcString and the
    /// database, while the other fields use plain ToIfcString.
    /// </summary>
    public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCRELSEQUENCE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.ToIfcString(RelatingProcess) + "," + ImportIO.ToIfcString(RelatedProcess) + "," + ImportIO.ToIfcString(TimeLag) + "," + ImportIO.ToIfcString(SequenceType) + "," + ImportIO.SelectToIfcString(UserDefinedSequenceType, Database) + ");";
    public override IfcId GetRelatingObjectId() => RelatingProcess.Value;
    /// <summary>
    /// Yields at most one id, and nothing when RelatedProcess is unset or holds a Null id.
    /// </summary>
    public override IEnumerable<IfcId> GetRelatedObjectIds() {
      if (RelatedProcess.Data == DataEntry.Value) {
        var id = RelatedProcess.Value;
        if (id.IsNull != true) yield return RelatedProcess.Value;
      }
    }
    /// <summary>
    /// Yields the base class's references first, then the set, non-Null ids in field order;
    /// SequenceType is an enum and contributes nothing.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      foreach (var id in base.ReferencedIfcIds()) yield return id;
      {
        IfcId id;
        if (RelatingProcess.Data == DataEntry.Value) { id = RelatingProcess.Value; if (id.IsNull != true) yield return RelatingProcess.Value; }
        if (RelatedProcess.Data == DataEntry.Value) { id = RelatedProcess.Value; if (id.IsNull != true) yield return RelatedProcess.Value; }
        if (TimeLag.Data == DataEntry.Value) { id = TimeLag.Value; if (id.IsNull != true) yield return TimeLag.Value; }
        if (UserDefinedSequenceType.Data == DataEntry.Value) { id = UserDefinedSequenceType.Value; if (id.IsNull != true) yield return UserDefinedSequenceType.Value; }
      }
    }
    /// <summary>
    /// Every id-bearing field is translated through map, while GlobalId and SequenceType are
    /// carried over unchanged. The result is built in other through the public constructor, so it
    /// is registered there and not returned.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var resultingIfcId = SharedExtensions.IfcIdCopy(IfcId, map);
      var newOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var newName_3 = Name.IfcIdCopy(map);
      var newDescription_4 = Description.IfcIdCopy(map);
      var newRelatingProcess_5 = RelatingProcess.IfcIdCopy(map);
      var newRelatedProcess_6 = RelatedProcess.IfcIdCopy(map);
      var newTimeLag_7 = TimeLag.IfcIdCopy(map);
      var newUserDefinedSequenceType_9 = UserDefinedSequenceType.IfcIdCopy(map);
      new IfcRelSequence(other, resultingIfcId, GlobalId, newOwnerHistory_2, newName_3, newDescription_4, newRelatingProcess_5, newRelatedProcess_6, newTimeLag_7, SequenceType, newUserDefinedSequenceType_9);
    }
    /// <summary>
    /// There are three outcomes. It returns the Null id when the relation is deleted because a
    /// process reference is unset, Null or deprecated. It returns null when no optional reference
    /// is deprecated and the object stays as it is. Otherwise it returns the id of a replacement
    /// that keeps the same GlobalId and has the deprecated optional references cleared.
    /// </summary>
    public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations) {
      var changed = false;
      if (RelatingProcess.Data != DataEntry.Value || RelatingProcess.Value.IsNull || deprecations.Contains(RelatingProcess.Value)) { Database.RemoveObject(IfcId); return NotIfc.IfcId.Null; }
      if (RelatedProcess.Data != DataEntry.Value || RelatedProcess.Value.IsNull || deprecations.Contains(RelatedProcess.Value)) { Database.RemoveObject(IfcId); return NotIfc.IfcId.Null; }
      var newTimeLag_7 = TimeLag;
      if (TimeLag.Data == DataEntry.Value && deprecations.Contains(TimeLag.Value)) {
        changed = true;
        // A deprecated optional reference becomes an unset entry.
        newTimeLag_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      var newUserDefinedSequenceType_9 = UserDefinedSequenceType;
      if (UserDefinedSequenceType.Data == DataEntry.Value && deprecations.Contains(UserDefinedSequenceType.Value)) {
        changed = true;
        newUserDefinedSequenceType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      if (changed == false) return null;
      // The old object is removed before its replacement is built under a new id one past the
      // current maximum.
      Database.RemoveObject(IfcId);
      return new IfcRelSequence(Database, new IfcId(Database.MaxIfcId()+1), GlobalId, OwnerHistory, Name, Description, RelatingProcess, RelatedProcess, newTimeLag_7, SequenceType, newUserDefinedSequenceType_9).IfcId;
    }
    /// <summary>
    /// SameData extends SameContent with GlobalId and OwnerHistory, so SameContent compares exactly
    /// the fields that ComputeContentHash hashes.
    /// </summary>
    public override bool SameData(IIfcBase item) => item != null && item is IfcRelSequence x && GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory && SameContent(x);
    public override bool SameContent(IIfcBase item) => item != null && item is IfcRelSequence x && Name == x.Name && Description == x.Description && RelatingProcess == x.RelatingProcess && RelatedProcess == x.RelatedProcess && TimeLag == x.TimeLag && SequenceType == x.SequenceType && UserDefinedSequenceType == x.UserDefinedSequenceType;
    /// <summary>
    /// Fields are fed in a fixed order; reordering them changes every resulting hash.
    /// </summary>
    static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingProcess_5, Entry<IfcId> relatedProcess_6, Entry<IfcId> timeLag_7, Entry<IfcSequenceEnum> sequenceType_8, Entry<IfcId> userDefinedSequenceType_9) {
      var crc = new Crc32();
      ImportIO.Add(crc, name_3);
      ImportIO.Add(crc, description_4);
      ImportIO.Add(crc, relatingProcess_5);
      ImportIO.Add(crc, relatedProcess_6);
      ImportIO.Add(crc, timeLag_7);
      // The enum is hashed as its Data flag, plus its value only when set, so two unset entries
      // hash alike whatever value they store.
      crc.Add((byte)sequenceType_8.Data);
      if (sequenceType_8.Data == DataEntry.Value) crc.Add((byte)sequenceType_8.Value);
      ImportIO.Add(crc, userDefinedSequenceType_9);
      return crc.Inverse;
    }
    /// <summary>
    /// This relation never reports itself as an add-on to another object.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
    /// <summary>
    /// Follows ComputeContentHash's field order but hashes referenced objects deeply through
    /// Database. It then folds in a hash of the add-ons listed under this object's IfcId, passing
    /// null when addOns is null or has no entry for it.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      var crc = new Crc32();
      ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, RelatingProcess, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, RelatedProcess, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, TimeLag, addOns);
      crc.Add((byte)SequenceType.Data);
      if (SequenceType.Data == DataEntry.Value) crc.Add((byte)SequenceType.Value);
      ImportDeepComparison.AddDeepHash(crc, Database, UserDefinedSequenceType, addOns);
      var allAddOns = addOns != null && addOns.TryGetValue(IfcId, out var result) ? result : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, allAddOns, addOns, true));
      return crc.Inverse;
    }
    /// <summary>
    /// Checks fields in the same order as DeepHash and returns false at the first mismatch;
    /// SequenceType is compared directly because it holds no reference. Add-on lists are looked up
    /// under each side's own IfcId in its own dictionary, with null passed on when there is none.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (item == null) return false;
      var x = item as IfcRelSequence; if (x == null) return false;
      if (ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns) == false) return false;
      if (ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x.Database, x.Description, itemAddOns) == false) return false;
      if (ImportDeepComparison.DeepEquals(Database, RelatingProcess, thisAddOns, x.Database, x.RelatingProcess, itemAddOns) == false) return false;
      if (ImportDeepComparison.DeepEquals(Database, RelatedProcess, thisAddOns, x.Database, x.RelatedProcess, itemAddOns) == false) return false;
      if (ImportDeepComparison.DeepEquals(Database, TimeLag, thisAddOns, x.Database, x.TimeLag, itemAddOns) == false) return false;
      if (SequenceType != x.SequenceType) return false;
      if (ImportDeepComparison.DeepEquals(Database, UserDefinedSequenceType, thisAddOns, x.Database, x.UserDefinedSequenceType, itemAddOns) == false) return false;
      var thisAllAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisResult) ? thisResult : null;
      var itemAllAddOns = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var itemResult) ? itemResult : null;
      if (SharedDeepComparison.DeepEqualsExpressSet(Database, thisAllAddOns, thisAddOns, x.Database, itemAllAddOns, itemAddOns, true) == false) return false;
      return true;
    }
  }
}
