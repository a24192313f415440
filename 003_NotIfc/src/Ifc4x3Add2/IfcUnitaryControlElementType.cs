/*
 * Holds one unitary control element type record of an IFC4x3 database and moves it between STEP
 * text, memory and comparisons. A record can come from Spawn, which picks a fresh id, from
 * TryUnitaryControlElementTypeFromIfcString while parsing, or from AddCopyTo when copying into
 * another database. All three end in the public constructor, which computes a content hash and
 * then calls AddToDatabase. ToString writes the record back as a STEP line. SameData and
 * SameContent compare stored attribute values, while DeepHash and DeepEquals pass the database and
 * the per-id add-on lists along with each reference.
 */
namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcUnitaryControlElementType : IfcDistributionControlElementType {
    /// <summary>
    /// The only attribute this class adds to its base; it is an enum and holds no IfcId, so it
    /// feeds hashing and comparison but never ReferencedIfcIds.
    /// </summary>
    public readonly Entry<IfcUnitaryControlElementTypeEnum> PredefinedType;
    public override IfcClassId ClassId() { return IfcClassId.IfcUnitaryControlElementType; }

    /// <summary>
    /// Chains to the private constructor with a hash from ComputeContentHash, which covers the
    /// attributes SameContent compares and leaves out GlobalId and OwnerHistory.
    /// </summary>
    public IfcUnitaryControlElementType(
        IfcDatabase database, IfcId id,
        Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, 
        Entry<IfcUnitaryControlElementTypeEnum> predefinedType_10)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, 
        predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, 
        predefinedType_10)) {
      // Runs after the private constructor has assigned PredefinedType, so the instance is
      // complete when it is registered; Spawn, the parser and AddCopyTo all build through this
      // constructor, so every instance they create is added to the given database.
      AddToDatabase();
    }
      
    // Used by the constructor above.
    private IfcUnitaryControlElementType(
        IfcDatabase database, IfcId id,
        Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, 
        Entry<IfcUnitaryControlElementTypeEnum> predefinedType_10, uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {
      // Set in the private constructor so it is in place before the public constructor's body
      // calls AddToDatabase.
      PredefinedType = predefinedType_10;
    }
      
    public static IfcUnitaryControlElementType Spawn(IfcDatabase db,
        Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, 
        Entry<IfcUnitaryControlElementTypeEnum> predefinedType_10) {
      // A GlobalId that already maps to an id in db aborts creation with System.Exception carrying
      // the guid's IFC form, before any id is taken.
      if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new System.Exception("IfcUnitaryControlElementType.Spawn : database already contains guid " + globalId_1.IfcGuid);
      // New ids are one above the current maximum; for example, a maximum of 41 gives id 42.
      return new IfcUnitaryControlElementType(db, new IfcId(db.MaxIfcId() + 1),
        globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, 
        predefinedType_10);
    }

    // Used when parsing from IFC files.
    public static (bool, IfcBase) TryUnitaryControlElementTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data) {
      // Stays true only if every attribute parses; a failure clears it but parsing goes on, so one
      // call logs every bad attribute and still returns an object. Position 0 of data is not read
      // here, because the GlobalId arrives already parsed as globalId_1.
      bool success = true;
      
      // A position past the end of data is handed to the parser as "$" instead of raising an index
      // error; for example, with 6 entries, positions 6 to 9 all get "$".
      string entryAsString = (1 < data.Count) ? data[1]: "$";
      if (false == ImportIO.TryFromIfcString(entryAsString, out Entry<IfcId> ownerHistory_2)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUnitaryControlElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entryAsString);
        // On failure the attribute falls back to a DataEntry.Null entry holding IfcId.Null, so
        // construction below always gets a value; the other single-reference attributes use the
        // same fallback.
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      
      entryAsString = (2 < data.Count) ? data[2]: "$";
      if (false == ImportIO.TryFromIfcString(entryAsString, out Entry<IfcId> name_3)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUnitaryControlElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entryAsString);
        name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      
      entryAsString = (3 < data.Count) ? data[3]: "$";
      if (false == ImportIO.TryFromIfcString(entryAsString, out Entry<IfcId> description_4)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUnitaryControlElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entryAsString);
        description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      
      entryAsString = (4 < data.Count) ? data[4]: "$";
      if (false == ImportIO.TryFromIfcString(entryAsString, out Entry<IfcId> applicableOccurrence_5)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUnitaryControlElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entryAsString);
        applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      
      entryAsString = (5 < data.Count) ? data[5]: "$";
      if (false == ImportIO.TryFromIfcString(entryAsString, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUnitaryControlElementType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + entryAsString);
        // Collection attributes fall back to ImportIO.EmptyIfcIdCollection rather than a null
        // collection.
        hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      
      entryAsString = (6 < data.Count) ? data[6]: "$";
      if (false == ImportIO.TryFromIfcString(entryAsString, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUnitaryControlElementType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + entryAsString);
        representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      
      entryAsString = (7 < data.Count) ? data[7]: "$";
      if (false == ImportIO.TryFromIfcString(entryAsString, out Entry<IfcId> tag_8)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUnitaryControlElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entryAsString);
        tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      
      entryAsString = (8 < data.Count) ? data[8]: "$";
      if (false == ImportIO.TryFromIfcString(entryAsString, out Entry<IfcId> elementType_9)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUnitaryControlElementType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + entryAsString);
        elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      
      entryAsString = (9 < data.Count) ? data[9]: "$";
      if (false == ImportIO.TryFromIfcString(entryAsString, out Entry<NotIfc.Ifc4x3Add2.IfcUnitaryControlElementTypeEnum> predefinedType_10)) {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcUnitaryControlElementType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcUnitaryControlElementTypeEnum> from " + entryAsString);
        // The enum fallback is IfcUnitaryControlElementTypeEnum.NULL under DataEntry.Null.
        predefinedType_10 = new Entry<IfcUnitaryControlElementTypeEnum>(DataEntry.Null, IfcUnitaryControlElementTypeEnum.NULL);
      }
            
      // The object is built, and through the public constructor added to database, even when
      // success is false, so a false flag marks a record that exists with fallback values.
      return (success, new IfcUnitaryControlElementType(database, id,
        globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, 
        predefinedType_10
      ));
    }

    public override string ToString() {
      // Writes the attributes in constructor order. Name, Description, ApplicableOccurrence, Tag
      // and ElementType go through SelectToIfcString with the database, while GlobalId,
      // OwnerHistory, the two collections and PredefinedType format themselves without it.
      return this.IfcId.ToIfcString() + "= IFCUNITARYCONTROLELEMENTTYPE("
        + GlobalId.ToIfcString() + ","
        + OwnerHistory.ToIfcString() + ","
        + Name.SelectToIfcString(Database) + ","
        + Description.SelectToIfcString(Database) + ","
        + ApplicableOccurrence.SelectToIfcString(Database) + ","
        + HasPropertySets.ToIfcString() + ","
        + RepresentationMaps.ToIfcString() + ","
        + Tag.SelectToIfcString(Database) + ","
        + ElementType.SelectToIfcString(Database) + ","
        + PredefinedType.ToIfcString() + ");";
    }
    
    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
      // Adds no ids of its own, since PredefinedType is an enum and every reference attribute
      // belongs to the base.
      foreach (var ifcId in base.ReferencedIfcIds()) yield return ifcId;
    }

    public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      // The instance's own id and every reference are translated through map, so the copy points
      // at ids meant for other. GlobalId and PredefinedType carry no ids and are passed unchanged.
      IfcId ifcId = this.IfcId.IfcIdCopy(map);

      Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            
      Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            
      Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            
      Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            
      Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            
      Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            
      Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
            
      Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
            
      // The result is not kept. The public constructor recomputes the content hash from the
      // remapped entries and registers the copy in other.
      new IfcUnitaryControlElementType(other, ifcId,
        GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, 
        PredefinedType
      );
    }

    // This function is used (through DatabaseComparison.CompareId) when comparing two files to see if two objects are equal.
    public override bool SameData(IIfcBase item) {
      if (item != null && item is IfcUnitaryControlElementType that) {
        // Identity and owner history are checked here and SameContent covers the rest, so
        // SameContent alone can match two records that differ only in GlobalId or OwnerHistory.
        if (GlobalId != that.GlobalId) return false;
        if (OwnerHistory != that.OwnerHistory) return false;
        return SameContent(that);
      } else {
        return false;
      }
    }

    // This function is used (through DatabaseComparison.CompareId) when comparing two files to see if two objects can be considered equal/comparible/mergeable.
    public override bool SameContent(IIfcBase item) {
      if (item != null && item is IfcUnitaryControlElementType that) {
        if (Name != that.Name) return false;
        if (Description != that.Description) return false;
        if (ApplicableOccurrence != that.ApplicableOccurrence) return false;
        // HasPropertySets uses the set comparison while RepresentationMaps uses ContentEquals.
        // ComputeContentHash makes the same split with AddExpressSet and Add, so change both
        // methods together to keep equal hashes for records SameContent accepts.
        if (false == HasPropertySets.ContentEqualsExpressSet(that.HasPropertySets)) return false;
        if (false == RepresentationMaps.ContentEquals(that.RepresentationMaps)) return false;
        if (Tag != that.Tag) return false;
        if (ElementType != that.ElementType) return false;
        if (PredefinedType != that.PredefinedType) return false;
        return true;
      } else {
        return false;
      }
    }
    
    // This static function enables pre-calculation of the computation that will be made in "SameContent".
    private static uint ComputeContentHash(
        Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, 
        Entry<IfcUnitaryControlElementTypeEnum> predefinedType_10) {
      Obtevia.Crc32 crc32 = new Obtevia.Crc32();
      crc32.Add(name_3);
      crc32.Add(description_4);
      crc32.Add(applicableOccurrence_5);
      crc32.AddExpressSet(hasPropertySets_6);
      crc32.Add(representationMaps_7);
      crc32.Add(tag_8);
      crc32.Add(elementType_9);
      // The DataEntry state goes in first and the enum value only when the state is Value, so two
      // non-Value entries hash alike whatever they store. A Null entry adds one byte and a Value
      // entry adds two.
      crc32.Add((byte)predefinedType_10.Data);
      if (predefinedType_10.Data == DataEntry.Value) {
        crc32.Add((byte)predefinedType_10.Value);
      }
      return crc32.Inverse;
    }

        
    /// <summary>
    /// Always empty, so this record never attaches itself as an add-on to another record.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() { return System.Linq.Enumerable.Empty<IfcId>(); }

    public override uint DeepHash(
        System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId> > addOns
        , bool callAsAddOn = false) {
      Obtevia.Crc32 crc32 = new Obtevia.Crc32();
      // Each reference is hashed together with the database and the add-on map rather than alone,
      // in the same order DeepEquals checks them. The cast requires Database to be an
      // IfcDataStorage; otherwise it throws InvalidCastException.
      crc32.AddDeepHash((IfcDataStorage)Database, Name, addOns);
      crc32.AddDeepHash((IfcDataStorage)Database, Description, addOns);
      crc32.AddDeepHash((IfcDataStorage)Database, ApplicableOccurrence, addOns);
      crc32.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
      crc32.AddDeepHash((IfcDataStorage)Database, RepresentationMaps, addOns);
      crc32.AddDeepHash((IfcDataStorage)Database, Tag, addOns);
      crc32.AddDeepHash((IfcDataStorage)Database, ElementType, addOns);
      // PredefinedType is hashed exactly as in ComputeContentHash.
      crc32.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value) {
        crc32.Add((byte)PredefinedType.Value);
      }
      // The add-on list is looked up under this record's own id. A null map and a missing key both
      // give null, which is still passed on and hashed.
      var thisAddOn = addOns is null ? null : (addOns.TryGetValue(this.IfcId, out var list) ? list : null);
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOn, addOns, true));
      return crc32.Inverse;
    }

    public override bool DeepEquals(
        System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId> > thisAddOns
        , IIfcBase item
        , System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId> > itemAddOns
        , bool callAsAddOn = false) {
      // A null item, or one of another class, never counts as equal.
      if (item is null) return false;
      if (!(item is IfcUnitaryControlElementType that)) return false;
      // Each side's reference is compared through its own database and add-on map, so this and
      // item may live in different databases under different ids. GlobalId and OwnerHistory are
      // left out, as in SameContent.
      if (false == ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)that.Database, that.Name, itemAddOns)) return false;
      if (false == ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)that.Database, that.Description, itemAddOns)) return false;
      if (false == ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ApplicableOccurrence, thisAddOns, (IfcDataStorage)that.Database, that.ApplicableOccurrence, itemAddOns)) return false;
      if (false == ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, that.Database, that.HasPropertySets, itemAddOns)) return false;
      if (false == ImportDeepComparison.DeepEquals((IfcDataStorage)Database, RepresentationMaps, thisAddOns, (IfcDataStorage)that.Database, that.RepresentationMaps, itemAddOns)) return false;
      if (false == ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)that.Database, that.Tag, itemAddOns)) return false;
      if (false == ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ElementType, thisAddOns, (IfcDataStorage)that.Database, that.ElementType, itemAddOns)) return false;
      // The enum is compared directly because it references nothing.
      if (PredefinedType != that.PredefinedType) return false;
      // Each side finds its add-on list in its own map under its own id, the same lookup DeepHash
      // uses, so the check matches what DeepHash hashes.
      var thisAddOn = thisAddOns is null ? null : (thisAddOns.TryGetValue(this.IfcId, out var list) ? list : null);
      var thatAddOn = itemAddOns is null ? null : (itemAddOns.TryGetValue(that.IfcId, out var otherList) ? otherList : null);
      if (false == SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, that.Database, thatAddOn, itemAddOns, true)) return false;
      return true;
    }
  }
}
