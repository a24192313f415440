using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Performance;

namespace Teltazo.SolidsSharp.Surface
{
    /// <summary>
    /// The cached subdivision of a surface over a UV domain, for the global solvers: a binary tree
    /// of UV cells with 3D bounding boxes, whose leaves are patches flat enough for local solves.
    /// Every node has an aux entry (IwAuxDataRef) and a patch (IwPatchRef) at its own index. The
    /// first NumberUSpans x NumberVSpans nodes are the base grid (knot spans, or the grid knots
    /// of an analytic surface), stored u-major; parents and refinements follow. A B-spline
    /// surface (or the spline representation of any other non-analytic surface) is held as
    /// BSplineSurfaceData, whose sub-nets bound the patches. Trimmed caches derive from this one
    /// and classify the cells against the face's boundary.
    /// </summary>
    public class IwSurfaceCacheRef : IDisposable
    {
        protected IwSurface m_crSurface;
        protected IwTreeRef<int> m_pTree;
        protected IwExtent2d m_sUVDomain;

        /// <summary>Aux data of every node, at the node's index.</summary>
        public List<IwAuxDataRef> m_sAuxMgr = new List<IwAuxDataRef>();
        protected List<IwPatchRef> m_sPatchMgr = new List<IwPatchRef>();

        /// <summary>Links of the per-node curve lists of a trimmed cache (null until one is added).</summary>
        public List<IwCurveListRef> m_sCurveLists;
        /// <summary>Links of the per-node vertex lists of a trimmed cache (null until one is added).</summary>
        public List<IwVertexListRef> m_sVertexLists;

        /// <summary>The spline whose sub-nets bound the patches; null for analytic surfaces.</summary>
        public BSplineSurfaceData m_splineData;

        /// <summary>Cells crossed by a trim curve are split until smaller than the domain diagonal
        /// divided by this factor.</summary>
        protected double m_dTrimSubdivisionFactor = 50.0;
        protected bool m_bFaceContainmentDone;

        protected double m_dChordHeightTolerance;
        protected double m_dAngleToleranceDeg;
        protected double m_dAspectRatio3D;
        protected double m_dMaxSideLength3D;
        protected double m_dMinSideLength3D;
        protected double m_dMinSideLengthRatioUV;

        private int m_lNumberUSpans;
        private int m_lNumberVSpans;
        private List<IwContinuityType> m_aUContinuities;
        private List<IwContinuityType> m_aVContinuities;
        private List<IwAltSrfCache> m_pAltCaches;
        private IwPatchBoundaryBoundingPlanes m_pBoundaryPlanes;

        private const int MaxRefinedNodes = 20000;

        public IwSurfaceCacheRef(IwSurface surface, IwExtent2d uvDomain,
            double dChordHeightTolerance, double dAngleToleranceDeg, double dAspectRatio3D,
            double dMaxSideLength3D, double dMinSideLength3D, double dMinSideLengthRatioUV)
        {
            m_crSurface = surface;
            m_sUVDomain = uvDomain;
            m_dChordHeightTolerance = dChordHeightTolerance;
            m_dAngleToleranceDeg = dAngleToleranceDeg;
            m_dAspectRatio3D = dAspectRatio3D;
            m_dMaxSideLength3D = dMaxSideLength3D;
            m_dMinSideLength3D = dMinSideLength3D;
            m_dMinSideLengthRatioUV = dMinSideLengthRatioUV;
            ProcessBoundaryLimitsFlag = true;
        }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            if (IsDisposed)
                return;
            m_pTree = null;
            m_sAuxMgr = null;
            m_sPatchMgr = null;
            m_sCurveLists = null;
            m_sVertexLists = null;
            m_splineData = null;
            m_pAltCaches = null;
            IsDisposed = true;
        }

        /// <summary>The surface the cache was built for.</summary>
        public IwSurface Surface => m_crSurface;

        /// <summary>The cell tree; built on first use.</summary>
        public IwTreeRef<int> Tree
        {
            get
            {
                if (m_pTree == null)
                    BuildTree();
                return m_pTree;
            }
        }

        /// <summary>The UV domain the tree covers.</summary>
        public IwExtent2d UVDomain => m_sUVDomain;

        /// <summary>
        /// Whether points on the boundary of a trimmed face count as on the face (PointTest).
        /// </summary>
        public bool ProcessBoundaryLimitsFlag { get; set; }

        public int NumberUSpans => m_lNumberUSpans;

        public int NumberVSpans => m_lNumberVSpans;

        public double ChordHeightTolerance => m_dChordHeightTolerance;

        public double AngleToleranceDeg => m_dAngleToleranceDeg;

        /// <summary>
        /// True when the patches are pieces of an approximating spline rather than of the surface
        /// itself, so local solves must run on the surface.
        /// </summary>
        public bool UsingApproximatedSubdivision()
        {
            return m_splineData != null && m_crSurface is not IwBSplineSurface;
        }

        #region building

