/*
 * Represents one electric motor type record held in an IfcDatabase, adding a single PredefinedType
 * enum attribute to the inherited type attributes. Records are created in three ways: Spawn picks
 * a fresh id, TryElectricMotorTypeFromIfcString builds one from attribute strings, and AddCopyTo
 * rebuilds one in another database with remapped ids. Each of these goes through the public
 * constructor, which computes a CRC content hash and then registers the record with AddToDatabase.
 * ToString writes the record back as one text line, and SameData, SameContent, DeepHash and
 * DeepEquals compare records, either directly or through the objects they reference.
 */
namespace NotIfc.Ifc2x3
{
  /// <summary>
  /// Sealed, so the type checks in the comparison methods only ever match this exact class.
  /// </summary>
  public sealed class IfcElectricMotorType : IfcEnergyConversionDeviceType
  {
    /// <summary>
    /// Entry pairs a DataEntry state with a value; Value is meaningful only when Data is
    /// DataEntry.Value. This field is set once, in the private constructor.
    /// </summary>
    public readonly Entry<IfcElectricMotorTypeEnum> PredefinedType;

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcElectricMotorType;
    }

    /// <summary>
    /// The hash covers attributes 3 to 10 only, so it ignores the global id and owner history. The
    /// work is delegated to the private constructor, so the base constructor and field assignment
    /// finish before AddToDatabase runs, and the database receives a fully initialised record.
    /// </summary>
    public IfcElectricMotorType(IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricMotorTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Takes the hash already computed and does not register the record. Only the public
    /// constructor calls it, and that constructor adds the registration step.
    /// </summary>
    private IfcElectricMotorType(IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricMotorTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
    {
      PredefinedType = predefinedType_10;
    }

    /// <summary>
    /// Creates and registers a new record under a fresh id; for example, if MaxIfcId returns 41,
    /// the new record gets id 42.
    /// </summary>
    public static IfcElectricMotorType Spawn(IfcDatabase db, global::Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricMotorTypeEnum> predefinedType_10)
    {
      // A global id that is already mapped in the database makes this throw, so no two records
      // created here share a global id.
      if (db.GetIfcIdForGuid(globalId_1) != null)
        throw new global::System.Exception("IfcElectricMotorType.Spawn : database already contains guid " + globalId_1.IfcGuid);
      return new IfcElectricMotorType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
    }

    /// <summary>
    /// Attributes 2 to 10 are read from data[1] to data[9]; data[0] is not read here, since the
    /// global id arrives already parsed. A field that fails to parse is logged as an error and
    /// replaced by a null entry, and accepted becomes false, but parsing carries on so that every
    /// problem is reported.
    /// </summary>
    public static (bool accepted, IfcBase created) TryElectricMotorTypeFromIfcString(IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, global::System.Collections.Generic.List<string> data)
    {
      string obj;
      var accepted = true;
      // A list that is too short is treated as holding "$" in each missing place. For example, a
      // list of five items makes attributes 7 to 10 read "$".
      obj = (data.Count > 1 ? data[1] : "$");
      Entry<IfcId> ownerHistory_2;
      if (!ImportIO.TryFromIfcString(obj, out ownerHistory_2))
      {
        accepted = false;
        global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcElectricMotorType " + ImportIO.ToIfcString((id)) + " : Cannot parse Entry<IfcId> from " + obj);
        // The fallback keeps the record constructible. Its DataEntry.Null state tells it apart
        // from a parsed value.
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      obj = (data.Count > 2 ? data[2] : "$");
      Entry<IfcId> name_3;
      if (!ImportIO.TryFromIfcString(obj, out name_3))
      {
        accepted = false;
        global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcElectricMotorType " + ImportIO.ToIfcString((id)) + " : Cannot parse Entry<IfcId> from " + obj);
        name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      obj = (data.Count > 3 ? data[3] : "$");
      Entry<IfcId> description_4;
      if (!ImportIO.TryFromIfcString(obj, out description_4))
      {
        accepted = false;
        global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcElectricMotorType " + ImportIO.ToIfcString((id)) + " : Cannot parse Entry<IfcId> from " + obj);
        description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      obj = (data.Count > 4 ? data[4] : "$");
      Entry<IfcId> applicableOccurrence_5;
      if (!ImportIO.TryFromIfcString(obj, out applicableOccurrence_5))
      {
        accepted = false;
        global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcElectricMotorType " + ImportIO.ToIfcString((id)) + " : Cannot parse Entry<IfcId> from " + obj);
        applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      obj = (data.Count > 5 ? data[5] : "$");
      Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6;
      if (!ImportIO.TryFromIfcString(obj, out hasPropertySets_6))
      {
        accepted = false;
        global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcElectricMotorType " + ImportIO.ToIfcString((id)) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + obj);
        // Collection attributes fall back to the shared empty collection rather than null, so
        // later calls on the collection still have an object to work with.
        hasPropertySets_6 = new Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      obj = (data.Count > 6 ? data[6] : "$");
      Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7;
      if (!ImportIO.TryFromIfcString(obj, out representationMaps_7))
      {
        accepted = false;
        global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcElectricMotorType " + ImportIO.ToIfcString((id)) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + obj);
        representationMaps_7 = new Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      obj = (data.Count > 7 ? data[7] : "$");
      Entry<IfcId> tag_8;
      if (!ImportIO.TryFromIfcString(obj, out tag_8))
      {
        accepted = false;
        global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcElectricMotorType " + ImportIO.ToIfcString((id)) + " : Cannot parse Entry<IfcId> from " + obj);
        tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      obj = (data.Count > 8 ? data[8] : "$");
      Entry<IfcId> elementType_9;
      if (!ImportIO.TryFromIfcString(obj, out elementType_9))
      {
        accepted = false;
        global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcElectricMotorType " + ImportIO.ToIfcString((id)) + " : Cannot parse Entry<IfcId> from " + obj);
        elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      obj = (data.Count > 9 ? data[9] : "$");
      Entry<IfcElectricMotorTypeEnum> predefinedType_10;
      if (!ImportIO.TryFromIfcString(obj, out predefinedType_10))
      {
        accepted = false;
        global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcElectricMotorType " + ImportIO.ToIfcString((id)) + " : Cannot parse Entry<Ifc2x3.IfcElectricMotorTypeEnum> from " + obj);
        // The enum fallback uses the NULL member with a DataEntry.Null state.
        predefinedType_10 = new Entry<IfcElectricMotorTypeEnum>(DataEntry.Null, IfcElectricMotorTypeEnum.NULL);
      }
      // The record is built and registered through the public constructor even when accepted is
      // false, so callers that reject it must deal with a record already present in the database.
      return (accepted: accepted, new IfcElectricMotorType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
    }

    public override string ToString()
    {
      // Attributes are written in constructor order. Name, Description, ApplicableOccurrence, Tag
      // and ElementType use SelectToIfcString with the Database, while the other attributes use
      // ToIfcString without it.
      return ImportIO.ToIfcString((this.IfcId)) + "= IFCELECTRICMOTORTYPE(" + global::ImportIO.ToIfcString((GlobalId)) + "," + ImportIO.ToIfcString((OwnerHistory)) + "," + ImportIO.SelectToIfcString((Name), (Database)) + "," + ImportIO.SelectToIfcString((Description), (Database)) + "," + ImportIO.SelectToIfcString((ApplicableOccurrence), (Database)) + "," + ImportIO.ToIfcString((HasPropertySets)) + "," + ImportIO.ToIfcString((RepresentationMaps)) + "," + ImportIO.SelectToIfcString((Tag), (Database)) + "," + ImportIO.SelectToIfcString((ElementType), (Database)) + "," + ImportIO.ToIfcString((PredefinedType)) + ");";
    }

    public override global::System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
    {
      // PredefinedType is an enum and holds no ids, so this adds nothing to the references the
      // base class reports.
      return base.ReferencedIfcIds();
    }

    public override void AddCopyTo(global::System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Each id-bearing attribute, including the record's own id, is translated through map.
      // GlobalId and PredefinedType carry no ids and pass through unchanged.
      var ifcId_1 = ((this.IfcId)).IfcIdCopy(map);
      var ownerHistory_2 = ((OwnerHistory)).IfcIdCopy(map);
      var name_3 = ((Name)).IfcIdCopy(map);
      var description_4 = ((Description)).IfcIdCopy(map);
      var applicableOccurrence_5 = ((ApplicableOccurrence)).IfcIdCopy(map);
      var hasPropertySets_6 = ((HasPropertySets)).IfcIdCopy(map);
      var representationMaps_7 = ((RepresentationMaps)).IfcIdCopy(map);
      var tag_8 = ((Tag)).IfcIdCopy(map);
      var elementType_9 = ((ElementType)).IfcIdCopy(map);
      // The public constructor adds the copy to other, so the new object needs no further handling
      // and is not kept.
      new IfcElectricMotorType(other, ifcId_1, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
    }

    public override bool SameData(IIfcBase item)
    {
      // SameData is stricter than SameContent: it also requires matching GlobalId and
      // OwnerHistory, the two attributes the content hash leaves out.
      if (item != null)
        if ((item) is IfcElectricMotorType ifcElectricMotorType)
          if ((GlobalId == ifcElectricMotorType.GlobalId))
            if ((OwnerHistory == ifcElectricMotorType.OwnerHistory))
              return SameContent(ifcElectricMotorType);
      return false;
    }

    public override bool SameContent(IIfcBase item)
    {
      // Checks the same attributes that ComputeContentHash covers, in the same order, and stops at
      // the first difference. HasPropertySets uses the set comparison here, just as the hash uses
      // AddExpressSet for it.
      if (item != null)
        if ((item) is IfcElectricMotorType ifcElectricMotorType)
          if ((Name == ifcElectricMotorType.Name))
            if ((Description == ifcElectricMotorType.Description))
              if ((ApplicableOccurrence == ifcElectricMotorType.ApplicableOccurrence))
                if ((((HasPropertySets)).ContentEqualsExpressSet((ifcElectricMotorType.HasPropertySets))))
                  if ((((RepresentationMaps)).ContentEquals((ifcElectricMotorType.RepresentationMaps))))
                    if ((Tag == ifcElectricMotorType.Tag))
                      if ((ElementType == ifcElectricMotorType.ElementType))
                        return PredefinedType == ifcElectricMotorType.PredefinedType;
      return false;
    }

    /// <summary>
    /// This method is static because the public constructor calls it while building its argument
    /// list, before the object exists.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricMotorTypeEnum> predefinedType_10)
    {
      global::Obtevia.Crc32 crc = new global::Obtevia.Crc32();
      ImportIO.Add(crc, name_3);
      ImportIO.Add(crc, description_4);
      ImportIO.Add(crc, applicableOccurrence_5);
      ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
      ImportExtensions.Add(crc, representationMaps_7);
      ImportIO.Add(crc, tag_8);
      ImportIO.Add(crc, elementType_9);
      // The state byte is always added, but the value byte only when a value is present. So a null
      // entry and an entry holding a value hash differently, and no unset Value is ever read.
      crc.Add((byte)predefinedType_10.Data);
      if (predefinedType_10.Data == DataEntry.Value)
        crc.Add((byte)predefinedType_10.Value);
      // The hash returned is the Inverse of the running CRC.
      return crc.Inverse;
    }

    public override global::System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
    {
      // An electric motor type attaches itself to no other object, so it returns an empty
      // sequence.
      return global::System.Linq.Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Works like ComputeContentHash, but each referenced attribute is hashed through the Database
    /// rather than by id. Two records in different databases with equal content can therefore hash
    /// the same.
    /// </summary>
    public override uint DeepHash(global::System.Collections.Generic.Dictionary<IfcId, global::System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc = new global::Obtevia.Crc32();
      ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
      ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, RepresentationMaps, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, ElementType, addOns);
      crc.Add((byte)PredefinedType.Data);
      if (PredefinedType.Data == DataEntry.Value)
        crc.Add((byte)PredefinedType.Value);
      // If addOns is null or has no entry for this IfcId, null is passed on as the add-on list, so
      // its hash still goes into the CRC.
      global::System.Collections.Generic.List<IfcId> adds_3 = null;
      var addAdd_3 = addOns != null && ((addOns).TryGetValue(this.IfcId, out adds_3));
      // The add-on hash goes in after all the attributes, so the order of the Add calls must stay
      // matched to DeepEquals.
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addAdd_3 ? adds_3 : null, addOns, true));
      return crc.Inverse;
    }

    /// <summary>
    /// Mirrors DeepHash. Each reference is resolved in its own database on each side, and the first
    /// attribute that differs ends the check.
    /// </summary>
    public override bool DeepEquals(global::System.Collections.Generic.Dictionary<IfcId, global::System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, global::System.Collections.Generic.Dictionary<IfcId, global::System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;
      if (!((item) is IfcElectricMotorType right))
        return false;
      if (!(ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, right.Database, right.Name, itemAddOns)))
        return false;
      if (!(ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, right.Database, right.Description, itemAddOns)))
        return false;
      if (!(ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, right.Database, right.ApplicableOccurrence, itemAddOns)))
        return false;
      if (!(ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, right.Database, right.HasPropertySets, itemAddOns)))
        return false;
      if (!(ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, right.Database, right.RepresentationMaps, itemAddOns)))
        return false;
      if (!(ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, right.Database, right.Tag, itemAddOns)))
        return false;
      if (!(ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, right.Database, right.ElementType, itemAddOns)))
        return false;
      // The enum attribute holds no reference, so its Entry is compared directly.
      if ((PredefinedType != right.PredefinedType))
        return false;
      // Each side looks up its own add-on list in its own dictionary by its own IfcId, since the
      // two records may sit in different databases with different ids.
      global::System.Collections.Generic.List<IfcId> adds_3 = null;
      var addAdd_3 = thisAddOns != null && ((thisAddOns).TryGetValue(this.IfcId, out adds_3));
      global::System.Collections.Generic.List<IfcId> adds_4 = null;
      var add2Add_4 = itemAddOns != null && ((itemAddOns).TryGetValue((right.IfcId), out adds_4));
      return SharedDeepComparison.DeepEqualsExpressSet(Database, addAdd_3 ? adds_3 : null, thisAddOns, right.Database, add2Add_4 ? adds_4 : null, itemAddOns, true);
    }
  }
}
