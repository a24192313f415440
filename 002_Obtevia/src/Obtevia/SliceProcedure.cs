/*
 * Slices the brep geometry of the selected parts with a list of surfaces and writes the resulting
 * pieces back into editable models. Execution groups the parts by model. For each model it merges
 * the parts' extents, moves every surface into model space and stretches it to reach the corners
 * of those extents, and collects the brep instance paths. It then slices each brep in world
 * coordinates and hands the pieces, in local coordinates, to ProductSplitting. All edits for one
 * model are collected in a single ModelModifications and applied at the end, and cancellation is
 * checked only between models.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Obtevia.CalculationBasis;
using Obtevia.GeometryOperations;
using Obtevia.MicroIfc;
using OblaVio.Booleans;
using OblaVio.BrepVariants;
using OblaVio.SurfaceExtensions;
using OblaVio.Transformations;

namespace Obtevia
{
   public static partial class Procs
   {
      public partial class SliceProcedure : Procedure
      {
         /// <summary>
         /// Each model's errors go into the shared ErrorCollection, and exceptions that escape a
         /// model go into the exception list, so one failing model does not stop the others.
         /// </summary>
         public override async Task<ProcedureExecutionResult> ExecuteImplementation(ProcedureInput procedureInput,
            ScopeFilters scopeFilters,
            Func<Task<bool>> isCanceledWithYield)
         {
            SliceInput input = (SliceInput)procedureInput;
            ErrorCollection errors = new ErrorCollection(Name);
            List<Exception> exceptions = new List<Exception>();

            bool isCanceled = false;
            // Grouping by model lets each model use its own geometry table, scope filter and
            // modification set.
            Dictionary<Model, HashSet<QGuid>> splittedPerModel = input.Parts.SplitPerModel();
            foreach ((var model, HashSet<QGuid> guids) in splittedPerModel)
            {
               // A model that fails the editable check is skipped, but its parts still count
               // toward the types reported at the end.
               if (!ProcedureImplementationUtilities.CheckEditableModel(model, errors))
                  continue;

               await ExecuteForModel(model, guids, scopeFilters, input.Surfaces, errors, exceptions);

               // Cancellation is checked after a model is fully processed, so a model that has
               // started always has its modifications applied.
               if (await isCanceledWithYield())
               {
                  isCanceled = true;
                  break;
               }
            }

            // Types are collected over every grouped model, including models that were skipped or
            // never reached because of cancellation.
            string? types = await IfcQueryUtils.GetTypes(splittedPerModel);
            return new ProcedureExecutionResult(Localization.Sliced ?? "", types, "", errors, exceptions, isCanceled);
         }

         /// <summary>
         /// Per-instance failures are recorded as errors and the loop continues. An exception
         /// outside that loop lands in the list and skips ApplyModification, so none of that
         /// model's edits are applied.
         /// </summary>
         private async Task ExecuteForModel(Model model,
                                              IEnumerable<QGuid> guids,
                                              ScopeFilters scopeFilters,
                                              List<(IwSurface surface, TransformSRT? toModelOfLead)> surfaces,
                                              ErrorCollection errors,
                                              List<Exception> exceptions)
         {
            try
            {
               GeometryTable geometryTable = await model.GetGeometry();

               // Compute model extents
               IwExtent3dBuilder modelExtentsBuidler = default;
               // Parts without extents add nothing, so the merged box covers only the parts that
               // have geometry.
               foreach (QGuid guid in guids)
               {
                  if (await geometryTable.GetExtents(guid) is IwExtent3d modelExtent)
                     modelExtentsBuidler.AddExtent(modelExtent);
               }

               IwExtent3d? modelExtents = modelExtentsBuidler.ToExtent(0); // if there is at least one 'part', then an extent is build, if not, this is null

               // The surfaces are prepared once per model and reused for every brep in it.
               List<IwSurface> surfacesInModelSpace = PrepareSurfacesForModel(surfaces, geometryTable, modelExtents);

               ScopeFilter scopeFilter = scopeFilters.GetScopeFilter(model);
               ModelModifications modelModifications = await ModelModifications.StartFrom(model);

               var instancePaths = new List<GeometryTable.InstancePath>();
               var keepAsOneProduct = new HashSet<QGuid>();

               foreach (var guid in guids)
               {
                  List<GeometryTable.InstancePath> instancePathOfGuid = await GeometryTableQuery.CollectInstancePaths(geometryTable, guid);
                  // A part that may not be split into several products is marked here, and
                  // ApplySlice later receives that flag for each of its instance paths.
                  if (!ProductSplitting.AllowedToSplitInMultipleProducts(guid, await (model.GetRelationTable()), instancePathOfGuid))
                     keepAsOneProduct.Add(guid);

                  foreach (var path in instancePathOfGuid)
                  {
                     // One part can have several instance paths. Only paths whose leaf is a brep
                     // are sliced, and every other path is reported as an error.
                     if (path.Leaf() is not GeometryTable.BrepGeometry)
                        errors.AddError(new CalculationError(QLogLevel.Error, "ExecuteBrepOperation: input geometry is not a brep", null, path.ProductGuid));
                     else
                        instancePaths.Add(path);
                  }
               }

               // All collected paths are prefetched before the loop so GetBrep is not called on
               // cold data one path at a time.
               GeometryTableQuery.Prefetch(geometryTable, instancePaths);

               foreach (var instancePath in instancePaths)
               {
                  try // to get clearer error message, otherwise the calculation cancels too fast...
                  {
                     Brep sourceBrep = (await instancePath.GetBrep()).Brep;
                     // An empty brep is reported and skipped instead of being sliced.
                     if (sourceBrep.IsEmpty())
                     {
                        errors.AddError(new CalculationError(QLogLevel.Error, "ExecuteBrepOperation: input brep is empty", null, instancePath.ProductGuid));
                        continue;
                     }

                     await ApplySlice(instancePath, sourceBrep, surfacesInModelSpace, model, modelModifications, scopeFilter, errors, keepAsOneProduct.Contains(instancePath.ProductGuid));
                  }
                  catch (Exception e)
                  {
                     errors.AddError(new CalculationError(QLogLevel.Critical, "Exception in ExecuteBrepOperation: " + e.Message, null, instancePath.ProductGuid));
                  }
               }

               // Every slice of this model was queued in modelModifications, and this call commits
               // them together.
               await model.ApplyModification(modelModifications);
            }
            catch (Exception e) { exceptions.Add(e); }
         }

         /// <summary>
         /// Each surface pairs with an optional transform. The surfaces are returned in the same
         /// order as given, one output per input.
         /// </summary>
         private List<IwSurface> PrepareSurfacesForModel(List<(IwSurface surface, TransformSRT? toModelOfLead)> surfaces, GeometryTable geomTableOfModel, IwExtent3d? workingExtents)
         {
            // Extend the slicing surfaces so that they intersect all bodies of the model
            List<PointExtension>? pointsToContainModel = null;
            // With no extents (no part had any), the surfaces are only transformed and never
            // extended.
            if (workingExtents != null)
            {
               Span<IwVector3d> corners = stackalloc IwVector3d[8];
               // The eight box corners are the points each surface is extended toward, each paired
               // with a zero vector.
               workingExtents.Value.ComputeEightCorners(corners);
               pointsToContainModel = new List<PointExtension>(8);
               foreach (var corner in corners)
                  pointsToContainModel.Add(new PointExtension(corner, IwVector3d.Zero));
            }

            // Prepare the given surfaces for use on this model.
            TransformSRT globalToModel = geomTableOfModel.GetGlobalToModelTransform();
            List<IwSurface> surfacesInModelSpace = new List<IwSurface>(surfaces.Count);

            foreach ((IwSurface editSurface, TransformSRT? toModelOfLead) in surfaces)
            {
               // A surface with its own transform has it combined with the global-to-model
               // transform, and otherwise the global-to-model transform alone is used.
               TransformSRT surfaceToModel = toModelOfLead is { } t ? t.ConcatenateBefore(globalToModel) : globalToModel;
               IwSurface transformedSurface = surfaceToModel.GetTransformedSurface(editSurface);
               if (pointsToContainModel != null)
               {
                  // If the extension returns null, the transformed surface is used without
                  // extension.
                  IwSurface? extendedSurface = SurfaceExtensionTools.GetExtendedSurface(transformedSurface, null, pointsToContainModel, 1, 1e-10);
                  if (extendedSurface != null)
                     transformedSurface = extendedSurface;
               }

               surfacesInModelSpace.Add(transformedSurface);
            }

            return surfacesInModelSpace;
         }

         /// <summary>
         /// The brep is taken to world coordinates with the path's leaf-to-world transform, sliced,
         /// and the pieces are brought back with the inverse transform.
         /// </summary>
         private async Task ApplySlice(GeometryTable.InstancePath brepPath,
                                       Brep brep,
                                       List<IwSurface> surfaces,
                                       Model model,
                                       ModelModifications modelModifications,
                                       ScopeFilter scopeFilter,
                                       ErrorCollection errors,
                                       bool keepAsOneProduct)
         {
            var leafToWorld = brepPath.LeafToWorld();
            List<Brep> resultingBreps = CutOperations.SliceBySurfaces(brep.GetTransformedClone(leafToWorld), surfaces);

            // Bring result into brep's origin
            if (!resultingBreps.IsNullOrEmpty())
            {
               // The pieces are returned to the brep's own coordinates so they can take its place
               // under the same instance path.
               TransformSRT worldToLocal = leafToWorld.Invert();
               resultingBreps.ForEach(resBrep => worldToLocal.TransformBrep(resBrep));
            }

            // This call is made even when slicing returned no pieces. The final two arguments are
            // passed as fixed values.
            await ProductSplitting.SplitBrepInstance(brepPath, model, modelModifications, scopeFilter, resultingBreps, errors, null, keepAsOneProduct, false);
         }
      }
   }
}
