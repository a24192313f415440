/*
 * Finds the point on a solid's boundary nearest to a reference point. The Brep wrapper unwraps to
 * either an exact IwBrep or a polygonal IwPolyBrep and runs the matching solver with Minimize and
 * a single requested solution. The library-specific hit is then converted into the shared PointHit
 * struct, which holds the point plus whichever face, edge or vertex was hit. Null means the solver
 * returned no solution or the wrapped object is neither type.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Polygon;
using Obtevia;
using static OblaVio.BrepAnalysis.PointClassification;
using OblaVio.BrepVariants;

namespace OblaVio.PointHits
{
    public static class ClosestPointExtensions
    {
        public static PointHit? GetClosestPointOnBoundary(this Brep brep, IwVector3d refPoint) 
        {
            IwAObject abstractSolid = brep.Get();

            if (abstractSolid is IwBrep breppen)
            {
                return PointHit.ToPointHit(GetClosestPointOnBoundary(breppen, refPoint));
            }
            else if (abstractSolid is IwPolyBrep poly)
            {
                return PointHit.ToPointHit(GetClosestPointOnBoundary(poly, refPoint));
            }

            // Any other wrapped object type yields null rather than throwing.
            return null;
        }

        public static IwPointHit? GetClosestPointOnBoundary(this IwBrep brep, IwVector3d refPoint)
        {
            // The using declaration disposes the checkout at method exit, so the solutions list is
            // only read inside this method.
            using var solutionsPool = ObjectPool.CheckoutList<IwSolution>(5, out var solutions);
            IwTopologySolver.BrepPointSolve(brep, refPoint, IwSolverOperationType.Minimize, IwSolutionRequestedType.Single, brep.Tolerance, 1.7976931348623158e+307, null, solutions);

            if (solutions.Count == 0) return null;

            IwSolution closestPointSolution = solutions[0];

            IwPointClass refPointClass = new IwPointClass();
            // The first solution object and its start vector are loaded into a point classifier,
            // whose GetPointAndHit gives the point and hit topology, or null.
            refPointClass.LoadFromIntersection(closestPointSolution.m_apObjects[0], closestPointSolution.m_vStart, 0);

            var result = refPointClass.GetPointAndHit();

            return result;
        }

        public static IwPolyPointHit? GetClosestPointOnBoundary(this IwPolyBrep polyBrep, IwVector3d refPoint)
        {
            using var solutionsPool = ObjectPool.CheckoutList<IwSolution>(4, out var solutions);
            IwPolySolver.PolyBrepPointSolve(polyBrep, refPoint, IwSolverOperationType.Minimize, IwSolutionRequestedType.Single, polyBrep.Tolerance, 1.7976931348623158e+307, null, true, true, true, solutions);

            if (solutions.Count == 0) return null;

            IwSolution closestPointSolution = solutions[0];

            // Components 3 to 5 of m_vStart are read as the x, y and z of the closest point.
            IwVector3d pointOnPolyBrep = new IwVector3d(closestPointSolution.m_vStart[3], closestPointSolution.m_vStart[4], closestPointSolution.m_vStart[5]);

            // At most one of face, edge and vertex is set, chosen by the runtime type of the
            // solved object. Any other type gives null.
            return closestPointSolution.m_apObjects[0] switch
            {
                IwPolyVertex vertex => new IwPolyPointHit(pointOnPolyBrep, null, null, vertex),
                IwPolyEdge edge => new IwPolyPointHit(pointOnPolyBrep, null, edge, null),
                IwPolyFace face => new IwPolyPointHit(pointOnPolyBrep, face, null, null),
                _ => null,
            };
        }
    }

    public struct PointHit
    {
        public readonly IwVector3d HitPoint;
        public readonly Face? HitFace;
        public readonly Edge? HitEdge;
        public readonly Vertex? HitVertex;

        public PointHit(IwPointHit hit)
        {
            HitPoint = hit.HitPoint;
            HitFace = hit.HitFace;
            HitEdge = hit.HitEdge;
            HitVertex = hit.HitVertex;
        }

        public PointHit(IwPolyPointHit hit)
        {
            HitPoint = hit.HitPoint;
            HitFace = hit.HitFace;
            HitEdge = hit.HitEdge;
            HitVertex = hit.HitVertex;
        }

        /// <summary>
        /// Both ToPointHit overloads map null to null, so solver results can be passed straight
        /// through.
        /// </summary>
        public static PointHit? ToPointHit(IwPointHit? hit) {
            return hit.HasValue ? new PointHit(hit.Value) : null;
        }

        public static PointHit? ToPointHit(IwPolyPointHit? hit)
        {
            return hit.HasValue ? new PointHit(hit.Value) : null;
        }
    }
}
