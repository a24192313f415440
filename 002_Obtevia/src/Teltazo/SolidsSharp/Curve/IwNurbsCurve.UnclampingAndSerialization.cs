/*
 * Builds unclamped knot vectors for one end of a NURBS curve and applies them with the curve data.
 * It also writes and reads the curve's fields in a fixed binary layout. UnClampCurveData takes
 * knots from the caller or from ComputeUnClampKnotVec, passes them to UnClampCrv, and only
 * afterwards replaces the caller's knot list. WriteFields and ReadFields share one order: control
 * point count, degree, dimension and rational flag, then each control point with its weight when
 * rational, then every knot.
 */
using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Point3d = Teltazo.SolidsSharp.Core.IwVector3d;
using Point4d = Teltazo.SolidsSharp.Core.IwVector4d;

namespace Teltazo.SolidsSharp.Curve
{
    public partial class IwNurbsCurve : IwObject
    {
        /// <summary>
        /// Matches ArcLengthEvaluator.GetPointDerivArcLength: a scalar value and its derivative at
        /// a parameter.
        /// </summary>
        internal delegate void RealFuncDer(double param, out double point, out double ptder);
        /// <summary>
        /// Matches ArcLengthEvaluator.GetPointArcLengthInv.
        /// </summary>
        internal delegate void RealFuncPt(double param, out double point);

        /// <summary>
        /// Returns a copy of knotVector with the lDegree knots at one end rewritten; rUnClampKnots
        /// is cleared first, and every path returns Success. If optTargetPnt is given but
        /// optCtlPnts is null, neither branch runs and the copy is unchanged.
        /// </summary>
        internal static IwStatus ComputeUnClampKnotVec(bool bFront, List<double> knotVector, int lDegree, int lMaxCtlPntIdx,
            List<double> rUnClampKnots, List<Point3d> optCtlPnts, Point3d? optTargetPnt = null)
        {
            rUnClampKnots.Clear();

            var newKnotVector = new List<double>();
            newKnotVector.AddRange(knotVector);

            var knotVecSize = lDegree;
            var lastCtlPntIdx = lMaxCtlPntIdx;

            if (optTargetPnt == null)
            {
                // Decrementing by the difference between next and current knot. This will make the dist between
                // curve end point and first control point (CP) greater than normal and causes the curve to be straight line
                // between end point and first CP. This way the curve still interpolates the given points but 
                // outside the region the adjust the end tangent. In case of front side this branch will extrapolate
                // before the start point and in case of back side it will extrapolate beyond the end point.

                if (bFront)
                {
                    for (var i = 0; i <= knotVecSize - 1; i++)
                    {
                        // Front knots repeat spacing taken from the back, reading knots already
                        // rewritten. With degree 3, lMaxCtlPntIdx 4 and knots [0,0,0,0,1,2,2,2,2],
                        // index 2 becomes 0-(2-1) = -1 and index 1 becomes -1-(1-0) = -2. Index 0
                        // becomes -2-(0-(-1)) = -3, giving [-3,-2,-1,0,1,2,2,2,2].
                        newKnotVector[knotVecSize - i - 1] = newKnotVector[knotVecSize - i] - (newKnotVector[lastCtlPntIdx - i + 1] - newKnotVector[lastCtlPntIdx - i]);
                    }
                }
                else
                {
                    for (var i = 0; i <= knotVecSize - 1; i++)
                    {
                        // Back knots repeat spacing taken from the front, each adding onto the one
                        // just written. In the same example the last three knots become 3, 4 and
                        // 5, giving [0,0,0,0,1,2,3,4,5].
                        newKnotVector[lastCtlPntIdx + i + 2] = newKnotVector[lastCtlPntIdx + i + 1] + (newKnotVector[knotVecSize + i + 1] - newKnotVector[knotVecSize + i]);
                    }
                }
            }
            else if (optTargetPnt.HasValue && optCtlPnts != null)
            {
                // Decrementing K[n+p+1] - K[n+p]
                // Decrementing K[0] - K[1]
                var ctlPnts = new List<Point3d>();
                ctlPnts.AddRange(optCtlPnts);

                var dist = 0.0;
                var chordLen = 0.0;
                var dc = 0.0;

                // Sums the distances between consecutive control points 0 through lMaxCtlPntIdx,
                // the control polygon length.
                for (var i = 0; i < lastCtlPntIdx; i++)
                {
                    var p1 = ctlPnts[i];
                    var p2 = ctlPnts[i + 1];

                    dc = p1.DistanceBetween(p2);
                    chordLen = chordLen + dc;
                }

                if (bFront)
                {
                    var ptStart = optTargetPnt.Value;
                    var ptFirst = ctlPnts[0];

                    dist = ptStart.DistanceBetween(ptFirst);
                }
                else
                {
                    var ptEnd = optTargetPnt.Value;
                    var ptLast = ctlPnts[ctlPnts.Count - 1];

                    dist = ptEnd.DistanceBetween(ptLast);
                }

                // Offset is the target's distance from the end control point as a fraction of
                // polygon length, e.g. 2 over 10 gives 0.2.
                dc = dist / chordLen;

                if (bFront)
                {
                    // K[0] is read once, so all lDegree front knots get the same value preStart -
                    // dc rather than spaced values.
                    var preStart = newKnotVector[0];

                    for (var i = 0; i <= knotVecSize - 1; i++)
                        newKnotVector[knotVecSize - i - 1] = preStart - dc;
                }
                else
                {
                    var lastX = newKnotVector[newKnotVector.Count - 1];

                    for (var i = 0; i <= knotVecSize - 1; i++)
                        newKnotVector[lastCtlPntIdx + i + 2] = lastX + dc;
                }
            }

            rUnClampKnots.AddRange(newKnotVector);

            return IwStatus.Success;
        }

