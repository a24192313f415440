/*
 * Represents an opening element with a GUID, an owner history, six reference attributes and a
 * predefined type enum, and registers each instance in an IfcDatabase when it is publicly
 * constructed. Identity is kept apart from content: the content hash, SameContent, DeepHash and
 * DeepEquals cover Name through PredefinedType, while SameData adds GlobalId and OwnerHistory.
 * Spawn creates a fresh instance and refuses duplicate GUIDs. SpawnDeepCopyTo copies referenced
 * objects into a target first, then reuses a deep-equal existing instance or creates a new one,
 * with a fresh GUID when the source's is already taken.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

using NotIfc;
using static ImportIO;
using static NotIfc.ImportExtensions;
using static NotIfc.SharedExtensions;
using static NotIfc.ImportDeepComparison;
using static NotIfc.SharedDeepComparison;

namespace NotIfc.Ifc4
{
  public sealed class IfcOpeningStandardCase : IfcOpeningElement
  {
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcOpeningStandardCase;
    }
    
    /// <summary>
    /// The content hash is computed from the seven content attributes only, never from GlobalId or
    /// OwnerHistory, and the instance is registered immediately.
    /// </summary>
    public IfcOpeningStandardCase(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcOpeningElementTypeEnum> predefinedType_9)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
    {
      AddToDatabase();
    }
    
    /// <summary>
    /// Skips registration. It serves lookup-only instances with a null database and copies that
    /// call AddToDatabase explicitly.
    /// </summary>
    private IfcOpeningStandardCase(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcOpeningElementTypeEnum> predefinedType_9, uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, contentHash)
    {}
    
    public static new IfcOpeningStandardCase Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcOpeningElementTypeEnum> predefinedType_9)
    {
      // GUIDs must be unique per database, so a second Spawn with the same GUID throws instead of
      // reusing an instance; no content-hash lookup is made here.
      if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcOpeningStandardCase.Spawn : database already contains guid " + globalId_1.IfcGuid);
      return new IfcOpeningStandardCase(db, new IfcId(db.MaxIfcId() +1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
    }
    
    public static new (bool, IfcBase) TryOpeningStandardCaseFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      var ok = true;
      
      // data[0] holds the GUID, which arrives already parsed as globalId_1, so attributes start at
      // index 1. Any index past the end reads as "$": with five strings, objectPlacement through
      // predefinedType all become "$".
      var i0 = 1 < data.Count ? data[1] : "$";
      Entry<IfcId> ownerHistory_2;
      // Each field is parsed on its own. A failure logs a warning, clears ok and puts in a null
      // entry, and parsing goes on, so every bad field is reported and the instance is still
      // built.
      if (! ImportIO.TryFromIfcString(i0, out ownerHistory_2)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcOpeningStandardCase " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i0); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      var i1 = 2 < data.Count ? data[2] : "$";
      Entry<IfcId> name_3;
      if (! ImportIO.TryFromIfcString(i1, out name_3)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcOpeningStandardCase " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i1); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      var i2 = 3 < data.Count ? data[3] : "$";
      Entry<IfcId> description_4;
      if (! ImportIO.TryFromIfcString(i2, out description_4)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcOpeningStandardCase " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i2); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      var i3 = 4 < data.Count ? data[4] : "$";
      Entry<IfcId> objectType_5;
      if (! ImportIO.TryFromIfcString(i3, out objectType_5)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcOpeningStandardCase " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i3); objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      var i4 = 5 < data.Count ? data[5] : "$";
      Entry<IfcId> objectPlacement_6;
      if (! ImportIO.TryFromIfcString(i4, out objectPlacement_6)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcOpeningStandardCase " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i4); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      var i5 = 6 < data.Count ? data[6] : "$";
      Entry<IfcId> representation_7;
      if (! ImportIO.TryFromIfcString(i5, out representation_7)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcOpeningStandardCase " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i5); representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      var i6 = 7 < data.Count ? data[7] : "$";
      Entry<IfcId> tag_8;
      if (! ImportIO.TryFromIfcString(i6, out tag_8)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcOpeningStandardCase " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i6); tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      var i7 = 8 < data.Count ? data[8] : "$";
      Entry<IfcOpeningElementTypeEnum> predefinedType_9;
      if (! ImportIO.TryFromIfcString(i7, out predefinedType_9)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcOpeningStandardCase " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcOpeningElementTypeEnum> from " + i7); predefinedType_9 = new Entry<IfcOpeningElementTypeEnum>(DataEntry.Null, Ifc4.IfcOpeningElementTypeEnum.NULL); }
      return (ok, new IfcOpeningStandardCase(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
    }
    
    public override string ToString()
    {
      // Name, Description, ObjectType and Tag are written through SelectToIfcString with the
      // database, while the other references use plain ToIfcString.
      return base.IfcId.ToIfcString() + "= IFCOPENINGSTANDARDCASE(" + global::ImportIO.ToIfcString(GlobalId) + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," +  Description.SelectToIfcString(Database) + "," +  ObjectType.SelectToIfcString(Database) + "," +  ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," +  Tag.SelectToIfcString(Database) + "," +  PredefinedType.ToIfcString() + ");";
    }
    
    public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
    {
      // A null id becomes a null entry rather than a value entry that holds a null id. The result
      // comes from the public constructor with this instance's IfcId, so AddToDatabase runs for it
      // under that id; this instance's own fields stay as they were.
      return new IfcOpeningStandardCase(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
    }
    
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }
    
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var id = IfcId.IfcIdCopy(map);
      var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var name_3 = Name.IfcIdCopy(map);
      var description_4 = Description.IfcIdCopy(map);
      var objectType_5 = ObjectType.IfcIdCopy(map);
      var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
      var representation_7 = Representation.IfcIdCopy(map);
      var tag_8 = Tag.IfcIdCopy(map);
      // GlobalId and PredefinedType are not references, so they carry over unchanged while every
      // reference is remapped through map.
      new IfcOpeningStandardCase(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
    }
    
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // An already mapped id is skipped, so an object reached through several references is copied
      // only once.
      if (! map.ContainsKey(IfcId)) {
        // Referenced objects are spawned into target before this one, so the entries below hold
        // target ids for hashing and comparison.
        var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        // Keeps the source GUID unless target already uses it; in that case target.SpawnGuid()
        // supplies a new one.
        var globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
        var chash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
        // GlobalId and OwnerHistory are in neither the hash nor DeepEquals, so an existing
        // instance with a different GUID or owner history can still be reused below.
        var ec = target.ExistingIfcId(new IfcOpeningStandardCase(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, chash));
        if (ec != null) {
          // Candidates are tried in ascending id order; the first deep match is recorded in map
          // and nothing new is created.
          foreach (var x in ec.OrderBy(x => x.Id)) {
            var item = (IfcOpeningStandardCase)target.GetObject(x);
            if (DeepEquals(thisAddOns, item, targetAddOns, false)) {
              map.Add(IfcId, x);
              return;
            }
          }
        }
        var copy = new IfcOpeningStandardCase(target, new IfcId(target.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, chash);
        copy.AddToDatabase();
        map.Add(IfcId, copy.IfcId);
        
        // Add-ons of the source are copied only when a new instance was made, and each is hooked
        // onto the copy's id.
        if (thisAddOns.TryGetValue(IfcId, out var idList) && idList != null) {
          foreach (var item in idList.Select(id => Database.GetObject(id)).Where(x => x != null)) item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
        }
      }
    }
    
    /// <summary>
    /// Never acts as an add-on: nothing is copied when it is called as one, and AddOnTo returns no
    /// hosts.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId,IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {}

    public override bool SameData(IIfcBase item)
    {
      if (item != null) {
        if (item is IfcOpeningStandardCase x) {
          // Data equality is content equality plus the identity fields GlobalId and OwnerHistory.
          return GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory && SameContent(x);
        }
      }
      return false;
    }
    
    public override bool SameContent(IIfcBase item)
    {
      if (item != null) {
        if (item is IfcOpeningStandardCase x) {
          // References are compared with == on the entries themselves; DeepEquals is the variant
          // that goes through ImportDeepComparison for each reference.
          return
            Name == x.Name &&
            Description == x.Description &&
            ObjectType == x.ObjectType &&
            ObjectPlacement == x.ObjectPlacement &&
            Representation == x.Representation &&
            Tag == x.Tag &&
            PredefinedType == x.PredefinedType;
        }
      }
      return false;
    }
    
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<Ifc4.IfcOpeningElementTypeEnum> predefinedType_9)
    {
      var h = new Crc32();
      ImportIO.Add(h, name_3);
      ImportIO.Add(h, description_4);
      ImportIO.Add(h, objectType_5);
      ImportIO.Add(h, objectPlacement_6);
      ImportIO.Add(h, representation_7);
      ImportIO.Add(h, tag_8);
      // The Data flag is always hashed, but the enum value only when Data is DataEntry.Value, so
      // two null entries hash alike whatever Value they hold.
      h.Add((byte)predefinedType_9.Data);
      if (predefinedType_9.Data == DataEntry.Value) {h.Add((byte)predefinedType_9.Value);}
      return h.Inverse;
    }
    
    public override IEnumerable<IfcId> AddOnTo() {return Enumerable.Empty<IfcId>();}
    
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      // Follows the same order as ComputeContentHash but hashes each reference deeply through
      // addOns and ends with the hash of this id's add-on list, or of null when there is none.
      // OwnerHistory and GlobalId stay out, as they do in DeepEquals.
      var h = new Crc32();
      ImportDeepComparison.AddDeepHash(h, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(h, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(h, Database, ObjectType, addOns);
      ImportDeepComparison.AddDeepHash(h, Database, ObjectPlacement, addOns);
      ImportDeepComparison.AddDeepHash(h, Database, Representation, addOns);
      ImportDeepComparison.AddDeepHash(h, Database, Tag, addOns);
      h.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value) {h.Add((byte)PredefinedType.Value);}
      var ili = addOns != null && addOns.TryGetValue(IfcId, out var l) ? l : null;
      h.Add(SharedDeepComparison.DeepHashExpressSet(Database, ili, addOns, true));
      
      return h.Inverse;
    }
    
    public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      if (!(item is IfcOpeningStandardCase x)) return false;
      if (! ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;
      if (! ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x.Database, x.Description, itemAddOns)) return false;
      if (! ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, x.Database, x.ObjectType, itemAddOns)) return false;
      if (! ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, x.Database, x.ObjectPlacement, itemAddOns)) return false;
      if (! ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, x.Database, x.Representation, itemAddOns)) return false;
      if (! ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, x.Database, x.Tag, itemAddOns)) return false;
      // PredefinedType is a value and not a reference, so it is compared directly; the add-on
      // lists of both ids are compared last, and any difference ends the check at once.
      if (PredefinedType != x.PredefinedType) return false;
      var til = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var tl) ? tl : null;
      var xil = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var xl) ? xl : null;
      if (! SharedDeepComparison.DeepEqualsExpressSet(Database, til, thisAddOns, x.Database, xil, itemAddOns, true)) return false;
      return true;
    }
  }
}
