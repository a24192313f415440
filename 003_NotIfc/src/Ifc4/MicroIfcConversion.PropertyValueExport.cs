/*
 * Turns typed property values from the MicroIfc property table into IFC4 property entities spawned
 * in an IfcDatabase, and returns the new entity's id. Each ConvertProperty overload follows the
 * same path. An empty source yields an entity whose value slots are null. Otherwise each value
 * becomes an IFC value entity through an ExportIfcValue overload, a non-null id is wrapped as a
 * Value entry, and a unit is resolved through GetUnitId or ExportUnitId before the single,
 * bounded, list or enumerated entity is spawned. The shared _nullIfcIdEntry marks every absent
 * attribute. BuildPrecursors, which is separate from the property code, builds the type and
 * instance category maps in a fixed order.
 */
using IfcIdEntry = NotIfc.Entry<NotIfc.IfcId>;
using Obtevia;
using static Obtevia.MicroIfc.PropertyTable;
using Obtevia.Units;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Comp = Obtevia.MicroIfc.PropertyTable.CompoundPlaneAngleProperty;
using Units = Obtevia.Units;

namespace NotIfc.Ifc4;

public static partial class MicroIfcConversion
{
    /// <summary>
    /// Exports a compound plane angle (Comp is the alias for CompoundPlaneAngleProperty) as a
    /// single value. There is no HasValue check here, so only a null id from ExportIfcValue leaves
    /// the nominal slot unset. The unit slot is always null.
    /// </summary>
    public static IfcId ConvertPropertySingleValue(IfcDatabase db, Comp value, Entry<IfcId> name)
    {
        IfcId nominalValue = ExportIfcValue(db, value);
        // A null id becomes _nullIfcIdEntry, so the slot is an absent attribute rather than a
        // Value entry wrapping IfcId.Null.
        var NominalValue = nominalValue.IsNull ? _nullIfcIdEntry : new(DataEntry.Value, nominalValue);
        // Arguments follow the IFC4 attribute order Name, Description, NominalValue, Unit.
        // Description and Unit stay null.
        var propIfc = IfcPropertySingleValue.Spawn(db,
            name,
            _nullIfcIdEntry,
            NominalValue,
            _nullIfcIdEntry);
        return propIfc.IfcId;
    }

    #region Logical

    /// <summary>
    /// Each recognised LogicalEnum member spawns a new IfcLogical entity, so repeated calls with
    /// the same value create separate entities. Any other enum value yields IfcId.Null, which the
    /// caller turns into an unset nominal value.
    /// </summary>
    private static IfcId ExportIfcValue(IfcDatabase db, LogicalProperty value)
    {
        IfcId nominalValue = value.Value switch
        {
            LogicalEnum.True => IfcLogical.Spawn(db, LOGICAL.TRUE).IfcId,
            LogicalEnum.False => IfcLogical.Spawn(db, LOGICAL.FALSE).IfcId,
            LogicalEnum.Unknown => IfcLogical.Spawn(db, LOGICAL.UNKNOWN).IfcId,
            _ => IfcId.Null,
        };
        return nominalValue;
    }

    /// <summary>
    /// Has no HasValue check and relies on the default arm above to produce a null nominal value.
    /// Like the compound angle case, the unit slot is never filled.
    /// </summary>
    public static IfcId ConvertPropertySingleValue(IfcDatabase db, LogicalProperty value, Entry<IfcId> name)
    {
        IfcId nominalValue = ExportIfcValue(db, value);
        var NominalValue = nominalValue.IsNull ? _nullIfcIdEntry : new(DataEntry.Value, nominalValue);
        var propIfc = IfcPropertySingleValue.Spawn(db,
            name,
            _nullIfcIdEntry,
            NominalValue,
            _nullIfcIdEntry);
        return propIfc.IfcId;
    }

    #endregion

    #region Real