        /// <summary>
        /// Builds the base grid, the balanced tree over it and, for spline patches, refines the
        /// leaves until their control nets meet the chord-height and angle tolerances.
        /// </summary>
        public virtual void BuildTree()
        {
            m_pTree = new IwTreeRef<int>(this);
            m_sAuxMgr = new List<IwAuxDataRef>();
            m_sPatchMgr = new List<IwPatchRef>();
            m_splineData = null;
            m_dApproximationDeviation = 0.0;

            var uSplits = new List<double>();
            var vSplits = new List<double>();
            if (m_crSurface is IwAnalyticSurface analytic)
            {
                var tol = new TessellationTolerances(m_dChordHeightTolerance, IwMath.DegreesToRadians(m_dAngleToleranceDeg),
                    m_dMaxSideLength3D, m_dMinSideLength3D, m_dMinSideLengthRatioUV, m_dAspectRatio3D);
                analytic.ComputeGridKnots(tol, uSplits, vSplits);
            }
            else
            {
                IwBSplineSurface spline = m_crSurface as IwBSplineSurface ?? m_crSurface.GetSplineRepresentation()
                    ?? my_hermite_approximation(out m_dApproximationDeviation);
                if (spline.NurbPointer == null)
                    spline.MakeNurb();
                m_splineData = new BSplineSurfaceData(spline);
                uSplits.AddRange(m_splineData.UKnots);
                vSplits.AddRange(m_splineData.VKnots);
            }
            my_clip_splits(uSplits, m_sUVDomain.Min.x, m_sUVDomain.Max.x);
            my_clip_splits(vSplits, m_sUVDomain.Min.y, m_sUVDomain.Max.y);
            if (m_splineData != null)
            {
                // Each cell's patch is read off the net between its knots, which holds only in
                // Bezier form: knots of full multiplicity at every cell boundary.
                foreach (double u in uSplits)
                    my_make_full_multiplicity(IwSrfParamType.UDirection, u);
                foreach (double v in vSplits)
                    my_make_full_multiplicity(IwSrfParamType.VDirection, v);
            }

            m_aUContinuities = null;
            m_aVContinuities = null;

            m_lNumberUSpans = uSplits.Count - 1;
            m_lNumberVSpans = vSplits.Count - 1;
            var baseNodes = new List<int>(m_lNumberUSpans * m_lNumberVSpans);
            for (int i = 0; i < m_lNumberUSpans; i++)
            {
                for (int j = 0; j < m_lNumberVSpans; j++)
                {
                    var domain = new IwExtent2d(new IwExtent1d(uSplits[i], uSplits[i + 1]), new IwExtent1d(vSplits[j], vSplits[j + 1]));
                    baseNodes.Add(my_add_node(domain, -1));
                }
            }
            my_build_top(baseNodes, m_lNumberUSpans, m_lNumberVSpans);

            if (m_crSurface is IwAnalyticSurface analyticSurface)
            {
                analyticSurface.CalculateCacheBoundingBoxes(this, true, false, false);
                for (int n = baseNodes.Count; n < m_pTree.m_pNodes.Count; n++)
                    my_union_child_boxes(n);
            }
            else
            {
                for (int n = 0; n < m_pTree.m_pNodes.Count; n++)
                    my_set_box(n);
                my_refine_to_tolerances(baseNodes);
            }
        }

        private void my_make_full_multiplicity(IwSrfParamType dir, double param)
        {
            bool uDir = dir == IwSrfParamType.UDirection;
            var knots = uDir ? m_splineData.UKnots : m_splineData.VKnots;
            int degree = uDir ? m_splineData.DegreeU : m_splineData.DegreeV;
            if (param > knots[0] && param < knots[knots.Count - 1] && IwNurbsBasis.FindKnotMult(knots, param) < degree)
                m_splineData.SplitAt(dir, param);
        }

        /// <summary>How far the approximating spline of a surface with no spline form strays from it (boxes grow by it).</summary>
        private double m_dApproximationDeviation;

        /// <summary>
        /// For a surface with no spline form (an offset surface): the piecewise bicubic Hermite
        /// spline through its points, partials and twists on a grid over the cache domain (the
        /// surface's knots, each span cut in four), C1 across the grid lines; the largest deviation
        /// found at the cells' centres and side midpoints comes back with it.
        /// </summary>
        private IwBSplineSurface my_hermite_approximation(out double deviation)
        {
            var splits = new List<double>[2];
            for (int dir = 0; dir < 2; dir++)
            {
                var knots = new List<double>();
                m_crSurface.GetKnots(dir == 0 ? IwSrfParamType.UDirection : IwSrfParamType.VDirection, knots, null);
                IwExtent1d range = dir == 0 ? m_sUVDomain.GetXInterval() : m_sUVDomain.GetYInterval();
                my_clip_splits(knots, range.Min, range.Max);
                splits[dir] = new List<double>();
                for (int k = 0; k + 1 < knots.Count; k++)
                    for (int q = 0; q < 4; q++)
                        splits[dir].Add(knots[k] + (knots[k + 1] - knots[k]) * q / 4.0);
                splits[dir].Add(knots[knots.Count - 1]);
            }
            int nu = splits[0].Count, nv = splits[1].Count;
            var p = new IwVector3d[nu, nv];
            var su = new IwVector3d[nu, nv];
            var sv = new IwVector3d[nu, nv];
            var suv = new IwVector3d[nu, nv];
            Span<IwVector3d> data = stackalloc IwVector3d[4];
            for (int i = 0; i < nu; i++)
                for (int j = 0; j < nv; j++)
                {
                    var d = new Obtevia.Utils.Span2d<IwVector3d>(data, 2, 2);
                    m_crSurface.Evaluate(new IwVector2d(splits[0][i], splits[1][j]), 1, 1, i > 0, j > 0, false, d);
                    p[i, j] = d[0, 0];
                    su[i, j] = d[1, 0];
                    sv[i, j] = d[0, 1];
                    suv[i, j] = d[1, 1];
                }
            var net = new IwVector3d[3 * (nu - 1) + 1, 3 * (nv - 1) + 1];
            var corners = new IwVector3d[2, 2];
            var du = new IwVector3d[2, 2];
            var dv = new IwVector3d[2, 2];
            var twist = new IwVector3d[2, 2];
            for (int a = 0; a + 1 < nu; a++)
                for (int b = 0; b + 1 < nv; b++)
                {
                    double hu = splits[0][a + 1] - splits[0][a], hv = splits[1][b + 1] - splits[1][b];
                    for (int i = 0; i < 2; i++)
                        for (int j = 0; j < 2; j++)
                        {
                            corners[i, j] = p[a + i, b + j];
                            du[i, j] = su[a + i, b + j] * hu;
                            dv[i, j] = sv[a + i, b + j] * hv;
                            twist[i, j] = suv[a + i, b + j] * (hu * hv);
                        }
                    IwVector3d[,] cell = IwHermiteSurface.HermiteToBezier(corners, du, dv, twist);
                    for (int iu = 0; iu < 4; iu++)
                        for (int iv = 0; iv < 4; iv++)
                            net[3 * a + iu, 3 * b + iv] = cell[iu, iv];
                }
            var uMults = new List<int>();
            var vMults = new List<int>();
            for (int i = 0; i < nu; i++)
                uMults.Add(i == 0 || i == nu - 1 ? 4 : 3);
            for (int j = 0; j < nv; j++)
                vMults.Add(j == 0 || j == nv - 1 ? 4 : 3);
            IwBSplineSurface.CreateCanonical(3, 3, net, uMults, vMults, splits[0], splits[1], IwKnotType.PiecewiseBezierKnots, null, null,
                out IwBSplineSurface spline, false);

            deviation = 0.0;
            for (int a = 0; a + 1 < nu; a++)
                for (int b = 0; b + 1 < nv; b++)
                    foreach ((double fu, double fv) in new[] { (0.5, 0.5), (0.5, 0.0), (0.0, 0.5) })
                    {
                        var uv = new IwVector2d(splits[0][a] + fu * (splits[0][a + 1] - splits[0][a]), splits[1][b] + fv * (splits[1][b + 1] - splits[1][b]));
                        deviation = Math.Max(deviation, spline.EvaluatePoint(uv).DistanceBetween(m_crSurface.EvaluatePoint(uv)));
                    }
            return spline;
        }

