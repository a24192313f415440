/*
 * Represents a sequencing relationship between two process objects in an IfcDatabase, along with a
 * time lag and a sequence type. An object is built in one of two ways: Spawn checks that the guid
 * is unused and takes the next free id, and the import parser reads the attributes from a list of
 * STEP parameter strings. In both cases the public constructor computes a CRC content hash and
 * registers the object. The stored fields then feed several paths: STEP output, the reference
 * enumerators, copying into another database through an id map, and the shallow and deep equality
 * and hash methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Obtevia;

using static ImportIO;
using static NotIfc.ImportExtensions;

using static NotIfc.SharedExtensions;
using static NotIfc.ImportDeepComparison;


using static NotIfc.SharedDeepComparison;

namespace NotIfc.Ifc2x3
{
  public sealed class IfcRelSequence : IfcRelConnects
  {
    /// <summary>
    /// Entry pairs a DataEntry state with a value, and the enumerators below treat the id as a live
    /// reference only when Data is DataEntry.Value.
    /// </summary>
    public readonly Entry<IfcId> RelatingProcess;
    public readonly Entry<IfcId> RelatedProcess;
    public readonly Entry<double> TimeLag;
    public readonly Entry<IfcSequenceEnum> SequenceType;

    public override IfcClassId ClassId() { return IfcClassId.IfcRelSequence; }

    /// <summary>
    /// Chains to the private constructor so the hash is computed from exactly the values that get
    /// stored; the guid and owner history are left out of that hash.
    /// </summary>
    public IfcRelSequence(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingProcess_5, Entry<IfcId> relatedProcess_6, Entry<double> timeLag_7, Entry<IfcSequenceEnum> sequenceType_8) :
      this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingProcess_5, relatedProcess_6, timeLag_7, sequenceType_8, ComputeContentHash(name_3, description_4, relatingProcess_5, relatedProcess_6, timeLag_7, sequenceType_8))
    {
      // Registration happens only here, after the private constructor has assigned every field.
      AddToDatabase();
    }

    /// <summary>
    /// Only the public constructor calls this one, and it does not register the object itself.
    /// </summary>
    private IfcRelSequence(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingProcess_5, Entry<IfcId> relatedProcess_6, Entry<double> timeLag_7, Entry<IfcSequenceEnum> sequenceType_8, uint contentHash) :
      base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
    {
      RelatingProcess = relatingProcess_5;
      RelatedProcess = relatedProcess_6;
      TimeLag = timeLag_7;
      SequenceType = sequenceType_8;
    }

    public static IfcRelSequence Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingProcess_5, Entry<IfcId> relatedProcess_6, Entry<double> timeLag_7, Entry<IfcSequenceEnum> sequenceType_8)
    {
      // Throws if the guid is already present; otherwise the id is one above the current maximum,
      // so with MaxIfcId 41 the new object gets id 42.
      if (db.GetIfcIdForGuid(globalId_1) != null)
        throw new Exception("IfcRelSequence.Spawn : database already contains guid " + globalId_1.IfcGuid);
      return new IfcRelSequence(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingProcess_5, relatedProcess_6, timeLag_7, sequenceType_8);
    }

    /// <summary>
    /// Parses attributes by position. Index 0 is not read here because the guid arrives already
    /// parsed, and indices 1 to 7 map to the remaining attributes in declaration order. A list that
    /// is too short reads missing positions as "$", the STEP unset marker. Each failure logs an
    /// error, substitutes a Null entry and clears success, but parsing continues, so every bad
    /// field is reported and an object is still built and registered.
    /// </summary>
    public static ValueTuple<bool, IfcBase> TryRelSequenceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      bool success = true;
      string s;
      s = 1 < data.Count ? data[1] : "$";
      Entry<IfcId> ownerHistory_2;
      if (!ImportIO.TryFromIfcString(s, out ownerHistory_2))
      {
        success = false;
        Messages.Handle( Obtevia.Messages.Type.Error, "IfcRelSequence " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        ownerHistory_2 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
      }
      s = 2 < data.Count ? data[2] : "$";
      Entry<IfcId> name_3;
      if (!ImportIO.TryFromIfcString(s, out name_3))
      {
        success = false;
        Messages.Handle( Obtevia.Messages.Type.Error, "IfcRelSequence " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        name_3 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
      }
      s = 3 < data.Count ? data[3] : "$";
      Entry<IfcId> description_4;
      if (!ImportIO.TryFromIfcString(s, out description_4))
      {
        success = false;
        Messages.Handle( Obtevia.Messages.Type.Error, "IfcRelSequence " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        description_4 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
      }
      s = 4 < data.Count ? data[4] : "$";
      Entry<IfcId> relatingProcess_5;
      if (!ImportIO.TryFromIfcString(s, out relatingProcess_5))
      {
        success = false;
        Messages.Handle( Obtevia.Messages.Type.Error, "IfcRelSequence " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        relatingProcess_5 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
      }
      s = 5 < data.Count ? data[5] : "$";
      Entry<IfcId> relatedProcess_6;
      if (!ImportIO.TryFromIfcString(s, out relatedProcess_6))
      {
        success = false;
        Messages.Handle( Obtevia.Messages.Type.Error, "IfcRelSequence " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
        relatedProcess_6 = new Entry<IfcId>( DataEntry.Null, IfcId.Null );
      }
      s = 6 < data.Count ? data[6] : "$";
      Entry<double> timeLag_7;
      if (!ImportIO.TryFromIfcString(s, out timeLag_7))
      {
        success = false;
        Messages.Handle( Obtevia.Messages.Type.Error, "IfcRelSequence " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
        // On failure TimeLag holds 0 with a Null state, so readers must check Data rather than
        // trust the number.
        timeLag_7 = new Entry<double>( DataEntry.Null, 0 );
      }
      s = 7 < data.Count ? data[7] : "$";
      Entry<IfcSequenceEnum> sequenceType_8;
      if (!ImportIO.TryFromIfcString(s, out sequenceType_8))
      {
        success = false;
        Messages.Handle( Obtevia.Messages.Type.Error, "IfcRelSequence " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcSequenceEnum> from " + s);
        sequenceType_8 = new Entry<IfcSequenceEnum>( DataEntry.Null, IfcSequenceEnum.NULL );
      }
      return (success, new IfcRelSequence(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingProcess_5, relatedProcess_6, timeLag_7, sequenceType_8));
    }

    /// <summary>
    /// Emits one STEP instance line with attributes in the same order the parser reads them. Name
    /// and Description are written through SelectToIfcString with the database, unlike the other
    /// references.
    /// </summary>
    public override String ToString()
    {
      return ImportIO.ToIfcString(IfcId) + "= IFCRELSEQUENCE("
      + GlobalId.ToIfcString() + ","
      + ImportIO.ToIfcString(OwnerHistory) + ","
      + Name.SelectToIfcString(Database) + ","
      + Description.SelectToIfcString(Database) + ","
      + ImportIO.ToIfcString(RelatingProcess) + ","
      + ImportIO.ToIfcString(RelatedProcess) + ","
      + TimeLag.ToIfcString() + ","
      + SequenceType.ToIfcString() + ");"
      ;
    }

    /// <summary>
    /// Reads Value without checking Data, so a Null entry yields whatever id it holds, such as
    /// IfcId.Null after a failed parse.
    /// </summary>
    public override IfcId GetRelatingObjectId() { return RelatingProcess.Value; }
    /// <summary>
    /// Yields at most one id, and nothing when RelatedProcess is unset or holds a null id.
    /// </summary>
    public override IEnumerable<IfcId> GetRelatedObjectIds()
    {
      if (RelatedProcess.Data == DataEntry.Value)
        if (!RelatedProcess.Value.IsNull)
          yield return RelatedProcess.Value;
    }

    /// <summary>
    /// Appends the two process ids to the base class references, skipping any entry that is unset
    /// or holds a null id.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach(var t in base.ReferencedIfcIds())
        yield return t;
      if (RelatingProcess.Data == DataEntry.Value)
        if (!RelatingProcess.Value.IsNull)
          yield return RelatingProcess.Value;
      if (RelatedProcess.Data == DataEntry.Value)
        if (!RelatedProcess.Value.IsNull)
          yield return RelatedProcess.Value;
    }

    /// <summary>
    /// Rebuilds this object in another database. Its own id and every id-valued attribute are
    /// translated through map, while the guid, TimeLag and SequenceType are carried across
    /// unchanged. The public constructor registers the copy, so nothing is returned.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId id = IfcId.IfcIdCopy(map);
      Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      Entry<IfcId> name_3 = Name.IfcIdCopy(map);
      Entry<IfcId> description_4 = Description.IfcIdCopy(map);
      Entry<IfcId> relatingProcess_5 = RelatingProcess.IfcIdCopy(map);
      Entry<IfcId> relatedProcess_6 = RelatedProcess.IfcIdCopy(map);

      new IfcRelSequence(
        other
      , id
      , GlobalId
      , ownerHistory_2
      , name_3
      , description_4
      , relatingProcess_5
      , relatedProcess_6
      , TimeLag
      , SequenceType
      );

    }

    /// <summary>
    /// Deletes this relationship and returns IfcId.Null when either process is unset, null or
    /// listed in deprecations; otherwise it returns null to mean no change.
    /// </summary>
    public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
    {
      bool needsRefresh = false;
      if (RelatingProcess.Data != DataEntry.Value || RelatingProcess.Value.IsNull || deprecations.Contains(RelatingProcess.Value))
        { Database.RemoveObject(IfcId); return IfcId.Null; }
      if (RelatedProcess.Data != DataEntry.Value || RelatedProcess.Value.IsNull || deprecations.Contains(RelatedProcess.Value))
        { Database.RemoveObject(IfcId); return IfcId.Null; }
      if (!needsRefresh)
        return null;
      Database.RemoveObject(IfcId);
      return new IfcRelSequence(
        Database,
        new IfcId(Database.MaxIfcId() + 1),
        GlobalId,
        OwnerHistory,
        Name,
        Description,
        RelatingProcess,
        RelatedProcess,
        TimeLag,
        SequenceType
      ).IfcId;
    }

    /// <summary>
    /// True only for the same type with an equal guid and owner history, where SameContent also
    /// holds.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item != null)
      {
        if (item is IfcRelSequence s)
        {
          if (GlobalId != s.GlobalId || OwnerHistory != s.OwnerHistory)
            return false;
          return SameContent(s);
        }
      }
      return false;
    }

    /// <summary>
    /// Compares the entries directly and leaves out the guid and owner history, which is the same
    /// set of values that feeds the content hash.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item != null)
      {
        if ((item is IfcRelSequence s))
        {
          if (Name != s.Name)
            return false;
          if (Description != s.Description)
            return false;
          if (RelatingProcess != s.RelatingProcess)
            return false;
          if (RelatedProcess != s.RelatedProcess)
            return false;
          if (TimeLag != s.TimeLag)
            return false;
          return SequenceType == s.SequenceType;
        }
      }
      return false;
    }

    /// <summary>
    /// Computes a CRC over the content attributes in declaration order. The enum contributes its
    /// state byte, plus its value byte only when Data is Value, so two Null entries hash alike
    /// whatever value they carry.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingProcess_5, Entry<IfcId> relatedProcess_6, Entry<double> timeLag_7, Entry<IfcSequenceEnum> sequenceType_8)
    {
      Crc32 crc = new Crc32();
      crc.Add(name_3);
      crc.Add(description_4);
      crc.Add(relatingProcess_5);
      crc.Add(relatedProcess_6);
      crc.Add(timeLag_7);
      crc.Add((byte)sequenceType_8.Data);
      if (sequenceType_8.Data == DataEntry.Value)
        crc.Add((byte)sequenceType_8.Value);
      return crc.Inverse;
    }

    // Function does not apply to this class
    public override IEnumerable<IfcId> AddOnTo()
				{
					return Enumerable.Empty<IfcId>();
				}

    /// <summary>
    /// References are hashed by following them into the database rather than by raw id, so two
    /// relationships that point at matching processes with different ids can hash alike. The
    /// add-ons listed under this object's id are folded in last.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 crc = new Crc32();
      crc.AddDeepHash(Database, Name, addOns);
      crc.AddDeepHash(Database, Description, addOns);
      crc.AddDeepHash(Database, RelatingProcess, addOns);
      crc.AddDeepHash(Database, RelatedProcess, addOns);
      crc.Add(TimeLag);
      crc.Add((byte)SequenceType.Data);
      if (SequenceType.Data == DataEntry.Value)
        crc.Add((byte)SequenceType.Value);

      List<IfcId> itemAddOns;
      // A null dictionary and a missing key both give null, which is still passed on to
      // DeepHashExpressSet.
      List<IfcId> addOn0 = addOns is object && addOns.TryGetValue(IfcId, out itemAddOns) ? itemAddOns : null;
      crc.Add(Database.DeepHashExpressSet(addOn0, addOns, true));
      return crc.Inverse;
    }

    /// <summary>
    /// Mirrors DeepHash: references are compared through their respective databases, and TimeLag
    /// and SequenceType are compared directly. Each side's add-on list is then looked up under its
    /// own id before the two lists are compared.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (!(item is IfcRelSequence rel))
        return false;

      if (!Database.DeepEquals(Name, thisAddOns, rel.Database, rel.Name, itemAddOns))
        return false;
      if (!Database.DeepEquals(Description, thisAddOns, rel.Database, rel.Description, itemAddOns))
        return false;
      if (!Database.DeepEquals(RelatingProcess, thisAddOns, rel.Database, rel.RelatingProcess, itemAddOns))
        return false;
      if (!Database.DeepEquals(RelatedProcess, thisAddOns, rel.Database, rel.RelatedProcess, itemAddOns))
        return false;
      if (TimeLag != rel.TimeLag)
        return false;
      if (SequenceType != rel.SequenceType)
        return false;

      List<IfcId> itemAddOnsa;
      List<IfcId> addOn0 = thisAddOns is object && thisAddOns.TryGetValue(IfcId, out itemAddOnsa) ? itemAddOnsa : null;

      // The other object's add-ons are keyed by its own id, which can differ from this object's
      // id.
      List<IfcId> addOn1 = itemAddOns is object && itemAddOns.TryGetValue(rel.IfcId, out itemAddOnsa) ? itemAddOnsa : null;

      return Database.DeepEqualsExpressSet(addOn0, thisAddOns, rel.Database, addOn1, itemAddOns, true);
    }
  }
}
