/*
 * Adds two operations to a boundary-represented solid, each walking its faces, surfaces, curves or
 * vertices. The section routine intersects each face's surface with a plane and can recover a
 * missing parameter-space curve by dropping the 3D result onto the surface and lifting it back. It
 * then lets the face trim the results to its boundary and appends them to the caller's lists. The
 * deform routine rebuilds every surface and curve through a space deformer, swaps in the rebuilt
 * geometry only where the deformation exceeds a size-based limit, and moves each vertex.
 */
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using System;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Brep
{


    public partial class IwBrep : IwAObject
    {
        /// <summary>
        /// Each output list is optional and is emptied at the start, so results from earlier calls
        /// never carry over; a face whose intersection or trimming throws is skipped and adds
        /// nothing.
        /// </summary>
        public void CreatePlanarSectionCurves(IwVector3d crPlanePoint, IwVector3d crPlaneNormal, double cpdOpt3DApproximationTol, double cpdOptAngleTolRadians, List<IwCurve>? pOpt3DSectionCurves, List<IwCurve>? pOptUVSectionCurves, List<IwFace>? pOptFaceOfUVCurves, bool bForceUVClassify)
        {
            if (pOpt3DSectionCurves != null) { pOpt3DSectionCurves.Clear(); }
            if (pOptUVSectionCurves != null) { pOptUVSectionCurves.Clear(); }
            if (pOptFaceOfUVCurves != null) { pOptFaceOfUVCurves.Clear(); }
            var uvSectionCurves = new List<IwCurve>();
            var replacedSectionCurves = new List<IwCurve>();
            var sectionCurves3d = new List<IwCurve>();
            var faceLst = new List<IwFace>();
            GetFaces(faceLst);
            var goodCurveResults = new List<IwCurve>(3);
            for (var i = 0; i < faceLst.Count; i++)
            {
                var face = faceLst[i];
                var uvExt = face.UVDomain;
                var surface = face.Surface;
                var pt3dCurvelst = new List<IwCurve>();
                var uvCurvelst = new List<IwCurve>();
                try
                {
                    // The surface fills two parallel lists, so index j in the 3D list pairs with
                    // index j in the UV list, and a UV slot may be null.
                    surface.CreatePlanarSectionCurves(uvExt, crPlanePoint, crPlaneNormal, cpdOpt3DApproximationTol, cpdOptAngleTolRadians, pt3dCurvelst, uvCurvelst);
                }
                catch
                {
                    continue;
                }
                int count = pt3dCurvelst.Count;
                // count is read once, so pieces appended below are not revisited by this loop.
                for (int j = 0; j < count; j++)
                {
                    IwCurve _3dSectCurve = pt3dCurvelst[j];
                    IwCurve pt3dCurvelstResult = _3dSectCurve;
                    if (bForceUVClassify)
                    {
                        var _3dSectCurveIsDegenerate = _3dSectCurve.IsDegenerate();
                        // UV recovery runs only for a non-degenerate curve with no UV partner, and
                        // only when the caller asked for UV curves.
                        if (!_3dSectCurveIsDegenerate && pOptUVSectionCurves != null && uvCurvelst[j] == null)
                        {
                            double bgnDst, endDst;
                            try
                            {
                                var sectCurveExt = _3dSectCurve.NaturalInterval;
                                surface.DropAndTrimCurve(uvExt, _3dSectCurve, sectCurveExt, face.Tolerance / 3.0, out bgnDst, out endDst, goodCurveResults, true, true);
                            }
                            catch
                            {
                                // A failed drop skips only this curve, which stays in the lists
                                // with its null UV slot.
                                continue;
                            }
                            for (int k = 0; k < goodCurveResults.Count; k++)
                            {
                                IwCurve uvCurve = goodCurveResults[k];
                                IwVector3d uvPt = new IwVector3d();
                                // The sample point is taken at a fixed fraction of the piece's
                                // interval, mapped through the surface to 3D, and then reused as
                                // the point to check.
                                uvCurve.EvaluatePoint(uvCurve.NaturalInterval.Evaluate(0.824), out uvPt);
                                var uv2d = new IwVector2d(uvPt.x, uvPt.y);
                                surface.EvaluatePoint(uv2d, out uvPt);
                                try
                                {
                                    bool isInside;
                                    double uTol, vTol;
                                    // The result of this check is ignored; only a thrown exception
                                    // matters, and it discards the piece.
                                    _3dSectCurve.DropPoint(_3dSectCurve.NaturalInterval, uvPt, null, face.Tolerance * 100.0, null, out isInside, out uTol, out vTol);
                                }
                                catch
                                {
                                    uvCurve.Unlink();
                                    continue;
                                }
                                surface.LiftCurve(uvExt, uvCurve, uvCurve.NaturalInterval, face.Tolerance / 3.0, out bgnDst, out pt3dCurvelstResult, true);
                                // bgnDst from the lift is compared with ten times the face
                                // tolerance; with a tolerance of 0.001, a piece more than 0.01
                                // away is unlinked.
                                if (bgnDst > (face.Tolerance * 10.0))
                                    uvCurve.Unlink();
                                else
                                {
                                    // The first accepted piece fills the empty slot j and its
                                    // lifted curve replaces the original 3D curve, which is kept
                                    // in replacedSectionCurves. Any further piece is appended as a
                                    // new 3D/UV pair.
                                    if (k == 0)
                                    {
                                        uvCurvelst[j] = uvCurve;
                                        replacedSectionCurves.Add(pt3dCurvelst[j]);
                                        pt3dCurvelst[j] = pt3dCurvelstResult;
                                    }
                                    else
                                    {
                                        pt3dCurvelst.Add(pt3dCurvelstResult);
                                        uvCurvelst.Add(uvCurve);
                                    }
                                }
                            }
                        }
                    }
                }
                try
                {
                    // Trimming appends to the shared working lists, which are moved into the
                    // outputs and cleared afterwards.
                    face.CreateCurvesByTrimming(cpdOpt3DApproximationTol, pt3dCurvelst, uvCurvelst, sectionCurves3d, uvSectionCurves, bForceUVClassify);
                }
                catch
                {
                    continue;
                }
                if (pOptFaceOfUVCurves != null)
                {
                    // One face entry is added per UV curve, so the face list stays index-aligned
                    // with the UV output.
                    for (int j = 0; j < uvSectionCurves.Count; j++)
                        pOptFaceOfUVCurves.Add(face);
                }
                if (pOpt3DSectionCurves != null)
                {
                    pOpt3DSectionCurves.AddRange(sectionCurves3d);
                    sectionCurves3d.Clear();
                }
                if (pOptUVSectionCurves != null)
                {
                    pOptUVSectionCurves.AddRange(uvSectionCurves);
                    uvSectionCurves.Clear();
                }
            }
        }

        /// <summary>
        /// rbPointsModified is set only when a surface or curve is replaced; vertices move either
        /// way.
        /// </summary>
        public void DeformBrep(IwSpaceDeformer pSD, out bool rbPointsModified)
        {
            rbPointsModified = false;

            IwExtent3d? optModelBBox = CalculateBoundingBox(true);
            // A solid with no bounding box is left unchanged and reports no modification.
            if (!optModelBBox.HasValue)
                return;
            IwExtent3d modelBBox = optModelBBox.Value;

            double curBrepTolerancce = Tolerance;
            // The tolerance is raised to at least one millionth of the box diagonal. For example,
            // a diagonal of 100 gives 1e-4.
            double modelDiagLenTol = modelBBox.DiagonalVector.Length() * 1e-6;
            if (curBrepTolerancce < modelDiagLenTol)
            {
                SetTolerance(modelDiagLenTol, false);
            }

            // Surfaces and curves are replaced only when their deformation exceeds twice that
            // size-based value, so 2e-4 in the example above.
            double maxDeformationMagnitudeBeforeResampling = modelDiagLenTol * 2;

            double linearApproxTol = 0.01;

            // The factors give (1 + largest coordinate) × 0.01; a largest coordinate of 99 gives
            // 1.0.
            double hookDeformTol = (1.0 + Math.Max(modelBBox.Min.MaxDimension, modelBBox.Max.MaxDimension)) * 1e-5 * 1000;

            var shouldUpdateTopology = false;

            var surfaceList = new List<IwSurface>();
            GetSurfaces(surfaceList);
            for (int i = 0; i < surfaceList.Count; i++)
            {
                var curSurface = surfaceList[i];
                var deformedSurface = new IwDeformedSurface(pSD, curSurface, false);
                var sampleGrid = new IwSurfaceSampleGrid(deformedSurface);

                // The grid is refined at the surface's own knots and fitted to the solid's
                // tolerance before the magnitude check, so it is ready if replacement is needed.
                sampleGrid.OriginalKnotsSubdivide();
                sampleGrid.ApproximateWithPoints(Tolerance);
                if (deformedSurface.CheckDeformationMagnitude(maxDeformationMagnitudeBeforeResampling))

                {
                    shouldUpdateTopology = true;
                    sampleGrid.GetBezierSurface(out var newSurface);
                    var owningFace = curSurface.OwningFace;
                    // The new Bezier surface replaces the surface on its owning face; below the
                    // limit, the original surface is kept unchanged.
                    ReplaceSurface(owningFace, newSurface, false, null, true, false, true);
                }
            }

            var curveList = new List<IwCurve>();
            GetCurves(curveList);
            var cuurveApproxSampleUvList = new List<double>();
            var edgeList = new List<IwEdge>();
            for (var i = 0; i < curveList.Count; i++)
            {
                // Curves of every kind are deformed, as the deformed curve evaluates any curve.
                var curCurve = curveList[i];
                var curNaturalInterval = curCurve.NaturalInterval;
                var deformedCurve = new IwDeformedCurve(
                    3,
                    linearApproxTol,
                    hookDeformTol,
                    curNaturalInterval,
                    curCurve,
                    pSD
                );
                cuurveApproxSampleUvList.Clear();
                // Only the two interval ends are given as samples for the Hermite fit.
                cuurveApproxSampleUvList.Add(curNaturalInterval.Min);
                cuurveApproxSampleUvList.Add(curNaturalInterval.Max);
                deformedCurve.ApproximateCurve(IwApproxAlgorithmType.Hermite, cuurveApproxSampleUvList, Tolerance, out var _, out IwBSplineCurve fitCurveResult, false);
                if (deformedCurve.CheckDeformationMagnitude(maxDeformationMagnitudeBeforeResampling))
                {
                    shouldUpdateTopology = true;
                    var owningEdge = curCurve.OwningEdge;
                    if (owningEdge != null)
                    {
                        fitCurveResult.OwningEdge = owningEdge;
                        owningEdge.Curve = fitCurveResult;
                        edgeList.Clear();
                        // For a compound edge, each edge returned by GetEdges gets the same fitted
                        // curve, as well as the compound edge itself.
                        if (owningEdge is IwCEdge owningCEdge)
                            owningCEdge.GetEdges(edgeList);
                        else
                            edgeList.Add(owningEdge);
                        for (var j = 0; j < edgeList.Count; j++)
                        {
                            edgeList[j].Curve = fitCurveResult;
                        }
                    }
                }
            }

            var vertices = new List<IwVertex>(256);
            GetVertices(vertices);
            // Every vertex is pushed through the deformer unconditionally, so vertex positions
            // change even when no geometry is replaced.
            for (int i = 0; i < vertices.Count; i++)
            {
                var vertex = vertices[i];
                IwVector3d modifiedModelPoint = pSD.DeformPoint(vertex.Point);
                vertex.Point = modifiedModelPoint;
            }
            if (shouldUpdateTopology)
            {
                rbPointsModified = true;
            }
        }
    }
}