        private static void my_clip_splits(List<double> splits, double min, double max)
        {
            var result = new List<double>(splits.Count + 2) { min };
            splits.Sort();
            foreach (double s in splits)
            {
                if (s > min + 1e-12 * (1.0 + Math.Abs(min)) && s < max - 1e-12 * (1.0 + Math.Abs(max)) &&
                    s - result[result.Count - 1] > 1e-12 * (1.0 + Math.Abs(s)))
                    result.Add(s);
            }
            result.Add(max);
            splits.Clear();
            splits.AddRange(result);
        }

        /// <summary>
        /// Appends a node with its aux entry and patch for the UV domain; returns its index.
        /// </summary>
        private int my_add_node(in IwExtent2d domain, int parent)
        {
            int index = m_pTree.m_pNodes.Count;
            var node = new IwTreeNodeRef<int>(m_pTree, index);
            node.m_lParent = parent;
            bool analytic = m_crSurface is IwAnalyticSurface;
            node.m_eAuxDataType = analytic ? IwAuxDataType.AnalyticSurface : IwAuxDataType.AuxData;
            m_pTree.m_pNodes.Add(node);

            var aux = new IwAuxDataRef
            {
                m_lPatchIndex = index,
                m_eSplitDir = IwSrfParamType.UDirection,
                m_eNodeClass = IwNodeClassType.Unknown,
                m_sUVDomain = domain,
                m_lVertexList = -1,
                m_lCurveList = -1,
            };
            m_sAuxMgr.Add(aux);

            IwPatchRef patch = analytic ? new IwAnalyticPatchRef() : new IwSubDividedPatchRef(this, index, index);
            my_set_patch_continuities(patch, domain);
            m_sPatchMgr.Add(patch);
            return index;
        }

        /// <summary>
        /// The continuity of the surface across the iso line at value in the direction (the
        /// knot continuity there, infinite between knots).
        /// </summary>
        private IwContinuityType my_continuity_at(IwSrfParamType dir, double value)
        {
            List<IwContinuityType> conts = dir == IwSrfParamType.UDirection ? GetUContinuitiesArray() : GetVContinuitiesArray();
            var knots = new List<double>();
            m_crSurface.GetKnots(dir, knots, null);
            for (int i = 0; i < knots.Count && i < conts.Count; i++)
            {
                if (IwMath.AreSame(knots[i], value))
                    return conts[i];
            }
            return IwContinuityType.MathContinuityInfinity;
        }

        private void my_set_patch_continuities(IwPatchRef patch, in IwExtent2d domain)
        {
            // Sides on the cache domain's boundary stay discontinuous (the default); inner sides
            // get the surface's continuity across them.
            if (domain.Min.x > m_sUVDomain.Min.x)
                patch.m_eUCurveConts0 = my_continuity_at(IwSrfParamType.UDirection, domain.Min.x);
            if (domain.Max.x < m_sUVDomain.Max.x)
                patch.m_eUCurveConts1 = my_continuity_at(IwSrfParamType.UDirection, domain.Max.x);
            if (domain.Min.y > m_sUVDomain.Min.y)
                patch.m_eVCurveConts0 = my_continuity_at(IwSrfParamType.VDirection, domain.Min.y);
            if (domain.Max.y < m_sUVDomain.Max.y)
                patch.m_eVCurveConts1 = my_continuity_at(IwSrfParamType.VDirection, domain.Max.y);
        }

        private void my_set_box(int node)
        {
            IwExtent2d domain = m_sAuxMgr[node].m_sUVDomain;
            IwExtent3d? box = m_splineData != null
                ? m_splineData.CalculateBoundingBox(in domain)
                : m_crSurface.CalculateBoundingBox(in domain, false);
            if (box.HasValue)
                m_pTree.SetNodeBBox(node, m_dApproximationDeviation > 0.0 ? box.Value.GetAbsoluteExpanded(m_dApproximationDeviation) : box.Value);
        }

