/*
 * Models an IFC task type held in an IfcDatabase, adding a predefined type and a work method
 * reference to the attributes it inherits from IfcTypeProcess. Objects are created in three ways:
 * Spawn makes a new one under a fresh id, TryTaskTypeFromIfcString rebuilds one from STEP argument
 * strings, and AddCopyTo recreates one in another database with its references remapped. Each of
 * these goes through the public constructor, which computes a CRC32 content hash and then
 * registers the object with its database. ToString writes the object back as a STEP line. SameData
 * and SameContent compare attributes with the same split between identity fields and content
 * fields that the hash uses.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc4x3Add2 
{
  public sealed partial class IfcTaskType : IfcTypeProcess
  {
    /// <summary>
    /// The enum and its Data flag both go into the content hash. Only the flag is hashed when there
    /// is no value.
    /// </summary>
    public readonly Entry<IfcTaskTypeEnum> PredefinedType;
    /// <summary>
    /// This is a reference by IfcId, so ReferencedIfcIds reports it and AddCopyTo remaps it.
    /// </summary>
    public readonly Entry<IfcId> WorkMethod;
    public override IfcClassId ClassId()
    {
       return IfcClassId.IfcTaskType;
    }
    /// <summary>
    /// Chains to the private constructor with a hash built from every attribute except globalId and
    /// ownerHistory. This lets the base class receive the hash at construction.
    /// </summary>
    public IfcTaskType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> processType_9, Entry<IfcTaskTypeEnum> predefinedType_10, Entry<IfcId> workMethod_11)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, processType_9, predefinedType_10, workMethod_11, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, processType_9, predefinedType_10, workMethod_11))
    {
      // Registration runs after the private constructor has assigned PredefinedType and
      // WorkMethod, so the database only ever sees a fully initialised object.
      AddToDatabase();
    }
    /// <summary>
    /// Takes a precomputed hash and does not register the object. Registration is left to the
    /// public constructor.
    /// </summary>
    private IfcTaskType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> processType_9, Entry<IfcTaskTypeEnum> predefinedType_10, Entry<IfcId> workMethod_11, uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, processType_9, contentHash)
    {
      PredefinedType = predefinedType_10;
      WorkMethod = workMethod_11;
    }
    public static IfcTaskType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> processType_9, Entry<IfcTaskTypeEnum> predefinedType_10, Entry<IfcId> workMethod_11)
    {
      // A duplicate guid throws before any object is constructed, so nothing is added to the
      // database.
      if (db.GetIfcIdForGuid(globalId_1).HasValue)
        throw new Exception("IfcTaskType.Spawn : database already contains guid " + globalId_1.IfcGuid);
      // The new id is one past the current maximum. For example, if the largest id in use is 41,
      // the new object gets 42.
      IfcId newIfcId = new IfcId(db.MaxIfcId() + 1);
      return new IfcTaskType(db, newIfcId, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, processType_9, predefinedType_10, workMethod_11);
    }
    
    /// <summary>
    /// The guid has already been parsed into globalId_1, so attribute n is read from data[n-1].
    /// Positions missing from a short list default to "$", the STEP null marker. For example, with
    /// 5 entries, attributes 6 to 11 all read "$". A field that fails to parse logs a warning,
    /// clears parseOk and is replaced by a null entry.
    /// </summary>
    public static (bool parseOk, IfcBase parsedItem) TryTaskTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
    {
      bool parseOk = true;
      
      string dataString_2 = data.Count > 1 ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(dataString_2, out Entry<IfcId> ownerHistory_2))
      {
        parseOk = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcTaskType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString_2);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string dataString_3 = data.Count > 2 ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(dataString_3, out Entry<IfcId> name_3))
      {
        parseOk = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcTaskType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString_3);
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string dataString_4 = data.Count > 3 ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(dataString_4, out Entry<IfcId> description_4))
      {
        parseOk = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcTaskType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString_4);
        description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string dataString_5 = data.Count > 4 ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(dataString_5, out Entry<IfcId> applicableOccurrence_5))
      {
        parseOk = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcTaskType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString_5);
        applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string dataString_6 = data.Count > 5 ? data[5] : "$";
      if (!ImportIO.TryFromIfcString(dataString_6, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
      {
        parseOk = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcTaskType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataString_6);
        // The collection falls back to an empty collection rather than to a missing value.
        hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      string dataString_7 = data.Count > 6 ? data[6] : "$";
      if (!ImportIO.TryFromIfcString(dataString_7, out Entry<IfcId> identification_7))
      {
        parseOk = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcTaskType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString_7);
        identification_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string dataString_8 = data.Count > 7 ? data[7] : "$";
      if (!ImportIO.TryFromIfcString(dataString_8, out Entry<IfcId> longDescription_8))
      {
        parseOk = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcTaskType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString_8);
        longDescription_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string dataString_9 = data.Count > 8 ? data[8] : "$";
      if (!ImportIO.TryFromIfcString(dataString_9, out Entry<IfcId> processType_9))
      {
        parseOk = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcTaskType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString_9);
        processType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      string dataString_10 = data.Count > 9 ? data[9] : "$";
      if (!ImportIO.TryFromIfcString(dataString_10, out Entry<IfcTaskTypeEnum> predefinedType_10))
      {
        parseOk = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcTaskType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcTaskTypeEnum> from " + dataString_10);
        // The enum falls back to its NULL member.
        predefinedType_10 = new Entry<IfcTaskTypeEnum>(DataEntry.Null, IfcTaskTypeEnum.NULL);
      }
      string dataString_11 = data.Count > 10 ? data[10] : "$";
      if (!ImportIO.TryFromIfcString(dataString_11, out Entry<IfcId> workMethod_11))
      {
        parseOk = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcTaskType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataString_11);
        workMethod_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      // The object is built and registered even when parseOk is false. The flag only tells the
      // caller that some fields were replaced.
      return (parseOk, new IfcTaskType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, processType_9, predefinedType_10, workMethod_11));
    }

    public override string ToString()
    {
      // Attributes are written in STEP argument order. Select-typed attributes are resolved
      // through Database, while GlobalId, OwnerHistory, HasPropertySets and PredefinedType are
      // written directly.
      return IfcId.ToIfcString() + "= IFCTASKTYPE(" 
        + GlobalId.ToIfcString() + ","
        + OwnerHistory.ToIfcString() + ","
        + Name.SelectToIfcString(Database) + ","
        + Description.SelectToIfcString(Database) + ","
        + ApplicableOccurrence.SelectToIfcString(Database) + ","
        + HasPropertySets.ToIfcString() + ","
        + Identification.SelectToIfcString(Database) + ","
        + LongDescription.SelectToIfcString(Database) + ","
        + ProcessType.SelectToIfcString(Database) + ","
        + PredefinedType.ToIfcString() + ","
        + WorkMethod.SelectToIfcString(Database) + ");";
    }
    /// <summary>
    /// Base references come first. WorkMethod is added only when it holds a value whose id is not
    /// null.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (IfcId ifcId in base.ReferencedIfcIds())
        yield return ifcId;
      if (WorkMethod.Data == DataEntry.Value) { IfcId aId = WorkMethod.Value;                    if (!aId.IsNull) yield return WorkMethod.Value;}
    }
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Each reference is translated through map. GlobalId and PredefinedType are passed through
      // unchanged, since neither holds an IfcId.
      IfcId newIfcId = IfcId.IfcIdCopy(map);
      Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      Entry<IfcId> name_3 = Name.IfcIdCopy(map);
      Entry<IfcId> description_4 = Description.IfcIdCopy(map);
      Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
      Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
      Entry<IfcId> identification_7 = Identification.IfcIdCopy(map);
      Entry<IfcId> longDescription_8 = LongDescription.IfcIdCopy(map);
      Entry<IfcId> processType_9 = ProcessType.IfcIdCopy(map);
      Entry<IfcId> workMethod_11 = WorkMethod.IfcIdCopy(map);
      // Constructing the object with other as its database registers it there, which is the whole
      // effect; the variable itself is never read.
      var dummy = new IfcTaskType(
        other,
        newIfcId,
        GlobalId,
        ownerHistory_2,
        name_3,
        description_4,
        applicableOccurrence_5,
        hasPropertySets_6,
        identification_7,
        longDescription_8,
        processType_9,
        PredefinedType,
        workMethod_11
      );
    }
    /// <summary>
    /// Identity fields must match first: GlobalId and OwnerHistory. The remaining attributes are
    /// then checked by SameContent.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item != null && item is IfcTaskType x)
        if (GlobalId == x.GlobalId 
          && OwnerHistory == x.OwnerHistory
       )
      return SameContent(x);
      return false;
    }
    /// <summary>
    /// GlobalId and OwnerHistory are ignored here, so two task types with different guids can have
    /// the same content. HasPropertySets is compared through ContentEqualsExpressSet rather than
    /// ==.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item != null && item is IfcTaskType x)
        if (Name == x.Name 
          && Description == x.Description 
          && ApplicableOccurrence == x.ApplicableOccurrence 
          && HasPropertySets.ContentEqualsExpressSet(x.HasPropertySets)
          && Identification == x.Identification
          && LongDescription == x.LongDescription 
          && ProcessType == x.ProcessType 
          && PredefinedType == x.PredefinedType 
          && WorkMethod == x.WorkMethod 
       )
      return true;
      return false;
    }
    
    /// <summary>
    /// Covers exactly the fields SameContent compares, so objects that SameContent treats as equal
    /// get the same hash.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> processType_9, Entry<IfcTaskTypeEnum> predefinedType_10, Entry<IfcId> workMethod_11)
    {
      var mgr = new Obtevia.Crc32();
      mgr.Add(name_3);
      mgr.Add(description_4);
      mgr.Add(applicableOccurrence_5);
      mgr.AddExpressSet(hasPropertySets_6);
      mgr.Add(identification_7);
      mgr.Add(longDescription_8);
      mgr.Add(processType_9);
      // The Data flag is always added, and the enum byte is added only for a value. For example, a
      // Value entry contributes two bytes and a Null entry contributes one.
      mgr.Add((byte)predefinedType_10.Data);
      if (predefinedType_10.Data == DataEntry.Value)
        mgr.Add((byte)predefinedType_10.Value);
      mgr.Add(workMethod_11);
      return mgr.Inverse;
    }
  }
}
