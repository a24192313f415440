/*
 * Represents one unitary equipment record of an IFC4x3 database; every path into the database ends
 * in the public constructor, which hashes the content and calls AddToDatabase. Spawn creates a
 * record under a new id, TryUnitaryEquipmentFromIfcString builds one from the split attribute
 * strings of a STEP line, and AddCopyTo rebuilds one in another database with remapped ids.
 * ToString emits the STEP line again. SameData and SameContent check stored values, while DeepHash
 * and DeepEquals pass the database and the per-id add-on lists along with each reference.
 */
namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcUnitaryEquipment : IfcEnergyConversionDevice {
    /// <summary>
    /// The one attribute added beyond the base; being an enum, it adds nothing to ReferencedIfcIds.
    /// </summary>
    public readonly Entry<IfcUnitaryEquipmentTypeEnum> PredefinedType;
    public override IfcClassId ClassId() { return IfcClassId.IfcUnitaryEquipment; }

    // This constructor is used directly with the found contentHash and therefore doesn't check if it is present in the database.
    public IfcUnitaryEquipment(
        IfcDatabase database, IfcId id,
        Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, 
        Entry<IfcUnitaryEquipmentTypeEnum> predefinedType_9)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, 
        predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, 
        predefinedType_9)) {
      // Runs after the private constructor has set PredefinedType, so the instance is complete
      // when it is registered; Spawn, the parser and AddCopyTo all come through here.
      AddToDatabase();
    }
      
    // Used by the constructor above.
    private IfcUnitaryEquipment(
        IfcDatabase database, IfcId id,
        Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, 
        Entry<IfcUnitaryEquipmentTypeEnum> predefinedType_9, uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {
      PredefinedType = predefinedType_9;
    }
      
    // Used by IfcDatabase.
    public static IfcUnitaryEquipment Spawn(IfcDatabase db,
        Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, 
        Entry<IfcUnitaryEquipmentTypeEnum> predefinedType_9) {
      // A GlobalId already known to db aborts creation with System.Exception before any id is
      // taken.
      if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new System.Exception("IfcUnitaryEquipment.Spawn : database already contains guid " + globalId_1.IfcGuid);
      // The id is db.MaxIfcId() + 1; for example, if the highest id is 7, the new record gets 8.
      return new IfcUnitaryEquipment(db, new IfcId(db.MaxIfcId() + 1),
        globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, 
        predefinedType_9);
    }

    // Used when parsing from IFC files.
    public static (bool, IfcBase) TryUnitaryEquipmentFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data) {
      // Cleared on the first failing attribute and never set back, while parsing carries on, so
      // all parse errors of a record are logged in one pass.
      bool success = true;
      
      // Position 0 of data is skipped because the caller has already parsed the GlobalId. Missing
      // positions read as "$"; for example, a record with 4 entries sends "$" for positions 4 to
      // 8.
      string entryAsString = (1 < data.Count) ? data[1]: "$";
      if (false == ImportIO.TryFromIfcString(entryAsString, out Entry<IfcId> ownerHistory_2)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUnitaryEquipment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entryAsString);
        // A failed reference falls back to DataEntry.Null with IfcId.Null, so the record can still
        // be constructed.
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      
      entryAsString = (2 < data.Count) ? data[2]: "$";
      if (false == ImportIO.TryFromIfcString(entryAsString, out Entry<IfcId> name_3)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUnitaryEquipment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entryAsString);
        name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      
      entryAsString = (3 < data.Count) ? data[3]: "$";
      if (false == ImportIO.TryFromIfcString(entryAsString, out Entry<IfcId> description_4)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUnitaryEquipment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entryAsString);
        description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      
      entryAsString = (4 < data.Count) ? data[4]: "$";
      if (false == ImportIO.TryFromIfcString(entryAsString, out Entry<IfcId> objectType_5)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUnitaryEquipment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entryAsString);
        objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      
      entryAsString = (5 < data.Count) ? data[5]: "$";
      if (false == ImportIO.TryFromIfcString(entryAsString, out Entry<IfcId> objectPlacement_6)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUnitaryEquipment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entryAsString);
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      
      entryAsString = (6 < data.Count) ? data[6]: "$";
      if (false == ImportIO.TryFromIfcString(entryAsString, out Entry<IfcId> representation_7)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUnitaryEquipment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entryAsString);
        representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      
      entryAsString = (7 < data.Count) ? data[7]: "$";
      if (false == ImportIO.TryFromIfcString(entryAsString, out Entry<IfcId> tag_8)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUnitaryEquipment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entryAsString);
        tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      
      entryAsString = (8 < data.Count) ? data[8]: "$";
      // PredefinedType is parsed as the enum, and its fallback is IfcUnitaryEquipmentTypeEnum.NULL
      // under DataEntry.Null.
      if (false == ImportIO.TryFromIfcString(entryAsString, out Entry<NotIfc.Ifc4x3Add2.IfcUnitaryEquipmentTypeEnum> predefinedType_9)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUnitaryEquipment " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcUnitaryEquipmentTypeEnum> from " + entryAsString);
        predefinedType_9 = new Entry<IfcUnitaryEquipmentTypeEnum>(DataEntry.Null, IfcUnitaryEquipmentTypeEnum.NULL);
      }
            
      // Construction registers the record in database whether or not success is true; callers must
      // read the flag to know that fallback values were used.
      return (success, new IfcUnitaryEquipment(database, id,
        globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, 
        predefinedType_9
      ));
    }

    public override string ToString() {
      // Attributes are written in constructor order. Name, Description, ObjectType and Tag use
      // SelectToIfcString with the database, while ObjectPlacement, Representation and the rest
      // use plain ToIfcString.
      return this.IfcId.ToIfcString() + "= IFCUNITARYEQUIPMENT("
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
    
    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
      // Yields only the base's ids, because the subclass attribute is an enum.
      foreach (var ifcId in base.ReferencedIfcIds()) yield return ifcId;
    }

    public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      // The own id and each reference attribute are remapped through map. GlobalId and
      // PredefinedType are copied unchanged, and the public constructor adds the copy to other.
      IfcId ifcId = this.IfcId.IfcIdCopy(map);

      Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            
      Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            
      Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            
      Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
            
      Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            
      Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
            
      Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
            
      new IfcUnitaryEquipment(other, ifcId,
        GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, 
        PredefinedType
      );
    }

    // This function is used (through DatabaseComparison.CompareId) when comparing two files to see if two objects are equal.
    public override bool SameData(IIfcBase item) {
      if (item != null && item is IfcUnitaryEquipment that) {
        // Identity and owner history are checked first; all other attributes are left to
        // SameContent.
        if (GlobalId != that.GlobalId) return false;
        if (OwnerHistory != that.OwnerHistory) return false;
        return SameContent(that);
      } else {
        return false;
      }
    }

    // This function is used (through DatabaseComparison.CompareId) when comparing two files to see if two objects can be considered equal/comparible/mergeable.
    public override bool SameContent(IIfcBase item) {
      if (item != null && item is IfcUnitaryEquipment that) {
        // Checks the same attributes that ComputeContentHash hashes, in the same order. Change
        // both lists together so records with equal content keep an equal hash.
        if (Name != that.Name) return false;
        if (Description != that.Description) return false;
        if (ObjectType != that.ObjectType) return false;
        if (ObjectPlacement != that.ObjectPlacement) return false;
        if (Representation != that.Representation) return false;
        if (Tag != that.Tag) return false;
        if (PredefinedType != that.PredefinedType) return false;
        return true;
      } else {
        return false;
      }
    }
    
    // This static function enables pre-calculation of the computation that will be made in "SameContent".
    private static uint ComputeContentHash(
        Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, 
        Entry<IfcUnitaryEquipmentTypeEnum> predefinedType_9) {
      Obtevia.Crc32 crc32 = new Obtevia.Crc32();
      crc32.Add(name_3);
      crc32.Add(description_4);
      crc32.Add(objectType_5);
      crc32.Add(objectPlacement_6);
      crc32.Add(representation_7);
      crc32.Add(tag_8);
      // The DataEntry state is always hashed and the enum value only when the state is Value; for
      // example, two Null entries hash alike whatever value they hold.
      crc32.Add((byte)predefinedType_9.Data);
      if (predefinedType_9.Data == DataEntry.Value) {
        crc32.Add((byte)predefinedType_9.Value);
      }
      return crc32.Inverse;
    }

        
    /// <summary>
    /// Empty, so this record never attaches itself as an add-on to any other.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() { return System.Linq.Enumerable.Empty<IfcId>(); }

    public override uint DeepHash(
        System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId> > addOns
        , bool callAsAddOn = false) {
      Obtevia.Crc32 crc32 = new Obtevia.Crc32();
      // Hashes each reference together with the database and the add-on map, in the same order
      // DeepEquals checks them. The cast throws InvalidCastException if Database is not an
      // IfcDataStorage.
      crc32.AddDeepHash((IfcDataStorage)Database, Name, addOns);
      crc32.AddDeepHash((IfcDataStorage)Database, Description, addOns);
      crc32.AddDeepHash((IfcDataStorage)Database, ObjectType, addOns);
      crc32.AddDeepHash((IfcDataStorage)Database, ObjectPlacement, addOns);
      crc32.AddDeepHash((IfcDataStorage)Database, Representation, addOns);
      crc32.AddDeepHash((IfcDataStorage)Database, Tag, addOns);
      crc32.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value) {
        crc32.Add((byte)PredefinedType.Value);
      }
      // A null map, or no entry for this id, gives a null add-on list, which is still passed on
      // and hashed.
      var thisAddOn = addOns is null ? null : (addOns.TryGetValue(this.IfcId, out var list) ? list : null);
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOn, addOns, true));
      return crc32.Inverse;
    }

    public override bool DeepEquals(
        System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId> > thisAddOns
        , IIfcBase item
        , System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId> > itemAddOns
        , bool callAsAddOn = false) {
      if (item is null) return false;
      // Anything null or not an IfcUnitaryEquipment is unequal.
      if (!(item is IfcUnitaryEquipment that)) return false;
      // References are compared across the two databases, each side using its own database and
      // add-on map, so the records may carry different ids; GlobalId and OwnerHistory are not
      // compared.
      if (false == ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)that.Database, that.Name, itemAddOns)) return false;
      if (false == ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)that.Database, that.Description, itemAddOns)) return false;
      if (false == ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectType, thisAddOns, (IfcDataStorage)that.Database, that.ObjectType, itemAddOns)) return false;
      if (false == ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectPlacement, thisAddOns, (IfcDataStorage)that.Database, that.ObjectPlacement, itemAddOns)) return false;
      if (false == ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Representation, thisAddOns, (IfcDataStorage)that.Database, that.Representation, itemAddOns)) return false;
      if (false == ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)that.Database, that.Tag, itemAddOns)) return false;
      // The enum is compared directly because it references nothing.
      if (PredefinedType != that.PredefinedType) return false;
      // Add-on lists are looked up under each record's own id in its own map, mirroring the lookup
      // in DeepHash.
      var thisAddOn = thisAddOns is null ? null : (thisAddOns.TryGetValue(this.IfcId, out var list) ? list : null);
      var thatAddOn = itemAddOns is null ? null : (itemAddOns.TryGetValue(that.IfcId, out var otherList) ? otherList : null);
      if (false == SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, that.Database, thatAddOn, itemAddOns, true)) return false;
      return true;
    }
  }
}
