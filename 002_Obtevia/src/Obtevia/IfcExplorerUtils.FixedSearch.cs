/*
 * Resolves a list of fixed search items against one or more models and returns one filter result
 * per distinct filter value and type, each holding the matching product references. For each item,
 * SearchOnFixed dispatches on the FilterType string to a category, model, material,
 * classification, location, type, name, parents, description, range or property search. Each
 * branch gathers matches across all models into a fresh FilterInfo, honouring each model's scope
 * filter. Items whose search finds nothing are dropped. Results that share a value and type are
 * then merged into a single entry.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.ProductPredicates;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Runtime;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;

namespace Obtevia
{ 
  public static partial class IfcExplorerUtils
  {
    /// <param name="equalsOnly">Equals-only search</param>      
    public static async Task<List<FilterInfo>> SearchOnFixed(List<FixedSearchItem> fixedSearchItems, IEnumerable<Model> models, ScopeFilters scopeFilters, bool equalsOnly = true)
    {
      // Holds only the items that produced matches, plus whatever the range search appends
      // directly.
      List<FilterInfo> fixedItems = new();

      foreach (var item in fixedSearchItems)
      {
        // Each item gets its own result, so two identical items produce two entries here until the
        // final grouping merges them.
        var tempStr = new FilterInfo
        {
          FilterType = item.FilterType,
          FilterValue = item.FilterValue,
          ProductRefs = new List<ModelProductReference>()
        };

        if (item.FilterType == "QCategory")
        {
          // Spaces are stripped and "Ifc" is prefixed, so "Wall Standard Case" becomes
          // IfcWallStandardCase; Enum.Parse is case-sensitive here and throws if no enum member
          // matches.
          var objDef = (IfcObjectDefinitionEnum)Enum.Parse(typeof(IfcObjectDefinitionEnum), "Ifc" + Regex.Replace(item.FilterValue, " ", string.Empty));
          foreach (var model in models)
          {
            var declTable = await model.GetDeclarationTable();
            var scopeFilter = scopeFilters.GetScopeFilter(model);
            tempStr.ProductRefs.AddRange(declTable.GetAllEntitiesOfType(objDef, scopeFilter).Select(g => new ModelProductReference(model, g)));
          }
        }
        else if (item.FilterType == "Q_Model")
        {
          // The nested search returns per-model results; only their product references are
          // flattened into this item's single result.
          List<FilterInfo> results = await SearchInModels(models, item.FilterValue, scopeFilters);
          tempStr.ProductRefs.AddRange(results.SelectMany(af => af.ProductRefs));
        }
        else if (item.FilterType == "Q_Material")
        {
          List<FilterInfo> results = await SearchInMaterials(item.FilterValue, models, scopeFilters, equalsOnly);
          tempStr.ProductRefs.AddRange(results.SelectMany(al => al.ProductRefs));
        }
        else if (item.FilterType == "Q_Classification")
        {
          List<FilterInfo> results = await SearchInClassifications(item.FilterValue, models, scopeFilters, false);
          tempStr.ProductRefs.AddRange(results.SelectMany(l => l.ProductRefs));
        }
        else if (item.FilterType == "Q_Location" || item.FilterType == "Q_Floors" || item.FilterType == "Q_Buildings")
        {
          // A single set is shared by every model, so buildings found in an earlier model still
          // count as results when later models are checked.
          var results = new HashSet<FilterInfo>();
          foreach (var model in models)
          {
            if (item.FilterType == "Q_Buildings" || item.FilterType == "Q_Location")
            {
              await SearchBuildings(item.FilterValue, results, model, scopeFilters.GetScopeFilter(model), await model.GetPropertyTable(), await model.GetDeclarationTable(), await model.GetRelationTable());
            }

            // For Q_Buildings, floors are searched only while nothing has been found yet; for
            // example, if model A has no matching building, its floors are searched instead.
            // Q_Floors and Q_Location always search floors, and Q_Location also searches
            // buildings.
            if (results.IsNullOrEmpty() || item.FilterType == "Q_Floors" || item.FilterType == "Q_Location")
            {
              SearchFloors(item.FilterValue, results, model, scopeFilters.GetScopeFilter(model), await model.GetPropertyTable(), await model.GetDeclarationTable(), await model.GetRelationTable());
            }
          }
          tempStr.ProductRefs.AddRange(results.SelectMany(it => it.ProductRefs));
        }
        else if (item.FilterType == "QType")
        {
          var results = new List<FilterInfo>();
          await SearchForTypes(models, scopeFilters, results, item.FilterValue, equalsOnly);
          tempStr.ProductRefs.AddRange(results.SelectMany(it => it.ProductRefs));
        }
        else if (item.FilterType == "Name")
        {
          foreach (var model in models)
          {
            var propTable = await model.GetPropertyTable();
            var scopeFilter = scopeFilters.GetScopeFilter(model);
            // Keeps entries whose property path is Name; with equalsOnly the value must match
            // exactly, otherwise containing it is enough, both ignoring case.
            tempStr.ProductRefs.AddRange(propTable.CompactStringProperties.GetEnumerator(scopeFilter)
              .Where(trio => trio.Item2 == new FullPropertyPathId(EntityPropertyPathEnum.Name) &&
                  (equalsOnly ? trio.Item3.ToString().Equals(item.FilterValue, StringComparison.OrdinalIgnoreCase) :
                  trio.Item3.ToString().Contains(item.FilterValue, StringComparison.OrdinalIgnoreCase)))
              .Select(trio => new ModelProductReference(model, trio.Item1)));
          }
        }
        else if (item.FilterType == "Q_Parents")
        {
          // The parent overview is rebuilt from all models for each Q_Parents item.
          var parentOverview = await GetParentOverview(models);
          List<FilterInfo> results = await SearchInParents(item.FilterValue, parentOverview, scopeFilters);
          tempStr.ProductRefs.AddRange(results.SelectMany(res => res.ProductRefs).ToList());
        }
        else if (item.FilterType == "Q_Description")
        {
          foreach (var model in models)
          {
            var propTable = await model.GetPropertyTable();
            var scopeFilter = scopeFilters.GetScopeFilter(model);
            // Works like the Name branch but reads the non-compact string properties and matches
            // on the Description path.
            tempStr.ProductRefs.AddRange(propTable.StringProperties.GetEnumerator(scopeFilter)
              .Where(trio => trio.Item2 == new FullPropertyPathId(EntityPropertyPathEnum.Description) &&
                  (equalsOnly ? trio.Item3.ToString().Equals(item.FilterValue, StringComparison.OrdinalIgnoreCase) :
                  trio.Item3.ToString().Contains(item.FilterValue, StringComparison.OrdinalIgnoreCase)))
              .Select(trio => new ModelProductReference(model, trio.Item1)));
          }
        }
        else if (item.RangeProp)
        {
          // The range search adds its own results to fixedItems, so tempStr stays empty here and
          // is skipped by the check below.
          await DoFixedRangeSearch(models, fixedItems, item);
        }
        else
        {
          await FixedSearchInPropertyTable(models, item, tempStr, equalsOnly);
        }

        // Leaves out items that matched nothing, so they never show up in the output as empty
        // filters.
        if (!tempStr.ProductRefs.IsNullOrEmpty())
        {
          fixedItems.Add(tempStr);
        }
      }
      // Groups by value and type, concatenating product references without removing duplicates;
      // Unit and FppId are taken from the first entry in each group.
      return fixedItems.GroupBy<FilterInfo, (string FilterValue, string FilterType)>(f => (f.FilterValue, f.FilterType))
        .Select(grp => new FilterInfo { FilterType = grp.Key.FilterType, FilterValue = grp.Key.FilterValue, Unit = grp.First().Unit, FppId = grp.First().FppId, ProductRefs = grp.SelectMany(g => g.ProductRefs).ToList() })
        .ToList();
    }
  }
}