        /// <summary>
        /// Knots come from optUnClampKnots as given or from ComputeUnClampKnotVec, which here takes
        /// the spacing branch since no target is passed. knotVecs is overwritten only after
        /// UnClampCrv succeeds, so an Error return leaves it holding the original knots.
        /// </summary>
        internal static IwStatus UnClampCurveData(bool bOnLeft, int lDegree, List<Point3d> ctlPnts, List<double> knotVecs, List<double> Weights, List<double> optUnClampKnots = null)
        {
            var isRational = false;
            // isRational is set when weights are supplied, so the weighted UnClampCrv call below is
            // taken for rational curves.
            if (Weights != null && Weights.Count > 0)
            {
                isRational = true;
            }

            var lastCtlPntIdx = ctlPnts.Count - 1;

            var newKnots = new List<double>();

            if (optUnClampKnots == null)
            {
                if (ComputeUnClampKnotVec(bOnLeft, knotVecs, lDegree, lastCtlPntIdx, newKnots, null) != IwStatus.Success)
                {
                    return IwStatus.Error;
                }
            }
            else
            {
                newKnots.AddRange(optUnClampKnots);
            }

            
            if(isRational)
            {
                if (UnClampCrv(bOnLeft, ctlPnts, newKnots, lDegree, lastCtlPntIdx, Weights) != IwStatus.Success)
                {
                    return IwStatus.Error;
                }
            }
            else
            {
                if (UnClampCrv(bOnLeft, ctlPnts, newKnots, lDegree, lastCtlPntIdx) != IwStatus.Success)
                {
                    return IwStatus.Error;
                }
            }

            knotVecs.Clear();
            knotVecs.AddRange(newKnots);

            return IwStatus.Success;
        }

        #region Serialization

        /// <summary>
        /// Validates before writing: weights, when present, pair one to one with control points,
        /// and the knot count equals control points plus degree plus one, the count ReadFields
        /// rebuilds.
        /// </summary>
        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            base.WriteFields(writer, in opts); // Base IwObject


            if (m_weights.Count > 0 && m_controlPoints.Count != m_weights.Count)
            {
                throw new IwException("Invalid IwNurbsCurve to write, number of control points differ from weights number");
            }

            if (m_basis.NumberKnots != m_controlPoints.Count + Degree + 1)
            {
                throw new IwException("Invalid IwNurbsCurve to write, number of knots not equal to control points number + degree + 1");
            }

            int numControlPts = m_controlPoints.Count;
            bool isRational = IsRational();

            writer.Write(numControlPts);
            writer.Write(Degree);
            writer.Write(_dimension);
            writer.Write(isRational);

            for (int i = 0; i < numControlPts; ++i)
            {
                // Each weight follows its own point, not a separate block; ReadFields reads them
                // interleaved the same way.
                SerializationUtilities.Write(writer, m_controlPoints[i], _dimension);
                if (isRational)
                {
                    writer.Write(m_weights[i]);
                }
            }

            for (int i = 0; i < m_basis.NumberKnots; ++i)
            {
                writer.Write(KnotVector[i]);
            }
        }

        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            base.ReadFields(reader, in opts); // Base IwObject

            // The knot count is not stored; it is derived below from the control point count and
            // degree.
            int numControlPts = reader.ReadInt32();
            int degree = reader.ReadInt32();
            _dimension = reader.ReadByte();
            bool isRational = reader.ReadBoolean();

            // The third test keeps numControlPts + degree + 1 inside int range: numControlPts =
            // int.MaxValue - 1 with degree 1 gives a bound of 0 and is rejected.
            if (numControlPts < 0 || degree < 0 || degree > int.MaxValue - 1 - numControlPts)
            {
                throw new IwException("Invalid IwNurbsCurve to read, number of control points or degree out of range");
            }

            int numKnots = numControlPts + degree + 1;

            // Lists grow as entries are read, so their size follows the data actually present in the stream.
            var controlPoints = new List<Point3d>();
            var knotVector = new List<double>();

            var weights = new List<double>();

            for (int i = 0; i < numControlPts; ++i)
            {
                controlPoints.Add(SerializationUtilities.ReadVector3d(reader, _dimension));
                if (isRational)
                {
                    weights.Add(reader.ReadDouble());
                }
            }

            for (int i = 0; i < numKnots; ++i)
            {
                knotVector.Add(reader.ReadDouble());
            }

            m_basis = new IwNurbsBasis(degree, knotVector);
            m_controlPoints = controlPoints;
            m_weights = weights;
        }

        public override SerializationType ObjectType()
        {
            return SerializationType.eNurbsCurve;
        }

        public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
        {
            // Builds an empty curve and hands the reader to Init.
            return new IwNurbsCurve().Init(reader, in opts);
        }

        #endregion
    }
}
