/*
 * Models a conversion-based unit that carries a numeric offset, adding a fifth attribute to the
 * four it passes to the base unit. Each instance gets a CRC32 content hash over all five
 * attributes before the base constructor runs. Spawn deduplicates by content: it probes the
 * database with an unregistered instance and reuses the lowest matching id, or registers a new
 * object under the next free id. Parsing builds an instance from one record's text fields, falling
 * back to null entries on bad input, and ToString writes the record back. Copying, comparison,
 * deep hashing and deep equality all handle the attributes in declaration order, and only the deep
 * variants follow references into the database.
 */
using System.Linq;
using System.Collections.Generic;
using Obtevia;
using static Obtevia.Messages;

namespace NotIfc.Ifc4x3Add2
{
  public sealed class IfcConversionBasedUnitWithOffset : IfcConversionBasedUnit
  {
    /// <summary>
    /// A plain number, not a reference, so it is copied as it is and compared directly rather than
    /// remapped or followed into the database.
    /// </summary>
    public readonly Entry<double> ConversionOffset;
    public override IfcClassId ClassId() { return IfcClassId.IfcConversionBasedUnitWithOffset; }
    
    /// <summary>
    /// Reads the offset as zero whenever the entry holds no value: a null or unset entry gives 0.0,
    /// while an entry holding 273.15 gives 273.15.
    /// </summary>
    public double Offset { get { return ConversionOffset.Data != DataEntry.Value ? 0.0 : ConversionOffset.Value; } }

    /// <summary>
    /// Registers the instance in its database only after the private constructor has stored every
    /// field, so the content hash is already set when the instance is added.
    /// </summary>
    public IfcConversionBasedUnitWithOffset(
      IfcDatabase database,
      IfcId id,
      Entry<IfcId> dimensions_1,
      Entry<IfcUnitEnum> unitType_2,
      Entry<IfcId> name_3,
      Entry<IfcId> conversionFactor_4,
      Entry<double> conversionOffset_5)
      : this(
        database,
        id,
        dimensions_1,
        unitType_2,
        name_3,
        conversionFactor_4,
        conversionOffset_5,
        ComputeContentHash(
          dimensions_1,
          unitType_2,
          name_3,
          conversionFactor_4,
          conversionOffset_5))
    { AddToDatabase(); }

    /// <summary>
    /// Builds the instance without registering it; Spawn uses it both for a throwaway probe and for
    /// the final object, which Spawn then adds itself.
    /// </summary>
    private IfcConversionBasedUnitWithOffset(
      IfcDatabase database,
      IfcId id,
      Entry<IfcId> dimensions_1,
      Entry<IfcUnitEnum> unitType_2,
      Entry<IfcId> name_3,
      Entry<IfcId> conversionFactor_4,
      Entry<double> conversionOffset_5,
      uint contentHash)
      : base(
        database,
        id,
        dimensions_1,
        unitType_2,
        name_3,
        conversionFactor_4,
        contentHash)
    {
      ConversionOffset = conversionOffset_5;
    }

    public static IfcConversionBasedUnitWithOffset Spawn(
      IfcDatabase db,
      Entry<IfcId> dimensions_1,
      Entry<IfcUnitEnum> unitType_2,
      Entry<IfcId> name_3,
      Entry<IfcId> conversionFactor_4,
      Entry<double> conversionOffset_5)
    {
      uint contentHash =
        ComputeContentHash(
          dimensions_1,
          unitType_2,
          name_3,
          conversionFactor_4,
          conversionOffset_5);
      // The probe has no database and a null id; it exists only so the database can look up
      // objects whose content matches.
      IEnumerable<IfcId> existing =
        db.ExistingIfcId(new IfcConversionBasedUnitWithOffset(
          null,
          NotIfc.IfcId.Null,
          dimensions_1,
          unitType_2,
          name_3,
          conversionFactor_4,
          conversionOffset_5,
          contentHash));
      // When matches exist, the one with the smallest id is returned. For example, if ids 12 and 7
      // both match, object 7 is reused and nothing new is added.
      if (existing != null)
        return (IfcConversionBasedUnitWithOffset)db.GetObject(new IfcId(
          existing.Select(x => x.Id).Min()));
      // With no match, the id is one past the current maximum, so a maximum of 40 gives 41; the
      // hash computed above is reused rather than computed again.
      IfcConversionBasedUnitWithOffset result =
        new IfcConversionBasedUnitWithOffset(
          db,
          new IfcId(db.MaxIfcId() + 1),
          dimensions_1,
          unitType_2,
          name_3,
          conversionFactor_4,
          conversionOffset_5,
          contentHash);
      result.AddToDatabase();
      return result;
    }
    
