/*
 * Represents a space record in an IfcDatabase: an inside-or-outside enum and an elevation number
 * added to the attributes of the spatial structure base. As with IfcSoundValue, Spawn, the STEP
 * importer TrySpaceFromIfcString and AddCopyTo all go through the public constructor. That
 * constructor hashes the content attributes before the base constructor runs and then registers
 * the object. The content comparison, content hash and deep hash all skip GlobalId and
 * OwnerHistory. The two properties at the end find relationship records that point at this space
 * by scanning the database each time they are enumerated.
 */
using System.Linq;

namespace NotIfc.Ifc2x3
{
  public sealed class IfcSpace : IfcSpatialStructureElement
  {
    /// <summary>
    /// Holds an enum, not a reference, so AddCopyTo passes it unchanged and ReferencedIfcIds
    /// ignores it.
    /// </summary>
    public readonly Entry<IfcInternalOrExternalEnum> InteriorOrExteriorSpace;
    /// <summary>
    /// A plain number. A failed parse leaves a Null entry with 0.0 as payload.
    /// </summary>
    public readonly Entry<double> ElevationWithFlooring;
    public override IfcClassId ClassId() { return IfcClassId.IfcSpace; }
    /// <summary>
    /// Hashes nine content attributes, including the inherited ObjectType, ObjectPlacement,
    /// Representation, LongName and CompositionType. It then registers the finished object through
    /// AddToDatabase. Neither the id nor the guid is checked here.
    /// </summary>
    public IfcSpace(
      IfcDatabase database,
      IfcId id,
      Obtevia.QGuid globalId_1,
      Entry<IfcId /* IfcOwnerHistory */> ownerHistory_2,
      Entry<IfcId /* IfcLabel */> name_3,
      Entry<IfcId /* IfcText */> description_4,
      Entry<IfcId /* IfcLabel */> objectType_5,
      Entry<IfcId /* IfcObjectPlacement */> objectPlacement_6,
      Entry<IfcId /* IfcProductRepresentation */> representation_7,
      Entry<IfcId /* IfcLabel */> longName_8,
      Entry<IfcElementCompositionEnum> compositionType_9,
      Entry<IfcInternalOrExternalEnum> interiorOrExteriorSpace_10,
      Entry<double> elevationWithFlooring_11
    ) : this(
      database,
      id,
      globalId_1,
      ownerHistory_2,
      name_3,
      description_4,
      objectType_5,
      objectPlacement_6,
      representation_7,
      longName_8,
      compositionType_9,
      interiorOrExteriorSpace_10,
      elevationWithFlooring_11,
      ComputeContentHash(
        name_3,
        description_4,
        objectType_5,
        objectPlacement_6,
        representation_7,
        longName_8,
        compositionType_9,
        interiorOrExteriorSpace_10,
        elevationWithFlooring_11
      )
    ) { AddToDatabase(); }
    /// <summary>
    /// Receives the hash so the base constructor gets it. It does not register the object.
    /// </summary>
    private IfcSpace(
      IfcDatabase database,
      IfcId id,
      Obtevia.QGuid globalId_1,
      Entry<IfcId /* IfcOwnerHistory */> ownerHistory_2,
      Entry<IfcId /* IfcLabel */> name_3,
      Entry<IfcId /* IfcText */> description_4,
      Entry<IfcId /* IfcLabel */> objectType_5,
      Entry<IfcId /* IfcObjectPlacement */> objectPlacement_6,
      Entry<IfcId /* IfcProductRepresentation */> representation_7,
      Entry<IfcId /* IfcLabel */> longName_8,
      Entry<IfcElementCompositionEnum> compositionType_9,
      Entry<IfcInternalOrExternalEnum> interiorOrExteriorSpace_10,
      Entry<double> elevationWithFlooring_11,
      uint contentHash
    ) : base(
      database,
      id,
      globalId_1,
      ownerHistory_2,
      name_3,
      description_4,
      objectType_5,
      objectPlacement_6,
      representation_7,
      longName_8,
      compositionType_9,
      contentHash
    )
    {
      InteriorOrExteriorSpace = interiorOrExteriorSpace_10;
      ElevationWithFlooring = elevationWithFlooring_11;
    }
    /// <summary>
    /// Refuses a guid that is already present by throwing. Otherwise it takes MaxIfcId()+1 as the
    /// id, for example 100 when the highest is 99. The space is registered before it is returned.
    /// </summary>
    public static IfcSpace Spawn(
      IfcDatabase db,
      Obtevia.QGuid globalId_1,
      Entry<IfcId /* IfcOwnerHistory */> ownerHistory_2,
      Entry<IfcId /* IfcLabel */> name_3,
      Entry<IfcId /* IfcText */> description_4,
      Entry<IfcId /* IfcLabel */> objectType_5,
      Entry<IfcId /* IfcObjectPlacement */> objectPlacement_6,
      Entry<IfcId /* IfcProductRepresentation */> representation_7,
      Entry<IfcId /* IfcLabel */> longName_8,
      Entry<IfcElementCompositionEnum> compositionType_9,
      Entry<IfcInternalOrExternalEnum> interiorOrExteriorSpace_10,
      Entry<double> elevationWithFlooring_11
    )
    {
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
      {
        throw new System.Exception("IfcSpace.Spawn : database already contains guid " + globalId_1.IfcGuid);
      }
      return new IfcSpace(
        db,
        new IfcId(db.MaxIfcId() + 1),
        globalId_1,
        ownerHistory_2,
        name_3,
        description_4,
        objectType_5,
        objectPlacement_6,
        representation_7,
        longName_8,
        compositionType_9,
        interiorOrExteriorSpace_10,
        elevationWithFlooring_11
      );
    }
    /// <summary>
    /// data[0] is the already-parsed GlobalId, and indices 1 to 10 map in order to OwnerHistory
    /// through ElevationWithFlooring. Every attribute is tried even after an earlier failure. One
    /// call can therefore log a warning for each bad attribute and still build and register the
    /// space, with Null entries in their place.
    /// </summary>
    public static (bool, IfcBase) TrySpaceFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
    {
      var success = true;
      // Missing trailing strings become "$". A list of nine strings, for example, leaves
      // InteriorOrExteriorSpace (index 9) and ElevationWithFlooring (index 10) both read from "$".
      var s_ownerHistory_2 = 1 < data.Count ? data[1] : "$";
      var s_name_3 = 2 < data.Count ? data[2] : "$";
      var s_description_4 = 3 < data.Count ? data[3] : "$";
      var s_objectType_5 = 4 < data.Count ? data[4] : "$";
      var s_objectPlacement_6 = 5 < data.Count ? data[5] : "$";
      var s_representation_7 = 6 < data.Count ? data[6] : "$";
      var s_longName_8 = 7 < data.Count ? data[7] : "$";
      var s_compositionType_9 = 8 < data.Count ? data[8] : "$";
      var s_interiorOrExteriorSpace_10 = 9 < data.Count ? data[9] : "$";
      var s_elevationWithFlooring_11 = 10 < data.Count ? data[10] : "$";
      if (!ImportIO.TryFromIfcString(s_ownerHistory_2, out Entry<IfcId> ownerHistory_2))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcSpace " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_ownerHistory_2);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      if (!ImportIO.TryFromIfcString(s_name_3, out Entry<IfcId> name_3))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcSpace " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_name_3);
        name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      if (!ImportIO.TryFromIfcString(s_description_4, out Entry<IfcId> description_4))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcSpace " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_description_4);
        description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      if (!ImportIO.TryFromIfcString(s_objectType_5, out Entry<IfcId> objectType_5))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcSpace " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_objectType_5);
        objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      if (!ImportIO.TryFromIfcString(s_objectPlacement_6, out Entry<IfcId> objectPlacement_6))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcSpace " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_objectPlacement_6);
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      if (!ImportIO.TryFromIfcString(s_representation_7, out Entry<IfcId> representation_7))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcSpace " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_representation_7);
        representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      if (!ImportIO.TryFromIfcString(s_longName_8, out Entry<IfcId> longName_8))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcSpace " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_longName_8);
        longName_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      // Enum fallbacks use the enum's NULL member as payload beside DataEntry.Null.
      if (!ImportIO.TryFromIfcString(s_compositionType_9, out Entry<IfcElementCompositionEnum> compositionType_9))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcSpace " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcElementCompositionEnum> from " + s_compositionType_9);
        compositionType_9 = new Entry<IfcElementCompositionEnum>(DataEntry.Null, IfcElementCompositionEnum.NULL);
      }
      if (!ImportIO.TryFromIfcString(s_interiorOrExteriorSpace_10, out Entry<IfcInternalOrExternalEnum> interiorOrExteriorSpace_10))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcSpace " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcInternalOrExternalEnum> from " + s_interiorOrExteriorSpace_10);
        interiorOrExteriorSpace_10 = new Entry<IfcInternalOrExternalEnum>(DataEntry.Null, IfcInternalOrExternalEnum.NULL);
      }
      if (!ImportIO.TryFromIfcString(s_elevationWithFlooring_11, out Entry<double> elevationWithFlooring_11))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcSpace " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s_elevationWithFlooring_11);
        elevationWithFlooring_11 = new Entry<double>(DataEntry.Null, 0.0);
      }
      // The flag reports whether all ten attributes parsed; the space is created either way.
      return (success, new IfcSpace(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, interiorOrExteriorSpace_10, elevationWithFlooring_11));
    }
    /// <summary>
    /// Writes attributes 0 to 10 in the order the importer reads them. Label and text attributes go
    /// through SelectToIfcString with the Database. Placement, representation, both enums and the
    /// elevation go through ToIfcString.
    /// </summary>
    public override string ToString()
    {
      return
        this.IfcId.ToIfcString() + "= IFCSPACE(" +
        /*      0 GlobalId : IfcGloballyUniqueId                           */ GlobalId.ToIfcString() + "," +
        /*      1 OwnerHistory : IfcOwnerHistory                           */ OwnerHistory.ToIfcString() + "," +
        /*      2 Name : OPTIONAL IfcLabel                                 */ Name.SelectToIfcString(Database) + "," +
        /*      3 Description : OPTIONAL IfcText                           */ Description.SelectToIfcString(Database) + "," +
        /*      4 ObjectType : OPTIONAL IfcLabel                           */ ObjectType.SelectToIfcString(Database) + "," +
        /*      5 ObjectPlacement : OPTIONAL IfcObjectPlacement            */ ObjectPlacement.ToIfcString() + "," +
        /*      6 Representation : OPTIONAL IfcProductRepresentation       */ Representation.ToIfcString() + "," +
        /*      7 LongName : OPTIONAL IfcLabel                             */ LongName.SelectToIfcString(Database) + "," +
        /*      8 CompositionType : OPTIONAL IfcElementCompositionEnum     */ CompositionType.ToIfcString() + "," +
        /*      9 InteriorOrExteriorSpace : OPTIONAL IfcInternalOrExternalEnum*/ InteriorOrExteriorSpace.ToIfcString() + "," +
        /*     10 ElevationWithFlooring : OPTIONAL REAL                    */ ElevationWithFlooring.ToIfcString() + ");";
    }
    /// <summary>
    /// The two attributes added in this class are an enum and a number, so the inherited references
    /// are the complete set.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }
    /// <summary>
    /// Maps the record id and the six id-valued attributes through map. Both enums, the elevation
    /// and GlobalId are copied unchanged, so the copy in other keeps the same guid. The constructor
    /// adds the copy to other.
    /// </summary>
    public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var copy_id = this.IfcId.IfcIdCopy(map);
      var copy_ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var copy_name_3 = Name.IfcIdCopy(map);
      var copy_description_4 = Description.IfcIdCopy(map);
      var copy_objectType_5 = ObjectType.IfcIdCopy(map);
      var copy_objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
      var copy_representation_7 = Representation.IfcIdCopy(map);
      var copy_longName_8 = LongName.IfcIdCopy(map);
      new IfcSpace(
        other,
        copy_id,
        GlobalId,
        copy_ownerHistory_2,
        copy_name_3,
        copy_description_4,
        copy_objectType_5,
        copy_objectPlacement_6,
        copy_representation_7,
        copy_longName_8,
        CompositionType,
        InteriorOrExteriorSpace,
        ElevationWithFlooring
      );
    }
    /// <summary>
    /// Adds the guid and owner history to the content comparison.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item == null) return false;
      if (!(item is IfcSpace typedItem)) return false;
      if (GlobalId != typedItem.GlobalId) return false;
      if (OwnerHistory != typedItem.OwnerHistory) return false;
      return SameContent(typedItem);
    }
    /// <summary>
    /// These are the same nine attributes ComputeContentHash hashes, so spaces with equal content
    /// also get equal content hashes.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item == null) return false;
      if (!(item is IfcSpace typedItem)) return false;
      if (Name != typedItem.Name) return false;
      if (Description != typedItem.Description) return false;
      if (ObjectType != typedItem.ObjectType) return false;
      if (ObjectPlacement != typedItem.ObjectPlacement) return false;
      if (Representation != typedItem.Representation) return false;
      if (LongName != typedItem.LongName) return false;
      if (CompositionType != typedItem.CompositionType) return false;
      if (InteriorOrExteriorSpace != typedItem.InteriorOrExteriorSpace) return false;
      if (ElevationWithFlooring != typedItem.ElevationWithFlooring) return false;
      return true;
    }
    /// <summary>
    /// Id-valued and number attributes go through ImportIO.Add, while the two enums are fed in by
    /// hand.
    /// </summary>
    private static uint ComputeContentHash(
      Entry<IfcId /* IfcLabel */> name_3,
      Entry<IfcId /* IfcText */> description_4,
      Entry<IfcId /* IfcLabel */> objectType_5,
      Entry<IfcId /* IfcObjectPlacement */> objectPlacement_6,
      Entry<IfcId /* IfcProductRepresentation */> representation_7,
      Entry<IfcId /* IfcLabel */> longName_8,
      Entry<IfcElementCompositionEnum> compositionType_9,
      Entry<IfcInternalOrExternalEnum> interiorOrExteriorSpace_10,
      Entry<double> elevationWithFlooring_11
    )
    {
      var crc = new Obtevia.Crc32();
      ImportIO.Add(crc, name_3);
      ImportIO.Add(crc, description_4);
      ImportIO.Add(crc, objectType_5);
      ImportIO.Add(crc, objectPlacement_6);
      ImportIO.Add(crc, representation_7);
      ImportIO.Add(crc, longName_8);
      // The Data byte is always added, but the enum byte only for DataEntry.Value. Two non-value
      // entries therefore hash the same whatever enum payload they carry.
      crc.Add((byte)compositionType_9.Data); if (compositionType_9.Data == DataEntry.Value) crc.Add((byte)compositionType_9.Value);
      crc.Add((byte)interiorOrExteriorSpace_10.Data); if (interiorOrExteriorSpace_10.Data == DataEntry.Value) crc.Add((byte)interiorOrExteriorSpace_10.Value);
      ImportIO.Add(crc, elevationWithFlooring_11);
      return crc.Inverse;
    }
    public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() { return System.Linq.Enumerable.Empty<IfcId>(); }
    /// <summary>
    /// Follows the six id-valued attributes through Database and addOns. Enums and elevation are
    /// hashed by value, the same way ComputeContentHash treats them, and the add-on set for this id
    /// is mixed in last.
    /// </summary>
    public override uint DeepHash(
      System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns,
      bool callAsAddOn
    )
    {
      var crc = new Obtevia.Crc32();
      /*      0 Name : OPTIONAL IfcLabel                                 */ crc.AddDeepHash(Database, Name, addOns);
      /*      1 Description : OPTIONAL IfcText                           */ crc.AddDeepHash(Database, Description, addOns);
      /*      2 ObjectType : OPTIONAL IfcLabel                           */ crc.AddDeepHash(Database, ObjectType, addOns);
      /*      3 ObjectPlacement : OPTIONAL IfcObjectPlacement            */ crc.AddDeepHash(Database, ObjectPlacement, addOns);
      /*      4 Representation : OPTIONAL IfcProductRepresentation       */ crc.AddDeepHash(Database, Representation, addOns);
      /*      5 LongName : OPTIONAL IfcLabel                             */ crc.AddDeepHash(Database, LongName, addOns);
      /*      6 CompositionType : OPTIONAL IfcElementCompositionEnum     */ crc.Add((byte)CompositionType.Data); if (CompositionType.Data == DataEntry.Value) crc.Add((byte)CompositionType.Value);
      /*      7 InteriorOrExteriorSpace : OPTIONAL IfcInternalOrExternalEnum*/ crc.Add((byte)InteriorOrExteriorSpace.Data); if (InteriorOrExteriorSpace.Data == DataEntry.Value) crc.Add((byte)InteriorOrExteriorSpace.Value);
      /*      8 ElevationWithFlooring : OPTIONAL REAL                    */ crc.Add(ElevationWithFlooring);
      // No dictionary and no entry for this id both give a null list.
      System.Collections.Generic.List<IfcId> x_addOns = (addOns != null && addOns.TryGetValue(this.IfcId, out var ao)) ? ao : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, x_addOns, addOns, true));
      return crc.Inverse;
    }
    /// <summary>
    /// Resolves each id attribute in its own side's database, so spaces held in two databases can
    /// match, and compares enums and elevation directly. It returns false at the first mismatch and
    /// ends by comparing both add-on lists as sets.
    /// </summary>
    public override bool DeepEquals(
      System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
      IIfcBase item,
      System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns,
      bool callAsAddOn
    )
    {
      if (item == null) return false;
      if (!(item is IfcSpace typedItem)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, typedItem.Database, typedItem.ObjectType, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, typedItem.Database, typedItem.ObjectPlacement, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, typedItem.Database, typedItem.Representation, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, LongName, thisAddOns, typedItem.Database, typedItem.LongName, itemAddOns)) return false;
      if (CompositionType != typedItem.CompositionType) return false;
      if (InteriorOrExteriorSpace != typedItem.InteriorOrExteriorSpace) return false;
      if (ElevationWithFlooring != typedItem.ElevationWithFlooring) return false;
      System.Collections.Generic.List<IfcId> x_ao = ((thisAddOns != null) && thisAddOns.TryGetValue(this.IfcId, out var _x_ao)) ? _x_ao : null;
      System.Collections.Generic.List<IfcId> item_ao = ((itemAddOns != null) && itemAddOns.TryGetValue(typedItem.IfcId, out var _item_ao)) ? _item_ao : null;
      if (!NotIfc.SharedDeepComparison.DeepEqualsExpressSet(Database, x_ao, thisAddOns, typedItem.Database, item_ao, itemAddOns, true)) return false;
      return true;
    }
    /// <summary>
    /// Every enumeration rescans all IfcRelCoversSpaces records in Database and keeps those whose
    /// RelatedSpace holds this space's id; a Null RelatedSpace never matches. The cost grows with
    /// the number of such records, so materialising the sequence once avoids repeated scans.
    /// </summary>
    public System.Collections.Generic.IEnumerable<IfcRelCoversSpaces> HasCoverings { get => Database.GetAllEntitiesOfType(IfcClassId.IfcRelCoversSpaces).Select(x => (IfcRelCoversSpaces)x).Where(x => x.RelatedSpace.Data == DataEntry.Value && x.RelatedSpace.Value == this.IfcId); }
    /// <summary>
    /// The same lazy scan over IfcRelSpaceBoundary records, matching on RelatingSpace. Results
    /// reflect the database at the moment of enumeration, not at the moment the property is read.
    /// </summary>
    public System.Collections.Generic.IEnumerable<IfcRelSpaceBoundary> BoundedBy { get => Database.GetAllEntitiesOfType(IfcClassId.IfcRelSpaceBoundary).Select(x => (IfcRelSpaceBoundary)x).Where(x => x.RelatingSpace.Data == DataEntry.Value && x.RelatingSpace.Value == this.IfcId); }
  }
}
