using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Obtevia;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// Wraps a 2D [u,v] iso curve lying in a plane and answers most queries by delegating to it;
    /// intersections with 3D curves are found by cutting them with the plane and projecting the
    /// hits onto the iso curve.
    /// </summary>
    [Serializable]
    internal class IwPlanarIsoCurve : IwCurve
    {
        private IwSurface m_baseSurface;
        private IwSrfParamType m_surfaceParameterOfIsoCurve;    // u or v param of m_baseSurface where isocurve is extracted.
        private double m_isoParameter;                        // u or v of extracted iso curve
        private IwCurve m_isoCurve;                             // this is a model space 2D curve [u,v]
        private IwPlane m_plane;                                // this is a 2D [u,v] plane.

        /// <summary>
        /// Distance limit for accepting a projected hit: a candidate on the iso curve is kept only
        /// when its distance to the other curve's point is strictly below this value.
        /// </summary>
        private double m_projectedIntersectionDistance;

        /// <summary>
        /// Get internal iso curve
        /// </summary>
        public IwCurve IsoCurve
        {
            get { return m_isoCurve; }
        }

        #region Construction and Destruction

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="isoCurve">Closest 2d curve on a plane</param>
        /// <param name="plane">The plane that the 2d curve belongs with 2 axis u,v</param>
        private IwPlanarIsoCurve(IwSurface baseSurface, IwSrfParamType surfaceParameterOfIsoCurve, double isoParameter, IwCurve isoCurve, IwPlane plane, double projectedIntersectionDistance) : base((byte)IwConstants.IwCurveDimension._3d)
        {
            m_baseSurface = baseSurface;
            m_surfaceParameterOfIsoCurve = surfaceParameterOfIsoCurve;
            m_isoParameter = isoParameter;
            m_isoCurve = isoCurve;
            m_plane = plane;
            m_projectedIntersectionDistance = projectedIntersectionDistance;
        }

        #endregion

        #region Overrides from IwCurve

        /// <summary>
        /// Returns the 3D bounding box of the object over the specified interval.
        /// </summary>
        /// <returns>The bounding box object in 3D space</returns>
        public override IwExtent3d? CalculateBoundingBox(in IwExtent1d interval, bool tightBBox = false)
        {
            return m_isoCurve.CalculateBoundingBox(in interval, tightBBox);
        }

        /// <summary>
        /// calculates an appropriate box with no particular orientation in space
        /// </summary>
        /// <param name="interval"></param>
        /// <param name="tightBBox"></param>
        /// <param name="basis"></param>
        public override IwPseudoBox? CalculatePseudoBox(in IwExtent1d interval, bool tightBBox, in IwBasis basis)
        {
            return m_isoCurve.CalculatePseudoBox(in interval, tightBBox, in basis);
        }

        /// <summary>
        /// Get an automatic basis that is appropriate to the interval on the curve.
        /// </summary>
        /// <param name="interval"></param>
        public override IwBasis GetPseudoBoxBasis(in IwExtent1d interval)
        {
            return m_isoCurve.GetPseudoBoxBasis(in interval);
        }

        /// <summary>
        /// Implements object cloning.
        /// The copy contains copies of all internal data that are clonable.
        /// </summary>
        /// <returns>The new object</returns>
        protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = default)
        {
            // clone known sub objects
            IwPlane? iplane = CloneUtils.CloneT<IwPlane>(m_plane, null);
            IwCurve? isoCurve = CloneUtils.CloneT<IwCurve>(m_isoCurve, null);

            // The base surface is shared with the copy, while the plane and iso curve are cloned,
            // so editing the copy's iso curve leaves this one unchanged.
            IwPlanarIsoCurve copy = new IwPlanarIsoCurve(m_baseSurface, m_surfaceParameterOfIsoCurve, m_isoParameter, isoCurve, iplane, m_projectedIntersectionDistance);

            return copy;
        }

        /// <summary>
        /// Edit the parameterization of the curve.
        /// This method changes the underlying knot vector of the curve to the 
        /// new interval given. This method does not change the shape of the curve.
        /// </summary>
        /// <param name="crNewParameterization"></param>
        public override void EditParameterization(IwExtent1d crNewParameterization)
        {
            // The edit scope is opened before the iso curve changes, so this wrapper is treated as
            // edited even though only the wrapped curve holds the data.
            using var scoper = new IwAObject.EditScoper(this, false);
            m_isoCurve.EditParameterization(crNewParameterization);
        }

        public override void Evaluate(double dParameter, int lNumDerivatives, bool bFromLeft, Span<IwVector3d> aPointAndDerivatives)
        {
            m_isoCurve.Evaluate(dParameter, lNumDerivatives, bFromLeft, aPointAndDerivatives);
        }

        /// <summary>
        /// Simple curve evaluation at a position specified by the curve parameter.
        /// </summary>
        /// <param name="point">Output point</param>
        /// <param name="firstDerivative">Output 1st derivative</param>
        public override void Evaluate1st(double dParameter, bool bFromLeft, out IwVector3d point, out IwVector3d firstDerivative)
        {
            m_isoCurve.Evaluate1st(dParameter, bFromLeft, out point, out firstDerivative);
        }

        public override void EvaluatePoint(double dParameter, out IwVector3d rPoint)
        {
            m_isoCurve.EvaluatePoint(dParameter, out rPoint);
        }

        /// <summary>
        /// Return the natural extremes along the curve;  this may lie within the natural knot extremes.
        /// </summary>
        /// <returns></returns>
        public override IwExtent1d NaturalInterval
        {
            get { return m_isoCurve.NaturalInterval; }
        }

        /// <summary>
        /// Return the maximum degree of a Nurb polynomial.
        /// </summary>
        /// <returns>3</returns>
        public override int Degree
        {
            // Fixed at 3 whatever the degree of the wrapped iso curve.
            get { return 3; }
        }


        public override void GetKnots(List<double> rKnots)
        {
            m_isoCurve.GetKnots(rKnots);
        }

        public override void GetKnots(List<double> rKnots, List<int> pKnotMultiplicities)
        {
            m_isoCurve.GetKnots(rKnots, pKnotMultiplicities);
        }

        public override void GlobalCurveIntersect(IwExtent1d crInterval, IwCurve crOtherCurve, IwExtent1d crOtherInterval, double dDistanceTolerance, List<IwSolution> rSolutions)
        {
            // Results replace any earlier content of the caller's list, so an empty list means no
            // intersection was found.
            rSolutions.Clear();
            using var intersectionsScope = ObjectPool.CheckoutList<IwSolution>(capacity: 4, out List<IwSolution> intersections);

            var normal = m_plane.Position.ZAxis;
            var origin = m_plane.Position.Origin;
            // Plane equation n·p + d = 0 with d = -n·origin; for example, normal (0,0,1) through
            // origin (0,0,5) gives d = -5.
            var d = -normal.Dot(origin);

            crOtherCurve.GlobalPropertyAnalysis(crOtherInterval, IwCurvePropertyType.PlaneIntersection, d, normal, dDistanceTolerance, intersections);

            // Coarse cut for coplanar intersections.
            if (intersections.Count > 2)
                m_plane.GlobalCurveIntersect(m_plane.NaturalUVDomain, crOtherCurve, crOtherInterval, dDistanceTolerance, intersections, true);

            var domain = m_plane.NaturalUVDomain;
            foreach (var solution in intersections)
            {
                if (solution.m_eSolutionType == IwSolutionType.SingleValue)
                {
                    var otherCurveParam = solution.m_vStart[0];
                    crOtherCurve.EvaluatePoint(otherCurveParam, out IwVector3d projectedPoint);
                    m_plane.ProjectPointToUVDomain(projectedPoint, out IwVector2d t2Guess);
                    // Hits whose projection falls outside the plane's natural UV domain, allowing
                    // 1e-10, are dropped before the costlier point solve.
                    if (domain.ContainsPoint2d(t2Guess, 1e-10))
                    {
                        IwVector3d nullVector = new IwVector3d();
                        using var solutionsScope = ObjectPool.CheckoutList<IwSolution>(capacity: 4, out List<IwSolution> localSolutions);
                        // Finds every closest point on the iso curve to the plane hit, so one hit
                        // can give several solutions.
                        m_isoCurve.GlobalPointSolve(crInterval, IwSolverOperationType.Minimize, projectedPoint, dDistanceTolerance,
                            null, nullVector, IwSolutionRequestedType.All, localSolutions);

                        foreach (var localSolution in localSolutions)
                        {
                            var isoCurveParam = localSolution.m_vStart[0];
                            m_isoCurve.EvaluatePoint(isoCurveParam, out IwVector3d actualPoint);
                            var projectedDistance =(double)projectedPoint.DistanceBetween(actualPoint);
                            // Strict comparison: a candidate exactly at the limit is rejected, and
                            // a limit of zero rejects all of them.
                            if (projectedDistance < m_projectedIntersectionDistance)
                            {
                                IwSolution solution3d = new IwSolution();
                                solution3d.m_eSolutionType = IwSolutionType.SingleValue;
                                solution3d.m_lNumObjects = 2;
                                solution3d.m_lNumVariables = 2;
                                // Object 0 is always this curve and object 1 the other curve,
                                // matching the order of the parameters in m_vStart.
                                solution3d.m_apObjects[0] = this;  // plane curve
                                solution3d.m_apObjects[1] = crOtherCurve;  // 3d Curve
                                // The solution value holds the projected distance, not a
                                // parameter.
                                solution3d.m_vStart.m_dSolutionValue = projectedDistance;
                                solution3d.m_vStart[0] = isoCurveParam; // local curve parameter
                                solution3d.m_vStart[1] = otherCurveParam; // other curve parameter

                                rSolutions.Add(solution3d);
                            }
                        }
                    }
                }
                else if (solution.m_eSolutionType == IwSolutionType.RangeOfValues)
                {
                    // A range hit means the curves may overlap; the coincidence check's solutions
                    // are added as they come, without the distance filter applied to single hits.
                    using var coIncidences = ObjectPool.CheckoutList<IwSolution>(capacity: 4, out List<IwSolution> localSolutions);

                    m_isoCurve.GlobalCoincidenceChecker(crInterval, crOtherCurve, crOtherInterval, dDistanceTolerance, out _, localSolutions);

                    foreach (var localSolution in localSolutions)
                    {
                        rSolutions.Add(localSolution);
                    }
                }
            }
        }

        /// <summary>
        /// Find the extreme from the specified point to the specified interval
        /// along the curve.
        /// </summary>
        /// <param name="crInterval"></param>
        /// <param name="eSolverOperation"></param>
        /// <param name="crTestPoint"></param>
        /// <param name="dDistanceTolerance"></param>
        /// <param name="cpOptVectors"></param>
        /// <param name="eSolutionRequested"></param>
        /// <param name="rSolutions"></param>
        public override void GlobalPointSolve(IwExtent1d crInterval, IwSolverOperationType eSolverOperation, IwVector3d crTestPoint, double dDistanceTolerance, double? cpdOptTargetDistance, IwVector3d[]? cpOptVectors, IwSolutionRequestedType eSolutionRequested, List<IwSolution> rSolutions)
        {
            m_isoCurve.GlobalPointSolve(crInterval, eSolverOperation, crTestPoint, dDistanceTolerance, cpdOptTargetDistance, cpOptVectors, eSolutionRequested, rSolutions);
        }

        public override bool IsAnalytic => false;

        /// <summary>
        /// Check if this curve has bounded intervals.
        /// </summary>
        /// <returns></returns>
        public override bool IsBounded
        {
            get { return m_isoCurve.IsBounded; }
        }

        /// <summary>
        /// Check for detaching the curve in theory.
        /// </summary>
        /// <returns>True if the curve is of Rational type</returns>
        public override bool IsRational
        {
            get { return m_isoCurve.IsRational; }
        }

        /// <summary>
        /// Reverse the parameterization of the curve.
        /// </summary>
        /// <param name="crOldInterval"></param>
        /// <param name="rNewInterval"></param>
        public override void ReverseParameterization(IwExtent1d crOldInterval, ref IwExtent1d rNewInterval)
        {
            using var scoper = new IwAObject.EditScoper(this, false);
            m_isoCurve.ReverseParameterization(crOldInterval, ref rNewInterval);
        }

        /// <summary>
        /// Apply the transformation given to the curve.
        /// </summary>
        /// <param name="crRotateNMove"></param>
        /// <param name="cpOptScale"></param>
        public override void Transform(IwAxis2Placement crRotateNMove, IwVector3d? cpOptScale)
        {
            // Transforming this curve is not supported and asserts.
            IwAssert.Fails();
        }

        /// <summary>
        /// Trim the curve to the interval given.  There must be overlap between
        /// the current natural interval and the interval requested (if there is
        /// no overlap, this throws).  The shape of the curve does not change,
        /// but the portion within the trim interval becomes the natural interval
        /// of the curve.
        /// </summary>
        /// <param name="crTrimInterval"></param>
        public override void Trim(ref IwExtent1d crTrimInterval)
        {
            using var scoper = new IwAObject.EditScoper(this, false);
            m_isoCurve.Trim(ref crTrimInterval);
        }

        /// <summary>
        /// The mirror image of the wrapped iso curve (the result is a plain curve: the mirrored
        /// curve no longer lies in this plane's parameter space).
        /// </summary>
        public override IwCurve CreateMirrorCurve(in IwAxis2Placement mirrorPlane)
        {
            return m_isoCurve.CreateMirrorCurve(mirrorPlane);
        }

        /// <summary>
        /// The spline form of the wrapped iso curve.
        /// </summary>
        public override IwBSplineCurve GetNURBS(bool bAnalytic)
        {
            return m_isoCurve.GetNURBS(bAnalytic);
        }

        /// <summary>
        /// The pooled spline form of the wrapped iso curve.
        /// </summary>
        public override ManagedObjectPool.Checkout PooledGetNURBS(bool bAnalytic, out IwBSplineCurve spline)
        {
            return m_isoCurve.PooledGetNURBS(bAnalytic, out spline);
        }

        /// <summary>
        /// Edits an end point of the wrapped iso curve.
        /// </summary>
        public override bool EditEndPoint(IwVector3d newEndPoint, bool editStartPoint, double? optWeight, double tol = 1e-10)
        {
            using var scoper = new IwAObject.EditScoper(this, false);
            return m_isoCurve.EditEndPoint(newEndPoint, editStartPoint, optWeight, tol);
        }

        /// <summary>
        /// The projection of the wrapped iso curve onto a plane.
        /// </summary>
        public override void CreatePlaneProjection(IwProjectionType eProjectionType, IwVector3d rProjectionPlanePoint,
            IwVector3d rProjectionPlaneNormal, IwVector3d rProjDirOrCenterOfProj, out IwCurve rpProjectedCurve)
        {
            m_isoCurve.CreatePlaneProjection(eProjectionType, rProjectionPlanePoint, rProjectionPlaneNormal,
                rProjDirOrCenterOfProj, out rpProjectedCurve);
        }
        #endregion
    }
}
