/*
 * Models one topological edge of a boundary representation: a bounded span of a 3D curve, a
 * tolerance, and an ordered intrusive list of edgeuses that tie the edge to faces, loops, shells
 * and vertices. Most queries start at the head of that list (the primary edgeuse) and its mate to
 * find vertices, orientation and the owning brep, while the edge itself is linked into its brep's
 * edge list through the node properties. Curve ownership is shared with composite-edge owners, so
 * curve replacement and disposal always release the old curve before taking the new one.
 * Radial-sector, tangency, seam and continuity queries walk the edgeuse list, and serialization
 * writes and reads the same fields in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using OblaVio;
using OblaVio.CurveAnalysis;
using OblaVio.MathUtilities;

namespace Teltazo.SolidsSharp.Brep
{
    public partial class IwEdge
        : IwTopology
        , IIntrusiveListNode<IwEdge, IwBrep>
    {
        /// <summary>
        /// Edge geometry; when its OwningEdge is this edge the edge is responsible for unlinking
        /// it, otherwise an IwCEdge owner holds it.
        /// </summary>
        internal IwCurve m_pCurve;
        /// <summary>
        /// Parameter range on m_pCurve covered by the edge; GetParameter, sampling, bounding boxes
        /// and ValidateGeometry all read this range.
        /// </summary>
        internal IwExtent1d m_vInterval;     // Any sub portion of the BCurve
        /// <summary>
        /// Edge tolerance; changing it through SetTolerance or ShrinkTolerance also adjusts both
        /// end vertices.
        /// </summary>
        internal double m_dTol;

        /// <summary>
        /// Brep edge list this edge is linked into; managed together with the next and previous
        /// node links below.
        /// </summary>
        public IntrusiveList<IwEdge, IwBrep> List { get; set; }

        public IwEdge NextListNode { get; set; }

        public IwEdge PreviousListNode { get; set; }

        /// <summary>
        /// The edgeuse list is created with this edge as owner, so every edgeuse later inserted
        /// belongs to this edge and disposing the edge disposes them.
        /// </summary>
        public IwEdge()
        {
            EdgeuseList = new IntrusiveList<IwEdgeuse, IwEdge>(this);
        }
        
        #region Overrides

        /// <summary>
        /// In the order of precedence: Wire -> Lamina -> Manifold -> Non-Manifold
        /// </summary>
        public override string ToString()
        {
            // Builds a text label with the classification and, when the edge has edgeuses, its
            // start and end points.
            var edgeDescription = new StringBuilder();
            edgeDescription.Append("IwEdge");

            // A disposed edge is reported first because the classification checks below read the
            // edgeuse list.
            if (IsDisposed == true)
            {
                edgeDescription.Append(" Disposed ");
            }
            else if (IsWire() == true)
            {
                edgeDescription.Append(" Wire ");
            }
            else if (IsLamina() == true)
            {
                edgeDescription.Append(" Lamina ");
            }
            else if (IsManifold() == true)
            {
                edgeDescription.Append(" Manifold ");
            }
            else
            {
                edgeDescription.Append(" Non-Manifold ");
            }

            // StartVertex is null when there is no primary edgeuse, so the point section is
            // skipped for an edge without edgeuses.
            if (StartVertex != null)
            {
                edgeDescription.Append("; Start=");
                edgeDescription.Append(StartVertex.Point);
                edgeDescription.Append("; End=");
                edgeDescription.Append(GetOtherVertex(StartVertex).Point);
            }
            edgeDescription.Append(' ');
            return edgeDescription.ToString();
        }


        /// <summary>
        /// Delete only places the object in the process of deleting. 
        /// Here we just delete from the lists and ensure all the data is delete.
        /// </summary>
        public override void Dispose()
        {
            // The IsDisposed check makes repeated calls do nothing after the first.
            if (IsDisposed == false)
            {
                //Does this edge own the curve
                //Is it a composite curve
                if (m_pCurve != null)
                {
                    // A curve owned by another edge is only detached from an IwCEdge owner; the
                    // curve itself is left alone.
                    if (m_pCurve.OwningEdge != this)
                    {
                        if (m_pCurve.OwningEdge is IwCEdge iwCEdge)
                        {
                            iwCEdge.RemoveEdge(this);
                        }
                    }
                }
                
                if (m_pCurve != null)
                {
                    // Only the owning edge unlinks the curve, and the field is cleared so later
                    // reads do not reach an unlinked curve.
                    if (m_pCurve.OwningEdge == this)
                    {
                        m_pCurve.Unlink();
                        m_pCurve = null;
                    }
                }

                // Edgeuses are disposed before this edge leaves the brep list and before the base
                // disposal runs.
                EdgeuseList.DisposeContents();
                IntrusiveListExtensions.Dispose<IwEdge, IwBrep>(this);
                base.Dispose();
            }
        }


        #endregion

        /// <summary>
        /// Called only by IwEdgeUse constructor.  Stored in a linked list within the owning edge
        /// </summary>
        public void AddOrientedEUPair(IwEdgeuse pEU1, IwEdgeuse pEU2, IwEdgeuse pEUSector)
        {
            // Picks the anchor the new pair is inserted beside: for a lamina edge the mate of the
            // primary edgeuse, otherwise the sector edgeuse when its list successor is its radial,
            // else that radial.
            var edgeUse = IsLamina()
                              ? PrimaryEdgeuse.Mate
                              : pEUSector.NextListNode == pEUSector.Radial
                                  ? pEUSector
                                  : pEUSector.Radial;
            // The insertion order of the two edgeuses flips with orientation, so their placement
            // next to the anchor depends on whether the anchor matches pEU1's orientation.
            if (edgeUse.Orientation == pEU1.Orientation)
            {
                EdgeuseList.InsertAfter(pEU1, edgeUse);
                EdgeuseList.InsertAfter(pEU2, edgeUse);
            }
            else
            {
                EdgeuseList.InsertAfter(pEU2, edgeUse);
                EdgeuseList.InsertAfter(pEU1, edgeUse);
            }
        }
      
       public void ClosestPoint(IwVector3d crPoint, out bool rbSuccess, out double rdParameter, out double rdDistance)
        {
            // Outputs are zeroed first so a failed solve reports success false, parameter 0 and
            // distance 0.
            rbSuccess = false;
            rdParameter = 0.0;
            rdDistance = 0.0;
            // The pooled list is returned to the pool when listObject is disposed at the end of
            // the method.
            using var listObject = ObjectPool.CheckoutList<IwSolution>(4, out List<IwSolution> solutions);
            // Minimizes the distance from crPoint over the edge interval only, asking for one
            // solution within the edge tolerance.
            Curve.GlobalPointSolve(Interval, IwSolverOperationType.Minimize, crPoint, Tolerance, null, null, IwSolutionRequestedType.Single, solutions);
            if (solutions.Count < 1)
            {
                return;
            }
            IwSolution solution = solutions[0];
            rbSuccess = true;
            // The parameter is a raw curve parameter inside Interval, not a normalized one, and
            // the distance is the solver's minimum value.
            rdParameter = solution.m_vStart[0];
            rdDistance = solution.m_vStart.m_dSolutionValue;
        }

        /// <summary>
        /// Determines the exact analytics, if any, for the supplied curve
        /// </summary>
        public void ConvertCurveToAnalytics(double? tol3d = null)
        {
            // Only B-spline edge curves are converted; any other curve type leaves the edge
            // unchanged.
            if (!(Curve is IwBSplineCurve bSplineCurve))
            {
                return;
            }

            var analyticCurve = CurveIdentification.ConvertToAnalyticCurve(bSplineCurve, tol3d);
            // No recognised analytic form means the B-spline stays as the edge curve.
            if (analyticCurve == null)
            {
                return;
            }

            // If the curves flow in opposite directions they need to be switched
            if (!CurveIdentification.CheckBypassDirection(bSplineCurve, analyticCurve, tol3d))
            {
                // Reversing keeps the analytic curve running the same way as the B-spline, so the
                // edge start and end stay on the same vertices after SetCurve maps the endpoints.
                analyticCurve.ReverseParameterization();
            }
            SetCurve(analyticCurve, tol3d);
        }

        public virtual void SetCurve(IwCurve newCurve, double? tol3d = null)
        {
            // Works out the new curve's parameter range for the edge, then swaps curves; Interval
            // is assigned before the old curve is unlinked.
            var interval = Interval;
            double newMinParam;
            double newMaxParam;
            // When the edge spans the whole natural interval of its current curve, it takes the
            // whole natural interval of the new curve without projecting any points.
            if (DoubleCompare.Equal(interval.Min, Curve.NaturalInterval.Min) &&
                DoubleCompare.Equal(interval.Max, Curve.NaturalInterval.Max))
            {
                newMinParam = newCurve.NaturalInterval.Min;
                newMaxParam = newCurve.NaturalInterval.Max;
            }
            else
            {
                // For a partial span, the 3D endpoints of the current span are projected onto the
                // new curve to find the matching parameters.
                Curve.EvaluatePoint(interval.Min, out IwVector3d point3dMinParam);
                Curve.EvaluatePoint(interval.Max, out IwVector3d point3dMaxParam);

                // If either endpoint cannot be found within tol3d, or the edge tolerance when
                // tol3d is null, the method returns and the old curve and interval stay in place.
                newCurve.DropPoint(point3dMinParam, tol3d ?? Tolerance, out var bMinFound, out newMinParam, out _);
                if (!bMinFound)
                {
                    return;
                }

                newCurve.DropPoint(point3dMaxParam, tol3d ?? Tolerance, out var bMaxFound, out newMaxParam, out _);
                if (!bMaxFound)
                {
                    return;
                }

                // On a periodic curve the end can land before the start across the seam; for
                // example with natural interval [0, 6.28], min 5.0 and max 1.0 give max 1.0 + 6.28
                // = 7.28.
                if (DoubleCompare.LessOrEqual(newMaxParam, newMinParam) && newCurve.IsPeriodic())
                {
                    newMaxParam += newCurve.NaturalInterval.Length;
                }
            }
            
            Interval = new IwExtent1d(newMinParam, newMaxParam);

            // The old curve is unlinked even if another edge owns it, then the new curve records
            // this edge as its owner.
            Curve.Unlink();
            Curve = newCurve;
            newCurve.OwningEdge = this;
        }

        public IwCurve CreateTrimmedCurve()
        {
            // Works on a copy, so the edge curve is not trimmed; any failure in Trim is reported
            // as a message and gives null.
            Curve.Copy(out IwCurve newCurve);
            var interval = Interval;
            try
            {
                newCurve.Trim(ref interval);
            }
            catch (Exception e)
            {
                IwAssert.Message(e.Message);
                return null;
            }
            return newCurve;
        }

        public IwBSplineCurve CreateNURBSTrimmedCurve()
        {
            // Same trimmed copy as CreateTrimmedCurve, converted to NURBS afterwards; null when
            // trimming fails.
            Curve.Copy(out IwCurve newCurve);
            var interval = Interval;
            try
            {
                newCurve.Trim(ref interval);
            }
            catch (Exception e)
            {
                IwAssert.Message(e.Message);
                return null;
            }
            return newCurve.GetNURBS(true);
        }

        /// <summary>
        /// Map a normal coordinate (on [0,1]) to the edge curve parameterization value.
        /// </summary>
        public double GetParameter(double normalizedParameter)
        {
            // Values just below 0 or above 1 by up to about 1e-10 are clamped silently; larger
            // overshoots trigger IwAssert.Fails before the same clamp.
            if (normalizedParameter < 0.0)
            {
                if (normalizedParameter < -1e-10)
                {
                    IwAssert.Fails();
                }
                normalizedParameter = 0.0;
            }
            if (normalizedParameter > 1.0)
            {
                if (normalizedParameter > 1.0000000001)
                {
                    IwAssert.Fails();
                }
                normalizedParameter = 1.0;
            }
            // When the primary edgeuse is opposite the curve, the normalized value is mirrored, so
            // 0.25 becomes 0.75 and 0 maps to Interval.Max.
            if (PrimaryEdgeuse.Orientation == IwOrientationType.OppositeOrientation)
            {
                normalizedParameter = 1.0 - normalizedParameter;
            }
            // Maps the clamped value onto m_vInterval; for example 0.5 gives the middle parameter
            // of the edge range.
            return m_vInterval.Evaluate(normalizedParameter);
        }

        public void EvaluatePoint(double normalizedParameter, out IwVector3d point)
        {
            // The normalized value follows the primary edgeuse direction through GetParameter
            // before the curve is evaluated.
            var parameter = GetParameter(normalizedParameter);
            Curve.EvaluatePoint(parameter, out point);
        }

        public IwVector3d EvaluatePoint(double normalizedParameter)
        {
            EvaluatePoint(normalizedParameter, out var point);
            return point;
        }
        
        public void EvaluateNormalized(double normalizedParameter, int lNumDerivatives, Span<IwVector3d> aPointAndDerivatives)
        {
            var parameter = GetParameter(normalizedParameter);
            // lNumDerivatives and the span size are passed through unchanged to the curve
            // evaluator.
            Curve.Evaluate(parameter, lNumDerivatives, aPointAndDerivatives);
        }

        public IwStatus FindRadialSector(IwEdgeuse cpEdgeuseToClassify, IwRegion cpRegionOfSector, IwOrientationType eRequiredEUOrientation, out IwEdgeuse rpRadialEdgeuse, out IwFaceuse rpCoincidentFaceuse, Func<IwSurface, IwSurface, bool> optCoincidenceCallback = null)
        {
            rpRadialEdgeuse = null;
            rpCoincidentFaceuse = null;

            // Candidate edgeuses are those in the required region, or any region when
            // cpRegionOfSector is null, whose orientation matches eRequiredEUOrientation.
            var radialEdgesToConsider = new List<IwEdgeuse>();

            var edgeuses = new List<IwEdgeuse>();
            GetEdgeuses(edgeuses);
            for (var i = 0; i < edgeuses.Count; i++)
            {
                var edgeUse = edgeuses[i];
                var region = edgeUse.Shell.Region;
                if (cpRegionOfSector != null && region != cpRegionOfSector)
                {
                    continue;
                }

                if (edgeUse.Orientation != eRequiredEUOrientation)
                {
                    continue;
                }

                radialEdgesToConsider.Add(edgeUse);
            }

            if (radialEdgesToConsider.Count == 0)
            {
                // No candidate means no sector can be chosen and an error is returned.
                return IwStatus.Error;
            }

            // A single candidate is accepted without classification when a region was given or the
            // edge is a wire.
            if (radialEdgesToConsider.Count == 1 && cpRegionOfSector != null)
            {
                rpRadialEdgeuse = radialEdgesToConsider[0];
                return IwStatus.Success;
            }

            if (radialEdgesToConsider.Count == 1 && IsWire())
            {
                rpRadialEdgeuse = radialEdgesToConsider[0];
                return IwStatus.Success;
            }

            // Tries up to ten sample positions; each candidate is classified at every position
            // before the next one is tried.
            for (var j = 0; j < 10; j++)
            {
                for (var i = 0; i < radialEdgesToConsider.Count; i++)
                {
                    var edgeUse = radialEdgesToConsider[i];
                    var vClass = 0;

                    // The first round samples 0.5; rounds 1 to 9 sample j/11, giving about 0.09,
                    // 0.18 up to 0.82.
                    var normalizedClassificationParameter = j / 11.0;
                    if (j == 0)
                    {
                        normalizedClassificationParameter = 0.5;
                    }

                    RadialSectorClassify(normalizedClassificationParameter, edgeUse, cpEdgeuseToClassify, out vClass, optCoincidenceCallback);

                    // Class 0 means the sample did not decide, so the next candidate or sample
                    // position is tried.
                    if (vClass == 0)
                    {
                        continue;
                    }

                    // Class 1 takes the candidate itself without a coincident faceuse; classes 2
                    // to 5 also report a coincident faceuse from the candidate, its mate, its
                    // radial or its radial's mate.
                    if (vClass == 1)
                    {
                        rpRadialEdgeuse = edgeUse;
                        return IwStatus.Success;
                    }
                    if (vClass == 2)
                    {
                        rpRadialEdgeuse = edgeUse;
                        rpCoincidentFaceuse = edgeUse.Faceuse;
                        return IwStatus.Success;
                    }
                    if (vClass == 3)
                    {
                        rpRadialEdgeuse = edgeUse.Mate;
                        rpCoincidentFaceuse = edgeUse.Mate.Faceuse;
                        return IwStatus.Success;
                    }
                    if (vClass == 4)
                    {
                        rpRadialEdgeuse = edgeUse.Radial;
                        rpCoincidentFaceuse = edgeUse.Radial.Faceuse;
                        return IwStatus.Success;
                    }
                    if (vClass == 5)
                    {
                        rpRadialEdgeuse = edgeUse.Radial.Mate;
                        rpCoincidentFaceuse = edgeUse.Radial.Mate.Faceuse;
                        return IwStatus.Success;
                    }
                }
            }

            // Reached when every candidate stayed undecided at all ten sample positions.
            return IwStatus.Error;
        }

        public void FindRadialSectorOfCurve(double dEdgeParam, IwCurve crCurve, IwExtent1d crInterval, IwOrientationType eOrientationToSector, bool bForceSectoring, out IwEdgeuse rpRadialEdgeuse, out IwFaceuse rpCoincidentFaceuse)
        {
            rpRadialEdgeuse = null;
            rpCoincidentFaceuse = null;
            // A wire edge has no faces to sector, so the primary edgeuse is returned directly.
            if (IsWire() == true)
            {
                rpRadialEdgeuse = PrimaryEdgeuse;
                return;
            }
            var edgeuses = new List<IwEdgeuse>();
            GetEdgeuses(edgeuses);

            for (var vEU = 0; vEU < edgeuses.Count; vEU++)
            {
                var currEdgeUse = edgeuses[vEU];
                var iClass = 0;
                // An exception from classifying one edgeuse only skips that edgeuse.
                try
                {
                    RadialSectorOfCurveClassify(currEdgeUse, dEdgeParam, crCurve, crInterval, eOrientationToSector, bForceSectoring, out iClass);
                }
                catch
                {
                    continue;
                }
                if (iClass == 0)
                {
                    continue;
                }

                if (iClass == 1)
                {
                    rpRadialEdgeuse = currEdgeUse;
                    return;
                }
                // Classes 2 and 3 report only a coincident faceuse and leave rpRadialEdgeuse null;
                // when no edgeuse decides, both outputs stay null.
                if (iClass == 2)
                {
                    rpCoincidentFaceuse = currEdgeUse.Faceuse;
                    return;
                }
                if (iClass == 3)
                {
                    rpCoincidentFaceuse = currEdgeUse.Radial.Faceuse;
                    return;
                }
            }
        }

        public IwEdgeuse GetEdgeuseOfFace(IwFace pFace)
        {
            // A null face matches nothing; otherwise the first edgeuse in list order on that face
            // is returned.
            if (pFace == null)
            {
                return null;
            }

            foreach (var edgeuse in EnumerateEdgeuses())
            {
                if (edgeuse.Face == pFace)
                {
                    return edgeuse;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns a oriented edgeuse of the same surface and orientation on the supplied faceuse side.  
        /// Try to use the match the supplied orientations.
        /// </summary>
        public IwEdgeuse GetOrientedEdgeuseOfSurfaceSide(IwSurface surface, IwOrientationType surfOrient, IwOrientationType edgeuseOrient)
        {
            // Only loop edgeuses whose faceuse lies on the given surface with the given faceuse
            // orientation qualify.
            IwEdgeuse edgeUse = null;
            var edgesUses = new List<IwEdgeuse>();
            GetEdgeuses(edgesUses);
            for (var i = 0; i < edgesUses.Count; i++)
            {
                var currEdgeUse = edgesUses[i];
                if (!currEdgeUse.IsLoopEdgeuse())
                {
                    continue;
                }

                var currFaceUse = currEdgeUse.Faceuse;
                if (surface != currFaceUse.Face.Surface || surfOrient != currFaceUse.Orientation)
                {
                    continue;
                }

                // The first qualifying edgeuse is kept as a fallback in case no edgeuse has the
                // requested orientation.
                if (edgeUse == null)
                {
                    edgeUse = currEdgeUse;
                    continue;
                }

                // A later match replaces the fallback only when the fallback has the wrong edgeuse
                // orientation and the new one has the right one, which ends the search.
                if (edgeUse.Orientation != edgeuseOrient && currEdgeUse.Orientation == edgeuseOrient)
                {
                    edgeUse = currEdgeUse;
                    break;
                }
            }

            return edgeUse;
        }

        /// <summary>
        /// Lazily yields every edgeuse whose faceuse is the given one, in list order.
        /// </summary>
        public IEnumerable<IwEdgeuse> GetEdgeusesOfFaceuse(IwFaceuse faceuse)
        {
            foreach (var edgeuse in EnumerateEdgeuses())
            {
                if (faceuse == edgeuse.Faceuse)
                {
                    yield return edgeuse;
                }
            }
        }

        #region Class Data Access

        public override IwBrep Brep
        {
            get
            {
                // Walks primary edgeuse, then its shell, then the shell's brep; a missing link
                // yields null after a message.
                IwBrep brep = null;
                var edgeUse = PrimaryEdgeuse;
                if (edgeUse == null)
                {
                    IwAssert.Message("Possible Problem");
                }
                else
                {
                    var shell = edgeUse.Shell;
                    if (shell == null)
                    {
                        IwAssert.Message("Possible Problem");
                    }
                    else
                    {
                        brep = shell.Brep;
                    }
                }

                return brep;
            }
        }

        /// <summary>
        /// Returns the curve that this edge represents
        /// </summary>
        public IwCurve Curve
        {
            get => m_pCurve;
            set => m_pCurve = value;
        }

        public void GetEndTangentIntoEdge(bool bAtStart, out IwVector3d rTangent)
        {
            // Evaluates the first derivative at the chosen end of the edge interval, in curve
            // direction.
            IwCurve curve = Curve;
            IwExtent1d interval = Interval;

            double parameter;
            if (bAtStart)
            {
                parameter = interval.Min;
            }
            else
            {
                parameter = interval.Max;
            }

            curve.Evaluate1st(parameter, true, out _, out rTangent);

            // At the end vertex the derivative points out of the edge, so it is negated to point
            // into it.
            if (!bAtStart)
            {
                rTangent = -rTangent;
            }
        }

        public void GetEndTangent(bool bAtStart, out IwVector3d rTangent)
        {
            // Unlike GetEndTangentIntoEdge, both ends return the derivative in curve direction
            // with no sign change.
            IwCurve curve = Curve;
            IwExtent1d interval = Interval;

            double parameter;
            if (bAtStart)
            {
                parameter = interval.Min;
            }
            else
            {
                parameter = interval.Max;
            }

            curve.Evaluate1st(parameter, true, out _, out rTangent);
        }

        public IwCurve GetUVTrimCurveOfSurface(IwSurface pSurface)
        {
            IwCurve pUVTrimCurve = null;
            var edgeuses = new List<IwEdgeuse>(32);
            GetEdgeuses(edgeuses);
            for (var i = 0; i < edgeuses.Count; ++i)
            {
                var edgeUse = edgeuses[i];

                // The first edgeuse whose face lies on the surface decides the result; null comes
                // back when none does.
                if (pSurface == edgeUse.Face.Surface)
                {
                    pUVTrimCurve = edgeUse.UVTrimCurve;
                    if (pUVTrimCurve == null)
                    {
                        // A missing UV trim curve is built on demand and stored via SetTrimCurve,
                        // so later calls return the stored curve.
                        double dMaxdistance;
                        IwCurve pCrv;
                        edgeUse.CreateUVTrimCurve(out dMaxdistance, out pCrv, null);
                        IwAssert.NotNull(pCrv);

                        IwFace pFace = edgeUse.Loopuse.Faceuse.Face;
                        SetTrimCurve(pFace, pCrv, dMaxdistance);

                        pUVTrimCurve = pCrv;
                        return pUVTrimCurve;
                    }
                    return pUVTrimCurve;
                }
            }
            return pUVTrimCurve;
        }

        /// <summary>
        /// Set the edge tolerance to the supplied value.  Traverses code to expand the edge vertex tolerances when greater.
        /// </summary>
        public double Tolerance
        {
            // The setter only ever grows the tolerance; use SetTolerance with false, or
            // ShrinkTolerance, to lower it.
            get => m_dTol;
            set => SetTolerance(value, true);
        }

        public void SetTolerance(double value, bool bUpdateOnlyIfLarger = false)
        {
            // Reading Brep has no use for its value but emits its messages when the primary
            // edgeuse or shell is missing.
            _ = Brep;

            // With bUpdateOnlyIfLarger, a tolerance of 0.0005 on an edge at 0.001 is ignored;
            // without it the edge drops to 0.0005.
            if (bUpdateOnlyIfLarger && value < m_dTol)
            {
                return;
            }
            m_dTol = value;
            IwVertex pVertex = Vertex;
            IwVertex pOtherVertex = GetOtherVertex(pVertex);
            // Vertex tolerances are only raised to cover the edge tolerance, never lowered here.
            if (pVertex.Tolerance < value)
            {
                pVertex.Tolerance = value;
            }
            if (pOtherVertex.Tolerance < value)
            {
                pOtherVertex.Tolerance = value;
            }
        }

        public int GetNumberFaceOccurances(IwFace pFace)
        {
            // Counts edgeuses on the face's upward faceuse, so an edge used twice by the same
            // face, such as a seam, gives 2.
            IwFaceuse upFace = pFace.UpwardFaceuse;
            var edges = new List<IwEdgeuse>();
            GetEdgeuses(edges);
            var num = 0;
            for (var i = 0; i < edges.Count; i++)
            {
                if (edges[i].Faceuse == upFace)
                {
                    num++;
                }
            }
            return num;
        }

        /// <summary>
        /// Set or retrieve the BCurve sub interval this edge represents.
        /// </summary>
        public IwExtent1d Interval
        {
            get => m_vInterval;

            set
            {
                // A zero-length interval only produces a message; the value is still stored.
                if (IwMath.AreSame(value.Min, value.Max))
                {
                    IwAssert.Message("Invalid Edge Interval");
                }
                m_vInterval = value;
            }
        }

        public List<IwFace> GetFaces()
        {
            var faces = new List<IwFace>();
            GetFaces(faces);
            return faces;
        }

        public void GetFaces(List<IwFace> rFaces)
        {
            // The list is cleared first, so it holds only this edge's faces afterwards.
            rFaces.Clear();

            foreach (var face in EnumerateFaces())
            {
                rFaces.Add(face);
            }
        }

        public IEnumerable<IwFace> EnumerateFaces()
        {
            // The marker ensures a face bordered by several edgeuses is yielded once; it stays
            // active while the lazy enumeration runs and is released when it ends or is disposed.
            using var tag = GetMarker();
            foreach (var edgeuse in EnumerateEdgeuses())
            {
                // Wire edgeuses have no face and are skipped.
                if (!edgeuse.IsLoopEdgeuse())
                {
                    continue;
                }

                var face = edgeuse.Face;
                if (tag.TryMark(face))
                {
                    yield return face;
                }
            }
        }

        #endregion

        #region Curve based

        /// <summary>
        /// Head of the edgeuse list; null while the edge has no edgeuses, which StartVertex and
        /// IsWire check for.
        /// </summary>
        public IwEdgeuse PrimaryEdgeuse => EdgeuseList.ListHead;

        #endregion

        #region Owned Data

        #region Edgeuses regarding orientations


        public IntrusiveList<IwEdgeuse, IwEdge> EdgeuseList { get; private set; }

        public IwEdgeuse SameOrientedEdgeuse
        {
            get
            {
                // Returns the primary edgeuse, or its mate when the primary runs opposite to the
                // curve.
                IwEdgeuse pEdgeUse = PrimaryEdgeuse;
                if (pEdgeUse.Orientation == IwOrientationType.OppositeOrientation)
                {
                    pEdgeUse = pEdgeUse.Mate;
                }
                return pEdgeUse;
            }
        }
        #endregion

        #region Vertex

        public void GetVertices(List<IwVertex> rVertices)
        {
            // A closed edge has the same vertex at both ends and yields a one-element list.
            rVertices.Clear();
            IwVertex pV1 = Vertex;
            IwVertex pV2 = GetOtherVertex(pV1);
            rVertices.Add(pV1);

            if (pV2 != null && pV2 != pV1)
            {
                rVertices.Add(pV2);
            }
        }

        public IEnumerable<IwVertex> EnumerateVertices()
        {
            // Always yields two values, so a closed edge yields its single vertex twice.
            var pV1 = Vertex;
            yield return pV1;
            yield return GetOtherVertex(pV1);
        }

        /// <summary>
        /// Returns the first vertex on the edge.  Ie. the first vertex on the first edgeuse. Usually associated with the parameter       
        /// </summary>
        public IwVertex Vertex => PrimaryEdgeuse.Vertexuse.Vertex;

        /// <summary>
        /// Returns the vertex not passed in. Ie. the first vertex of the second edgeuse. Usually associated with the second parameter
        /// </summary>
        public IwVertex GetOtherVertex(IwVertex pVertex)
        {
            // Uses the primary edgeuse and its mate as the two ends; a vertex not on the edge
            // gives a message and null.
            IwVertex pNV = Vertex;
            if (pNV == pVertex)
            {
                return PrimaryEdgeuse.Mate.Vertexuse.Vertex;
            }
            if (PrimaryEdgeuse.Mate.Vertexuse.Vertex == pVertex)
            {
                return pNV;
            }
            IwAssert.Message("Possible Problem");
            return null;
        }

        /// <summary>
        /// Returns the origninal vertex on the start edgeuse from which this edge was created
        /// </summary>
        public IwVertex StartVertex
        {
            get
            {
                // Picks the vertex of whichever of the primary edgeuse and its mate runs with the
                // curve, so it sits at Interval.Min.
                if (PrimaryEdgeuse == null)
                {
                    return null;
                }
                if (PrimaryEdgeuse.Orientation == IwOrientationType.SameOrientation)
                {
                    return PrimaryEdgeuse.Vertexuse.Vertex;
                }
                return PrimaryEdgeuse.Mate.Vertexuse.Vertex;
            }
        }

        public IwVertex EndVertex => GetOtherVertex(StartVertex);

        #endregion

        #region Edgeuses
        
        public IwVector3d MidPoint
        {
            get
            {
                // With no curve the zero vector is returned; otherwise the point at the parameter
                // midpoint of the interval, not at half the arc length.
                if (Curve == null)
                {
                    return IwVector3d.Zero;
                }
                return Curve.EvaluatePoint(Interval.Mid);
            }
        }

        public void GetEdgeuses(List<IwEdgeuse> rEdgeuses)
        {
            // Fills the list in edgeuse list order, starting with the primary edgeuse.
            EdgeuseList.GetListObjects(rEdgeuses);
        }

        /// <summary>
        /// Enumerate the Edgeuses in order.  Will not address changes made to the enumerated 
        /// list while enumerating. i.e. Delete(), Insert()...
        /// </summary>
        public IntrusiveListEnumerable<IwEdgeuse, IwEdge> EnumerateEdgeuses()
        {
            return EdgeuseList.CreateEnumerable();
        }


        #endregion

        #region User Attribute

        /// <summary>
        /// Return a collection of edges that are tangent to this edge and as a possible grouping.  Uses the angleToleranceDegrees to determine if the
        /// two edges are tangent.
        /// </summary>
        public void FindTangentEdgeString(double dAngleToleranceDeg, List<IwEdge> rEdgeString, List<IwOrientationType> rEdgeOrients)
        {
            // The string starts as this edge alone; a closed edge has no free ends and returns as
            // is.
            rEdgeString.Clear();
            rEdgeOrients.Clear();
            rEdgeString.Add(this);
            rEdgeOrients.Add(IwOrientationType.SameOrientation);
            if (IsClosed())
            {
                return;
            }
            var adjEdges = new List<IwEdge>(16);
            var bDone = false;
            // First pass extends the string backward from its first edge, inserting each found
            // edge at the front with its orientation kept in the parallel list.
            while (!bDone)
            {
                bDone = true;
                IwEdge pE = rEdgeString[0];
                // The free end of the first edge is its start vertex when it runs forward, or its
                // end vertex when it is reversed.
                IwVertex pV = pE.StartVertex;
                if (rEdgeOrients[0] == IwOrientationType.OppositeOrientation)
                {
                    pV = pE.GetOtherVertex(pV);
                }
                pV.GetEdges(adjEdges);
                IwEdge pETangent = null;
                IwOrientationType eTEOrient = IwOrientationType.SameOrientation;
                for (var i = 0; i < adjEdges.Count; i++)
                {
                    IwEdge pEECheck = adjEdges[i];
                    if (rEdgeString.Contains(pEECheck) == true)
                    {
                        continue;
                    }
                    // Meeting a closed adjacent edge stops the scan at this vertex for this step.
                    if (pEECheck.IsClosed() == true)
                    {
                        break;
                    }
                    if (pV.AreEdgesTangent(pE, pEECheck, dAngleToleranceDeg) == false)
                    {
                        continue;
                    }
                    pETangent = pEECheck;
                    // An edge that starts at the shared vertex runs away from the string, so when
                    // prepended it is recorded as reversed.
                    if (pEECheck.StartVertex == pV)
                    {
                        eTEOrient = IwOrientationType.OppositeOrientation;
                    }

                    //Special case where the same could happen but tangency !sectoring!
                    if (pEECheck.PrimaryEdgeuse.IsTangentSector(dAngleToleranceDeg) == false)
                    {
                        break;
                    }
                    pETangent = null;
                }
                if (pETangent != null)
                {
                    rEdgeString.Insert(0, pETangent);
                    rEdgeOrients.Insert(0, eTEOrient);
                    bDone = false;
                }
            }

            // Second pass extends the string forward from its last edge in the same way, appending
            // found edges.
            bDone = false;
            while (!bDone)
            {
                bDone = true;
                IwEdge pE = rEdgeString[rEdgeString.Count - 1];
                // The free end of the last edge is its end vertex when it runs forward, or its
                // start vertex when reversed.
                IwVertex pV = pE.StartVertex;
                if (rEdgeOrients[rEdgeOrients.Count - 1] == IwOrientationType.SameOrientation)
                {
                    pV = pE.GetOtherVertex(pV);
                }
                pV.GetEdges(adjEdges);
                IwEdge pETangent = null;
                IwOrientationType eTEOrient = IwOrientationType.OppositeOrientation;
                for (var i = 0; i < adjEdges.Count; i++)
                {
                    IwEdge pEECheck = adjEdges[i];
                    if (rEdgeString.Contains(pEECheck) == true)
                    {
                        continue;
                    }
                    if (pEECheck.IsClosed() == true)
                    {
                        break;
                    }
                    if (pV.AreEdgesTangent(pE, pEECheck, dAngleToleranceDeg) == false)
                    {
                        continue;
                    }
                    pETangent = pEECheck;
                    // When appended, an edge starting at the shared vertex continues the string's
                    // direction and is recorded as forward.
                    if (pEECheck.StartVertex == pV)
                    {
                        eTEOrient = IwOrientationType.SameOrientation;
                    }

                    //Special case where the same could happen but tangency !sectoring!
                    if (pEECheck.PrimaryEdgeuse.IsTangentSector(dAngleToleranceDeg) == false)
                    {
                        break;
                    }
                    pETangent = null;
                }
                if (pETangent != null)
                {
                    rEdgeString.Add(pETangent);
                    rEdgeOrients.Add(eTEOrient);
                    bDone = false;
                }
            }
        }

        /// <summary>
        /// Given a vertex use.  Add the edge into the end of a mnaifold edge.. think of a pocket floor
        /// </summary>
        public void InsertManifoldEdgeEnd(IwVertexuse pVertexuse, bool bIsStartVertex)
        {
            var edgeUses = new List<IwEdgeuse>();
            GetEdgeuses(edgeUses);
            // Exactly four edgeuses are expected; with any other count IwAssert.Fails is called
            // before indexing the list.
            if (edgeUses.Count != 4)
            {
                IwAssert.Fails();
            }
            IwEdgeuse pEU_S1;
            IwEdgeuse pEU_O2;
            IwEdgeuse pEU_O1;
            IwEdgeuse pEU_S2;
            // The same four list slots are read in reverse when the vertex is the end vertex, so
            // S1 and O2 are always the edgeuses leaving that vertex.
            if (bIsStartVertex)
            {
                pEU_S1 = edgeUses[0];
                pEU_O1 = edgeUses[1];
                pEU_O2 = edgeUses[2];
                pEU_S2 = edgeUses[3];
            }
            else
            {
                pEU_S2 = edgeUses[0];
                pEU_O2 = edgeUses[1];
                pEU_O1 = edgeUses[2];
                pEU_S1 = edgeUses[3];
            }
            IwVertexuse pVU_S1 = pEU_S1.Vertexuse;
            IwVertexuse pVU_O2 = pEU_O2.Vertexuse;
            IwVertex pVertex = pVertexuse.Vertex;
            // The vertexuses of S1 and O2 are added to the target vertex's vertexuse list.
            pVertex.VertexuseList.PostInsert(pVU_S1);
            pVertex.VertexuseList.PostInsert(pVU_O2);
            // For a loop vertexuse there are no neighbours, so S1 and S2, and O1 and O2, are
            // joined to each other around the edge tip.
            if (pVertexuse.IsLoopVertexuse())
            {
                pEU_S1.m_pCW = pEU_S2;
                pEU_S2.m_pCCW = pEU_S1;
                pEU_O1.m_pCCW = pEU_O2;
                pEU_O2.m_pCW = pEU_O1;
            }
            else
            {
                // Otherwise the new edgeuses are spliced between the vertexuse's edgeuse and its
                // clockwise neighbour, and between their mates, with both CW and CCW links set for
                // each pair.
                var pEU = pVertexuse.Edgeuse;
                var pEU_CW = pEU.m_pCW;
                var pEU_Mate = pEU.Mate;
                var pEU_MateCW = pEU_CW.Mate;

                pEU.m_pCW = pEU_S2;
                pEU_S2.m_pCCW = pEU;

                pEU_CW.m_pCCW = pEU_S1;
                pEU_S1.m_pCW = pEU_CW;

                pEU_Mate.m_pCCW = pEU_O2;
                pEU_O2.m_pCW = pEU_Mate;

                pEU_MateCW.m_pCW = pEU_O1;
                pEU_O1.m_pCCW = pEU_MateCW;
            }
        }

        #endregion

        #region Queries

        /// <summary>
        /// Returns true is this edge has only two edgeuses and they are both LOOP
        /// </summary>
        public bool IsLamina()
        {
            // Any non-loop edgeuse ends the check with false; an edge without edgeuses gives false
            // because the count is 0.
            var num = 0;
            foreach (var pEU in EnumerateEdgeuses())
            {
                num++;
                if (!pEU.IsLoopEdgeuse())
                {
                    return false;
                }
            }
            return num == 2;
        }

        /// <summary>
        /// Returns true is this edge is a wire edge whose edgeuses belong directly to a shell
        /// </summary>
        public bool IsWire()
        {
            var bWire = false;
            // Only the primary edgeuse's type is inspected; no edgeuses means not a wire.
            IwEdgeuse pEdgeuse = PrimaryEdgeuse;
            if (pEdgeuse != null)
            {
                if (pEdgeuse.m_tEdgeuseType == IwTopologyType.IwShell)
                {
                    bWire = true;
                }
            }
            return bWire;
        }

        /// <summary>
        /// Returns true if this edge has 4 edgeuses and the primary one is a LOOP edgeuse
        /// </summary>
        public bool IsManifold()
        {
            if (EdgeuseList.Count != 4)
            {
                return false;
            }
            if (!PrimaryEdgeuse.IsLoopEdgeuse())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Analysis check to see if this edge is a seam edge on the surface the model
        /// </summary>
        public bool IsSeamEdge()
        {
            // True only for a non-wire edge that IsSeam accepts on the surface of its first face.
            return !(IsWire() || !IsSeam(EnumerateFaces().First().Surface, false));
        }

        /// <summary>
        /// Analysis check to see if, given the surface, this edge is truely a seam on the surface within the 3d tolerance
        /// </summary>
        /// <param name="crSurface"></param>
        /// <param name="bKnowSurfacesAreSame">Even if they are the same surface, they may still not knot vector up.  In this case they will not fit the if criteria. set to yes to ignore these cases.</param>
        public bool IsSeam(IwSurface crSurface, bool bKnowSurfacesAreSame = false)
        {
            var dTol = Tolerance;
            // A surface closed in neither direction cannot have a seam, so the answer is false at
            // once.
            var isClosedInU = crSurface.IsClosed(crSurface.NaturalUVDomain, IwSrfParamType.UDirection, dTol);
            var isClosedInV = crSurface.IsClosed(crSurface.NaturalUVDomain, IwSrfParamType.VDirection, dTol);
            if (!isClosedInU && !isClosedInV)
            {
                return false;
            }
            var foundNum = 0;
            var apEUOfF = new IwEdgeuse[2];
            // Takes the two edgeuse midpoints in UV and treats them as a seam when they differ by
            // one full period in a closed direction, within a tenth of the periodic domain's
            // diagonal in that direction.
            bool InferDistance()
            {
                apEUOfF[0].NormalizedEvaluate(0.5, true, out var point1);
                apEUOfF[1].NormalizedEvaluate(0.5, true, out var point2);
                var diagonalVector = crSurface.PeriodicUVDomain.DiagonalVector * 0.1;
                if (isClosedInU && DoubleCompare.Equal(Math.Abs(point1.x - point2.x), crSurface.PeriodicUVDomain.UInterval.GetLength(), diagonalVector.x))
                {
                    return true;
                }
                return isClosedInV && DoubleCompare.Equal(Math.Abs(point1.y - point2.y), crSurface.PeriodicUVDomain.VInterval.GetLength(),
                    diagonalVector.y);
            }
            var edgeuses = new List<IwEdgeuse>(32);
            GetEdgeuses(edgeuses);
            for (var i = 0; i < edgeuses.Count; i++)
            {
                var currEdgeUse = edgeuses[i];
                i++;
                // With bKnowSurfacesAreSame every edgeuse qualifies regardless of its face's
                // surface.
                if (!(currEdgeUse.Face.Surface == crSurface || bKnowSurfacesAreSame))
                {
                    continue;
                }

                if (foundNum == 0)
                {
                    apEUOfF[foundNum] = currEdgeUse;
                }
                if (foundNum == 1)
                {
                    apEUOfF[foundNum] = currEdgeUse;
                }
                // A third qualifying edgeuse means the edge is not a plain seam of this surface.
                if (foundNum == 2)
                {
                    return false; // 3 edges on this surface
                }
                foundNum++;
            }
            // Exactly two qualifying edgeuses are needed; the trim curve of the first one decides.
            if (foundNum == 2)
            {
                var pTrimCrv = apEUOfF[0].UVTrimCurve;
                if (pTrimCrv == null)
                {
                    // A missing trim curve is created and stored on the same-oriented edgeuse of
                    // the pair, the first one or its mate.
                    apEUOfF[0].CreateUVTrimCurve(out var dMaxDistance, out pTrimCrv, null);
                    IwAssert.NotNull(pTrimCrv);

                    if (apEUOfF[0].Faceuse.Orientation != IwOrientationType.SameOrientation)
                    {
                        apEUOfF[0].Mate.SetUVTrimCurve(pTrimCrv, dMaxDistance);
                    }
                    else
                    {
                        apEUOfF[0].SetUVTrimCurve(pTrimCrv, dMaxDistance);
                    }
                }
                // A composite UV curve carries its own seam flag, which is used directly instead
                // of the distance test.
                if (pTrimCrv is IwUVCompositeCurve pUVCompCrv)
                {
                    return pUVCompCrv.IsSeam == true;
                }
                return InferDistance();
            }
            return false;
        }

        /// <summary>
        /// An edge is considered closed if it starts and ends with the same vertex.
        /// </summary>
        public bool IsClosed()
        {
            IwVertex pSV = Vertex;
            var bClosed = false;
            // Closed when the other vertex of the first vertex is the same vertex.
            if (pSV == GetOtherVertex(pSV))
            {
                bClosed = true;
            }
            return bClosed;
        }

        #endregion

        #region Editing

        public void Replace3DCurve(IwCurve p3DCurve)
        {
            var pExistingCurve = Curve;

            // The current curve is released first: unlinked if this edge owns it, otherwise this
            // edge is removed from its composite owner.
            if (pExistingCurve.OwningEdge == this)
            {
                pExistingCurve.Unlink();
            }
            else
            {
                (pExistingCurve.OwningEdge as IwCEdge).RemoveEdge(this);
            }

            Curve = p3DCurve;
            p3DCurve.OwningEdge = this;

            // The edge takes the new curve's whole natural interval, unlike SetCurve, which maps
            // the old endpoints.
            Interval = p3DCurve.NaturalInterval;
        }

        public void SetOrientation(IwOrientationType eOrientation)
        {
            var edgeuses = new List<IwEdgeuse>();
            GetEdgeuses(edgeuses);

            // Edgeuses are handled in list pairs (0,1), (2,3) and so on; the first of each pair
            // takes the given orientation and the second its opposite, or unknown for both.
            for (var i = 1; i < edgeuses.Count; i += 2)
            {
                IwEdgeuse pEU = edgeuses[i - 1];
                IwEdgeuse pEUMate = edgeuses[i];

                pEU.SetOrientation(eOrientation);

                if (eOrientation == IwOrientationType.SameOrientation)
                {
                    pEUMate.SetOrientation(IwOrientationType.OppositeOrientation);
                }
                else if (eOrientation == IwOrientationType.OppositeOrientation)
                {
                    pEUMate.SetOrientation(IwOrientationType.SameOrientation);
                }
                else
                {
                    pEUMate.SetOrientation(IwOrientationType.UnknownOrientation);
                }
            }
        }

        public void SetTrimCurve(IwFace pFace, IwCurve pUVTrimCurve, double dMaxDistanceToSurface)
        {
            var edgeuses = new List<IwEdgeuse>(32);
            GetEdgeuses(edgeuses);
            for (var i = 0; i < edgeuses.Count; ++i)
            {
                IwEdgeuse pEdgeUse = edgeuses[i];

                // Only the first same-oriented edgeuse on the face receives the curve; geometry is
                // then validated with tolerance fixing on.
                if (pEdgeUse.Face == pFace && pEdgeUse.Orientation == IwOrientationType.SameOrientation)
                {
                    pEdgeUse.SetUVTrimCurve(pUVTrimCurve, dMaxDistanceToSurface);
                    ValidateGeometry(true);
                    return;
                }
            }

            // Reached when no same-oriented edgeuse lies on the face.
            IwAssert.Fails();
        }

        /// <summary>
        /// Shrink the edge tolerance and adjust the vertex tolerances
        /// </summary>
        public void ShrinkTolerance(double dNewEdgeTolerance)
        {
            // A larger value goes through IwAssert.Throw with a computation error, since this
            // method only lowers tolerances.
            if (dNewEdgeTolerance > m_dTol)
            {
                IwAssert.Throw(IwThrowExceptions.ComputationError);
            }

            m_dTol = dNewEdgeTolerance;
            IwVertex pVertex = Vertex;
            IwVertex pOtherVertex = GetOtherVertex(pVertex);
            // Both vertices are first set to the new edge tolerance, then recomputed from their
            // geometry when the edge has a curve.
            pVertex.SetTolerance(dNewEdgeTolerance, false);
            pOtherVertex.SetTolerance(dNewEdgeTolerance, false);

            if (m_pCurve != null)
            {
                pVertex.UpdateTolerance();
                pOtherVertex.UpdateTolerance();
            }
        }

        /// <summary>
        /// Ensure the geometry is good.  Should do a check to make sure they are within tolerance when fTols is true.
        /// </summary>
        public void ValidateGeometry(bool bFixTolerances)
        {
            IwEdgeuse pEuse = PrimaryEdgeuse;
            // Uses the edgeuse running with the curve so pStartVert matches Interval.Min.
            if (pEuse.Orientation == IwOrientationType.OppositeOrientation)
            {
                pEuse = pEuse.Mate;
            }
            IwVertexuse pStartVUse = pEuse.Vertexuse;
            IwVertex pStartVert = pStartVUse.Vertex;
            IwVertex pEndVert = GetOtherVertex(pStartVert);

            IwCurve pCurve = Curve;

            //Do a checking of vertices and fit them...
            pCurve.EvaluatePoint(Interval.Min, out IwVector3d ptStartParam);
            pCurve.EvaluatePoint(Interval.Max, out IwVector3d ptEndParam);
            var dStartDist = ptStartParam.DistanceBetween(pStartVert.Point);
            // A gap within 100 times the vertex tolerance is absorbed by setting the tolerance to
            // twice the gap; for tolerance 0.001 a gap of 0.03 gives 0.06, while a gap of 0.2 only
            // logs a message.
            if (dStartDist > pStartVert.Tolerance)
            {
                if (bFixTolerances && dStartDist < (pStartVert.Tolerance * 100.0))
                {
                    pStartVert.Tolerance = dStartDist * 2.0;
                }
                else
                {
                    IwAssert.Message("Gap Found");
                }
            }
            var dEndD = ptEndParam.DistanceBetween(pEndVert.Point);
            if (dEndD > pEndVert.Tolerance)
            {
                if (bFixTolerances && dEndD < (pEndVert.Tolerance * 100.0))
                {
                    pEndVert.Tolerance = dEndD * 2.0;
                }
                else
                {
                    IwAssert.Message("Gap Found");
                }
            }
            //Also Make sure the interval on UVTrimCurve agrees with edge's interval
            var rgEUPa = new List<IwEdgeuse>(64);
            GetEdgeuses(rgEUPa);
            for (var i = 0; i < rgEUPa.Count; ++i)
            {
                IwEdgeuse pEU = rgEUPa[i];
                // Each trim curve is reparameterized to the edge interval when either end differs,
                // so UV and 3D parameters agree.
                if (pEU.UVTrimCurvePointer != null)
                {
                    IwExtent1d trimCurveIntv = pEU.UVTrimCurvePointer.NaturalInterval;
                    if (!IwMath.AreSame(trimCurveIntv.Min, m_vInterval.Min))
                    {
                        IwAssert.Warning("Possible Accuracy problems in Edge Trim Intervals");
                        pEU.UVTrimCurvePointer.EditParameterization(m_vInterval);
                    }
                    if (!IwMath.AreSame(trimCurveIntv.Max, m_vInterval.Max))
                    {
                        IwAssert.Warning("Possible Accuracy problems in Edge Trim Intervals");
                        pEU.UVTrimCurvePointer.EditParameterization(m_vInterval);
                    }
                    //Catch Seam edges
                    pEuse.NormalizedEvaluate(0.0, true, out var ptStart);
                    pEuse.CWEdgeuse.NormalizedEvaluate(1.0, true, out var ptEnd);
                    if (ptStart.DistanceBetween(ptEnd) > 0.00001)
                    {
                        var pts2d = new IwVector2d(ptStart.x, ptStart.y);
                        pEuse.Face.Surface.IsSingularity(pts2d, pEuse.Face.Tolerance, out _);
                    }
                }
            }
        }

        #endregion

        #endregion

        #region Drawing Methods
        public static void DrawArray(IEnumerable<IwEdge> rEdges)
        {
            foreach (var edge in rEdges)
            {
                // Null entries are skipped and the colour changes before each drawn edge.
                if (edge == null)
                {
                    continue;
                }

                Gfx.ChangeCurrentColor();
                edge.Draw();
            }
        }

        public override void Draw()
        {
            IwCurve crv = Curve;
            // Draws only the edge's part of the curve.
            crv.DrawInterval(Interval);
        }

        #endregion

        #region Sampling Methods

        public IwStatus GetInteriorSamplePoints(int lInteriorPointNumber, List<IwVector3d> rSamplePnts)
        {
            rSamplePnts.Clear();
            double dt0 = m_vInterval.Min;
            // Spaces points evenly and excludes the ends; interval [0, 10] with 4 points gives
            // step 2 and parameters 2, 4, 6, 8, and 0 points gives an empty list.
            double dTIncr = m_vInterval.Length / (lInteriorPointNumber + 1);
            for (var vSamp = 1; vSamp <= lInteriorPointNumber; vSamp++)
            {
                double d = dt0 + (vSamp * dTIncr);
                Curve.EvaluatePoint(d, out IwVector3d pt);
                rSamplePnts.Add(pt);
            }

            return IwStatus.Success;
        }

        public IwStatus GetUniqueFaceEdgeuses(List<IwEdgeuse> rUniqEUs)
        {
            rUniqEUs.Clear();
            var edgeUses = new List<IwEdgeuse>();
            GetEdgeuses(edgeUses);
            
            var seen = new HashSet<IwFace>();

            // Keeps the first edgeuse met for each face, in list order, so each face appears once.
            for (var i = 0; i < edgeUses.Count; i++)
            {
                var s1 = edgeUses[i];
                var f1 = s1.Face;
                if (!seen.Contains(f1))
                {
                    rUniqEUs.Add(s1);
                    seen.Add(f1);
                }
            }
            return IwStatus.Success;
        }

        public bool IsG1ContinuityEdge(double dDegreeTol, int lInteriorPointNum)
        {
            // Only a manifold edge between two distinct faces is checked; anything else returns
            // false.
            if (!IsManifold())
            {
                return false;
            }

            var edgeUses = new List<IwEdgeuse>();
            GetUniqueFaceEdgeuses(edgeUses);
            if (edgeUses.Count != 2)
            {
                return false;
            }

            IwEdgeuse pEU1 = edgeUses[0];
            IwEdgeuse pEU2 = edgeUses[1];
            IwCurve uv1 = pEU1.UVTrimCurve;
            IwCurve uv2 = pEU2.UVTrimCurve;
            IwSurface srf1 = pEU1.Face.Surface;
            IwSurface srf2 = pEU2.Face.Surface;

            // Samples interior fractions of each trim curve's natural interval; 3 points give
            // 0.25, 0.5 and 0.75.
            double dT = 1d / (lInteriorPointNum + 1);
            for (var i = 1; i <= lInteriorPointNum; i++)
            {
                var dt = (i) * dT;
                uv1.EvaluatePoint(uv1.NaturalInterval.Evaluate(dt), out IwVector2d pt2d_1);
                uv2.EvaluatePoint(uv2.NaturalInterval.Evaluate(dt), out IwVector2d pt2d_2);
                srf1.EvaluateNormal(pt2d_1, true, true, out var n1);
                srf2.EvaluateNormal(pt2d_2, true, true, out var n2);
                // Normals facing opposite ways are flipped first, so only the angle between the
                // tangent planes is tested.
                var dot = n1.Dot(n2);
                if (dot < 0)
                {
                    n2 = -n2;
                }

                if (!n1.IsParallelTo(n2, dDegreeTol))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same sampling as IsG1ContinuityEdge, but it compares the third and fourth vector outputs
        /// of EvaluateGeometric on the two surfaces.
        /// </summary>
        public bool IsG2ContinuityEdge(double dDegreeTol, int lInteriorPointNum)
        {
            if (!IsManifold())
            {
                return false;
            }

            var edgeUses = new List<IwEdgeuse>();
            GetUniqueFaceEdgeuses(edgeUses);
            if (edgeUses.Count != 2)
            {
                return false;
            }

            IwEdgeuse pEU1 = edgeUses[0];
            IwEdgeuse pEU2 = edgeUses[1];
            IwCurve uv1 = pEU1.UVTrimCurve;
            IwCurve uv2 = pEU2.UVTrimCurve;
            IwSurface srf1 = pEU1.Face.Surface;
            IwSurface srf2 = pEU2.Face.Surface;

            double dT = 1d / (lInteriorPointNum + 1);
            for (var i = 1; i <= lInteriorPointNum; i++)
            {
                var dt = (i) * dT;
                uv1.EvaluatePoint(uv1.NaturalInterval.Evaluate(dt), out IwVector2d pt2d_1);
                uv2.EvaluatePoint(uv2.NaturalInterval.Evaluate(dt), out IwVector2d pt2d_2);
#pragma warning disable IDE0059 // Unnecessary assignment of a value
                srf1.EvaluateGeometric(pt2d_1, true, true,
                        out double scalar1A, out double scalar1B, out double scalar1C, out double scalar1D,
                        out IwVector3d vector1A, out IwVector3d vector1B, out IwVector3d vector1C, out IwVector3d vector1D);
                srf2.EvaluateGeometric(pt2d_2, true, true,
                        out double scalar2A, out double scalar2B, out double scalar2C, out double scalar2D,
                        out IwVector3d vector2A, out IwVector3d vector2B, out IwVector3d vector2C, out IwVector3d vector2D);
#pragma warning restore IDE0059 // Unnecessary assignment of a value

                // Each pair must be parallel within dDegreeTol at every sample; the first failure
                // returns false.
                var bSame = vector1C.IsParallelTo(vector2C, dDegreeTol);
                var bSame2 = vector1D.IsParallelTo(vector2D, dDegreeTol);
                if (!bSame || !bSame2)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        public IwExtent3d? CalculateBoundingBox(bool tightBBox = false, bool withTolerance = true)
        {
            // The box covers only the edge interval; a null result passes through, otherwise it is
            // grown by the edge tolerance when withTolerance is set.
            var result = Curve.CalculateBoundingBox(Interval, tightBBox);

            return result == null ? (IwExtent3d?)null : withTolerance ? result.Value.GetAbsoluteExpanded(Tolerance) : result;
        }

        public IwPseudoBox? CalculatePseudoBox(bool tightBBox, bool withTolerance)
        {
            // Same as CalculateBoundingBox but for a pseudo box; withTolerance grows it by the
            // edge tolerance.
            var result = Curve.CalculatePseudoBox(Interval, tightBBox);

            if (!withTolerance)
            {
                return result;
            }

            return result == null ? (IwPseudoBox?) null : result.GetValueOrDefault().GetAbsoluteExpanded(Tolerance);
        }

        public IwPseudoBox? CalculatePseudoBox(bool tightBBox, bool withTolerance, in IwBasis basis)
        {
            // Overload computing the pseudo box relative to the supplied basis before the optional
            // tolerance growth.
            var result = Curve.CalculatePseudoBox(Interval, tightBBox, basis);

            if (!withTolerance)
            {
                return result;
            }

            return result == null ? (IwPseudoBox?)null : result.GetValueOrDefault().GetAbsoluteExpanded(Tolerance);
        }


        #region Serialization

        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            // The field order here must match ReadFields: base, edgeuses, tolerance, curve,
            // interval.
            base.WriteFields(writer, in opts);
            writer.WriteList(EdgeuseList.Select(listNode => (IwObject)listNode).ToList(), ERefType.eOwner);
            writer.Write(m_dTol);
            writer.WriteReference(m_pCurve, ERefType.eOwner);
            SerializationUtilities.Write(writer, in m_vInterval);
        }

        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            base.ReadFields(reader, in opts);
            // Edgeuses are appended in saved order, so the saved first edgeuse becomes the primary
            // edgeuse again.
            reader.ReadList(this, _addEdgeUseToList, ERefType.eOwner);
            m_dTol = reader.ReadDouble();
            // The curve comes back through a reference callback that sets the field directly;
            // OnInitReferences then links its owner.
            reader.ReadReference(this, _setCurve);
            m_vInterval = SerializationUtilities.ReadExtent1d(reader);
        }

        public override SerializationType ObjectType()
        {
            return SerializationType.eEdge;
        }

        public override bool OnInitReferences()
        {
            if (!base.OnInitReferences())
            {
                return false;
            }
            // A read curve without an owner is claimed by this edge; one already owned elsewhere
            // is left as it is.
            if (m_pCurve != null && m_pCurve.OwningEdge == null)
            {
                m_pCurve.OwningEdge = this;
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Read callback: casts the owner to IwEdge and appends the read object to its edgeuse
        /// list.
        /// </summary>
        private static Action<IwObject, IwObject> _addEdgeUseToList = (edge, obj) => ((IwEdge)edge).EdgeuseList.PostInsert(obj as IwEdgeuse);

        /// <summary>
        /// Read callback: stores the read object as the edge curve without setting its OwningEdge.
        /// </summary>
        private static Action<IwObject, IwObject> _setCurve = (edge, obj) => ((IwEdge)edge).m_pCurve = obj as IwCurve;

        public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
        {
            // Factory used during deserialization: builds an empty edge and fills it from the
            // reader.
            return new IwEdge().Init(reader, in opts);
        }
    }
}
