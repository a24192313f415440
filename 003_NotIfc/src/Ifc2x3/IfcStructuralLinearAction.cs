/*
 * Represents one IFC2x3 structural linear action record held in an IfcDatabase, with
 * ProjectedOrTrue as its only attribute of its own and the other eleven coming from
 * IfcStructuralAction. Instances come from three places: parsing the attribute strings of a STEP
 * record, Spawn for a new GUID, or AddCopyTo into another database. All of them go through the
 * public constructor, which computes a CRC content hash before the base constructor runs and calls
 * AddToDatabase only after every field is set. The rest of the class turns the record back into a
 * STEP line and compares records. SameData and SameContent compare attribute values directly,
 * while DeepHash and DeepEquals resolve references through the owning Database and include add-on
 * sets.
 */
namespace NotIfc.Ifc2x3
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  public class IfcStructuralLinearAction : IfcStructuralAction
  {
    /// <summary>
    /// Each Entry pairs a DataEntry state with a value; the hashing code adds the value only when
    /// the state is DataEntry.Value.
    /// </summary>
    public readonly Entry<IfcProjectedOrTrueLengthEnum> ProjectedOrTrue;
    /// <summary>
    /// SameContent and DeepEquals compare the other object's ClassId against this constant, so a
    /// subclass that overrides ClassId fails those checks even though it passes the type test.
    /// </summary>
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcStructuralLinearAction;
    }
    /// <summary>
    /// The content hash covers attributes 3 to 12 only; GlobalId and OwnerHistory are left out,
    /// matching the attributes SameContent compares. AddToDatabase runs in this body, after the
    /// chained constructor has assigned ProjectedOrTrue, so the entity is complete when it is
    /// added.
    /// </summary>
    public IfcStructuralLinearAction(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcId> causedBy_11, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_12)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, causedBy_11, projectedOrTrue_12, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, causedBy_11, projectedOrTrue_12))
    {
      AddToDatabase();
    }
    /// <summary>
    /// AddToDatabase is not called here, so a caller of this constructor must supply a hash and
    /// handle adding the entity itself.
    /// </summary>
    protected IfcStructuralLinearAction(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcId> causedBy_11, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_12, UInt32 contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, causedBy_11, contentHash)
    {
      ProjectedOrTrue = projectedOrTrue_12;
    }
    /// <summary>
    /// Rejects a GUID the database already maps to an IfcId, then takes the next id after the
    /// current maximum; for example, with MaxIfcId() at 41 the new entity gets id 42.
    /// </summary>
    public static IfcStructuralLinearAction Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcId> causedBy_11, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_12)
    {
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
      {
        // A plain System.Exception is thrown, so callers cannot catch this case by a narrower
        // type.
        throw new Exception("IfcStructuralLinearAction.Spawn : database already contains guid " + globalId_1.IfcGuid);
      }
      return new IfcStructuralLinearAction(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, causedBy_11, projectedOrTrue_12);
    }
    /// <summary>
    /// Element i of data holds attribute i+1; element 0, the GlobalId, is not read here and arrives
    /// already parsed as globalId_1. A failed attribute logs an ERROR, gets a null entry and clears
    /// valid, and parsing goes on so every bad attribute is reported. The entity is built through
    /// the public constructor in every case, so AddToDatabase runs even when valid is false.
    /// </summary>
    public static (bool, IfcBase) TryStructuralLinearActionFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<String> data)
    {
      Boolean valid = true;
      String s;
      // Missing trailing elements read as "$", the STEP null token; with only five elements,
      // attributes for indices 5 to 11 are all parsed from "$".
      s = data.Count > 1 ? data[1] : "$";
      Entry<IfcId> ownerHistory_2;
      if (!ImportIO.TryFromIfcString(s, out ownerHistory_2))
      {
        valid = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcStructuralLinearAction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 2 ? data[2] : "$";
      Entry<IfcId> name_3;
      if (!ImportIO.TryFromIfcString(s, out name_3))
      {
        valid = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcStructuralLinearAction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 3 ? data[3] : "$";
      Entry<IfcId> description_4;
      if (!ImportIO.TryFromIfcString(s, out description_4))
      {
        valid = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcStructuralLinearAction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 4 ? data[4] : "$";
      Entry<IfcId> objectType_5;
      if (!ImportIO.TryFromIfcString(s, out objectType_5))
      {
        valid = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcStructuralLinearAction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 5 ? data[5] : "$";
      Entry<IfcId> objectPlacement_6;
      if (!ImportIO.TryFromIfcString(s, out objectPlacement_6))
      {
        valid = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcStructuralLinearAction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 6 ? data[6] : "$";
      Entry<IfcId> representation_7;
      if (!ImportIO.TryFromIfcString(s, out representation_7))
      {
        valid = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcStructuralLinearAction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 7 ? data[7] : "$";
      Entry<IfcId> appliedLoad_8;
      if (!ImportIO.TryFromIfcString(s, out appliedLoad_8))
      {
        valid = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcStructuralLinearAction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        appliedLoad_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 8 ? data[8] : "$";
      Entry<IfcGlobalOrLocalEnum> globalOrLocal_9;
      if (!ImportIO.TryFromIfcString(s, out globalOrLocal_9))
      {
        valid = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcStructuralLinearAction " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcGlobalOrLocalEnum> from " + s);
        // Enum attributes fall back to the enum's NULL member with a Null state, rather than to
        // IfcId.Null.
        globalOrLocal_9 = new Entry<IfcGlobalOrLocalEnum>(DataEntry.Null, IfcGlobalOrLocalEnum.NULL);
      }
      s = data.Count > 9 ? data[9] : "$";
      Entry<bool> destabilizingLoad_10;
      if (!ImportIO.TryFromIfcString(s, out destabilizingLoad_10))
      {
        valid = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcStructuralLinearAction " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + s);
        // A bool has no null member, so false is stored; the Null state is what marks the value as
        // unset.
        destabilizingLoad_10 = new Entry<bool>(DataEntry.Null, false);
      }
      s = data.Count > 10 ? data[10] : "$";
      Entry<IfcId> causedBy_11;
      if (!ImportIO.TryFromIfcString(s, out causedBy_11))
      {
        valid = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcStructuralLinearAction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
        causedBy_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 11 ? data[11] : "$";
      Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_12;
      if (!ImportIO.TryFromIfcString(s, out projectedOrTrue_12))
      {
        valid = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.ERROR, "IfcStructuralLinearAction " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcProjectedOrTrueLengthEnum> from " + s);
        projectedOrTrue_12 = new Entry<IfcProjectedOrTrueLengthEnum>(DataEntry.Null, IfcProjectedOrTrueLengthEnum.NULL);
      }
      // The caller gets the entity together with the flag and must check the flag itself.
      return (valid, new IfcStructuralLinearAction(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, causedBy_11, projectedOrTrue_12));
    }
    /// <summary>
    /// Writes the attributes in the same order as the constructor parameters. Name, Description and
    /// ObjectType are written through SelectToIfcString with the Database, while every other
    /// attribute uses its own ToIfcString.
    /// </summary>
    public override String ToString()
    {
      return IfcId.ToIfcString() + "= IFCSTRUCTURALLINEARACTION("
          + GlobalId.ToIfcString() + "," 
          + OwnerHistory.ToIfcString() + "," 
          + Name.SelectToIfcString(Database) + "," 
          + Description.SelectToIfcString(Database) + "," 
          + ObjectType.SelectToIfcString(Database) + "," 
          + ObjectPlacement.ToIfcString() + "," 
          + Representation.ToIfcString() + "," 
          + AppliedLoad.ToIfcString() + "," 
          + GlobalOrLocal.ToIfcString() + "," 
          + DestabilizingLoad.ToIfcString() + "," 
          + CausedBy.ToIfcString() + "," 
          + ProjectedOrTrue.ToIfcString()
          + ");";
    }
    /// <summary>
    /// ProjectedOrTrue is an enum rather than a reference, so this class adds no ids to what the
    /// base returns.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds()
          ;
    }
    /// <summary>
    /// The entity's own id and every IfcId-valued attribute are remapped through map. GlobalId, the
    /// two enums and the bool are copied unchanged. Nothing is returned: creating the entity on
    /// other through the public constructor, which calls AddToDatabase, is the whole effect.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var copyIfcId = IfcId.IfcIdCopy(map);
      var copyOwnerHistory = OwnerHistory.IfcIdCopy(map);
      var copyName = Name.IfcIdCopy(map);
      var copyDescription = Description.IfcIdCopy(map);
      var copyObjectType = ObjectType.IfcIdCopy(map);
      var copyObjectPlacement = ObjectPlacement.IfcIdCopy(map);
      var copyRepresentation = Representation.IfcIdCopy(map);
      var copyAppliedLoad = AppliedLoad.IfcIdCopy(map);
      var copyCausedBy = CausedBy.IfcIdCopy(map);
      var ifcEntity = new IfcStructuralLinearAction(other, copyIfcId, GlobalId, copyOwnerHistory, copyName, copyDescription, copyObjectType, copyObjectPlacement, copyRepresentation, copyAppliedLoad, GlobalOrLocal, DestabilizingLoad, copyCausedBy, ProjectedOrTrue)
          ;
    }
    /// <summary>
    /// Requires equal GlobalId and OwnerHistory, the two attributes left out of SameContent, and
    /// then defers to SameContent for the rest.
    /// </summary>
    public override Boolean SameData(IIfcBase item)
    {
      if (item != null)
      {
        if (item is IfcStructuralLinearAction ifcStructuralLinearAction)
        {
          if (GlobalId == ifcStructuralLinearAction.GlobalId)
          {
            if (OwnerHistory == ifcStructuralLinearAction.OwnerHistory)
            {
              return SameContent(ifcStructuralLinearAction);
            }
          }
        }
      }
      return false;
    }
    /// <summary>
    /// Compares attributes 3 to 12 directly with ==, without resolving referenced entities through
    /// the Database as DeepEquals does.
    /// </summary>
    public override Boolean SameContent(IIfcBase item)
    {
      if (item != null)
      {
        if (item is IfcStructuralLinearAction ifcStructuralLinearAction)
        {
          if (IfcClassId.IfcStructuralLinearAction == ifcStructuralLinearAction.ClassId())
          {
            if (Name == ifcStructuralLinearAction.Name)
            {
              if (Description == ifcStructuralLinearAction.Description)
              {
                if (ObjectType == ifcStructuralLinearAction.ObjectType)
                {
                  if (ObjectPlacement == ifcStructuralLinearAction.ObjectPlacement)
                  {
                    if (Representation == ifcStructuralLinearAction.Representation)
                    {
                      if (AppliedLoad == ifcStructuralLinearAction.AppliedLoad)
                      {
                        if (GlobalOrLocal == ifcStructuralLinearAction.GlobalOrLocal)
                        {
                          if (DestabilizingLoad == ifcStructuralLinearAction.DestabilizingLoad)
                          {
                            if (CausedBy == ifcStructuralLinearAction.CausedBy)
                            {
                              if (ProjectedOrTrue == ifcStructuralLinearAction.ProjectedOrTrue)
                              {
                                return true;
                              }
                            }
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      return false;
    }
    /// <summary>
    /// Hashes the same attributes as SameContent, in the same order, so changing that order changes
    /// every hash. Each enum adds its state byte and adds its value byte only for DataEntry.Value,
    /// so the placeholder value of a null entry never reaches the hash.
    /// </summary>
    static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcId> causedBy_11, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_12)
    {
      Obtevia.Crc32 crc = new Obtevia.Crc32();
      crc.Add(name_3);
      crc.Add(description_4);
      crc.Add(objectType_5);
      crc.Add(objectPlacement_6);
      crc.Add(representation_7);
      crc.Add(appliedLoad_8);
      crc.Add((byte)globalOrLocal_9.Data);
      if (globalOrLocal_9.Data == DataEntry.Value)
      {
        crc.Add((byte)globalOrLocal_9.Value);
      }
      crc.Add(destabilizingLoad_10);
      crc.Add(causedBy_11);
      crc.Add((byte)projectedOrTrue_12.Data);
      if (projectedOrTrue_12.Data == DataEntry.Value)
      {
        crc.Add((byte)projectedOrTrue_12.Value);
      }
      // The hash is taken from crc.Inverse rather than from the raw register.
      return crc.Inverse;
    }
    /// <summary>
    /// This entity attaches to nothing as an add-on, so the sequence is always empty.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }
    /// <summary>
    /// Follows the same attribute order as ComputeContentHash, but each reference is hashed through
    /// AddDeepHash with the Database and the add-on map. Enum and bool values are added directly.
    /// The set of add-ons recorded for this IfcId is hashed last. callAsAddOn is not read here.
    /// </summary>
    public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
    {
      Obtevia.Crc32 crc = new Obtevia.Crc32();
      crc.AddDeepHash(Database, Name, addOns);
      crc.AddDeepHash(Database, Description, addOns);
      crc.AddDeepHash(Database, ObjectType, addOns);
      crc.AddDeepHash(Database, ObjectPlacement, addOns);
      crc.AddDeepHash(Database, Representation, addOns);
      crc.AddDeepHash(Database, AppliedLoad, addOns);
      crc.Add((byte)GlobalOrLocal.Data);
      if (GlobalOrLocal.Data == DataEntry.Value)
      {
        crc.Add((byte)GlobalOrLocal.Value);
      }
      crc.Add(DestabilizingLoad);
      crc.AddDeepHash(Database, CausedBy, addOns);
      crc.Add((byte)ProjectedOrTrue.Data);
      if (ProjectedOrTrue.Data == DataEntry.Value)
      {
        crc.Add((byte)ProjectedOrTrue.Value);
      }
      List<IfcId> addOns21;
      // This is null when there is no map or when the map has no entry for this id; either case is
      // passed on to DeepHashExpressSet.
      addOns21 = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> addOnsOut21) ? addOnsOut21 : null;
      crc.Add(Database.DeepHashExpressSet(addOns21, addOns, true));
      return crc.Inverse;
    }
    /// <summary>
    /// Checks attributes in the same order as DeepHash and returns false at the first difference.
    /// References are compared across the two databases, while the enums and the bool are compared
    /// directly. The add-on sets are compared last.
    /// </summary>
    public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
    {
      if (item == null)
      {
        return false;
      }
      // The type test alone would accept subclasses; the ClassId comparison below rejects those.
      if (!(item is IfcStructuralLinearAction))
      {
        return false;
      }
      var other = item as IfcStructuralLinearAction;
      if (IfcClassId.IfcStructuralLinearAction != other.ClassId())
      {
        return false;
      }
      if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns))
      {
        return false;
      }
      if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns))
      {
        return false;
      }
      if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns))
      {
        return false;
      }
      if (!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns))
      {
        return false;
      }
      if (!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns))
      {
        return false;
      }
      if (!Database.DeepEquals(AppliedLoad, thisAddOns, other.Database, other.AppliedLoad, itemAddOns))
      {
        return false;
      }
      if (GlobalOrLocal != other.GlobalOrLocal)
      {
        return false;
      }
      if (DestabilizingLoad != other.DestabilizingLoad)
      {
        return false;
      }
      if (!Database.DeepEquals(CausedBy, thisAddOns, other.Database, other.CausedBy, itemAddOns))
      {
        return false;
      }
      if (ProjectedOrTrue != other.ProjectedOrTrue)
      {
        return false;
      }
      List<IfcId> addOns45;
      // Each side looks up its add-ons under its own IfcId, because the same record can have
      // different ids in the two databases.
      addOns45 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnsIn45) ? addOnsIn45 : null;
      List<IfcId> addOns46;
      addOns46 = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> addOnsOut46) ? addOnsOut46 : null;
      return Database.DeepEqualsExpressSet(addOns45, thisAddOns, other.Database, addOns46, itemAddOns, true);
    }
  }
}
