using System;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Brep
{
    public partial class IwEdge
    {
        /// <summary>Angles below this (radians) count as the same direction around the edge.</summary>
        private const double SectorAngleTolerance = 1e-4;

        /// <summary>
        /// Which radial sector of pEdgeuse the face of pToClassify enters, at the normalized edge
        /// parameter: 1 when its binormal lies strictly inside the wedge that runs from
        /// pEdgeuse's face, on its faceuse normal's side, to the radial edgeuse's face; 2 or 3
        /// when it lies along pEdgeuse's face (2 with the normals agreeing, 3 opposed: the mate's
        /// faceuse); 4 or 5 likewise along the radial's face; 0 outside the sector. An optional
        /// callback confirms that tangent faces really coincide; tangent faces that do not are
        /// told apart by which bends away first.
        /// </summary>
        private void RadialSectorClassify(double dNormalizedParameter, IwEdgeuse pEdgeuse, IwEdgeuse pToClassify,
            out int rlClass, Func<IwSurface, IwSurface, bool> optCoincidenceCallback)
        {
            rlClass = 0;
            double dParameter = Interval.Evaluate(dNormalizedParameter);
            pEdgeuse.EvaluateBinormal(dParameter, true, out IwVector3d vPoint, out IwVector3d e1, out IwVector3d vTangent,
                out IwVector3d e2, out _);
            double dOtherParameter = dParameter;
            var pOtherEdge = pToClassify.Edge;
            if (pOtherEdge != this)
            {
                pOtherEdge.ClosestPoint(vPoint, out bool bFound, out dOtherParameter, out _);
                if (!bFound)
                    return;
            }
            pToClassify.EvaluateBinormal(dOtherParameter, true, out _, out IwVector3d vClassify, out _, out IwVector3d vClassifyNormal, out _);
            var pRadial = pEdgeuse.Radial;
            double dRadialAngle = 2.0 * Math.PI;
            IwVector3d vRadialNormal = default;
            if (pRadial != null && pRadial != pEdgeuse.Mate)
            {
                pRadial.EvaluateBinormal(dParameter, true, out _, out IwVector3d vRadialBinormal, out _, out vRadialNormal, out _);
                dRadialAngle = my_sector_angle(vRadialBinormal, vTangent, e1, e2);
                // A radial face tangent to pEdgeuse's face without coinciding closes a cusp when
                // it bends away into the wedge, and the wedge is a full turn otherwise.
                if (dRadialAngle < SectorAngleTolerance)
                    dRadialAngle = optCoincidenceCallback != null && !optCoincidenceCallback(pEdgeuse.Face.Surface, pRadial.Face.Surface)
                        && my_tangent_turn(dParameter, pEdgeuse, dParameter, pRadial, vPoint, vTangent, e1, e2) > 0.0 ? SectorAngleTolerance : 2.0 * Math.PI;
            }
            double dAngle = my_sector_angle(vClassify, vTangent, e1, e2);
            if (dAngle < SectorAngleTolerance || dAngle > 2.0 * Math.PI - SectorAngleTolerance)
            {
                if (optCoincidenceCallback != null && !optCoincidenceCallback(pEdgeuse.Face.Surface, pToClassify.Face.Surface))
                {
                    rlClass = my_tangent_turn(dParameter, pEdgeuse, dOtherParameter, pToClassify, vPoint, vTangent, e1, e2) > 0.0 ? 1 : 0;
                    return;
                }
                rlClass = vClassifyNormal.Dot(e2) >= 0.0 ? 2 : 3;
                return;
            }
            if (dRadialAngle < 2.0 * Math.PI && Math.Abs(dAngle - dRadialAngle) < SectorAngleTolerance)
            {
                if (optCoincidenceCallback != null && !optCoincidenceCallback(pRadial.Face.Surface, pToClassify.Face.Surface))
                {
                    rlClass = my_tangent_turn(dParameter, pRadial, dOtherParameter, pToClassify, vPoint, vTangent, e1, e2) < 0.0 ? 1 : 0;
                    return;
                }
                rlClass = vClassifyNormal.Dot(vRadialNormal) >= 0.0 ? 4 : 5;
                return;
            }
            if (dAngle < dRadialAngle)
                rlClass = 1;
        }

        /// <summary>
        /// How far (radians, toward e2 positive) the face of pToClassify, tangent at the edge to the
        /// face of pAlong without coinciding with it, has turned about the edge beyond it ten
        /// tolerances into the faces: the one that bends away first.
        /// </summary>
        private double my_tangent_turn(double dParameter, IwEdgeuse pAlong, double dOtherParameter, IwEdgeuse pToClassify,
            IwVector3d vPoint, IwVector3d vTangent, IwVector3d e1, IwVector3d e2)
        {
            double dStep = 10.0 * Math.Max(Tolerance, 1e-9);
            pAlong.EvaluateBinormalStepOff(dParameter, dStep, out IwVector3d vAlong, out _, out _, out _);
            pToClassify.EvaluateBinormalStepOff(dOtherParameter, dStep, out IwVector3d vClassify, out _, out _, out _);
            return Math.IEEERemainder(my_sector_angle(vClassify - vPoint, vTangent, e1, e2) - my_sector_angle(vAlong - vPoint, vTangent, e1, e2), 2.0 * Math.PI);
        }

        /// <summary>
        /// Which radial sector of pEdgeuse a curve leaving the edge point at dEdgeParam enters
        /// (along eOrientation from its interval end at the edge): 1 strictly inside the wedge
        /// from pEdgeuse's face to the radial edgeuse's face, 2 along pEdgeuse's face, 3 along the
        /// radial's face, 0 outside. With bForceSectoring a direction along a face counts as
        /// inside the sector.
        /// </summary>
        private void RadialSectorOfCurveClassify(IwEdgeuse pEdgeuse, double dEdgeParam, IwCurve crCurve, IwExtent1d crInterval,
            IwOrientationType eOrientation, bool bForceSectoring, out int rlClass)
        {
            rlClass = 0;
            pEdgeuse.EvaluateBinormal(dEdgeParam, true, out IwVector3d vPoint, out IwVector3d e1, out IwVector3d vTangent,
                out IwVector3d e2, out _);
            // The curve is sampled ten tolerances off its end at the edge.
            double dApproxLength = Math.Max(crCurve.ApproximateLength(crInterval, 10), 1e-300);
            double dShift = Math.Min(0.5, 10.0 * Math.Max(Tolerance, 1e-9) / dApproxLength) * crInterval.Length;
            double dTest = eOrientation == IwOrientationType.OppositeOrientation ? crInterval.Max - dShift : crInterval.Min + dShift;
            crCurve.EvaluatePoint(dTest, out IwVector3d vTestPoint);
            IwVector3d vDirection = vTestPoint - vPoint;
            var pRadial = pEdgeuse.Radial;
            double dRadialAngle = 2.0 * Math.PI;
            if (pRadial != null && pRadial != pEdgeuse.Mate)
            {
                pRadial.EvaluateBinormal(dEdgeParam, true, out _, out IwVector3d vRadialBinormal, out _, out _, out _);
                dRadialAngle = my_sector_angle(vRadialBinormal, vTangent, e1, e2);
                if (dRadialAngle < SectorAngleTolerance)
                    dRadialAngle = 2.0 * Math.PI;
            }
            double dAngle = my_sector_angle(vDirection, vTangent, e1, e2);
            bool bAlongStart = dAngle < SectorAngleTolerance || dAngle > 2.0 * Math.PI - SectorAngleTolerance;
            bool bAlongRadial = dRadialAngle < 2.0 * Math.PI && Math.Abs(dAngle - dRadialAngle) < SectorAngleTolerance;
            if (!bForceSectoring && bAlongStart)
                rlClass = 2;
            else if (!bForceSectoring && bAlongRadial)
                rlClass = 3;
            else if (bAlongStart || bAlongRadial || dAngle < dRadialAngle)
                rlClass = 1;
        }

        /// <summary>
        /// The angle in [0, 2π) of v around the edge tangent, measured from e1 toward e2 in the
        /// plane normal to the tangent.
        /// </summary>
        private static double my_sector_angle(IwVector3d v, in IwVector3d crTangent, in IwVector3d e1, in IwVector3d e2)
        {
            IwVector3d w = v - crTangent * v.Dot(crTangent);
            double dAngle = Math.Atan2(w.Dot(e2), w.Dot(e1));
            return dAngle < 0.0 ? dAngle + 2.0 * Math.PI : dAngle;
        }
    }
}
