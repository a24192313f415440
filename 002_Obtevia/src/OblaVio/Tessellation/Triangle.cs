/*
 * Immutable triangle of three 3D points, offering its bounding extent and an outline for debug
 * drawing.
 */
using Teltazo.SolidsSharp.Core;

namespace OblaVio.Tessellation
{
    public partial struct Triangle
    {
        public readonly IwVector3d A;
        public readonly IwVector3d B;
        public readonly IwVector3d C;

        public Triangle(IwVector3d a, IwVector3d b, IwVector3d c)
        {
            A = a;
            B = b;
            C = c;
        }

        public IwExtent3d GetExtents()
        {
            // The extent spans A and B, then is grown to contain C.
            IwExtent3d e = new IwExtent3d(in A, in B, true);
            e = e.GetWithAddedPoint(in C);
            return e;
        }

        // Draw the individual triangle
        public void Draw()
        {
            Gfx.DrawLine(A, B);
            Gfx.DrawLine(B, C);
            Gfx.DrawLine(C, A);
        }
    }
}