        private void my_union_child_boxes(int node)
        {
            int c1 = m_pTree.GetChild1OfNode(node), c2 = m_pTree.GetChild2OfNode(node);
            if (c1 == -1)
                return;
            m_pTree.SetNodeBBox(node, m_pTree.GetNodeBBox(c1).Union(m_pTree.GetNodeBBox(c2)));
        }

        /// <summary>
        /// Pairs neighbouring nodes of the u-major grid, alternating directions, until one root
        /// is left.
        /// </summary>
        private void my_build_top(List<int> baseNodes, int numU, int numV)
        {
            var current = new List<int>(baseNodes);
            var next = new List<int>();

            int Combine(int a, int b)
            {
                IwExtent2d domain = m_sAuxMgr[a].m_sUVDomain.Union(m_sAuxMgr[b].m_sUVDomain);
                int parent = my_add_node(domain, -1);
                m_pTree.SetChild1OfNode(parent, a);
                m_pTree.SetChild2OfNode(parent, b);
                m_pTree.SetParentOfNode(a, parent);
                m_pTree.SetParentOfNode(b, parent);
                return parent;
            }

            IwSrfParamType dir = IwSrfParamType.UDirection;
            while (numU > 1 || numV > 1)
            {
                dir = dir == IwSrfParamType.UDirection ? IwSrfParamType.VDirection : IwSrfParamType.UDirection;
                if (numU == 1)
                    dir = IwSrfParamType.VDirection;
                if (numV == 1)
                    dir = IwSrfParamType.UDirection;

                next.Clear();
                if (dir == IwSrfParamType.VDirection)
                {
                    for (int i = 0; i < numU; i++)
                    {
                        for (int j = 1; j < numV; j += 2)
                            next.Add(Combine(current[i * numV + j - 1], current[i * numV + j]));
                        if (numV % 2 == 1)
                            next.Add(current[i * numV + numV - 1]);
                    }
                    numV = (numV + 1) / 2;
                }
                else
                {
                    for (int j = 1; j < numU; j += 2)
                        for (int i = 0; i < numV; i++)
                            next.Add(Combine(current[(j - 1) * numV + i], current[j * numV + i]));
                    if (numU % 2 == 1)
                        for (int i = 0; i < numV; i++)
                            next.Add(current[(numU - 1) * numV + i]);
                    numU = (numU + 1) / 2;
                }
                (current, next) = (next, current);
            }
            m_pTree.TopNode = current[0];
        }

        /// <summary>
        /// Splits spline leaves whose sub-nets bend more than the angle tolerance or deviate
        /// from their chords more than the chord-height tolerance, down to the minimum UV size.
        /// </summary>
        private void my_refine_to_tolerances(List<int> leaves)
        {
            if (m_splineData == null)
                return;
            IwVector2d fullDiag = m_sUVDomain.DiagonalVector;
            double minRatio = m_dMinSideLengthRatioUV > 0.0 ? m_dMinSideLengthRatioUV : 1e-3;
            var stack = new Stack<int>(leaves);
            while (stack.Count > 0 && m_pTree.m_pNodes.Count < MaxRefinedNodes)
            {
                int node = stack.Pop();
                IwAuxDataRef aux = m_sAuxMgr[node];
                IwExtent2d domain = aux.m_sUVDomain;
                m_splineData.ComputePartialNetConstants(in domain, true, true,
                    out double uChord, out double vChord, out double uAngle, out double vAngle);
                bool chordOk = m_dChordHeightTolerance <= 0.0 || (uChord <= m_dChordHeightTolerance && vChord <= m_dChordHeightTolerance);
                bool angleOk = m_dAngleToleranceDeg <= 0.0 || (uAngle <= m_dAngleToleranceDeg && vAngle <= m_dAngleToleranceDeg);
                aux.m_bChordHeightSatisfied = chordOk;
                aux.m_bAngleTolSatisfied = angleOk;
                m_sAuxMgr[node] = aux;
                if (chordOk && angleOk)
                    continue;

                IwSrfParamType dir;
                if (!angleOk)
                    dir = uAngle >= vAngle ? IwSrfParamType.UDirection : IwSrfParamType.VDirection;
                else
                    dir = uChord >= vChord ? IwSrfParamType.UDirection : IwSrfParamType.VDirection;

                IwVector2d diag = domain.DiagonalVector;
                bool uSmall = diag.x < fullDiag.x * minRatio;
                bool vSmall = diag.y < fullDiag.y * minRatio;
                if (dir == IwSrfParamType.UDirection && uSmall)
                    dir = IwSrfParamType.VDirection;
                else if (dir == IwSrfParamType.VDirection && vSmall)
                    dir = IwSrfParamType.UDirection;
                if ((dir == IwSrfParamType.UDirection && uSmall) || (dir == IwSrfParamType.VDirection && vSmall))
                    continue;

                SubdivideNode(node, dir, true, false);
                stack.Push(m_pTree.GetChild1OfNode(node));
                stack.Push(m_pTree.GetChild2OfNode(node));
            }
        }

