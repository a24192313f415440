/*
 * Moves the faces of connected products onto target surfaces taken from each base product's lead
 * surfaces, which are a reference surface and an opposing surface. The public entry point
 * snapshots the model geometry into modification objects. It then processes each connection
 * subgroup in turn and applies all changes to the model once at the end. For each subgroup, the
 * private overload fetches lead surfaces and breps and computes a target surface and tolerance per
 * face path. It then passes those face paths, with a brep-rewriting callback, to
 * DirectGeometryChange.ExecuteFaceOperation, which records results into the shared geomDiff and
 * geomMetaDiff.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Obtevia.CalculationBasis;
using Obtevia.GeometryOperations;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.RelationTable;
using OblaVio.BrepVariants;
using OblaVio.Creation;
using OblaVio.LocalOperations;
using OblaVio.MathUtilities;
using OblaVio.Transformations;
using static Obtevia.GeometryTable;

namespace Obtevia.Procedures
{
    public static partial class ConnectionsUtilities
    {
        /// <summary>
        /// Gates both the handler registration in the static constructor and all drawing inside the
        /// face callback; because registration happens only once at type initialisation, setting
        /// this to true later at runtime enables drawing without registering handlers.
        /// </summary>
        static private bool _bDrawDebugGraphics = false;

        static ConnectionsUtilities()
        {
            if (_bDrawDebugGraphics)
            {
                DebugGraphics.Instance.RegisterEventHandlers();
            }
        }

        public static async System.Threading.Tasks.Task RestoreConnections(
            ConnectedFacesGroup                  connectionGroup,
            LeadSurfaceUse                       leadSurfaceUse,
            Model                                model,
            Obtevia.CalculationBasis.ErrorCollection errors,
            ScopeFilter                          scopeFilter,
            FSPTracker?                          fspTracker = null)
        {
            // Do not modify the original geometry yet
            GeometryTable                 geometry  = await model.GetGeometry();
            // Every subgroup writes into these two modification objects, so the model itself is
            // untouched until ApplyModification runs after all subgroups have been processed.
            GeometryTableModifications    geomDiff     = GeometryTableModifications.StartFrom(geometry, fspTracker);
            GeometryMetaDataModifications geomMetaDiff = GeometryMetaDataModifications.StartNew();

            await RestoreConnections(connectionGroup, leadSurfaceUse,
                model, geomDiff, geomMetaDiff, errors, scopeFilter, fspTracker);

            await model.ApplyModification(geomDiff, geomMetaDiff);
        }

        /// <summary>
        /// Takes caller-owned modification objects so several connection groups can be accumulated
        /// into one diff before the caller applies it.
        /// </summary>
        public static async System.Threading.Tasks.Task RestoreConnections(ConnectedFacesGroup connectionGroup,
            LeadSurfaceUse leadSurfaceUse, Model model, GeometryTableModifications geomDiff,
            GeometryMetaDataModifications geomMetaDiff, Obtevia.CalculationBasis.ErrorCollection errors,
            ScopeFilter scopeFilter, FSPTracker?   fspTracker = null)
        {
            // Subgroups are awaited one after another; note that the private overload takes
            // fspTracker, scopeFilter and errors in a different order than this one.
            foreach (List<Connection> subGroup in connectionGroup)
            {
                await RestoreConnections(subGroup, leadSurfaceUse,
                    model, geomDiff, geomMetaDiff, fspTracker, scopeFilter, errors);
            }
        }

        private static async System.Threading.Tasks.Task RestoreConnections(List<Connection> connections,
            LeadSurfaceUse leadSurfaceUse, Model readonlyModel, GeometryTableModifications geomDiff,
            GeometryMetaDataModifications geomMetaDiff, FSPTracker?   fspTracker, ScopeFilter scopeFilter,
            Obtevia.CalculationBasis.ErrorCollection errors)
        {
            // Keyed only by the face's SubentId.Id, not the full path, so two connections whose
            // faces share an id share one entry and TryAdd keeps the first; only the first brep
            // returned for the base product is stored.
            Dictionary<int, (LeadSurfaces?, LabeledBrep)> faceInd2Surfaces = new();

            // Retrieve reference and opposing surfaces
            foreach (Connection connection in connections)
            {
                (LeadSurfaces?, List<LabeledBrep>, CalculationError?) result =
                    await LeadSurfaceCalc.GetLeadSurfacesWithBreps(connection.BaseProduct, readonlyModel, scopeFilter);

                LeadSurfaces?   opposing_reference = result.Item1;
                List<LabeledBrep>? brePs               = result.Item2;
                CalculationError?  fetchError          = result.Item3;
                if (fetchError != null)
                {
                    errors.AddError(fetchError);
                    // A single fetch failure abandons the whole subgroup before any surface is
                    // computed, so none of its faces change; other subgroups still run.
                    return;
                }

                faceInd2Surfaces.TryAdd(connection.FacePath.SubentId.Id, (opposing_reference, brePs[0]));
            }

            // Compute the target surface of every face
            Dictionary<FullSubentPath, (IwSurface, double)> facePathToNewSurface = new();
            foreach (Connection connection in connections)
            {
                // Earlier restorations may have renamed the face, so the remapped path is used as
                // the key for the result, while the lookup into faceInd2Surfaces still uses the
                // original face id.
                FullSubentPath?     facePathAfterRestoring = fspTracker?.GetRemappedFSP(connection.FacePath);
                FullSubentPath      newFacePath            = facePathAfterRestoring ?? connection.FacePath;
                int                 index                     = connection.FacePath.SubentId.Id;
                (LeadSurfaces?, LabeledBrep) leadSurfaceNullable       = faceInd2Surfaces[index];
                LeadSurfaces         targetLeadSurfaces        = leadSurfaceNullable.Item1!;
                LabeledBrep         brep                      = leadSurfaceNullable.Item2;
                // The inverse of the instance's leaf-to-world transform, used to bring the
                // world-space target surface and tolerance into the face's own instance space.
                TransformSRT         brepSpaceToWorld          = newFacePath.InstancePath.LeafToWorld().Invert();
                // Brep vertices placed by the brep's Transformation; they are enumerated lazily
                // and used only to bound a planar target surface.
                IEnumerable<IwVector3d> samplesWorld              = brep.Brep.EnumerateVertices().Select(v => brep.Transformation.TransformPoint(v.GetPoint()));
                
                IwSurface?  newFaceSurface    = null;
                double      maxDistFromSurface = 1e-10;
                // A DistToRef of 0 selects the reference surface, 1 selects the opposing surface,
                // and any other value such as 0.5 is passed on as an intermediate position.
                if (connection.DistToRef.HasValue)
                {
                    double distToRef = connection.DistToRef.Value;

                    // If the face is still flush to ref or opp and flushness is desired, take its surface
                    if (DoubleCompare.Equal(distToRef, 0.0, 1e-10))
                    {
                        // When the face is flush but leadSurfaceUse excludes that side,
                        // newFaceSurface stays null, no entry is recorded, and the face keeps its
                        // geometry.
                        if (leadSurfaceUse == LeadSurfaceUse.Reference ||
                            leadSurfaceUse == LeadSurfaceUse.Both)
                        {
                            newFaceSurface = targetLeadSurfaces.GetReferenceSurface();
                        }
                    }
                    else if (DoubleCompare.Equal(distToRef, 1.0, 1e-10))
                    {
                        if (leadSurfaceUse == LeadSurfaceUse.Opposing ||
                            leadSurfaceUse == LeadSurfaceUse.Both)
                        {
                            newFaceSurface = targetLeadSurfaces.GetOpposingSurface();
                        }
                    }
                    // Otherwise try to find a matching surface within the ref-opp surfaces
                    else if (!DoubleCompare.Equal(distToRef, 1.0, 1e-10) &&
                             !DoubleCompare.Equal(distToRef, 0.0, 1e-10))
                    {
                        newFaceSurface = GetMidSurface(targetLeadSurfaces, brep, distToRef);
                    }

                    // The lead surfaces' tolerance replaces the 1e-10 default whichever side was
                    // chosen, and it later decides whether a face already matches its target.
                    maxDistFromSurface = targetLeadSurfaces.Tolerance;
                }
                // If no flushness to ref/opp when connected, but a coordinate distance, then use that coordinate system
                else
                {
                    // This branch requires LeadCoordinates to be set; .Value throws if it is null.
                    // The lead surfaces are fetched for the product owning the face's instance,
                    // not the base product.
                    LeadCoordinates leadCoords = connection.LeadCoordinates!.Value;
                    (LeadSurfaces?, List<LabeledBrep>, CalculationError?) result =
                        await LeadSurfaceCalc.GetLeadSurfacesWithBreps(newFacePath.InstancePath.ProductGuid, readonlyModel, scopeFilter);
                    LeadSurfaces? opposingReference = result.Item1;
                    CalculationError? fetchError = result.Item3;
                    if (fetchError != null)
                    {
                        // Unlike the first loop, a failure here silently skips only this face and
                        // adds no error.
                        continue;
                    }

                    // The plane is built from the face product's lead surfaces together with the
                    // base product's, so the tolerance takes the larger of the two.
                    newFaceSurface = PlaneFromLeadCoordinates(in leadCoords, opposingReference!, targetLeadSurfaces);

                    maxDistFromSurface = Math.Max(targetLeadSurfaces.Tolerance,
                        opposingReference!.Tolerance);
                }

                if (newFaceSurface != null)
                {
                    // Example: with an instance scale of 2 and a tolerance of 1e-6, the stored
                    // comparison tolerance is 2e-6; a later connection mapping to the same path
                    // overwrites this entry.
                    facePathToNewSurface[newFacePath] = new(
                        brepSpaceToWorld.GetTransformedSurface(
                            TryGetFiniteSurface(newFaceSurface, samplesWorld)),
                        Math.Abs(brepSpaceToWorld.Scale) * maxDistFromSurface);
                }
            }

            // Snapshots the keys so the operation receives a fixed sequence independent of the
            // dictionary.
            IEnumerable<FullSubentPath> facePaths = facePathToNewSurface.Keys.ToArray();

            Func<Brep, List<int>, TransformSRT, InstancePath, System.Threading.Tasks.Task<Brep>>
                transformNeedingFaces = async (brep, faceIndices, toWorld, originalPath) =>
                {
                    List<Face> originalFaces = brep.GetFaces();

                    Dictionary<int, IwSurface> mods = new();
                    // Find the faces that need to be changed
                    foreach (int faceId in faceIndices)
                    {
                        // Rebuilds the full face path from the instance path and face index so it
                        // matches the keys stored in facePathToNewSurface.
                        FullSubentPath fsp = FullSubentPath.Create(originalPath, SubentId.EType.Face, faceId);
                        if (facePathToNewSurface.TryGetValue(fsp, out (IwSurface, double) tuple))
                        {
                            // Faces already lying on their target within the stored tolerance are
                            // left out of mods, so SetSurf only moves faces that actually differ;
                            // faceId is used directly as an index into GetFaces.
                            if (!tuple.Item1.SameGeometryWith(originalFaces[faceId].GetSurface(false),
                                    tuple.Item2, out _, out _))
                            {
                                mods[faceId] = tuple.Item1;
                            }
                        }
                    }

                    if (_bDrawDebugGraphics)
                    {
                        Gfx.Erase();
                        brep.Draw();
                        Gfx.Show();

                        foreach (var vPair in mods)
                        {
                            Gfx.ChangeCurrentColor();
                            brep.GetFace(vPair.Key).Draw(Teltazo.SolidsSharp.Brep.CurveDisplayType.EdgesOnly);
                            Gfx.Show();
                            vPair.Value.DrawShrunk(20, 20, 0.4997);
                            Gfx.Show();
                        }
                    }
                    // All changed faces are set in one call so adjacent modified faces are solved
                    // together.
                    Brep result = brep.SetSurf(mods, MoveType.Mixed);
                    if (_bDrawDebugGraphics)
                    {
                        Gfx.Erase();
                        result.Draw();
                        Gfx.Show();
                    }

                    // An empty result falls back to the unchanged brep, so a failed surface change
                    // leaves the body as it was.
                    return result.IsEmpty() ? brep : result;
                };

            GeometryMetaDataTable geometryMetaData = await readonlyModel.GetGeometryMetaData();

            await DirectGeometryChange.ExecuteFaceOperation(facePaths, transformNeedingFaces,
                geometryMetaData, geomDiff, geomMetaDiff,
                errors);
        }

        /// <summary>
        /// Values within the brep's own tolerance of 0 or 1 snap to the reference or opposing
        /// surface; any other value yields an intermediate surface placed by the brep's
        /// Transformation.
        /// </summary>
        private static IwSurface GetMidSurface(LeadSurfaces   leadSurfaces,
            LabeledBrep leadSurfaceBrep, double midValue)
        {
            if (DoubleCompare.Zero(midValue, leadSurfaceBrep.Brep.GetTolerance()))
            {
                return leadSurfaces.GetReferenceSurface();
            }
            
            if (DoubleCompare.Equal(midValue, 1.0, leadSurfaceBrep.Brep.GetTolerance()))
            {
                return leadSurfaces.GetOpposingSurface();
            }
            
            IwSurface midSurface = LeadSurfaceUtilities.GetIntermediateSurface(leadSurfaces, in leadSurfaceBrep, midValue);
            return leadSurfaceBrep.Transformation.GetTransformedSurface(midSurface);
        }

        /// <summary>
        /// Infinite planes are replaced by finite planes bounded by the sample points, passing 0.0
        /// as the last argument; every other surface type is returned unchanged.
        /// </summary>
        private static IwSurface TryGetFiniteSurface(IwSurface surface, IEnumerable<IwVector3d> samples)
        {
            if (surface is IwPlane plane)
            {
                return SurfaceCreation.CreateFinitePlaneWithSamples(plane, samples, 0.0);
            }

            return surface;
        }
    }
}
