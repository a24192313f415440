using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using OblaVio.BrepVariants;

namespace Obtevia.CalculationBasis;

public static partial class CalculationUtilities
{
    /// <summary>
    /// The extent of the placed breps seen in the plane's parameters: the smallest and largest
    /// (u, v) of their edge samples dropped onto the plane. Null without samples.
    /// </summary>
    public static (IwVector2d min, IwVector2d max)? FindPlanarExtremeProjectedPoints(IwPlane plane, List<LabeledBrep> labeledBreps)
        => FindExtremeProjectedPoints(plane, labeledBreps);

    /// <summary>
    /// As FindPlanarExtremeProjectedPoints on a cylinder: the range of angle (u) and height (v)
    /// of the edge samples dropped onto it.
    /// </summary>
    public static (IwVector2d min, IwVector2d max)? FindCylindricalExtremeProjectedPoints(IwCylinder cylinder, List<LabeledBrep> labeledBreps)
        => FindExtremeProjectedPoints(cylinder, labeledBreps);

    private static (IwVector2d min, IwVector2d max)? FindExtremeProjectedPoints(IwSurface surface, List<LabeledBrep> labeledBreps)
    {
        double minU = double.MaxValue, minV = double.MaxValue, maxU = double.MinValue, maxV = double.MinValue;
        bool any = false;
        foreach (var (position, _) in labeledBreps.SampleBrepEdges())
        {
            var uv = surface.DropPoint(position);
            if (!uv.HasValue)
                continue;
            any = true;
            minU = Math.Min(minU, uv.Value.x);
            minV = Math.Min(minV, uv.Value.y);
            maxU = Math.Max(maxU, uv.Value.x);
            maxV = Math.Max(maxV, uv.Value.y);
        }
        return any ? (new IwVector2d(minU, minV), new IwVector2d(maxU, maxV)) : null;
    }
}
