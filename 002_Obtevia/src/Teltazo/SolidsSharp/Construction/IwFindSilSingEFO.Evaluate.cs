using System;
using Obtevia.Utils;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
    public partial class IwFindSilSingEFO
    {
        /// <summary>
        /// The function along the UV segment from start (t = 0) to end (t = 1) whose zeros are
        /// the silhouette's singular points: the Gaussian curvature (bZeroGauss: parabolic points,
        /// where the silhouette cusps), otherwise the sine of the angle between the view and the
        /// tangent plane (the unit normal against the unit view direction, or the unit direction
        /// from the eye in perspective). The derivative is the central difference over a
        /// millionth of the segment (one-sided at the ends). Found when the value is within
        /// 1e-10 of zero.
        /// </summary>
        public override IwStatus Evaluate(double dT, out double rdFOfT, out double rdFPrimeOfT, out bool rbFoundAnswer)
        {
            rdFOfT = FunctionAt(dT);
            const double h = 1.0e-6;
            double dLo = Math.Max(0.0, dT - h);
            double dHi = Math.Min(1.0, dT + h);
            rdFPrimeOfT = dHi > dLo ? (FunctionAt(dHi) - FunctionAt(dLo)) / (dHi - dLo) : 0.0;
            rbFoundAnswer = Math.Abs(rdFOfT) <= 1.0e-10;
            return IwStatus.Success;
        }

        private double FunctionAt(double dT)
        {
            IwVector2d uv = m_crUVStart + (m_crUVEnd - m_crUVStart) * dT;
            Span<IwVector3d> buffer = stackalloc IwVector3d[9];
            var ders = new Span2d<IwVector3d>(buffer, 3, 3);
            m_crSurface.Evaluate(uv, 2, 2, true, true, true, ders);
            if (m_bZeroGauss)
            {
                IwSurface.iwsurf_EvaluateGeometric(ders, out double gaussian, out _, out _, out _, out _, out _, out _, out _);
                return gaussian;
            }
            IwVector3d normal = ders[1, 0].CrossProduct(ders[0, 1]);
            IwVector3d view = m_bPerspective ? ders[0, 0] - m_crEye : m_crEye;
            double scale = normal.Length() * view.Length();
            return scale > 0.0 ? normal.Dot(view) / scale : 0.0;
        }
    }
}