        /// <summary>
        /// Splits a leaf in two across the direction at the middle of its UV domain (snapped to a
        /// knot within a thousandth of the cell when bSnapToKnots). The children inherit the
        /// leaf's class, tolerance flags and curve and vertex lists. For spline patches the knot
        /// is inserted, so the children's sub-nets are tighter. bComputeBoxes sets the children's
        /// 3D boxes.
        /// </summary>
        public void SubdivideNode(int node, IwSrfParamType direction, bool bComputeBoxes, bool bSnapToKnots)
        {
            if (m_pTree.GetChild1OfNode(node) != -1)
                throw new ArgumentException("Must be leaf node");

            IwAuxDataRef parentAux = m_sAuxMgr[node];
            IwExtent2d domain = parentAux.m_sUVDomain;
            IwVector2d min = domain.Min, max = domain.Max;
            bool uDir = direction == IwSrfParamType.UDirection;
            double param = uDir ? 0.5 * (min.x + max.x) : 0.5 * (min.y + max.y);
            if (bSnapToKnots && m_splineData != null)
            {
                double size = uDir ? max.x - min.x : max.y - min.y;
                param = m_splineData.SnapToInteriorKnots(direction, param, size / 1000.0);
            }
            if (m_splineData != null)
            {
                var knots = uDir ? m_splineData.UKnots : m_splineData.VKnots;
                int degree = uDir ? m_splineData.DegreeU : m_splineData.DegreeV;
                // A knot already of full multiplicity splits the net there already.
                if (IwNurbsBasis.FindKnotMult(knots, param) < degree)
                    m_splineData.SplitAt(direction, param);
            }

            IwExtent2d first = uDir
                ? new IwExtent2d(min, new IwVector2d(param, max.y))
                : new IwExtent2d(min, new IwVector2d(max.x, param));
            IwExtent2d second = uDir
                ? new IwExtent2d(new IwVector2d(param, min.y), max)
                : new IwExtent2d(new IwVector2d(min.x, param), max);

            int c1 = my_add_node(first, node);
            int c2 = my_add_node(second, node);
            m_pTree.SetChild1OfNode(node, c1);
            m_pTree.SetChild2OfNode(node, c2);

            parentAux.m_eSplitDir = direction;
            m_sAuxMgr[node] = parentAux;
            foreach (int child in new[] { c1, c2 })
            {
                IwAuxDataRef aux = m_sAuxMgr[child];
                aux.m_eNodeClass = parentAux.m_eNodeClass;
                aux.m_pFace = parentAux.m_pFace;
                aux.m_bChordHeightSatisfied = parentAux.m_bChordHeightSatisfied;
                aux.m_bAngleTolSatisfied = parentAux.m_bAngleTolSatisfied;
                m_sAuxMgr[child] = aux;

                // The lists are candidates for the cell, so both halves keep them all.
                var curveLinks = new List<int>();
                GetCurveListOfNode(node, curveLinks);
                for (int k = curveLinks.Count - 1; k >= 0; k--)
                    AddCurveListToNode(child, m_sCurveLists[curveLinks[k]]);
                var vertexLinks = new List<int>();
                GetVertexListOfNode(node, vertexLinks);
                for (int k = vertexLinks.Count - 1; k >= 0; k--)
                    AddVertexListToNode(child, m_sVertexLists[vertexLinks[k]]);
            }

            if (bComputeBoxes)
            {
                if (m_crSurface is IwAnalyticSurface)
                {
                    foreach (int child in new[] { c1, c2 })
                    {
                        IwExtent2d d = m_sAuxMgr[child].m_sUVDomain;
                        IwExtent3d? box = m_crSurface.CalculateBoundingBox(in d, false);
                        if (box.HasValue)
                            m_pTree.SetNodeBBox(child, box.Value);
                    }
                }
                else
                {
                    my_set_box(c1);
                    my_set_box(c2);
                }
            }
            else
            {
                m_pTree.SetNodeBBox(c1, m_pTree.GetNodeBBox(node));
                m_pTree.SetNodeBBox(c2, m_pTree.GetNodeBBox(node));
            }
        }

        #endregion

        #region nodes, patches and aux data

        /// <summary>The patch of a node.</summary>
        public IwPatchRef GetNodePatch(int node)
        {
            Tree.GetNodeData(node);
            return m_sPatchMgr[m_sAuxMgr[node].m_lPatchIndex];
        }

        public IwPseudoBox GetNodePseudoBox(int node) => GetNodePatch(node).GetPseudoBox(node, this);

        public void SetNodePseudoBox(int node, IwPseudoBox box) => GetNodePatch(node).SetPseudoBox(in box);

        public IwPolarBox GetNodePolarBox(int node) => GetNodePatch(node).GetPolarBox(node, this);

        public void SetNodePolarBox(int node, IwPolarBox box) => GetNodePatch(node).SetPolarBox(box);

        public IwExtent2d GetAuxUVDomain(int auxIndex) => m_sAuxMgr[auxIndex].m_sUVDomain;

        /// <summary>The stored surface of an aux entry (null unless one was set).</summary>
        public IwSurface GetAuxSurface(int auxIndex) => m_sAuxMgr[auxIndex].m_pSurface;

        public IwNodeClassType GetAuxNodeClass(int auxIndex) => m_sAuxMgr[auxIndex].m_eNodeClass;

        public void SetAuxNodeClass(int auxIndex, IwNodeClassType nodeClass)
        {
            IwAuxDataRef aux = m_sAuxMgr[auxIndex];
            aux.m_eNodeClass = nodeClass;
            m_sAuxMgr[auxIndex] = aux;
        }

        /// <summary>
        /// The leaves whose UV cells overlap the domain.
        /// </summary>
        public void FindUVNodes(IwExtent2d domain, List<int> leaves)
        {
            leaves.Clear();
            IwTreeRef<int> tree = Tree;
            if (tree.TopNode == -1)
                return;
            var stack = new Stack<int>();
            stack.Push(tree.TopNode);
            while (stack.Count > 0)
            {
                int node = stack.Pop();
                if (m_sAuxMgr[tree.GetNodeData(node)].m_sUVDomain.AreDisjoint(domain, 1e-10))
                    continue;
                int c1 = tree.GetChild1OfNode(node);
                if (c1 != -1)
                {
                    stack.Push(tree.GetChild2OfNode(node));
                    stack.Push(c1);
                    continue;
                }
                leaves.Add(node);
            }
        }

        /// <summary>Prepends a link to the node's curve list.</summary>
        public void AddCurveListToNode(int node, IwCurveListRef link)
        {
            m_sCurveLists ??= new List<IwCurveListRef>();
            IwAuxDataRef aux = m_sAuxMgr[node];
            link.m_lNext = aux.m_lCurveList;
            aux.m_lCurveList = m_sCurveLists.Count;
            m_sCurveLists.Add(link);
            m_sAuxMgr[node] = aux;
        }

