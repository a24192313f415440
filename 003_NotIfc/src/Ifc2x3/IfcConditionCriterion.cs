/*
 * Models a condition criterion entity that adds two select references, Criterion and
 * CriterionDateTime, to the attributes inherited from IfcControl. An object enters a database in
 * one of two ways. Spawn rejects a guid that is already present and takes the next free id. The
 * parse routine turns the split attribute texts of one entity line into typed entries. Both routes
 * end in the public constructor, which computes the content hash and registers the object.
 * Comparison works in two tiers: SameData and SameContent compare stored entries directly, while
 * DeepHash and DeepEquals follow references through the database and include the add-ons listed
 * for this object.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
  public sealed class IfcConditionCriterion : IfcControl
  {
    /// <summary>
    /// Counts as a reference in ReferencedIfcIds only when the entry holds a value and the id is
    /// not null.
    /// </summary>
    public readonly Entry<IfcId> Criterion; // #5, select (IfcId)
    public readonly Entry<IfcId> CriterionDateTime; // #6, select (IfcId)

    public override IfcClassId ClassId() { return IfcClassId.IfcConditionCriterion; }

    /// <summary>
    /// The hash covers only name, description, object type and the two criteria, not the guid or
    /// owner history, so objects that differ only in those share a content hash. Registration runs
    /// after the private constructor has set every field.
    /// </summary>
    public IfcConditionCriterion(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> criterion_6, Entry<IfcId> criterionDateTime_7)
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, criterion_6, criterionDateTime_7, ComputeContentHash(name_3, description_4, objectType_5, criterion_6, criterionDateTime_7))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Sets the fields without registering, and passes the precomputed hash to the base so it is
    /// computed only once.
    /// </summary>
    private IfcConditionCriterion(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> criterion_6, Entry<IfcId> criterionDateTime_7, uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
    {
      Criterion = criterion_6;
      CriterionDateTime = criterionDateTime_7;
    }

    /// <summary>
    /// A guid the database already holds raises an exception rather than returning the existing
    /// object. The new id is one above the current maximum, e.g. 42 when MaxIfcId returns 41, and
    /// registration happens inside the public constructor.
    /// </summary>
    public static IfcConditionCriterion Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> criterion_6, Entry<IfcId> criterionDateTime_7)
    {
      if (db.GetIfcIdForGuid(globalId_1) != null) { throw new Exception("IfcConditionCriterion.Spawn : database already contains guid " + globalId_1.IfcGuid); }
      return new IfcConditionCriterion(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, criterion_6, criterionDateTime_7);
    }

    /// <summary>
    /// Reads attributes from data positions 1 to 6, and position 0 is not read here because the
    /// guid arrives already parsed as globalId_1. A position past the end of the list is treated as
    /// "$", so a list of four texts makes positions 4, 5 and 6 parse "$". Each failure logs an
    /// error, clears the flag and substitutes a null entry, and the object is built and registered
    /// even when the flag ends up false.
    /// </summary>
    public static (bool,IfcBase) TryConditionCriterionFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
    {
      bool result = true;

      string textToParse = 1 < data.Count ? data[1] : "$";
      if (!textToParse.TryFromIfcString(out Entry<IfcId> ownerHistory_2)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcConditionCriterion " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + textToParse); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      textToParse = 2 < data.Count ? data[2] : "$";
      if (!textToParse.TryFromIfcString(out Entry<IfcId> name_3)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcConditionCriterion " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + textToParse); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      textToParse = 3 < data.Count ? data[3] : "$";
      if (!textToParse.TryFromIfcString(out Entry<IfcId> description_4)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcConditionCriterion " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + textToParse); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      textToParse = 4 < data.Count ? data[4] : "$";
      if (!textToParse.TryFromIfcString(out Entry<IfcId> objectType_5)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcConditionCriterion " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + textToParse); objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      textToParse = 5 < data.Count ? data[5] : "$";
      // The two criteria use the database-aware select parser, unlike the four attributes before
      // them.
      if (!textToParse.TrySelectFromIfcString(database, out Entry<IfcId> criterion_6)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcConditionCriterion " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + textToParse); criterion_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
      textToParse = 6 < data.Count ? data[6] : "$";
      if (!textToParse.TrySelectFromIfcString(database, out Entry<IfcId> criterionDateTime_7)) { result = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcConditionCriterion " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + textToParse); criterionDateTime_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }

      return (result, new IfcConditionCriterion(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, criterion_6, criterionDateTime_7));
    }

    public override string ToString()
    {
      // Writes the guid first, then the owner history and the five hashed attributes in the order
      // the parser reads them.
      return this.IfcId.ToIfcString() + "= IFCCONDITIONCRITERION(" +
        GlobalId.ToIfcString() + "," +
        OwnerHistory.ToIfcString() + "," +
        Name.SelectToIfcString(Database) + "," +
        Description.SelectToIfcString(Database) + "," +
        ObjectType.SelectToIfcString(Database) + "," +
        Criterion.SelectToIfcString(Database) + "," +
        CriterionDateTime.SelectToIfcString(Database) + ");";
    }

    /// <summary>
    /// Yields the inherited references first, then each criterion only when it holds a value whose
    /// id is not null.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var id in base.ReferencedIfcIds()) { yield return id; }
      if (Criterion.Data == DataEntry.Value) { var id = Criterion.Value; if (!id.IsNull) { yield return Criterion.Value; } }
      if (CriterionDateTime.Data == DataEntry.Value) { var id = CriterionDateTime.Value; if (!id.IsNull) { yield return CriterionDateTime.Value; } }
    }

    /// <summary>
    /// Rebuilds the object in the other database with its own id and each reference passed through
    /// the map, keeping the guid unchanged. The public constructor registers the copy there.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var id_1 = IfcId.IfcIdCopy(map);
      var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var name_3 = Name.IfcIdCopy(map);
      var description_4 = Description.IfcIdCopy(map);
      var objectType_5 = ObjectType.IfcIdCopy(map);
      var criterion_6 = Criterion.IfcIdCopy(map);
      var criterionDateTime_7 = CriterionDateTime.IfcIdCopy(map);
      new IfcConditionCriterion(other, id_1, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, criterion_6, criterionDateTime_7);
    }

    /// <summary>
    /// Adds the guid and owner history to the SameContent checks, so two objects can have equal
    /// content and still differ in data.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (item == null) { return false; }
      if (!(item is IfcConditionCriterion itemConditionCriterion)) { return false; }
      if (GlobalId != itemConditionCriterion.GlobalId) { return false; }
      if (OwnerHistory != itemConditionCriterion.OwnerHistory) { return false; }
      return SameContent(itemConditionCriterion);
    }

    /// <summary>
    /// Compares exactly the five entries that feed ComputeContentHash, so objects with equal
    /// content also have equal content hashes.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item == null) { return false; }
      if (!(item is IfcConditionCriterion itemConditionCriterion)) { return false; }
      if (Name != itemConditionCriterion.Name) { return false; }
      if (Description != itemConditionCriterion.Description) { return false; }
      if (ObjectType != itemConditionCriterion.ObjectType) { return false; }
      if (Criterion != itemConditionCriterion.Criterion) { return false; }
      if (CriterionDateTime != itemConditionCriterion.CriterionDateTime) { return false; }
      return true;
    }

    /// <summary>
    /// Feeds the five entries into a CRC32 in a fixed order and returns its Inverse. Any change to
    /// the order or set of entries here must be matched in SameContent.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> criterion_6, Entry<IfcId> criterionDateTime_7)
    {
      var result = new Obtevia.Crc32();
      ImportIO.Add(result, name_3);
      ImportIO.Add(result, description_4);
      ImportIO.Add(result, objectType_5);
      ImportIO.Add(result, criterion_6);
      ImportIO.Add(result, criterionDateTime_7);
      return result.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

    /// <summary>
    /// Each entry is hashed through ImportDeepComparison with the database and add-on map, not by
    /// its stored value alone. The add-ons recorded under this object's id are then folded in,
    /// using null when the map is null or has no entry for the id.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var result = new Obtevia.Crc32();
      ImportDeepComparison.AddDeepHash(result, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(result, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(result, Database, ObjectType, addOns);
      ImportDeepComparison.AddDeepHash(result, Database, Criterion, addOns);
      ImportDeepComparison.AddDeepHash(result, Database, CriterionDateTime, addOns);
      var addOn = addOns != null && addOns.TryGetValue(IfcId, out var foundAddOn) ? foundAddOn : null;
      result.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
      return result.Inverse;
    }

    /// <summary>
    /// Mirrors DeepHash field by field, comparing each entry across the two databases and then the
    /// two add-on lists looked up by each object's own id. It returns false at the first
    /// difference.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) { return false; }
      if (!(item is IfcConditionCriterion itemConditionCriterion)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, itemConditionCriterion.Database, itemConditionCriterion.Name, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, itemConditionCriterion.Database, itemConditionCriterion.Description, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, itemConditionCriterion.Database, itemConditionCriterion.ObjectType, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, Criterion, thisAddOns, itemConditionCriterion.Database, itemConditionCriterion.Criterion, itemAddOns)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, CriterionDateTime, thisAddOns, itemConditionCriterion.Database, itemConditionCriterion.CriterionDateTime, itemAddOns)) { return false; }
      var addOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var foundAddOn) ? foundAddOn : null;
      var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(itemConditionCriterion.IfcId, out var foundItemAddOn) ? foundItemAddOn : null;
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addOn, thisAddOns, itemConditionCriterion.Database, itemAddOn, itemAddOns, true)) { return false; }
      return true;
    }
  }
}
