/*
 * Represents an IFC4 ramp type held in an IfcDatabase, created by parsing a tokenized file line,
 * by Spawn with a fresh id, or by copying from another database. The public constructor computes a
 * CRC32 content hash over every attribute except GlobalId and OwnerHistory and registers the
 * object, while the private constructor takes a ready hash and does not register. Equality has
 * three levels: SameContent, SameData (which adds GlobalId and OwnerHistory), and
 * DeepEquals/DeepHash, which follow referenced ids and add-on objects through the database.
 * SpawnDeepCopyTo copies referenced entities first, then reuses a deep-equal object in the target
 * or creates a new one, recording the id mapping.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;
using NotIfc;
namespace NotIfc.Ifc4 {
  public sealed class IfcRampType : IfcBuildingElementType {
    /// <summary>
    /// Holds a data state together with a value; the hash and equality code read both, and the
    /// value byte only counts when the state is Value.
    /// </summary>
    public readonly Entry<IfcRampTypeEnum> PredefinedType;

    public override IfcClassId ClassId() { return IfcClassId.IfcRampType; }

    /// <summary>
    /// Explicit constructor, that does not check the values, suitable for fast copying from already checked instances.
    /// </summary>
    public IfcRampType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcRampTypeEnum> predefinedType_10)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
    { AddToDatabase(); }
    /// <summary>
    /// Does not call AddToDatabase, so callers either use the result as a throwaway probe or
    /// register it themselves afterwards.
    /// </summary>
    private IfcRampType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcRampTypeEnum> predefinedType_10, uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
    { this.PredefinedType = predefinedType_10; }

    /// <summary>
    /// Spawns a new <see cref="IfcRampType"/> in the database, which will be given a new unique <see cref="IfcId"/>.
    /// </summary>
    public static IfcRampType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcRampTypeEnum> predefinedType_10) {
      // GlobalIds must be unique within a database, so a reused guid aborts with an exception
      // before any id is allocated.
      if (db.GetIfcIdForGuid(globalId_1) != null)
        throw new Exception("IfcRampType.Spawn : database already contains guid " + globalId_1.IfcGuid);
      // The new id is one past the current maximum, so a database whose highest id is 41 gives
      // this object 42; the public constructor then adds it to the database.
      return new IfcRampType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
    }

    /// <summary>
    /// Creates a <see cref="IfcRampType"/> from a (tokenized) line read from an IFC file.
    /// </summary>
    public static (bool, IfcBase) TryRampTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
      // Index 0 of data is not read here, because the GlobalId arrives already parsed as
      // globalId_1.
      string nextEntry;
      bool success = true;
      // A token list shorter than the attribute count treats each missing trailing attribute as
      // "$", the STEP notation for an unset value, so a five-token line leaves attributes from
      // index 5 onward unset.
      nextEntry = (1 < data.Count) ? data[1] : "$";
      // On a parse failure the flag turns false, an Info message names the entity and the bad
      // token, and a Null entry is substituted so parsing continues and every bad attribute gets
      // reported.
      Entry<IfcId> ownerHistory_2; if (!nextEntry.TryFromIfcString(out ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Info, "IfcRampType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + nextEntry); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      nextEntry = (2 < data.Count) ? data[2] : "$";
      Entry<IfcId> name_3; if (!nextEntry.TryFromIfcString(out name_3)) { success = false; Messages.Handle(Messages.Type.Info, "IfcRampType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + nextEntry); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      nextEntry = (3 < data.Count) ? data[3] : "$";
      Entry<IfcId> description_4; if (!nextEntry.TryFromIfcString(out description_4)) { success = false; Messages.Handle(Messages.Type.Info, "IfcRampType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + nextEntry); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      nextEntry = (4 < data.Count) ? data[4] : "$";
      Entry<IfcId> applicableOccurrence_5; if (!nextEntry.TryFromIfcString(out applicableOccurrence_5)) { success = false; Messages.Handle(Messages.Type.Info, "IfcRampType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + nextEntry); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      nextEntry = (5 < data.Count) ? data[5] : "$";
      // List attributes that fail to parse fall back to an empty id collection rather than null,
      // so later code can enumerate them without checks.
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6; if (!nextEntry.TryFromIfcString(out hasPropertySets_6)) { success = false; Messages.Handle(Messages.Type.Info, "IfcRampType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + nextEntry); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
      nextEntry = (6 < data.Count) ? data[6] : "$";
      Entry<ReadOnlyCollection<IfcId>> representationMaps_7; if (!nextEntry.TryFromIfcString(out representationMaps_7)) { success = false; Messages.Handle(Messages.Type.Info, "IfcRampType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + nextEntry); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
      nextEntry = (7 < data.Count) ? data[7] : "$";
      Entry<IfcId> tag_8; if (!nextEntry.TryFromIfcString(out tag_8)) { success = false; Messages.Handle(Messages.Type.Info, "IfcRampType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + nextEntry); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      nextEntry = (8 < data.Count) ? data[8] : "$";
      Entry<IfcId> elementType_9; if (!nextEntry.TryFromIfcString(out elementType_9)) { success = false; Messages.Handle(Messages.Type.Info, "IfcRampType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + nextEntry); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
      nextEntry = (9 < data.Count) ? data[9] : "$";
      // An enum that fails to parse falls back to the NULL member with a Null data state.
      Entry<IfcRampTypeEnum> predefinedType_10; if (!nextEntry.TryFromIfcString(out predefinedType_10)) { success = false; Messages.Handle(Messages.Type.Info, "IfcRampType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcRampTypeEnum> from " + nextEntry); predefinedType_10 = new Entry<IfcRampTypeEnum>(DataEntry.Null, IfcRampTypeEnum.NULL); }
      // The object is built with the public constructor and so is added to the database even when
      // success is false; the caller decides what to do from the flag.
      return (success, new IfcRampType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
    }

    #region IIfcBase
    public override string ToString() {
      // Name, Description, ApplicableOccurrence, Tag and ElementType are written through
      // SelectToIfcString with the database, unlike OwnerHistory, the two lists and the enum,
      // which are written directly.
      return $"{this.IfcId.ToIfcString()}= IFCRAMPTYPE({GlobalId.ToIfcString()},{OwnerHistory.ToIfcString()},{Name.SelectToIfcString(Database)},{Description.SelectToIfcString(Database)},{ApplicableOccurrence.SelectToIfcString(Database)},{HasPropertySets.ToIfcString()},{RepresentationMaps.ToIfcString()},{Tag.SelectToIfcString(Database)},{ElementType.SelectToIfcString(Database)},{PredefinedType.ToIfcString()});";
    }
    /// <summary>
    /// No attribute declared here holds a reference, so the base list is complete.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
    /// <summary>
    /// Each reference is rewritten through the map into the other database's ids; GlobalId and
    /// PredefinedType are carried over unchanged since they hold no reference.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var newId = this.IfcId.IfcIdCopy(map);
      var newOwnerHistory = OwnerHistory.IfcIdCopy(map);
      var newName = Name.IfcIdCopy(map);
      var newDescription = Description.IfcIdCopy(map);
      var newApplicableOccurrence = ApplicableOccurrence.IfcIdCopy(map);
      var newHasPropertySets = HasPropertySets.IfcIdCopy(map);
      var newRepresentationMaps = RepresentationMaps.IfcIdCopy(map);
      var newTag = Tag.IfcIdCopy(map);
      var newElementType = ElementType.IfcIdCopy(map);
      new IfcRampType(other, newId, GlobalId, newOwnerHistory, newName, newDescription, newApplicableOccurrence, newHasPropertySets, newRepresentationMaps, newTag, newElementType, PredefinedType);
    }
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
      // An object already in the map has been copied or matched before, so shared references and
      // repeated calls copy it only once.
      if (!map.ContainsKey(this.IfcId)) {
        // Referenced entities are copied first so their target ids are known before hashing and
        // matching this object.
        var newOwnerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var newName = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var newDescription = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var newApplicableOccurrence = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var newHasPropertySets = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var newRepresentationMaps = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var newTag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var newElementType = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        // If the target already uses this guid, a fresh one is generated to keep guids unique in
        // the target.
        var newGuid = (target.GetIfcIdForGuid(GlobalId) != null) ? target.SpawnGuid() : GlobalId;
        // The hash is computed over the target ids, because objects in the target are indexed by
        // hashes of their own ids.
        var newContentHash = ComputeContentHash(newName, newDescription, newApplicableOccurrence, newHasPropertySets, newRepresentationMaps, newTag, newElementType, PredefinedType);
        // Check if we already have an identical object in the target, if yes, map to that and return
        var existingIds = target.ExistingIfcId(new IfcRampType(null, IfcId.Null, newGuid, newOwnerHistory, newName, newDescription, newApplicableOccurrence, newHasPropertySets, newRepresentationMaps, newTag, newElementType, PredefinedType, newContentHash));
        if (existingIds != null) {
          // Candidates are tried in ascending id order, so when several match, the lowest id is
          // chosen every time.
          foreach (var id in existingIds.OrderBy(x => x.Id)) {
            var iffound = (IfcRampType) target.GetObject(id);
            // The hash can collide, so each candidate is confirmed with a full DeepEquals that
            // includes add-ons.
            if (this.DeepEquals(thisAddOns, iffound, targetAddOns)) {
              map.Add(this.IfcId, id);
              return;
            }
          }
        }
        // Otherwise create a new object
        var newIfc = new IfcRampType(target, new IfcId(target.MaxIfcId() + 1), newGuid, newOwnerHistory, newName, newDescription, newApplicableOccurrence, newHasPropertySets, newRepresentationMaps, newTag, newElementType, PredefinedType, newContentHash);
        newIfc.AddToDatabase();
        // The mapping is recorded before the add-ons are copied, so add-ons that look this object
        // up find its new id.
        map.Add(this.IfcId, newIfc.IfcId);
        List<IfcId> addOnIds;
        // Add-on objects attached to this entity in the source are copied and hooked onto the new
        // id; ids with no object in the source database are skipped.
        if (thisAddOns.TryGetValue(this.IfcId, out addOnIds)) {
          if (addOnIds != null)
            foreach (var other in addOnIds.Select(id => this.Database.GetObject(id)).Where(x => x != null))
              other.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newIfc.IfcId);
        }
      }
    }
    /// <summary>
    /// A ramp type is never an add-on to another object, matching the empty AddOnTo list below, so
    /// there is nothing to attach.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }
    /// <summary>
    /// Compares identity-bearing attributes as well, then delegates the remaining attributes to
    /// SameContent.
    /// </summary>
    public override bool SameData(IIfcBase item) {
      if (item == null) return false;
      if (!(item is IfcRampType other)) return false;
      if (GlobalId != other.GlobalId) return false;
      if (OwnerHistory != other.OwnerHistory) return false;
      return this.SameContent(other);
    }
    public override bool SameContent(IIfcBase item) {
      if (item == null) return false;
      if (!(item is IfcRampType other)) return false;
      if (Name != other.Name) return false;
      if (Description != other.Description) return false;
      if (ApplicableOccurrence != other.ApplicableOccurrence) return false;
      // HasPropertySets is compared as a set and RepresentationMaps as an ordered list;
      // ComputeContentHash and DeepHash use the same split and must stay in step with this method.
      if (!this.HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets)) return false;
      if (!this.RepresentationMaps.ContentEquals(other.RepresentationMaps)) return false;
      if (Tag != other.Tag) return false;
      if (ElementType != other.ElementType) return false;
      if (PredefinedType != other.PredefinedType) return false;
      return true;
    }
    /// <summary>
    /// GlobalId and OwnerHistory are left out, matching SameContent, so objects with equal content
    /// but different guids or owners hash alike.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcRampTypeEnum> predefinedType_10) {
      var __hasher = new Crc32();
      __hasher.Add(name_3);
      __hasher.Add(description_4);
      __hasher.Add(applicableOccurrence_5);
      __hasher.AddExpressSet(hasPropertySets_6);
      __hasher.Add(representationMaps_7);
      __hasher.Add(tag_8);
      __hasher.Add(elementType_9);
      // The data state is hashed on its own so an unset value and a set value hash differently;
      // the enum byte is added only when a value is present.
      __hasher.Add((byte)predefinedType_10.Data);
      if (predefinedType_10.Data == DataEntry.Value)
        __hasher.Add((byte)predefinedType_10.Value);
      return __hasher.Inverse;
    }
    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
    /// <summary>
    /// Referenced entities are hashed through the database rather than by id, so equal structures
    /// in different databases can hash alike.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false) {
      var __hasher = new Obtevia.Crc32();
      __hasher.AddDeepHash(this.Database, Name, addOns);
      __hasher.AddDeepHash(this.Database, Description, addOns);
      __hasher.AddDeepHash(this.Database, ApplicableOccurrence, addOns);
      __hasher.AddDeepHashExpressSet(this.Database, HasPropertySets, addOns);
      __hasher.AddDeepHash(this.Database, RepresentationMaps, addOns);
      __hasher.AddDeepHash(this.Database, Tag, addOns);
      __hasher.AddDeepHash(this.Database, ElementType, addOns);
      __hasher.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value)
        __hasher.Add((byte)PredefinedType.Value);
      List<IfcId> addOnIds;
      // Looks up the add-ons recorded for this id, using null when the dictionary is missing or
      // has no entry.
      var thisAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out addOnIds) ? addOnIds : null;
      // The add-ons are hashed as a set through the database, with the flag marking them as add-on
      // calls.
      __hasher.Add(this.Database.DeepHashExpressSet(thisAddOns, addOns, true));
      return __hasher.Inverse;
    }
    /// <summary>
    /// Mirrors DeepHash attribute by attribute, resolving each reference in its own database so
    /// objects from two different databases can be compared.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false) {
      if (item == null) return false;
      if (!(item is IfcRampType other)) return false;
      if (!this.Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
      if (!this.Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
      if (!this.Database.DeepEquals(ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
      if (!this.Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
      if (!this.Database.DeepEquals(RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) return false;
      if (!this.Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
      if (!this.Database.DeepEquals(ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) return false;
      // The enum holds no reference, so a direct comparison is enough.
      if (PredefinedType != other.PredefinedType) return false;
      List<IfcId> thisAddOnIds;
      var thisAddOns2 = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out thisAddOnIds) ? thisAddOnIds : null;
      List<IfcId> otherAddOnIds;
      var itemAddOns2 = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out otherAddOnIds) ? otherAddOnIds : null;
      // Both objects' add-on lists are compared as sets, so the order in which add-ons were
      // recorded does not matter.
      return this.Database.DeepEqualsExpressSet(thisAddOns2, thisAddOns, other.Database, itemAddOns2, itemAddOns, true);
    }

    #endregion
  }
}
