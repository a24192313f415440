using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Obtevia.Library.MaterialTable;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.RelationTable;
using OblaVio.QColor;
using Obtevia.CalculationBasis;
using OblaVio.BrepVariants;
using OblaVio.Transformations;
using Obtevia.GeometryOperations;

namespace Obtevia.Procedures
{
    /// <summary>
    /// Contains methods for splitting products into plies
    /// Shared code; outputs IFC,
    /// only available in procedures with an Ifc IModelAccess (so no Rhino)
    /// </summary>
    public static class PlySplittingHelper
    {
        /// <summary>
        /// Whether the product can be split into plies
        /// </summary>
        /// <param name="productGuid">The product under consideration</param>
        /// <param name="modelMaster">The model that is being considered</param>
        /// <param name="scopeFilter">Filter for the scope of the object</param>
        /// <returns></returns>
        public static async Task<bool> CanBeSplitInPlies(QGuid productGuid, ModelMaster modelMaster, ScopeFilter scopeFilter)
        {
            // 1. Must have material layer set
            var materialTableState = await modelMaster.GetMaterials();
            var materialLayer = materialTableState.GetMaterialLayerSet(productGuid);
            if (materialLayer == null) return false;

            // 2. Can not have child elements
            var relationTableState = await modelMaster.GetRelationTable();
            var isAggregate = productGuid.IsAggregate(relationTableState, scopeFilter);
            return !isAggregate;
        }

        /// <summary>
        /// Splits the items into plies
        /// </summary>
        /// <param name="productGuids">Items to split</param>
        /// <param name="model">Model in which items exist</param>
        /// <param name="errors">Collected errors</param>
        /// <param name="isCanceledWithYield"> Handle with care. Today the implementation always returns false anyway but since we need a different approach in the app anyway, undecided for now
        /// Procedure needs to pass control regularly due to being asynchronous so it can update the app. This function actively
        /// passes control to make it easier to return due to cancellation. Procedure needs to check for cancellation and return
        /// if canceled because control needs to be passed to terminate properly.</param>
        /// <param name="scopeFilter"></param>
        /// <param name="twister"></param>
        /// <param name="prod2refSideUse"> If provided dictionary defines the reference side to be used for each product. Note, this implies that the IModelAccess must be supplied with modifyable state as metadata is cached for performance. NOTE: A product can not be in this dictionary and as consequence use reference side from IModelAccess.</param>
        /// <returns></returns>
        public static async Task SplitInPlies(IEnumerable<QGuid> productGuids, Model model, ErrorCollection errors, Func<Task<bool>> isCanceledWithYield, ScopeFilter scopeFilter, MT19937 twister = null, IReadOnlyDictionary<QGuid, bool> prod2refSideUse = null)
        {
            var materials = await model.GetMaterials();
            var geomMetaData = await model.GetGeometryMetaData();

            // fix ReferenceSide if parameter is set
            if (prod2refSideUse != null)
            {
                var diff = await ModelModifications.StartFrom(model);
                foreach (var guid in productGuids)
                {
                    // Skip guids that should use existing reference side 
                    if (materials.GetMaterialLayerSet(guid) != null && prod2refSideUse.TryGetValue(guid, out var use) && !use)
                    {
                        var layerUsageData = geomMetaData.GetLayerUsageData(guid);

                        // fixate if not yet set
                        if (layerUsageData == null)
                        {
                            await MetaDataUtils.FixateReferenceSurface(guid, model, diff.GeometryMetaDataModifications, scopeFilter);
                            layerUsageData = diff.GeometryMetaDataModifications.ModificationData.GetLayerUsageData(guid);
                        }

                        // The same layer usage data is recreated with ForceFlip inverted, which
                        // changes which side the layers are counted from.
                        var newMetaData = diff.GeometryMetaDataModifications
                            .CreateLayerUsageData(layerUsageData.OffsetFromAxis, layerUsageData.RefNormalDirection, layerUsageData.TotalThickness, !layerUsageData.ForceFlip);

                        diff.GeometryMetaDataModifications.AssignLayerUsageData(newMetaData, guid, geomMetaData);
                    }
                }

                // Apply this difference immediately
                if (diff.Any)
                {
                    await model.ApplyModification(diff);
                }

            }

            var modelDiff = await ModelModifications.StartFrom(model);

            foreach (var product in productGuids)
            {
                var materialLayers = materials.GetMaterialLayerSet(product);
                if (materialLayers == null)
                {
                    // A product without a layer set is reported and skipped, and the remaining
                    // products are still split.
                    errors.AddError(new CalculationError(QLogLevel.Error, Localization.SplitLayersNoLayerSet, Localization.SplitLayersNoLayerSet, product));
                    continue;
                }

                // Every product's changes go into one diff, which is applied once after the loop.
                // Even when the loop is cancelled, the products already split are still applied.
                await SplitInPlies(product, materialLayers.MaterialLayers, model, modelDiff, errors, isCanceledWithYield, scopeFilter, twister);

                if (await isCanceledWithYield())
                {
                    break;
                }
            }

            await model.ApplyModification(modelDiff);
        }

