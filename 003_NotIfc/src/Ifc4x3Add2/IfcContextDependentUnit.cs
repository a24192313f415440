/*
 * Represents a context-dependent unit, made of dimensions, a unit type and a name reference, and
 * lets it be parsed, written, copied and compared inside an IfcDatabase. Each construction first
 * computes a content hash from the three attributes. The public constructor registers the object,
 * while Spawn first asks the database for ids matching a probe object and reuses one if found.
 * SameContent compares stored attribute values, while DeepHash and DeepEquals follow references
 * through ImportDeepComparison and also include the add-on list kept for each object in the
 * supplied map.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
  public sealed class IfcContextDependentUnit : IfcNamedUnit, NotIfc.Ifc4x3Add2.IIfcResourceObjectSelect, NotIfc.IContextDependentUnit
  {
    /// <summary>
    /// Computes the content hash before chaining, then registers the finished object with its
    /// database, so every public construction adds to the database.
    /// </summary>
    public IfcContextDependentUnit(IfcDatabase database, IfcId id, Entry<IfcId> dimensions_1, Entry<Ifc4x3Add2.IfcUnitEnum> unitType_2, Entry<IfcId> name_3) : this(database, id, dimensions_1, unitType_2, name_3, ComputeContentHash(dimensions_1, unitType_2, name_3))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Does not register, which lets Spawn build a throwaway probe with a null database and
    /// IfcId.Null just to carry the attributes and hash.
    /// </summary>
    private IfcContextDependentUnit(IfcDatabase database, IfcId id, Entry<IfcId> dimensions_1, Entry<Ifc4x3Add2.IfcUnitEnum> unitType_2, Entry<IfcId> name_3, UInt32 contentHash) : base(database, id, dimensions_1, unitType_2, contentHash)
    {
      Name = name_3;
    }

    public static IfcContextDependentUnit Spawn(Ifc4x3Add2.IfcDatabase db, Entry<IfcId> dimensions_1, Entry<Ifc4x3Add2.IfcUnitEnum> unitType_2, Entry<IfcId> name_3)
    {
      var contentHash = ComputeContentHash(dimensions_1, unitType_2, name_3);
      // The probe only feeds attributes and hash into ExistingIfcId; a null result means no
      // matching unit is stored.
      var existingIfcIds = db.ExistingIfcId(new IfcContextDependentUnit(null, IfcId.Null, dimensions_1, unitType_2, name_3, contentHash));
      if (existingIfcIds != null)
      {
        // When several stored units match, the smallest id wins, e.g. matches 12 and 7 return the
        // unit with id 7, so repeated calls yield the same object.
        return (IfcContextDependentUnit)db.GetObject(new IfcId(existingIfcIds.Select(x => x.Id).Min()));
      }
      // Otherwise the new id is one past the current maximum, e.g. 41 when the highest id is 40;
      // the private constructor is used, so registration follows explicitly.
      var retval = new IfcContextDependentUnit(db, new IfcId(db.MaxIfcId() + 1), dimensions_1, unitType_2, name_3, contentHash);
      retval.AddToDatabase();
      return retval;
    }

    public static (Boolean, IfcBase) TryContextDependentUnitFromIfcString(Ifc4x3Add2.IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
    {
      string ifcString;
      var success = true;
      // Positions missing from data fall back to "$", the STEP unset token, so a short list parses
      // as unset attributes instead of throwing.
      ifcString = (0 < data.Count) ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> dimensions_1))
      {
        // A failed attribute is logged, replaced by a null entry and parsing goes on, so the
        // object is still built and the caller sees success false.
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcContextDependentUnit)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {ifcString}");
        dimensions_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      ifcString = (1 < data.Count) ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<Ifc4x3Add2.IfcUnitEnum> unitType_2))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcContextDependentUnit)} {id.ToIfcString()} : Cannot parse Entry<Ifc4x3Add2.IfcUnitEnum> from {ifcString}");
        unitType_2 = new Entry<Ifc4x3Add2.IfcUnitEnum>(DataEntry.Null, Ifc4x3Add2.IfcUnitEnum.NULL);
      }
      ifcString = (2 < data.Count) ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> name_3))
      {
        success = false;
        Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcContextDependentUnit)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {ifcString}");
        name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      // Uses the public constructor, so the parsed object is registered even when success is
      // false.
      return (success, new IfcContextDependentUnit(database, id, dimensions_1, unitType_2, name_3));
    }

    public override string ToString()
    {
      // Name goes through SelectToIfcString with the database because it holds an id that is
      // resolved when written.
      return $"{this.IfcId.ToIfcString()}= IFCCONTEXTDEPENDENTUNIT({Dimensions.ToIfcString()},{UnitType.ToIfcString()},{ImportIO.SelectToIfcString(Name, Database)});";
    }

    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcContextDependentUnit;
    }

    public readonly Entry<IfcId> Name;

    public string UnitName
    {
      get
      {
        // Returns null unless Name holds a value; only then is its id looked up as a string in the
        // database.
        if (Name.Data != DataEntry.Value)
        {
          return null;
        }
        return Database.GetString(Name.Value);
      }
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var item in base.ReferencedIfcIds())
      {
        yield return item;
      }
      // Name is yielded after the base references and only when it holds a value with a non-null
      // id.
      if (Name.Data == DataEntry.Value)
      {
        var ifcId = Name.Value;
        if (!ifcId.IsNull)
        {
          yield return Name.Value;
        }
      }
      yield break;
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      // Id attributes are remapped through map while UnitType, an enum, is copied as is; the
      // public constructor registers the copy in other.
      var IfcIdCopy = IfcId.IfcIdCopy(map);
      var DimensionsCopy = Dimensions.IfcIdCopy(map);
      var NameCopy = Name.IfcIdCopy(map);
      var newObject = new IfcContextDependentUnit(other, IfcIdCopy, DimensionsCopy, UnitType, NameCopy);
    }

    /// <summary>
    /// SameData adds no further check here and equals SameContent.
    /// </summary>
    public override Boolean SameData(IIfcBase item) => SameContent(item);

    public override bool SameContent(IIfcBase item)
    {
      if (item != null)
      {
        var item2 = item as IfcContextDependentUnit;
        if (item2 is not null)
        {
          if (this.Dimensions == item2.Dimensions)
          {
            if (this.UnitType == item2.UnitType)
            {
              if (this.Name == item2.Name)
              {
                return true;
              }
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Feeds the three attributes into a CRC-32 in declaration order; the unit type always adds its
    /// Data tag byte and adds its value byte only when it holds a value, so an unset and a set
    /// entry hash differently.
    /// </summary>
    private static UInt32 ComputeContentHash(Entry<IfcId> dimensions_1, Entry<Ifc4x3Add2.IfcUnitEnum> unitType_2, Entry<IfcId> name_3)
    {
      var crc = new Obtevia.Crc32();
      ImportIO.Add(crc, dimensions_1);
      crc.Add((byte)(unitType_2.Data));
      if (unitType_2.Data == DataEntry.Value)
      {
        crc.Add((byte)(unitType_2.Value));
      }
      ImportIO.Add(crc, name_3);
      return crc.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Covers the same attributes as the content hash but resolves Dimensions and Name through the
    /// database, then folds in the hash of this object's add-on list, or of null when addOns is
    /// null or has no entry for this id.
    /// </summary>
    public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc = new Obtevia.Crc32();
      ImportDeepComparison.AddDeepHash(crc, Database, Dimensions, addOns);
      crc.Add((byte)(UnitType.Data));
      if (UnitType.Data == DataEntry.Value)
      {
        crc.Add((byte)(UnitType.Value));
      }
      ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
      var addOns4 = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> item)) ? item : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns4, addOns, true));
      return crc.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
      {
        return false;
      }
      var item2 = item as IfcContextDependentUnit;
      if (item2 is null)
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, Dimensions, thisAddOns, item2.Database, item2.Dimensions, itemAddOns))
      {
        return false;
      }
      // UnitType is an enum entry, so a direct comparison is enough where the references need deep
      // comparison.
      if (UnitType != item2.UnitType)
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, item2.Database, item2.Name, itemAddOns))
      {
        return false;
      }
      // Checks run in the same order as DeepHash and stop at the first difference; each side's
      // add-on list is looked up in its own map under its own id.
      var addOns4 = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> item3)) ? item3 : null;
      var addOns5 = (itemAddOns != null && itemAddOns.TryGetValue(item2.IfcId, out List<IfcId> item4)) ? item4 : null;
      return SharedDeepComparison.DeepEqualsExpressSet(Database, addOns4, thisAddOns, item2.Database, addOns5, itemAddOns, true);
    }

    public IEnumerable<IfcExternalReferenceRelationship> HasExternalReference
    {
      get
      {
        // Found by scanning every external reference relationship on each access and keeping those
        // whose related objects contain this id, so the cost grows with the number of such
        // relationships.
        return Database.GetAllEntitiesOfType(IfcClassId.IfcExternalReferenceRelationship).Select(x => (IfcExternalReferenceRelationship)x).Where(x => x.RelatedResourceObjects.Data == DataEntry.Value && x.RelatedResourceObjects.Value != null && x.RelatedResourceObjects.Value.Contains(this.IfcId));
      }
    }


  }
}
