/*
 * Reads the parameters of Revit elements and records them as single-value properties in the
 * exporter's property diff tables. CreateInternalRevitPropertySets groups an element's visible,
 * named parameters by parameter group and then sends each parameter that has a value to a typed
 * associate helper, chosen by storage type. Each helper resolves a property path through
 * GetFullPropertyPathIdSingleValue, checks that the path's bucket matches the kind of value, and
 * imports the value into the matching diff collection. WriteAllParametersToCsv is separate: it
 * builds a sorted catalogue of the parameters found across the whole document.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

using Autodesk.Revit.DB;

using Obtevia;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;
using Obtevia.Units;

using NotIfc;


namespace RevitExportPlugin
{
  static class PropertyUtil
  {
    /// <summary>
    /// Gather all parameters in a SortedSet of csv lines.
    /// Parameter BuildinParameter,Name,StorageType,ParameterGroup,DataType
    /// </summary>
    public static SortedSet<string> WriteAllParametersToCsv(Document doc)
    {
      // Every element is tried against every BuiltInParameter value, so the work grows as elements
      // times enum members.
      var parameters = (BuiltInParameter[])Enum.GetValues(typeof(BuiltInParameter));
      var groups = (BuiltInParameterGroup[])Enum.GetValues(typeof(BuiltInParameterGroup));
      var allinstances = new SortedSet<string>();
      FilteredElementCollector collector = new FilteredElementCollector(doc);
      // Joining the type filter for false and true matches both instance and type elements, so the
      // collector covers every element.
      collector.WherePasses(new LogicalOrFilter(new ElementIsElementTypeFilter(false), new ElementIsElementTypeFilter(true)));

      foreach (Element element in collector) {
        foreach (BuiltInParameter bip in parameters) {
          // Any exception from the lookup or from formatting skips only that one parameter and
          // moves on to the next.
          try
          {
            Parameter para = element.get_Parameter(bip);
            if (para is null)
              continue;
            string line = string.Format("{0},{1},{2},{3},{4}", bip.ToString(), para.Definition.Name, para.StorageType.ToString(), para.Definition.ParameterGroup.ToString(), para.Definition.GetDataType().TypeId);
            // The SortedSet drops identical lines, so a parameter shared by many elements is
            // listed once.
            allinstances.Add(line);
          }
          catch
          {
          }
        }
      }
      return allinstances;
    }

    public static FullPropertyPathId GetFullPropertyPathIdSingleValue(string psetName, string propName, DefinedTypeEnum definedType)
    {
      // Only names with the "Pset_" prefix are looked up among known property sets. A null here
      // means no known definition applies.
      var psetInfo = psetName.StartsWith("Pset_") ? PsetInfo.GetPsetInfo(psetName).Item1 : null;
      FullPropertyPathId? propId = psetInfo != null ? NotIfc.MicroIfcTools.GetIfcPropertyDefinition(psetInfo, PropertyType.Single, definedType, psetName, propName) : null;
      // When a known definition matches, its id is reused instead of creating a new property.
      if (propId.HasValue)
      {
        return propId.Value;
      }

      // The fallback path has two segments, the set name and then the property name.
      var pathIds = new ReadOnlyCollection<string>(new string[] { psetName, propName });
      var prop = PropertyInfo.CreateRegular(pathIds, PropertyType.Single, default, definedType, DefinedToAtomicType.GetAtomicType(definedType), SupportEnum.Supported, FullPropertyPathId.Null);
      // The new regular property is registered as coming from Revit.
      return Obtevia.MicroIfc.FullPropertyPathId.OnImport(Obtevia.Source.Revit, prop);
    }

    public static void CreateInternalRevitPropertySets(Autodesk.Revit.DB.Element element, QGuid guid, IxnoMex exporter)
    {
      if (element == null)
        return;
      var parameterSet = element.Parameters;
      // An element with no parameters exports nothing.
      if (parameterSet.Size == 0)
        return;
      SortedDictionary<BuiltInParameterGroup, SortedDictionary<string, Parameter>> parameterDict =
        new SortedDictionary<BuiltInParameterGroup, SortedDictionary<string, Parameter>>();
      ParameterSetIterator parameterIterator = parameterSet.ForwardIterator();
      while (parameterIterator.MoveNext())
      {
        Parameter param = parameterIterator.Current as Parameter;
        if (param == null)
          continue;
        Definition definition = param.Definition;
        if (definition == null)
          continue;
        // Internal definitions marked not visible are skipped, so hidden built-in parameters are
        // not exported.
        if (definition is InternalDefinition internalDefinition && internalDefinition.Visible == false)
          continue;
        string paramName = definition.Name;
        if (string.IsNullOrWhiteSpace(paramName))
          continue;
        // Within a group, a name keeps its first parameter unless that one has no value. For
        // example, an empty "Mark" followed by a filled "Mark" keeps the filled one.
        BuiltInParameterGroup paramGroup = definition.ParameterGroup;
        // The inner map is created the first time a group is seen.
        if (!parameterDict.TryGetValue(paramGroup, out var pmap))
        {
          pmap = new SortedDictionary<string, Parameter>();
          parameterDict[paramGroup] = pmap;
        }
        if (pmap is null)
        {
          continue;
        }
        else if (!pmap.ContainsKey(paramName) || pmap[paramName].HasValue == false)
          pmap[paramName] = param;
      }
      // Both dictionaries are sorted, so groups come out in enum order and parameters in name
      // order within each group.
      foreach (var item in parameterDict)
      {
        // The property set name is the display label of the parameter group.
        var pset = LabelUtils.GetLabelFor(item.Key);
        foreach (var param in item.Value.Values)
        {
          if (!param.HasValue)
            continue;
          var definition = param.Definition;
          if (definition == null)
            continue;
          var propName = definition.Name;
          StorageType storageType = param.StorageType;
          switch (storageType)
          {
          case StorageType.None:
            continue;
          // An element reference is exported as its display text labelled IfcLabel. Invalid ids
          // produce no property.
          case StorageType.ElementId:
            var idValue = param.AsElementId();
            if (idValue != ElementId.InvalidElementId)
            {
              var refstr = param.AsValueString();
              associateStringBaseProperty(guid, pset, propName, refstr, DefinedTypeEnum.IfcLabel, exporter);
            }
            continue;
          case StorageType.String:
            var str = param.AsString();
            // A null string is not skipped; the helper records it as a no-value property.
            associateStringBaseProperty(guid, pset, propName, str, DefinedTypeEnum.IfcText, exporter);
            continue;
          case StorageType.Integer:
            var intValue = param.AsInteger();
            var strValue = param.AsValueString();
            // Yes/No parameters become booleans, where any nonzero integer is true. Integers with
            // an empty data type and display text are exported as labels. All other integers are
            // exported as plain integers.
            if (definition.GetDataType() == SpecTypeId.Boolean.YesNo)
              associateBooleanProperty(guid, pset, propName, intValue != 0, exporter);
            else if (definition.GetDataType().Empty() && strValue != null)
              associateStringBaseProperty(guid, pset, propName, strValue, DefinedTypeEnum.IfcLabel, exporter);
            else
              associateIntegerProperty(guid, pset, propName, intValue, exporter);
            continue;
          case StorageType.Double:
            var doubleValue = param.AsDouble();
            // The whole parameter is passed along so that its data type and unit can decide the
            // measure type and the conversion.
            associateRealProperty(guid, pset, propName, param, doubleValue, exporter);
            continue;
          default:
            continue;
          }
        }
      }
    }

    static void associateStringBaseProperty(QGuid guid, string psetName, string propName, string value, DefinedTypeEnum definedType, IxnoMex exporter)
    {
      // The resolved path decides whether the value goes to the compact or the full string table.
      // In both tables, a null value becomes NoValue.
      var fpId = GetFullPropertyPathIdSingleValue(psetName, propName, definedType);
      var bucket = fpId.Info.Bucket();
      switch (bucket)
      {
      case BucketEnum.CompactString:
        exporter.Properties.CompactStringDiffs.Import(guid, fpId, (value == null) ? CompactStringProperty.NoValue : CompactStringProperty.Decompose(value));
        break;
      case BucketEnum.String:
        exporter.Properties.StringDiffs.Import(guid, fpId, (value == null) ? StringProperty.NoValue : StringProperty.Create(definedType, value));
        break;
      default:
        // Only the two string buckets are accepted. Any other bucket means the path does not fit a
        // string value.
        throw new Exception("Expected BucketEnum.String or CompactString");
      }
    }

    static void associateBooleanProperty(QGuid guid, string psetName, string propName, bool value, IxnoMex exporter)
    {
      FullPropertyPathId fpId = GetFullPropertyPathIdSingleValue(psetName, propName, DefinedTypeEnum.IfcBoolean);
      var bucket = fpId.Info.Bucket();
      // A resolved path with a non-boolean bucket stops the export with an exception rather than
      // importing a mismatched value.
      if (bucket != BucketEnum.Boolean)
        throw new Exception("Expected BucketEnum.Boolean");
      exporter.Properties.BooleanDiffs.Import(guid, fpId, new BooleanProperty(value));
    }

    static void associateIntegerProperty(QGuid guid, string psetName, string propName, int value, IxnoMex exporter)
    {
      FullPropertyPathId fpId = GetFullPropertyPathIdSingleValue(psetName, propName, DefinedTypeEnum.IfcInteger);
      var bucket = fpId.Info.Bucket();
      if (bucket != BucketEnum.Integer)
        throw new Exception("Expected BucketEnum.Integer");
      // Integers are stored with the exporter's default unit for IfcInteger.
      exporter.Properties.IntegerDiffs.Import(guid, fpId, new IntegerProperty(DefinedTypeEnum.IfcInteger, value, exporter.Units.DefaultUnit(DefinedTypeEnum.IfcInteger)));
    }

    static void associateRealProperty(QGuid guid, string psetName, string propName, Parameter parameter, double value, IxnoMex exporter)
    {
      // Without a data type, no measure type can be derived, so the property is skipped.
      if (parameter == null || parameter.Definition == null || parameter.Definition.GetDataType() == null)
        return;
      MeasureType? measureType = UnitUtil.ToMeasureType(parameter.Definition.GetDataType());
      // A data type with no known measure mapping falls back to a length measure.
      DefinedTypeEnum definedType = measureType != null ? measureType.Value.ToDefinedTypeEnum() : DefinedTypeEnum.IfcLengthMeasure;
      Unit unit = UnitUtil.ToUnit(parameter.GetUnitTypeId());
      // When the unit id maps to no known unit, the value keeps Revit's internal units but is
      // labelled in meters.
      if (unit.IsNull)
        unit = new Unit(UnitName.Meter);
      else
        value = UnitUtils.ConvertFromInternalUnits(value, parameter.GetUnitTypeId());
      FullPropertyPathId fpId = GetFullPropertyPathIdSingleValue(psetName, propName, definedType);
      var bucket = fpId.Info.Bucket();
      // A double is imported only when the resolved path expects a double. Any other bucket
      // throws.
      if (bucket != BucketEnum.Double)
        throw new Exception("Expected BucketEnum.Double");
      // AsDouble returns Revit's internal units; a known unit got the value converted into it above,
      // so the value is passed in the unit it is labelled with.
      exporter.Properties.DoubleDiffs.Import(guid, fpId, new DoubleProperty(definedType, value, unit));
    }
  }
}
