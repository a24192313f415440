using System.Collections.Generic;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using Teltazo.SolidsSharp.Core;

namespace Obtevia.CalculationBasis
{
    public partial class FormworkFinder
    {
        private static readonly double[] OuterSampleParameters = { 0.25, 0.5, 0.75 };

        /// <summary>
        /// Points just outside every face of the brep, taken along its edges: at a quarter, half
        /// and three quarters of each edge the point is stepped across the edge, within the
        /// face's surface, to the side away from the face.
        /// </summary>
        private static IEnumerable<IwVector3d> GetOuterSamplePointsForAllFaces(Brep brep, double step)
        {
            foreach (var face in brep.EnumerateFaces())
            {
                double tol = face.GetTolerance();
                foreach (var edge in face.EnumerateEdges())
                {
                    foreach (var t in OuterSampleParameters)
                    {
                        var point = edge.EvaluatePoint(t);
                        var tangent = edge.EvaluatePoint(t + 0.01) - edge.EvaluatePoint(t - 0.01);
                        var normal = face.GetFaceNormalInPoint(point, tol);
                        if (normal == null || tangent.LengthSquared() == 0)
                            continue;
                        var across = tangent.CrossProduct(normal.Value);
                        if (across.LengthSquared() == 0)
                            continue;
                        across = across.Normalize();
                        var candidate = point + across * step;
                        if (face.IsPointOnFace(candidate, true, step * 0.2))
                            candidate = point - across * step;
                        yield return candidate;
                    }
                }
            }
        }
    }
}