        /// <summary>The indices (into m_sCurveLists) of the node's curve list.</summary>
        public void GetCurveListOfNode(int node, List<int> links)
        {
            links.Clear();
            for (int i = m_sAuxMgr[node].m_lCurveList; i != -1; i = m_sCurveLists[i].m_lNext)
                links.Add(i);
        }

        /// <summary>Prepends a link to the node's vertex list.</summary>
        public void AddVertexListToNode(int node, IwVertexListRef link)
        {
            m_sVertexLists ??= new List<IwVertexListRef>();
            IwAuxDataRef aux = m_sAuxMgr[node];
            link.m_lNext = aux.m_lVertexList;
            aux.m_lVertexList = m_sVertexLists.Count;
            m_sVertexLists.Add(link);
            m_sAuxMgr[node] = aux;
        }

        /// <summary>The indices (into m_sVertexLists) of the node's vertex list.</summary>
        public void GetVertexListOfNode(int node, List<int> links)
        {
            links.Clear();
            for (int i = m_sAuxMgr[node].m_lVertexList; i != -1; i = m_sVertexLists[i].m_lNext)
                links.Add(i);
        }

        /// <summary>
        /// Classifies every leaf still Unknown by its UV midpoint (PointClassify) as Inside or
        /// Outside, then gives each parent its children's class where both agree.
        /// </summary>
        public void MarkFaceContainment()
        {
            IwTreeRef<int> tree = Tree;
            var nodes = tree.m_pNodes;
            for (int node = 0; node < nodes.Count; node++)
            {
                if (tree.GetChild1OfNode(node) != -1)
                    continue;
                IwAuxDataRef aux = m_sAuxMgr[node];
                if (aux.m_eNodeClass != IwNodeClassType.Unknown)
                    continue;
                PointClassify(aux.m_sUVDomain.Mid, out IwPointClassType pointClass, out object inOrOn);
                if (pointClass == IwPointClassType.Outside || pointClass == IwPointClassType.Unknown)
                    aux.m_eNodeClass = IwNodeClassType.Outside;
                else
                {
                    aux.m_eNodeClass = IwNodeClassType.Inside;
                    aux.m_pFace = inOrOn as IwAObject;
                }
                aux.m_bIsMarked = true;
                m_sAuxMgr[node] = aux;
            }
            my_mark_parents(tree.TopNode);
        }

        private IwNodeClassType my_mark_parents(int node)
        {
            int c1 = m_pTree.GetChild1OfNode(node);
            if (c1 == -1)
                return m_sAuxMgr[node].m_eNodeClass;
            IwNodeClassType a = my_mark_parents(c1);
            IwNodeClassType b = my_mark_parents(m_pTree.GetChild2OfNode(node));
            IwAuxDataRef aux = m_sAuxMgr[node];
            aux.m_eNodeClass = a == b ? a : IwNodeClassType.OnBoundary;
            m_sAuxMgr[node] = aux;
            return aux.m_eNodeClass;
        }

        #endregion

        #region point tests and boundaries

        /// <summary>
        /// Whether the UV point may be an answer: for a plain surface, whether it lies in the
        /// cache's UV domain.
        /// </summary>
        public virtual void PointTest(IwVector2d crUVPoint, out bool rbPointIsOk)
        {
            rbPointIsOk = m_sUVDomain.ContainsPoint2d(crUVPoint, 1e-10);
        }

        /// <summary>
        /// Classifies the UV point: on the face (the surface) inside the cache's domain, outside
        /// elsewhere.
        /// </summary>
        public virtual void PointClassify(IwVector2d crUVPoint, out IwPointClassType eClassification, out object rpObjectInOrOn)
        {
            if (m_sUVDomain.ContainsPoint2d(crUVPoint, 1e-10))
            {
                eClassification = IwPointClassType.Face;
                rpObjectInOrOn = m_crSurface;
            }
            else
            {
                eClassification = IwPointClassType.Outside;
                rpObjectInOrOn = null;
            }
        }

        private static bool my_is_boundary(IwContinuityType continuity) => continuity <= IwContinuityType.MathContinuity0;

        private struct BoundarySide
        {
            public IwSrfParamType Direction;
            public double IsoParameter;
            public IwCurve Curve;
            public IwExtent1d Interval;
            public IwContinuityPair EndContinuities;
        }

        /// <summary>
        /// The iso curves of the node's sides whose continuity is at most C0 (the u-min and u-max
        /// sides from uConts, the v sides from vConts); a u iso curve runs over the cell's v
        /// interval and ends with the v continuities, and the other way round.
        /// </summary>
        private List<BoundarySide> my_boundary_sides(int node, in IwContinuityPair uConts, in IwContinuityPair vConts)
        {
            var sides = new List<BoundarySide>(4);
            IwExtent2d domain = m_sAuxMgr[Tree.GetNodeData(node)].m_sUVDomain;
            double tol = m_dChordHeightTolerance > 0.0 ? m_dChordHeightTolerance * 1e-3 : 1e-6;
            for (int d = 0; d < 2; d++)
            {
                IwSrfParamType dir = d == 0 ? IwSrfParamType.UDirection : IwSrfParamType.VDirection;
                IwContinuityPair own = d == 0 ? uConts : vConts;
                IwContinuityPair other = d == 0 ? vConts : uConts;
                for (int side = 0; side < 2; side++)
                {
                    if (!my_is_boundary(own[side]))
                        continue;
                    double iso = side == 0 ? domain.Min[d] : domain.Max[d];
                    m_crSurface.CreateIsoParametricCurve(dir, iso, tol, out IwCurve curve, domain);
                    if (curve == null)
                        continue;
                    var ends = new IwContinuityPair();
                    ends[0] = other[0];
                    ends[1] = other[1];
                    sides.Add(new BoundarySide
                    {
                        Direction = dir,
                        IsoParameter = iso,
                        Curve = curve,
                        Interval = new IwExtent1d(domain.Min[1 - d], domain.Max[1 - d]),
                        EndContinuities = ends,
                    });
                }
            }
            return sides;
        }