        /// <summary>
        /// Get preview breps for plies of the given guids
        /// <remarks>Does not return anything if there is nothing to split</remarks>
        /// </summary> 
        /// <param name="productGuids"></param>
        /// <param name="model"></param>
        /// <param name="isCanceledWithYield"> Handle with care. Today the implementation always returns false anyway but since we need a different approach in the app anyway, undecided for now
        /// Control needs to be passed regularly due to being asynchronous. This function actively
        /// passes control to make it easier to return due to cancellation. Procedure needs to check for cancellation and return
        /// if canceled because control needs to be passed to terminate properly.</param>
        /// <param name="scopeFilter"></param>
        /// <param name="prod2refSideUse"> If provided dictionary defines the reference side to be used for each product. Note, this implies that the IModelAccess must be supplied with modifyable state as metadata is cached for performance. NOTE: A product can not be in this dictionary and as consequence use reference side from IModelAccess.</param>
        /// <returns></returns>
        public static async Task<Dictionary<QGuid, List<Brep>>> GetPreviewBreps(IEnumerable<QGuid> productGuids, Model model,
            Func<Task<bool>> isCanceledWithYield, ScopeFilter scopeFilter, IReadOnlyDictionary<QGuid, bool> prod2refSideUse = null)
        {
            var materials = await model.GetMaterials();
            var geomTable = await model.GetGeometry();
            await model.GetGeometryMetaData();
            var relations = await model.GetRelationTable();

            // Prefetch brep cache
            await geomTable.Prefetch(productGuids, await model.GetGeometryCache());

            var result = new Dictionary<QGuid, List<Brep>>();
            foreach (var product in productGuids)
            {
                // Products that already have children are skipped quietly here, whereas splitting
                // reports them as an error.
                if (product.IsAggregate(relations, scopeFilter)) continue;
                var materialLayers = materials.GetMaterialLayerSet(product);
                if (materialLayers == null) continue;
                
                var layers = materialLayers.MaterialLayers;

                if (prod2refSideUse != null && prod2refSideUse.TryGetValue(product, out var use) && !use)
                {
                    // This reverses the layer list itself, not a copy of it. The preview order
                    // then matches a product whose reference side is flipped during splitting.
                    layers.Reverse();
                }

                var (leadSurfaces, labeledBreps, error) = await LeadSurfaceCalc.GetLeadSurfacesWithBreps(product, model, scopeFilter);
                // Products whose lead surfaces fail are left out of the preview without reporting
                // an error.
                if (error != null) continue;

                if (await isCanceledWithYield())
                {
                    return result;
                }

                var (plies, err) = await CalculatePlies(leadSurfaces, labeledBreps, layers, geomTable, isCanceledWithYield);
                // Nothing to split
                if (plies == null || !plies.Any()) continue;

                var breps = new List<Brep>();
                for (var i = 0; i < plies.Count; i++)
                {
                    for (var j = 0; j < plies[i].PlyBreps.Count; j++)
                    {
                        // color ply as preview
                        if (plies[i].Material != null)
                        {
                            var col = plies[i].Material.Color.AsInt;
                            // The colour is added to the shared brep before the transformed clone
                            // is taken, so the clone carries the colour as well.
                            plies[i].PlyBreps[j].Item1.AddColor(col); // transforms are applied later, order not important
                        }

                        if (plies[i].PlyBreps[j].Item2.IsIdentity)
                        {
                            breps.Add(plies[i].PlyBreps[j].Item1);
                        }
                        else
                        {
                            breps.Add(plies[i].PlyBreps[j].Item1.GetTransformedClone(plies[i].PlyBreps[j].Item2));
                        }
                    }
                }
                // If a guid appears twice in the input, TryAdd keeps the first preview only.
                result.TryAdd(product, breps);

            }

            return result;
        }

