/*
 * Represents one procedure record in a database of linked entities and handles creating, parsing,
 * writing, copying, comparing and hashing it. All three constructors funnel into the private one,
 * and the public constructor also computes a content hash and registers the object, so parsing,
 * copying and Spawn each leave a registered object behind. ProcedureID and
 * UserDefinedProcedureType hold ids of other records and are resolved through Database when
 * written, hashed deeply or compared deeply. ProcedureType is an enum and is compared, hashed and
 * written as a plain value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NotIfc;

namespace NotIfc.Ifc2x3
{
  public sealed class IfcProcedure : IfcProcess
  {
    public readonly Entry<IfcId> ProcedureID;
    public readonly Entry<IfcProcedureTypeEnum> ProcedureType;
    public readonly Entry<IfcId> UserDefinedProcedureType;

    public override IfcClassId ClassId() { return IfcClassId.IfcProcedure; }

    /// <summary>
    /// The content hash covers every field except GlobalId and OwnerHistory, matching what
    /// SameContent compares, and the object is added to the database only once the fields are set.
    /// </summary>
    public IfcProcedure(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId>
      ownerHistory_2, Entry<IfcId>
      name_3, Entry<IfcId>
      description_4, Entry<IfcId>
      objectType_5, Entry<IfcId>
      procedureID_6, Entry<IfcProcedureTypeEnum>
      procedureType_7, Entry<IfcId>
      userDefinedProcedureType_8) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, procedureID_6, procedureType_7, userDefinedProcedureType_8, ComputeContentHash(name_3, description_4, objectType_5, procedureID_6, procedureType_7, userDefinedProcedureType_8))
    {
      AddToDatabase();
    }

    private IfcProcedure(  IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId>
      ownerHistory_2, Entry<IfcId>
      name_3, Entry<IfcId>
      description_4, Entry<IfcId>
      objectType_5, Entry<IfcId>
      procedureID_6, Entry<IfcProcedureTypeEnum>
      procedureType_7, Entry<IfcId>
      userDefinedProcedureType_8, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
    {
      this.ProcedureID = procedureID_6;
      this.ProcedureType = procedureType_7;
      this.UserDefinedProcedureType = userDefinedProcedureType_8;
    }

    /// <summary>
    /// Creates a new procedure with a fresh id, refusing a GlobalId the database already maps to an
    /// id, so two procedures never share a guid through this path.
    /// </summary>
    public static IfcProcedure Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId>
      ownerHistory_2, Entry<IfcId>
      name_3, Entry<IfcId>
      description_4, Entry<IfcId>
      objectType_5, Entry<IfcId>
      procedureID_6, Entry<IfcProcedureTypeEnum>
      procedureType_7, Entry<IfcId>
      userDefinedProcedureType_8)
    {
      if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcProcedure.Spawn : database already contains guid " + globalId_1.IfcGuid); }
      // Takes the next id after the current maximum, so a database whose highest id is 41 gives
      // the new procedure id 42.
      return new IfcProcedure(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, procedureID_6, procedureType_7, userDefinedProcedureType_8);
    }

    /// <summary>
    /// Parses already split attribute strings into a procedure with the given id and guid, reading
    /// from index 1 because the guid sits at index 0 and arrives already parsed. An index past the
    /// end of data is read as "$", so a five-item list leaves the last three fields to be parsed
    /// from "$".
    /// </summary>
    public static (bool, IfcBase) TryProcedureFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
    {
      var successful = true;
      string s;
      // A field that fails to parse raises a warning, becomes a Null entry and clears the success
      // flag, while the remaining fields are still parsed.
      s = 1 < data.Count ? data[1] : "$";	if (!s.TryFromIfcString(out Entry<IfcId> ownerHistory_2)) { successful = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcProcedure " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);	ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);	}
      s = 2 < data.Count ? data[2] : "$";	if (!s.TryFromIfcString(out Entry<IfcId> name_3)) { successful = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcProcedure " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);	name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);	}
      s = 3 < data.Count ? data[3] : "$";	if (!s.TryFromIfcString(out Entry<IfcId> description_4)) { successful = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcProcedure " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);	description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);	}
      s = 4 < data.Count ? data[4] : "$";	if (!s.TryFromIfcString(out Entry<IfcId> objectType_5)) { successful = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcProcedure " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);	objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);	}
      s = 5 < data.Count ? data[5] : "$";	if (!s.TryFromIfcString(out Entry<IfcId> procedureID_6)) { successful = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcProcedure " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);	procedureID_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);	}
      s = 6 < data.Count ? data[6] : "$";	if (!s.TryFromIfcString(out Entry<IfcProcedureTypeEnum> procedureType_7)) { successful = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcProcedure " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcProcedureTypeEnum> from " + s);	procedureType_7 = new Entry<IfcProcedureTypeEnum>(DataEntry.Null, IfcProcedureTypeEnum.NULL);	}
      s = 7 < data.Count ? data[7] : "$";	if (!s.TryFromIfcString(out Entry<IfcId> userDefinedProcedureType_8)) { successful = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcProcedure " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);	userDefinedProcedureType_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);	}
      // The object is built and registered even when parsing failed, so callers must check the
      // flag rather than rely on the object being absent.
      return (successful, new IfcProcedure(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, procedureID_6, procedureType_7, userDefinedProcedureType_8));
    }

    public override string ToString()
    {
      // Writes the record in attribute order, so the position of each field must match the order
      // TryProcedureFromIfcString reads back.
      return IfcId.ToIfcString() + "= IFCPROCEDURE(" +
        GlobalId.ToIfcString() + ","
        + OwnerHistory.ToIfcString() + ","
        + Name.SelectToIfcString(Database) + ","
        + Description.SelectToIfcString(Database) + ","
        + ObjectType.SelectToIfcString(Database) + ","
        + ProcedureID.SelectToIfcString(Database) + ","
        + ProcedureType.ToIfcString() + ","
        + UserDefinedProcedureType.SelectToIfcString(Database) + ");";
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var id in base.ReferencedIfcIds()) yield return id;
      IfcId id_local;
      // Yields only id fields that hold a value whose id is not null; ProcedureType is an enum, so
      // it never adds a reference.
      if (this.ProcedureID.Data     == DataEntry.Value && !(id_local = this.ProcedureID.Value).IsNull) { yield return this.ProcedureID    .Value; }
      if (this.UserDefinedProcedureType.Data     == DataEntry.Value && !(id_local = this.UserDefinedProcedureType.Value).IsNull) { yield return this.UserDefinedProcedureType.Value; }
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Each id is translated through map, so map must already hold entries for this record and
      // everything it references before the copy is made.
      var   newIfcId = this.IfcId.IfcIdCopy(map);
      Entry<IfcId> newOwnerHistory = this.OwnerHistory.IfcIdCopy(map);
      Entry<IfcId> newName = this.Name.IfcIdCopy(map);
      Entry<IfcId> newDescription = this.Description.IfcIdCopy(map);
      Entry<IfcId> newObjectType = this.ObjectType.IfcIdCopy(map);
      Entry<IfcId> newProcedureID = this.ProcedureID.IfcIdCopy(map);
      Entry<IfcId> newUserDefinedProcedureType = this.UserDefinedProcedureType.IfcIdCopy(map);
      // The public constructor registers the copy in other; GlobalId and ProcedureType carry over
      // unchanged because neither is an id.
      new IfcProcedure(  other, newIfcId, this.GlobalId, newOwnerHistory, newName, newDescription, newObjectType, newProcedureID, this.ProcedureType, newUserDefinedProcedureType);
    }

    /// <summary>
    /// Adds GlobalId and OwnerHistory to SameContent, so two records can share content yet differ
    /// in data.
    /// </summary>
    public override bool SameData(IIfcBase item) {
      return item != null
        && item is IfcProcedure other
        && this.GlobalId == other.GlobalId
        && this.OwnerHistory == other.OwnerHistory
        && SameContent(other);
    }
    public override bool SameContent(IIfcBase item) {
      return item != null
        && item is IfcProcedure other
        && this.Name == other.Name
        && this.Description == other.Description
        && this.ObjectType == other.ObjectType
        && this.ProcedureID == other.ProcedureID
        && this.ProcedureType == other.ProcedureType
        && this.UserDefinedProcedureType == other.UserDefinedProcedureType;
    }

    /// <summary>
    /// Changing which fields are hashed here must be matched in SameContent, or records that
    /// compare equal could hash differently.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> procedureID_6, Entry<IfcProcedureTypeEnum> procedureType_7, Entry<IfcId> userDefinedProcedureType_8)
    {
      var crc = new Obtevia.Crc32();
      ImportIO.Add(crc, name_3);
      ImportIO.Add(crc, description_4);
      ImportIO.Add(crc, objectType_5);
      ImportIO.Add(crc, procedureID_6);
      // The Data state is hashed first and the enum value only when present, so a Null type adds
      // one byte and a set type adds two.
      crc.Add((byte)procedureType_7.Data);
      if (procedureType_7.Data == DataEntry.Value) { crc.Add((byte)procedureType_7.Value); }
      ImportIO.Add(crc, userDefinedProcedureType_8);
      return crc.Inverse;
    }


    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
    /// <summary>
    /// Unlike the content hash, which uses the stored ids, this hash follows referenced records
    /// through Database, so two copies with different ids but equal referenced content hash alike.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc = new Obtevia.Crc32();
      ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, ProcedureID, addOns);
      crc.Add((byte)ProcedureType.Data);
      if (ProcedureType.Data == DataEntry.Value) {
        crc.Add((byte)ProcedureType.Value);
      }
      ImportDeepComparison.AddDeepHash(crc, Database, UserDefinedProcedureType, addOns);
      // Add-on records listed under this id in addOns are folded into the hash as a set, so their
      // order does not change the result.
      var mayBeAddOns = (addOns != null && addOns.TryGetValue(this.IfcId, out var addOnsList)) ? addOnsList : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, mayBeAddOns, addOns, true));
      return crc.Inverse;
    }
    /// <summary>
    /// Stops at the first field that differs, resolving referenced ids in each object's own
    /// database, then compares the add-on sets of both ids.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      var other = item as IfcProcedure;
      if (other == null) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, ProcedureID, thisAddOns, other.Database, other.ProcedureID, itemAddOns)) return false;
      if (this.ProcedureType != other.ProcedureType) return false;
      if (!ImportDeepComparison.DeepEquals(Database, UserDefinedProcedureType, thisAddOns, other.Database, other.UserDefinedProcedureType, itemAddOns)) return false;
      var mayBeAddOns = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var addOnsList)) ? addOnsList : null;
      var otherMayBeAddOns = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherAddOnsList)) ? otherAddOnsList : null;
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, mayBeAddOns, thisAddOns, other.Database, otherMayBeAddOns, itemAddOns, true)) return false;
      return true;
    }

  }
}
