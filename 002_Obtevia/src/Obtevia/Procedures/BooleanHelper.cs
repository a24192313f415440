/*
 * Applies a boolean operation of a fixed type with tool solids to the brep instances of chosen
 * products, and records the results as one batch of model modifications. ExtractTools turns tool
 * products into breps paired with transforms into global coordinates. Execute takes such a list,
 * moves the tools into this model's coordinates and hands each brep instance of the target
 * products to ApplyBoolean. ApplyBoolean combines the blank with the tools, returns the result to
 * the instance's frame and passes it to product splitting, which writes into the
 * ModelModifications that Execute applies at the end.
 */
using Teltazo.SolidsSharp.BrepOperations;
using Obtevia.CalculationBasis;
using OblaVio.BrepVariants;
using OblaVio.Booleans;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obtevia.Procedures
{
    public class BooleanHelper
    {
        /// <summary>
        /// The twister is optional; it is only stored and passed on to product splitting.
        /// </summary>
        public BooleanHelper(Model model, IwBooleanOperationType booleanType, ScopeFilter scopeFilter, MT19937 twister = null)
        {
            _model = model;
            _scopeFilter = scopeFilter;
            BooleanType = booleanType;
            _twister = twister;
        }

        public readonly IwBooleanOperationType BooleanType;

        /// <summary>
        /// A problem with a single instance is reported in errors and processing goes on. An
        /// exception outside the per-instance loop goes to exceptions instead, and then
        /// ApplyModification is skipped, so none of the collected changes reach the model.
        /// </summary>
        public async Task Execute(IEnumerable<QGuid> guids, List<(Brep brep, TransformSRT trafo)> tools, ErrorCollection errors, List<Exception> exceptions)
        {
            try
            {
                var geometryTable = await _model.GetGeometry();
                var relations = await _model.GetRelationTable();
                var modelModifications = await ModelModifications.StartFrom(_model);
                var toolsInModelSpace = PrepareToolsForModel(tools, geometryTable);

                var instancePaths = new List<GeometryTable.InstancePath>();
                var keepAsOneProduct = new List<QGuid>();
                foreach (var guid in guids)
                {
                    var newInstancePaths = await GeometryTableQuery.CollectInstancePaths(geometryTable, guid);

                    // Products that must not be split are remembered, so that splitting keeps
                    // their result as a single product.
                    if (!ProductSplitting.AllowedToSplitInMultipleProducts(guid, relations, newInstancePaths))
                    {
                        keepAsOneProduct.Add(guid);
                    }

                    foreach (var path in newInstancePaths)
                    {
                        // Only brep leaves can take part in the boolean; any other geometry is
                        // reported as an error and left out.
                        if (path.Leaf() is GeometryTable.BrepGeometry)
                            instancePaths.Add(path);
                        else
                            errors.AddError(new CalculationError(QLogLevel.Error, $"ExecuteBrepOperation: input geometry is not a brep", null, path.ProductGuid));
                    }
                }

                // Prefetch runs over all gathered paths before the loop reads each brep with
                // GetBrep.
                GeometryTableQuery.Prefetch(geometryTable, instancePaths);
                foreach (var instancePath in instancePaths)
                {
                    try
                    {
                        var labeledBrep = await instancePath.GetBrep();
                        var blank = labeledBrep.Brep;

                        // An empty blank is reported and skipped rather than combined with the
                        // tools.
                        if (blank.IsEmpty())
                        {
                            errors.AddError(new CalculationError(QLogLevel.Error, $"ExecuteBrepOperation: input brep is empty", null, instancePath.ProductGuid));
                            continue;
                        }

                        await ApplyBoolean(instancePath, blank, toolsInModelSpace, modelModifications, _scopeFilter, errors, keepAsOneProduct.Contains(instancePath.ProductGuid));
                    }
                    catch (Exception e)
                    {
                        errors.AddError(new CalculationError(QLogLevel.Critical, $"Exception in ExecuteBrepOperation: " + e.Message, null, instancePath.ProductGuid));
                    }
                }

                await _model.ApplyModification(modelModifications);
            }
            catch (Exception e) { exceptions.Add(e); }
        }

        /// <summary>
        /// Builds the tools argument for Execute. Each non-empty labeled brep of each tool guid
        /// becomes one entry, so a product with several breps gives several tools and a guid with
        /// no breps gives none.
        /// </summary>
        public async Task<List<(Brep, TransformSRT)>> ExtractTools(IEnumerable<QGuid> toolGuids)
        {
            var toolBodies = new List<(Brep, TransformSRT)>();
            var geomTable = await _model.GetGeometry();

            // for all instances and the instances in these assemblies: if they have geometry, labeled by the given tool guids: 
            // write to toolBodies: whole transformation to global | Globaltrafo o ModelTotGlobalTrafo o partialInstance2 trafo
            foreach (var guid in toolGuids)
            {
                var labeledBreps = await CalculationUtilities.GetLabeledBreps(guid, true, _model, _scopeFilter);
                foreach (var labeledBrep in labeledBreps)
                {
                    if (labeledBrep.IsEmpty())
                        continue;

                    var toolBrep = labeledBrep.Brep;
                    var toolTrafo = labeledBrep.Transformation;
                    // Combines the brep's transformation with this model's model-to-global
                    // transform, giving a global placement that PrepareToolsForModel later
                    // converts with the target model's global-to-model transform.
                    var x = toolTrafo.ConcatenateBefore(geomTable.GetModelToGlobalTransform());
                    toolBodies.Add((toolBrep, x));
                }
            }

            return toolBodies;
        }

        /// <summary>
        /// The result holds one brep per input pair, in the same order.
        /// </summary>
        List<Brep> PrepareToolsForModel(List<(Brep brep, TransformSRT trafo)> tools, GeometryTable geomTableOfModel)
        {
            TransformSRT globalToModelTrafo = geomTableOfModel.GetGlobalToModelTransform();
            var transformedTools = new List<Brep>(tools.Count);
            foreach (var (brep, trafo) in tools)
            {
                var globalTrafo = trafo.ConcatenateBefore(globalToModelTrafo);
                transformedTools.Add(brep.GetTransformedClone(globalTrafo));
            }
            return transformedTools;
        }

        async Task ApplyBoolean(GeometryTable.InstancePath blankPath, Brep blank, List<Brep> tools, ModelModifications modelModifications, ScopeFilter scopeFilter, ErrorCollection errors, bool keepAsOneProduct)
        {
            TransformSRT worldTransformation = blankPath.LeafToWorld();
            var blankCopy = blank.GetTransformedClone(worldTransformation);
            var blankSubtractedBySolids = BooleanOperations.DoBoolean(blankCopy, tools, BooleanType);

            // An empty result is not transformed back, but it is still passed to splitting.
            if (!blankSubtractedBySolids.IsEmpty())
                worldTransformation.Invert().TransformBrep(blankSubtractedBySolids);

            await ProductSplitting.SplitBrepInstance(blankPath, _model, modelModifications, scopeFilter, blankSubtractedBySolids, errors, _twister, keepAsOneProduct);
        }

        Model _model;
        ScopeFilter _scopeFilter;
        MT19937 _twister;
    }
}
