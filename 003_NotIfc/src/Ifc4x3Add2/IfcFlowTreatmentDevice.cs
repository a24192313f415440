/*
 * Holds one flow treatment device in an IfcDatabase and carries it through parsing, writing,
 * copying, comparison and hashing. TryFlowTreatmentDeviceFromIfcString reads the attribute strings
 * in the same order that ToString writes them, so the two must change together. The public
 * constructor hashes the six non-identity attributes and registers the instance, and Spawn adds a
 * guid check and a fresh id on top of it. SameContent, ComputeContentHash, DeepHash and DeepEquals
 * all cover those same six attributes, which leaves GlobalId and OwnerHistory to SameData.
 */
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
                                        
namespace NotIfc.Ifc4x3Add2 {
  public class IfcFlowTreatmentDevice : IfcDistributionFlowElement {

    public override IfcClassId ClassId() { return IfcClassId.IfcFlowTreatmentDevice; }
    
    /// <summary>
    /// Spawn, parsing and AddCopyTo all create devices through this constructor, so each new
    /// instance is registered in the database it was given. The hash comes from a static call
    /// because the object does not exist yet while the constructor initializer runs.
    /// </summary>
    public IfcFlowTreatmentDevice(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, IfcFlowTreatmentDevice.ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8)) {
      AddToDatabase();
    }

