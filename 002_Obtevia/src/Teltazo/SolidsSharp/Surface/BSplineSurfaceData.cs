/*
 * Wraps a B-spline surface as editable lists copied out of its NURBS data: the control net,
 * optional weights, both knot vectors, the periodic flags and the degrees. Knots can then be
 * inserted and sub-patches read without touching the source arrays. SplitAt and
 * SnapToInteriorKnots pick the U or V set of lists and pass them to the shared NURBS helpers.
 * GetCorners, ComputePartialNetConstants, CreatePatchSurface and CalculateBoundingBox each turn a
 * UV box into a knot index range with StartEndIds and a control-point offset with GetBounds, then
 * read the matching sub-net. Weights stays null for a non-rational surface.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using static Obtevia.ManagedObjectPool;
using Obtevia;
using OblaVio.MathUtilities;

namespace Teltazo.SolidsSharp.Surface
{
    /// <summary>
    /// </summary>
    public partial class BSplineSurfaceData
    {
        private IwBSplineSurface _baseSurface;
        /// <summary>
        /// Patch surfaces built by CreatePatchSurface, keyed by the caller's node id. A hit is
        /// returned as it is, whatever UV domain comes with the request.
        /// </summary>
        private Dictionary<int, IwBSplineSurface> _idToPatchSurfaces;

        /// <summary>
        /// 
        /// </summary>
        public List<List<IwVector3d>> ControlPoints;

        /// <summary>
        /// 
        /// </summary>
        public List<List<double>> Weights;

        /// <summary>
        /// 
        /// </summary>
        public List<double> UKnots;

        /// <summary>
        /// 
        /// </summary>
        public List<double> VKnots;

        /// <summary>
        /// 
        /// </summary>
        public bool IsPeriodicU;

        /// <summary>
        /// 
        /// </summary>
        public bool IsPeriodicV;

        /// <summary>
        /// 
        /// </summary>
        public int DegreeU;

        /// <summary>
        /// 
        /// </summary>
        public int DegreeV;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="surface"></param>
        public BSplineSurfaceData(IwBSplineSurface surface)
        {
            _baseSurface = surface;
            _idToPatchSurfaces = new Dictionary<int, IwBSplineSurface>();
            var controlPoints = surface.NurbPointer.ControlPoints;
            // Each list is given twice its current size as capacity, so knots inserted later by
            // SplitAt can grow the net with fewer reallocations.
            this.ControlPoints = new List<List<IwVector3d>>(2 * controlPoints.GetLength(0));
            for (int i = 0; i < controlPoints.GetLength(0); i++)
            {
                this.ControlPoints.Add(new List<IwVector3d>(2 * controlPoints.GetLength(1)));
                for (int j = 0; j < controlPoints.GetLength(1); j++)
                {
                    this.ControlPoints[i].Add(controlPoints[i, j]);
                }
            }

            var weights = surface.NurbPointer.Weights;
            // When every weight is one the surface is treated as non-rational: Weights is left
            // null, and CreatePatchSurface then builds its patch with no weight array either.
            if (!IwNurbsSurface.AllWeightsOne(weights))
            {
                this.Weights = new List<List<double>>(2 * weights.GetLength(0));
                for (int i = 0; i < weights.GetLength(0); i++)
                {
                    this.Weights.Add(new List<double>(2 * weights.GetLength(1)));
                    for (int j = 0; j < weights.GetLength(1); j++)
                    {
                        this.Weights[i].Add(weights[i, j]);
                    }
                }
            }

            // ToList makes a separate copy of the knot vector. Its capacity is then raised to
            // twice the count, as with the control net.
            this.UKnots = surface.NurbPointer.KnotVectorU.ToList();
            if (this.UKnots.Capacity < 2 * this.UKnots.Count)
                this.UKnots.Capacity = 2 * this.UKnots.Count;
            this.VKnots = surface.NurbPointer.KnotVectorV.ToList();
            if (this.VKnots.Capacity < 2 * this.VKnots.Count)
                this.VKnots.Capacity = 2 * this.VKnots.Count;
            this.IsPeriodicU = surface.NurbPointer.m_uBasis.IsPeriodic;
            this.IsPeriodicV = surface.NurbPointer.m_vBasis.IsPeriodic;
            this.DegreeU = surface.NurbPointer.m_uBasis.Degree;
            this.DegreeV = surface.NurbPointer.m_vBasis.Degree;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="dir"></param>
        /// <param name="prm"></param>
        public void SplitAt(IwSrfParamType dir, double prm)
        {
            // The three locals select the degree, knot list and periodic flag of one direction
            // together. Any value other than UDirection is treated as V.
            int degree = dir == IwSrfParamType.UDirection ? this.DegreeU : this.DegreeV;
            var knots = dir == IwSrfParamType.UDirection ? this.UKnots : this.VKnots;
            var periodic = dir == IwSrfParamType.UDirection ? this.IsPeriodicU : this.IsPeriodicV;

            // The object's own lists are passed rather than copies, so whatever InsertKnot changes
            // in the net, the weights and the knot list becomes this object's state.
            IwNurbsSurface.InsertKnot(this.ControlPoints, this.Weights, dir, knots, periodic, degree, prm);
        }

        /// <summary>
        /// If the parameter is within snapTolerance of the nearest knot,
        /// return the nearest knot otherwise return the parameter.
        /// </summary>
        /// <param name="dir"></param>
        /// <param name="prm"></param>
        /// <param name="snapTolerance"></param>
        /// <returns></returns>
        public double SnapToInteriorKnots(IwSrfParamType dir, double prm, double snapTolerance)
        {
            int degree = dir == IwSrfParamType.UDirection ? this.DegreeU : this.DegreeV;
            var knots = dir == IwSrfParamType.UDirection ? this.UKnots : this.VKnots;
            var periodic = dir == IwSrfParamType.UDirection ? this.IsPeriodicU : this.IsPeriodicV;

            return IwNurbsBasis.SnapToInteriorKnots(knots, periodic, degree, prm, snapTolerance);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="uvDomain"></param>
        /// <param name="u0"></param>
        /// <param name="v0"></param>
        /// <param name="u1"></param>
        /// <param name="v1"></param>
        public void GetBounds(in IwExtent2d uvDomain, out int u0, out int v0, out int u1, out int v1)
        {
            // By the standard B-spline rule, span k of a degree p knot vector is governed by
            // control points k-p through k. Subtracting the degree from the span of the domain
            // minimum therefore gives the first control point of the sub-net, and for the maximum
            // the span index itself is returned. For example, with degree 3 and the minimum in
            // span 5, u0 is 2.
            u0 = IwNurbsBasis.FindSpan(this.UKnots, this.IsPeriodicU, this.DegreeU, uvDomain.Min.x, true) - this.DegreeU;
            u1 = IwNurbsBasis.FindSpan(this.UKnots, this.IsPeriodicU, this.DegreeU, uvDomain.Max.x, true);
            v0 = IwNurbsBasis.FindSpan(this.VKnots, this.IsPeriodicV, this.DegreeV, uvDomain.Min.y, true) - this.DegreeV;
            v1 = IwNurbsBasis.FindSpan(this.VKnots, this.IsPeriodicV, this.DegreeV, uvDomain.Max.y, true);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="uvDomain"></param>
        /// <param name="u0v0"></param>
        /// <param name="u1v0"></param>
        /// <param name="u1v1"></param>
        /// <param name="u0v1"></param>
        public void GetCorners(in IwExtent2d uvDomain,
            out IwVector3d u0v0, out IwVector3d u1v0, out IwVector3d u1v1, out IwVector3d u0v1)
        {
            var uKnots = this.UKnots;
            // The knot range covers the domain plus one extra knot on each side, where one exists.
            // Its length sets the sub-net size below.
            StartEndIds(uKnots, uvDomain.GetXInterval(), out var uStartIdx, out var uEndIdx);
            var vKnots = this.VKnots;
            StartEndIds(vKnots, uvDomain.GetYInterval(), out var vStartIdx, out var vEndIdx);
            var uPatchLength = uEndIdx - uStartIdx;
            var vPatchLength = vEndIdx - vStartIdx;

            // A knot vector of length m for degree p carries m - p - 1 control points. The corners
            // therefore sit at offsets 0 and uCps - 1 from u0, and at 0 and vCps - 1 from v0.
            var uCps = uPatchLength - this.DegreeU - 1;
            var vCps = vPatchLength - this.DegreeV - 1;

            GetBounds(uvDomain, out var u0, out var v0, out _, out _);

            // Corner names read u first, then v: u1v0 is the last control point along U in the
            // first V column. Each corner is converted with the weights, which may be null.
            u0v0 = IwNurbsSurface.GetEuclideanControlPoint(this.ControlPoints, this.Weights, u0, v0);
            u0v1 = IwNurbsSurface.GetEuclideanControlPoint(this.ControlPoints, this.Weights, u0, v0 + vCps - 1);
            u1v1 = IwNurbsSurface.GetEuclideanControlPoint(this.ControlPoints, this.Weights, u0 + uCps - 1, v0 + vCps - 1);
            u1v0 = IwNurbsSurface.GetEuclideanControlPoint(this.ControlPoints, this.Weights, u0 + uCps - 1, v0);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="uvDomain"></param>
        /// <param name="doChordHeight"></param>
        /// <param name="doAngles"></param>
        /// <param name="uChordHeight"></param>
        /// <param name="vChordHeight"></param>
        /// <param name="uAngleDeg"></param>
        /// <param name="vAngleDeg"></param>
        public void ComputePartialNetConstants(in IwExtent2d uvDomain,
            bool doChordHeight, bool doAngles,
            out double uChordHeight, out double vChordHeight, out double uAngleDeg, out double vAngleDeg)
        {
            var uKnots = this.UKnots;
            StartEndIds(uKnots, uvDomain.GetXInterval(), out var uStartIdx, out var uEndIdx);
            var vKnots = this.VKnots;
            StartEndIds(vKnots, uvDomain.GetYInterval(), out var vStartIdx, out var vEndIdx);
            var uPatchLength = uEndIdx - uStartIdx;
            var vPatchLength = vEndIdx - vStartIdx;

            var uCps = uPatchLength - this.DegreeU - 1;
            var vCps = vPatchLength - this.DegreeV - 1;

            // This uses the same index range as GetCorners, so the constants cover exactly the
            // sub-net whose corners GetCorners reports.
            GetBounds(uvDomain, out var u0, out var v0, out _, out _);

            IwNurbsSurface.ComputePartialNetConstants(u0, v0, u0 + uCps - 1, v0 + vCps - 1,
                this.ControlPoints, this.Weights,
                doChordHeight, doAngles,
                out uChordHeight, out vChordHeight, out uAngleDeg, out vAngleDeg);
        }

        /// <summary>
        /// Counts the knots strictly below the interval minimum and the knots at or below its
        /// maximum, each with a 1e-10 tolerance. It then widens the half-open range [startIdx,
        /// endIdx) by one knot on each side unless it is already at a list end. Example: knots 0,
        /// 1, 2, 3, 4 with interval [1.5, 2.5] give counts 2 and 3, so startIdx is 1 and endIdx is
        /// 4, selecting knots 1, 2 and 3.
        /// </summary>
        private static void StartEndIds(List<double> knots, in IwExtent1d interval, out int startIdx, out int endIdx)
        {
            startIdx = 0;
            endIdx = 0;
            for(int i = 0; i < knots.Count; ++i)
            {
                if (DoubleCompare.Less(knots[i], interval.Min, 1e-10))
                    ++startIdx;
                if (DoubleCompare.LessOrEqual(knots[i], interval.Max, 1e-10))
                    ++endIdx;
            }
            if (startIdx != 0)
                --startIdx;
            if (endIdx != knots.Count)
                ++endIdx;
        }

        /// <summary>
        /// This funtion will ensure that the given surface is NOT REVERSED.
        /// It can return a surface not in the scope of the parent surface.
        /// This function will create and cache ids to patch surfaces.
        /// </summary>
        /// <param name="nodeId"></param>
        /// <param name="uvDomain"></param>
        /// <returns></returns>
        public IwBSplineSurface CreatePatchSurface(int nodeId, in IwExtent2d uvDomain)
        {
            // The same node id returns the surface built on the first call, even for a different
            // domain and even after SplitAt has changed the lists.
            if (_idToPatchSurfaces.TryGetValue(nodeId, out var patchSurface))
                return patchSurface;

            StartEndIds(this.UKnots, uvDomain.GetXInterval(), out var uStartIdx, out var uEndIdx);
            StartEndIds(this.VKnots, uvDomain.GetYInterval(), out var vStartIdx, out var vEndIdx);
            // These knot lists are new, so the patch never shares this object's knot lists.
            var uKnots = ArrayListUtils.CreateListWithSize<double>(uEndIdx-uStartIdx, 0.0);
            var vKnots = ArrayListUtils.CreateListWithSize<double>(vEndIdx-vStartIdx, 0.0);

            for (int u = uStartIdx; u < uEndIdx; ++u)
            {
                uKnots[u-uStartIdx] = UKnots[u];
            }
            for (int v = vStartIdx; v < vEndIdx; ++v)
            {
                vKnots[v-vStartIdx] = VKnots[v];
            }

            // The outermost knot at each end is overwritten by its neighbour. Example: a copied
            // range 0, 1, 2, 3 becomes 1, 1, 2, 2.
            uKnots[0] = uKnots[1];
            uKnots[uKnots.Count - 1] = uKnots[uKnots.Count - 2];
            vKnots[0] = vKnots[1];
            vKnots[vKnots.Count - 1] = vKnots[vKnots.Count - 2];
            var uPatchLength = uKnots.Count;
            var vPatchLength = vKnots.Count;

            // Sub-net dimensions follow from the copied knot counts by m - p - 1. The weight array
            // exists only for a rational surface.
            var controlPoints = new IwVector3d[uPatchLength - this.DegreeU - 1, vPatchLength - this.DegreeV - 1];
            var weights = this.Weights == null ? null : new double[uPatchLength - this.DegreeU - 1, vPatchLength - this.DegreeV - 1];

            // Copying starts at offset u0Idx, v0Idx in the full net, the first control point
            // GetBounds finds for the domain minimum.
            GetBounds(uvDomain, out var u0Idx, out var v0Idx, out _, out _);
            for (int ui = 0; ui < controlPoints.GetLength(0); ++ui)
            {
                for (int vi = 0; vi < controlPoints.GetLength(1); ++vi)
                {
                    controlPoints[ui, vi] = this.ControlPoints[ui + u0Idx][vi + v0Idx];
                    if (weights != null)
                        weights[ui, vi] = this.Weights[ui + u0Idx][vi + v0Idx];
                }
            }

            patchSurface = new IwBSplineSurface(new IwNurbsSurface(uKnots, vKnots, this.DegreeU, this.DegreeV, controlPoints, weights), false);
            _idToPatchSurfaces[nodeId] = patchSurface;
            return patchSurface;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="uvDomain"></param>
        /// <returns></returns>
        public IwExtent3d CalculateBoundingBox(in IwExtent2d uvDomain)
        {
            var uKnots = this.UKnots;
            StartEndIds(uKnots, uvDomain.GetXInterval(), out var uStartIdx, out var uEndIdx);
            var vKnots = this.VKnots;
            StartEndIds(vKnots, uvDomain.GetYInterval(), out var vStartIdx, out var vEndIdx);
            var uPatchLength = uEndIdx - uStartIdx;
            var vPatchLength = vEndIdx - vStartIdx;

            var uCps = uPatchLength - this.DegreeU - 1;
            var vCps = vPatchLength - this.DegreeV - 1;

            GetBounds(uvDomain, out var u0, out var v0, out _, out _);

            // The box is built from the sub-net's Euclidean control points, not from surface
            // samples. A NURBS patch with positive weights lies inside the convex hull of these
            // points, so the box encloses the patch, though not tightly.
            var builder = new IwExtent3dBuilder();

            for(int ui = 0; ui < uCps; ++ui)
            {
                for(int vi = 0; vi < vCps; ++vi)
                {
                    var cp = IwNurbsSurface.GetEuclideanControlPoint(this.ControlPoints, this.Weights, ui + u0, vi + v0);
                    builder.AddPoint(cp);
                }
            }

            return builder.ToExtent(0.0).Value;
        }
    }
}
