using Teltazo.SolidsSharp.Core;

namespace OblaVio.Booleans.IntersectionGraph;

public partial class IntersectionGraph
{
    /// <summary>
    /// Draws a label at the point, in the XY-plane, sized relative to the frame's extent.
    /// </summary>
    private void DrawText(IwVector3d point, string text)
    {
        var box = _frame.CalculateBoundingBox();
        var size = box.HasValue ? 0.02 * (box.Value.Max - box.Value.Min).Length() : 1.0;
        Gfx.DrawString(text, new IwAxis2Placement(point, IwVector3d.UnitZ), size > 0 ? size : 1.0);
    }
}