        /// <summary>
        /// Calculates if the product can be flipped.
        /// </summary>
        /// <param name="productGuid">The product under consideration</param>
        /// <param name="modelMaster">The model that is being considered</param>
        /// <param name="scopeFilter">Filter for the scope of the object</param>
        /// <returns></returns>
        public static async Task<bool> CanBeFlipped(QGuid productGuid, ModelMaster modelMaster, ScopeFilter scopeFilter)
        {
            // 1. Elements must have layers
            var relations = await modelMaster.GetRelationTable();
            var materials = await modelMaster.GetMaterials();
            var children = relations.GetChildren(productGuid, scopeFilter).ToList();
            if (!children.IsNullOrEmpty())
            {
                // Children may have been create on behalf of a user, but children may not have material assigned
                if (children.Count == 1) return false;
                foreach (var child in children)
                {
                    if (materials.GetMaterial(child) == null) return false;
                }

                return true;
            }
            return false;
        }

        public static async Task FlipPlies(IEnumerable<QGuid> productGuids, Model model, ErrorCollection errors,
            Func<Task<bool>> isCanceledWithYield, ScopeFilter scopeFilter, MT19937 twister = null)
        {
            var newLayersPerProduct = new Dictionary<QGuid, List<MaterialLayer>>();
            var modelDiff = await ModelModifications.StartFrom(model);

            foreach (var product in productGuids)
            {
                var layers = await UndoSplittingAndGetNewLayers(product, model, modelDiff, errors, isCanceledWithYield, scopeFilter);
                // An empty or null result ends the whole flip without applying modelDiff. Products
                // handled earlier in the loop then stay unchanged.
                if (layers.IsNullOrEmpty()) return;
                newLayersPerProduct[product] = layers;

                if (await isCanceledWithYield()) return;
            }
            // The union must be applied before splitting again. The split checks IsAggregate, and
            // a product that still has its old children would be rejected as already split.
            await model.ApplyModification(modelDiff);

            modelDiff = await ModelModifications.StartFrom(model);
            foreach (var product in productGuids)
            {
                // The layers reconstructed before the union are reused for splitting. The inverted
                // ForceFlip in the metadata is what reverses their order.
                await SplitInPlies(product, newLayersPerProduct[product], model, modelDiff, errors, isCanceledWithYield,
                    scopeFilter, twister);
                if (await isCanceledWithYield()) return;
            }
            await model.ApplyModification(modelDiff);
        }

