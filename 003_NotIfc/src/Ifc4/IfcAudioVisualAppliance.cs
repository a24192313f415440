/*
 * Holds one audio-visual appliance entity of an IFC model inside an IfcDatabase: the inherited
 * product attributes plus a PredefinedType enum entry. Instances are made three ways: through the
 * public constructor, which registers them; through Spawn, which picks a fresh id; or by parsing
 * the attribute strings of a STEP record, which ToString writes back out in the same order. A
 * content hash over every attribute except GlobalId and OwnerHistory is computed before
 * construction and handed to the base class. SpawnDeepCopyTo copies an entity into another
 * database by first copying everything it references, then reusing a deep-equal entity already in
 * the target or creating a new one. The shared map records source-to-target ids, so each entity is
 * copied at most once per map.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
  public sealed class IfcAudioVisualAppliance : IfcFlowTerminal
  {
    /// <summary>
    /// The Data flag of the entry tells whether a value is present (DataEntry.Value) or not
    /// (DataEntry.Null); the hash methods read Value only when the flag is Value.
    /// </summary>
    public readonly Entry<IfcAudioVisualApplianceTypeEnum> PredefinedType;
    public override IfcClassId ClassId() { return IfcClassId.IfcAudioVisualAppliance; }
    /// <summary>
    /// Computes the content hash from the attributes before chaining, so GlobalId and OwnerHistory
    /// never enter it.
    /// </summary>
    public IfcAudioVisualAppliance(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAudioVisualApplianceTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
    {
      // Registration happens only in this public path, after all fields are set; the private
      // constructor leaves the object unregistered, which lets SpawnDeepCopyTo build a throwaway
      // probe.
      AddToDatabase();
    }
    /// <summary>
    /// Takes an already computed hash and does not register the object; callers must call
    /// AddToDatabase themselves if the instance is meant to be stored.
    /// </summary>
    private IfcAudioVisualAppliance(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAudioVisualApplianceTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
    {
      PredefinedType = predefinedType_9;
    }
    public static IfcAudioVisualAppliance Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAudioVisualApplianceTypeEnum> predefinedType_9)
    {
      // A GlobalId already in use is an error rather than being replaced, unlike SpawnDeepCopyTo,
      // which picks a new guid.
      if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcAudioVisualAppliance.Spawn : database already contains guid "+globalId_1.IfcGuid); }
      // The new id is one above the current maximum, e.g. with #41 as the highest id the entity
      // becomes #42.
      return new IfcAudioVisualAppliance(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
    }
    /// <summary>
    /// Index 0 of data is not read here; the GlobalId arrives already parsed as globalId_1. A field
    /// that fails to parse is logged, replaced by a null entry and clears the success flag, but the
    /// entity is still built and registered, so the caller gets both the flag and the object.
    /// </summary>
    public static (bool, IfcBase) TryAudioVisualApplianceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      string current;
      bool success_0 = true;
      // An index beyond the list reads as "$", the STEP marker for an unset attribute, e.g. a list
      // of 5 strings leaves indices 5 to 8 unset.
      current = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(current, out Entry<IfcId> ownerHistory_2)) { success_0 = false; Messages.Handle(Messages.Type.Error, "IfcAudioVisualAppliance " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + current); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      current = 2 < data.Count ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(current, out Entry<IfcId> name_3)) { success_0 = false; Messages.Handle(Messages.Type.Error, "IfcAudioVisualAppliance " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + current); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      current = 3 < data.Count ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(current, out Entry<IfcId> description_4)) { success_0 = false; Messages.Handle(Messages.Type.Error, "IfcAudioVisualAppliance " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + current); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      current = 4 < data.Count ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(current, out Entry<IfcId> objectType_5)) { success_0 = false; Messages.Handle(Messages.Type.Error, "IfcAudioVisualAppliance " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + current); objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      current = 5 < data.Count ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(current, out Entry<IfcId> objectPlacement_6)) { success_0 = false; Messages.Handle(Messages.Type.Error, "IfcAudioVisualAppliance " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + current); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      current = 6 < data.Count ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(current, out Entry<IfcId> representation_7)) { success_0 = false; Messages.Handle(Messages.Type.Error, "IfcAudioVisualAppliance " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + current); representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      current = 7 < data.Count ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(current, out Entry<IfcId> tag_8)) { success_0 = false; Messages.Handle(Messages.Type.Error, "IfcAudioVisualAppliance " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + current); tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      current = 8 < data.Count ? data[8] : "$";
      // The enum fallback uses the NULL member together with a Null data flag.
      if (!ImportIO.TryFromIfcString(current, out Entry<IfcAudioVisualApplianceTypeEnum> predefinedType_9)) { success_0 = false; Messages.Handle(Messages.Type.Error, "IfcAudioVisualAppliance " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcAudioVisualApplianceTypeEnum> from " + current); predefinedType_9 = new Entry<IfcAudioVisualApplianceTypeEnum>(DataEntry.Null, IfcAudioVisualApplianceTypeEnum.NULL); }
      return (success_0, new IfcAudioVisualAppliance(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
    }
    public override string ToString()
    {
      // Attributes are written in the same order the parser reads them; Name, Description,
      // ObjectType and Tag go through SelectToIfcString with the Database, the other references
      // through ToIfcString.
      return ImportIO.ToIfcString(IfcId) +
        "= IFCAUDIOVISUALAPPLIANCE(" +
        global::ImportIO.ToIfcString(GlobalId) + ',' +
        ImportIO.ToIfcString(OwnerHistory) + ',' +
        ImportIO.SelectToIfcString(Name, Database) + ',' +
        ImportIO.SelectToIfcString(Description, Database) + ',' +
        ImportIO.SelectToIfcString(ObjectType, Database) + ',' +
        ImportIO.ToIfcString(ObjectPlacement) + ',' +
        ImportIO.ToIfcString(Representation) + ',' +
        ImportIO.SelectToIfcString(Tag, Database) + ',' +
        ImportIO.ToIfcString(PredefinedType) +
        ");";
    }
    /// <summary>
    /// Builds a new instance with the same IfcId and GlobalId and only placement and representation
    /// replaced; a null id becomes a Null-flagged entry. The public constructor is used, so the new
    /// instance is added to the database under the same IfcId.
    /// </summary>
    public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) { return new IfcAudioVisualAppliance(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>((objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value), objectPlacementId), new Entry<IfcId>((representationId.IsNull ? DataEntry.Null : DataEntry.Value), representationId), Tag, PredefinedType); }
    /// <summary>
    /// PredefinedType is an enum, so nothing beyond the inherited references is reported.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }
    /// <summary>
    /// Reference ids are translated through map while GlobalId and PredefinedType are copied
    /// unchanged; the public constructor registers the copy in other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var id_2 = SharedExtensions.IfcIdCopy(IfcId, map);
      var ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
      var name_3 = ImportExtensions.IfcIdCopy(Name, map);
      var description_4 = ImportExtensions.IfcIdCopy(Description, map);
      var objectType_5 = ImportExtensions.IfcIdCopy(ObjectType, map);
      var objectPlacement_6 = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
      var representation_7 = ImportExtensions.IfcIdCopy(Representation, map);
      var tag_8 = ImportExtensions.IfcIdCopy(Tag, map);
      new IfcAudioVisualAppliance(other, id_2, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
    }
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // An entity already in the map has been copied; returning here stops repeated work on shared
      // references.
      if (map.ContainsKey(IfcId)) { return; }
      // References are spawned first so their target ids are known before the hash and the
      // duplicate search below use them.
      var ownerHistory_2 = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
      var name_3 = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
      var description_4 = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
      var objectType_5 = ImportExtensions.IfcIdSpawn(ObjectType, Database, thisAddOns, target, targetAddOns, map);
      var objectPlacement_6 = ImportExtensions.IfcIdSpawn(ObjectPlacement, Database, thisAddOns, target, targetAddOns, map);
      var representation_7 = ImportExtensions.IfcIdSpawn(Representation, Database, thisAddOns, target, targetAddOns, map);
      var tag_8 = ImportExtensions.IfcIdSpawn(Tag, Database, thisAddOns, target, targetAddOns, map);
      // The guid is kept unless the target already holds it, in which case a fresh one is drawn.
      var globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
      var contentHash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
      // The probe has a null database and null id and goes through the private constructor, so it
      // is never registered; it serves only to query the target for candidates.
      IEnumerable<IfcId> existing = target.ExistingIfcId(new IfcAudioVisualAppliance(null, NotIfc.IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash));
      if (existing != null)
      {
        // Candidates are visited in id order, so the lowest deep-equal id is chosen.
        foreach (var otherId in existing.OrderBy(x => x.Id))
        {
          var other = (IfcAudioVisualAppliance)target.GetObject(otherId);
          // Compares this source entity with the candidate across the two databases, add-ons
          // included.
          if (DeepEquals(thisAddOns, other, targetAddOns, callAsAddOn: false))
          {
            map.Add(IfcId, otherId);
            return;
          }
        }
      }
      // No match was found, so a new entity gets the next free id and reuses the hash computed
      // above.
      var sub = new IfcAudioVisualAppliance(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash);
      sub.AddToDatabase();
      // The mapping is recorded before add-ons are spawned, and each add-on receives the new id as
      // its hook.
      map.Add(IfcId, sub.IfcId);
      if (thisAddOns.TryGetValue(IfcId, out var subAddOns))
      {
        if (subAddOns != null)
        {
          // Add-on ids that resolve to no object in the source database are skipped.
          foreach (var addOn in subAddOns.Select(id => Database.GetObject(id)).Where(x => x != null))
          {
            addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, sub.IfcId);
          }
        }
      }
    }
    /// <summary>
    /// Empty because this entity never attaches itself to another one; AddOnTo also returns
    /// nothing.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }
    public override bool SameData(IIfcBase item)
    {
      // Adds GlobalId and OwnerHistory to the content check, e.g. two entities with equal content
      // but different guids give false here and true from SameContent.
      if (item is IfcAudioVisualAppliance other && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory) { return SameContent(other); }
      return false;
    }
    public override bool SameContent(IIfcBase item)
    {
      // Compares the stored reference ids with ==, not the referenced objects; DeepEquals is the
      // version that follows them.
      if (item is IfcAudioVisualAppliance other && Name == other.Name && Description == other.Description && ObjectType == other.ObjectType && ObjectPlacement == other.ObjectPlacement && Representation == other.Representation && Tag == other.Tag && PredefinedType == other.PredefinedType) { return true; }
      return false;
    }
    /// <summary>
    /// The enum adds its Data flag byte and then its value byte only when present, so a Null entry
    /// and a Value entry hash differently.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAudioVisualApplianceTypeEnum> predefinedType_9)
    {
      var computeContentHash = new Crc32();
      computeContentHash.Add(name_3);
      computeContentHash.Add(description_4);
      computeContentHash.Add(objectType_5);
      computeContentHash.Add(objectPlacement_6);
      computeContentHash.Add(representation_7);
      computeContentHash.Add(tag_8);
      computeContentHash.Add((byte)predefinedType_9.Data);
      if (predefinedType_9.Data == DataEntry.Value) { computeContentHash.Add((byte)predefinedType_9.Value); }
      return computeContentHash.Inverse;
    }
    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
    /// <summary>
    /// Unlike ComputeContentHash, referenced entities are hashed through AddDeepHash rather than by
    /// id, and the hash of this entity's add-on set is mixed in last.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var h = new Crc32();
      h.AddDeepHash(Database, Name, addOns);
      h.AddDeepHash(Database, Description, addOns);
      h.AddDeepHash(Database, ObjectType, addOns);
      h.AddDeepHash(Database, ObjectPlacement, addOns);
      h.AddDeepHash(Database, Representation, addOns);
      h.AddDeepHash(Database, Tag, addOns);
      h.Add((byte)(PredefinedType.Data));
      if (PredefinedType.Data == DataEntry.Value) { h.Add((byte)PredefinedType.Value); }
      // A missing dictionary or a missing entry both yield a null add-on list.
      var addOns_2 = (addOns != null && addOns.TryGetValue(IfcId, out var addOns_2l) ? addOns_2l : null);
      h.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns_2, addOns, true));
      return h.Inverse;
    }
    /// <summary>
    /// Follows the same attribute order as DeepHash, compares references across the two databases
    /// and stops at the first mismatch; add-on sets are compared last.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      if (!(item is IfcAudioVisualAppliance other)) return false;
      if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
      if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
      if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
      if (!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
      if (!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
      if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
      if (PredefinedType != other.PredefinedType) return false;
      // As in DeepHash, an absent dictionary or entry gives a null add-on list on either side.
      var addOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var addOns_p) ? addOns_p : null);
      var otherAddOns = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherAddOns_p) ? otherAddOns_p : null);
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addOns, thisAddOns, other.Database, otherAddOns, itemAddOns, true)) return false;
      return true;
    }
  }
}