    /// <summary>
    /// Reads the five attributes by position from data, and an index past the end reads as "$".
    /// Each failed parse logs an error, clears success and substitutes a null entry, so an object
    /// is still built and registered even when success comes back false.
    /// </summary>
    public static (bool success, IfcBase result) TryConversionBasedUnitWithOffsetFromIfcString(
      IfcDatabase database,
      IfcId id,
      QGuid c,
      List<string> data)
    {
      string str;
      bool success = true;
      
      str = data.Count > 0 ? data[0] : "$";
      Entry<IfcId> dimensions_1;
      if (!ImportIO.TryFromIfcString(str, out dimensions_1))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcConversionBasedUnitWithOffset " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        dimensions_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      str = data.Count > 1 ? data[1] : "$";
      Entry<Ifc4x3Add2.IfcUnitEnum> unitType_2;
      if (!ImportIO.TryFromIfcString(str, out unitType_2))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcConversionBasedUnitWithOffset " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcUnitEnum> from " + str);
        unitType_2 = new Entry<Ifc4x3Add2.IfcUnitEnum>(DataEntry.Null, Ifc4x3Add2.IfcUnitEnum.NULL);
      }
      str = data.Count > 2 ? data[2] : "$";
      Entry<IfcId> name_3;
      if (!ImportIO.TryFromIfcString(str, out name_3))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcConversionBasedUnitWithOffset " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      str = data.Count > 3 ? data[3] : "$";
      Entry<IfcId> conversionFactor_4;
      if (!ImportIO.TryFromIfcString(str, out conversionFactor_4))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcConversionBasedUnitWithOffset " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
        conversionFactor_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      str = data.Count > 4 ? data[4] : "$";
      Entry<double> conversionOffset_5;
      if (!ImportIO.TryFromIfcString(str, out conversionOffset_5))
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcConversionBasedUnitWithOffset " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + str);
        conversionOffset_5 = new Entry<double>(DataEntry.Null, 0.0);
      }
      return (success, new IfcConversionBasedUnitWithOffset(
        database,
        id,
        dimensions_1,
        unitType_2,
        name_3,
        conversionFactor_4,
        conversionOffset_5));
    }

    /// <summary>
    /// Emits one record: the id, the type keyword and the five attributes in declaration order.
    /// Name goes through the select writer, which is given the database.
    /// </summary>
    public override string ToString()
    {
      return ImportIO.ToIfcString(IfcId) + "= IFCCONVERSIONBASEDUNITWITHOFFSET(" +
          ImportIO.ToIfcString(Dimensions) + "," +
          ImportIO.ToIfcString(UnitType) + "," +
          ImportIO.SelectToIfcString(Name, Database) + "," +
          ImportIO.ToIfcString(ConversionFactor) + "," +
          ImportIO.ToIfcString(ConversionOffset) +
          ");";
    }
    /// <summary>
    /// The offset is a number, so the base class's references are the complete set.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }
    /// <summary>
    /// Reference attributes are translated through map, while UnitType and ConversionOffset are not
    /// references and pass through unchanged. The public constructor registers the copy in other.
    /// </summary>
    public override void AddCopyTo(
      Dictionary<IfcId, IfcId> map,
      IfcDatabase other)
    {
      IfcId newId = SharedExtensions.IfcIdCopy(IfcId, map);
      Entry<IfcId> dimensions_1 = Dimensions.IfcIdCopy(map);
      Entry<IfcId> name_3 = Name.IfcIdCopy(map);
      Entry<IfcId> conversionFactor_4 = ConversionFactor.IfcIdCopy(map);
      new IfcConversionBasedUnitWithOffset(
        other,
        newId,
        dimensions_1,
        UnitType,
        name_3,
        conversionFactor_4,
        ConversionOffset);
    }

    /// <summary>
    /// This type has no global id or owner history, so identity data and content are the same
    /// thing.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }
    
    public override bool SameContent(IIfcBase item)
    {
      if (item == null)
        return false;
      IfcConversionBasedUnitWithOffset o = item as IfcConversionBasedUnitWithOffset;
      if (o == null)
        return false;
      return
        Dimensions == o.Dimensions &&
        UnitType == o.UnitType &&
        Name == o.Name &&
        ConversionFactor == o.ConversionFactor &&
        ConversionOffset == o.ConversionOffset;
    }
    /// <summary>
    /// Adds the five attributes to a CRC32 in declaration order; Spawn and the public constructor
    /// both call this, so equal content gives an equal hash on either path.
    /// </summary>
    private static uint ComputeContentHash(
      Entry<IfcId> dimensions_1,
      Entry<IfcUnitEnum> unitType_2,
      Entry<IfcId> name_3,
      Entry<IfcId> conversionFactor_4,
      Entry<double> conversionOffset_5)
    {
      Crc32 id = new Crc32();
      ImportIO.Add(id, dimensions_1);
      // The tag byte goes in first and the value byte only when a value is present, so null or
      // unset entries hash the same whatever value they carry.
      id.Add((byte)unitType_2.Data);
      if (unitType_2.Data == DataEntry.Value)
        id.Add((byte)unitType_2.Value);
      ImportIO.Add(id, name_3);
      ImportIO.Add(id, conversionFactor_4);
      ImportIO.Add(id, conversionOffset_5);
      return id.Inverse;
    }
    
    public override IEnumerable<IfcId> AddOnTo() { return System.Linq.Enumerable.Empty<IfcId>(); }

    /// <summary>
    /// References are hashed by following them into Database, while UnitType and ConversionOffset
    /// are hashed directly. The add-on set registered for this id is mixed in last, or a null list
    /// when none is registered.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 c = new Crc32();
      ImportDeepComparison.AddDeepHash(c, Database, Dimensions, addOns);
      c.Add((byte)UnitType.Data);
      if (UnitType.Data == DataEntry.Value)
        c.Add((byte)UnitType.Value);
      ImportDeepComparison.AddDeepHash(c, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(c, Database, ConversionFactor, addOns);
      ImportIO.Add(c, ConversionOffset);
      List<IfcId> lib = addOns != null && addOns.TryGetValue(IfcId, out var idb) ? idb : null;
      c.Add(SharedDeepComparison.DeepHashExpressSet(Database, lib, addOns, true));
      return c.Inverse;
    }

    /// <summary>
    /// Checks the same attributes in the same order as DeepHash and returns false at the first
    /// difference. It then compares the add-on lists looked up under each side's own id, using null
    /// where either side has none.
    /// </summary>
    public override bool DeepEquals(
      Dictionary<IfcId, List<IfcId>> thisAddOns,
      IIfcBase item,
      Dictionary<IfcId, List<IfcId>> itemAddOns,
      bool callAsAddOn)
    {
      if (item == null)
        return false;
      IfcConversionBasedUnitWithOffset i = item as IfcConversionBasedUnitWithOffset;
      if (i == null)
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Dimensions, thisAddOns, i.Database, i.Dimensions, itemAddOns))
        return false;
      if (UnitType != i.UnitType)
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i.Database, i.Name, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(Database, ConversionFactor, thisAddOns, i.Database, i.ConversionFactor, itemAddOns))
        return false;
      if (ConversionOffset != i.ConversionOffset)
        return false;
      List<IfcId> lia = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var ibb) ? ibb : null;
      List<IfcId> lib = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out var icb) ? icb : null;
      return SharedDeepComparison.DeepEqualsExpressSet(
        Database, lia, thisAddOns,
        i.Database, lib, itemAddOns, true);
    }

  }
}