        /// <summary>
        /// Splits a single product
        /// </summary>
        /// <param name="product">The parent product to split into children</param>
        /// <param name="layers">Material layers of new children</param>
        /// <param name="model"></param>
        /// <param name="errors"></param>
        /// <param name="isCanceledWithYield"></param>
        /// <param name="scopeFilter"></param>
        /// <param name="twister"></param>
        /// <returns></returns>
        static async Task SplitInPlies(QGuid product, List<MaterialLayer> layers, Model model, ErrorCollection errors,
            Func<Task<bool>> isCanceledWithYield, ScopeFilter scopeFilter, MT19937 twister)
        {
            // Splitting then runs against its own diff, which is applied at once.
            var diff = await ModelModifications.StartFrom(model);
            await SplitInPlies(product, layers, model, diff, errors, isCanceledWithYield, scopeFilter, twister);
            await model.ApplyModification(diff);
        }

        static async Task SplitInPlies(QGuid product, List<MaterialLayer> layers, Model model, ModelModifications modelModifications,
            ErrorCollection errors, Func<Task<bool>> isCanceledWithYield, ScopeFilter scopeFilter, MT19937 twister)
        {
            var relations = await model.GetRelationTable();
            var properties = await model.GetPropertyTable();
            var geomTable = await model.GetGeometry();

            if (product.IsAggregate(relations, scopeFilter))
            {
                errors.AddError(new CalculationError(QLogLevel.Error, Localization.SplitLayersAlreadySplit, Localization.SplitLayersAlreadySplit, product));
                return;
            }
            if (await isCanceledWithYield()) return;

            var (leadSurfaces, labeledBreps, error) = await LeadSurfaceCalc.GetLeadSurfacesWithBreps(product, model, scopeFilter);
            if (error.HasValue)
            {
                errors.AddError(error);
                return;
            }

            var listOfPlyData = (await CalculatePlies(leadSurfaces, labeledBreps, layers, geomTable, isCanceledWithYield)).plies;

            if (await isCanceledWithYield()) return;

            // An empty result leaves the parent untouched, with no children added and nothing
            // detached.
            if (listOfPlyData == null || !listOfPlyData.Any()) return;

            var productName = properties.GetName(product);
            var materials = await model.GetMaterials();
            var geomMetaData = await model.GetGeometryMetaData();
            var materialDiff = modelModifications.MaterialModifications;
            var geomDiff = modelModifications.GeometryTableModifications;
            var geomMetaDiff = modelModifications.GeometryMetaDataModifications;

            for (int i = 0; i < listOfPlyData.Count; i++)
            {
                for (int j = 0; j < listOfPlyData[i].PlyBreps.Count; j++)
                {
                    // Every brep of a ply becomes its own part, so several parts of one ply share
                    // the same name.
                    var plyName = listOfPlyData[i].Material != null
                        ? productName + "_" + listOfPlyData[i].Material.Name
                        : productName + "_noMaterial";
                    var newPart = await IfcProductUtilities.CreateIfcProduct(modelModifications,
                        IfcObjectDefinitionEnum.IfcBuildingElementPart, plyName, null, model, twister);
                    IfcProductUtilities.AddChild(product, newPart, modelModifications.RelationTableModifications);
                    if (listOfPlyData[i].Material != null)
                    {
                        materialDiff.AssignMaterial(listOfPlyData[i].Material, newPart, materials);
                        var col = listOfPlyData[i].Material.Color.AsInt;
                        listOfPlyData[i].PlyBreps[j].Item1.AddColor(col); // order not important
                    }

                    var newGeom = geomDiff.CreateGeometry(listOfPlyData[i].PlyBreps[j].Item1);
                    var ply = listOfPlyData[i].PlyBreps[j].Item2.IsIdentity 
                        ? newGeom
                        : await geomDiff.TransformGeometry(newGeom, listOfPlyData[i].PlyBreps[j].Item2);
                    await geomDiff.AssignGeometry(ply, newPart, geomTable);

                    // Calculate new metadata
                    var layerUsageData = geomMetaData.GetLayerUsageData(product);
                    var axisData = geomMetaData.GetAxisData(product);
                    if (layerUsageData != null)
                    {
                        // Each ply derives its own layer usage from the parent using its thickness
                        // and its offset from the reference surface.
                        var newLayerData = MetaDataUtils.DeriveLayerUsageFromParent(layerUsageData, axisData, leadSurfaces, 
                            listOfPlyData[i].Thickness, listOfPlyData[i].OffsetFromRef);
                        var createdLayerData = geomMetaDiff.CreateLayerUsageData(newLayerData);
                        geomMetaDiff.AssignLayerUsageData(createdLayerData, newPart, geomMetaData);
                    }

                    if (axisData != null)
                    {
                        geomMetaDiff.AssignAxisData(axisData, newPart, geomMetaData);
                    }

                    // can not delete created objects, so wild plies might be part of the model
                    if (await isCanceledWithYield()) return;
                }
            }

            // Geometry, material and metadata are detached from the parent only after all children
            // have been created. The children take their data from the parent first.
            geomDiff.DetachGeometry(product, geomTable);
            materialDiff.DetachMaterial(product, materials);
            geomMetaDiff.DetachAllMetadata(product, geomMetaData);
        }