    /// <summary>
    /// Exports a double as a single value with a unit. A property without a value returns early
    /// with all three slots null, so GetUnitId is never called for it.
    /// </summary>
    public static IfcId ConvertPropertySingleValue(IfcDatabase db, Units.UnitTable unitTable, Dictionary<Unit, IfcId> exportConversion, DoubleProperty value, Entry<IfcId> name)
    {
        if (!value.HasValue)
        {
            var nomNull = IfcPropertySingleValue.Spawn(db,
               name,
               _nullIfcIdEntry,
               _nullIfcIdEntry,
               _nullIfcIdEntry);
            return nomNull.IfcId;
        }

        IfcId nominalValue = ExportIfcValue(db, value);
        var NominalValue = nominalValue.IsNull ? _nullIfcIdEntry : new(DataEntry.Value, nominalValue);

        // The unit comes from the value's DefinedType mapped to a measure type together with its
        // own Unit, resolved against unitTable and exportConversion. It is looked up even when the
        // nominal value came back null.
        Entry<IfcId> unitEntry = GetUnitId(db, value.DefinedType.ToMeasureType(), unitTable, exportConversion, value.Unit);

        var propIfc = IfcPropertySingleValue.Spawn(db,
            name,
            _nullIfcIdEntry,
            NominalValue,
            unitEntry);
        return propIfc.IfcId;
    }

    /// <summary>
    /// Reads the list by position: index 0 is the set point, 1 the upper bound and 2 the lower
    /// bound. For example, a two-item list fills the set point and the upper bound and leaves the
    /// lower bound null. Items beyond index 2 are not exported, but they still take part in the
    /// unit check.
    /// </summary>
    public static IfcId ConvertPropertyBoundedValue(IfcDatabase db, Units.UnitTable unitTable, Dictionary<Unit, IfcId> exportConversion, PropertyList<DoubleProperty> values, Entry<IfcId> name)
    {
        if (!values.HasValue)
        {
            var nomNull = IfcPropertyBoundedValue.Spawn(db,
               name,
               _nullIfcIdEntry,
               _nullIfcIdEntry,
               _nullIfcIdEntry,
               _nullIfcIdEntry,
               _nullIfcIdEntry);
            return nomNull.IfcId;
        }

        // Each slot is exported only when the list is long enough, so an empty list that still has
        // HasValue produces a bounded value with all three slots null.
        IfcId setPointValue = values.Values.Count > 0 ? ExportIfcValue(db, values.Values[0]) : IfcId.Null;
        IfcId upperBoundValue = values.Values.Count > 1 ? ExportIfcValue(db, values.Values[1]) : IfcId.Null;
        IfcId lowerBoundValue = values.Values.Count > 2 ? ExportIfcValue(db, values.Values[2]) : IfcId.Null;

        var SetPointValue = setPointValue.IsNull ? _nullIfcIdEntry : new(DataEntry.Value, setPointValue);
        var UpperBoundValue = upperBoundValue.IsNull ? _nullIfcIdEntry : new(DataEntry.Value, upperBoundValue);
        var LowerBoundValue = lowerBoundValue.IsNull ? _nullIfcIdEntry : new(DataEntry.Value, lowerBoundValue);

        // Only members with a value contribute a unit. Entries that compare equal under
        // Entry<IfcId> equality collapse to one through Distinct.
        var units = values.Values
            .Where(v => v.HasValue)
            .Select(x => GetUnitId(db, x.DefinedType.ToMeasureType(), unitTable, exportConversion, x.Unit))
            .Distinct().ToArray();

        // With no units (an empty list, or no member with a value) the unit slot is null. With
        // exactly one, that entry is used. With more, an exception is thrown and the whole
        // property fails to export.
        Entry<IfcId> unitEntry = units.Length == 0
            ? _nullIfcIdEntry
            : units.Length == 1
            ? units[0]
            : throw new System.Exception("Distinct Unit not allowed in IfcPropertyBoundedValue.");

        // The resolved unit goes in the fifth slot, between the upper bound and the lower bound
        // entries.
        var propIfc = IfcPropertyBoundedValue.Spawn(db,
            name,
            _nullIfcIdEntry,
            SetPointValue,
            UpperBoundValue,
            unitEntry,
            LowerBoundValue);
        return propIfc.IfcId;
    }

