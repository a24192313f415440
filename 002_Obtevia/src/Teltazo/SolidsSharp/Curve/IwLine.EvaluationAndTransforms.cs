using System;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// Evaluation, mirroring, end point editing and transformation of IwLine. The line is
    /// P(t) = LinePoint + t * Scale * LineVector.
    /// </summary>
    public partial class IwLine
    {
        public override void Evaluate(double dParameter, int lNumDerivatives, bool bFromLeft, Span<IwVector3d> aPointAndDerivatives)
        {
            IwVector3d speed = m_vLineVector * m_dScale;
            aPointAndDerivatives[0] = m_vLinePoint + speed * dParameter;
            if (lNumDerivatives >= 1)
                aPointAndDerivatives[1] = speed;
            for (int k = 2; k <= lNumDerivatives; k++)
                aPointAndDerivatives[k] = IwVector3d.Zero;
        }

        public override IwCurve CreateMirrorCurve(in IwAxis2Placement mirrorPlane)
        {
            return new IwLine(mirrorPlane.MirrorPoint(m_vLinePoint), mirrorPlane.MirrorVector(m_vLineVector),
                NaturalInterval, m_dScale, Dimension);
        }

        /// <summary>
        /// Makes the segment run from its other end to the new end point, with the same
        /// parameter interval.
        /// </summary>
        public override bool EditEndPoint(IwVector3d newEndPoint, bool editStartPoint, double? optWeight, double tol = 1e-10)
        {
            IwExtent1d interval = NaturalInterval;
            GetEnds(out IwVector3d start, out IwVector3d end);
            if (editStartPoint)
                start = newEndPoint;
            else
                end = newEndPoint;
            IwVector3d d = end - start;
            double length = d.Length();
            if (length <= tol || interval.Length <= 0.0)
                return false;
            using var scoper = new IwAObject.EditScoper(this);
            m_vLineVector = d / length;
            m_dScale = length / interval.Length;
            m_vLinePoint = start - m_vLineVector * (m_dScale * interval.Min);
            return true;
        }

        /// <summary>
        /// Scales the line (in its own coordinates) by the optional scale, then moves it by the
        /// placement; the parameter interval is kept.
        /// </summary>
        public override void Transform(IwAxis2Placement crRotateNMove, IwVector3d? cpOptScale)
        {
            IwVector3d point = m_vLinePoint;
            IwVector3d speed = m_vLineVector * m_dScale;
            if (cpOptScale.HasValue)
            {
                point = point.Multiply(cpOptScale.Value);
                speed = speed.Multiply(cpOptScale.Value);
            }
            point = crRotateNMove.TransformPoint(point);
            speed = crRotateNMove.TransformVector(speed);
            double length = speed.Length();
            if (length <= 0.0)
                return;
            using var scoper = new IwAObject.EditScoper(this);
            m_vLinePoint = point;
            m_vLineVector = speed / length;
            m_dScale = length;
        }

        /// <summary>
        /// The segment from start to end as a line over [0, 1] (the parameter runs at the
        /// segment's length; a zero segment stays at its start).
        /// </summary>
        public static void CreateLineSegment(byte dimension, IwVector3d start, IwVector3d end, out IwLine line)
        {
            IwVector3d vector = end - start;
            double length = vector.Length();
            IwVector3d unit = length > 0.0 ? vector * (1.0 / length) : new IwVector3d(1.0, 0.0, 0.0);
            line = new IwLine(start, unit, new IwExtent1d(0.0, 1.0), length, dimension);
        }

        /// <summary>The segment line of CreateLineSegment, in a checkout.</summary>
        public static Obtevia.ManagedObjectPool.Checkout PooledCreateLineSegment(byte dimension, IwVector3d start, IwVector3d end, out IwLine line)
        {
            CreateLineSegment(dimension, start, end, out line);
            return new Obtevia.ManagedObjectPool.Checkout { Object = line };
        }
    }
}