        /// <summary>
        /// The boundary curves of a node's patch on which answers may lie: the iso curves of its
        /// sides whose continuity (uConts for the u-min and u-max sides, vConts for the v sides)
        /// is at most C0, each with the continuities at its ends and its parameter interval.
        /// </summary>
        public virtual void GetPatchBoundary(int node, in IwContinuityPair uConts, in IwContinuityPair vConts,
            List<IwCurve> curves, List<IwContinuityPair> conts, List<IwExtent1d> ivls)
        {
            foreach (BoundarySide side in my_boundary_sides(node, uConts, vConts))
            {
                curves.Add(side.Curve);
                conts.Add(side.EndContinuities);
                ivls.Add(side.Interval);
            }
        }

        /// <summary>
        /// Solves the point against the node's boundary curves and returns the best answer for
        /// the operation (the farthest for Maximize, else the nearest): its UV point and distance.
        /// False when no curve gives one.
        /// </summary>
        public virtual bool SolvePointOnPatchBoundary(int node, in IwVector3d point, IwSolverOperationType operationType,
            in IwContinuityPair uConts, in IwContinuityPair vConts, out IwVector2d res, out double dist)
        {
            res = default;
            bool maximize = operationType == IwSolverOperationType.Maximize;
            dist = maximize ? 0.0 : double.PositiveInfinity;
            bool found = false;
            IwSolverOperationType curveOperation = maximize ? IwSolverOperationType.Maximize : IwSolverOperationType.Minimize;
            var solutions = new List<IwSolution>(4);
            foreach (BoundarySide side in my_boundary_sides(node, uConts, vConts))
            {
                side.Curve.GlobalPointSolve(side.Interval, curveOperation, point, 1e-10, null, null, IwSolutionRequestedType.All, solutions);
                foreach (IwSolution s in solutions)
                {
                    double t = s.m_vStart[0];
                    IwVector2d uv = side.Direction == IwSrfParamType.UDirection
                        ? new IwVector2d(side.IsoParameter, t)
                        : new IwVector2d(t, side.IsoParameter);
                    // The side curve only approximates the iso line (to a thousandth of the chord
                    // height), so a minimum is refined on the surface's own iso line (Gauss-Newton
                    // along it) and measured there.
                    for (int i = 0; i < 10 && !maximize; i++)
                    {
                        m_crSurface.Evaluate1stDerivatives(uv, true, true, out IwVector3d p, out IwVector3d su, out IwVector3d sv);
                        IwVector3d st = side.Direction == IwSrfParamType.UDirection ? sv : su;
                        double step = st.LengthSquared() > 0.0 ? (point - p).Dot(st) / st.LengthSquared() : 0.0;
                        t = side.Interval.ClampValue(t + step);
                        uv = side.Direction == IwSrfParamType.UDirection ? new IwVector2d(side.IsoParameter, t) : new IwVector2d(t, side.IsoParameter);
                        if (Math.Abs(step) <= 1e-14 * (1.0 + Math.Abs(t)))
                            break;
                    }
                    double d = maximize ? s.m_vStart.m_dSolutionValue : m_crSurface.EvaluatePoint(uv).DistanceBetween(point);
                    if (maximize ? d <= dist : d >= dist)
                        continue;
                    dist = d;
                    res = uv;
                    found = true;
                }
            }
            return found;
        }

        /// <summary>
        /// Adds to the point solver's solutions the corners of the UV domain that lie within
        /// tolerance of the point (for intersection and minimization these are answers the tree
        /// search would reach only unstably along the boundary). Corners at one 3D point (the two
        /// ends of a seam, a pole) are distinct answers; only a repeated UV corner is skipped.
        /// </summary>
        public void SolveCorners(IwSPGlobalSolverRef solver, IwExtent2d uvDomain, IwSolverOperationType operation,
            IwVector3d testPoint, double tolerance)
        {
            if (operation != IwSolverOperationType.Intersect && operation != IwSolverOperationType.Minimize)
                return;
            var found = new List<IwVector2d>(4);
            foreach (IwVector2d corner in uvDomain.EnumerateCorners())
            {
                m_crSurface.EvaluatePoint(corner, out IwVector3d p);
                double d = p.DistanceBetween(testPoint);
                if (d > tolerance)
                    continue;
                PointTest(corner, out bool ok);
                if (!ok || found.Contains(corner))
                    continue;
                found.Add(corner);
                var solution = new IwSolution();
                solution.m_vStart[0] = corner.x;
                solution.m_vStart[1] = corner.y;
                solution.m_vStart.m_dSolutionValue = d;
                solution.m_eSolutionType = IwSolutionType.SingleValue;
                solution.m_lNumVariables = 2;
                solver.m_pSolutions.Add(solution);
            }
        }

        /// <summary>
        /// The four boundary iso curves of the UV domain, at index side * 2 + j: side 0 the min,
        /// 1 the max; j 0 the curve at fixed u (running in v), 1 at fixed v.
        /// rbHasDegenerateBoundary tells whether any of them collapses to a point.
        /// </summary>
        public void GetIsoBoundaryCurves(IwExtent2d uvDomain, double tolerance, out bool rbHasDegenerateBoundary, List<IwCurve> curves)
        {
            curves.Clear();
            rbHasDegenerateBoundary = false;
            for (int side = 0; side < 2; side++)
            {
                for (int j = 0; j < 2; j++)
                {
                    IwSrfParamType dir = j == 0 ? IwSrfParamType.UDirection : IwSrfParamType.VDirection;
                    double iso = uvDomain.Evaluate(side, side)[j];
                    m_crSurface.CreateIsoParametricCurve(dir, iso, tolerance, out IwCurve curve, uvDomain);
                    if (curve != null && curve.IsDegenerate())
                        rbHasDegenerateBoundary = true;
                    curves.Add(curve);
                }
            }
        }

