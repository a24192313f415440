/*
 * Defines a surface on the fixed unit square [0,1]×[0,1] with a single knot span in each
 * direction, holding its data in protected vector fields and arrays. It offers two spline forms:
 * my_spline, and a bicubic interpolant of uniform samples built by CreateApproximateSurface.
 */
namespace Teltazo.SolidsSharp.Surface;

using Core;
using System.Collections.Generic;

public partial class IwHermiteSurface : IwSurface
{
    protected IwVector3d m_vCU0, m_vDU0;
    protected IwVector3d m_vCU1, m_vDU1;
    protected IwVector3d[,] m_vP;

    protected IwVector3d[,] m_vU;
    protected IwVector3d[,] m_vV;

    public override IwBSplineSurface GetSplineRepresentation()
    {
        return my_spline();
    }

    public override IwExtent2d NaturalUVDomain
    {
        get
        {
            var min = new IwVector2d(0.0, 0.0);
            var max = new IwVector2d(1.0, 1.0);
            return new IwExtent2d(min, max);
        }
    }

    public override void GetKnots(IwSrfParamType eSurfParam, List<double> rKnots)
    {
        rKnots.Clear();
        rKnots.Add(0.0);
        rKnots.Add(1.0);
    }

    public override void GetKnots(IwSrfParamType eSurfParam, List<double> rKnots, List<int> pKnotMultiplicities)
    {
        rKnots.Clear();
        rKnots.Add(0.0);
        rKnots.Add(1.0);

        // Each end knot has multiplicity 2, bounding the single span from 0 to 1.
        pKnotMultiplicities.Clear();
        pKnotMultiplicities.Add(2);
        pKnotMultiplicities.Add(2);
    }

    /// <summary>
    /// Needs at least two samples per direction, since each parameter is divided by count − 1;
    /// lNumU = 3 gives u = 0, 0.5 and 1. Points are stored with v varying fastest.
    /// </summary>
    public IwBSplineSurface CreateApproximateSurface(int lNumU, int lNumV)
    {
        var points = new List<IwVector3d>();

        // Interpolate 3D points at parameter spacing and create surface from points
        for (int nu = 0; nu < lNumU; nu++)
            for (int nv = 0; nv < lNumV; nv++)
            {
                var dU = (double)nu/(double)(lNumU - 1);
                var dV = (double)nv/(double)(lNumV - 1);

                var pt2 = new IwVector2d(dU, dV);
                this.EvaluatePoint(pt2, out var pt3);
                points.Add(pt3);
            }

        IwBSplineSurface.InterpolatePoints(points,
                                          lNumU, lNumV, 3, 3,
                                          null, null, null,
                                          IwCurveParameterizationType.Uniform,
                                          out var surface);

        return surface;
    }
}
