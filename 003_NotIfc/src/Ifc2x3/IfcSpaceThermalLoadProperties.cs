/*
 * Holds one thermal-load property set as immutable Entry values and wires it into an IfcDatabase.
 * The public constructor computes a CRC content hash from every attribute except the guid and
 * owner history, then registers the instance with the database. Three paths reach that
 * constructor: Spawn with a fresh id, the text parser with a given id, and AddCopyTo with ids
 * remapped into another database. The other members serve the database around a stored record:
 * ToString writes the text line back, ReferencedIfcIds lists outgoing ids, and the Same and Deep
 * methods compare or hash records, the deep ones following referenced records through their
 * databases.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace NotIfc.Ifc2x3
{
  /// <summary>
  /// Sealed subtype of IfcPropertySetDefinition; the base keeps the guid, owner history, name,
  /// description and content hash, and this class adds ten attributes set once in the constructor.
  /// </summary>
  public sealed class IfcSpaceThermalLoadProperties : IfcPropertySetDefinition
  {
    /// <summary>
    /// Every Entry carries a DataEntry state next to its value. Only the four IfcId-valued entries
    /// after the guid-related base fields (SourceDescription, ThermalLoadTimeSeriesValues and the
    /// two UserDefined ones) point at other records, and those are the ones walked by
    /// ReferencedIfcIds, remapped by AddCopyTo and followed by DeepHash and DeepEquals.
    /// </summary>
    public readonly Entry<double> ApplicableValueRatio;
    /// <summary>
    /// Enum entries are hashed as a state byte plus, only in the Value state, the enum cast to a
    /// byte.
    /// </summary>
    public readonly Entry<IfcThermalLoadSourceEnum> ThermalLoadSource;
    public readonly Entry<IfcPropertySourceEnum> PropertySource;
    public readonly Entry<IfcId> SourceDescription;
    public readonly Entry<double> MaximumValue;
    public readonly Entry<double> MinimumValue;
    public readonly Entry<IfcId> ThermalLoadTimeSeriesValues;
    public readonly Entry<IfcId> UserDefinedThermalLoadSource;
    public readonly Entry<IfcId> UserDefinedPropertySource;
    public readonly Entry<IfcThermalLoadTypeEnum> ThermalLoadType;
    /// <summary>
    /// Lets callers identify the concrete type without a type test.
    /// </summary>
    public override IfcClassId ClassId() { return IfcClassId.IfcSpaceThermalLoadProperties; }

    /// <summary>
    /// Computes the content hash from the twelve content attributes before chaining, so the base
    /// receives it at construction. AddToDatabase runs only after the private constructor has
    /// assigned every field, so the registered object is complete. Every construction path in this
    /// class goes through here, so building an instance always adds it to the database passed in.
    /// </summary>
    public IfcSpaceThermalLoadProperties(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<double> applicableValueRatio_5, Entry<IfcThermalLoadSourceEnum> thermalLoadSource_6, Entry<IfcPropertySourceEnum> propertySource_7, Entry<IfcId> sourceDescription_8, Entry<double> maximumValue_9, Entry<double> minimumValue_10, Entry<IfcId> thermalLoadTimeSeriesValues_11, Entry<IfcId> userDefinedThermalLoadSource_12, Entry<IfcId> userDefinedPropertySource_13, Entry<IfcThermalLoadTypeEnum> thermalLoadType_14) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableValueRatio_5, thermalLoadSource_6, propertySource_7, sourceDescription_8, maximumValue_9, minimumValue_10, thermalLoadTimeSeriesValues_11, userDefinedThermalLoadSource_12, userDefinedPropertySource_13, thermalLoadType_14, ComputeContentHash(name_3, description_4, applicableValueRatio_5, thermalLoadSource_6, propertySource_7, sourceDescription_8, maximumValue_9, minimumValue_10, thermalLoadTimeSeriesValues_11, userDefinedThermalLoadSource_12, userDefinedPropertySource_13, thermalLoadType_14)) => AddToDatabase();
    /// <summary>
    /// Only assigns fields and forwards the hash to the base; it does not register, which is left
    /// to the public constructor above.
    /// </summary>
    private IfcSpaceThermalLoadProperties(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<double> applicableValueRatio_5, Entry<IfcThermalLoadSourceEnum> thermalLoadSource_6, Entry<IfcPropertySourceEnum> propertySource_7, Entry<IfcId> sourceDescription_8, Entry<double> maximumValue_9, Entry<double> minimumValue_10, Entry<IfcId> thermalLoadTimeSeriesValues_11, Entry<IfcId> userDefinedThermalLoadSource_12, Entry<IfcId> userDefinedPropertySource_13, Entry<IfcThermalLoadTypeEnum> thermalLoadType_14, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
    {
      ApplicableValueRatio = applicableValueRatio_5;
      ThermalLoadSource = thermalLoadSource_6;
      PropertySource = propertySource_7;
      SourceDescription = sourceDescription_8;
      MaximumValue = maximumValue_9;
      MinimumValue = minimumValue_10;
      ThermalLoadTimeSeriesValues = thermalLoadTimeSeriesValues_11;
      UserDefinedThermalLoadSource = userDefinedThermalLoadSource_12;
      UserDefinedPropertySource = userDefinedPropertySource_13;
      ThermalLoadType = thermalLoadType_14;
    }
    /// <summary>
    /// Creates a new record for a guid not yet in the database, taking the next id after the
    /// current maximum; the constructor it calls registers the record.
    /// </summary>
    public static IfcSpaceThermalLoadProperties Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<double> applicableValueRatio_5, Entry<IfcThermalLoadSourceEnum> thermalLoadSource_6, Entry<IfcPropertySourceEnum> propertySource_7, Entry<IfcId> sourceDescription_8, Entry<double> maximumValue_9, Entry<double> minimumValue_10, Entry<IfcId> thermalLoadTimeSeriesValues_11, Entry<IfcId> userDefinedThermalLoadSource_12, Entry<IfcId> userDefinedPropertySource_13, Entry<IfcThermalLoadTypeEnum> thermalLoadType_14)
    {
      // A duplicate guid throws instead of silently making a second record for it.
      if (db.GetIfcIdForGuid(globalId_1) != null)
      {
        throw new Exception($"{nameof(IfcSpaceThermalLoadProperties)}.{nameof(Spawn)} : database already contains guid {globalId_1.IfcGuid}");
      }

      // The new id is one past the largest in use, e.g. a maximum of 41 yields id 42.
      return new IfcSpaceThermalLoadProperties(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableValueRatio_5, thermalLoadSource_6, propertySource_7, sourceDescription_8, maximumValue_9, minimumValue_10, thermalLoadTimeSeriesValues_11, userDefinedThermalLoadSource_12, userDefinedPropertySource_13, thermalLoadType_14);
    }

    /// <summary>
    /// Builds a record from the attribute strings of one text line whose id and guid the caller has
    /// already resolved, so parsing starts at data[1] (owner history) and runs to data[13] (thermal
    /// load type). A field that fails to parse logs a warning, clears ok and is replaced by a Null
    /// entry, and parsing continues, so a record is always built and registered; the bool only
    /// tells the caller whether every field was read cleanly.
    /// </summary>
    public static (bool, IfcBase) TrySpaceThermalLoadPropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
      var ok = true;
      // A list shorter than needed is read as "$" for the missing positions, e.g. a list of 5
      // items makes positions 5 through 13 read "$".
      var str = data.Count <= 1 ? "$" : data[1];
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> var))
      {
        ok = false;
        Messages.Handle(Messages.Type.Warning, $"{nameof(IfcSpaceThermalLoadProperties)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
        // Fallback for an unreadable reference: Null state with a null id, so ReferencedIfcIds
        // will not report it.
        var = new Entry<IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
      }

      str = data.Count <= 2 ? "$" : data[2];
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> var_2))
      {
        ok = false;
        Messages.Handle(Messages.Type.Warning, $"{nameof(IfcSpaceThermalLoadProperties)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
        var_2 = new Entry<IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
      }

      str = data.Count <= 3 ? "$" : data[3];
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> var_3))
      {
        ok = false;
        Messages.Handle(Messages.Type.Warning, $"{nameof(IfcSpaceThermalLoadProperties)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
        var_3 = new Entry<IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
      }

      str = data.Count <= 4 ? "$" : data[4];
      if (!ImportIO.TryFromIfcString(str, out Entry<double> var_4))
      {
        ok = false;
        Messages.Handle(Messages.Type.Warning, $"{nameof(IfcSpaceThermalLoadProperties)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {str}");
        // Numeric fallback keeps 0 as the value but marks it Null, so the 0 is not taken as data
        // by the hash or the writer.
        var_4 = new Entry<double>(NotIfc.DataEntry.Null, 0);
      }

      str = data.Count <= 5 ? "$" : data[5];
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcThermalLoadSourceEnum> var_5))
      {
        ok = false;
        Messages.Handle(Messages.Type.Warning, $"{nameof(IfcSpaceThermalLoadProperties)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc2x3.IfcThermalLoadSourceEnum> from {str}");
        // Enum fallback pairs the Null state with the enum's NULL member.
        var_5 = new Entry<IfcThermalLoadSourceEnum>(NotIfc.DataEntry.Null, IfcThermalLoadSourceEnum.NULL);
      }

      str = data.Count <= 6 ? "$" : data[6];
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcPropertySourceEnum> var_6))
      {
        ok = false;
        Messages.Handle(Messages.Type.Warning, $"{nameof(IfcSpaceThermalLoadProperties)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc2x3.IfcPropertySourceEnum> from {str}");
        var_6 = new Entry<IfcPropertySourceEnum>(NotIfc.DataEntry.Null, IfcPropertySourceEnum.NULL);
      }

      str = data.Count <= 7 ? "$" : data[7];
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> var_7))
      {
        ok = false;
        Messages.Handle(Messages.Type.Warning, $"{nameof(IfcSpaceThermalLoadProperties)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
        var_7 = new Entry<IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
      }

      str = data.Count <= 8 ? "$" : data[8];
      if (!ImportIO.TryFromIfcString(str, out Entry<double> var_8))
      {
        ok = false;
        Messages.Handle(Messages.Type.Warning, $"{nameof(IfcSpaceThermalLoadProperties)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {str}");
        var_8 = new Entry<double>(NotIfc.DataEntry.Null, 0);
      }

      str = data.Count <= 9 ? "$" : data[9];
      if (!ImportIO.TryFromIfcString(str, out Entry<double> var_9))
      {
        ok = false;
        Messages.Handle(Messages.Type.Warning, $"{nameof(IfcSpaceThermalLoadProperties)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {str}");
        var_9 = new Entry<double>(NotIfc.DataEntry.Null, 0);
      }

      str = data.Count <= 10 ? "$" : data[10];
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> var_10))
      {
        ok = false;
        Messages.Handle(Messages.Type.Warning, $"{nameof(IfcSpaceThermalLoadProperties)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
        var_10 = new Entry<IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
      }

      str = data.Count <= 11 ? "$" : data[11];
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> var_11))
      {
        ok = false;
        Messages.Handle(Messages.Type.Warning, $"{nameof(IfcSpaceThermalLoadProperties)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
        var_11 = new Entry<IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
      }

      str = data.Count <= 12 ? "$" : data[12];
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> var_12))
      {
        ok = false;
        Messages.Handle(Messages.Type.Warning, $"{nameof(IfcSpaceThermalLoadProperties)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {str}");
        var_12 = new Entry<IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
      }

      str = data.Count <= 13 ? "$" : data[13];
      if (!ImportIO.TryFromIfcString(str, out Entry<IfcThermalLoadTypeEnum> var_13))
      {
        ok = false;
        Messages.Handle(Messages.Type.Warning, $"{nameof(IfcSpaceThermalLoadProperties)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc2x3.IfcThermalLoadTypeEnum> from {str}");
        var_13 = new Entry<IfcThermalLoadTypeEnum>(NotIfc.DataEntry.Null, IfcThermalLoadTypeEnum.NULL);
      }
      // Argument order here follows the text positions, which also match the constructor's
      // parameter order.
      return (ok, new IfcSpaceThermalLoadProperties(database, id, globalId_1, var, var_2, var_3, var_4, var_5, var_6, var_7, var_8, var_9, var_10, var_11, var_12, var_13));
    }
    /// <summary>
    /// Writes the attributes in the same order the parser reads them. Reference-valued attributes
    /// that go through SelectToIfcString also receive the database, while the rest are written from
    /// their entries alone.
    /// </summary>
    public override string ToString() { return $"{ImportIO.ToIfcString(IfcId)}= IFCSPACETHERMALLOADPROPERTIES({(global::ImportIO.ToIfcString(GlobalId))},{ImportIO.ToIfcString(OwnerHistory)},{ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.ToIfcString(ApplicableValueRatio)},{ImportIO.ToIfcString(ThermalLoadSource)},{ImportIO.ToIfcString(PropertySource)},{ImportIO.SelectToIfcString(SourceDescription, Database)},{ImportIO.ToIfcString(MaximumValue)},{ImportIO.ToIfcString(MinimumValue)},{ImportIO.ToIfcString(ThermalLoadTimeSeriesValues)},{ImportIO.SelectToIfcString(UserDefinedThermalLoadSource, Database)},{ImportIO.SelectToIfcString(UserDefinedPropertySource, Database)},{ImportIO.ToIfcString(ThermalLoadType)});"; }
    /// <summary>
    /// Yields the base class's references first, then each of the four IfcId attributes that holds
    /// a non-null id.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var item in base.ReferencedIfcIds())
      {
        yield return item;
      }

      // Entries in a non-Value state, or holding a null id, are skipped so callers never see empty
      // references.
      if (SourceDescription.Data == DataEntry.Value)
      {
        var ifcId_7 = SourceDescription.Value;
        if (!ifcId_7.IsNull)
        {
          yield return SourceDescription.Value;
        }
      }
      if (ThermalLoadTimeSeriesValues.Data == DataEntry.Value)
      {
        var ifcId_7 = ThermalLoadTimeSeriesValues.Value;
        if (!ifcId_7.IsNull)
        {
          yield return ThermalLoadTimeSeriesValues.Value;
        }
      }
      if (UserDefinedThermalLoadSource.Data == DataEntry.Value)
      {
        var ifcId_7 = UserDefinedThermalLoadSource.Value;
        if (!ifcId_7.IsNull)
        {
          yield return UserDefinedThermalLoadSource.Value;
        }
      }
      if (UserDefinedPropertySource.Data == DataEntry.Value)
      {
        var ifcId_7 = UserDefinedPropertySource.Value;
        if (!ifcId_7.IsNull)
        {
          yield return UserDefinedPropertySource.Value;
        }
      }
    }

    /// <summary>
    /// Recreates this record in another database: its own id and every reference go through the
    /// map, while the guid and the scalar and enum attributes are copied unchanged. The constructor
    /// registers the copy in other, so the returned object is discarded.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var ifcId_1 = SharedExtensions.IfcIdCopy(IfcId, map);
      var ifcId_1_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
      var ifcId_2 = ImportExtensions.IfcIdCopy(Name, map);
      var ifcId_3 = ImportExtensions.IfcIdCopy(Description, map);
      var ifcId_4 = ImportExtensions.IfcIdCopy(SourceDescription, map);
      var ifcId_5 = ImportExtensions.IfcIdCopy(ThermalLoadTimeSeriesValues, map);
      var ifcId_6 = ImportExtensions.IfcIdCopy(UserDefinedThermalLoadSource, map);
      var ifcId_7 = ImportExtensions.IfcIdCopy(UserDefinedPropertySource, map);
      _ = new IfcSpaceThermalLoadProperties(other, ifcId_1, GlobalId, ifcId_1_2, ifcId_2, ifcId_3, ApplicableValueRatio, ThermalLoadSource, PropertySource, ifcId_4, MaximumValue, MinimumValue, ifcId_5, ifcId_6, ifcId_7, ThermalLoadType);
    }

    /// <summary>
    /// Content equality plus matching guid and owner history; any other type, or null, is unequal.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      if (!(item is null) && item is IfcSpaceThermalLoadProperties ifcBase)
      {
        return GlobalId == ifcBase.GlobalId && OwnerHistory == ifcBase.OwnerHistory && SameContent(ifcBase);
      }
      return false;
    }

    /// <summary>
    /// Compares the same twelve attributes that ComputeContentHash covers, so the guid and owner
    /// history are excluded and references compare as raw ids.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (!(item is null) && item is IfcSpaceThermalLoadProperties ifcBase)
      {
        return Name == ifcBase.Name && Description == ifcBase.Description && ApplicableValueRatio == ifcBase.ApplicableValueRatio && ThermalLoadSource == ifcBase.ThermalLoadSource && PropertySource == ifcBase.PropertySource && SourceDescription == ifcBase.SourceDescription && MaximumValue == ifcBase.MaximumValue && MinimumValue == ifcBase.MinimumValue && ThermalLoadTimeSeriesValues == ifcBase.ThermalLoadTimeSeriesValues && UserDefinedThermalLoadSource == ifcBase.UserDefinedThermalLoadSource && UserDefinedPropertySource == ifcBase.UserDefinedPropertySource && ThermalLoadType == ifcBase.ThermalLoadType;
      }
      return false;
    }

    /// <summary>
    /// The CRC order must stay in step with SameContent's attributes. Each enum adds its state byte
    /// and, only in the Value state, its value byte, e.g. a ThermalLoadSource in Value state adds
    /// two bytes and one in Null state adds one.
    /// </summary>
    static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<double> applicableValueRatio_5, Entry<IfcThermalLoadSourceEnum> thermalLoadSource_6, Entry<IfcPropertySourceEnum> propertySource_7, Entry<IfcId> sourceDescription_8, Entry<double> maximumValue_9, Entry<double> minimumValue_10, Entry<IfcId> thermalLoadTimeSeriesValues_11, Entry<IfcId> userDefinedThermalLoadSource_12, Entry<IfcId> userDefinedPropertySource_13, Entry<IfcThermalLoadTypeEnum> thermalLoadType_14)
    {
      var crc = new Crc32();
      ImportIO.Add(crc, name_3);
      ImportIO.Add(crc, description_4);
      ImportIO.Add(crc, applicableValueRatio_5);
      crc.Add((byte)thermalLoadSource_6.Data);
      if (thermalLoadSource_6.Data == DataEntry.Value)
      {
        crc.Add((byte)thermalLoadSource_6.Value);
      }
      crc.Add((byte)propertySource_7.Data);
      if (propertySource_7.Data == DataEntry.Value)
      {
        crc.Add((byte)propertySource_7.Value);
      }
      ImportIO.Add(crc, sourceDescription_8);
      ImportIO.Add(crc, maximumValue_9);
      ImportIO.Add(crc, minimumValue_10);
      ImportIO.Add(crc, thermalLoadTimeSeriesValues_11);
      ImportIO.Add(crc, userDefinedThermalLoadSource_12);
      ImportIO.Add(crc, userDefinedPropertySource_13);
      crc.Add((byte)thermalLoadType_14.Data);
      if (thermalLoadType_14.Data == DataEntry.Value)
      {
        crc.Add((byte)thermalLoadType_14.Value);
      }
      // The finished CRC is taken through Inverse, and that is the value stored as the content
      // hash.
      return crc.Inverse;
    }

    /// <summary>
    /// This record attaches to no other record as an add-on.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
    /// <summary>
    /// Unlike ComputeContentHash, references are not hashed as raw ids but passed with the database
    /// and add-on map to AddDeepHash; scalars and enums are added as in the content hash. The
    /// attribute order matches DeepEquals.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      var crc = new Crc32();
      ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
      ImportIO.Add(crc, ApplicableValueRatio);
      crc.Add((byte)ThermalLoadSource.Data);
      if (ThermalLoadSource.Data == DataEntry.Value)
      {
        crc.Add((byte)ThermalLoadSource.Value);
      }
      crc.Add((byte)PropertySource.Data);
      if (PropertySource.Data == DataEntry.Value)
      {
        crc.Add((byte)PropertySource.Value);
      }
      ImportDeepComparison.AddDeepHash(crc, Database, SourceDescription, addOns);
      ImportIO.Add(crc, MaximumValue);
      ImportIO.Add(crc, MinimumValue);
      ImportDeepComparison.AddDeepHash(crc, Database, ThermalLoadTimeSeriesValues, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, UserDefinedThermalLoadSource, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, UserDefinedPropertySource, addOns);
      crc.Add((byte)ThermalLoadType.Data);
      if (ThermalLoadType.Data == DataEntry.Value)
      {
        crc.Add((byte)ThermalLoadType.Value);
      }
      // The add-on map may be null or lack this id, in which case null stands for "no attached
      // entries".
      var addToEntries = (addOns is object) && (addOns.TryGetValue(IfcId, out var v)) ? v : null;
      // Folds the hash of the entries attached to this record into the total, so attached data
      // takes part in the deep hash.
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addToEntries, addOns, true));
      return crc.Inverse;
    }
    /// <summary>
    /// Stops at the first difference, checking attributes in the DeepHash order. Scalars and enums
    /// compare directly, while references and attached entries are compared each within its own
    /// database, so the two records may live in different databases.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item is null) { return false; }
      if (!(item is IfcSpaceThermalLoadProperties ifc)) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, ifc.Database, ifc.Name, itemAddOns))
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, ifc.Database, ifc.Description, itemAddOns))
      {
        return false;
      }
      if (ApplicableValueRatio != ifc.ApplicableValueRatio) { return false; }
      if (ThermalLoadSource != ifc.ThermalLoadSource) { return false; }
      if (PropertySource != ifc.PropertySource) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, SourceDescription, thisAddOns, ifc.Database, ifc.SourceDescription, itemAddOns))
      {
        return false;
      }
      if (MaximumValue != ifc.MaximumValue) { return false; }
      if (MinimumValue != ifc.MinimumValue) { return false; }
      if (!ImportDeepComparison.DeepEquals(Database, ThermalLoadTimeSeriesValues, thisAddOns, ifc.Database, ifc.ThermalLoadTimeSeriesValues, itemAddOns))
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, UserDefinedThermalLoadSource, thisAddOns, ifc.Database, ifc.UserDefinedThermalLoadSource, itemAddOns))
      {
        return false;
      }
      if (!ImportDeepComparison.DeepEquals(Database, UserDefinedPropertySource, thisAddOns, ifc.Database, ifc.UserDefinedPropertySource, itemAddOns))
      {
        return false;
      }
      if (ThermalLoadType != ifc.ThermalLoadType) { return false; }
      // Each side looks up its attached entries under its own id in its own map, and a null map or
      // a missing id gives null.
      var addToEntries = (thisAddOns is object) && thisAddOns.TryGetValue(IfcId, out var thisAddToEntries) ? thisAddToEntries : null;
      var itemAddToEntries = (itemAddOns is object) && itemAddOns.TryGetValue(ifc.IfcId, out var otherAddToEntries) ? otherAddToEntries : null;
      // Records that match on every attribute are still unequal if their attached entry sets
      // differ.
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addToEntries, thisAddOns, ifc.Database, itemAddToEntries, itemAddOns, true))
      {
        return false;
      }
      return true;
    }
  }
}
