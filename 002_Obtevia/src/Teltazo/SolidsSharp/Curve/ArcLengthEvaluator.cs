/*
 * Exposes a NURBS curve and its per-span arc-length table as scalar functions whose signatures
 * match RealFuncPt and RealFuncDer. One maps an arc length back to a parameter; the other gives
 * arc length at a parameter together with its rate of change.
 */
using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Point3d = Teltazo.SolidsSharp.Core.IwVector3d;
using Point4d = Teltazo.SolidsSharp.Core.IwVector4d;

namespace Teltazo.SolidsSharp.Curve
{
    internal class ArcLengthEvaluator
    {
        private IwNurbsCurve m_nurb;
        private List<double> m_spanArcLengths;

        internal ArcLengthEvaluator(IwNurbsCurve nurb, List<double> spanArcLengths)
        {
            m_nurb = nurb;
            m_spanArcLengths = spanArcLengths;
        }

        internal void GetPointArcLengthInv(double arcLength, out double pt)
        {
            pt = m_nurb.FindParam(arcLength, m_spanArcLengths);
        }

        internal void GetPointDerivArcLength(double param, out double pt, out double ptder)
        {
            m_nurb.FindArcLength(20, param, m_spanArcLengths, out pt);

            var cps = new Span<Point3d>(new Point3d[2]);
            m_nurb.Evaluate(param, 1, true, cps);

            // Speed: the length of the first derivative vector.
            ptder = IwNurbsMath.AbsVal(cps[1]);
        }
    }
}
