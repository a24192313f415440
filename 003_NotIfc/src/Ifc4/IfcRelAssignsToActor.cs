/*
 * Represents an IFC relationship that assigns a set of objects to one actor, optionally with a
 * role. It handles parsing from STEP attribute strings, writing a STEP line, copying between
 * databases, dropping deprecated references, and equality and hashing. Objects built through the
 * public constructor get their content hash computed and are registered in their database. The
 * private constructor takes a precomputed hash and does not register. The content hash covers
 * every attribute except GlobalId and OwnerHistory, and SameData adds those two back.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Collections.ObjectModel;
namespace NotIfc.Ifc4
{
    using static global::ImportIO;
    public sealed class IfcRelAssignsToActor : IfcRelAssigns 
    {
        /// <summary>
        /// Id of the actor that the related objects are assigned to; RespawnRelationship deletes
        /// the whole relationship when this entry is absent, holds a null id, or is deprecated.
        /// </summary>
        public readonly Entry<IfcId> RelatingActor;
        /// <summary>
        /// Id of the role; unlike RelatingActor, a missing value here is never a reason for
        /// RespawnRelationship to delete the relationship.
        /// </summary>
        public readonly Entry<IfcId> ActingRole;
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcRelAssignsToActor;
        }
    /// <summary>
    /// Computes the content hash from the six content attributes, runs the private constructor,
    /// then calls AddToDatabase, so every object built this way is immediately registered in
    /// database.
    /// </summary>
    public IfcRelAssignsToActor(IfcDatabase database, IfcId id
        , Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingActor_7, Entry<IfcId> actingRole_8) 
        : this(database, id
      , globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingActor_7, actingRole_8
      , ComputeContentHash(name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingActor_7, actingRole_8))
        {
        AddToDatabase();
    }

    /// <summary>
    /// Stores the fields without registering; SpawnDeepCopyTo uses it both for a detached probe
    /// with a null database and for a copy that it registers itself.
    /// </summary>
    private IfcRelAssignsToActor(IfcDatabase database, IfcId id
        , Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingActor_7, Entry<IfcId> actingRole_8
      , uint contentHash) : base(database, id
      , globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6
      , contentHash)
        {
        RelatingActor = relatingActor_7;
        ActingRole = actingRole_8;
    }

    /// <summary>
    /// Throws if db already maps this GlobalId to an id, then takes one above the current maximum
    /// id; for example, a maximum of 41 gives 42. The public constructor adds the result to db.
    /// </summary>
    public static IfcRelAssignsToActor Spawn(
        IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingActor_7, Entry<IfcId> actingRole_8) {
        if(db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcRelAssignsToActor.Spawn : database already contains guid " + globalId_1.IfcGuid);
        return new IfcRelAssignsToActor(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingActor_7, actingRole_8);
      }
  /// <summary>
  /// Reads attributes from the split STEP argument list; index 0 is not read because the global id
  /// arrives already parsed as globalId_1. Any index past the end of data is read as "$", the STEP
  /// unset marker. A field that fails to parse is logged as a warning, replaced by a Null entry and
  /// sets isValid to false, yet the object is still built and registered and returned alongside
  /// false.
  /// </summary>
  public static (bool, IfcBase) TryRelAssignsToActorFromIfcString(IfcDatabase database, 
        IfcId id, Obtevia.QGuid globalId_1 ,List<string> data) {
            var isValid = true;
            string txt;
      txt = data.Count > 1 ? data[1] : "$";
      Entry<IfcId> name_3;
      if(!ImportIO.TryFromIfcString(txt, out name_3)) {
        isValid = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcRelAssignsToActor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      txt = data.Count > 2 ? data[2] : "$";
      Entry<IfcId> description_4;
      if(!ImportIO.TryFromIfcString(txt, out description_4)) {
        isValid = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcRelAssignsToActor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      txt = data.Count > 3 ? data[3] : "$";
      Entry<IfcId> ownerHistory_2;
      if(!ImportIO.TryFromIfcString(txt, out ownerHistory_2)) {
        isValid = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcRelAssignsToActor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      txt = data.Count > 4 ? data[4] : "$";
      Entry<ReadOnlyCollection<IfcId>> relatedObjects_5;
      if(!ImportIO.TryFromIfcString(txt, out relatedObjects_5)) {
        isValid = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcRelAssignsToActor " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + txt);
        // A failed collection parse falls back to ImportIO.EmptyIfcIdCollection rather than to a
        // null collection.
        relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      txt = data.Count > 5 ? data[5] : "$";
      Entry<IfcObjectTypeEnum> relatedObjectsType_6;
      if(!ImportIO.TryFromIfcString(txt, out relatedObjectsType_6)) {
        isValid = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcRelAssignsToActor " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcObjectTypeEnum> from " + txt);
        relatedObjectsType_6 = new Entry<IfcObjectTypeEnum>(DataEntry.Null, IfcObjectTypeEnum.NULL);
      }
      txt = data.Count > 6 ? data[6] : "$";
      Entry<IfcId> relatingActor_7;
      if(!ImportIO.TryFromIfcString(txt, out relatingActor_7)) {
        isValid = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcRelAssignsToActor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt);
        relatingActor_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      txt = data.Count > 7 ? data[7] : "$";
      Entry<IfcId> actingRole_8;
      if(!ImportIO.TryFromIfcString(txt, out actingRole_8)) {
        isValid = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcRelAssignsToActor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + txt);
        actingRole_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      // Arguments bind by position, so data[1] becomes OwnerHistory, data[2] Name and data[3]
      // Description, independent of the local variable names.
      return (isValid, new IfcRelAssignsToActor(database, id, globalId_1 ,name_3, description_4, ownerHistory_2, relatedObjects_5, relatedObjectsType_6, relatingActor_7, actingRole_8));
    }
    /// <summary>
    /// Writes the STEP instance line in attribute order; only Name and Description go through
    /// SelectToIfcString with the database, the rest format themselves.
    /// </summary>
    public override string ToString() {
      return (IfcId.ToIfcString() + "= IFCRELASSIGNSTOACTOR("
        + global::ImportIO.ToIfcString(GlobalId) + ","
        + OwnerHistory.ToIfcString() + ","
        + ImportIO.SelectToIfcString(Name, Database) + ","
        + ImportIO.SelectToIfcString(Description, Database) + ","
        + RelatedObjects.ToIfcString() + ","
        + RelatedObjectsType.ToIfcString() + ","
        + RelatingActor.ToIfcString() + ","
        + ActingRole.ToIfcString() + ");");
    }
      
    /// <summary>
    /// Returns RelatingActor.Value without checking Data, so a Null entry yields the id it stores,
    /// which is IfcId.Null in the parser's fallback.
    /// </summary>
    public override IfcId GetRelatingObjectId() {
    return RelatingActor.Value;
  }
  /// <summary>
  /// Yields nothing unless RelatedObjects holds a non-null collection as a value, and skips null
  /// ids inside it.
  /// </summary>
  public override IEnumerable<IfcId> GetRelatedObjectIds() {
        if(RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null) {
          foreach (var id in RelatedObjects.Value.Where(id => !id.IsNull)) {
            yield return id;
          }
        }
  }

      /// <summary>
      /// Yields the base class's references first, then the actor and the role, each only when it
      /// holds a non-null id as a value.
      /// </summary>
      public override IEnumerable<IfcId> ReferencedIfcIds() {
        foreach (var id in base.ReferencedIfcIds()) {
            yield return id;
        }
        if (RelatingActor.Data == DataEntry.Value) {
            var id = RelatingActor.Value;
            if (!id.IsNull)
                yield return RelatingActor.Value;
        }
        if (ActingRole.Data == DataEntry.Value) {
            var id = ActingRole.Value;
            if (!id.IsNull)
                yield return ActingRole.Value;
        }
        yield break;
  }

  /// <summary>
  /// Recreates this object in other with every id remapped through map, keeping GlobalId and
  /// RelatedObjectsType unchanged; the public constructor registers it, so nw is not used
  /// afterwards.
  /// </summary>
  public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
    var id_0 = IfcId.IfcIdCopy(map);
    var ownerHistory_1 = OwnerHistory.IfcIdCopy(map);
    var name_2 = Name.IfcIdCopy(map);
    var description_3 = Description.IfcIdCopy(map);
    var relatedObjects_4 = RelatedObjects.IfcIdCopy(map);
    var relatingActor_5 = RelatingActor.IfcIdCopy(map);
    var actingRole_6 = ActingRole.IfcIdCopy(map);
    var nw = new IfcRelAssignsToActor(other, id_0, GlobalId, ownerHistory_1, name_2, description_3, relatedObjects_4, RelatedObjectsType, relatingActor_5, actingRole_6);
  }
  
  public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map , Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
    // An object already in map has been handled, so repeated visits of the same object do nothing.
    if(!map.ContainsKey(IfcId)) {
      // Spawn dependents
      var ownerHistory_ = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var name_ = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var description_ = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var relatedObjects_ = RelatedObjects.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var relatingActor_ = RelatingActor.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var actingRole_ = ActingRole.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      // If target already uses this GlobalId, the copy receives a freshly spawned guid instead.
      var index_ = target.GetIfcIdForGuid(GlobalId);
      var globalId = index_.HasValue ? target.SpawnGuid() : GlobalId;
      // Check for equal
      var as_ = IfcRelAssignsToActor.ComputeContentHash(name_, description_, relatedObjects_, RelatedObjectsType, relatingActor_, actingRole_);
      // The probe has a null database and no id; it exists only so target can look up ids of
      // objects with matching content.
      var existing = target.ExistingIfcId(new IfcRelAssignsToActor(null, IfcId.Null, globalId, ownerHistory_, name_, description_, relatedObjects_, RelatedObjectsType, relatingActor_, actingRole_, as_));
      if(existing != null) {
        // Candidates are tried in ascending id order; the first that deep-compares equal, add-ons
        // included, is mapped and reused instead of making a copy.
        foreach (var ix in existing.OrderBy(x => x.Id)) {
          var obj = target.GetObject(ix);
          if(DeepEquals(thisAddOns, obj, targetAddOns, false)) {
            map.Add(IfcId, ix);
            return;
          }
        }
      }
      // With no match, the copy takes the next id in target and is registered explicitly because
      // the private constructor does not; the mapping is recorded before the add-ons are spawned
      // with copy.IfcId as their hook.
      var copy = new IfcRelAssignsToActor(target, new IfcId(target.MaxIfcId() + 1), globalId, ownerHistory_, name_, description_, relatedObjects_, RelatedObjectsType, relatingActor_, actingRole_, as_);
      copy.AddToDatabase();
      map.Add(IfcId, copy.IfcId);
      // Spawn over addons
      if(thisAddOns.TryGetValue(IfcId, out var addons)) 
        if(addons != null)
          foreach (var item in addons.Select(id => Database.GetObject(id)).Where(x => x != null)) 
            item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
    }
  }

  public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
  }

  /// <summary>
  /// Returns IfcId.Null when the relationship is removed outright, null when nothing references a
  /// deprecated id, otherwise the id of a replacement without the deprecated references. Example:
  /// RelatedObjects {#5, #7} with deprecations {#7} gives a replacement relating only #5; with {#5,
  /// #7} it is removed.
  /// </summary>
  public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations) {
    bool deprecated = false;
    if(RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null
      || RelatedObjects.Value.Count == 0 || RelatedObjects.Value.All(id => deprecations.Contains(id))) {
      Database.RemoveObject(IfcId);
      return IfcId.Null; // everyone wants to delete
    }
    var newRelatedObjects_ = RelatedObjects;
    if(RelatedObjects.Value.Any(id => deprecations.Contains(id))) {
      newRelatedObjects_ = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(
        RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
      deprecated = true;
    }
    // Checked after the related objects, so a missing or deprecated actor removes the relationship
    // even when some related objects survive the filter.
    if((RelatingActor.Data != DataEntry.Value) || RelatingActor.Value.IsNull
      || deprecations.Contains(RelatingActor.Value)) {
      Database.RemoveObject(IfcId);
      return IfcId.Null; // everyone wants to delete
    }
    var newActingRole_ = ActingRole;
    // A deprecated role is cleared to a Null entry, because the role is optional while the actor is
    // not.
    if((ActingRole.Data == DataEntry.Value) && deprecations.Contains(ActingRole.Value)) {
      deprecated = true;
      newActingRole_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
    }
    if(!deprecated)
      return null; // nothing to do
    // The old object is removed before the replacement is built, so both never sit in the database
    // under the same GlobalId; the replacement gets the next id rather than the old one.
    Database.RemoveObject(IfcId);
    var respawned = new IfcRelAssignsToActor(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, newRelatedObjects_, RelatedObjectsType, RelatingActor, newActingRole_);
    return respawned.IfcId;
  }

  /// <summary>
  /// SameContent plus GlobalId and OwnerHistory, the two attributes the content check and content
  /// hash leave out.
  /// </summary>
  public override bool SameData(IIfcBase item) {
    if(item == null) return false;
    if(!(item is IfcRelAssignsToActor o)) return false;
    if(GlobalId != o.GlobalId) return false;
    if(OwnerHistory != o.OwnerHistory) return false;
    return SameContent(o);
      }

  public override bool SameContent(IIfcBase item) {
    if(item == null) return false;
    if(!(item is IfcRelAssignsToActor o)) return false;
    if(Name != o.Name) return false;
    if(Description != o.Description) return false;
    // RelatedObjects is compared as a set through ContentEqualsExpressSet; every other attribute
    // uses entry inequality.
    if(!this.RelatedObjects.ContentEqualsExpressSet(o.RelatedObjects)) return false;
    if(RelatedObjectsType != o.RelatedObjectsType) return false;
    if(RelatingActor != o.RelatingActor) return false;
    if(ActingRole != o.ActingRole) return false;
    return true;
    }
  /// <summary>
  /// CRC over the same attributes SameContent compares; for the enum the Data byte is always added
  /// and the value byte only when Data is Value, so a Null entry and a value entry feed different
  /// bytes.
  /// </summary>
  private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingActor_7, Entry<IfcId> actingRole_8) {
        var crc = new Obtevia.Crc32();
    crc.Add(name_3);
    crc.Add(description_4);
    crc.AddExpressSet(relatedObjects_5);
    crc.Add((byte)relatedObjectsType_6.Data);
    if(relatedObjectsType_6.Data == DataEntry.Value)
      crc.Add((byte)relatedObjectsType_6.Value);
    crc.Add(relatingActor_7);
    crc.Add(actingRole_8);
    return crc.Inverse;
  }

  /// <summary>
  /// Returns no ids, so this relationship is never an add-on of another object, and SpawnAddOnTo
  /// above leaves target unchanged.
  /// </summary>
  public override IEnumerable<IfcId> AddOnTo() {
    return Enumerable.Empty<IfcId>();
  }

  /// <summary>
  /// Like ComputeContentHash, but follows referenced entities through Database and addOns, then
  /// adds a hash of this object's own add-on list, passing null when addOns has no entry for it.
  /// </summary>
  public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
    var crc = new Obtevia.Crc32();
    crc.AddDeepHash(Database, Name, addOns);
    crc.AddDeepHash(Database, Description, addOns);
    crc.AddDeepHashExpressSet(Database, RelatedObjects, addOns);
    crc.Add((byte)RelatedObjectsType.Data);
    if(RelatedObjectsType.Data == DataEntry.Value)
      crc.Add((byte)RelatedObjectsType.Value);
    crc.AddDeepHash(Database, RelatingActor, addOns);
    crc.AddDeepHash(Database, ActingRole, addOns);
    List<IfcId> l, rel; l = ((addOns != null && addOns.TryGetValue(IfcId, out rel)) ? rel : null); crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, l, addOns, true));
    return crc.Inverse;
  }
  /// <summary>
  /// Mirrors DeepHash: referenced attributes are compared deeply across both databases,
  /// RelatedObjectsType directly, and finally the two add-on lists, each looked up under its own
  /// object's id and null when absent.
  /// </summary>
  public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
    if (item == null) return false;
    if(!(item is IfcRelAssignsToActor o)) return false;
    if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
    if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns)) return false;
    if(!ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedObjects, thisAddOns, o.Database, o.RelatedObjects, itemAddOns)) return false;
    if(RelatedObjectsType != o.RelatedObjectsType) return false;
    if(!ImportDeepComparison.DeepEquals(Database, RelatingActor, thisAddOns, o.Database, o.RelatingActor, itemAddOns)) return false;
    if(!ImportDeepComparison.DeepEquals(Database, ActingRole, thisAddOns, o.Database, o.ActingRole, itemAddOns)) return false;
    List<IfcId> addOns0, watz; addOns0 = ((thisAddOns != null && thisAddOns.TryGetValue(IfcId, out watz)) ? watz : null);
    List<IfcId> addOns1, banana; addOns1 = ((itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out banana)) ? banana : null);
    return SharedDeepComparison.DeepEqualsExpressSet(Database, addOns0, thisAddOns, o.Database, addOns1, itemAddOns, true);
  }
  }
}
