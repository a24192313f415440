/*
 * Holds covered co-edges that all lie on one face, plus bridge curves, and builds from them a
 * trimmed patch brep on that face's surface. PatchBrep builds the brep on first read and caches
 * it. PatchArea reads PatchBrep and caches the area of a non-empty patch. Draw and DrawPlanar
 * render the curves, the patch and an area label placed at MidPoint for debugging.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using OblaVio.BrepValidation;
using OblaVio.BrepVariants;
using OblaVio.Creation;
using OblaVio.CurveAnalysis;
using OblaVio.DebugUtilities;

namespace Obtevia.GeometryOperations
{
    public struct BridgePatch
    {
        public readonly Brep OriginalBrep;
        public readonly Vertex StartVertex;
        public readonly Vertex EndVertex;
        /// <summary>
        /// Must all share one non-empty face, or BuildPatchBrep returns an empty brep.
        /// </summary>
        public readonly List<PlanarCurve> CoveredPlanarCoEdges;
        public readonly List<PlanarCurve> BridgePlanarCurves;
        public readonly EBridgeType BridgeType;
        public readonly double Tolerance;

        /// <summary>
        /// Lazy caches where null means not yet computed; for an empty patch _patchArea stays null,
        /// so PatchArea re-checks on every read.
        /// </summary>
        private double? _patchArea;
        private Brep? _patchBrep;

        public Brep PatchBrep
        {
            get
            {
                // After the first build the cached value is returned even when the build produced
                // an empty brep.
                if (!_patchBrep.HasValue)
                {
                    _patchBrep = BuildPatchBrep();
                }

                return _patchBrep.Value;
            }
        }

        public double? PatchArea
        {
            get
            {
                if (!_patchArea.HasValue)
                {
                    Brep patchBrep = PatchBrep;
                    // An empty patch has no area, so null is returned and nothing is cached.
                    if (patchBrep.IsEmpty())
                    {
                        return null;
                    }

                    _patchArea = OblaVio.BrepAnalysis.BrepAnalysis.CalculateArea(patchBrep, 1e-05);
                }

                return _patchArea;
            }
        }

        /// <summary>
        /// The lists are kept by reference, so later edits to them are seen by the patch, but not
        /// by a brep that was already cached.
        /// </summary>
        public BridgePatch(in Brep brep, in Vertex startVertex, in Vertex endVertex, in List<PlanarCurve> coveredPlanarCoEdges,
            in List<PlanarCurve> bridgePlanarCurves, in EBridgeType fillType, double tolerance)
        {
            OriginalBrep = brep;
            StartVertex = startVertex;
            EndVertex = endVertex;
            CoveredPlanarCoEdges = coveredPlanarCoEdges;
            BridgePlanarCurves = bridgePlanarCurves;
            BridgeType = fillType;
            Tolerance = tolerance;
            _patchArea = null;
            _patchBrep = null;
        }

        public IwVector3d MidPoint
        {
            get
            {
                // Only one or two bridge curves are supported.
                if (BridgePlanarCurves == null || BridgePlanarCurves.Count == 0 || BridgePlanarCurves.Count > 2)
                {
                    throw new Exception("There are no or too many bridge curves");
                }

                IwCurve firstCurve = BridgePlanarCurves[0].Curve3d;
                // With two curves the end point of the first is returned; with one, its mid point.
                if (BridgePlanarCurves.Count == 2)
                {
                    return firstCurve.EndPoint;
                }

                return firstCurve.MidPoint;
            }
        }

        /// <summary>
        /// Builds the brep of the patch bounded by the covered co-edges and the bridge curves, on the surface of their common face
        /// </summary>
        private Brep BuildPatchBrep()
        {
            if (CoveredPlanarCoEdges == null)
            {
                IwAssert.Fails();
                return Brep.Empty();
            }

            // Finds the one face shared by all covered co-edges; an empty list leaves face unset
            // and fails below.
            Face? face = null;
            foreach (PlanarCurve coEdge in CoveredPlanarCoEdges)
            {
                Face? coEdgeFace = coEdge.Face;
                if (coEdgeFace.Equals(Face.Empty()))
                {
                    IwAssert.Fails();
                    return Brep.Empty();
                }

                if (!face.HasValue)
                {
                    face = coEdgeFace;
                }
                else if (!face.Equals(coEdgeFace))
                {
                    // All covered co-edges must lie on the same face
                    IwAssert.Fails();
                    return Brep.Empty();
                }
            }

            if (!face.HasValue)
            {
                IwAssert.Fails();
                return Brep.Empty();
            }

            // Trim curves are copies. A covered co-edge with default Orientation is reversed,
            // every bridge curve is reversed, and then the list order is reversed. For example,
            // co-edges [a (default), b] and bridge [c] give [a', b, c'], then [c', b, a'].
            List<IwCurve> trimCurves = new List<IwCurve>(
                CoveredPlanarCoEdges.Select(coEdge =>
                {
                    coEdge.Curve3d.Copy(out IwCurve copy);
                    if (coEdge.Orientation == default)
                    {
                        copy.ReverseParameterization();
                    }

                    return copy;
                }).Concat(BridgePlanarCurves.Select(curve =>
                {
                    curve.Curve3d.Copy(out IwCurve copy);
                    copy.ReverseParameterization();
                    return copy;
                })));
            trimCurves.Reverse();

            IwSurface faceSurface = face.Value.GetSurface(true);
            if (faceSurface == null)
            {
                IwAssert.Fails();
                return Brep.Empty();
            }

            faceSurface.Copy(out IwSurface surfaceCopy);
            if (surfaceCopy == null)
            {
                IwAssert.Fails();
                return Brep.Empty();
            }

            // The original brep's tolerance is used here, not the Tolerance field.
            Brep patch = BRepCreation.BrepFromSurfaceAndTrimCurves(surfaceCopy, trimCurves, OriginalBrep.GetTolerance());
            // Only an IwBrep result with at least one face is checked for orientation; any other
            // result is returned as built.
            if (patch.FacesCount() == 0 || !patch.Is<Teltazo.SolidsSharp.Brep.IwBrep>())
            {
                return patch;
            }

            Teltazo.SolidsSharp.Brep.IwFace patchFace = patch.GetFace(0).Get<Teltazo.SolidsSharp.Brep.IwFace>();
            var validator = new OblaVio.BrepValidation.Face.FaceOrientationValidator(new ValidatorOptions());
            // Only the first face is validated; a patch with an incorrectly oriented loop use is
            // discarded as empty.
            if (!validator.Validate(patchFace).Any(d => d.Type == DefectType.LoopuseIsOrientedIncorrectly))
            {
                return patch;
            }

            return Brep.Empty();
        }

        public void Draw(SamplerCache samplerCache, double textScale)
        {
            foreach (PlanarCurve curve in BridgePlanarCurves)
            {
                curve.Curve3d.Draw();
            }

            // Draw size is 60% of the original brep's bounding box diagonal, for example 6 for a
            // diagonal of 10; it is null for an empty brep or a missing bounding box.
            double? drawSize = OriginalBrep.IsEmpty()
                ? null
                : 0.6 * OriginalBrep.CalculateBoundingBox()?.DiagonalVector.Length();

            Brep patchBrep = PatchBrep;
            if (!patchBrep.IsEmpty())
            {
                DebugExtensions.DrawWith(patchBrep, DebugExtensions.DrawWithFlags.eBeautiful, Color.Green, drawSize);
                // The label position comes from MidPoint, which throws for more than two bridge
                // curves.
                if (BridgePlanarCurves.Count > 0)
                {
                    double? area = PatchArea;
                    IwAssert.IsTrue(area.HasValue);
                    // The area is printed with at most three decimals.
                    Gfx.DrawString(area.Value.ToString("0.###"), MidPoint, textScale);
                }
            }
        }

        public void DrawPlanar()
        {
            Gfx.Erase();
            Gfx.Blue();
            // First throws when there are no covered co-edges.
            Face? face = CoveredPlanarCoEdges.First().Face;
            if (face.HasValue)
            {
                PlanarCurveExtensions.DrawPlanar(face.Value, true);
            }

            Gfx.Orange();
            foreach (PlanarCurve curve in BridgePlanarCurves)
            {
                // Uses the planar Curve here, where Draw uses Curve3d.
                curve.Curve.Draw();
            }

            Gfx.Green();
            foreach (PlanarCurve coEdge in CoveredPlanarCoEdges)
            {
                coEdge.Curve.Draw();
            }
        }

        public override string ToString()
        {
            return string.Format("Start={0} End={1} BridgeCurves={2}", StartVertex, EndVertex, BridgePlanarCurves.Count);
        }
    }
}