    /// <summary>
    /// Every member is exported in list order, including members without a value, while only
    /// members with a value feed the unit check. The list keeps the same length and order as the
    /// source.
    /// </summary>
    public static IfcId ConvertPropertyListValue(IfcDatabase db, Units.UnitTable unitTable, Dictionary<Unit, IfcId> exportConversion, PropertyList<DoubleProperty> values, Entry<IfcId> name)
    {
        if (!values.HasValue)
        {
            // An absent list is expressed as an Entry with DataEntry.Null and a null collection,
            // not as an empty collection.
            var nomNull = IfcPropertyListValue.Spawn(db,
               name,
               _nullIfcIdEntry,
               new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null),
               _nullIfcIdEntry);
            return nomNull.IfcId;
        }

        var actualValues = values.Values
            .Select(x => ExportIfcValue(db, x))
            .ToArray();

        // The exported ids are wrapped read-only before being handed to the entity as a Value
        // entry.
        var ListValues = new ReadOnlyCollection<IfcId>(actualValues);
        var ListIfcValues = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, ListValues);


        var units = values.Values
            .Where(v => v.HasValue)
            .Select(x => GetUnitId(db, x.DefinedType.ToMeasureType(), unitTable, exportConversion, x.Unit))
            .Distinct().ToArray();

        Entry<IfcId> unitEntry = units.Length == 0
            ? _nullIfcIdEntry
            : units.Length == 1
            ? units[0]
            : throw new System.Exception("Distinct Unit not allowed in IfcPropertyListValue.");

        var propIfc = IfcPropertyListValue.Spawn(db,
            name,
            _nullIfcIdEntry,
            ListIfcValues,
            unitEntry);
        return propIfc.IfcId;
    }

    #endregion

    #region Integer

    /// <summary>
    /// Integer counterpart of the double single-value export. The same early return applies, and
    /// the unit is resolved from the integer's DefinedType and Unit.
    /// </summary>
    public static IfcId ConvertPropertySingleValue(IfcDatabase db, Units.UnitTable unitTable, Dictionary<Unit, IfcId> exportConversion, IntegerProperty value, Entry<IfcId> name)
    {
        if (!value.HasValue)
        {
            var nomNull = IfcPropertySingleValue.Spawn(db,
               name,
               _nullIfcIdEntry,
               _nullIfcIdEntry,
               _nullIfcIdEntry);
            return nomNull.IfcId;
        }

        IfcId nominalValue = ExportIfcValue(db, value);
        var NominalValue = nominalValue.IsNull ? _nullIfcIdEntry : new(DataEntry.Value, nominalValue);

        Entry<IfcId> unitEntry = GetUnitId(db, value.DefinedType.ToMeasureType(), unitTable, exportConversion, value.Unit);

        var propIfc = IfcPropertySingleValue.Spawn(db,
            name,
            _nullIfcIdEntry,
            NominalValue,
            unitEntry);
        return propIfc.IfcId;
    }

    /// <summary>
    /// Uses the same positional mapping as the double version: 0 is the set point, 1 the upper
    /// bound, 2 the lower bound. Integer members that disagree on unit make the call throw.
    /// </summary>
    public static IfcId ConvertPropertyBoundedValue(IfcDatabase db, Units.UnitTable unitTable, Dictionary<Unit, IfcId> exportConversion, PropertyList<IntegerProperty> values, Entry<IfcId> name)
    {
        if (!values.HasValue)
        {
            var nomNull = IfcPropertyBoundedValue.Spawn(db,
               name,
               _nullIfcIdEntry,
                _nullIfcIdEntry,
                _nullIfcIdEntry,
                _nullIfcIdEntry,
                _nullIfcIdEntry);
            return nomNull.IfcId;
        }

        // Lists shorter than three leave the trailing slots null. Longer lists drop everything
        // after index 2 from the values.
        IfcId setPointValue = values.Values.Count > 0 ? ExportIfcValue(db, values.Values[0]) : IfcId.Null;
        IfcId upperBoundValue = values.Values.Count > 1 ? ExportIfcValue(db, values.Values[1]) : IfcId.Null;
        IfcId lowerBoundValue = values.Values.Count > 2 ? ExportIfcValue(db, values.Values[2]) : IfcId.Null;

        var SetPointValue = setPointValue.IsNull ? _nullIfcIdEntry : new(DataEntry.Value, setPointValue);
        var UpperBoundValue = upperBoundValue.IsNull ? _nullIfcIdEntry : new(DataEntry.Value, upperBoundValue);
        var LowerBoundValue = lowerBoundValue.IsNull ? _nullIfcIdEntry : new(DataEntry.Value, lowerBoundValue);

        // As with doubles, members without a value are skipped when units are gathered, so they
        // cannot cause the distinct-unit exception.
        var units = values.Values
            .Where(v => v.HasValue)
            .Select(x => GetUnitId(db, x.DefinedType.ToMeasureType(), unitTable, exportConversion, x.Unit))
            .Distinct().ToArray();

        Entry<IfcId> unitEntry = units.Length == 0
            ? _nullIfcIdEntry
            : units.Length == 1
            ? units[0]
            : throw new System.Exception("Distinct Unit not allowed in IfcPropertyBoundedValue.");

        var propIfc = IfcPropertyBoundedValue.Spawn(db,
            name,
            _nullIfcIdEntry,
            SetPointValue,
            UpperBoundValue,
            unitEntry,
            LowerBoundValue);
        return propIfc.IfcId;
    }

    /// <summary>
    /// Integer list export. Every member is exported in order, and a single shared unit, or none,
    /// is required across the members with values.
    /// </summary>
    public static IfcId ConvertPropertyListValue(IfcDatabase db, Units.UnitTable unitTable, Dictionary<Unit, IfcId> exportConversion, PropertyList<IntegerProperty> values, Entry<IfcId> name)
    {
        if (!values.HasValue)
        {
            var nomNull = IfcPropertyListValue.Spawn(db,
               name,
               _nullIfcIdEntry,
               new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null),
               _nullIfcIdEntry);
            return nomNull.IfcId;
        }

        var actualValues = values.Values
            .Select(x => ExportIfcValue(db, x))
            .ToArray();

        var ListValues = new ReadOnlyCollection<IfcId>(actualValues);
        var ListIfcValues = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, ListValues);


        var units = values.Values
            .Where(v => v.HasValue)
            .Select(x => GetUnitId(db, x.DefinedType.ToMeasureType(), unitTable, exportConversion, x.Unit))
            .Distinct().ToArray();

        // Mixing integer members whose units resolve to different entries throws rather than
        // picking one of them.
        Entry<IfcId> unitEntry = units.Length == 0
            ? _nullIfcIdEntry
            : units.Length == 1
            ? units[0]
            : throw new System.Exception("Distinct Unit not allowed in IfcPropertyListValue.");

        var propIfc = IfcPropertyListValue.Spawn(db,
            name,
            _nullIfcIdEntry,
            ListIfcValues,
            unitEntry);
        return propIfc.IfcId;
    }

    #endregion

    #region String

    /// <summary>
    /// Strings carry no unit, so both the early-return path and the normal path leave the unit slot
    /// null.
    /// </summary>
    public static IfcId ConvertPropertySingleValue(IfcDatabase db, StringProperty value, Entry<IfcId> name)
    {
        if (!value.HasValue)
        {
            var nominalValue = IfcPropertySingleValue.Spawn(db,
                name,
                _nullIfcIdEntry,
                _nullIfcIdEntry,
                _nullIfcIdEntry);
            return nominalValue.IfcId;
        }

        IfcId nullablenominalValue = ExportIfcValue(db, value);
        var NominalValue = nullablenominalValue.IsNull ? _nullIfcIdEntry : new(DataEntry.Value, nullablenominalValue);

        var propIfc = IfcPropertySingleValue.Spawn(db,
            name,
            _nullIfcIdEntry,
            NominalValue,
            _nullIfcIdEntry);
        return propIfc.IfcId;
    }

    /// <summary>
    /// Emits the string as a one-element enumeration. Instead of going through ExportIfcValue, it
    /// always wraps the text in an ObteviaString inside an IfcLabel.
    /// </summary>
    public static IfcId ConvertPropertyEnumeratedValue(IfcDatabase db, StringProperty value, Entry<IfcId> name)
    {
        if (!value.HasValue)
        {
            // An absent string gives a null enumeration list rather than a list holding a null
            // label.
            var nomNull = IfcPropertyEnumeratedValue.Spawn(db,
               name,
               _nullIfcIdEntry,
               new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null),
               _nullIfcIdEntry);
            return nomNull.IfcId;
        }


        // The list always holds exactly one label, built from value.Value.
        var actualValues = new IfcId[1]
        {
            IfcLabel.Spawn(db, ObteviaString.Spawn(db, value.Value).IfcId).IfcId
        };

        var ListValues = new ReadOnlyCollection<IfcId>(actualValues);
        var ListIfcValues = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, ListValues);


        // The trailing slot is null, so the enumeration is written without a reference to an
        // enumeration definition.
        var propIfc = IfcPropertyEnumeratedValue.Spawn(db,
            name,
            _nullIfcIdEntry,
            ListIfcValues,
            _nullIfcIdEntry);
        return propIfc.IfcId;
    }

    /// <summary>
    /// String bounded value, using the same 0, 1, 2 positional mapping as the numeric versions.
    /// There is no unit check, and the unit slot is always null.
    /// </summary>
    public static IfcId ConvertPropertyBoundedValue(IfcDatabase db, PropertyList<StringProperty> values, Entry<IfcId> name)
    {
        if (!values.HasValue)
        {
            var nomNull = IfcPropertyBoundedValue.Spawn(db,
               name,
               _nullIfcIdEntry,
                _nullIfcIdEntry,
                _nullIfcIdEntry,
                _nullIfcIdEntry,
                _nullIfcIdEntry);
            return nomNull.IfcId;
        }

        IfcId setPointValue = values.Values.Count > 0 ? ExportIfcValue(db, values.Values[0]) : IfcId.Null;
        IfcId upperBoundValue = values.Values.Count > 1 ? ExportIfcValue(db, values.Values[1]) : IfcId.Null;
        IfcId lowerBoundValue = values.Values.Count > 2 ? ExportIfcValue(db, values.Values[2]) : IfcId.Null;

        var SetPointValue = setPointValue.IsNull ? _nullIfcIdEntry : new(DataEntry.Value, setPointValue);
        var UpperBoundValue = upperBoundValue.IsNull ? _nullIfcIdEntry : new(DataEntry.Value, upperBoundValue);
        var LowerBoundValue = lowerBoundValue.IsNull ? _nullIfcIdEntry : new(DataEntry.Value, lowerBoundValue);

        var propIfc = IfcPropertyBoundedValue.Spawn(db,
            name,
            _nullIfcIdEntry,
            SetPointValue,
            UpperBoundValue,
            _nullIfcIdEntry,
            LowerBoundValue);
        return propIfc.IfcId;
    }

    /// <summary>
    /// String list export. Members are exported in order and no unit is ever attached.
    /// </summary>
    public static IfcId ConvertPropertyListValue(IfcDatabase db, PropertyList<StringProperty> values, Entry<IfcId> name)
    {
        if (!values.HasValue)
        {
            var nomNull = IfcPropertyListValue.Spawn(db,
               name,
               _nullIfcIdEntry,
               new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null),
               _nullIfcIdEntry);
            return nomNull.IfcId;
        }

        var actualValues = values.Values
            .Select(x => ExportIfcValue(db, x))
            .ToArray();

        var ListValues = new ReadOnlyCollection<IfcId>(actualValues);
        var ListIfcValues = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, ListValues);

        var propIfc = IfcPropertyListValue.Spawn(db,
            name,
            _nullIfcIdEntry,
            ListIfcValues,
            _nullIfcIdEntry);
        return propIfc.IfcId;
    }

    #endregion

    #region Select

    /// <summary>
    /// Dispatches on Bucket and casts Data to the matching property type. toDefault and units are
    /// forwarded only to the double and integer exports. Every caller in this file uses the
    /// defaults (false and null). A bucket with no arm throws NotImplementedException carrying the
    /// bucket name.
    /// </summary>
    private static IfcId ExportIfcValue(IfcDatabase db, SelectProperty value, bool toDefault = false, Units.UnitTable units = null)
    {
        // An empty select short-circuits to IfcId.Null before any cast, so Data is only read when
        // a value is present.
        if (!value.HasValue) return IfcId.Null;
        IfcId nominalValue = value.Bucket switch
        {
            BucketEnum.Boolean => ExportIfcValue(db, (BooleanProperty)value.Data),
            BucketEnum.Double => ExportIfcValue(db, (DoubleProperty)value.Data, toDefault, units),
            BucketEnum.Integer => ExportIfcValue(db, (IntegerProperty)value.Data, toDefault, units),
            BucketEnum.Logical => ExportIfcValue(db, (LogicalProperty)value.Data),
            BucketEnum.ComplexNumber => ExportIfcValue(db, (ComplexNumberProperty)value.Data),
            BucketEnum.CompoundPlaneAngle => ExportIfcValue(db, (CompoundPlaneAngleProperty)value.Data),
            BucketEnum.String => ExportIfcValue(db, (StringProperty)value.Data),
            _ => throw new System.NotImplementedException(value.Bucket.ToString()),
        };
        return nominalValue;
    }

    /// <summary>
    /// Picks a unit by the runtime type of Data rather than by Bucket. Only double and integer data
    /// resolve a unit, and every other type, as well as an empty select, yields _nullIfcIdEntry.
    /// </summary>
    private static Entry<IfcId> ExportUnitId(IfcDatabase db, Units.UnitTable unitTable, Dictionary<Unit, IfcId> exportConversion, SelectProperty value)
    {
        if (!value.HasValue) return _nullIfcIdEntry;

        return value.Data switch
        {
            DoubleProperty x1 => GetUnitId(db, x1.DefinedType.ToMeasureType(), unitTable, exportConversion, x1.Unit),
            IntegerProperty x1 => GetUnitId(db, x1.DefinedType.ToMeasureType(), unitTable, exportConversion, x1.Unit),
            _ => _nullIfcIdEntry,
        };
    }

    /// <summary>
    /// Single value for a select property. The nominal value comes from the bucket dispatch and the
    /// unit from ExportUnitId, so non-numeric buckets get a null unit.
    /// </summary>
    public static IfcId ConvertPropertySingleValue(IfcDatabase db, Units.UnitTable unitTable, Dictionary<Unit, IfcId> exportConversion, SelectProperty value, Entry<IfcId> name)
    {
        if (!value.HasValue)
        {
            var nomNull = IfcPropertySingleValue.Spawn(db,
               name,
               _nullIfcIdEntry,
               _nullIfcIdEntry,
               _nullIfcIdEntry);
            return nomNull.IfcId;
        }

        // Called without toDefault or units, so numeric buckets are exported with the defaults of
        // the Select overload.
        IfcId nominalValue = ExportIfcValue(db, value);
        var NominalValue = nominalValue.IsNull ? _nullIfcIdEntry : new(DataEntry.Value, nominalValue);

        Entry<IfcId> unitEntry = ExportUnitId(db, unitTable, exportConversion, value);

        var propIfc = IfcPropertySingleValue.Spawn(db,
            name,
            _nullIfcIdEntry,
            NominalValue,
            unitEntry);
        return propIfc.IfcId;
    }

    /// <summary>
    /// Select bounded value with the same positional mapping. Units are gathered through
    /// ExportUnitId.
    /// </summary>
    public static IfcId ConvertPropertyBoundedValue(IfcDatabase db, Units.UnitTable unitTable, Dictionary<Unit, IfcId> exportConversion, PropertyList<SelectProperty> values, Entry<IfcId> name)
    {
        if (!values.HasValue)
        {
            var nomNull = IfcPropertyBoundedValue.Spawn(db,
               name,
               _nullIfcIdEntry,
               _nullIfcIdEntry,
               _nullIfcIdEntry,
               _nullIfcIdEntry,
               _nullIfcIdEntry);
            return nomNull.IfcId;
        }

        IfcId setPointValue = values.Values.Count > 0 ? ExportIfcValue(db, values.Values[0]) : IfcId.Null;
        IfcId upperBoundValue = values.Values.Count > 1 ? ExportIfcValue(db, values.Values[1]) : IfcId.Null;
        IfcId lowerBoundValue = values.Values.Count > 2 ? ExportIfcValue(db, values.Values[2]) : IfcId.Null;

        var SetPointValue = setPointValue.IsNull ? _nullIfcIdEntry : new(DataEntry.Value, setPointValue);
        var UpperBoundValue = upperBoundValue.IsNull ? _nullIfcIdEntry : new(DataEntry.Value, upperBoundValue);
        var LowerBoundValue = lowerBoundValue.IsNull ? _nullIfcIdEntry : new(DataEntry.Value, lowerBoundValue);

        // Members whose data is neither double nor integer still add _nullIfcIdEntry here. That
        // entry takes part in the distinct count next to any numeric units.
        var units = values.Values
            .Where(v => v.HasValue)
            .Select(x => ExportUnitId(db, unitTable, exportConversion, x))
            .Distinct().ToArray();

        // For example, a set point in one unit and an upper bound whose unit resolves to a
        // different entry give two distinct units, and the call throws.
        Entry<IfcId> unitEntry = units.Length == 0
            ? _nullIfcIdEntry
            : units.Length == 1
            ? units[0]
            : throw new System.Exception("Distinct Unit not allowed in IfcPropertyBoundedValue.");

        var propIfc = IfcPropertyBoundedValue.Spawn(db,
            name,
            _nullIfcIdEntry,
            SetPointValue,
            UpperBoundValue,
            unitEntry,
            LowerBoundValue);
        return propIfc.IfcId;
    }

    /// <summary>
    /// Select list export. Mixed buckets are allowed in the values, but the units gathered from
    /// members with values must collapse to at most one entry.
    /// </summary>
    public static IfcId ConvertPropertyListValue(IfcDatabase db, Units.UnitTable unitTable, Dictionary<Unit, IfcId> exportConversion, PropertyList<SelectProperty> values, Entry<IfcId> name)
    {
        if (!values.HasValue)
        {
            var nomNull = IfcPropertyListValue.Spawn(db,
               name,
               _nullIfcIdEntry,
               new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null),
               _nullIfcIdEntry);
            return nomNull.IfcId;
        }

        // Each member passes through the bucket dispatch, so an empty member becomes IfcId.Null
        // inside the list.
        var actualValues = values.Values
            .Select(x => ExportIfcValue(db, x))
            .ToArray();

        var ListValues = new ReadOnlyCollection<IfcId>(actualValues);
        var ListIfcValues = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, ListValues);


        var units = values.Values
            .Where(v => v.HasValue)
            .Select(x => ExportUnitId(db, unitTable, exportConversion, x))
            .Distinct().ToArray();

        Entry<IfcId> unitEntry = units.Length == 0
            ? _nullIfcIdEntry
            : units.Length == 1
            ? units[0]
            : throw new System.Exception("Distinct Unit not allowed in IfcPropertyListValue.");

        var propIfc = IfcPropertyListValue.Spawn(db,
            name,
            _nullIfcIdEntry,
            ListIfcValues,
            unitEntry);
        return propIfc.IfcId;
    }

    #endregion

    /// <summary>
    /// Returns the instance-to-type map together with the category map. The order is fixed:
    /// BuildInstanceToType needs the initial category map, and the cleanup needs both maps. Nothing
    /// is kept from the cleanup call, so the returned prec is the same typeToInfo dictionary that
    /// was passed to it.
    /// </summary>
    public static (Dictionary<QGuid, QGuid> instance, Dictionary<QGuid, MicroIfcTools.FullCategoryInfo> prec) BuildPrecursors(IfcDatabase db)
    {
        // Build an initial mapping from type identifiers to precursors.
        var typeToInfo = BuildCategoryMap(db);

        // Build a mapping from all instance and type identifiers to type identifiers.
        var instance = BuildInstanceToType(db, typeToInfo);

        // Simplify category maps so that precursors refer to other types and not instances.
        MicroIfcTools.CleanUpCategoryMap(instance, typeToInfo);

        // Return both maps.
        return (instance, typeToInfo);
    }
}