        /// <summary>
        /// Undoes splitting - composes the ultimate parent and returns material layers to be used for new plies.
        /// Note: Calling code must make sure to split afterwards since ModelMaster gets modified
        /// </summary>
        /// <param name="productGuid"></param>
        /// <param name="model"></param>
        /// <param name="modelModifications"></param>
        /// <param name="errors"></param>
        /// <param name="isCanceledWithYield"></param>
        /// <param name="scopeFilter"></param>
        static async Task<List<MaterialLayer>> UndoSplittingAndGetNewLayers(QGuid productGuid, Model model, ModelModifications modelModifications,
            ErrorCollection errors, Func<Task<bool>> isCanceledWithYield, ScopeFilter scopeFilter)
        {
            var relationTable = await model.GetRelationTable();

            var plies = relationTable.GetChildren(productGuid, scopeFilter).ToList();
            if (plies.IsNullOrEmpty())
            {
                errors.AddError(new CalculationError(QLogLevel.Error, Localization.FlipLayersNotSplit, Localization.FlipLayersNotSplit, productGuid));
                return null;
            }

            // With a single child there is nothing to flip. This returns null without adding an
            // error, and that null also stops FlipPlies.
            if (plies.Count == 1) return null;

            var layerData = await MetaDataUtils.ReconstructMaterialLayers(plies, productGuid, model, await model.GetGeometryCache(), scopeFilter);
            if (layerData.Error.HasValue)
            {
                errors.AddError(layerData.Error.Value.WrapInContext(QLogLevel.Error, "Could not reconstruct layer structure for flip", Localization.CouldNotDetectLayerStructure));
                return null;
            }
            if (await isCanceledWithYield()) return null;

            var flippedLayerUsageData = layerData.LayerUsageData.Flip();
            
            // Any error added by MakeUnionEntity is detected by comparing the error count before
            // and after the call.
            var pliesBefore = errors.Count;
            await ProcedureUtilities.MakeUnionEntity(productGuid, flippedLayerUsageData, layerData.AxisData, model, modelModifications, scopeFilter, errors);
            if (errors.Count > pliesBefore) return null;
            if (await isCanceledWithYield()) return null;
            
            return layerData.Layers;
        }

