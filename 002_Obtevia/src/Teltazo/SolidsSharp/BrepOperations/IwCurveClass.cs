/*
 * Classifies a parameter range of one curve against B-rep topology by cutting it into consecutive
 * IwCurveInterval pieces, each with a start, middle and end IwPointClass such as Unknown, Vertex,
 * Edge, Face, Region or their uses, and then turns those classes into new edges, vertices and
 * faces. Intersections with vertices, trim boundaries and topology solutions arrive through
 * InsertPointClass and InsertCurveInterval, which split or annotate pieces, while SqueezeInterval
 * and the squeezing helpers remove pieces again. Two instances describing the same curve against
 * two bodies are given identical break parameters and equal piece counts by Homogenize and
 * CleanupAndValidate. ExtractGeometry, MergeClassifications and LinkMateCurveClasses then walk
 * both lists by shared index. Each junction between pieces is stored twice, as the end class of
 * one piece and the start class of the next, and the SetPointClass and SetPointClassMate pair keep
 * both copies in step.
 */
using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Surface;
using Obtevia;

namespace Teltazo.SolidsSharp.BrepOperations
{
    public partial class IwCurveClass
    {
        /// <summary>
        /// Ordered pieces covering m_vInterval; splitting and squeezing keep neighbours touching,
        /// so piece k's Max equals piece k+1's Min. Both constructors replace this initial empty
        /// list with a single piece spanning the whole range, and ReSet empties it again.
        /// </summary>
        public List<IwCurveInterval> Intervals { get; private set; } = new List<IwCurveInterval>();

        private IwSurface m_originatingSurface;

        private IwCurve m_cpCurve;

        /// <summary>
        /// Box of the 3D curve, used by IntersectVertices to reject vertices that cannot come
        /// within tolerance of the curve before any solving is done. The first constructor computes
        /// it from the curve; the second takes the caller's box as given.
        /// </summary>
        private IwExtent3d m_bboxOf3DCurve;

        /// <summary>
        /// Optional UV-space counterpart of the curve. When present it is trimmed alongside the 3D
        /// curve in ExtractGeometry and MergeInterval and is used for 2D point classification in
        /// ClassifyFaceInterval; when null those places fall back to 3D work or emit null entries.
        /// </summary>
        private IwCurve m_curveUV;

        /// <summary>
        /// Distance tolerance of this curve. It is the floor for every parameter lookup and the
        /// base for the length, deviation and distance thresholds used by the squeezing, merging
        /// and classification code.
        /// </summary>
        private double m_dTolerance;

        /// <summary>
        /// Whole parameter range being classified. SqueezeInterval shrinks it when it drops a piece
        /// at either outer end, and several thresholds below are fractions of its length.
        /// </summary>
        private IwExtent1d m_vInterval;

        /// <summary>
        /// When set, AreCoincidentMaybe accepts overlaps shorter than half the whole range, and
        /// InsertCurveClassSolutions reduces loose short overlaps to their boundary points and
        /// drops crossings whose tangents are within 5 degrees of each other.
        /// </summary>
        private bool m_bIgnoreTangency;

        /// <summary>
        /// When set, ClassifyFaceInterval never classifies a sample point of a piece and relies on
        /// the end tests alone, and it skips the short-piece handling of doubtful ends.
        /// </summary>
        private bool m_bIsRayfire;

        /// <summary>
        /// Passed to RefineCurveCurveIntersectionIn3d from IntersectTSBound; when cleared, only
        /// near-tangent solutions are refined there.
        /// </summary>
        private bool m_bDo3DRefinement;

        /// <summary>
        /// Handed to the middle point class through SetIsOnClosedSeam just before a sample point is
        /// classified in ClassifyFaceInterval.
        /// </summary>
        private bool m_bIsClosedSeamCurve;

        public IwCurve Curve
        {
            get { return m_cpCurve; }
            set { m_cpCurve = value; }
        }

        public IwExtent1d Interval
        {
            get { return m_vInterval; }
            set { m_vInterval = value; }
        }

        public double Tolerance
        {
            get { return m_dTolerance; }
            set { m_dTolerance = value; }
        }

        public bool IsRayfire
        {
            get { return m_bIsRayfire; }
            set { m_bIsRayfire = value; }
        }

        public IwSurface OriginatingSurface
        {
            get { return m_originatingSurface; }
            set { m_originatingSurface = value; }
        }

        public IwCurve CurveUV
        {
            get { return m_curveUV; }
            set { m_curveUV = value; }
        }

        /// <summary>
        /// Starts with one piece covering crInterval, with the bounding box computed from the
        /// curve; an IwException is thrown when the curve cannot give one, before any field is set.
        /// All flags start at their defaults: tangency respected, not rayfire, 3D refinement on and
        /// not a closed seam.
        /// </summary>
        public IwCurveClass(IwCurve cpCurve, IwExtent1d crInterval, IwCurve cpUVCurve, double dTolerance)
        {
            IwExtent3d? iwExtent3d = cpCurve.CalculateBoundingBox(false);
            if (!iwExtent3d.HasValue)
            {
                throw new IwException("Cannot get bbox.");
            }

            m_cpCurve = cpCurve;
            m_bboxOf3DCurve = iwExtent3d.Value;
            CurveUV = cpUVCurve;
            m_vInterval = crInterval;
            m_dTolerance = dTolerance;
            m_bIgnoreTangency = false;
            m_bIsRayfire = false;
            m_bDo3DRefinement = true;
            m_bIsClosedSeamCurve = false;
            Intervals = new List<IwCurveInterval> { new IwCurveInterval(crInterval) };
        }

        /// <summary>
        /// Same starting state as the other constructor, but the box is taken from the caller, so
        /// no bounding-box computation happens and nothing is thrown for a curve without one.
        /// </summary>
        public IwCurveClass(IwCurve cpCurve, IwExtent1d crInterval, IwExtent3d boxOfCurve, IwCurve cpUVCurve,
            double dTolerance)
        {
            m_cpCurve = cpCurve;
            m_bboxOf3DCurve = boxOfCurve;
            CurveUV = cpUVCurve;
            m_vInterval = crInterval;
            m_dTolerance = dTolerance;
            m_bIgnoreTangency = false;
            m_bIsRayfire = false;
            m_bDo3DRefinement = true;
            m_bIsClosedSeamCurve = false;
            Intervals = new List<IwCurveInterval>();
            Intervals.Add(new IwCurveInterval(crInterval));
        }

        /// <summary>
        /// Points every piece currently in the list back at this object; pieces added afterwards by
        /// splitting or insertion are not visited unless this is called again.
        /// </summary>
        public void SetBackPointersFromIntervals()
        {
            foreach (var item in Intervals)
            {
                item.OwningCurveClass = this;
            }
        }

        /// <summary>
        /// Builds a multi-line dump: a header with the piece count and the overall range, then one
        /// indented, numbered line per piece from its own ToString. Two pieces give three lines,
        /// each ending in a newline.
        /// </summary>
        public string ToStringDetailed(int mode)
        {
            string text = $"IwCurveClass Count={Intervals.Count} Interval={m_vInterval.Min}-{m_vInterval.Max}\n";
            int num = 0;
            foreach (var item in Intervals)
            {
                text = text + $"    [{num}] " + item.ToString() + "\n";
                num++;
            }

            return text;
        }

        public bool GetIgnoreTangency()
        {
            return m_bIgnoreTangency;
        }

        public void SetIgnoreTangency(bool bIgnoreTangency)
        {
            m_bIgnoreTangency = bIgnoreTangency;
        }

        public void SetDo3DRefinement(bool bDo3DRefinement)
        {
            m_bDo3DRefinement = bDo3DRefinement;
        }

        public void SetIsClosedSeamCurve(bool bClosedSeamCurve)
        {
            m_bIsClosedSeamCurve = bClosedSeamCurve;
        }

        /// <summary>
        /// Aligns this object with rOther, then collects the pieces where both sides lie on their
        /// bodies as trimmed 3D curves, with optional trimmed UV curves from each side, and the
        /// isolated touching points as 3D points. All output lists are cleared first and a null
        /// optional list is skipped. A side without a UV curve contributes a null entry, so both UV
        /// lists stay index-matched with r3DCurves.
        /// </summary>
        public void ExtractGeometry(IwCurveClass rOther, List<IwCurve> r3DCurves, List<IwCurve> pOptUVCurves1,
            List<IwCurve> pOptUVCurves2, List<IwVector3d> pOpt3DPoints)
        {
            r3DCurves.Clear();
            pOptUVCurves1?.Clear();
            pOptUVCurves2?.Clear();
            pOpt3DPoints?.Clear();
            // Homogenize and CleanupAndValidate must run first: the loops below index
            // rOther.Intervals with this object's indices and trim rOther's UV curve with this
            // side's piece ranges, which only lines up once both lists share break parameters and
            // counts.
            Homogenize(rOther);
            CleanupAndValidate(rOther);
            // One flag per piece recording whether it produced a curve; the point pass below reads
            // it so that a junction already covered by a neighbouring curve is not also reported
            // as a point.
            List<bool> list = new List<bool>();
            for (int i = 0; i < Intervals.Count; i++)
            {
                IwCurveInterval iwCurveInterval = Intervals[i];
                IwCurveInterval iwCurveInterval2 = rOther.Intervals[i];
                // Only Edge, Face and Region middle classes on both sides make a piece count as
                // shared; a piece that is Unknown or touches only at a vertex on either side
                // yields nothing here.
                IwPointClassType pointClass = iwCurveInterval.MidPointClass.PointClass;
                IwPointClassType pointClass2 = iwCurveInterval2.MidPointClass.PointClass;
                bool flag = false;
                if ((pointClass == IwPointClassType.Edge || pointClass == IwPointClassType.Face ||
                     pointClass == IwPointClassType.Region) && (pointClass2 == IwPointClassType.Edge ||
                                                                pointClass2 == IwPointClassType.Face ||
                                                                pointClass2 == IwPointClassType.Region))
                {
                    flag = true;
                    IwCurve iwCurve = m_cpCurve.MakeTrimmedCopy(iwCurveInterval.Interval);
                    IwAssert.NotNull(iwCurve);
                    r3DCurves.Add(iwCurve);
                    if (pOptUVCurves1 != null)
                    {
                        if (CurveUV != null)
                        {
                            IwCurve iwCurve2 = CurveUV.MakeTrimmedCopy(iwCurveInterval.Interval);
                            IwAssert.NotNull(iwCurve2);
                            pOptUVCurves1.Add(iwCurve2);
                        }
                        else
                        {
                            pOptUVCurves1.Add(null);
                        }
                    }

                    if (pOptUVCurves2 != null)
                    {
                        if (rOther.CurveUV != null)
                        {
                            // rOther's UV curve is trimmed with this side's piece range, relying
                            // on the two lists having been brought to the same break parameters.
                            IwCurve iwCurve3 = rOther.CurveUV.MakeTrimmedCopy(iwCurveInterval.Interval);
                            IwAssert.NotNull(iwCurve3);
                            pOptUVCurves2.Add(iwCurve3);
                        }
                        else
                        {
                            pOptUVCurves2.Add(null);
                        }
                    }
                }

                list.Add(flag);
            }

            // flag2 holds whether the piece before the current junction produced a curve. On a
            // closed curve the piece before junction 0 is the last piece, so the seed is the last
            // flag; on an open curve it starts false.
            bool flag2 = false;
            if (m_cpCurve.IsClosed(m_vInterval, m_dTolerance))
            {
                flag2 = list[list.Count - 1];
            }

            // Junctions 0 to Count-1 are visited. A point is reported only when both sides touch
            // their body there and neither neighbouring piece became a curve. Example, closed
            // curve with flags true, false, false: junction 0 is blocked by its own flag, junction
            // 1 by the previous piece, and only junction 2 can yield a point.
            for (int j = 0; j < Intervals.Count; j++)
            {
                double curveParameter = 0.0;
                IwPointClass iwPointClass = PointClassIndex(j, out curveParameter);
                double curveParameter2 = 0.0;
                IwPointClass iwPointClass2 = rOther.PointClassIndex(j, out curveParameter2);
                IwPointClassType pointClass3 = iwPointClass.PointClass;
                IwPointClassType pointClass4 = iwPointClass2.PointClass;
                if ((pointClass3 == IwPointClassType.Edge || pointClass3 == IwPointClassType.Face ||
                     pointClass3 == IwPointClassType.Region || pointClass3 == IwPointClassType.Vertex) &&
                    (pointClass4 == IwPointClassType.Edge || pointClass4 == IwPointClassType.Face ||
                     pointClass4 == IwPointClassType.Region || pointClass4 == IwPointClassType.Vertex) && !list[j] &&
                    !flag2)
                {
                    m_cpCurve.EvaluatePoint(curveParameter, out IwVector3d point);
                    pOpt3DPoints?.Add(point);
                }

                flag2 = list[j];
            }
        }

        /// <summary>
        /// Chooses which end of piece lIndex gives way when the piece is squeezed. The end whose
        /// class has the smaller IwPointClassType value is the one given up: Start when the start
        /// class is smaller, End when the end class is smaller. On equal classes the end with the
        /// larger deviation is given up. With Start, SqueezeInterval lets the previous piece absorb
        /// this one, so the start junction disappears.
        /// </summary>
        public IwIntervalPosition FindBestSqueezeEnd(int lIndex)
        {
            IwCurveInterval iwCurveInterval = Intervals[lIndex];
            IwPointClass startPointClass = iwCurveInterval.StartPointClass;
            IwPointClass endPointClass = iwCurveInterval.EndPointClass;
            if ((int)startPointClass.PointClass < (int)endPointClass.PointClass)
            {
                if (lIndex == 0)
                {
                    startPointClass = endPointClass;
                }

                return IwIntervalPosition.Start;
            }

            if ((int)startPointClass.PointClass > (int)endPointClass.PointClass)
            {
                if (lIndex == Intervals.Count - 1)
                {
                    endPointClass = startPointClass;
                }

                return IwIntervalPosition.End;
            }

            if (startPointClass.Deviation > endPointClass.Deviation)
            {
                return IwIntervalPosition.Start;
            }

            return IwIntervalPosition.End;
        }

        /// <summary>
        /// Makes this object and rOther break at the same parameters. Each of this side's Count+1
        /// junctions is located in rOther; where it falls strictly inside an rOther piece, that
        /// piece is split there carrying its own middle class, so a break is added without changing
        /// what the piece lies on. The same is then done the other way round, mismatched pieces are
        /// squeezed away in both directions, and the longer list is shortened until both counts
        /// match.
        /// </summary>
        public void Homogenize(IwCurveClass rOther)
        {
            // The previous junction's parameter is handed to every lookup; the very large starting
            // value is the same one passed by the single lookups elsewhere in this class.
            double dLastCurveParameter = 1.7976931348623158E+307;
            double dFoundValue;
            for (int i = 0; i <= Intervals.Count; i++)
            {
                IwPointClass iwPointClass = PointClassIndex(i, out dFoundValue);
                // The search tolerance is the larger of the curve tolerance and the junction's own
                // tolerance, so a junction lying close to an existing rOther break matches that
                // break instead of creating a sliver piece.
                rOther.FindInterval(dFoundValue, dLastCurveParameter,
                    Math.Max(Tolerance, iwPointClass.GetTolerance()), out var lFoundInterval, out var _,
                    out var ePositionInIntervel);
                // Every junction of this side is expected to lie within rOther's range; an Outside
                // result trips the assertion.
                if (ePositionInIntervel == IwIntervalPosition.Outside)
                {
                    IwAssert.Fails();
                }

                if (ePositionInIntervel == IwIntervalPosition.Inside)
                {
                    // The new junction takes rOther's middle class. For Face and Edge classes its
                    // parameters are recomputed at the 3D point of this curve at the junction; if
                    // that throws, the junction is marked Unknown instead of keeping parameters
                    // from elsewhere on the piece.
                    IwPointClass midPointClass = rOther.Intervals[lFoundInterval].MidPointClass;
                    if (midPointClass.PointClass == IwPointClassType.Face ||
                        midPointClass.PointClass == IwPointClassType.Edge)
                    {
                        m_cpCurve.EvaluatePoint(dFoundValue, out IwVector3d point);
                        try
                        {
                            midPointClass.ComputePointParameters(point);
                        }
                        catch
                        {
                            midPointClass.PointClass = IwPointClassType.Unknown;
                        }
                    }

                    // The insertion splits rOther's piece at dFoundValue; a refusal, which happens
                    // when the piece's middle already names another object, trips the assertion.
                    rOther.InsertPointClass(midPointClass, dFoundValue, dLastCurveParameter, out var rbInsertionMade);
                    if (!rbInsertionMade)
                    {
                        IwAssert.Fails();
                    }
                }

                dLastCurveParameter = dFoundValue;
            }

            // Second pass, mirror image of the first: rOther's junctions split this object's
            // pieces, using rOther's tolerance as the floor.
            double dLastCurveParameter2 = 1.7976931348623158E+307;
            for (int j = 0; j <= rOther.Intervals.Count; j++)
            {
                double dFoundValue2;
                IwPointClass iwPointClass2 = rOther.PointClassIndex(j, out dFoundValue2);
                FindInterval(dFoundValue2, dLastCurveParameter2,
                    Math.Max(rOther.Tolerance, iwPointClass2.GetTolerance()), out var lFoundInterval2, out var _,
                    out var ePositionInIntervel2);
                if (ePositionInIntervel2 == IwIntervalPosition.Outside)
                {
                    IwAssert.Fails();
                }

                if (ePositionInIntervel2 == IwIntervalPosition.Inside)
                {
                    IwPointClass midPointClass2 = Intervals[lFoundInterval2].MidPointClass;
                    if (midPointClass2.PointClass == IwPointClassType.Face ||
                        midPointClass2.PointClass == IwPointClassType.Edge)
                    {
                        m_cpCurve.EvaluatePoint(dFoundValue2, out IwVector3d point2);
                        try
                        {
                            midPointClass2.ComputePointParameters(point2);
                        }
                        catch
                        {
                            midPointClass2.PointClass = IwPointClassType.Unknown;
                        }
                    }

                    InsertPointClass(midPointClass2, dFoundValue2, dLastCurveParameter2, out var rbInsertionMade2);
                    if (!rbInsertionMade2)
                    {
                        IwAssert.Fails();
                    }
                }

                dLastCurveParameter2 = dFoundValue2;
            }

            // Squeezing in both directions first removes pieces whose ends disagree with the other
            // side. Each count-equalising call then removes exactly one piece, the shortest of the
            // longer list, so the two while loops end with equal counts.
            my_fix_problems_by_squeezing(this, rOther);
            my_fix_problems_by_squeezing(rOther, this);
            while (Intervals.Count > rOther.Intervals.Count)
            {
                my_fix_count_by_squeezing(this);
            }

            while (rOther.Intervals.Count > Intervals.Count)
            {
                my_fix_count_by_squeezing(rOther);
            }
        }

