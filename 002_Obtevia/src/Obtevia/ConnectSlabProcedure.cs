/*
 * Helpers for the slab connection procedure. They gather the boundary layers, filter candidate
 * parts by IFC type, pick a start point on a slab and derive an intersection tolerance.
 * GetBoundaryLayers flattens the selected boundary parts into guids of one model, and
 * GetMinimalBoundaryThickness measures those layers to feed GetBoundaryTol. GetStartPoint takes a
 * picked hit and, when it is not already on one of the slab layer's lead faces, moves it to the
 * nearest point on those faces through GetClosestHitOnBrep. Both type filters follow one pattern:
 * accept a direct type, accept a member only if some parent has that type, and reject the rest.
 */
using Teltazo.SolidsSharp.Core;
using Obtevia.CalculationBasis;
using Obtevia.GeometryOperations;
using Obtevia.MicroIfc;
using Obtevia.Procedures;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.PointHits;
using OblaVio.QColor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace Obtevia
{
    public static partial class Procs
    {

        public partial class ConnectSlabProcedure : Procedure
        {
            /// <summary>
            /// Returns (null, null) for no selection and (guids, model) when every part lies in one
            /// model. As soon as a second model appears it returns the guids gathered so far with a
            /// null model, so a null model marks either an empty or a mixed selection.
            /// </summary>
            private static async Task<(List<QGuid>?, Model?)> GetBoundaryLayers(ConnectSlabInput input)
            {
                if (input.BoundaryLayers == null || input.BoundaryLayers.Count == 0)
                {
                    return (null, null);
                }

                Model? model = null;
                var boundaryLayerGuids = new List<QGuid>();
                foreach (var (newModel, guids) in input.BoundaryLayers.SplitPerModel())
                {
                    if (model == null)
                    {
                        // first iteration
                        model = newModel;
                    }
                    else if (ReferenceEquals(newModel, model) is false)
                    {
                        // Models are compared by reference, so a part group from any other model
                        // instance stops the collection here and leaves later parts out of the
                        // list.
                        return (boundaryLayerGuids, null);
                    }
                    boundaryLayerGuids.AddRange(guids);
                }

                return (boundaryLayerGuids, model);
            }

            /// <summary>
            /// Falls back to the raw hit point in three cases: the slab layer has no lead surfaces,
            /// the hit is already on a lead face, or no closest point can be found. The point moves
            /// only when a closest point on the lead faces exists.
            /// </summary>
            private static async Task<IwVector3d> GetStartPoint(QGuid slabLayer, GeometryTableQuery.HitWithPath hitWithPath, Model model, ScopeFilter scopeFilter)
            {
                GeometryCache geomCache = await model.GetGeometryCache();
                GeometryTable geometryTable = await model.GetGeometry();
                (LeadSurfaces? leadSurfacesSlab, _) = await geomCache.GetLeadSurfaces(slabLayer, model, scopeFilter);
                if (leadSurfacesSlab == null)
                {
                    return hitWithPath.HitPoint;
                }

                LabeledBrep hitPathBrep = await hitWithPath.Path.GetBrep();
                // A face hit whose index is among the slab's lead faces on the hit brep is kept
                // unchanged. Hits on any other subentity type, or on faces outside the lead set,
                // go on to the projection below.
                if (hitWithPath.Path.SubentId.Type == GeometryTable.SubentId.EType.Face
                    && leadSurfacesSlab.GetLeadFacesIndexes(hitPathBrep).Contains(hitWithPath.Path.SubentId.Id))
                {
                    return hitWithPath.HitPoint;
                }

                // The projection uses the same instance path that was hit, so the search stays
                // within that instance's brep.
                var closestHitOnSlab = await GetClosestHitOnBrep(hitWithPath.Path.InstancePath, hitWithPath.HitPoint, leadSurfacesSlab);
                if (closestHitOnSlab == null)
                {
                    return hitWithPath.HitPoint;
                }

                return closestHitOnSlab.Value.HitPoint;
            }


            /// <summary>
            /// Works in the brep's local frame, bringing the world point in through the inverse of
            /// the instance transformation. Only the lead faces are copied into the searched brep,
            /// so the result cannot land on other faces. Returns null when that copy is empty or no
            /// boundary point is found.
            /// </summary>
            private static async Task<GeometryTableQuery.HitWithPath?> GetClosestHitOnBrep(GeometryTable.InstancePath instancePath, IwVector3d point, LeadSurfaces leadSurfaces)
            {
                LabeledBrep labeledBrep = await instancePath.GetBrep();
                var pointInBrepCoords = labeledBrep.Transformation.Invert().TransformPoint(point);

                var brepToProcess = labeledBrep.Brep.CopyFaces(leadSurfaces.GetLeadFaces(labeledBrep));

                if (brepToProcess.IsEmpty())
                {
                    return null;
                }

                var hitOnBrep = brepToProcess.GetClosestPointOnBoundary(pointInBrepCoords);
                if (hitOnBrep == null)
                {
                    return null;
                }
                return GeometryTableQuery.HitWithPath.FromPointHit(instancePath, hitOnBrep.Value);
            }
            /// <summary>
            /// Accepts roofs outright and accepts members only when some ancestor within the scope
            /// filter is a roof. Every other type is rejected, including a member without a roof
            /// ancestor.
            /// </summary>
            private static bool BoundaryTypeFilter(QGuid boundaryProduct, DeclarationTable.DeclarationTableState declarations, RelationTable.RelationTableState relations, ScopeFilter scopeFilter)
            {
                if (declarations.IsOfType(boundaryProduct, IfcObjectDefinitionEnum.IfcRoof))
                {
                    // honorable exception for roof instances
                    return true;
                }

                if (!declarations.IsOfType(boundaryProduct, IfcObjectDefinitionEnum.IfcMember))
                {
                    return false;
                }

                // check for roof elements
                var parentGuids = CalculationUtilities.GetAllParents(boundaryProduct, relations, scopeFilter);
                return parentGuids.Any(p => declarations.IsOfType(p, IfcObjectDefinitionEnum.IfcRoof));
            }

            /// <summary>
            /// Same pattern as BoundaryTypeFilter, widened to slabs. A slab or roof passes
            /// directly, and a member passes when any ancestor is a slab or roof.
            /// </summary>
            private static bool SlabTypeFilter(QGuid slabPart, DeclarationTable.DeclarationTableState declarations, RelationTable.RelationTableState relations, ScopeFilter scopeFilter)
            {
                if (TypesUtilities.IsSlabOrRoof(declarations, slabPart))
                {
                    // honorable exception for slabs and roofs
                    return true;
                }

                if (!declarations.IsOfType(slabPart, IfcObjectDefinitionEnum.IfcMember))
                {
                    return false;
                }

                // check for slab or roof elements
                var parentGuids = CalculationUtilities.GetAllParents(slabPart, relations, scopeFilter);
                return parentGuids.Any(p => TypesUtilities.IsSlabOrRoof(declarations, p));
            }

            /// <summary>
            /// Tolerance for intersections of boundaryLayer and slabLayer.
            /// Below a tenth of the minimal thickness and 0.1 millimeter (0.0001 meters).
            /// </summary>
            /// <param name="minThicknessWorld">Minimal thickness of the boundary layers.</param>
            /// <param name="oneMeter">Length of one meter in model units.</param>
            private static double GetBoundaryTol(double minThicknessWorld, double oneMeter)
            {
                // Example: with millimeter model units (oneMeter = 1000) and a thinnest boundary
                // of 200, the result is min(0.1, 20) = 0.1. With a thinnest boundary of 0.5 it is
                // min(0.1, 0.05) = 0.05.
                return Math.Min(0.0001 * oneMeter, 0.1 * minThicknessWorld);
            }

            /// <summary>
            /// Layers whose lead surfaces cannot be obtained, or that report an error, are skipped.
            /// With no measurable layer the result stays double.MaxValue, and GetBoundaryTol then
            /// falls back to its 0.1 mm term.
            /// </summary>
            private static async Task<double> GetMinimalBoundaryThickness(IEnumerable<QGuid> boundaryLayers, Model model, ScopeFilter scopeFilter)
            {
                GeometryCache geomCache = await model.GetGeometryCache();
                double minThickness = double.MaxValue;
                foreach (var boundaryLayer in boundaryLayers)
                {
                    (LeadSurfaces? leadSurfaces, CalculationError? error) = await geomCache.GetLeadSurfaces(boundaryLayer, model, scopeFilter);
                    if (leadSurfaces == null || error != null)
                    {
                        continue;
                    }

                    // Taken as the layer's thickness and compared against the running minimum.
                    double totalThickness = leadSurfaces.DistanceBetween();
                    if (minThickness > totalThickness)
                    {
                        minThickness = totalThickness;
                    }
                }
                return minThickness;
            }
        }
    }
}