    /// <summary>
    /// Takes a ready content hash and does not call AddToDatabase, so registration is left to the
    /// caller.
    /// </summary>
    protected IfcFlowTreatmentDevice(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {
    }

    public static IfcFlowTreatmentDevice Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8) {
      // A guid that already maps to an id makes Spawn throw before anything is built. The new id
      // is one above the current maximum, so with ids up to 41 in use the device gets 42.
      if(db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new System.Exception(string.Format("IfcFlowTreatmentDevice.Spawn : database already contains guid {0}", globalId_1.IfcGuid));
      var result = new IfcFlowTreatmentDevice(
        db,
        new IfcId(db.MaxIfcId() + 1),
        globalId_1,
        ownerHistory_2,
        name_3,
        description_4,
        objectType_5,
        objectPlacement_6,
        representation_7,
        tag_8
      );
      return result;
    }

    public static (bool, IfcBase) TryFlowTreatmentDeviceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data) {
      bool success = true;
      string str;
      // Index 0 is not read here because the guid arrives already parsed as globalId; indices 1 to
      // 7 map to OwnerHistory through Tag. A list that is too short is padded with "$", the STEP
      // marker for an unset attribute, so with five items indices 5, 6 and 7 are read as unset.
      if(1 < data.Count) str = data[1]; else str = "$";
      Entry<IfcId> ownerHistory_2;
      // A parse failure is logged, the attribute becomes a null entry and success turns false.
      // Parsing still goes on, so every bad attribute of the record is reported in one pass.
      if(!ImportIO.TryFromIfcString(str, out ownerHistory_2)) {
        success = false;
        Messages.Handle(Messages.Type.Error, string.Format("{0} {1} : Cannot parse Entry<IfcId> from {2}", "IfcFlowTreatmentDevice", ImportIO.ToIfcString(id), str));
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      if(2 < data.Count) str = data[2]; else str = "$";
      Entry<IfcId> name_3;
      if(!ImportIO.TryFromIfcString(str, out name_3)) {
        success = false;
        Messages.Handle(Messages.Type.Error, string.Format("{0} {1} : Cannot parse Entry<IfcId> from {2}", "IfcFlowTreatmentDevice", ImportIO.ToIfcString(id), str));
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      if(3 < data.Count) str = data[3]; else str = "$";
      Entry<IfcId> description_4;
      if(!ImportIO.TryFromIfcString(str, out description_4)) {
        success = false;
        Messages.Handle(Messages.Type.Error, string.Format("{0} {1} : Cannot parse Entry<IfcId> from {2}", "IfcFlowTreatmentDevice", ImportIO.ToIfcString(id), str));
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      if(4 < data.Count) str = data[4]; else str = "$";
      Entry<IfcId> objectType_5;
      if(!ImportIO.TryFromIfcString(str, out objectType_5)) {
        success = false;
        Messages.Handle(Messages.Type.Error, string.Format("{0} {1} : Cannot parse Entry<IfcId> from {2}", "IfcFlowTreatmentDevice", ImportIO.ToIfcString(id), str));
        objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      if(5 < data.Count) str = data[5]; else str = "$";
      Entry<IfcId> objectPlacement_6;
      if(!ImportIO.TryFromIfcString(str, out objectPlacement_6)) {
        success = false;
        Messages.Handle(Messages.Type.Error, string.Format("{0} {1} : Cannot parse Entry<IfcId> from {2}", "IfcFlowTreatmentDevice", ImportIO.ToIfcString(id), str));
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      if(6 < data.Count) str = data[6]; else str = "$";
      Entry<IfcId> representation_7;
      if(!ImportIO.TryFromIfcString(str, out representation_7)) {
        success = false;
        Messages.Handle(Messages.Type.Error, string.Format("{0} {1} : Cannot parse Entry<IfcId> from {2}", "IfcFlowTreatmentDevice", ImportIO.ToIfcString(id), str));
        representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      if(7 < data.Count) str = data[7]; else str = "$";
      Entry<IfcId> tag_8;
      if(!ImportIO.TryFromIfcString(str, out tag_8)) {
        success = false;
        Messages.Handle(Messages.Type.Error, string.Format("{0} {1} : Cannot parse Entry<IfcId> from {2}", "IfcFlowTreatmentDevice", ImportIO.ToIfcString(id), str));
        tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      // The device is built and registered through the public constructor even when success is
      // false; the flag only tells the caller that some attributes were replaced by null entries.
      return (success, new IfcFlowTreatmentDevice(database, id, globalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8));
    }

    /// <summary>
    /// Writes the attributes in the order the parser reads them. Name, Description, ObjectType and
    /// Tag go through SelectToIfcString together with the database, while OwnerHistory,
    /// ObjectPlacement and Representation use ToIfcString.
    /// </summary>
    public override string ToString() {
      return
          ImportIO.ToIfcString(this.IfcId) + "= IFCFLOWTREATMENTDEVICE("
          + global::ImportIO.ToIfcString(this.GlobalId) + ","
          + ImportIO.ToIfcString(this.OwnerHistory) + ","
          + ImportIO.SelectToIfcString(this.Name, this.Database) + ","
          + ImportIO.SelectToIfcString(this.Description, this.Database) + ","
          + ImportIO.SelectToIfcString(this.ObjectType, this.Database) + ","
          + ImportIO.ToIfcString(this.ObjectPlacement) + ","
          + ImportIO.ToIfcString(this.Representation) + ","
          + ImportIO.SelectToIfcString(this.Tag, this.Database)
          + ");";
    }

    /// <summary>
    /// Adds nothing beyond the base references, because this class stores no attributes of its own.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      foreach(var item in base.ReferencedIfcIds())
          yield return item;
    }

    /// <summary>
    /// The device's own id and every referenced id are translated through map, while GlobalId is
    /// kept as it is. Building through the public constructor registers the copy in other and
    /// recomputes its hash from the translated entries.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var value_0 = this.IfcId.IfcIdCopy(map);
      var value_1 = this.OwnerHistory.IfcIdCopy(map);
      var value_2 = this.Name.IfcIdCopy(map);
      var value_3 = this.Description.IfcIdCopy(map);
      var value_4 = this.ObjectType.IfcIdCopy(map);
      var value_5 = this.ObjectPlacement.IfcIdCopy(map);
      var value_6 = this.Representation.IfcIdCopy(map);
      var value_7 = this.Tag.IfcIdCopy(map);
      new IfcFlowTreatmentDevice(
        other,
        value_0,
        this.GlobalId,
        value_1,
        value_2,
        value_3,
        value_4,
        value_5,
        value_6,
        value_7
      );
    }

    /// <summary>
    /// Identity check on top of SameContent: the guid and the owner history must match as well.
    /// </summary>
    public override bool SameData(IIfcBase item) {
      if(item == null) return false;
      var targetItem = item as IfcFlowTreatmentDevice;
      if(targetItem == null) return false;
      return
        this.GlobalId == targetItem.GlobalId &&
        this.OwnerHistory == targetItem.OwnerHistory
        && SameContent(targetItem);
    }
    /// <summary>
    /// Compares exactly the six attributes fed to ComputeContentHash, without consulting the
    /// database. The cast alone would accept a derived object, so the ClassId check rejects any
    /// object whose ClassId() returns another id.
    /// </summary>
    public override bool SameContent(IIfcBase item) {
      if(item == null) return false;
      var targetItem = item as IfcFlowTreatmentDevice;
      return 
        targetItem != null &&
        IfcClassId.IfcFlowTreatmentDevice == targetItem.ClassId() &&
        this.Name == targetItem.Name && 
        this.Description == targetItem.Description && 
        this.ObjectType == targetItem.ObjectType && 
        this.ObjectPlacement == targetItem.ObjectPlacement && 
        this.Representation == targetItem.Representation && 
        this.Tag == targetItem.Tag; }

    /// <summary>
    /// Static because it runs before the instance exists. The order of the Add calls is part of the
    /// value, so reordering them changes every hash; devices that differ only in GlobalId or
    /// OwnerHistory share a hash.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8) {
      var crc = new Crc32();
      ImportIO.Add(crc, name_3);
      ImportIO.Add(crc, description_4);
      ImportIO.Add(crc, objectType_5);
      ImportIO.Add(crc, objectPlacement_6);
      ImportIO.Add(crc, representation_7);
      ImportIO.Add(crc, tag_8);
      return crc.Inverse;
    }

    /// <summary>
    /// Empty: this entity is never an add-on to another entity.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

    /// <summary>
    /// Follows each attribute into the entities it refers to in this database, then hashes the
    /// add-ons stored under this device's id. A null addOns or a missing key passes null to
    /// DeepHashExpressSet. The attribute order here matches DeepEquals.
    /// </summary>
    public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn) {
      var crc = new Obtevia.Crc32();
      crc.AddDeepHash(this.Database, this.Name, addOns);
      crc.AddDeepHash(this.Database, this.Description, addOns);
      crc.AddDeepHash(this.Database, this.ObjectType, addOns);
      crc.AddDeepHash(this.Database, this.ObjectPlacement, addOns);
      crc.AddDeepHash(this.Database, this.Representation, addOns);
      crc.AddDeepHash(this.Database, this.Tag, addOns);
      var addOnsOfThis = addOns != null && addOns.TryGetValue(this.IfcId, out var addOnsOfThisList) ? addOnsOfThisList : null;
      crc.Add(this.Database.DeepHashExpressSet(addOnsOfThis, addOns, true));
      return crc.Inverse;
    }

    /// <summary>
    /// Compares this device with one that may live in another database, attribute by attribute, and
    /// returns false at the first difference. It then compares the add-on sets that each side finds
    /// under its own id in its own dictionary.
    /// </summary>
    public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn) {
      if(item == null) return false;
      var targetItem = item as IfcFlowTreatmentDevice;
      if(targetItem == null) return false;
      if(IfcClassId.IfcFlowTreatmentDevice != targetItem.ClassId()) return false;
      if(!this.Database.DeepEquals(this.Name, thisAddOns, targetItem.Database, targetItem.Name, itemAddOns)) return false;
      if(!this.Database.DeepEquals(this.Description, thisAddOns, targetItem.Database, targetItem.Description, itemAddOns)) return false;
      if(!this.Database.DeepEquals(this.ObjectType, thisAddOns, targetItem.Database, targetItem.ObjectType, itemAddOns)) return false;
      if(!this.Database.DeepEquals(this.ObjectPlacement, thisAddOns, targetItem.Database, targetItem.ObjectPlacement, itemAddOns)) return false;
      if(!this.Database.DeepEquals(this.Representation, thisAddOns, targetItem.Database, targetItem.Representation, itemAddOns)) return false;
      if(!this.Database.DeepEquals(this.Tag, thisAddOns, targetItem.Database, targetItem.Tag, itemAddOns)) return false;
      var addOnsOfThis = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var addOnsOfThisList) ? addOnsOfThisList : null;
      var addOnsOfItem = itemAddOns != null && itemAddOns.TryGetValue(targetItem.IfcId, out var addOnsOfItemList) ? addOnsOfItemList : null;
      return this.Database.DeepEqualsExpressSet(addOnsOfThis, thisAddOns, targetItem.Database, addOnsOfItem, itemAddOns, true);
    }
  }
}
