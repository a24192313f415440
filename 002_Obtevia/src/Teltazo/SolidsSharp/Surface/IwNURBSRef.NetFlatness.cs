namespace Teltazo.SolidsSharp.Surface;

using System;
using System.Collections.Generic;
using Core;

public partial class IwNURBSRef
{
    /// <summary>
    /// The flatness of the control net over the domain, per direction: the largest distance of a
    /// control point from the chord of its two neighbours along the direction (chord height) and
    /// the largest turn between consecutive legs of the control polygon along it (degrees).
    /// Only the control points whose basis functions reach into the domain count. The corner is
    /// degenerate when the surface is singular at a corner of the domain.
    /// </summary>
    public static void compute_net_constants(IwSurface pSurface, IwExtent2d pUVDomain, IwNurbsSurface cpSur, bool bDoChordHeight, bool bDoAngle,
        out double pdUChordHeight, out double pdVChordHeight, out double pdUAngleDeg, out double pdVAngleDeg, out bool bHasDegenerateCorner)
    {
        pdUChordHeight = pdVChordHeight = pdUAngleDeg = pdVAngleDeg = 0.0;
        bHasDegenerateCorner = false;
        if (cpSur == null)
            return;
        my_active_range(cpSur.KnotVectorU, cpSur.DegreeU, cpSur.NumUCtrlPts, pUVDomain.Min.x, pUVDomain.Max.x, out int u0, out int u1);
        my_active_range(cpSur.KnotVectorV, cpSur.DegreeV, cpSur.NumVCtrlPts, pUVDomain.Min.y, pUVDomain.Max.y, out int v0, out int v1);

        for (int pass = 0; pass < 2; pass++)
        {
            bool alongU = pass == 0;
            double chord = 0.0, angle = 0.0;
            int outerFrom = alongU ? v0 : u0, outerTo = alongU ? v1 : u1;
            int innerFrom = alongU ? u0 : v0, innerTo = alongU ? u1 : v1;
            for (int outer = outerFrom; outer <= outerTo; outer++)
            {
                for (int inner = innerFrom + 1; inner < innerTo; inner++)
                {
                    IwVector3d previous = alongU ? cpSur.GetEuclideanControlPoint(inner - 1, outer) : cpSur.GetEuclideanControlPoint(outer, inner - 1);
                    IwVector3d current = alongU ? cpSur.GetEuclideanControlPoint(inner, outer) : cpSur.GetEuclideanControlPoint(outer, inner);
                    IwVector3d next = alongU ? cpSur.GetEuclideanControlPoint(inner + 1, outer) : cpSur.GetEuclideanControlPoint(outer, inner + 1);
                    IwVector3d leg1 = current - previous, leg2 = next - current;
                    if (bDoChordHeight)
                    {
                        IwVector3d span = next - previous;
                        double spanLength = span.Length();
                        IwVector3d offset = current - previous;
                        double height = spanLength > 0.0
                            ? (offset - span * (offset.Dot(span) / (spanLength * spanLength))).Length()
                            : offset.Length();
                        chord = Math.Max(chord, height);
                    }
                    if (bDoAngle && leg1.Length() > 0.0 && leg2.Length() > 0.0)
                        angle = Math.Max(angle, leg1.AngleBetweenInDegrees(leg2));
                }
            }
            if (alongU)
            {
                pdUChordHeight = chord;
                pdUAngleDeg = angle;
            }
            else
            {
                pdVChordHeight = chord;
                pdVAngleDeg = angle;
            }
        }

        if (pSurface != null)
        {
            for (int corner = 0; corner < 4 && !bHasDegenerateCorner; corner++)
            {
                var uv = new IwVector2d((corner & 1) == 0 ? pUVDomain.Min.x : pUVDomain.Max.x, (corner & 2) == 0 ? pUVDomain.Min.y : pUVDomain.Max.y);
                bHasDegenerateCorner = pSurface.IsSingularity(uv, 1e-10, out _);
            }
        }
    }

    /// <summary>
    /// The indices of the control points whose basis functions (support [t_i, t_{i+p+1}]) reach
    /// into [min, max]; all of them when none does.
    /// </summary>
    private static void my_active_range(List<double> knots, int degree, int count, double min, double max, out int first, out int last)
    {
        first = count;
        last = -1;
        for (int i = 0; i < count; i++)
        {
            if (i + degree + 1 >= knots.Count)
                break;
            if (knots[i + degree + 1] > min && knots[i] < max)
            {
                first = Math.Min(first, i);
                last = Math.Max(last, i);
            }
        }
        if (last < first)
        {
            first = 0;
            last = count - 1;
        }
    }
}