        /// <summary>
        /// For case of one product with a single material assigned calculates a splitting into plies.
        /// </summary>
        private static async Task<(List<PlyData> plies, CalculationError? error)> CalculatePlies(LeadSurfaces leadSurfaces, List<LabeledBrep> labeledBreps,
            List<MaterialLayer> layers, GeometryTable geomTable, Func<Task<bool>> isCanceledWithYield)
        {
            var listOfPlyData = new List<PlyData>();
            var layerThicknessesInMeter = layers.Select(l => l.ThicknessInMeter).ToArray();
            var materials = layers.Select(l => l.Material).ToArray();
            var oneMeter = geomTable.OneMeter;

            // layer breps per layer
            // for the assumption of one LabeledBrep per Material we could do this directly.
            // But we want to prepare for the more general case of multiple LabeledBreps per Material
            // (in Rhino one LabeledBrep per Material, in Ifc one LabeledBrep per Geometry)
            var brepsPerLayerIndex = new Dictionary<int, List<(Brep, TransformSRT)>>();
            // Every layer index gets an empty list up front. The lookup below can then index
            // directly, and a layer that received no brep still yields a PlyData entry with no
            // breps.
            for (int i = 0; i < layers.Count; i++)
            {
                brepsPerLayerIndex[i] = new List<(Brep, TransformSRT)>();
            }
            foreach (var labeledBrep in labeledBreps)
            {
                // The brep may be stored in scaled units, so the layer thicknesses are divided by
                // this scale factor. Example: with oneMeter 1000 and a transformation scale of
                // 1000 the factor is 1, and 0.1 m stays 0.1. Math.Abs keeps a mirroring scale of
                // -1 from flipping the sign of the thicknesses.
                var scale = Math.Abs(labeledBrep.Transformation.Scale) / oneMeter;
                var _layerThicknessesInMeter = layerThicknessesInMeter.Select(t => t / scale).ToArray();

                var layerBreps = LayerSplitting.SplitInPlies(labeledBrep.Brep, _layerThicknessesInMeter, leadSurfaces, labeledBrep);

                if (await isCanceledWithYield()) return (null, null);

                // The index i returned by LayerSplitting must lie in the range 0 to layers.Count -
                // 1, or the dictionary lookup throws.
                foreach (var (brep, i) in layerBreps)
                {
                    brepsPerLayerIndex[i].Add((brep, labeledBrep.Transformation));
                }
            }

            // offsets resulting from S=-1 transforms
            var scaledLayerThicknesses = layerThicknessesInMeter.Select(t => t * oneMeter).ToArray();

            // Offsets are running sums of the preceding layer thicknesses, so each ply's offset is
            // where it starts from the reference side. Example: scaled thicknesses 10, 20, 5 give
            // offsets 0, 10, 30. The first ply always sits at offset 0.
            var offsets = new List<double> { 0 };
            for (var i = 1; i < scaledLayerThicknesses.Length; i++)
            {
                offsets.Add(offsets[i - 1] + scaledLayerThicknesses[i - 1]);
            }

            // structure the item 1 brep combinations
            foreach (var (ind, breps) in brepsPerLayerIndex)
            {
                listOfPlyData.Add(new PlyData(breps, materials[ind], scaledLayerThicknesses[ind], offsets[ind]));
            }

            return (listOfPlyData, null);
        }

        readonly struct PlyData
        {
            /// <summary>
            /// Splitted ply geometries as brep and their transformation
            /// </summary>
            public readonly List<(Brep, TransformSRT)> PlyBreps;
            public readonly Material Material;
            /// <summary>
            /// Thickness in scaled units (according to oneMeter)
            /// </summary>
            public readonly double Thickness;
            /// <summary>
            /// Offset from reference surface in scaled units (according to oneMeter)
            /// </summary>
            public readonly double OffsetFromRef;

            public PlyData(List<(Brep, TransformSRT)> plyBreps, Material material, double thickness, double offsetFromRef)
            {
                PlyBreps = plyBreps;
                Material = material;
                Thickness = thickness;
                OffsetFromRef = offsetFromRef;
            }
        }

        static GeometryMetaDataTable.LayerUsageMetaDataContent? Flip(this GeometryMetaDataTable.LayerUsageMetaDataContent? layerUsageData)
        {
            // A null input stays null. Otherwise only ForceFlip is inverted and the other values
            // are copied unchanged.
            if (!layerUsageData.HasValue) return null;

            return new GeometryMetaDataTable.LayerUsageMetaDataContent(layerUsageData.Value.OffsetFromAxis, layerUsageData.Value.RefNormalDirection,
                layerUsageData.Value.TotalThickness, !layerUsageData.Value.ForceFlip);
        }
    }
}
