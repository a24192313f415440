/*
 * Gathers, for every model, the property values in its search data under the name of each grouping
 * key, and merges them into one caller-supplied dictionary keyed by that name. It then adds a
 * "QCategory" entry listing enum member names. Every typed property collection in the model's
 * SearchPropData goes through the same GroupBy/Select projection into (name, list of value
 * strings) pairs. These pairs are gathered in a local list and then merged. The dictionary is
 * filled in place, so values from all models and all property kinds build up in the same lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;

namespace Obtevia
{
  public static partial class IfcExplorerUtils
  {
    /// <summary>
    /// Preconditions: propData must hold an entry for each model in models, or the indexer throws
    /// KeyNotFoundException. valsPerFilterType must not already contain "QCategory", because the
    /// final Add throws ArgumentException on a duplicate key. Entries already present under other
    /// names are kept, and new values are appended to them.
    /// </summary>
    private static async System.Threading.Tasks.Task GetValuesPerFilterType(
      IEnumerable<Model> models,
      Dictionary<string, List<string>> valsPerFilterType,
      Dictionary<Model, SearchPropData> propData
    )
    {
      // Each model is handled on its own. Its pairs are collected in a fresh data list and merged
      // into the dictionary before the next model starts.
      foreach (var model in models)
      {
        var modelPropData = propData[model];

        // Convert the properties (which are in respective tuple) into just the set of visible property values
        // This also handles the fact that these sets are `IEnumerable<(,)>` rather than enumerables of tuple grouping

        var data = new List<(string, List<string>)>();

        // Each element is a pair whose Item1 is the grouping key and whose Item2 holds pairs
        // carrying the value in their own Item2. Grouping by Item1 and flattening gives one list
        // of ToString results per distinct key. For example, two elements with the same key
        // holding values 3 and 5 yield a single pair (name, ["3", "5"]). Values are neither
        // deduplicated nor sorted.
        data.AddRange(
          modelPropData.StringPropertiesGroupedByPath
            .GroupBy(duo => duo.Item1)
            .Select(
              grp =>
                (
                  grp.Key.Name(),
                  grp.SelectMany(duo => duo.Item2)
                    .Select(duo => duo.Item2.ToString())
                    .ToList()
                )
            )
        );

        // This uses the same projection as above. Distinct keys whose Name() results coincide
        // produce separate pairs here, and those pairs are merged under one name in the loop
        // below.
        data.AddRange(
          modelPropData.CompactStringPropertiesGroupedByPath
            .GroupBy(duo => duo.Item1)
            .Select(
              grp =>
                (
                  grp.Key.Name(),
                  grp.SelectMany(duo => duo.Item2)
                    .Select(duo => duo.Item2.ToString())
                    .ToList()
                )
            )
        );

        data.AddRange(
          modelPropData.ComplexNumberPropertiesGroupedByPath
            .GroupBy(duo => duo.Item1)
            .Select(
              grp =>
                (
                  grp.Key.Name(),
                  grp.SelectMany(duo => duo.Item2)
                    .Select(duo => duo.Item2.ToString())
                    .ToList()
                )
            )
        );

        data.AddRange(
          modelPropData.CompoundPlaneAnglePropertiesGroupedByPath
            .GroupBy(duo => duo.Item1)
            .Select(
              grp =>
                (
                  grp.Key.Name(),
                  grp.SelectMany(duo => duo.Item2)
                    .Select(duo => duo.Item2.ToString())
                    .ToList()
                )
            )
        );

        data.AddRange(
          modelPropData.BoolListPropertiesGroupedByPath
            .GroupBy(duo => duo.Item1)
            .Select(
              grp =>
                (
                  grp.Key.Name(),
                  grp.SelectMany(duo => duo.Item2)
                    .Select(duo => duo.Item2.ToString())
                    .ToList()
                )
            )
        );

        data.AddRange(
          modelPropData.BoolPropertiesGroupedByPath
            .GroupBy(duo => duo.Item1)
            .Select(
              grp =>
                (
                  grp.Key.Name(),
                  grp.SelectMany(duo => duo.Item2)
                    .Select(duo => duo.Item2.ToString())
                    .ToList()
                )
            )
        );

        data.AddRange(
          modelPropData.CompoundPlaneAnglePropertiesGroupedByPath
            .GroupBy(duo => duo.Item1)
            .Select(
              grp =>
                (
                  grp.Key.Name(),
                  grp.SelectMany(duo => duo.Item2)
                    .Select(duo => duo.Item2.ToString())
                    .ToList()
                )
            )
        );

        data.AddRange(
          modelPropData.DoubleListPropertiesGroupedByPath
            .GroupBy(duo => duo.Item1)
            .Select(
              grp =>
                (
                  grp.Key.Name(),
                  grp.SelectMany(duo => duo.Item2)
                    .Select(duo => duo.Item2.ToString())
                    .ToList()
                )
            )
        );

        data.AddRange(
          modelPropData.DoublePropertiesGroupedByPath
            .GroupBy(duo => duo.Item1)
            .Select(
              grp =>
                (
                  grp.Key.Name(),
                  grp.SelectMany(duo => duo.Item2)
                    .Select(duo => duo.Item2.ToString())
                    .ToList()
                )
            )
        );

        // int types

        data.AddRange(
          modelPropData.IntListPropertiesGroupedByPath
            .GroupBy(duo => duo.Item1)
            .Select(
              grp =>
                (
                  grp.Key.Name(),
                  grp.SelectMany(duo => duo.Item2)
                    .Select(duo => duo.Item2.ToString())
                    .ToList()
                )
            )
        );

        data.AddRange(
          modelPropData.IntPropertiesGroupedByPath
            .GroupBy(duo => duo.Item1)
            .Select(
              grp =>
                (
                  grp.Key.Name(),
                  grp.SelectMany(duo => duo.Item2)
                    .Select(duo => duo.Item2.ToString())
                    .ToList()
                )
            )
        );

        // miscellaneous

        data.AddRange(
          modelPropData.LogicalPropertiesGroupedByPath
            .GroupBy(duo => duo.Item1)
            .Select(
              grp =>
                (
                  grp.Key.Name(),
                  grp.SelectMany(duo => duo.Item2)
                    .Select(duo => duo.Item2.ToString())
                    .ToList()
                )
            )
        );

        data.AddRange(
          modelPropData.SelectListPropertiesGroupedByPath
            .GroupBy(duo => duo.Item1)
            .Select(
              grp =>
                (
                  grp.Key.Name(),
                  grp.SelectMany(duo => duo.Item2)
                    .Select(duo => duo.Item2.ToString())
                    .ToList()
                )
            )
        );

        data.AddRange(
          modelPropData.SelectPropertiesGroupedByPath
            .GroupBy(duo => duo.Item1)
            .Select(
              grp =>
                (
                  grp.Key.Name(),
                  grp.SelectMany(duo => duo.Item2)
                    .Select(duo => duo.Item2.ToString())
                    .ToList()
                )
            )
        );

        // This is the last projection. Afterwards data holds this model's pairs in the order the
        // collections were added, and that order is the order in which their values are appended
        // to each dictionary list.
        data.AddRange(
          modelPropData.StringListPropertiesGroupedByPath
            .GroupBy(duo => duo.Item1)
            .Select(
              grp =>
                (
                  grp.Key.Name(),
                  grp.SelectMany(duo => duo.Item2)
                    .Select(duo => duo.Item2.ToString())
                    .ToList()
                )
            )
        );

        // Pairs are merged by name. For example, if the first pair is ("Material", ["Steel"]) and
        // a later one, from this or another model, is ("Material", ["Concrete"]), the dictionary
        // ends with "Material" mapped to ["Steel", "Concrete"].
        foreach (var duo in data)
        {
          if (valsPerFilterType.ContainsKey(duo.Item1))
          {
            valsPerFilterType[duo.Item1].AddRange(duo.Item2);
          }
          else
          {
            // The list from data is stored itself rather than copied, so later pairs with the same
            // name append into it. Each such list was just created by ToList and is referenced
            // nowhere else in this method.
            valsPerFilterType.Add(duo.Item1, duo.Item2);
          }
        }
      }

      var vals = new List<string>();
      // Every member of IfcObjectDefinitionEnum is checked in declaration order, as Enum.GetValues
      // returns them.
      foreach(var o in Enum.GetValues(typeof(IfcObjectDefinitionEnum)).Cast<IfcObjectDefinitionEnum>())
      {
        // A member is kept only when the ObjectId built from it reports IsOfType for
        // IfcElementType. Its enum name, not its numeric value, is what goes into the list.
        if (new ObjectId(o).IsOfType(IfcObjectDefinitionEnum.IfcElementType))
        {
          vals.Add(o.ToString());
        }
      }
      // This is added once, after all models are merged, so model data is never appended to it.
      // Calling the method twice with the same dictionary fails at this line because Add rejects
      // the existing key.
      valsPerFilterType.Add("QCategory", vals);
    }
  }
}
