/*
 * Builds readable titles for explorer tiles from the IFC types of the elements on each tile.
 * GetTileTitle uses the category filters already set on the tile when there are any. Otherwise it
 * expands the tile's parts into full sub-trees through GetAllElements, and DeduceCategoryTitle
 * counts those elements per object-definition type. Type names become display words through
 * GetPluralCategoryName or IfcQueryUtils.CleanUpCategoryName, and a single parent filter adds an "
 * in ..." suffix. The model tables load asynchronously, so every title method must be awaited.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Obtevia.CalculationBasis;
using Obtevia.MicroIfc;
using Obtevia.ProductPredicates;

namespace Obtevia
{
    public static partial class IfcExplorerUtils
    {
        /// <summary>
        /// Maps an object-definition type to its plural label. Types without an explicit case fall
        /// back to the cleaned enum name, which this method does not pluralise.
        /// </summary>
        public static string GetPluralCategoryName(IfcObjectDefinitionEnum typeName)
        {
            // The switch only chooses the base word and writes it without spaces, so
            // IfcCurtainWall gives "CurtainWalls" at this point. Every branch, mapped or fallback,
            // then goes through the same camel-case split below.
            string cleaned = typeName switch
            {
                IfcObjectDefinitionEnum.IfcBeam => "Beams",
                IfcObjectDefinitionEnum.IfcBuildingElementProxy => "BuildingElementProxies",
                IfcObjectDefinitionEnum.IfcChimney => "Chimneys",
                IfcObjectDefinitionEnum.IfcColumn => "Columns",
                IfcObjectDefinitionEnum.IfcCovering => "Coverings",
                IfcObjectDefinitionEnum.IfcCurtainWall => "CurtainWalls",
                IfcObjectDefinitionEnum.IfcDoor => "Doors",
                IfcObjectDefinitionEnum.IfcFooting => "Footings",
                IfcObjectDefinitionEnum.IfcMember => "Members",
                IfcObjectDefinitionEnum.IfcPile => "Piles",
                IfcObjectDefinitionEnum.IfcPlate => "Plates",
                IfcObjectDefinitionEnum.IfcRailing => "Railings",
                IfcObjectDefinitionEnum.IfcRamp => "Ramps",
                IfcObjectDefinitionEnum.IfcRampFlight => "RampFlights",
                IfcObjectDefinitionEnum.IfcRoof => "Roofs",
                IfcObjectDefinitionEnum.IfcShadingDevice => "ShadingDevices",
                IfcObjectDefinitionEnum.IfcSlab => "Slabs",
                IfcObjectDefinitionEnum.IfcStair => "Stairs",
                IfcObjectDefinitionEnum.IfcStairFlight => "StairFlights",
                IfcObjectDefinitionEnum.IfcWall => "Walls",
                IfcObjectDefinitionEnum.IfcWindow => "Windows",
                IfcObjectDefinitionEnum.IfcCivilElement => "CivilElements",
                IfcObjectDefinitionEnum.IfcDistributionElement => "DistributionElements",
                IfcObjectDefinitionEnum.IfcDistributionControlElement => "DistributionControlElements",
                IfcObjectDefinitionEnum.IfcActuator => "Actuators",
                IfcObjectDefinitionEnum.IfcAlarm => "Alarm",
                IfcObjectDefinitionEnum.IfcController => "Controllers",
                IfcObjectDefinitionEnum.IfcFlowInstrument => "FlowInstruments",
                IfcObjectDefinitionEnum.IfcProtectiveDeviceTrippingUnit => "ProtectiveDeviceTrippingUnits",
                IfcObjectDefinitionEnum.IfcSensor => "Sensors",
                IfcObjectDefinitionEnum.IfcUnitaryControlElement => "UnitaryControlElements",
                IfcObjectDefinitionEnum.IfcDistributionFlowElement => "DistributionFlowElements",
                IfcObjectDefinitionEnum.IfcDistributionChamberElement => "DistributionChamberElements",
                IfcObjectDefinitionEnum.IfcEnergyConversionDevice => "EnergyConversionDevices",
                IfcObjectDefinitionEnum.IfcAirToAirHeatRecovery => "AirToAirHeatRecoveries",
                IfcObjectDefinitionEnum.IfcBoiler => "Boilers",
                IfcObjectDefinitionEnum.IfcBurner => "Burners",
                IfcObjectDefinitionEnum.IfcChiller => "Chillers",
                IfcObjectDefinitionEnum.IfcCoil => "Coils",
                IfcObjectDefinitionEnum.IfcCondenser => "Condensers",
                IfcObjectDefinitionEnum.IfcCooledBeam => "CooledBeams",
                IfcObjectDefinitionEnum.IfcCoolingTower => "CoolingTowers",
                IfcObjectDefinitionEnum.IfcElectricGenerator => "ElectricGenerators",
                IfcObjectDefinitionEnum.IfcElectricMotor => "ElectricMotors",
                IfcObjectDefinitionEnum.IfcEngine => "Engines",
                IfcObjectDefinitionEnum.IfcEvaporativeCooler => "EvaporativeCoolers",
                IfcObjectDefinitionEnum.IfcEvaporator => "Evaporators",
                IfcObjectDefinitionEnum.IfcHeatExchanger => "HeatExchangers",
                IfcObjectDefinitionEnum.IfcHumidifier => "Humidifiers",
                IfcObjectDefinitionEnum.IfcMotorConnection => "MotorConnections",
                IfcObjectDefinitionEnum.IfcSolarDevice => "SolarDevices",
                IfcObjectDefinitionEnum.IfcTransformer => "Transformers",
                IfcObjectDefinitionEnum.IfcTubeBundle => "TubeBundles",
                IfcObjectDefinitionEnum.IfcUnitaryEquipment => "UnitaryEquipment",
                IfcObjectDefinitionEnum.IfcFlowController => "FlowControllers",
                IfcObjectDefinitionEnum.IfcAirTerminalBox => "AirTerminalBoxes",
                IfcObjectDefinitionEnum.IfcDamper => "Dampers",
                IfcObjectDefinitionEnum.IfcElectricTimeControl => "ElectricTimeControls",
                IfcObjectDefinitionEnum.IfcFlowMeter => "FlowMeters",
                IfcObjectDefinitionEnum.IfcProtectiveDevice => "ProtectiveDevices",
                IfcObjectDefinitionEnum.IfcSwitchingDevice => "SwitchingDevices",
                IfcObjectDefinitionEnum.IfcValve => "Valves",
                IfcObjectDefinitionEnum.IfcFlowFitting => "FlowFittings",
                IfcObjectDefinitionEnum.IfcCableCarrierFitting => "CableCarrierFittings",
                IfcObjectDefinitionEnum.IfcCableFitting => "CableFittings",
                IfcObjectDefinitionEnum.IfcDuctFitting => "DuctFittings",
                IfcObjectDefinitionEnum.IfcJunctionBox => "JunctionBoxes",
                IfcObjectDefinitionEnum.IfcPipeFitting => "PipeFittings",
                IfcObjectDefinitionEnum.IfcFlowMovingDevice => "FlowMovingDevices",
                IfcObjectDefinitionEnum.IfcCompressor => "Compressors",
                IfcObjectDefinitionEnum.IfcFan => "Fans",
                IfcObjectDefinitionEnum.IfcPump => "Pumps",
                IfcObjectDefinitionEnum.IfcFlowSegment => "FlowSegments",
                IfcObjectDefinitionEnum.IfcCableCarrierSegment => "CableCarrierSegments",
                IfcObjectDefinitionEnum.IfcCableSegment => "CableSegments",
                IfcObjectDefinitionEnum.IfcDuctSegment => "DuctSegments",
                IfcObjectDefinitionEnum.IfcPipeSegment => "PipeSegments",
                IfcObjectDefinitionEnum.IfcFlowStorageDevice => "FlowStorageDevices",
                IfcObjectDefinitionEnum.IfcElectricFlowStorageDevice => "ElectricFlowStorageDevices",
                IfcObjectDefinitionEnum.IfcTank => "Tanks",
                IfcObjectDefinitionEnum.IfcFlowTerminal => "FlowTerminals",
                IfcObjectDefinitionEnum.IfcAirTerminal => "AirTerminals",
                IfcObjectDefinitionEnum.IfcAudioVisualAppliance => "AudioVisualAppliances",
                IfcObjectDefinitionEnum.IfcCommunicationsAppliance => "CommunicationsAppliances",
                IfcObjectDefinitionEnum.IfcElectricAppliance => "ElectricAppliances",
                IfcObjectDefinitionEnum.IfcFireSuppressionTerminal => "FireSuppressionTerminals",
                IfcObjectDefinitionEnum.IfcLamp => "Lamps",
                IfcObjectDefinitionEnum.IfcLightFixture => "LightFixtures",
                IfcObjectDefinitionEnum.IfcMedicalDevice => "MedicalDevices",
                IfcObjectDefinitionEnum.IfcOutlet => "Outlets",
                IfcObjectDefinitionEnum.IfcSanitaryTerminal => "SanitaryTerminals",
                IfcObjectDefinitionEnum.IfcSpaceHeater => "SpaceHeaters",
                IfcObjectDefinitionEnum.IfcStackTerminal => "StackTerminals",
                IfcObjectDefinitionEnum.IfcWasteTerminal => "WasteTerminals",
                IfcObjectDefinitionEnum.IfcFlowTreatmentDevice => "FlowTreatmentDevices",
                IfcObjectDefinitionEnum.IfcDuctSilencer => "DuctSilencers",
                IfcObjectDefinitionEnum.IfcFilter => "Filters",
                IfcObjectDefinitionEnum.IfcInterceptor => "Interceptors",
                IfcObjectDefinitionEnum.IfcElementAssembly => "ElementAssemblies",
                IfcObjectDefinitionEnum.IfcElementComponent => "ElementComponents",
                IfcObjectDefinitionEnum.IfcBuildingElementPart => "BuildingElementParts",
                IfcObjectDefinitionEnum.IfcDiscreteAccessory => "DiscreteAccessories",
                IfcObjectDefinitionEnum.IfcFastener => "Fasteners",
                IfcObjectDefinitionEnum.IfcMechanicalFastener => "MechanicalFasteners",
                IfcObjectDefinitionEnum.IfcReinforcingElement => "ReinforcingElements",
                IfcObjectDefinitionEnum.IfcReinforcingBar => "ReinforcingBars",
                IfcObjectDefinitionEnum.IfcReinforcingMesh => "ReinforcingMeshes",
                IfcObjectDefinitionEnum.IfcTendon => "Tendons",
                IfcObjectDefinitionEnum.IfcTendonAnchor => "TendonAnchors",
                IfcObjectDefinitionEnum.IfcVibrationIsolator => "VibrationIsolators",
                IfcObjectDefinitionEnum.IfcFeatureElement => "FeatureElements",
                IfcObjectDefinitionEnum.IfcFeatureElementSubtraction => "FeatureElementSubstractions",
                IfcObjectDefinitionEnum.IfcOpeningElement => "OpeningElements",
                IfcObjectDefinitionEnum.IfcFurnishingElement => "FurnishingElements",
                IfcObjectDefinitionEnum.IfcFurniture => "Furniture",
                IfcObjectDefinitionEnum.IfcSystemFurnitureElement => "SystemFurnitureElements",
                IfcObjectDefinitionEnum.IfcGeographicElement => "GeographicElements",
                IfcObjectDefinitionEnum.IfcTransportElement => "TransportElements",
                IfcObjectDefinitionEnum.IfcVirtualElement => "VirtualElements",
                _ => IfcQueryUtils.CleanUpCategoryName(typeName.ToString())
            };
            // The split happens once here rather than in each switch entry, so a new case needs
            // only the joined plural form.
            return IfcQueryUtils.SplitCamelCase(cleaned);
        }

        /// <summary>
        /// Expands a set of parts into references to every product in their sub-trees, each paired
        /// with the model it came from. An empty set of parts gives an empty list.
        /// </summary>
        private static async Task<List<ModelProductReference>> GetAllElements(HashSet<Part> parts, ScopeFilters scopeFilters)
        {
            // Grouping by model means the scope filter and both tables are fetched once per model
            // instead of once per part. Each group yields the model and the ids of its parts.
            var partsOfModel = from p in parts
                group p by p.Model
                into grp
                select (grp.Key, grp.Select(it => it.PartId).ToList());

            var pRefs = new List<ModelProductReference>();
            // Each model is awaited before the next one starts, so the result lists products model
            // by model.
            foreach (var (model, partsOfModel1) in partsOfModel)
            {
                // Each model uses its own scope filter from scopeFilters, which is passed on to
                // the sub-tree walk.
                var scopeFilter = scopeFilters.GetScopeFilter(model);
                var rt = await model.GetRelationTable();
                var dt = await model.GetDeclarationTable();
                // Both tables must be loaded before the walk, and the walk gets only the part ids
                // that belong to this model.
                var subTree = CalculationUtilities.GetCompleteSubTree(partsOfModel1, dt, rt, scopeFilter);


                // The sub-tree entries carry no model, so the model is attached here to keep
                // references from different models apart.
                pRefs.AddRange(subTree.Select(g => new ModelProductReference(model, g)));
            }

            return pRefs;
        }

        /// <summary>
        /// Returns the tile's title, taken from category filters when present and otherwise deduced
        /// from element types. In both cases exactly one parent filter appends " in " plus that
        /// filter's value.
        /// </summary>
        public static async Task<string> GetTileTitle(IfcExplorerUtils.Tile tile, ScopeFilters scopeFilters)
        {
            // Removes the spaces from each QCategory filter value and prefixes "Ifc", so "Curtain
            // Wall" becomes "IfcCurtainWall". Each name is paired with the number of product
            // references on that filter.
            var filtersOfIfc = tile.Filters.Where(f => f.FilterType == "QCategory")
                .Select(f => ("Ifc" + Regex.Replace(f.FilterValue, " ", ""), f.ProductRefs.Count)).ToList();
            // The parents query is lazy, so Count and First each enumerate tile.Filters again.
            // With zero parent filters, or with two or more, no suffix is added.
            var parents = tile.Filters.Where(f => f.FilterType == "Q_Parents");
            // When category filters are present, the element lookup is skipped entirely and no
            // model tables are loaded.
            if (!filtersOfIfc.IsNullOrEmpty())
            {
                // GetTitleFromClasses receives the list of (name, count) pairs built above.
                var result = GetTitleFromClasses(filtersOfIfc);
                if (parents.Count() == 1)
                {
                    result += " in " + parents.First().FilterValue;
                }

                return result;
            }

            // Without category filters, the title comes from the types of the elements actually
            // reached from the tile's parts.
            var result2 = await DeduceCategoryTitle(tile, scopeFilters);


            if (parents.Count() == 1)
            {
                result2 += " in " + parents.First().FilterValue;
            }

            return result2;
        }

        /// <summary>
        /// Counts the tile's elements per object-definition type and builds a title from one, two
        /// or three types. Zero types, or more than three, give "BuildingElements".
        /// </summary>
        private static async Task<string> DeduceCategoryTitle(IfcExplorerUtils.Tile tile, ScopeFilters scopeFilters)
        {
            // Maps each type to the references of that type. The length of each list is the count
            // later passed to AddToTileTitle.
            var objectsPerDefiniton = new Dictionary<IfcObjectDefinitionEnum, List<ModelProductReference>>();
            foreach (var part in await GetAllElements(tile.Parts, scopeFilters))
            {
                // The declaration table is awaited for each element from that element's own model,
                // because the elements may come from several models.
                var dt = await part.Model.GetDeclarationTable();

                // The product's declaration entry supplies its type as an enum value, and that
                // value is the grouping key.
                var tstring = dt.Get(part.ProductId)
                    .AsIfcObjectDefinitionEnum;

                // The out variable named count is the list for this type. Adding to it updates the
                // dictionary entry in place, because the list is a reference.
                if (objectsPerDefiniton.TryGetValue(tstring, out var count))
                {
                    count.Add(part);
                }
                else
                {
                    objectsPerDefiniton.Add(tstring, new List<ModelProductReference>() {part});
                }
            }

            if (objectsPerDefiniton.Count() is 1)
            {
                // A single element gets the singular cleaned enum name, so one wall yields the
                // cleaned form of "IfcWall". Several elements of one type get the plural label, so
                // five walls give GetPluralCategoryName(IfcWall).
                if (objectsPerDefiniton.First().Value.Count() is 1)
                {
                    return IfcQueryUtils.CleanUpCategoryName(objectsPerDefiniton.First().Key.ToString());
                }

                return GetPluralCategoryName(objectsPerDefiniton.First().Key);
            }

            if (objectsPerDefiniton.Count() is 2)
            {
                var result = "";

                // The pairs are not sorted. The dictionary's enumeration order decides which type
                // is named first.
                var orderedObjects = objectsPerDefiniton
                    .ToList();
                // Two types become "A and B", each part built by AddToTileTitle from the type and
                // its element count. For example, 3 beams and 2 columns give
                // AddToTileTitle(IfcBeam, 3) + " and " + AddToTileTitle(IfcColumn, 2).
                return result + AddToTileTitle(orderedObjects.First().Key,
                           orderedObjects.First().Value.Count)
                       + " and " +
                       AddToTileTitle(orderedObjects[1].Key, orderedObjects[1].Value.Count);
            }

            if (objectsPerDefiniton.Count() is 3)
            {
                var result = "";

                var orderedObjects = objectsPerDefiniton
                    .ToList();
                // Three types are joined as "A , B and C", with a space before the comma. The
                // order again follows the dictionary's enumeration order.
                return result + AddToTileTitle(orderedObjects.First().Key,
                           orderedObjects.First().Value.Count)
                       + " , " +
                       AddToTileTitle(orderedObjects[1].Key, orderedObjects[1].Value.Count) + " and " +
                       AddToTileTitle(orderedObjects[2].Key, orderedObjects[2].Value.Count);
            }

            // Reached when there are no elements at all, for example when the tile has no parts,
            // or when there are four or more types. In that case the title ignores the element
            // counts.
            return "BuildingElements";
        }
    }
}