        /// <summary>
        /// True when at least one index has both sides' middle classes among Edge, Edgeuse and
        /// Face, meaning the two lists share a piece lying on both bodies; Region does not count
        /// here. other is indexed with this side's count, so it needs at least as many pieces.
        /// </summary>
        public bool HaveValidInterval(IwCurveClass other)
        {
            for (int i = 0; i < Intervals.Count; i++)
            {
                IwCurveInterval iwCurveInterval = Intervals[i];
                IwCurveInterval iwCurveInterval2 = other.Intervals[i];
                if ((iwCurveInterval.MidPointClass.PointClass == IwPointClassType.Edge ||
                     iwCurveInterval.MidPointClass.PointClass == IwPointClassType.Edgeuse ||
                     iwCurveInterval.MidPointClass.PointClass == IwPointClassType.Face) &&
                    (iwCurveInterval2.MidPointClass.PointClass == IwPointClassType.Edge ||
                     iwCurveInterval2.MidPointClass.PointClass == IwPointClassType.Edgeuse ||
                     iwCurveInterval2.MidPointClass.PointClass == IwPointClassType.Face))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Re-expresses an Edge or Vertex classification as the matching use on an upward faceuse
        /// of a face on the given surface and returns the updated class, which callers store back.
        /// Unknown and Face come back at once, other types pass through unchanged. place is 0, 1 or
        /// 2 for start, middle or end as passed by MoveClassificationToUsesOnSurface.
        /// </summary>
        public IwPointClass MoveClassificationToUses(IwSurface surface, IwPointClass orig, int place, IwCurve curve,
            IwExtent1d curveIvl, IwOrientationType curveOrientation, double curveTolerance)
        {
            if (orig.PointClass == IwPointClassType.Unknown || orig.PointClass == IwPointClassType.Face)
            {
                return orig;
            }

            if (orig.PointClass == IwPointClassType.Edge)
            {
                List<IwEdgeuse> edgeuses = new List<IwEdgeuse>();
                (orig.ObjectUsed as IwEdge).GetEdgeuses(edgeuses);
                IwEdgeuse result = null;
                bool flag = false;
                foreach (IwEdgeuse item in edgeuses)
                {
                    // Only edge uses of upward faceuses whose face carries the given surface
                    // qualify; the first becomes the candidate and flag notes that a second one
                    // also qualified.
                    if (item.Faceuse != null && (item.Faceuse == item.Faceuse.Face.UpwardFaceuse) &&
                        (item.Face.Surface == surface))
                    {
                        if (result == null)
                        {
                            result = item;
                        }
                        else
                        {
                            flag = true;
                        }
                    }
                }

                if (result == null)
                {
                    IwAssert.Fails();
                    return orig;
                }

                // With a single candidate, or for a middle class, the candidate is taken directly;
                // an end with several candidates stays an Edge unless the sector test below
                // settles it.
                if (!flag || place == 1)
                {
                    orig.PointClass = IwPointClassType.Edgeuse;
                    orig.ObjectUsed = result;
                }

                // EdgeCurveOnClassify is given the edge, the stored crossing parameter and the
                // curve direction; when it reports the curve inside the face, the edge use it
                // returns replaces the candidate.
                result.Face.EdgeCurveOnClassify(result.Edge, orig.CrvParameter, curve, curveIvl, curveOrientation,
                    curveTolerance, out var bInsideFace, out result, out var _);
                if (bInsideFace)
                {
                    orig.PointClass = IwPointClassType.Edgeuse;
                    orig.ObjectUsed = result;
                }
            }

            // The Vertex branch follows the same pattern with vertex uses. A vertex is not
            // expected as a middle class, so place 1 trips the assertion.
            if (orig.PointClass == IwPointClassType.Vertex)
            {
                List<IwVertexuse> vertexuses = new List<IwVertexuse>();
                IwVertex iwVertex = orig.ObjectUsed as IwVertex;
                iwVertex.GetVertexuses(vertexuses);
                IwVertexuse result2 = null;
                bool flag2 = false;
                foreach (IwVertexuse item2 in vertexuses)
                {
                    if (item2.Faceuse != null && (item2.Faceuse == item2.Faceuse.Face.UpwardFaceuse) &&
                        (item2.Faceuse.Face.Surface == surface))
                    {
                        if (result2 == null)
                        {
                            result2 = item2;
                        }
                        else
                        {
                            flag2 = true;
                        }
                    }
                }

                if (result2 == null)
                {
                    IwAssert.Fails();
                    return orig;
                }

                if (place == 1)
                {
                    IwAssert.Fails();
                }

                if (!flag2)
                {
                    orig.PointClass = IwPointClassType.Vertexuse;
                    orig.ObjectUsed = result2;
                }

                // The sector search starts from the end of the range the curve leaves from: Min
                // for same orientation, Max for opposite orientation, which is how piece ends are
                // passed.
                double dVStart = curveIvl.Min;
                if (curveOrientation == IwOrientationType.OppositeOrientation)
                {
                    dVStart = curveIvl.Max;
                }

                result2.Faceuse.Face.FindVertexSector(iwVertex, curve, null, dVStart, curveOrientation, curveTolerance,
                    true, out result2, out var _);
                if (result2 != null)
                {
                    orig.PointClass = IwPointClassType.Vertexuse;
                    orig.ObjectUsed = result2;
                }
            }

            return orig;
        }

        /// <summary>
        /// Rewrites the start, middle and end class of every piece through MoveClassificationToUses
        /// against surface. Start and middle are tested with the curve's own direction; the end is
        /// tested with opposite orientation, looking back into its piece from the end point.
        /// </summary>
        public void MoveClassificationToUsesOnSurface(IwSurface surface)
        {
            foreach (IwCurveInterval interval in Intervals)
            {
                IwPointClass orig = interval.MidPointClass;
                interval.MidPointClass = MoveClassificationToUses(surface, orig, 1, Curve, interval.Interval,
                    IwOrientationType.SameOrientation, Tolerance);
                IwPointClass orig2 = interval.StartPointClass;
                interval.StartPointClass = MoveClassificationToUses(surface, orig2, 0, Curve, interval.Interval,
                    IwOrientationType.SameOrientation, Tolerance);
                IwPointClass orig3 = interval.EndPointClass;
                interval.EndPointClass = MoveClassificationToUses(surface, orig3, 2, Curve, interval.Interval,
                    IwOrientationType.OppositeOrientation, Tolerance);
            }
        }

        /// <summary>
        /// Pairs each piece with the piece of other at the same index, in both directions. Equal
        /// counts are required, as left by Homogenize; on a mismatch the assertion trips and
        /// nothing is linked.
        /// </summary>
        public void LinkMateCurveClasses(IwCurveClass other)
        {
            if (Intervals.Count != other.Intervals.Count)
            {
                IwAssert.Fails();
                return;
            }

            for (int i = 0; i < Intervals.Count; i++)
            {
                IwCurveInterval iwCurveInterval = Intervals[i];
                IwCurveInterval iwCurveInterval2 = other.Intervals[i];
                iwCurveInterval.MateInterval = iwCurveInterval2;
                iwCurveInterval2.MateInterval = iwCurveInterval;
            }
        }

        /// <summary>
        /// Repeatedly finds the first index where AreCoincidentMaybe flags a short stretch along an
        /// edge and squeezes that index on both sides, then restarts the scan. Squeezing the same
        /// index on both sides keeps the lists aligned, and each round removes one piece per side,
        /// so the loop ends once no piece qualifies.
        /// </summary>
        public void CleanupAndValidate(IwCurveClass rOther)
        {
            bool flag = false;
            while (!flag)
            {
                flag = true;
                for (int i = 0; i < Intervals.Count; i++)
                {
                    if (AreCoincidentMaybe(rOther, i, out var rePositionOfCoincidentMaybe))
                    {
                        SqueezeInterval(i, rePositionOfCoincidentMaybe, bAllowRemovalOfEnds: true);
                        rOther.SqueezeInterval(i, rePositionOfCoincidentMaybe, bAllowRemovalOfEnds: true);
                        flag = false;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether piece lIntervalIndex is a short stretch along an edge that should be
        /// squeezed away, and at which end. Four checks run in order: this side's start, crOther's
        /// start, this side's end, crOther's end; the first that passes sets Start or End and
        /// returns true. Otherwise the result is false and the position stays Inside.
        /// </summary>
        public bool AreCoincidentMaybe(IwCurveClass crOther, int lIntervalIndex,
            out IwIntervalPosition rePositionOfCoincidentMaybe)
        {
            rePositionOfCoincidentMaybe = IwIntervalPosition.Inside;
            IwCurveInterval iwCurveInterval = Intervals[lIntervalIndex];
            IwCurveInterval iwCurveInterval2 = crOther.Intervals[lIntervalIndex];
            IwPointClass midPointClass = iwCurveInterval.MidPointClass;
            IwPointClass midPointClass2 = iwCurveInterval2.MidPointClass;
            IwPointClass startPointClass = iwCurveInterval.StartPointClass;
            IwPointClass startPointClass2 = iwCurveInterval2.StartPointClass;
            IwPointClass endPointClass = iwCurveInterval.EndPointClass;
            IwPointClass endPointClass2 = iwCurveInterval2.EndPointClass;
            // A check applies when the middle and the tested end both lie on an edge, and either
            // tangency is ignored or the end's deviation exceeds a thousandth of the tolerance;
            // with tolerance 0.01 that means more than 0.00001.
            if (midPointClass.PointClass == IwPointClassType.Edge && startPointClass.PointClass == IwPointClassType.Edge)
            {
                if (m_bIgnoreTangency || startPointClass.Deviation > m_dTolerance / 1000.0)
                {
                    IwEdge iwEdge = (IwEdge)startPointClass.ObjectUsed;
                    // The piece qualifies when it is shorter than a tenth of the edge's
                    // approximate length, or, with tangency ignored, shorter than half of the
                    // whole range. Example: edge length 50 and piece length 3 pass, since 3 is
                    // below 5.
                    double num = iwEdge.Curve.ApproximateLength(iwEdge.Interval, 4);
                    double num2 = m_cpCurve.ApproximateLength(iwCurveInterval.Interval, 4);
                    double num3 = m_cpCurve.ApproximateLength(m_vInterval, 4);
                    if (num2 < num / 10.0 || (m_bIgnoreTangency && num2 < num3 / 2.0))
                    {
                        // The other side must agree at that end: its middle class equals its end
                        // class and is Edge, Face or Region, or its middle is Face while its end
                        // is still Unknown.
                        if ((midPointClass2.PointClass == startPointClass2.PointClass &&
                             (startPointClass2.PointClass == IwPointClassType.Edge ||
                              startPointClass2.PointClass == IwPointClassType.Face ||
                              startPointClass2.PointClass == IwPointClassType.Region)) ||
                            (midPointClass2.PointClass == IwPointClassType.Face &&
                             startPointClass2.PointClass == IwPointClassType.Unknown))
                        {
                            rePositionOfCoincidentMaybe = IwIntervalPosition.Start;
                            return true;
                        }
                    }
                }
            }

            if (midPointClass2.PointClass == IwPointClassType.Edge && startPointClass2.PointClass == IwPointClassType.Edge)
            {
                // Mirror of the first check with the sides swapped. Lengths are still measured on
                // this object's curve and piece, the deviation is still compared with this
                // object's tolerance, and the length clause uses this object's tangency flag.
                if (crOther.m_bIgnoreTangency || startPointClass2.Deviation > m_dTolerance / 1000.0)
                {
                    IwEdge iwEdge2 = (IwEdge)startPointClass2.ObjectUsed;
                    double num4 = iwEdge2.Curve.ApproximateLength(iwEdge2.Interval, 4);
                    double num5 = m_cpCurve.ApproximateLength(iwCurveInterval.Interval, 4);
                    double num6 = m_cpCurve.ApproximateLength(m_vInterval, 4);
                    if (num5 < num4 / 10.0 || (m_bIgnoreTangency && num5 < num6 / 2.0))
                    {
                        if ((midPointClass.PointClass == startPointClass.PointClass &&
                             (startPointClass.PointClass == IwPointClassType.Edge ||
                              startPointClass.PointClass == IwPointClassType.Face ||
                              startPointClass.PointClass == IwPointClassType.Region)) ||
                            (midPointClass.PointClass == IwPointClassType.Face &&
                             startPointClass.PointClass == IwPointClassType.Unknown))
                        {
                            rePositionOfCoincidentMaybe = IwIntervalPosition.Start;
                            return true;
                        }
                    }
                }
            }

            // The last two checks repeat the first two on the end classes and report End.
            if (midPointClass.PointClass == IwPointClassType.Edge && endPointClass.PointClass == IwPointClassType.Edge)
            {
                if (m_bIgnoreTangency || endPointClass.Deviation > m_dTolerance / 1000.0)
                {
                    IwEdge iwEdge3 = (IwEdge)endPointClass.ObjectUsed;
                    double num7 = iwEdge3.Curve.ApproximateLength(iwEdge3.Interval, 4);
                    double num8 = m_cpCurve.ApproximateLength(iwCurveInterval.Interval, 4);
                    double num9 = m_cpCurve.ApproximateLength(m_vInterval, 4);
                    if (num8 < num7 / 10.0 || (m_bIgnoreTangency && num8 < num9 / 2.0))
                    {
                        if ((midPointClass2.PointClass == endPointClass2.PointClass &&
                             (endPointClass2.PointClass == IwPointClassType.Edge ||
                              endPointClass2.PointClass == IwPointClassType.Face ||
                              endPointClass2.PointClass == IwPointClassType.Region)) ||
                            (midPointClass2.PointClass == IwPointClassType.Face &&
                             endPointClass2.PointClass == IwPointClassType.Unknown))
                        {
                            rePositionOfCoincidentMaybe = IwIntervalPosition.End;
                            return true;
                        }
                    }
                }
            }

            if (midPointClass2.PointClass == IwPointClassType.Edge && endPointClass2.PointClass == IwPointClassType.Edge)
            {
                if (crOther.m_bIgnoreTangency || endPointClass2.Deviation > m_dTolerance / 1000.0)
                {
                    IwEdge iwEdge4 = (IwEdge)endPointClass2.ObjectUsed;
                    double num10 = iwEdge4.Curve.ApproximateLength(iwEdge4.Interval, 4);
                    double num11 = m_cpCurve.ApproximateLength(iwCurveInterval.Interval, 4);
                    double num12 = m_cpCurve.ApproximateLength(m_vInterval, 4);
                    if (num11 < num10 / 10.0 || (m_bIgnoreTangency && num11 < num12 / 2.0))
                    {
                        if ((midPointClass.PointClass == endPointClass.PointClass &&
                             (endPointClass.PointClass == IwPointClassType.Edge ||
                              endPointClass.PointClass == IwPointClassType.Face ||
                              endPointClass.PointClass == IwPointClassType.Region)) ||
                            (midPointClass.PointClass == IwPointClassType.Face &&
                             endPointClass.PointClass == IwPointClassType.Unknown))
                        {
                            rePositionOfCoincidentMaybe = IwIntervalPosition.End;
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Removes piece lIntervalIndex by letting a neighbour absorb it. Start merges it into the
        /// previous piece, which extends to this piece's Max and, unless that class is Unknown,
        /// takes its end class; End merges it into the next piece, which takes its start class.
        /// Example: pieces 0-1, 1-1.2 and 1.2-3, squeezing index 1 at Start, leave 0-1.2 and 1.2-3.
        /// </summary>
        public void SqueezeInterval(int lIntervalIndex, IwIntervalPosition eEndToSqueeze, bool bAllowRemovalOfEnds)
        {
            if (lIntervalIndex >= Intervals.Count)
            {
                IwAssert.Fails();
            }

            // Without permission to drop outer pieces, a squeeze toward a missing neighbour is
            // turned around. With a single piece both tests fire in turn, Start becoming End and
            // then Start again, so the piece is still removed below.
            if (!bAllowRemovalOfEnds)
            {
                if (eEndToSqueeze == IwIntervalPosition.Start && lIntervalIndex == 0)
                {
                    eEndToSqueeze = IwIntervalPosition.End;
                }

                if (eEndToSqueeze == IwIntervalPosition.End && lIntervalIndex == Intervals.Count - 1)
                {
                    eEndToSqueeze = IwIntervalPosition.Start;
                }
            }

            // At the outer ends the piece is dropped outright and m_vInterval shrinks to the span
            // of the remaining pieces; if none remain, m_vInterval keeps its previous value.
            if ((eEndToSqueeze == IwIntervalPosition.Start && lIntervalIndex == 0) ||
                (eEndToSqueeze == IwIntervalPosition.End && lIntervalIndex == Intervals.Count - 1))
            {
                Intervals.RemoveAt(lIntervalIndex);
                if (Intervals.Count > 0)
                {
                    IwCurveInterval iwCurveInterval = Intervals[0];
                    IwCurveInterval iwCurveInterval2 = Intervals[Intervals.Count - 1];
                    m_vInterval = new IwExtent1d(iwCurveInterval.Interval.Min, iwCurveInterval2.Interval.Max, false);
                }
            }
            else if (eEndToSqueeze == IwIntervalPosition.Start)
            {
                IwCurveInterval iwCurveInterval3 = Intervals[lIntervalIndex];
                IwCurveInterval iwCurveInterval4 = Intervals[lIntervalIndex - 1];
                iwCurveInterval4.Interval = iwCurveInterval4.Interval.GetWithAddedValue(iwCurveInterval3.Interval.Max);
                if (iwCurveInterval3.EndPointClass.PointClass != IwPointClassType.Unknown)
                {
                    iwCurveInterval4.EndPointClass = iwCurveInterval3.EndPointClass;
                }

                Intervals.RemoveAt(lIntervalIndex);
            }
            else if (eEndToSqueeze == IwIntervalPosition.End)
            {
                IwCurveInterval iwCurveInterval5 = Intervals[lIntervalIndex];
                IwCurveInterval iwCurveInterval6 = Intervals[lIntervalIndex + 1];
                iwCurveInterval6.Interval = iwCurveInterval6.Interval.GetWithAddedValue(iwCurveInterval5.Interval.Min);
                if (iwCurveInterval5.StartPointClass.PointClass != IwPointClassType.Unknown)
                {
                    iwCurveInterval6.StartPointClass = iwCurveInterval5.StartPointClass;
                }

                Intervals.RemoveAt(lIntervalIndex);
            }
        }

        /// <summary>
        /// Records a classified point at dCurveParameter. The piece holding the parameter is
        /// located; a point inside a piece, or one that snapped to a piece end but must stay a
        /// separate junction, splits the piece, while a point that really sits on a junction is
        /// combined into both stored copies of that junction. rbInsertionMade is false when a split
        /// is refused because the piece's middle already names a different object.
        /// </summary>
        public void InsertPointClass(IwPointClass crPointClass, double dCurveParameter, double dLastCurveParameter,
            out bool rbInsertionMade)
        {
            // The whole lookup and list edit runs under a lock on this object, so other callers
            // locking the same object wait until the edit finishes.
            lock (this)
            {
                rbInsertionMade = false;
                double num = Tolerance;
                // For 3D curves the search tolerance widens to the point's own tolerance; for
                // other curve dimensions the curve tolerance alone is used.
                if (m_cpCurve.Dimension == 3)
                {
                    num = Math.Max(crPointClass.GetTolerance(), num);
                }

                FindInterval(dCurveParameter, dLastCurveParameter, num, out var lFoundInterval, out var rdFoundValue,
                    out var ePositionInIntervel);
                IwAssert.IsTrue(ePositionInIntervel != IwIntervalPosition.Outside);
                IwCurveInterval iwCurveInterval = Intervals[lFoundInterval];
                bool flag = false;
                // Start position: the tests below set flag when the snap to the piece's start must
                // be undone and the point kept as its own junction.
                if (ePositionInIntervel == IwIntervalPosition.Start)
                {
                    // Two different edges, or two different vertices, at parameters that are not
                    // the same are separate crossings, so both are kept.
                    if (iwCurveInterval.StartPointClass.PointClass == IwPointClassType.Edge &&
                        crPointClass.PointClass == IwPointClassType.Edge &&
                        iwCurveInterval.StartPointClass.ObjectUsed != crPointClass.ObjectUsed &&
                        !IwMath.AreSame(iwCurveInterval.Interval.Min, dCurveParameter))
                    {
                        flag = true;
                    }

                    if (iwCurveInterval.StartPointClass.PointClass == IwPointClassType.Vertex &&
                        crPointClass.PointClass == IwPointClassType.Vertex &&
                        iwCurveInterval.StartPointClass.ObjectUsed != crPointClass.ObjectUsed &&
                        !IwMath.AreSame(iwCurveInterval.Interval.Min, dCurveParameter))
                    {
                        flag = true;
                    }

                    // On the first piece with an unknown start, a found value beyond the search
                    // tolerance means no real coincidence. If that piece is still wholly unknown
                    // and the point is an edge, the point simply becomes the start class and
                    // nothing is split.
                    if (lFoundInterval == 0 &&
                        iwCurveInterval.StartPointClass.PointClass == IwPointClassType.Unknown &&
                        rdFoundValue > num)
                    {
                        if (iwCurveInterval.MidPointClass.PointClass == IwPointClassType.Unknown &&
                            crPointClass.PointClass == IwPointClassType.Edge)
                        {
                            rbInsertionMade = true;
                            iwCurveInterval.StartPointClass = crPointClass;
                            return;
                        }

                        flag = true;
                    }

                    bool flag2 = false;
                    IwEdge iwEdge = null;
                    IwVertex iwVertex = null;
                    // A vertex and an edge meeting at the start count as the same place only when
                    // the vertex is one of the edge's two end vertices; otherwise, at distinct
                    // parameters, the point is kept separate.
                    if (iwCurveInterval.StartPointClass.PointClass == IwPointClassType.Vertex &&
                        crPointClass.PointClass == IwPointClassType.Edge)
                    {
                        flag2 = true;
                        iwVertex = (IwVertex)iwCurveInterval.StartPointClass.ObjectUsed;
                        iwEdge = (IwEdge)crPointClass.ObjectUsed;
                    }

                    if (iwCurveInterval.StartPointClass.PointClass == IwPointClassType.Edge &&
                        crPointClass.PointClass == IwPointClassType.Vertex)
                    {
                        flag2 = true;
                        iwVertex = (IwVertex)crPointClass.ObjectUsed;
                        iwEdge = (IwEdge)iwCurveInterval.StartPointClass.ObjectUsed;
                    }

                    if (flag2)
                    {
                        IwVertex vertex = iwEdge.Vertex;
                        IwVertex otherVertex = iwEdge.GetOtherVertex(vertex);
                        if (iwVertex != vertex && iwVertex != otherVertex &&
                            !IwMath.AreSame(iwCurveInterval.Interval.Min, dCurveParameter))
                        {
                            flag = true;
                        }
                    }

                    // An unknown start is not absorbed when the point lies measurably past Min,
                    // using a relative epsilon. Example: piece 2 to 6 gives 1e-10 times 8, that is
                    // 8e-10, so a point at 2.000001 still splits the piece.
                    double num2 =
                        1E-10 * (Math.Abs(iwCurveInterval.Interval.Min) + Math.Abs(iwCurveInterval.Interval.Max));
                    if (iwCurveInterval.StartPointClass.PointClass == IwPointClassType.Unknown &&
                        dCurveParameter > iwCurveInterval.Interval.Min + num2)
                    {
                        flag = true;
                    }
                }

                // End position: the same tests mirrored on the end class. An edge–edge conflict
                // also moves the point, making it Inside when it lies before Max, otherwise the
                // start of the next piece if there is one, and the unknown-end test applies to the
                // last piece.
                if (ePositionInIntervel == IwIntervalPosition.End)
                {
                    if (iwCurveInterval.EndPointClass.PointClass == IwPointClassType.Edge &&
                        crPointClass.PointClass == IwPointClassType.Edge &&
                        iwCurveInterval.EndPointClass.ObjectUsed != crPointClass.ObjectUsed &&
                        !IwMath.AreSame(iwCurveInterval.Interval.Max, dCurveParameter))
                    {
                        if (iwCurveInterval.Interval.Max > dCurveParameter)
                        {
                            ePositionInIntervel = IwIntervalPosition.Inside;
                        }
                        else if (lFoundInterval + 1 != Intervals.Count)
                        {
                            lFoundInterval++;
                            ePositionInIntervel = IwIntervalPosition.Start;
                        }

                        flag = true;
                    }

                    if (iwCurveInterval.EndPointClass.PointClass == IwPointClassType.Vertex &&
                        crPointClass.PointClass == IwPointClassType.Vertex &&
                        iwCurveInterval.EndPointClass.ObjectUsed != crPointClass.ObjectUsed &&
                        !IwMath.AreSame(iwCurveInterval.Interval.Max, dCurveParameter))
                    {
                        flag = true;
                    }

                    if (lFoundInterval == Intervals.Count - 1 &&
                        iwCurveInterval.EndPointClass.PointClass == IwPointClassType.Unknown && rdFoundValue > num)
                    {
                        flag = true;
                    }

                    bool flag3 = false;
                    IwEdge iwEdge2 = null;
                    IwVertex iwVertex2 = null;
                    if (iwCurveInterval.EndPointClass.PointClass == IwPointClassType.Vertex &&
                        crPointClass.PointClass == IwPointClassType.Edge)
                    {
                        flag3 = true;
                        iwVertex2 = (IwVertex)iwCurveInterval.EndPointClass.ObjectUsed;
                        iwEdge2 = (IwEdge)crPointClass.ObjectUsed;
                    }

                    if (iwCurveInterval.EndPointClass.PointClass == IwPointClassType.Edge &&
                        crPointClass.PointClass == IwPointClassType.Vertex)
                    {
                        flag3 = true;
                        iwVertex2 = (IwVertex)crPointClass.ObjectUsed;
                        iwEdge2 = (IwEdge)iwCurveInterval.EndPointClass.ObjectUsed;
                    }

                    if (flag3)
                    {
                        IwVertex vertex2 = iwEdge2.Vertex;
                        IwVertex otherVertex2 = iwEdge2.GetOtherVertex(vertex2);
                        if (iwVertex2 != vertex2 && iwVertex2 != otherVertex2 &&
                            !IwMath.AreSame(iwCurveInterval.Interval.Max, dCurveParameter))
                        {
                            flag = true;
                        }
                    }

                    // Here the epsilon scales with the point itself. Example: a point at 5 gives
                    // 5e-10, so with Max 5.001 the unknown end is not absorbed.
                    double num3 = 1E-10 * Math.Abs(dCurveParameter);
                    if (iwCurveInterval.EndPointClass.PointClass == IwPointClassType.Unknown &&
                        dCurveParameter < iwCurveInterval.Interval.Max - num3)
                    {
                        flag = true;
                    }
                }

                // Splitting clones the piece and gives the new point to the left part's end and
                // the right part's start, both parts keeping the old middle class. Example: 1-5
                // split at 3 gives 1-3 and 3-5. Min and Max guard points that snapped from just
                // outside: 1-5 split at 0.9 gives 0.9-0.9 and 0.9-5.
                if (ePositionInIntervel == IwIntervalPosition.Inside || flag)
                {
                    if (iwCurveInterval.MidPointClass.PointClass != IwPointClassType.Unknown &&
                        iwCurveInterval.MidPointClass.ObjectUsed != crPointClass.ObjectUsed)
                    {
                        rbInsertionMade = false;
                        return;
                    }

                    rbInsertionMade = true;
                    IwCurveInterval iwCurveInterval2 = Intervals[lFoundInterval];
                    Intervals.Insert(lFoundInterval + 1, new IwCurveInterval(iwCurveInterval2));
                    IwCurveInterval iwCurveInterval3 = Intervals[lFoundInterval];
                    IwCurveInterval iwCurveInterval4 = Intervals[lFoundInterval + 1];
                    iwCurveInterval3.EndPointClass = crPointClass;
                    iwCurveInterval3.Interval = new IwExtent1d(Math.Min(dCurveParameter, iwCurveInterval3.Interval.Min),
                        dCurveParameter);
                    iwCurveInterval4.StartPointClass = crPointClass;
                    iwCurveInterval4.Interval = new IwExtent1d(dCurveParameter,
                        Math.Max(dCurveParameter, iwCurveInterval4.Interval.Max));
                }
                else if (ePositionInIntervel == IwIntervalPosition.Start)
                {
                    // At a real junction the point is combined into this piece's start class and
                    // into the previous piece's end class when there is one, so both stored copies
                    // of the junction stay equal.
                    iwCurveInterval.StartPointClass = iwCurveInterval.StartPointClass.Combine(crPointClass);
                    rbInsertionMade = true;
                    if (lFoundInterval > 0)
                    {
                        IwCurveInterval iwCurveInterval5 = Intervals[lFoundInterval - 1];
                        iwCurveInterval5.EndPointClass = iwCurveInterval5.EndPointClass.Combine(crPointClass);
                    }
                }
                else if (ePositionInIntervel == IwIntervalPosition.End)
                {
                    // Same for an end junction: the piece's end class and, when it is not the last
                    // piece, the next piece's start class.
                    iwCurveInterval.EndPointClass = iwCurveInterval.EndPointClass.Combine(crPointClass);
                    rbInsertionMade = true;
                    if (lFoundInterval < Intervals.Count - 1)
                    {
                        IwCurveInterval iwCurveInterval6 = Intervals[lFoundInterval + 1];
                        iwCurveInterval6.StartPointClass = iwCurveInterval6.StartPointClass.Combine(crPointClass);
                    }
                }
            }
        }

        /// <summary>
        /// Lays an already classified stretch, such as the edge overlaps built by
        /// InsertCurveClassSolutions, onto the pieces. Both ends are located, pieces are squeezed
        /// until both ends fall in one piece, breaks are inserted at the stretch's ends, and its
        /// middle class is combined into the piece between them.
        /// </summary>
        public void InsertCurveInterval(IwCurveInterval crCurveInterval)
        {
            double dLastCurveParameter = 1.7976931348623158E+307;
            double num = Math.Max(Tolerance, crCurveInterval.StartPointClass.GetTolerance());
            FindInterval(crCurveInterval.Interval.Min, dLastCurveParameter, num, out var lFoundInterval, out var _,
                out var ePositionInIntervel);
            IwAssert.IsTrue(ePositionInIntervel != IwIntervalPosition.Outside);
            double num2 = Math.Max(Tolerance, crCurveInterval.EndPointClass.GetTolerance());
            FindInterval(crCurveInterval.Interval.Max, dLastCurveParameter, num2, out var lFoundInterval2, out var _,
                out var ePositionInIntervel2);
            IwAssert.IsTrue(ePositionInIntervel2 != IwIntervalPosition.Outside);
            // An end that snapped to the start of a later piece is re-expressed as the end of the
            // piece before it, and a start that snapped to the end of an earlier piece as the
            // start of the next one, so a stretch covering exactly one piece gives equal indices.
            if (ePositionInIntervel2 == IwIntervalPosition.Start && lFoundInterval2 > lFoundInterval)
            {
                ePositionInIntervel2 = IwIntervalPosition.End;
                lFoundInterval2--;
            }

            if (ePositionInIntervel == IwIntervalPosition.End && lFoundInterval < lFoundInterval2)
            {
                ePositionInIntervel = IwIntervalPosition.Start;
                lFoundInterval++;
            }

            // The stretch still spans several pieces. A piece that AreCoincidentMaybe flags, with
            // this object passed as both sides, is squeezed first; two adjacent pieces whose first
            // does not start at a vertex are squeezed by length. Each squeeze removes one piece
            // before the recursive retry, so the recursion is bounded by the piece count.
            if (lFoundInterval != lFoundInterval2)
            {
                if (AreCoincidentMaybe(this, lFoundInterval, out var rePositionOfCoincidentMaybe))
                {
                    SqueezeInterval(lFoundInterval, rePositionOfCoincidentMaybe, bAllowRemovalOfEnds: false);
                    InsertCurveInterval(crCurveInterval);
                    return;
                }

                if (AreCoincidentMaybe(this, lFoundInterval2, out rePositionOfCoincidentMaybe))
                {
                    SqueezeInterval(lFoundInterval2, rePositionOfCoincidentMaybe, bAllowRemovalOfEnds: false);
                    InsertCurveInterval(crCurveInterval);
                    return;
                }

                if (lFoundInterval2 == lFoundInterval + 1)
                {
                    IwCurveInterval iwCurveInterval = Intervals[lFoundInterval];
                    IwCurveInterval iwCurveInterval2 = Intervals[lFoundInterval2];
                    if (iwCurveInterval.StartPointClass.PointClass != IwPointClassType.Vertex)
                    {
                        // Example: lengths 0.5 and 2 squeeze the first into the second, since 0.5
                        // is below 20; lengths 30 and 2 squeeze the second into the first, since
                        // 30 is not below 20 while 2 is below 300.
                        if (iwCurveInterval.Interval.Length < iwCurveInterval2.Interval.Length * 10.0)
                        {
                            SqueezeInterval(lFoundInterval, IwIntervalPosition.End, bAllowRemovalOfEnds: false);
                            InsertCurveInterval(crCurveInterval);
                            return;
                        }

                        if (iwCurveInterval2.Interval.Length < iwCurveInterval.Interval.Length * 10.0)
                        {
                            SqueezeInterval(lFoundInterval2, IwIntervalPosition.Start, bAllowRemovalOfEnds: false);
                            InsertCurveInterval(crCurveInterval);
                            return;
                        }
                    }
                }

                // A stretch on an edge that still spans several pieces is dropped; any other
                // middle class trips the assertion.
                if (crCurveInterval.MidPointClass.PointClass == IwPointClassType.Edge)
                {
                    return;
                }

                IwAssert.Fails();
            }

            IwCurveInterval iwCurveInterval3 = Intervals[lFoundInterval];
            // Both ends at the same junction: the stretch has collapsed to a point, so both its
            // end classes are combined into that junction's class on this piece.
            if (ePositionInIntervel == ePositionInIntervel2 &&
                (ePositionInIntervel == IwIntervalPosition.Start || ePositionInIntervel == IwIntervalPosition.End))
            {
                if (ePositionInIntervel == IwIntervalPosition.Start)
                {
                    iwCurveInterval3.StartPointClass =
                        iwCurveInterval3.StartPointClass.Combine(crCurveInterval.StartPointClass);
                    iwCurveInterval3.StartPointClass =
                        iwCurveInterval3.StartPointClass.Combine(crCurveInterval.EndPointClass);
                }
                else
                {
                    iwCurveInterval3.EndPointClass =
                        iwCurveInterval3.EndPointClass.Combine(crCurveInterval.StartPointClass);
                    iwCurveInterval3.EndPointClass =
                        iwCurveInterval3.EndPointClass.Combine(crCurveInterval.EndPointClass);
                }

                return;
            }

            if (ePositionInIntervel == IwIntervalPosition.Start)
            {
                iwCurveInterval3.StartPointClass =
                    iwCurveInterval3.StartPointClass.Combine(crCurveInterval.StartPointClass);
            }
            else if (ePositionInIntervel == IwIntervalPosition.Inside)
            {
                // A start inside the piece splits it; lFoundInterval then moves to the right part,
                // which now begins at the stretch's start. A refused split abandons the whole
                // insertion.
                InsertPointClass(crCurveInterval.StartPointClass, crCurveInterval.Interval.Min, dLastCurveParameter,
                    out var rbInsertionMade);
                if (!rbInsertionMade)
                {
                    return;
                }

                lFoundInterval++;
            }
            else
            {
                IwAssert.Fails();
            }

            IwCurveInterval iwCurveInterval4 = Intervals[lFoundInterval];
            if (ePositionInIntervel2 == IwIntervalPosition.End)
            {
                iwCurveInterval4.EndPointClass =
                    iwCurveInterval4.EndPointClass.Combine(crCurveInterval.EndPointClass);
            }
            else if (ePositionInIntervel2 == IwIntervalPosition.Inside)
            {
                // The split at the start shifted the indices, so the end is located again and
                // split only if it is still inside a piece.
                FindInterval(crCurveInterval.Interval.Max, dLastCurveParameter,
                    Math.Max(Tolerance, crCurveInterval.EndPointClass.GetTolerance()), out var lFoundInterval3,
                    out var _, out var ePositionInIntervel3);
                if (ePositionInIntervel3 != IwIntervalPosition.Inside)
                {
                    return;
                }

                InsertPointClass(crCurveInterval.EndPointClass, crCurveInterval.Interval.Max, dLastCurveParameter,
                    out var _);
            }

            // lFoundInterval now names the piece running from the stretch's start to its end; the
            // stretch's middle class is combined into that piece.
            IwCurveInterval iwCurveInterval5 = Intervals[lFoundInterval];
            iwCurveInterval5.MidPointClass = iwCurveInterval5.MidPointClass.Combine(crCurveInterval.MidPointClass);
        }

        /// <summary>
        /// Feeds intersection solutions in three passes over the same list: pass 0 lays ranges on
        /// non-face objects down as curve intervals, pass 1 inserts single-value hits as point
        /// classes, and pass 2 hands ranges on faces to that face's CurveOnClassify. Overlaps
        /// therefore exist before isolated points are placed, and face classification runs after
        /// all breaks are in.
        /// </summary>
        public void InsertTopologyIntersections(List<IwSolution> rSolutions)
        {
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < rSolutions.Count; j++)
                {
                    IwSolution iwSolution = rSolutions[j];
                    bool flag = false;
                    if (iwSolution.m_apObjects[1] != null && iwSolution.m_apObjects[1] is IwFace)
                    {
                        flag = true;
                    }

                    if (i == 1 && iwSolution.m_eSolutionType == IwSolutionType.SingleValue)
                    {
                        // LoadFromIntersection fills the class from the object hit and the
                        // solution's parameters before it is inserted at the curve parameter.
                        IwPointClass crPointClass = default(IwPointClass);
                        crPointClass.LoadFromIntersection(iwSolution.m_apObjects[1], iwSolution.m_vStart, 1);
                        InsertPointClass(crPointClass, iwSolution.m_vStart[0], 1.7976931348623158E+307,
                            out var rbInsertionMade);
                    }

                    if (i == 0 && iwSolution.m_eSolutionType == IwSolutionType.RangeOfValues && !flag)
                    {
                        // Reversed ranges are skipped.
                        if (iwSolution.m_vStart[0] > iwSolution.m_vEnd[0])
                        {
                            continue;
                        }

                        IwCurveInterval iwCurveInterval =
                            new IwCurveInterval(new IwExtent1d(iwSolution.m_vStart[0], iwSolution.m_vEnd[0], false));
                        iwCurveInterval.StartPointClass.LoadFromIntersection(iwSolution.m_apObjects[1],
                            iwSolution.m_vStart, 1);
                        iwCurveInterval.MidPointClass.LoadFromIntersection(iwSolution.m_apObjects[1],
                            iwSolution.m_vStart, 1);
                        iwCurveInterval.EndPointClass.LoadFromIntersection(iwSolution.m_apObjects[1],
                            iwSolution.m_vEnd, 1);
                        InsertCurveInterval(iwCurveInterval);
                    }

                    if (i == 2 && iwSolution.m_eSolutionType == IwSolutionType.RangeOfValues && flag)
                    {
                        IwFace iwFace = (IwFace)iwSolution.m_apObjects[1];
                        // Face ranges shorter than a twentieth of the whole range are ignored.
                        // Example: a range of 0 to 10 gives 0.5, so a hit from 2 to 2.3 is skipped
                        // while 2 to 3 is passed on.
                        double num = (m_vInterval.Max - m_vInterval.Min) / 20.0;
                        if (iwSolution.m_vStart[0] <= iwSolution.m_vEnd[0] - num)
                        {
                            iwFace.CurveOnClassify(true, this, false, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a Vertex point class wherever the curve passes within the combined tolerance of a
        /// vertex. The box test rejects distant vertices before solving; GlobalPointSolve then
        /// gives the nearest curve parameters, whose solution value is the distance compared with
        /// the tolerance. Both pooled solution lists are handed back when the using block ends.
        /// </summary>
        public virtual void IntersectVertices(List<IwVertex> crVertices, IwSurface crSurface, bool bUseProjection = false,
            IwSurface pTempSurface = null)
        {
            using (ObjectPool.CheckoutList<IwSolution>(4, out var rSolutions))
            using (ObjectPool.CheckoutList<IwSolution>(4, out var rSolutions2))
            {
                IwSurface iwSurface = pTempSurface;
                for (int i = 0; i < crVertices.Count; i++)
                {
                    IwVertex iwVertex = crVertices[i];
                    // Search radius is the sum of the two tolerances. Example: curve tolerance
                    // 0.001 and vertex tolerance 0.002 give 0.003.
                    double num = m_dTolerance + iwVertex.Tolerance;
                    IwVector3d iwVector3d = iwVertex.Point;
                    if (!m_bboxOf3DCurve.ContainsPoint3d(iwVector3d, num))
                    {
                        continue;
                    }

                    m_cpCurve.GlobalPointSolve(m_vInterval, IwSolverOperationType.Minimize, iwVector3d, num, 0.0, null,
                        IwSolutionRequestedType.All, rSolutions);
                    for (int j = 0; j < rSolutions.Count; j++)
                    {
                        IwSolution iwSolution = rSolutions[j];
                        // A solution farther than the radius is dropped unless projection is
                        // enabled. With projection, the vertex and the curve point are both
                        // projected onto the surface, and the solution is kept only when the two
                        // projections lie within the radius of each other and the 3D distance is
                        // at most a thousand times the body tolerance.
                        if (iwSolution.m_vStart.m_dSolutionValue > num)
                        {
                            if (!bUseProjection)
                            {
                                continue;
                            }

                            // The surface copy is made on first need and reused for all later
                            // vertices; a caller-supplied pTempSurface avoids the copy.
                            if (iwSurface == null)
                            {
                                crSurface.Copy(out iwSurface);
                            }

                            iwSurface.GlobalPointSolve(iwSurface.NaturalUVDomain, IwSolverOperationType.Minimize,
                                iwVertex.Point, num, null, IwSolutionRequestedType.Single, rSolutions2);
                            if (rSolutions2.Count == 0)
                            {
                                continue;
                            }

                            IwVector2d uv = new IwVector2d(rSolutions2[0].m_vStart[0], rSolutions2[0].m_vStart[1]);
                            iwSurface.EvaluatePoint(uv, out var point);
                            m_cpCurve.EvaluatePoint(iwSolution.m_vStart[0], out IwVector3d globalPoint);
                            iwSurface.GlobalPointSolve(iwSurface.NaturalUVDomain, IwSolverOperationType.Minimize,
                                globalPoint, num, null, IwSolutionRequestedType.Single, rSolutions2);
                            if (rSolutions2.Count == 0)
                            {
                                continue;
                            }

                            IwVector2d uv2 = new IwVector2d(rSolutions2[0].m_vStart[0], rSolutions2[0].m_vStart[1]);
                            iwSurface.EvaluatePoint(uv2, out var point2);
                            if (point2.DistanceBetween(point) > num ||
                                iwSolution.m_vStart.m_dSolutionValue > iwVertex.Brep.Tolerance * 1000.0)
                            {
                                continue;
                            }
                        }

                        // Accepted solutions become Vertex classes carrying the distance as their
                        // deviation.
                        IwPointClass crPointClass = default(IwPointClass);
                        crPointClass.PointClass = IwPointClassType.Vertex;
                        crPointClass.ObjectUsed = iwVertex;
                        crPointClass.Deviation = iwSolution.m_vStart.m_dSolutionValue;
                        InsertPointClass(crPointClass, iwSolution.m_vStart[0], 1.7976931348623158E+307,
                            out var rbInsertionMade);
                    }
                }
            }
        }

        /// <summary>
        /// Improves single-value solutions between a UV curve lying on crSurface and a 3D curve.
        /// For each one, point and first derivative are evaluated on both curves, the current 3D
        /// gap is measured, and a local intersection starts from the solution's parameters. The
        /// result replaces the solution only when it converges to a smaller gap; range solutions
        /// are left alone.
        /// </summary>
        public void RefineCurveCurveIntersectionIn3d(IwSurface crSurface, IwCurve crUVCurve1, IwExtent1d crInterval1,
            IwCurve cr3DCurve2, IwExtent1d crInterval2, double d3DTolerance, bool bDo3DRefinement,
            List<IwSolution> rSolutions)
        {
            IwCrvOnSurf iwCrvOnSurf = new IwCrvOnSurf(crUVCurve1, crSurface);
            double num = IwMath.DegreesToRadians(5.0);
            Span<IwVector3d> span = stackalloc IwVector3d[2];
            Span<IwVector3d> span2 = stackalloc IwVector3d[2];
            for (int i = 0; i < rSolutions.Count; i++)
            {
                IwSolution iwSolution = rSolutions[i];
                if (iwSolution.m_eSolutionType != IwSolutionType.SingleValue)
                {
                    continue;
                }

                iwCrvOnSurf.Evaluate(iwSolution.m_vStart[0], 1, true, span);
                cr3DCurve2.Evaluate(iwSolution.m_vStart[1], 1, true, span2);
                double num2 = span[0].DistanceBetween(span2[0]);
                // Without 3D refinement, only near-tangent hits are refined: a solution whose
                // tangents are more than 5 degrees away from both parallel and antiparallel is
                // skipped.
                if (!bDo3DRefinement)
                {
                    span[1].AngleBetweenInRadians(span2[1], out var rdAngle);
                    if (rdAngle > num && Math.PI - rdAngle > num)
                    {
                        continue;
                    }
                }

                iwCrvOnSurf.LocalCurveIntersect(crInterval1, cr3DCurve2, crInterval2, d3DTolerance,
                    iwSolution.m_vStart[0], iwSolution.m_vStart[1], out var bDidConverge, out var rdSurfaceParameter,
                    out var rdCurveParameter, out var rdDeviation);
                if (bDidConverge && rdDeviation < num2)
                {
                    iwSolution.m_vStart.m_dSolutionValue = rdDeviation;
                    iwSolution.m_vStart[0] = rdSurfaceParameter;
                    iwSolution.m_vStart[1] = rdCurveParameter;
                    rSolutions[i] = iwSolution;
                }
            }
        }

        /// <summary>
        /// Breaks the curve where it meets the trim boundary of cpFace: vertex uses give Vertex
        /// classes through DropPoint, and edge-use trim curves give crossings through
        /// GlobalCurveIntersect, refined against the edge in 3D and inserted by
        /// InsertCurveClassSolutions. Points come from UV coordinates and are intersected with UV
        /// trim curves, so Curve is treated here as lying in the face's UV space.
        /// </summary>
        public void IntersectTSBound(IwFace cpFace)
        {
            IwSurface surface = cpFace.Surface;
            IwAssert.NotNull(surface);
            IwTrimSrfCacheRef trimCache = cpFace.GetTrimCache(true);
            IwAssert.NotNull(trimCache);
            using (ObjectPool.CheckoutList<IwSolution>(4, out var rSolutions))
            {
                IwCurve curve = Curve;
                // Without a complete trim cache, every upward loop of every face is walked, taking
                // all subfaces when the surface's owning face is composite, with fixed UV
                // tolerances of 1e-5.
                if (!trimCache.FullyCalculated)
                {
                    IwFace owningFace = surface.OwningFace;
                    List<IwFace> list = new List<IwFace>();
                    List<IwVertexuse> list3 = new List<IwVertexuse>();
                    if (owningFace is IwCFace iwCFace)
                    {
                        iwCFace.GetFaces(list);
                    }
                    else
                    {
                        list.Add(owningFace);
                    }

                    for (int i = 0; i < list.Count; i++)
                    {
                        foreach (var item in list[i].EnumerateUpwardLoopuses())
                        {
                            list[i].Surface.Copy(out var rCopy);
                            item.GetVertexuses(list3);
                            foreach (var item2 in item.EnumerateVertexuses())
                            {
                                IwVector2d rUV = default(IwVector2d);
                                item2.ComputeUVPoint(ref rUV, rCopy);
                                IwVector3d iwVector3d = new IwVector3d(rUV);
                                double num = 1.0000000000000001E-05;
                                // Each vertex use's UV point is lifted to a 3D vector and dropped
                                // onto the curve; a converged drop gives a Vertex class with the
                                // drop deviation.
                                curve.DropPoint(m_vInterval, iwVector3d, null, num, null, out var bDidConverge, out var rdCurveParameter, out var rdDeviation);
                                if (bDidConverge)
                                {
                                    IwPointClass crPointClass = default(IwPointClass);
                                    crPointClass.PointClass = IwPointClassType.Vertex;
                                    crPointClass.ObjectUsed = item2.Vertex;
                                    crPointClass.Deviation = rdDeviation;
                                    InsertPointClass(crPointClass, rdCurveParameter, 1.7976931348623158E+307, out var _);
                                }
                            }

                            foreach (var item3 in item.EnumerateEdgeuses())
                            {
                                IwEdge edge = item3.Edge;
                                IwCurve uVTrimCurve = item3.UVTrimCurve;
                                IwAssert.NotNull(uVTrimCurve);
                                IwExtent1d naturalInterval = uVTrimCurve.NaturalInterval;
                                double bandDeviation = 1E-05;
                                // Crossings with each edge use's UV trim curve are found within
                                // 1e-5, refined against the edge's 3D curve with twice the edge
                                // tolerance, and inserted as edge classes.
                                curve.GlobalCurveIntersect(m_vInterval, uVTrimCurve, naturalInterval, bandDeviation, rSolutions);
                                RefineCurveCurveIntersectionIn3d(surface, curve, m_vInterval, edge.Curve, edge.Interval,
                                    edge.Tolerance * 2.0, m_bDo3DRefinement, rSolutions);
                                InsertCurveClassSolutions(this, rSolutions, item3.Edge);
                            }
                        }
                    }

                    // This route ends here; the cached route below is not also run.
                    return;
                }

                // With a complete cache, only trim-tree nodes near the curve are visited: the
                // curve's box, taken directly for a line and from the top node of its cache tree
                // otherwise, becomes a 2D box grown by 1e-5 and is used to query the trim cache.
                IwExtent3d rExtent2;
                if (curve is IwLine)
                {
                    rExtent2 = curve.CalculateBoundingBox(m_vInterval).Value;
                }
                else
                {
                    IwCurveCacheRef cache = curve.GetCache(true);
                    IwAssert.NotNull(cache);
                    IwTreeRef<int> tree = cache.Tree;
                    int topNode = tree.TopNode;
                    rExtent2 = tree.GetNodeBBox(topNode);
                }

                List<int> list5 = new List<int>(50);
                IwVector2d iwVector2d = new IwVector2d(rExtent2.Min);
                IwVector2d iwVector2d2 = new IwVector2d(rExtent2.Max);
                IwExtent2d rExtent3 = new IwExtent2d(iwVector2d, iwVector2d2);
                rExtent3 = rExtent3.GetAbsoluteExpanded(1E-05, 1E-05);
                trimCache.FindUVNodes(rExtent3, list5);
                // The hash sets make each vertex use and edge use count once even when it sits in
                // several of the returned nodes.
                HashSet<IwVertexuse> hashSet = new HashSet<IwVertexuse>();
                HashSet<IwEdgeuse> hashSet2 = new HashSet<IwEdgeuse>();
                List<int> rList = new List<int>(100);
                List<int> rList2 = new List<int>(100);
                for (int j = 0; j < list5.Count; j++)
                {
                    int lNodeIndex = list5[j];
                    trimCache.GetVertexListOfNode(lNodeIndex, rList);
                    for (int k = 0; k < rList.Count; k++)
                    {
                        IwVertexListRef iwVertexListRef = trimCache.m_sVertexLists[rList[k]];
                        IwVertexuse pVU = iwVertexListRef.m_pVU;
                        IwVertex vertex = pVU.Vertex;
                        if (hashSet.Contains(pVU))
                        {
                            continue;
                        }

                        hashSet.Add(pVU);
                        IwVector3d iwVector3d2 = new IwVector3d(iwVertexListRef.m_vUVPoint);
                        // Drop radius is the larger of twice the curve tolerance and the length of
                        // the vertex's UV tolerance.
                        double num3 = Math.Max(m_dTolerance * 2.0, iwVertexListRef.m_vUVTol.Length());
                        curve.DropPoint(m_vInterval, iwVector3d2, null, num3, null, out var bDidConverge2, out var rdCurveParameter2, out var rdDeviation2);
                        if (bDidConverge2)
                        {
                            IwPointClass crPointClass2 = default(IwPointClass);
                            crPointClass2.PointClass = IwPointClassType.Vertex;
                            crPointClass2.ObjectUsed = vertex;
                            crPointClass2.Deviation = rdDeviation2;
                            InsertPointClass(crPointClass2, rdCurveParameter2, 1.7976931348623158E+307, out var _);
                        }
                    }
                }

                for (int m = 0; m < list5.Count; m++)
                {
                    int lNodeIndex2 = list5[m];
                    trimCache.GetCurveListOfNode(lNodeIndex2, rList2);
                    for (int n = 0; n < rList2.Count; n++)
                    {
                        IwEdgeuse pEU = trimCache.m_sCurveLists[rList2[n]].m_pEU as IwEdgeuse;
                        IwEdge edge2 = pEU?.Edge;
                        if (pEU == null || pEU.Edge == null || hashSet2.Contains(pEU))
                        {
                            continue;
                        }

                        hashSet2.Add(pEU);
                        IwCurve iwCurve = pEU.UVTrimCurve;
                        // An edge use without a UV trim curve gets one built and stored on it
                        // before intersecting.
                        if (iwCurve == null)
                        {
                            pEU.CreateUVTrimCurve(out var rdVOffset, out iwCurve);
                            pEU.SetUVTrimCurve(iwCurve, rdVOffset);
                        }

                        IwExtent1d naturalInterval2 = iwCurve.NaturalInterval;
                        double interCurveOn3dDistance = 1E-05;
                        // Here the intersection band is twice the curve tolerance and the 3D
                        // refinement distance is 1e-5, the reverse of the uncached route, which
                        // uses 1e-5 for the band and twice the edge tolerance for refinement.
                        curve.GlobalCurveIntersect(m_vInterval, iwCurve, naturalInterval2, m_dTolerance * 2.0,
                            rSolutions);
                        RefineCurveCurveIntersectionIn3d(surface, curve, m_vInterval, edge2.Curve, edge2.Interval,
                            interCurveOn3dDistance, m_bDo3DRefinement, rSolutions);
                        InsertCurveClassSolutions(this, rSolutions, edge2);
                    }
                }
            }
        }

        /// <summary>
        /// Turns matched classifications of this object and rOther into topology on both bodies.
        /// Each index where both middle classes are Edge, Face or Region is merged by MergeInterval
        /// on each side; with bMergeSingularities, every junction where both sides touch their body
        /// is then merged by MergePointClass. New faces, edges and vertices go to the optional
        /// output lists, which are cleared first.
        /// </summary>
        public void MergeClassifications(IwCurveClass rOther, bool bMergeSingularities, List<IwFace> pOptNewFaces,
            List<IwFace> pOptNewFacesOther, List<IwEdge> pOptNewEdges, List<IwEdge> pOptNewEdgesOther,
            List<IwVertex> pOptNewVertices, List<IwVertex> pOptNewVerticesOther)
        {
            pOptNewFaces?.Clear();

            pOptNewFacesOther?.Clear();

            pOptNewEdges?.Clear();

            pOptNewEdgesOther?.Clear();

            pOptNewVertices?.Clear();

            pOptNewVerticesOther?.Clear();

            List<IwFace> list = new List<IwFace>();
            List<IwFace> list2 = new List<IwFace>();
            List<IwEdge> list3 = new List<IwEdge>();
            List<IwEdge> list4 = new List<IwEdge>();
            List<IwVertex> list5 = new List<IwVertex>();
            List<IwVertex> list6 = new List<IwVertex>();
            bool flag = m_cpCurve.IsClosed(m_vInterval, m_dTolerance);
            for (int i = 0; i < Intervals.Count; i++)
            {
                IwCurveInterval iwCurveInterval = Intervals[i];
                IwCurveInterval iwCurveInterval2 = rOther.Intervals[i];
                IwPointClassType pointClass = iwCurveInterval.MidPointClass.PointClass;
                IwPointClassType pointClass2 = iwCurveInterval2.MidPointClass.PointClass;
                if (pointClass != IwPointClassType.Edge && pointClass != IwPointClassType.Face && pointClass != IwPointClassType.Region)
                {
                    continue;
                }

                if (pointClass2 == IwPointClassType.Edge || pointClass2 == IwPointClassType.Face || pointClass2 == IwPointClassType.Region)
                {
                    // MergeInterval clears the scratch lists on entry, so each AddRange carries
                    // only that call's new topology.
                    MergeInterval(i, list, list3, list5);
                    pOptNewFaces?.AddRange(list);
                    pOptNewEdges?.AddRange(list3);
                    pOptNewVertices?.AddRange(list5);
                    rOther.MergeInterval(i, list2, list4, list6);
                    pOptNewFacesOther?.AddRange(list2);
                    pOptNewEdgesOther?.AddRange(list4);
                    pOptNewVerticesOther?.AddRange(list6);
                    // On a closed curve the first piece's start is also the last piece's end;
                    // after piece 0 is merged its start class is copied to the last piece's end on
                    // both sides, so the seam junction agrees.
                    if (i == 0 & flag)
                    {
                        IwCurveInterval iwCurveInterval3 = Intervals[Intervals.Count - 1];
                        IwCurveInterval iwCurveInterval4 = rOther.Intervals[Intervals.Count - 1];
                        iwCurveInterval3.EndPointClass = iwCurveInterval.StartPointClass;
                        iwCurveInterval4.EndPointClass = iwCurveInterval2.StartPointClass;
                    }
                }
            }

            if (!bMergeSingularities || Intervals.Count == 0)
            {
                return;
            }

            // Junctions 0 to Count inclusive, so the end of the last piece is visited too. The
            // scratch lists are cleared here by the caller because MergePointClass only appends to
            // them.
            for (int j = 0; j <= Intervals.Count; j++)
            {
                double curveParameter = 0.0;
                IwPointClass iwPointClass = PointClassIndex(j, out curveParameter);
                IwPointClass iwPointClass2 = rOther.PointClassIndex(j, out curveParameter);
                IwPointClassType pointClass3 = iwPointClass.PointClass;
                IwPointClassType pointClass4 = iwPointClass2.PointClass;
                if ((pointClass3 == IwPointClassType.Edge || pointClass3 == IwPointClassType.Face || pointClass3 == IwPointClassType.Region || pointClass3 == IwPointClassType.Vertex) && (pointClass4 == IwPointClassType.Edge || pointClass4 == IwPointClassType.Face || pointClass4 == IwPointClassType.Region || pointClass4 == IwPointClassType.Vertex))
                {
                    list3.Clear();
                    list5.Clear();
                    MergePointClass(j, list3, list5);
                    pOptNewEdges?.AddRange(list3);
                    pOptNewVertices?.AddRange(list5);
                    list4.Clear();
                    list6.Clear();
                    rOther.MergePointClass(j, list4, list6);
                    pOptNewEdgesOther?.AddRange(list4);
                    pOptNewVerticesOther?.AddRange(list6);
                }
            }
        }

        /// <summary>
        /// Sets rPointClass to Face on pFace and fills its UV parameter and deviation from surface
        /// solutions for cr3DPoint within d3DTolerance plus the face tolerance. Each solution
        /// improving on the best so far overwrites UV and deviation and, when its UV lies outside
        /// the face's UV domain, grows that domain, which changes pFace itself. With no solution
        /// only type and face are set.
        /// </summary>
        public static void my_compute_face_point_class(IwVector3d cr3DPoint, IwFace pFace, double d3DTolerance,
            ref IwPointClass rPointClass)
        {
            IwSurface surface = pFace.Surface;
            IwAssert.NotNull(surface);
            rPointClass.PointClass = IwPointClassType.Face;
            rPointClass.ObjectUsed = pFace;
            using (ObjectPool.CheckoutList<IwSolution>(4, out var rSolutions))
            {
                surface.GlobalPointSolve(pFace.UVDomain, IwSolverOperationType.Intersect, cr3DPoint,
                    d3DTolerance + pFace.Tolerance, null, IwSolutionRequestedType.All, rSolutions);
                double num = 1.7976931348623158E+307;
                for (int i = 0; i < rSolutions.Count; i++)
                {
                    IwSolution iwSolution = rSolutions[i];
                    if (!(iwSolution.m_vStart.m_dSolutionValue < num))
                    {
                        continue;
                    }

                    num = iwSolution.m_vStart.m_dSolutionValue;
                    IwVector2d uv = new IwVector2d(iwSolution.m_vStart[0], iwSolution.m_vStart[1]);
                    if (!pFace.UVDomain.ContainsPoint2d(uv, 1E-10))
                    {
                        IwExtent2d uVDomain = pFace.UVDomain.GetWithAddedPoint(uv);
                        pFace.UVDomain = uVDomain;
                    }

                    rPointClass.SurfUVParameter = uv;
                    rPointClass.Deviation = num;
                }
            }
        }

        /// <summary>
        /// Builds topology for one piece on this object's body. Unknown end classes are filled
        /// first, both ends are merged into vertices by MergePointClass, and the middle becomes an
        /// edge: a wire edge in a Region, an existing edge reused, or a new edge cut into a Face,
        /// with edge and vertex tolerances raised to cover the curve. New topology goes to the
        /// optional lists, cleared on entry.
        /// </summary>
        public void MergeInterval(int lIntervalIndex, List<IwFace> pOptNewFaces, List<IwEdge> pOptNewEdges,
            List<IwVertex> pOptNewVertices)
        {
            pOptNewFaces?.Clear();
            pOptNewEdges?.Clear();
            pOptNewVertices?.Clear();
            IwCurveInterval iwCurveInterval = Intervals[lIntervalIndex];
            if (iwCurveInterval.MidPointClass.PointClass == IwPointClassType.Unknown)
            {
                return;
            }

            IwVector3d rPoint = default(IwVector3d);
            IwVector3d rPoint2 = default(IwVector3d);
            m_cpCurve.EvaluatePoint(iwCurveInterval.Interval.Min, out rPoint);
            m_cpCurve.EvaluatePoint(iwCurveInterval.Interval.Max, out rPoint2);
            // An unknown start on a Face piece is classified against that face at the start point,
            // with only a warning on failure, and the result is copied to the junction's other
            // stored copy. A Region piece simply hands its region to the end.
            if (iwCurveInterval.StartPointClass.PointClass == IwPointClassType.Unknown)
            {
                if (iwCurveInterval.MidPointClass.PointClass == IwPointClassType.Face)
                {
                    IwFace pFace = (IwFace)iwCurveInterval.MidPointClass.ObjectUsed;
                    try
                    {
                        my_compute_face_point_class(rPoint, pFace, m_dTolerance, ref iwCurveInterval.StartPointClass);
                    }
                    catch
                    {
                        IwAssert.Warning("Problem With Curve Classification Attempting Fix");
                    }

                    SetPointClassMate(lIntervalIndex, iwCurveInterval.StartPointClass);
                }
                else if (iwCurveInterval.MidPointClass.PointClass == IwPointClassType.Region)
                {
                    iwCurveInterval.StartPointClass = iwCurveInterval.MidPointClass;
                    SetPointClassMate(lIntervalIndex, iwCurveInterval.StartPointClass);
                }
            }

            if (iwCurveInterval.EndPointClass.PointClass == IwPointClassType.Unknown)
            {
                if (iwCurveInterval.MidPointClass.PointClass == IwPointClassType.Face)
                {
                    IwFace pFace2 = (IwFace)iwCurveInterval.MidPointClass.ObjectUsed;
                    try
                    {
                        my_compute_face_point_class(rPoint2, pFace2, m_dTolerance, ref iwCurveInterval.EndPointClass);
                    }
                    catch
                    {
                        IwAssert.Warning("Problem With Curve Classification Attempting Fix");
                    }

                    // The filled end class is also written to the start of the next piece; for the
                    // last piece this rewrites its own end.
                    SetPointClass(lIntervalIndex + 1, iwCurveInterval.EndPointClass);
                }
                else if (iwCurveInterval.MidPointClass.PointClass == IwPointClassType.Region)
                {
                    iwCurveInterval.EndPointClass = iwCurveInterval.MidPointClass;
                    SetPointClassMate(lIntervalIndex + 1, iwCurveInterval.EndPointClass);
                }
            }

            bool flag = false;
            // A piece whose ends meet and which is closed gets one merged vertex, copied to its
            // end junction; if it is also shorter than the tolerance there is no edge to build.
            // Otherwise both ends are merged separately.
            if (rPoint.DistanceBetween(rPoint2) < m_dTolerance && m_cpCurve.IsClosed(iwCurveInterval.Interval, m_dTolerance))
            {
                flag = true;
                MergePointClass(lIntervalIndex, pOptNewEdges, pOptNewVertices);
                IwPointClass pointClass = PointClassIndex(lIntervalIndex, out var lastCurveParameter);
                UpdatePointClass(lIntervalIndex + 1, pointClass);
                if (m_cpCurve.ApproximateLength(iwCurveInterval.Interval, 10) < m_dTolerance)
                {
                    return;
                }
            }
            else
            {
                MergePointClass(lIntervalIndex, pOptNewEdges, pOptNewVertices);
                MergePointClass(lIntervalIndex + 1, pOptNewEdges, pOptNewVertices);
            }

            // After merging, both end classes are expected to name vertices. The same vertex at
            // both ends of a piece that is not closed means there is nothing to span, so no edge
            // is made.
            IwVertex iwVertex = (IwVertex)iwCurveInterval.StartPointClass.ObjectUsed;
            IwVertex iwVertex2 = (IwVertex)iwCurveInterval.EndPointClass.ObjectUsed;
            if (iwVertex == iwVertex2 && !flag)
            {
                return;
            }

            if (iwVertex == null)
            {
                IwAssert.Fails();
                return;
            }

            IwBrep brep = iwVertex.Brep;
            // Region middle: a trimmed copy of the curve becomes a wire edge between the two
            // vertices, with tolerance at least the body's, and the middle class now names that
            // edge.
            if (iwCurveInterval.MidPointClass.PointClass == IwPointClassType.Region)
            {
                m_cpCurve.Copy(out IwCurve rCopy);
                rCopy.Trim(ref iwCurveInterval.Interval);
                IwRegion iwRegion = (IwRegion)iwCurveInterval.MidPointClass.ObjectUsed;
                brep.MakeWireEdge(iwRegion, iwVertex, iwVertex2, rCopy, iwCurveInterval.Interval,
                    IwOrientationType.SameOrientation, out var rEdge);
                if (rEdge != null && pOptNewEdges != null)
                {
                    pOptNewEdges.Add(rEdge);
                }

                double num = Math.Max(brep.Tolerance, m_dTolerance);
                rEdge.Tolerance = num;
                iwCurveInterval.MidPointClass.ObjectUsed = rEdge;
                iwCurveInterval.MidPointClass.PointClass = IwPointClassType.Edge;
                return;
            }
            else if (iwCurveInterval.MidPointClass.PointClass == IwPointClassType.Face)
            {
                // Face middle: first look for an existing edge joining the same two vertices that
                // runs within 10 times the sum of edge and curve tolerance of the piece and bounds
                // this face. Example: tolerances 0.001 and 0.002 give 0.03.
                List<IwEdge> list = new List<IwEdge>();
                iwVertex.GetEdges(list);
                IwFace iwFace = (IwFace)iwCurveInterval.MidPointClass.ObjectUsed;
                for (int i = 0; i < list.Count; i++)
                {
                    IwEdge iwEdge = list[i];
                    IwVertex otherVertex = iwEdge.GetOtherVertex(iwVertex);
                    if (otherVertex != iwVertex2)
                    {
                        continue;
                    }

                    double num2 = iwEdge.Interval.Min;
                    double num3 = iwEdge.Interval.Max;
                    // When the edge starts at the piece's end vertex, its parameter range is
                    // swapped so it runs in the piece's start-to-end direction.
                    if (iwEdge.Vertex == iwVertex2)
                    {
                        double num4 = num3;
                        num3 = num2;
                        num2 = num4;
                    }

                    double dMaxDistance;
                    double num5 = 10.0 * (iwEdge.Tolerance + m_dTolerance);
                    // A first distance measurement with argument 20 is confirmed by a second call
                    // with argument 0 before the edge is accepted; an edge that does not bound
                    // this face is rejected by forcing its distance very large.
                    m_cpCurve.CurveMaxDistanceBetween(iwCurveInterval.Interval, iwEdge.Curve, num2, num3, 20,
                        num5, out dMaxDistance);
                    if (dMaxDistance < num5)
                    {
                        m_cpCurve.CurveMaxDistanceBetween(iwCurveInterval.Interval, iwEdge.Curve, num2, num3, 0,
                            num5, out dMaxDistance);
                        List<IwFace> list2 = new List<IwFace>();
                        iwEdge.GetFaces(list2);
                        if (!list2.Contains(iwFace))
                        {
                            dMaxDistance = 1.7976931348623158E+307;
                        }
                    }

                    // A matching edge is reused: the middle class names it, its tolerance grows to
                    // the measured distance if needed, and both its vertices refresh their
                    // tolerances.
                    if (dMaxDistance < num5)
                    {
                        iwCurveInterval.MidPointClass.PointClass = IwPointClassType.Edge;
                        iwCurveInterval.MidPointClass.ObjectUsed = iwEdge;
                        double num6 = Math.Max(iwEdge.Tolerance, dMaxDistance);
                        iwEdge.Tolerance = num6;
                        IwVertex vertex = iwEdge.Vertex;
                        vertex.UpdateTolerance();
                        iwEdge.GetOtherVertex(vertex).UpdateTolerance();
                        break;
                    }
                }
            }

            // Edge middle, existing or just found: the piece is compared with the edge, whose
            // tolerance is set from the distance found and never left below this curve's
            // tolerance.
            if (iwCurveInterval.MidPointClass.PointClass != IwPointClassType.Face)
            {
                if (iwCurveInterval.MidPointClass.PointClass != IwPointClassType.Edge)
                {
                    return;
                }

                IwEdge iwEdge2 = (IwEdge)iwCurveInterval.MidPointClass.ObjectUsed;
                IwCurve curve = iwEdge2.Curve;
                double min = iwEdge2.Interval.Min;
                double num7 = iwEdge2.Interval.Max;
                Span<IwVector3d> span = stackalloc IwVector3d[4];
                Span<IwVector3d> span2 = stackalloc IwVector3d[4];
                IwCurve iwCurve = m_cpCurve;
                // For a planar iso curve the underlying iso curve is measured instead.
                if (m_cpCurve is IwPlanarIsoCurve iwPlanarIsoCurve)
                {
                    iwCurve = iwPlanarIsoCurve.IsoCurve;
                }

                // The tangent at the piece's middle is compared with the edge tangent at its
                // dropped point; a negative dot product means they run opposite ways, so the edge
                // range is swapped before measuring.
                iwCurve.Evaluate(iwCurveInterval.Interval.Evaluate(0.5), 1, true, span);
                curve.DropPoint(iwEdge2.Interval, span[0], null, m_dTolerance * 10.0,
                    null, out var bDidConverge, out var rdCurveParameter, out var _);
                if (bDidConverge)
                {
                    curve.Evaluate(rdCurveParameter, 1, true, span2);
                    if (span[1].Dot(span2[1]) < 0.0)
                    {
                        double num8 = num7;
                        num7 = min;
                        min = num8;
                    }

                    iwCurve.CurveMaxDistanceBetween(iwCurveInterval.Interval, curve, min, num7, 20, null, out var dMaxDistance2);
                    // When the first estimate exceeds half the edge tolerance, the second
                    // measurement sets the edge tolerance outright, which can lower as well as
                    // raise it before the floor below applies.
                    if (dMaxDistance2 > iwEdge2.Tolerance / 2.0)
                    {
                        iwCurve.CurveMaxDistanceBetween(iwCurveInterval.Interval, curve, min, num7, 0, null, out dMaxDistance2);
                        iwEdge2.Tolerance = dMaxDistance2;
                    }
                }

                if (m_dTolerance > iwEdge2.Tolerance)
                {
                    iwEdge2.Tolerance = m_dTolerance;
                }

                IwVertex vertex2 = iwEdge2.Vertex;
                vertex2.UpdateTolerance();
                iwEdge2.GetOtherVertex(vertex2).UpdateTolerance();
                return;
            }

            // Face middle with no reusable edge: trimmed copies of the 3D curve, or of its iso
            // curve, and of the UV curve when present become a new edge cut into the face.
            IwCurve iwCurve2 = null;
            IwCurve iwCurve3 = null;
            if (m_cpCurve is IwPlanarIsoCurve iwPlanarIsoCurve2)
            {
                iwPlanarIsoCurve2.IsoCurve.Copy(out iwCurve3);
            }
            else
            {
                m_cpCurve.Copy(out iwCurve3);
            }

            iwCurve3.Trim(ref iwCurveInterval.Interval);
            if (m_curveUV != null)
            {
                m_curveUV.Copy(out iwCurve2);
                iwCurve2.Trim(ref iwCurveInterval.Interval);
            }

            IwFace iwFace2 = (IwFace)iwCurveInterval.MidPointClass.ObjectUsed;
            IwBrep brep2 = iwFace2.Brep;
            // Edge tolerance starts at the larger of face and curve tolerance. If the UV curve
            // mapped onto the surface strays from the 3D curve by more than three quarters of it,
            // the confirmed distance times 1.25 is used. Example: start 0.01 and distance 0.009
            // give 0.01125.
            double val = Math.Max(iwFace2.Tolerance, m_dTolerance);
            if (m_curveUV != null)
            {
                IwSurface surface = iwFace2.Surface;
                IwCrvOnSurf iwCrvOnSurf = new IwCrvOnSurf(iwCurve2, surface);
                iwCurve3.CurveMaxDistanceBetween(iwCurveInterval.Interval, iwCrvOnSurf, iwCrvOnSurf.NaturalInterval.Min, iwCrvOnSurf.NaturalInterval.Max, 20, null, out var dMaxDistance3);
                if (dMaxDistance3 > val - val / 4.0)
                {
                    iwCurve3.CurveMaxDistanceBetween(iwCurveInterval.Interval, iwCrvOnSurf, iwCrvOnSurf.NaturalInterval.Min, iwCrvOnSurf.NaturalInterval.Max, 0, null, out dMaxDistance3);
                    if (dMaxDistance3 > val - val / 4.0)
                    {
                        val = dMaxDistance3 * 1.25;
                    }
                }
            }

            double vStart = iwCurveInterval.Interval.Min;
            double vStart2 = iwCurveInterval.Interval.Max;
            IwOrientationType orientationType = IwOrientationType.OppositeOrientation;
            // The vertex uses where the new edge attaches come from sector searches at each end,
            // the start looking along the curve and the end looking back into the piece.
            iwFace2.FindVertexSector(iwVertex, iwCurve3, iwCurve2, vStart, IwOrientationType.SameOrientation,
                brep2.Tolerance, false, out var pVUFound, out var _);
            iwFace2.FindVertexSector(iwVertex2, iwCurve3, iwCurve2, vStart2, orientationType, brep2.Tolerance,
                false, out var pVUFound2, out var _);
            // If either is missing on this face, faces shared by both vertices are tried; the
            // search stops at the first face where both ends are found, and no edge is made if
            // none works.
            if (pVUFound == null || pVUFound2 == null)
            {
                List<IwFace> list3 = new List<IwFace>();
                List<IwFace> list4 = new List<IwFace>();
                iwVertex2.GetFaces(list3);
                iwVertex.GetFaces(list4);
                for (int j = 0; j < list4.Count; j++)
                {
                    IwFace iwFace3 = list4[j];
                    for (int k = 0; k < list3.Count; k++)
                    {
                        IwFace iwFace4 = list3[k];
                        if (iwFace3 != iwFace4)
                        {
                            continue;
                        }

                        iwFace3.FindVertexSector(iwVertex, iwCurve3, iwCurve2, vStart,
                            IwOrientationType.SameOrientation, brep2.Tolerance, false,
                            out pVUFound, out var _);
                        iwFace3.FindVertexSector(iwVertex2, iwCurve3, iwCurve2, vStart2, orientationType,
                            brep2.Tolerance, false, out pVUFound2, out var _);
                        if (pVUFound != null && pVUFound2 != null)
                        {
                            break;
                        }
                    }

                    if (pVUFound != null && pVUFound2 != null)
                    {
                        break;
                    }
                }

                if (pVUFound == null || pVUFound2 == null)
                {
                    IwAssert.Fails();
                }
            }

            if (pVUFound == null || pVUFound2 == null)
            {
                return;
            }

            IwAssert.NotNull(pVUFound);
            IwAssert.NotNull(pVUFound2);
            // MakeEdgeInFaceWithVU may split the face. When it returns a new face, every piece of
            // this object is reclassified against it with iwFace2 as the old face, so pieces now
            // lying on the new face are updated.
            brep2.MakeEdgeInFaceWithVU(iwFace2, pVUFound, pVUFound2, iwCurve3, iwCurve2, iwCurveInterval.Interval,
                IwOrientationType.SameOrientation, val, false, out var rEdge2, out var _, out var rFace);
            if (rFace != null && pOptNewFaces != null)
            {
                pOptNewFaces.Add(rFace);
            }

            if (rEdge2 != null && pOptNewEdges != null)
            {
                pOptNewEdges.Add(rEdge2);
            }

            rEdge2.Tolerance = val;
            iwCurveInterval.MidPointClass.ObjectUsed = rEdge2;
            iwCurveInterval.MidPointClass.PointClass = IwPointClassType.Edge;
            if (rFace != null)
            {
                for (int l = 0; l < Intervals.Count; l++)
                {
                    ClassifyFaceInterval(l, bDoPointClassify: true, rFace, iwFace2);
                }
            }

            IwVertex vertex3 = rEdge2.Vertex;
            vertex3.UpdateTolerance();
            rEdge2.GetOtherVertex(vertex3).UpdateTolerance();
        }

        /// <summary>
        /// Turns junction lPointClassIndex into body topology through IwPointClass.Merge at the
        /// curve point there and writes the result to both stored copies of the junction. When
        /// Merge reports exactly two new edges, an edge was split, and every reference in this
        /// object to the edge held before merging is redirected to the half that covers it.
        /// </summary>
        public void MergePointClass(int lPointClassIndex, List<IwEdge> pOptNewEdges, List<IwVertex> pOptNewVertices)
        {
            IwPointClass iwPointClass = PointClassIndex(lPointClassIndex, out var lastCurveParameter);
            IwAssert.NotNull(iwPointClass);
            IwVector3d rPoint = default(IwVector3d);
            m_cpCurve.EvaluatePoint(lastCurveParameter, out rPoint);
            List<IwEdge> list = new List<IwEdge>();
            IwEdge iwEdge = null;
            if (iwPointClass.PointClass == IwPointClassType.Edge)
            {
                iwEdge = (IwEdge)iwPointClass.ObjectUsed;
            }

            iwPointClass.Merge(rPoint, m_dTolerance, list, pOptNewVertices);
            if (pOptNewEdges != null)
            {
                pOptNewEdges.AddRange(list);
            }

            UpdatePointClass(lPointClassIndex, iwPointClass);
            if (list.Count != 2)
            {
                return;
            }

            IwEdge iwEdge2 = list[0];
            IwEdge iwEdge3 = list[1];
            for (int i = 0; i < Intervals.Count; i++)
            {
                IwCurveInterval iwCurveInterval = Intervals[i];
                // Start and end classes pick the half whose parameter range contains their stored
                // edge parameter within 1e-10; a parameter in neither trips the assertion.
                if (iwCurveInterval.StartPointClass.ObjectUsed == iwEdge)
                {
                    double crvParameter = iwCurveInterval.StartPointClass.CrvParameter;
                    if (iwEdge2.Interval.ContainsValue(crvParameter, 1E-10))
                    {
                        iwCurveInterval.StartPointClass.ObjectUsed = iwEdge2;
                    }
                    else if (iwEdge3.Interval.ContainsValue(crvParameter, 1E-10))
                    {
                        iwCurveInterval.StartPointClass.ObjectUsed = iwEdge3;
                    }
                    else
                    {
                        IwAssert.Fails();
                    }
                }

                if (iwCurveInterval.EndPointClass.ObjectUsed == iwEdge)
                {
                    double crvParameter2 = iwCurveInterval.EndPointClass.CrvParameter;
                    if (iwEdge2.Interval.ContainsValue(crvParameter2, 1E-10))
                    {
                        iwCurveInterval.EndPointClass.ObjectUsed = iwEdge2;
                    }
                    else if (iwEdge3.Interval.ContainsValue(crvParameter2, 1E-10))
                    {
                        iwCurveInterval.EndPointClass.ObjectUsed = iwEdge3;
                    }
                    else
                    {
                        IwAssert.Fails();
                    }
                }

                if (iwCurveInterval.MidPointClass.ObjectUsed != iwEdge)
                {
                    continue;
                }

                // Middle classes drop the piece's midpoint onto each half, widening the drop
                // tolerance by factors 1, 2, 4 up to 64, seven tries. The first half wins at once
                // with deviation below a hundredth of the curve tolerance, 0.0001 for tolerance
                // 0.01; otherwise, once the second half converges, the lower deviation wins.
                IwCurve curve = Curve;
                IwVector3d rPoint2 = default(IwVector3d);
                curve.EvaluatePoint(iwCurveInterval.Interval.Evaluate(0.5), out rPoint2);
                IwCurve curve2 = iwEdge2.Curve;
                IwAssert.NotNull(curve2);
                for (double num = 1.0; num < 100.0; num *= 2.0)
                {
                    curve2.DropPoint(iwEdge2.Interval, rPoint2, null, num * (iwEdge2.Tolerance + m_dTolerance), null,
                        out var bDidConverge, out var rdCurveParameter, out var rdDeviation);
                    if (bDidConverge && rdDeviation < m_dTolerance / 100.0)
                    {
                        iwCurveInterval.MidPointClass.ObjectUsed = iwEdge2;
                        break;
                    }

                    iwEdge3.Curve.DropPoint(iwEdge3.Interval, rPoint2, null, num * (iwEdge3.Tolerance + m_dTolerance),
                        null, out var bDidConverge2, out var rdCurveParameter2, out var rdDeviation2);
                    if (!bDidConverge2)
                    {
                        continue;
                    }

                    if (bDidConverge && rdDeviation < rdDeviation2)
                    {
                        iwCurveInterval.MidPointClass.ObjectUsed = iwEdge2;
                        break;
                    }

                    iwCurveInterval.MidPointClass.ObjectUsed = iwEdge3;
                    break;
                }
            }
        }

        /// <summary>
        /// Runs MergeInterval on every piece of this object alone. A piece whose merge throws is
        /// skipped and contributes nothing to the output lists, and the loop carries on with the
        /// next piece.
        /// </summary>
        public void MergeIntervals(List<IwFace> pOptNewFaces, List<IwEdge> pOptNewEdges, List<IwVertex> pOptNewVertices = null)
        {
            pOptNewFaces?.Clear();

            pOptNewEdges?.Clear();

            pOptNewVertices?.Clear();

            List<IwFace> list = new List<IwFace>();
            List<IwEdge> list2 = new List<IwEdge>();
            List<IwVertex> list3 = new List<IwVertex>();
            for (int i = 0; i < Intervals.Count; i++)
            {
                try
                {
                    MergeInterval(i, list, list2, list3);
                }
                catch
                {
                    continue;
                }

                pOptNewFaces?.AddRange(list);
                pOptNewEdges?.AddRange(list2);
                pOptNewVertices?.AddRange(list3);
            }
        }

        /// <summary>
        /// Writes the same class into both stored copies of the junction: the start of piece k and
        /// the end of piece k-1, or the last piece's end for index 0 on a closed curve.
        /// </summary>
        public void UpdatePointClass(int lPointClassIndex, IwPointClass rNewValues)
        {
            SetPointClass(lPointClassIndex, rNewValues);
            SetPointClassMate(lPointClassIndex, rNewValues);
        }

        /// <summary>
        /// Tests whether the curve, leaving one end of a piece, goes into pCurrFace. Edge ends are
        /// checked by EdgeCurveOnClassify at the stored edge parameter, vertex ends by
        /// FindVertexSector, where finding a vertex use means inside. The start looks along the
        /// curve and the end against it; other class types leave bDidClassify false.
        /// </summary>
        public void ClassifyFaceIntervalEnd(IwFace pCurrFace, IwCurveInterval rCurveInterval, bool bStartOfInterval,
            out bool bDidClassify, out IwVertexuse pVUFound, out IwEdgeuse pEUFound, out bool bInsideFace,
            out bool bPossibleProblem)
        {
            bDidClassify = false;
            bInsideFace = false;
            pVUFound = null;
            pEUFound = null;
            bPossibleProblem = false;
            if (bStartOfInterval)
            {
                switch (rCurveInterval.StartPointClass.PointClass)
                {
                    case IwPointClassType.Edge:
                        {
                            bDidClassify = true;
                            IwEdge iwEdge = (IwEdge)rCurveInterval.StartPointClass.ObjectUsed;
                            IwAssert.NotNull(iwEdge);
                            double parameter = rCurveInterval.StartPointClass.CrvParameter;
                            pCurrFace.EdgeCurveOnClassify(iwEdge, parameter, m_cpCurve, rCurveInterval.Interval,
                                IwOrientationType.SameOrientation, m_dTolerance, out bInsideFace, out pEUFound,
                                out bPossibleProblem);
                            break;
                        }
                    case IwPointClassType.Vertex:
                        {
                            bDidClassify = true;
                            IwVertex iwVertex = (IwVertex)rCurveInterval.StartPointClass.ObjectUsed;
                            IwAssert.NotNull(iwVertex);
                            pCurrFace.FindVertexSector(iwVertex, m_cpCurve, CurveUV, rCurveInterval.Interval.Min,
                                IwOrientationType.SameOrientation, m_dTolerance, true,
                                out pVUFound, out bPossibleProblem);
                            if (pVUFound != null)
                            {
                                bInsideFace = true;
                            }
                            else
                            {
                                bInsideFace = false;
                            }

                            break;
                        }
                }
            }
            else
            {
                switch (rCurveInterval.EndPointClass.PointClass)
                {
                    case IwPointClassType.Edge:
                        {
                            bDidClassify = true;
                            IwEdge iwEdge2 = (IwEdge)rCurveInterval.EndPointClass.ObjectUsed;
                            IwAssert.NotNull(iwEdge2);
                            double parameter2 = rCurveInterval.EndPointClass.CrvParameter;
                            pCurrFace.EdgeCurveOnClassify(iwEdge2, parameter2, m_cpCurve, rCurveInterval.Interval,
                                IwOrientationType.OppositeOrientation, m_dTolerance, out bInsideFace, out pEUFound,
                                out bPossibleProblem);
                            break;
                        }
                    case IwPointClassType.Vertex:
                        {
                            bDidClassify = true;
                            IwVertex iwVertex2 = (IwVertex)rCurveInterval.EndPointClass.ObjectUsed;
                            IwAssert.NotNull(iwVertex2);
                            pCurrFace.FindVertexSector(iwVertex2, m_cpCurve, CurveUV, rCurveInterval.Interval.Max,
                                IwOrientationType.OppositeOrientation, m_dTolerance, true,
                                out pVUFound, out bPossibleProblem);
                            if (pVUFound != null)
                            {
                                bInsideFace = true;
                            }
                            else
                            {
                                bInsideFace = false;
                            }

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Overload with projection turned off.
        /// </summary>
        public void ClassifyFaceInterval(int lIntervalIndex, bool bDoPointClassify, IwFace pFaceToClassify, IwFace pOldFace)
        {
            ClassifyFaceInterval(lIntervalIndex, bDoPointClassify, bUseProjection: false, pFaceToClassify, pOldFace);
        }

        /// <summary>
        /// Gives a piece a Face middle class from pFaceToClassify, trying each subface of a
        /// composite face. It acts only on Unknown pieces, or, when pOldFace is given, on Face
        /// pieces lying on pOldFace. End tests come first, and a sample point is classified only
        /// when neither end answered. The first subface that claims the piece wins, and Face-type
        /// end classes are pointed at it too.
        /// </summary>
        public void ClassifyFaceInterval(int lIntervalIndex, bool bDoPointClassify, bool bUseProjection, IwFace pFaceToClassify,
            IwFace pOldFace)
        {
            IwCurveInterval iwCurveInterval = Intervals[lIntervalIndex];
            if ((iwCurveInterval.MidPointClass.PointClass == IwPointClassType.Face && pOldFace != null) ||
                iwCurveInterval.MidPointClass.PointClass == IwPointClassType.Unknown)
            {
                if (pOldFace != null)
                {
                    IwFace iwFace = iwCurveInterval.MidPointClass.ObjectUsed as IwFace;
                    if (iwFace != null && iwFace != pOldFace)
                    {
                        return;
                    }
                }

                List<IwFace> faces = new List<IwFace>();
                if (pFaceToClassify is IwCFace iwCFace)
                {
                    iwCFace.GetFaces(faces);
                }
                else
                {
                    faces.Add(pFaceToClassify);
                }

                for (int i = 0; i < faces.Count; i++)
                {
                    IwFace iwFace2 = faces[i];
                    bool bDidClassify = false;
                    bool bDidClassify2 = false;
                    bool bInsideFace = false;
                    bool bInsideFace2 = false;
                    bool bPossibleProblem = false;
                    bool bPossibleProblem2 = false;
                    ClassifyFaceIntervalEnd(iwFace2, iwCurveInterval, bStartOfInterval: true, out bDidClassify,
                        out var _, out var _, out bInsideFace, out bPossibleProblem);
                    ClassifyFaceIntervalEnd(iwFace2, iwCurveInterval, bStartOfInterval: false, out bDidClassify2,
                        out var _, out var _, out bInsideFace2, out bPossibleProblem2);
                    // A possible problem at the end: agreeing end answers make the sample point
                    // unnecessary. Otherwise, unless rayfire, a piece shorter than ten tolerances
                    // copies the answer of whichever end did classify, while a longer piece
                    // discards both end answers and forces a sample point.
                    if (bPossibleProblem2)
                    {
                        if (bDidClassify && bDidClassify2 && bInsideFace == bInsideFace2)
                        {
                            bDoPointClassify = false;
                        }
                        else if (!IsRayfire)
                        {
                            if (m_cpCurve.ApproximateLength(iwCurveInterval.Interval, 5) < 10.0 * m_dTolerance)
                            {
                                bDoPointClassify = false;
                                if (bDidClassify && !bDidClassify2)
                                {
                                    bInsideFace2 = bInsideFace;
                                    bDidClassify2 = true;
                                }

                                if (bDidClassify2 && !bDidClassify)
                                {
                                    bInsideFace = bInsideFace2;
                                    bDidClassify = true;
                                }
                            }
                            else
                            {
                                bDidClassify = false;
                                bDidClassify2 = false;
                                bDoPointClassify = true;
                            }
                        }
                    }

                    if (bDoPointClassify && !bDidClassify && !bDidClassify2 && !IsRayfire)
                    {
                        iwCurveInterval.MidPointClass.SetIsOnClosedSeam(m_bIsClosedSeamCurve);
                        // The sample is taken at 0.4895 of the way through the piece rather than
                        // exactly at its middle.
                        double arg = iwCurveInterval.Interval.Evaluate(0.4895);
                        // With a UV curve the sample is classified in the face's parameter space;
                        // otherwise in 3D, where an exception from the classifier is swallowed.
                        if (CurveUV != null)
                        {
                            CurveUV.EvaluatePoint(arg, out IwVector3d rPoint);
                            IwVector2d uv = new IwVector2d(rPoint.x, rPoint.y);
                            iwFace2.PointClassify(uv, bCheckExtent2d: false, bCascadeUpwardForRegion: true,
                                ref iwCurveInterval.MidPointClass);
                        }
                        else
                        {
                            m_cpCurve.EvaluatePoint(arg, out IwVector3d rPoint2);
                            try
                            {
                                iwFace2.Point3DClassify(rPoint2, m_dTolerance, false,
                                    bUseProjection, ref iwCurveInterval.MidPointClass);
                            }
                            catch
                            {
                            }
                        }

                        if (iwCurveInterval.MidPointClass.PointClass == IwPointClassType.Face)
                        {
                            if (iwCurveInterval.StartPointClass.PointClass == IwPointClassType.Face)
                            {
                                iwCurveInterval.StartPointClass.ObjectUsed = iwCurveInterval.MidPointClass.ObjectUsed;
                            }

                            if (iwCurveInterval.EndPointClass.PointClass == IwPointClassType.Face)
                            {
                                iwCurveInterval.EndPointClass.ObjectUsed = iwCurveInterval.MidPointClass.ObjectUsed;
                            }

                            return;
                        }
                    }

                    if (bDidClassify)
                    {
                        // Conflicting end answers: when only one end reports a possible problem,
                        // the other end's answer is copied; otherwise the end with the smaller
                        // deviation decides, so a start deviation above the end deviation lets the
                        // end win.
                        if (bDidClassify2 && bInsideFace != bInsideFace2)
                        {
                            if (bPossibleProblem && !bPossibleProblem2)
                            {
                                bInsideFace = bInsideFace2;
                            }
                            else if (bPossibleProblem2 && !bPossibleProblem)
                            {
                                bInsideFace2 = bInsideFace;
                            }

                            if (iwCurveInterval.StartPointClass.Deviation > iwCurveInterval.EndPointClass.Deviation)
                            {
                                bInsideFace = bInsideFace2;
                            }
                            else
                            {
                                bInsideFace2 = bInsideFace;
                            }

                            if (bInsideFace)
                            {
                                iwCurveInterval.MidPointClass.PointClass = IwPointClassType.Face;
                                iwCurveInterval.MidPointClass.ObjectUsed = iwFace2;
                                if (iwCurveInterval.StartPointClass.PointClass == IwPointClassType.Face)
                                {
                                    iwCurveInterval.StartPointClass.ObjectUsed = iwCurveInterval.MidPointClass.ObjectUsed;
                                }

                                if (iwCurveInterval.EndPointClass.PointClass == IwPointClassType.Face)
                                {
                                    iwCurveInterval.EndPointClass.ObjectUsed = iwCurveInterval.MidPointClass.ObjectUsed;
                                }

                                return;
                            }
                        }
                        else if (bInsideFace)
                        {
                            iwCurveInterval.MidPointClass.PointClass = IwPointClassType.Face;
                            iwCurveInterval.MidPointClass.ObjectUsed = iwFace2;
                            if (iwCurveInterval.StartPointClass.PointClass == IwPointClassType.Face)
                            {
                                iwCurveInterval.StartPointClass.ObjectUsed = iwCurveInterval.MidPointClass.ObjectUsed;
                            }

                            if (iwCurveInterval.EndPointClass.PointClass == IwPointClassType.Face)
                            {
                                iwCurveInterval.EndPointClass.ObjectUsed = iwCurveInterval.MidPointClass.ObjectUsed;
                            }

                            return;
                        }
                    }
                    else if (bDidClassify2 && bInsideFace2)
                    {
                        iwCurveInterval.MidPointClass.PointClass = IwPointClassType.Face;
                        iwCurveInterval.MidPointClass.ObjectUsed = iwFace2;
                        if (iwCurveInterval.StartPointClass.PointClass == IwPointClassType.Face)
                        {
                            iwCurveInterval.StartPointClass.ObjectUsed = iwCurveInterval.MidPointClass.ObjectUsed;
                        }

                        if (iwCurveInterval.EndPointClass.PointClass == IwPointClassType.Face)
                        {
                            iwCurveInterval.EndPointClass.ObjectUsed = iwCurveInterval.MidPointClass.ObjectUsed;
                        }

                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Junction k, for k from 0 to Count, is the start class of piece k, or the last piece's
        /// end class when k equals Count, returned with its curve parameter. Example with pieces
        /// 0-1 and 1-3: index 1 gives piece 1's start at 1, index 2 gives piece 1's end at 3. An
        /// empty list throws here.
        /// </summary>
        public IwPointClass PointClassIndex(int lPointClassIndex, out double rdCurveParameter)
        {
            IwAssert.IsTrue(lPointClassIndex <= Intervals.Count);
            if (lPointClassIndex == Intervals.Count)
            {
                IwCurveInterval iwCurveInterval2 = Intervals[Intervals.Count - 1];
                rdCurveParameter = iwCurveInterval2.Interval.Max;
                return iwCurveInterval2.EndPointClass;
            }

            IwCurveInterval iwCurveInterval = Intervals[lPointClassIndex];
            rdCurveParameter = iwCurveInterval.Interval.Min;
            return iwCurveInterval.StartPointClass;
        }

        /// <summary>
        /// Writes only the primary copy of a junction, piece k's start or the last piece's end when
        /// k equals Count; indices above Count are ignored.
        /// </summary>
        public void SetPointClass(int lPointClassIndex, IwPointClass newPointClass)
        {
            if (lPointClassIndex > Intervals.Count)
            {
                return;
            }

            if (lPointClassIndex == Intervals.Count)
            {
                IwCurveInterval iwCurveInterval2 = Intervals[Intervals.Count - 1];
                iwCurveInterval2.EndPointClass = newPointClass;
            }
            else
            {
                IwCurveInterval iwCurveInterval = Intervals[lPointClassIndex];
                iwCurveInterval.StartPointClass = newPointClass;
            }
        }

        /// <summary>
        /// Looks up the class at a curve parameter: the middle class inside a piece, the start or
        /// end class at a junction. An Outside result leaves rPointClass as passed in.
        /// </summary>
        public void FindPointClass(double dParameter, double d3DTolerance, ref IwPointClass rPointClass)
        {
            FindInterval(dParameter, 1.7976931348623158E+307, d3DTolerance, out var lFoundInterval, out var _,
                out var ePositionInIntervel);
            IwCurveInterval iwCurveInterval = Intervals[lFoundInterval];
            if (ePositionInIntervel == IwIntervalPosition.Inside)
            {
                rPointClass = iwCurveInterval.MidPointClass;
            }
            else if (ePositionInIntervel == IwIntervalPosition.Start)
            {
                rPointClass = iwCurveInterval.StartPointClass;
            }
            else if (ePositionInIntervel == IwIntervalPosition.End)
            {
                rPointClass = iwCurveInterval.EndPointClass;
            }
        }

        /// <summary>
        /// Returns the second stored copy of junction k, the end of piece k-1. At k equal to 0 a
        /// closed curve wraps to the last piece's end, while an open curve sets fails and returns a
        /// default class. At k equal to Count, fails is set yet the last piece's end is still
        /// returned.
        /// </summary>
        public IwPointClass PointClassMate(int lPointClassIndex, out bool fails)
        {
            fails = false;
            IwAssert.IsTrue(lPointClassIndex <= Intervals.Count);
            if (lPointClassIndex == Intervals.Count || lPointClassIndex == 0)
            {
                if (m_cpCurve.IsClosed(m_vInterval, m_dTolerance) && lPointClassIndex == 0)
                {
                    return Intervals[Intervals.Count - 1].EndPointClass;
                }

                fails = true;
                if (lPointClassIndex == 0)
                {
                    return default(IwPointClass);
                }
            }

            return Intervals[lPointClassIndex - 1].EndPointClass;
        }

        /// <summary>
        /// Writes the second stored copy: piece k-1's end, or the last piece's end for k equal to 0
        /// on a closed curve. k equal to Count, and k equal to 0 on an open curve, change nothing.
        /// </summary>
        public void SetPointClassMate(int lPointClassIndex, IwPointClass newPointClass)
        {
            if (lPointClassIndex > Intervals.Count)
            {
                return;
            }

            if (lPointClassIndex == Intervals.Count || lPointClassIndex == 0)
            {
                if (m_cpCurve.IsClosed(m_vInterval, m_dTolerance) && lPointClassIndex == 0)
                {
                    IwCurveInterval iwCurveInterval2 = Intervals[Intervals.Count - 1];
                    iwCurveInterval2.EndPointClass = newPointClass;
                }
            }
            else
            {
                IwCurveInterval iwCurveInterval = Intervals[lPointClassIndex - 1];
                iwCurveInterval.EndPointClass = newPointClass;
            }
        }

        /// <summary>
        /// Looks for an edge of one body that only partly lies along an edge of the other at this
        /// curve and, if found, returns a copy of the first edge's curve with the tolerance needed
        /// for the two to coincide. Closed curves and empty lists give tolerance 0 and a null copy.
        /// The first piece, the last piece and the single-piece case are examined in turn; the
        /// first range solution found ends the search.
        /// </summary>
        public void TestForPartialCoincidentEdges(IwCurveClass rOther, out double rdNewTolerance,
            out IwCurve copy)
        {
            rdNewTolerance = 0.0;
            copy = null;
            if (Intervals.Count == 0 || rOther.Intervals.Count == 0)
            {
                return;
            }

            if (m_cpCurve.IsClosed(m_vInterval))
            {
                return;
            }

            IwCurveInterval iwCurveInterval = Intervals[0];
            IwCurveInterval iwCurveInterval2 = rOther.Intervals[0];
            IwPointClass midPointClass = iwCurveInterval.MidPointClass;
            IwPointClass midPointClass2 = iwCurveInterval2.MidPointClass;
            if (midPointClass.PointClass == IwPointClassType.Edge && midPointClass2.PointClass == IwPointClassType.Edge)
            {
                IwPointClass startPointClass = iwCurveInterval.StartPointClass;
                IwPointClass startPointClass2 = iwCurveInterval2.StartPointClass;
                if (startPointClass.PointClass != IwPointClassType.Vertex &&
                    startPointClass2.PointClass != IwPointClassType.Vertex)
                {
                    // A first piece shorter than 10% of the whole range with unknown starts on
                    // both sides is demoted to Unknown on both sides and no copy is made; longer
                    // ones are tested for coincidence.
                    if (iwCurveInterval.Interval.Length < 0.1 * m_vInterval.Length)
                    {
                        if (startPointClass.PointClass == IwPointClassType.Unknown &&
                            startPointClass2.PointClass == IwPointClassType.Unknown)
                        {
                            iwCurveInterval.MidPointClass.PointClass = IwPointClassType.Unknown;
                            iwCurveInterval2.MidPointClass.PointClass = IwPointClassType.Unknown;
                        }
                    }
                    else
                    {
                        IwEdge iwEdge = (IwEdge)midPointClass.ObjectUsed;
                        IwAssert.NotNull(iwEdge);
                        IwEdge iwEdge2 = (IwEdge)midPointClass2.ObjectUsed;
                        IwAssert.NotNull(iwEdge2);
                        // Coincidence is checked with three times the summed edge tolerances, and
                        // if the worst deviation exceeds half that the checker runs again with a
                        // third of it. Example: tolerances 0.001 and 0.002 give 0.009, and a
                        // deviation of 0.006, above 0.0045, triggers the 0.003 rerun.
                        double num = 3.0 * (iwEdge.Tolerance + iwEdge2.Tolerance);
                        IwCurve curve = iwEdge.Curve;
                        IwAssert.NotNull(curve);
                        IwCurve curve2 = iwEdge2.Curve;
                        IwAssert.NotNull(curve2);
                        using (ObjectPool.CheckoutList<IwSolution>(4, out var rSolutions))
                        {
                            curve.GlobalCoincidenceChecker(iwEdge.Interval, curve2, iwEdge2.Interval, num,
                                out var _, rSolutions);
                            for (int i = 0; i < rSolutions.Count; i++)
                            {
                                IwSolution iwSolution = rSolutions[i];
                                if (iwSolution.m_eSolutionType != IwSolutionType.RangeOfValues)
                                {
                                    continue;
                                }

                                double num2 = Math.Max(iwSolution.m_vStart.m_dSolutionValue,
                                    iwSolution.m_vEnd.m_dSolutionValue);
                                if (num2 > num / 2.0)
                                {
                                    curve.GlobalCoincidenceChecker(iwEdge.Interval, curve2, iwEdge2.Interval,
                                        num / 3.0, out var _, rSolutions);
                                    if (rSolutions.Count > 0 &&
                                        rSolutions[0].m_eSolutionType == IwSolutionType.RangeOfValues)
                                    {
                                        num2 = Math.Max(iwSolution.m_vStart.m_dSolutionValue,
                                            iwSolution.m_vEnd.m_dSolutionValue);
                                    }
                                }

                                // The first edge's curve is copied and the measured deviation is
                                // returned as the tolerance needed.
                                iwEdge.Curve.Copy(out copy);
                                rdNewTolerance = num2;
                                return;
                            }
                        }
                    }
                }
            }

            int count = Intervals.Count;
            int count2 = rOther.Intervals.Count;
            IwCurveInterval iwCurveInterval3 = Intervals[count - 1];
            IwCurveInterval iwCurveInterval4 = rOther.Intervals[count2 - 1];
            IwPointClass midPointClass3 = iwCurveInterval3.MidPointClass;
            IwPointClass midPointClass4 = iwCurveInterval4.MidPointClass;
            if (midPointClass3.PointClass == IwPointClassType.Edge && midPointClass4.PointClass == IwPointClassType.Edge)
            {
                IwPointClass endPointClass = iwCurveInterval3.EndPointClass;
                IwPointClass endPointClass2 = iwCurveInterval4.EndPointClass;
                if (endPointClass.PointClass != IwPointClassType.Vertex &&
                    endPointClass2.PointClass != IwPointClassType.Vertex)
                {
                    if (iwCurveInterval3.Interval.Length < 0.1 * m_vInterval.Length)
                    {
                        if (endPointClass.PointClass == IwPointClassType.Unknown &&
                            endPointClass2.PointClass == IwPointClassType.Unknown)
                        {
                            iwCurveInterval3.MidPointClass.PointClass = IwPointClassType.Unknown;
                            iwCurveInterval4.MidPointClass.PointClass = IwPointClassType.Unknown;
                        }
                    }
                    else
                    {
                        IwEdge iwEdge3 = (IwEdge)midPointClass3.ObjectUsed;
                        IwAssert.NotNull(iwEdge3);
                        IwEdge iwEdge4 = (IwEdge)midPointClass4.ObjectUsed;
                        IwAssert.NotNull(iwEdge4);
                        double num3 = 3.0 * (iwEdge3.Tolerance + iwEdge4.Tolerance);
                        IwCurve curve3 = iwEdge3.Curve;
                        IwAssert.NotNull(curve3);
                        IwCurve curve4 = iwEdge4.Curve;
                        IwAssert.NotNull(curve4);
                        using (ObjectPool.CheckoutList<IwSolution>(4, out var rSolutions2))
                        {
                            curve3.GlobalCoincidenceChecker(iwEdge3.Interval, curve4, iwEdge4.Interval, num3,
                                out var _, rSolutions2);
                            for (int j = 0; j < rSolutions2.Count; j++)
                            {
                                IwSolution iwSolution2 = rSolutions2[j];
                                if (iwSolution2.m_eSolutionType != IwSolutionType.RangeOfValues)
                                {
                                    continue;
                                }

                                double num4 = Math.Max(iwSolution2.m_vStart.m_dSolutionValue,
                                    iwSolution2.m_vEnd.m_dSolutionValue);
                                if (num4 > num3 / 2.0)
                                {
                                    curve3.GlobalCoincidenceChecker(iwEdge3.Interval, curve4, iwEdge4.Interval,
                                        num3 / 3.0, out var _, rSolutions2);
                                    if (rSolutions2.Count > 0 &&
                                        rSolutions2[0].m_eSolutionType == IwSolutionType.RangeOfValues)
                                    {
                                        num4 = Math.Max(iwSolution2.m_vStart.m_dSolutionValue,
                                            iwSolution2.m_vEnd.m_dSolutionValue);
                                    }
                                }

                                iwEdge3.Curve.Copy(out copy);
                                rdNewTolerance = num4;
                                return;
                            }
                        }
                    }
                }
            }

            // Single-piece case, used only when exactly one side has vertices at both ends. The
            // tolerance is the plain sum of the edge tolerances, and a copy is returned only when
            // the deviation exceeds a tenth of it.
            if (Intervals.Count != 1)
            {
                return;
            }

            IwCurveInterval iwCurveInterval5 = Intervals[0];
            IwCurveInterval iwCurveInterval6 = rOther.Intervals[0];
            IwPointClass midPointClass5 = iwCurveInterval5.MidPointClass;
            IwPointClass midPointClass6 = iwCurveInterval6.MidPointClass;
            if (midPointClass5.PointClass != IwPointClassType.Edge ||
                midPointClass6.PointClass != IwPointClassType.Edge)
            {
                return;
            }

            bool flag = false;
            bool flag2 = false;
            IwPointClass endPointClass3 = iwCurveInterval5.EndPointClass;
            IwPointClass endPointClass4 = iwCurveInterval6.EndPointClass;
            IwPointClass startPointClass3 = iwCurveInterval5.StartPointClass;
            IwPointClass startPointClass4 = iwCurveInterval6.StartPointClass;
            if (endPointClass3.PointClass == IwPointClassType.Vertex && startPointClass3.PointClass == IwPointClassType.Vertex)
            {
                flag = true;
            }

            if (startPointClass4.PointClass == IwPointClassType.Vertex && endPointClass4.PointClass == IwPointClassType.Vertex)
            {
                flag2 = true;
            }

            if (flag && flag2)
            {
                return;
            }

            if (flag)
            {
                IwEdge iwEdge5 = (IwEdge)midPointClass5.ObjectUsed;
                IwAssert.NotNull(iwEdge5);
                IwEdge iwEdge6 = (IwEdge)midPointClass6.ObjectUsed;
                IwAssert.NotNull(iwEdge6);
                double num5 = iwEdge5.Tolerance + iwEdge6.Tolerance;
                IwCurve curve5 = iwEdge5.Curve;
                IwAssert.NotNull(curve5);
                IwCurve curve6 = iwEdge6.Curve;
                IwAssert.NotNull(curve6);
                using (ObjectPool.CheckoutList<IwSolution>(4, out var rSolutions3))
                {
                    curve5.GlobalCoincidenceChecker(iwEdge5.Interval, curve6, iwEdge6.Interval, num5,
                        out var _, rSolutions3);
                    for (int k = 0; k < rSolutions3.Count; k++)
                    {
                        IwSolution iwSolution3 = rSolutions3[k];
                        if (iwSolution3.m_eSolutionType != IwSolutionType.RangeOfValues)
                        {
                            continue;
                        }

                        double num6 = Math.Max(iwSolution3.m_vStart.m_dSolutionValue,
                            iwSolution3.m_vEnd.m_dSolutionValue);
                        if (num6 > num5 / 2.0)
                        {
                            curve5.GlobalCoincidenceChecker(iwEdge5.Interval, curve6, iwEdge6.Interval, num5 / 3.0,
                                out var _, rSolutions3);
                            if (rSolutions3.Count > 0 &&
                                rSolutions3[0].m_eSolutionType == IwSolutionType.RangeOfValues)
                            {
                                num6 = Math.Max(iwSolution3.m_vStart.m_dSolutionValue,
                                    iwSolution3.m_vEnd.m_dSolutionValue);
                            }
                        }

                        if (num6 > num5 / 10.0)
                        {
                            iwEdge5.Curve.Copy(out copy);
                            rdNewTolerance = num6;
                        }

                        return;
                    }
                }
            }

            if (!flag2)
            {
                return;
            }

            IwEdge iwEdge7 = (IwEdge)midPointClass5.ObjectUsed;
            IwAssert.NotNull(iwEdge7);
            IwEdge iwEdge8 = (IwEdge)midPointClass6.ObjectUsed;
            IwAssert.NotNull(iwEdge8);
            double num7 = iwEdge7.Tolerance + iwEdge8.Tolerance;
            IwCurve curve7 = iwEdge7.Curve;
            IwAssert.NotNull(curve7);
            IwCurve curve8 = iwEdge8.Curve;
            IwAssert.NotNull(curve8);
            using (ObjectPool.CheckoutList<IwSolution>(4, out var rSolutions4))
            {
                curve7.GlobalCoincidenceChecker(iwEdge7.Interval, curve8, iwEdge8.Interval, num7,
                    out var _, rSolutions4);
                for (int l = 0; l < rSolutions4.Count; l++)
                {
                    IwSolution iwSolution4 = rSolutions4[l];
                    if (iwSolution4.m_eSolutionType != IwSolutionType.RangeOfValues)
                    {
                        continue;
                    }

                    double num8 = Math.Max(iwSolution4.m_vStart.m_dSolutionValue,
                        iwSolution4.m_vEnd.m_dSolutionValue);
                    if (num8 > num7 / 2.0)
                    {
                        curve7.GlobalCoincidenceChecker(iwEdge7.Interval, curve8, iwEdge8.Interval, num7 / 3.0,
                            out var _, rSolutions4);
                        if (rSolutions4.Count > 0 && rSolutions4[0].m_eSolutionType == IwSolutionType.RangeOfValues)
                        {
                            num8 = Math.Max(iwSolution4.m_vStart.m_dSolutionValue,
                                iwSolution4.m_vEnd.m_dSolutionValue);
                        }
                    }

                    if (num8 > num7 / 10.0)
                    {
                        // In this branch a line is returned in its NURBS form rather than as a
                        // plain copy.
                        if (iwEdge7.Curve is IwLine lin)
                        {
                            copy = lin.GetNURBS(false);
                        }
                        else
                        {
                            iwEdge7.Curve.Copy(out copy);
                        }

                        rdNewTolerance = num8;
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// Draws each piece coloured by its middle class: red on a face, black on an edge, yellow
        /// for anything else.
        /// </summary>
        public void Draw()
        {
            foreach (var item in Intervals)
            {
                switch (item.MidPointClass.PointClass)
                {
                    case IwPointClassType.Face:
                        Gfx.Red();
                        break;
                    case IwPointClassType.Edge:
                        Gfx.Black();
                        break;
                    default:
                        Gfx.Yellow();
                        break;
                }

                m_cpCurve.DrawInterval(item.Interval);
            }
        }

        public void DrawFaces()
        {
        }

        /// <summary>
        /// Removes one piece: the shortest, with the earliest winning ties, squeezed at the end
        /// chosen by FindBestSqueezeEnd without dropping outer pieces. Homogenize calls it until
        /// both lists have the same length.
        /// </summary>
        public static void my_fix_count_by_squeezing(IwCurveClass rCurveClass)
        {
            int num = 0;
            for (int i = 1; i < rCurveClass.Intervals.Count; i++)
            {
                IwCurveInterval iwCurveInterval = rCurveClass.Intervals[num];
                if (rCurveClass.Intervals[i].Interval.Length < iwCurveInterval.Interval.Length)
                {
                    num = i;
                }
            }

            IwIntervalPosition eEndToSqueeze = rCurveClass.FindBestSqueezeEnd(num);
            rCurveClass.SqueezeInterval(num, eEndToSqueeze, bAllowRemovalOfEnds: false);
        }

        /// <summary>
        /// For each piece of rCurveClass, locates its two ends in rCurveClassOther. Ends in
        /// different pieces there mean the other side has an extra break inside this piece, so the
        /// shorter of those two pieces is squeezed. Both ends on the same junction mean the piece
        /// is degenerate against the other side, so it is squeezed from rCurveClass with outer
        /// removal allowed. Lookups that fail skip the piece.
        /// </summary>
        public void my_fix_problems_by_squeezing(IwCurveClass rCurveClass, IwCurveClass rCurveClassOther)
        {
            for (int i = 0; i < rCurveClass.Intervals.Count; i++)
            {
                IwCurveInterval iwCurveInterval = rCurveClass.Intervals[i];
                if (!rCurveClassOther.FindInterval(iwCurveInterval.Interval.Min, 1.7976931348623158E+307,
                    Math.Max(iwCurveInterval.StartPointClass.GetTolerance(), rCurveClass.Tolerance),
                    out var lFoundInterval, out var _, out var ePositionInIntervel))
                {
                    continue;
                }

                if (!rCurveClassOther.FindInterval(iwCurveInterval.Interval.Max, 1.7976931348623158E+307,
                    Math.Max(iwCurveInterval.EndPointClass.GetTolerance(), rCurveClass.Tolerance),
                    out var lFoundInterval2, out var _, out var ePositionInIntervel2))
                {
                    continue;
                }

                // Same normalisation of snapped ends as in InsertCurveInterval, so a piece
                // matching one piece of the other side gives equal indices.
                if (ePositionInIntervel2 == IwIntervalPosition.Start && lFoundInterval2 > lFoundInterval)
                {
                    ePositionInIntervel2 = IwIntervalPosition.End;
                    lFoundInterval2--;
                }

                if (ePositionInIntervel == IwIntervalPosition.End && lFoundInterval < lFoundInterval2)
                {
                    ePositionInIntervel = IwIntervalPosition.Start;
                    lFoundInterval++;
                }

                if (lFoundInterval != lFoundInterval2)
                {
                    IwCurveInterval iwCurveInterval2 = rCurveClassOther.Intervals[lFoundInterval];
                    IwCurveInterval iwCurveInterval3 = rCurveClassOther.Intervals[lFoundInterval2];
                    if (iwCurveInterval2.Interval.Length < iwCurveInterval3.Interval.Length)
                    {
                        IwIntervalPosition eEndToSqueeze = rCurveClassOther.FindBestSqueezeEnd(lFoundInterval);
                        rCurveClassOther.SqueezeInterval(lFoundInterval, eEndToSqueeze, bAllowRemovalOfEnds: false);
                    }
                    else
                    {
                        IwIntervalPosition eEndToSqueeze2 = rCurveClassOther.FindBestSqueezeEnd(lFoundInterval2);
                        rCurveClassOther.SqueezeInterval(lFoundInterval2, eEndToSqueeze2,
                            bAllowRemovalOfEnds: false);
                    }
                }
                else if (ePositionInIntervel == ePositionInIntervel2 &&
                         ePositionInIntervel != IwIntervalPosition.Inside)
                {
                    // After this squeeze the indices of rCurveClass have shifted, so the scan
                    // restarts by recursion and this loop stops.
                    IwIntervalPosition eEndToSqueeze3 = rCurveClass.FindBestSqueezeEnd(i);
                    rCurveClass.SqueezeInterval(i, eEndToSqueeze3, bAllowRemovalOfEnds: true);
                    my_fix_problems_by_squeezing(rCurveClass, rCurveClassOther);
                    break;
                }
            }
        }

        /// <summary>
        /// Turns curve–edge intersection solutions into classifications on pCurveClass. Proper
        /// ranges, with distinct start and end on both curves and start before end, become edge
        /// overlap pieces through InsertCurveInterval; anything else not skipped is treated as a
        /// single crossing at the start parameter.
        /// </summary>
        public static void InsertCurveClassSolutions(IwCurveClass pCurveClass, List<IwSolution> rSolutions, IwEdge pE)
        {
            IwCurve curve = pCurveClass.Curve;
            for (int i = 0; i < rSolutions.Count; i++)
            {
                IwSolution iwSolution = rSolutions[i];
                if (iwSolution.m_eSolutionType != IwSolutionType.SingleValue &&
                    !IwMath.AreSame(iwSolution.m_vStart[0], iwSolution.m_vEnd[0]) &&
                    !IwMath.AreSame(iwSolution.m_vStart[1], iwSolution.m_vEnd[1]))
                {
                    if (iwSolution.m_eSolutionType != IwSolutionType.RangeOfValues ||
                        iwSolution.m_vStart[0] > iwSolution.m_vEnd[0])
                    {
                        continue;
                    }

                    IwCurveInterval iwCurveInterval =
                        new IwCurveInterval(new IwExtent1d(iwSolution.m_vStart[0], iwSolution.m_vEnd[0]));
                    iwCurveInterval.StartPointClass.PointClass = IwPointClassType.Edge;
                    iwCurveInterval.StartPointClass.ObjectUsed = pE;
                    iwCurveInterval.StartPointClass.Deviation = iwSolution.m_vStart.m_dSolutionValue;
                    iwCurveInterval.StartPointClass.CrvParameter = iwSolution.m_vStart[1];
                    iwCurveInterval.MidPointClass.PointClass = IwPointClassType.Edge;
                    iwCurveInterval.MidPointClass.ObjectUsed = pE;
                    iwCurveInterval.EndPointClass.PointClass = IwPointClassType.Edge;
                    iwCurveInterval.EndPointClass.ObjectUsed = pE;
                    iwCurveInterval.EndPointClass.Deviation = iwSolution.m_vEnd.m_dSolutionValue;
                    iwCurveInterval.EndPointClass.CrvParameter = iwSolution.m_vEnd[1];
                    // num is the overlap's share of the whole range. With tangency ignored, an
                    // overlap that is not tight, its worst deviation at least a hundredth of the
                    // edge tolerance, and covers under half the range is not inserted as a piece;
                    // only its ends on the range boundary, within 1e-5 of the range length, become
                    // points. Example: range 0-10 and overlap 0-3 give share 0.3, and only the
                    // start at 0 is inserted.
                    double num = iwCurveInterval.Interval.Length / pCurveClass.Interval.Length;
                    bool flag = false;
                    if (Math.Max(iwSolution.m_vStart.m_dSolutionValue, iwSolution.m_vEnd.m_dSolutionValue) < pE.Tolerance / 100.0)
                    {
                        flag = true;
                    }

                    bool rbInsertionMade;
                    bool flag2 = true;
                    if (!flag && pCurveClass.GetIgnoreTangency() && num < 0.5)
                    {
                        flag2 = false;
                        IwExtent1d interval = pCurveClass.Interval;
                        double dTol = 1E-05 * interval.Length;
                        if (interval.IsValueOnBoundary(iwSolution.m_vStart[0], dTol))
                        {
                            pCurveClass.InsertPointClass(iwCurveInterval.StartPointClass, iwSolution.m_vStart[0],
                                1.7976931348623158E+307, out rbInsertionMade);
                        }

                        if (interval.IsValueOnBoundary(iwSolution.m_vEnd[0], dTol))
                        {
                            pCurveClass.InsertPointClass(iwCurveInterval.EndPointClass, iwSolution.m_vEnd[0],
                                1.7976931348623158E+307, out rbInsertionMade);
                        }
                    }

                    if (flag2)
                    {
                        pCurveClass.InsertCurveInterval(iwCurveInterval);
                    }

                    continue;
                }

                IwPointClass crPointClass = default(IwPointClass);
                crPointClass.PointClass = IwPointClassType.Edge;
                crPointClass.ObjectUsed = pE;
                crPointClass.Deviation = iwSolution.m_vStart.m_dSolutionValue;
                crPointClass.CrvParameter = iwSolution.m_vStart[1];
                bool flag3 = true;
                // With tangency ignored, a crossing whose tangents lie within 5 degrees of each
                // other, 0.0873 rad after folding angles above a right angle, is skipped unless it
                // sits on the range boundary within 1e-10.
                if (pCurveClass.GetIgnoreTangency())
                {
                    curve.Evaluate1st(iwSolution.m_vStart[0], true, out IwVector3d _, out IwVector3d rTangent);
                    pE.Curve.Evaluate1st(iwSolution.m_vStart[1], true, out IwVector3d _, out IwVector3d rTangent2);
                    rTangent2.AngleBetweenInRadians(rTangent, out var rdAngle);
                    if (rdAngle > 1.5707963267948966)
                    {
                        rdAngle = Math.PI - rdAngle;
                    }

                    if (rdAngle < 0.08726646259971647)
                    {
                        flag3 = false;
                    }

                    if (pCurveClass.Interval.IsValueOnBoundary(iwSolution.m_vStart[0], 1E-10))
                    {
                        flag3 = true;
                    }
                }

                if (flag3)
                {
                    pCurveClass.InsertPointClass(crPointClass, iwSolution.m_vStart[0], 1.7976931348623158E+307,
                        out var rbInsertionMade2);
                }
            }
        }

        /// <summary>
        /// Replaces the piece list with an empty one; m_vInterval and the other fields keep their
        /// values, and methods that read junctions need pieces again before use.
        /// </summary>
        public void ReSet()
        {
            Intervals = new List<IwCurveInterval>();
        }
    }
}
