/*
 * Builds a tree of spatial locations for the session. For each versioned model, it collects the
 * in-scope buildings and storeys, attaches each storey that has a readable elevation to its parent
 * building, and then drops that model's buildings left without storeys. Buildings from all models
 * share one dictionary keyed by (model, GUID), so the same building GUID in two models stays
 * separate. When exactly one building remains, its storeys are returned as the root list instead
 * of a one-element list of buildings.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Obtevia.MicroIfc;

namespace Obtevia;

public static class SpatialLocationTools
{
    /// <summary>
    /// Null messages are ignored, so callers can pass optional text; the ?. call skips logging when
    /// LogWarning yields null.
    /// </summary>
    private static void HandleWarning(string? message)
    {
        if (message is null)
            return;
        QLog.LogWarning()?.Message(message);
    }

    public static async Task<List<SpatialLocation>> SpawnList(ScopeFilters scopeFilters)
    {
        using var namedScope = QLog.NamedScope(QLogArea.Calc, "SpatialLocationTools.SpawnList()");

        Dictionary<(Model, QGuid), SpatialLocation> buildings = new();

        // look into each model for buildings ...
        foreach (var (versionedModel, _) in Session.VersionedModels)
        {
            var model = versionedModel.Model;
            var declarations = await model.GetDeclarationTable();
            var relations = await model.GetRelationTable();
            var properties = await model.GetPropertyTable();

            ScopeFilter scopeFilter = scopeFilters.GetScopeFilter(model);

            QGuid[] allFloors = declarations.GetAllEntitiesOfType(
                IfcObjectDefinitionEnum.IfcBuildingStorey, scopeFilter
            ).ToArray();

            QGuid[] buildingsInModel =
                declarations.GetAllEntitiesOfType(IfcObjectDefinitionEnum.IfcBuilding, scopeFilter).ToArray();

            // A model needs both storeys and buildings in scope; if either is missing, the model
            // contributes nothing.
            if (allFloors.Length > 0 && buildingsInModel.Length > 0)
            {
                // Actually register the found floors as children of their respective buildings,
                // so now we can return a list of root-level SpatialLocation instances:
                foreach (var building in buildingsInModel)
                {
                    var key = (model, building);
                    // A duplicate key only logs a warning, and the assignment below then replaces
                    // the earlier entry.
                    if (buildings.ContainsKey(key))
                        HandleWarning($"SpatialLocationHandler.cs: _buildings already contains {model}, {building}");
                        
                    buildings[(model, building)] = new SpatialLocation
                    {
                        Model = model,
                        Guid = building,
                        Name = IfcQueryUtils.GetBuildingName(scopeFilter, building, declarations, relations, properties),
                        Children = new(),
                        SectionHeight = double.MaxValue
                    };
                }

                foreach (var floor in allFloors)
                {
                    // A storey is skipped with a warning if its parent is invalid, is not
                    // declared, or is not among the buildings registered above, for example a
                    // parent that is out of scope.
                    var parent = relations.GetParent(floor, scopeFilter);
                    if (!parent.IsValid || !declarations.TryGet(parent, out _))
                    {
                        HandleWarning($"SpatialLocationHandler.cs: floor {floor} has no related building.");
                        continue;
                    }

                    var key = (model, parent);
                    if (!buildings.TryGetValue(key, out var buildingLocation))
                    {
                        HandleWarning($"SpatialLocationHandler.cs: floor {floor} has related building {parent} which is not in buildings.");
                        continue;
                    }

                    // double.MinValue marks that no elevation was found, and such storeys get no
                    // child location.
                    double heightGeoUnits = double.MinValue;
                    if (properties.DoubleProperties.TryGetValue(floor,
                            new FullPropertyPathId(EntityPropertyPathEnum.IfcBuildingStorey_GlobalElevation),
                            out var floorElevation))
                    {
                        double ge = floorElevation.Value;
                        // HeightAboveGround is optional and defaults to 0. For example, a
                        // GlobalElevation of 3000 with a HeightAboveGround of 500 gives 3500 geo
                        // units.
                        double heighOverGroundGeoUnits = 0;
                        if (properties.DoubleProperties.TryGetValue(parent,
                                new FullPropertyPathId(EntityPropertyPathEnum.IfcBuilding_HeightAboveGround),
                                out var heightOverGround))
                            heighOverGroundGeoUnits = heightOverGround.Value;

                        heightGeoUnits = heighOverGroundGeoUnits + ge;
                    }

                    if (heightGeoUnits != double.MinValue)
                    {
                        // Converts to meters by adding the model's global z translation and
                        // dividing by OneMeter, then adds 1.25. For example, 3500 with translation
                        // 0 and OneMeter 1000 gives 3.5 + 1.25 = 4.75.
                        GeometryTable geometry = await model.GetGeometry();
                        // apply translation and scaling ...
                        double sectionHeight =
                            (heightGeoUnits + geometry.GlobalTranslation.z) / geometry.OneMeter + 1.25;
                        // ... to create a new level for the building.
                        SpatialLocation newLocation = new()
                        {
                            Guid = floor,
                            Model = model,
                            Name = properties.GetName(floor),
                            Children = null,
                            SectionHeight = sectionHeight
                        };
                        // Building Children lists are created non-null when registered, while
                        // storeys get null Children as leaves.
                        buildingLocation.Children.Add(newLocation);
                    }
                }

                // remove buildings without any associated floor:
                foreach (var building in buildingsInModel)
                {
                    // Only this model's buildings are checked, so entries kept from earlier models
                    // are left untouched.
                    var key = (model, building);
                    if (buildings.TryGetValue(key, out var buildingLocation))
                    {
                        if (buildingLocation.Children == null || buildingLocation.Children.Count == 0)
                        {
                            buildings.Remove(key);
                        }
                    }
                }
            }
        } // next model ...

        // With zero or several buildings, the buildings themselves are the roots, and the result
        // may be an empty list.
        if (buildings.Values.Count == 1)
        {
            return buildings.Values.First().Children;
        }
        else
        {
            return buildings.Values.ToList();
        }
    }


    public static IAsyncValue<List<SpatialLocation>> GetData(ScopeFilters scopeFilters)
    {
        // SpawnList is not awaited here; a lambda capturing scopeFilters is handed to AsyncValues
        // as the generator.
        return AsyncValues.CreateFromGenerator(async () => await SpawnList(scopeFilters));
    }
}