        /// <summary>The bounding planes of the cache domain's four boundary curves.</summary>
        public IwPatchBoundaryBoundingPlanes GetPatchBoundaryBoundingPlanes()
        {
            return m_pBoundaryPlanes ??= new IwPatchBoundaryBoundingPlanes(m_crSurface, m_sUVDomain);
        }

        #endregion

        #region continuity

        /// <summary>
        /// The continuity of the surface at each of its knots in u, in GetKnots order.
        /// </summary>
        public List<IwContinuityType> GetUContinuitiesArray()
        {
            if (m_aUContinuities == null)
            {
                m_aUContinuities = new List<IwContinuityType>();
                m_crSurface.CalculateContinuities(IwSrfParamType.UDirection, out _, m_aUContinuities);
            }
            return m_aUContinuities;
        }

        /// <summary>
        /// The continuity of the surface at each of its knots in v, in GetKnots order.
        /// </summary>
        public List<IwContinuityType> GetVContinuitiesArray()
        {
            if (m_aVContinuities == null)
            {
                m_aVContinuities = new List<IwContinuityType>();
                m_crSurface.CalculateContinuities(IwSrfParamType.VDirection, out _, m_aVContinuities);
            }
            return m_aVContinuities;
        }

        private static IwSrfContinuityType my_to_surface_continuity(IwContinuityType continuity)
        {
            if (continuity <= IwContinuityType.Discontinuous)
                return IwSrfContinuityType.Discontinuous;
            if (continuity < IwContinuityType.MathContinuity1)
                return IwSrfContinuityType.C0;
            if (continuity < IwContinuityType.MathContinuity1And2)
                return IwSrfContinuityType.C1;
            if (continuity < IwContinuityType.MathContinuity3)
                return IwSrfContinuityType.C2;
            if (continuity < IwContinuityType.MathContinuityInfinity)
                return IwSrfContinuityType.C3;
            return IwSrfContinuityType.CInfinity;
        }

        /// <summary>
        /// The lowest continuity of the surface across the knot lines inside the UV domain.
        /// </summary>
        public IwSrfContinuityType GetSurfaceContinuity(IwExtent2d uvDomain)
        {
            IwContinuityType lowest = IwContinuityType.MathContinuityInfinity;
            var knots = new List<double>();
            for (int d = 0; d < 2; d++)
            {
                IwSrfParamType dir = d == 0 ? IwSrfParamType.UDirection : IwSrfParamType.VDirection;
                List<IwContinuityType> conts = d == 0 ? GetUContinuitiesArray() : GetVContinuitiesArray();
                m_crSurface.GetKnots(dir, knots, null);
                double lo = d == 0 ? uvDomain.Min.x : uvDomain.Min.y;
                double hi = d == 0 ? uvDomain.Max.x : uvDomain.Max.y;
                for (int i = 0; i < knots.Count && i < conts.Count; i++)
                {
                    if (knots[i] > lo + 1e-10 && knots[i] < hi - 1e-10 && conts[i] < lowest)
                        lowest = conts[i];
                }
            }
            return my_to_surface_continuity(lowest);
        }

        #endregion

        #region alternative curve caches

        /// <summary>
        /// Copies the curves of the cached entry matching the type, tolerances and optional
        /// user values into the lists; false when there is none.
        /// </summary>
        public bool HasCachedCurves(IwAltSrfCacheType eSrfCacheType, double dApproxTol, double dAngleTol, IwVector3d? cpUserVec,
            bool? cpUserBool, int? cpUserLong, double? cpUserDouble, object cpUserPointer, List<IwCurve> p3DCurves, List<IwCurve> pUVCurves)
        {
            if (m_pAltCaches == null)
                return false;
            foreach (IwAltSrfCache cache in m_pAltCaches)
            {
                if (cache.MatchCache(eSrfCacheType, dApproxTol, dAngleTol, cpUserVec, cpUserBool, cpUserLong, cpUserDouble, cpUserPointer))
                {
                    cache.GetCopyOfCurves(p3DCurves, pUVCurves);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Stores the curves under the type, tolerances and optional user values.
        /// </summary>
        public void AddCurvesToCache(IwAltSrfCacheType eSrfCacheType, double dApproxTol, double dAngleTol, IwVector3d? cpUserVec,
            bool? cpUserBool, int? cpUserLong, double? cpUserDouble, object cpUserPointer, List<IwCurve> p3DCurves, List<IwCurve> pUVCurves)
        {
            m_pAltCaches ??= new List<IwAltSrfCache>();
            m_pAltCaches.Add(new IwAltSrfCache(p3DCurves, pUVCurves, eSrfCacheType, dApproxTol, dAngleTol,
                cpUserVec, cpUserBool, cpUserLong, cpUserDouble, cpUserPointer));
        }

        #endregion

        /// <summary>
        /// Draws the UV cells of the leaves, one colour per leaf.
        /// </summary>
        public virtual void Draw()
        {
            IwTreeRef<int> tree = Tree;
            for (int leaf = tree.GetFirstLeafNode(); leaf != -1; leaf = tree.GetNextLeafNode(leaf))
            {
                Gfx.ChangeCurrentColor();
                GetAuxUVDomain(tree.GetNodeData(leaf)).Draw();
            }
        }
    }
}
