using System;

using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
    public partial class IwSurfaceOffsetter
    {
        /// <summary>
        /// Where a boundary of the base surface collapses to a point (a pole), the offset of that
        /// boundary is a point too, but the span-wise Bezier fits leave the boundary row of control
        /// points slightly apart: such a row is collapsed to its average, weights kept.
        /// </summary>
        void FixDegeneracy(IwBSplineSurface pOffsetSurf)
        {
            IwSurface pBaseSurf = m_cpImpOffsetSurface.BaseSurface;
            IwExtent2d sDom = pOffsetSurf.NaturalUVDomain;
            IwControlPointFormType controlPointForm = pOffsetSurf.IsRational() ? IwControlPointFormType.EuclidianRational : IwControlPointFormType.NonRational;
            int numU = pOffsetSurf.GetNumberControlPoints(IwSrfParamType.UDirection);
            int numV = pOffsetSurf.GetNumberControlPoints(IwSrfParamType.VDirection);
            const int numSamples = 5;

            // boundaries u = min, u = max (a row of V control points) and v = min, v = max (a column of U control points)
            for (int iBoundary = 0; iBoundary < 4; iBoundary++)
            {
                bool bUBoundary = iBoundary < 2;
                double dNormFixed = (iBoundary % 2 == 0) ? 0.0 : 1.0;
                IwVector3d firstPt = new IwVector3d();
                bool bDegenerate = true;
                for (int s = 0; s <= numSamples && bDegenerate; s++)
                {
                    double dNormFree = s * 1.0 / numSamples;
                    IwVector2d uv = bUBoundary ? sDom.Evaluate(dNormFixed, dNormFree) : sDom.Evaluate(dNormFree, dNormFixed);
                    pBaseSurf.EvaluatePoint(uv, out IwVector3d pt);
                    if (s == 0)
                        firstPt = pt;
                    else if (pt.DistanceBetween(firstPt) > IwMath.ZERO_TOLERANCE * Math.Max(1.0, firstPt.Length()))
                        bDegenerate = false;
                }
                if (!bDegenerate)
                    continue;

                int numRow = bUBoundary ? numV : numU;
                int fixedIndex = bUBoundary ? (dNormFixed == 0.0 ? 0 : numU - 1) : (dNormFixed == 0.0 ? 0 : numV - 1);
                IwVector3d average = new IwVector3d();
                for (int k = 0; k < numRow; k++)
                {
                    pOffsetSurf.GetControlPoint(controlPointForm, bUBoundary ? fixedIndex : k, bUBoundary ? k : fixedIndex, out IwVector3d controlPoint, out double _);
                    average += controlPoint;
                }
                average = average / numRow;
                for (int k = 0; k < numRow; k++)
                {
                    int iu = bUBoundary ? fixedIndex : k;
                    int iv = bUBoundary ? k : fixedIndex;
                    pOffsetSurf.GetControlPoint(controlPointForm, iu, iv, out IwVector3d _, out double weight);
                    pOffsetSurf.SetControlPoint(controlPointForm, iu, iv, average, weight);
                }
            }
        }
    }
}
