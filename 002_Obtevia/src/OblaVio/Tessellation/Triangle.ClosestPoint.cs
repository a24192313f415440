using Teltazo.SolidsSharp.Core;

namespace OblaVio.Tessellation
{
    public partial struct Triangle
    {
        /// <summary>
        /// The point of the triangle (its inside or its border) closest to the given point.
        /// </summary>
        public IwVector3d ClosestPoint(in IwVector3d point)
        {
            // Regions of the triangle are told apart by the barycentric signs (Ericson,
            // Real-Time Collision Detection, 5.1.5).
            var ab = B - A;
            var ac = C - A;
            var ap = point - A;
            var d1 = ab.Dot(ap);
            var d2 = ac.Dot(ap);
            if (d1 <= 0 && d2 <= 0)
                return A;

            var bp = point - B;
            var d3 = ab.Dot(bp);
            var d4 = ac.Dot(bp);
            if (d3 >= 0 && d4 <= d3)
                return B;

            var vc = d1 * d4 - d3 * d2;
            if (vc <= 0 && d1 >= 0 && d3 <= 0)
                return A + d1 / (d1 - d3) * ab;

            var cp = point - C;
            var d5 = ab.Dot(cp);
            var d6 = ac.Dot(cp);
            if (d6 >= 0 && d5 <= d6)
                return C;

            var vb = d5 * d2 - d1 * d6;
            if (vb <= 0 && d2 >= 0 && d6 <= 0)
                return A + d2 / (d2 - d6) * ac;

            var va = d3 * d6 - d5 * d4;
            if (va <= 0 && d4 - d3 >= 0 && d5 - d6 >= 0)
                return B + (d4 - d3) / ((d4 - d3) + (d5 - d6)) * (C - B);

            var denominator = va + vb + vc;
            if (denominator == 0)
                return A;
            var v = vb / denominator;
            var w = vc / denominator;
            return A + v * ab + w * ac;
        }
    }
}
