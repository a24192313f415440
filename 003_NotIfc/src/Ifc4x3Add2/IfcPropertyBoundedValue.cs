/*
 * Bounded-value property with upper, lower and set-point values plus a unit, each stored as an
 * entry that may hold the id of another entity. Instances come from three paths: the public
 * constructor, which registers itself in the database; Spawn, which reuses an entity with matching
 * content or creates one with the next free id; and the parser for a STEP record, which builds
 * through the public constructor. A CRC32 content hash over the six entries is computed before
 * construction and passed to the base. SameContent, DeepHash and DeepEquals all walk the same six
 * fields in the same order.
 */
using System.Collections.Generic;
using System.Linq;
using System;


namespace NotIfc.Ifc4x3Add2
{

  public sealed class IfcPropertyBoundedValue: IfcSimpleProperty,
    IPropertyBoundedValue
  {

/*  attribute UpperBoundValue : OPTIONAL IfcValue; */
    public readonly Entry<IfcId> UpperBoundValue;

/*  attribute LowerBoundValue : OPTIONAL IfcValue; */
    public readonly Entry<IfcId> LowerBoundValue;

/*  attribute Unit : OPTIONAL IfcUnit; */
    public readonly Entry<IfcId> Unit;

/*  attribute SetPointValue : OPTIONAL IfcValue; */
    public readonly Entry<IfcId> SetPointValue;



    public override IfcClassId ClassId() { return IfcClassId.IfcPropertyBoundedValue; }


    /// <summary>
    /// Returns three slots in the order upper, lower, set point. A slot is null when its entry is
    /// unset, holds a null id, or points at an object that is not an IValue. The unit is not
    /// included and is read through UnitIfcId.
    /// </summary>
    public IValue[] GetData
    {
      get {
        return new IValue[]{
         UpperBoundValue.Data != DataEntry.Value ? null : UpperBoundValue.Value.IsNull ? null :
          Database.GetObject(UpperBoundValue.Value) as IValue,
         LowerBoundValue.Data != DataEntry.Value ? null : LowerBoundValue.Value.IsNull ? null :
          Database.GetObject(LowerBoundValue.Value) as IValue,
         SetPointValue.Data != DataEntry.Value ? null : SetPointValue.Value.IsNull ? null :
          Database.GetObject(SetPointValue.Value) as IValue
        };
      }
    }


    public IfcId UnitIfcId
    {
      get
      {
        // An unset unit gives IfcId.Null rather than failing, so callers must test IsNull.
        return Unit.Data != DataEntry.Value ? NotIfc.IfcId.Null : Unit.Value;
      }
    }


  // Constructor

    public IfcPropertyBoundedValue(IfcDatabase database, IfcId id,
        Entry<IfcId> name_1, Entry<IfcId> specification_2, Entry<IfcId> upperBoundValue_3,
        Entry<IfcId> lowerBoundValue_4, Entry<IfcId> unit_5, Entry<IfcId> setPointValue_6):

      this(database, id, name_1, specification_2, upperBoundValue_3, lowerBoundValue_4,
        unit_5, setPointValue_6,
        ComputeContentHash(name_1, specification_2, upperBoundValue_3, lowerBoundValue_4,
        unit_5, setPointValue_6))
    {
      // The chained private constructor only assigns fields, so registration in the database
      // happens here, after every field is set.
      AddToDatabase();
    }


    /// <summary>
    /// Does not register the object, which lets Spawn build a throwaway probe with a null database
    /// for the duplicate lookup.
    /// </summary>
    private IfcPropertyBoundedValue(IfcDatabase database, IfcId id,
      Entry<IfcId> name_1, Entry<IfcId> specification_2, Entry<IfcId> upperBoundValue_3,
      Entry<IfcId> lowerBoundValue_4, Entry<IfcId> unit_5, Entry<IfcId> setPointValue_6,
      uint contentHash):
          base(database, id, name_1, specification_2, contentHash)
    {

      UpperBoundValue = upperBoundValue_3;
      LowerBoundValue = lowerBoundValue_4;
      Unit = unit_5;
      SetPointValue = setPointValue_6;

    }


    public static IfcPropertyBoundedValue Spawn(IfcDatabase db,
      Entry<IfcId> name_1, Entry<IfcId> specification_2, Entry<IfcId> upperBoundValue_3,
      Entry<IfcId> lowerBoundValue_4, Entry<IfcId> unit_5, Entry<IfcId> setPointValue_6)
    {
      // The hash is computed once and shared by the probe and any new item, so both carry the same
      // value.
      uint contentHash = ComputeContentHash(name_1, specification_2, upperBoundValue_3,
        lowerBoundValue_4, unit_5, setPointValue_6);
      // A non-null result means entities with the same content as the unattached probe already
      // exist.
      var existingIds =
        db.ExistingIfcId(new IfcPropertyBoundedValue(null, IfcId.Null,
          name_1, specification_2, upperBoundValue_3,
         lowerBoundValue_4, unit_5, setPointValue_6,
         contentHash));

        if (existingIds != null)
        {
          // When several matches exist, the smallest numeric id wins; for example, matches 12 and
          // 7 return entity 7.
          return (IfcPropertyBoundedValue)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
        }

      // A new item takes the id after the current maximum; for example, a maximum of 40 gives 41.
      var item = new IfcPropertyBoundedValue(db, new IfcId(db.MaxIfcId() + 1),
        name_1, specification_2, upperBoundValue_3,
        lowerBoundValue_4, unit_5, setPointValue_6,
        contentHash);
      item.AddToDatabase();
      return item;
    }


/** From IFC source code ...
 IFCPROPERTYBOUNDEDVALUE(
             'Name',
             'Specification',
             #2,
             #1,
             #3,
             #4);
  */
    public static (bool, IfcBase) TryPropertyBoundedValueFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
    {
      // A failed attribute does not stop parsing: the error is reported, that attribute becomes a
      // null entry and ok is cleared, so the caller still receives an object together with a false
      // flag.
      bool ok = true;
      string value;

      // A missing position is read as "$", the STEP token for an unset value, so a record with
      // three items leaves the last three attributes unset.
      value = 0 < data.Count ? data[0] : "$";
      Entry<IfcId> name_1;
      if (!ImportIO.TryFromIfcString(value, out name_1))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPropertyBoundedValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value);
        name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      value = 1 < data.Count ? data[1] : "$";
      Entry<IfcId> specification_2;
      if (!ImportIO.TryFromIfcString(value, out specification_2))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPropertyBoundedValue " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value);
        specification_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      value = 2 < data.Count ? data[2] : "$";
      Entry<IfcId> upperBoundValue_3;
      // The remaining attributes are SELECT types and are parsed with the database, unlike Name
      // and Specification above.
      if (!ImportIO.TrySelectFromIfcString(value, database, out upperBoundValue_3))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPropertyBoundedValue " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + value);
        upperBoundValue_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      value = 3 < data.Count ? data[3] : "$";
      Entry<IfcId> lowerBoundValue_4;
      if (!ImportIO.TrySelectFromIfcString(value, database, out lowerBoundValue_4))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPropertyBoundedValue " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + value);
        lowerBoundValue_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      value = 4 < data.Count ? data[4] : "$";
      Entry<IfcId> unit_5;
      if (!ImportIO.TrySelectFromIfcString(value, database, out unit_5))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPropertyBoundedValue " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + value);
        unit_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      value = 5 < data.Count ? data[5] : "$";
      Entry<IfcId> setPointValue_6;
      if (!ImportIO.TrySelectFromIfcString(value, database, out setPointValue_6))
      {
        ok = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPropertyBoundedValue " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + value);
        setPointValue_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      // The public constructor adds the object to the database even when ok is false.
      return (ok, new IfcPropertyBoundedValue(database, id,
        name_1, specification_2, upperBoundValue_3,
        lowerBoundValue_4, unit_5, setPointValue_6));
    }


    public override string ToString()
    {
      // Writes a STEP line with the attributes in schema order, Name through SetPointValue, each
      // written through the select writer.
      return IfcId.ToIfcString() + "= IFCPROPERTYBOUNDEDVALUE(" +
        Name.SelectToIfcString(Database) + "," +
        Specification.SelectToIfcString(Database) + "," +
        UpperBoundValue.SelectToIfcString(Database) + "," +
        LowerBoundValue.SelectToIfcString(Database) + "," +
        Unit.SelectToIfcString(Database) + "," +
        SetPointValue.SelectToIfcString(Database) + ");";
    }


    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // Starts with Name and Specification from the base, then adds each own entry that is set and
      // not null; Unit is included here even though GetData leaves it out.
      foreach (var item in base.ReferencedIfcIds()) yield return item;
      if (UpperBoundValue.Data == DataEntry.Value)
      {
        var id = UpperBoundValue.Value;
        if (!id.IsNull) yield return UpperBoundValue.Value;
      }
      if (LowerBoundValue.Data == DataEntry.Value)
      {
        var id = LowerBoundValue.Value;
        if (!id.IsNull) yield return LowerBoundValue.Value;
      }
      if (Unit.Data == DataEntry.Value)
      {
        var id = Unit.Value;
        if (!id.IsNull) yield return Unit.Value;
      }
      if (SetPointValue.Data == DataEntry.Value)
      {
        var id = SetPointValue.Value;
        if (!id.IsNull) yield return SetPointValue.Value;
      }
    }


    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Every id, this one included, is translated through map; the constructor then registers the
      // copy in the other database.
      IfcId newId = this.IfcId.IfcIdCopy(map);
      Entry<IfcId> name_1 = Name.IfcIdCopy(map);
      Entry<IfcId> specification_2 = Specification.IfcIdCopy(map);
      Entry<IfcId> upperBoundValue_3 = UpperBoundValue.IfcIdCopy(map);
      Entry<IfcId> lowerBoundValue_4 = LowerBoundValue.IfcIdCopy(map);
      Entry<IfcId> unit_5 = Unit.IfcIdCopy(map);
      Entry<IfcId> setPointValue_6 = SetPointValue.IfcIdCopy(map);
      new IfcPropertyBoundedValue(other, newId, name_1,
        specification_2, upperBoundValue_3, lowerBoundValue_4,
        unit_5, setPointValue_6);
    }


    public override bool SameData(IIfcBase item)
    {
      // Data equality is the same shallow check as content equality.
      return SameContent(item);
    }


    public override bool SameContent(IIfcBase item)
    {
      if (item == null) return false;
      var typedItem = item as IfcPropertyBoundedValue;
      if (typedItem == null) return false;
      // Compares the six entries with their == operator without following the referenced entities;
      // DeepEquals is the method that follows them.
      return Name == typedItem.Name &&
      Specification == typedItem.Specification &&
      UpperBoundValue == typedItem.UpperBoundValue &&
      LowerBoundValue == typedItem.LowerBoundValue &&
      Unit == typedItem.Unit &&
      SetPointValue == typedItem.SetPointValue;
    }


    private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> specification_2, Entry<IfcId> upperBoundValue_3, Entry<IfcId> lowerBoundValue_4, Entry<IfcId> unit_5, Entry<IfcId> setPointValue_6)
    {
      // Entries are added in attribute order, so reordering them changes the hash values and
      // therefore which entities Spawn treats as already existing.
      var crc32 = new Obtevia.Crc32();
      ImportIO.Add(crc32, name_1);
      ImportIO.Add(crc32, specification_2);
      ImportIO.Add(crc32, upperBoundValue_3);
      ImportIO.Add(crc32, lowerBoundValue_4);
      ImportIO.Add(crc32, unit_5);
      ImportIO.Add(crc32, setPointValue_6);
      return crc32.Inverse;
    }


    public override IEnumerable<IfcId> AddOnTo()
    {
      // This type attaches to no other entity as an add-on.
      return Enumerable.Empty<IfcId>();
    }


    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      // Folds in the deep hash of each referenced entry in attribute order, then the hash of any
      // add-ons registered for this id.
      var result = new Obtevia.Crc32();
      ImportDeepComparison.AddDeepHash(result, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(result, Database, Specification, addOns);
      ImportDeepComparison.AddDeepHash(result, Database, UpperBoundValue, addOns);
      ImportDeepComparison.AddDeepHash(result, Database, LowerBoundValue, addOns);
      ImportDeepComparison.AddDeepHash(result, Database, Unit, addOns);
      ImportDeepComparison.AddDeepHash(result, Database, SetPointValue, addOns);

      List<IfcId> se;
      // When there is no map, or no entry for this id, null is passed as the add-on list.
      var thisAddOn = addOns != null && addOns.TryGetValue(this.IfcId, out se) ? se : null;
      result.Add(Database.DeepHashExpressSet(thisAddOn, addOns, true));

      return result.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      // Fails on null or a different type, then on the first attribute that differs, and finally
      // requires the two add-on sets to match.
      if (item == null) return false;
      var castItem = item as IfcPropertyBoundedValue;
      if (castItem == null) return false;

      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, castItem.Database, castItem.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Specification, thisAddOns, castItem.Database, castItem.Specification, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, UpperBoundValue, thisAddOns, castItem.Database, castItem.UpperBoundValue, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, LowerBoundValue, thisAddOns, castItem.Database, castItem.LowerBoundValue, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Unit, thisAddOns, castItem.Database, castItem.Unit, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, SetPointValue, thisAddOns, castItem.Database, castItem.SetPointValue, itemAddOns)) return false;

      List<IfcId> se, sf;
      var thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out se) ? se : null;
      // Each side's add-ons are looked up by its own IfcId in its own map, because the two items
      // can belong to different databases.
      var thatAddOn = itemAddOns != null && itemAddOns.TryGetValue(castItem.IfcId, out sf) ? sf : null;
      return Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, castItem.Database, thatAddOn, itemAddOns, true);
    }
  } // class

} // namespace
