using System;
using Teltazo.SolidsSharp.Core;
using OblaVio.SurfaceAnalysis;
using OblaVio.Transformations;

namespace OblaVio.Sweeping
{
    public static partial class SurfaceCurveSweeping
    {
        private partial class SurfaceCurveSweepAlgorithm
        {
            /// <summary>
            /// The frame of the profile at a directrix parameter: the profile's plane normal goes
            /// along the directrix, its y-axis along the reference surface's normal at that point
            /// (made orthogonal to the directrix) and its origin onto the directrix.
            /// </summary>
            private TransformSRT CalculateTransform(double parameter)
            {
                directrix.Evaluate1st(parameter, true, out var location, out var tangent);
                var normal = referenceSurface.GetNormalInPoint(location, Math.Max(tol, 1e-6), true);
                tangent.MakeUnitOrthoVectors(normal, out _, out var yDir, out var zDir);
                return new TransformSRT(location, -zDir, yDir);
            }
        }
    }
}
