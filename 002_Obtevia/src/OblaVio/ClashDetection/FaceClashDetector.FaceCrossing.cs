using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using OblaVio.Booleans;
using OblaVio.BrepVariants;
using Teltazo.SolidsSharp.Polygon;

namespace OblaVio.ClashDetection;

public partial class FaceClashDetector
{
    /// <summary>
    /// The midpoint of an interval of the intersection segment clashes when it lies on both
    /// faces, in their interiors or on their edges; the solution then holds the point with its
    /// place on each face. A midpoint on a vertex does not count.
    /// </summary>
    private static bool IsMidpointClash(double param, IwPolyPointClass classOnA, IwPolyPointClass classOnB, ref IwSolution solution,
        ref IntersectionSegment segment)
    {
        if (!IsOnFaceOrEdge(classOnA.PointClass) || !IsOnFaceOrEdge(classOnB.PointClass))
            return false;
        return FillSolution(param, classOnA, classOnB, ref solution, ref segment);
    }

    /// <summary>
    /// An end point of an interval of the intersection segment clashes when it lies on both
    /// faces, vertices included; the solution then holds the point with its place on each face.
    /// </summary>
    private static bool IsEndpointClash(double param, IwPolyPointClass classOnA, IwPolyPointClass classOnB, ref IwSolution solution,
        ref IntersectionSegment segment)
    {
        if (!IsOnFace(classOnA.PointClass) || !IsOnFace(classOnB.PointClass))
            return false;
        return FillSolution(param, classOnA, classOnB, ref solution, ref segment);
    }

    /// <summary>
    /// Two faces, exact or one exact and one polygonal, cross when a curve of their intersection
    /// runs through the interior of both (its midpoint is inside each face, off its edges and vertices).
    /// </summary>
    private static bool FacesCross(Face faceA, Face faceB, double tol)
    {
        var curves = BooleanOperations.IntersectFaces(faceA, faceB, tol, 15.0);
        return curves == null || curves.Any(c => IsInsideFace(faceA, c.Item1) && IsInsideFace(faceB, c.Item1));

        static bool IsInsideFace(Face f, IwCurve curve)
        {
            var point = curve.EvaluatePoint(curve.NaturalInterval.Mid);
            if (f.Get() is IwPolyFace polyFace)
            {
                polyFace.PointInPolygon(point, out bool inside, out var onEdge, out var onVertex);
                return inside && onEdge == null && onVertex == null;
            }
            var face = f.Get<IwFace>();
            var uv = face.Surface.DropPoint(point, face.Tolerance);
            var pointClass = new IwPointClass();
            if (uv.HasValue)
                face.PointClassify(uv.Value, true, true, ref pointClass);
            return pointClass.PointClass == IwPointClassType.Face;
        }
    }

    private static bool IsOnFaceOrEdge(IwPolyPointClassType type) =>
        type == IwPolyPointClassType.OnFace || type == IwPolyPointClassType.OnEdge;

    private static bool IsOnFace(IwPolyPointClassType type) =>
        IsOnFaceOrEdge(type) || type == IwPolyPointClassType.OnVertex || type == IwPolyPointClassType.OnPoint;

    private static bool FillSolution(double param, IwPolyPointClass classOnA, IwPolyPointClass classOnB, ref IwSolution solution,
        ref IntersectionSegment segment)
    {
        var point = segment.segStart + param * segment.segVec;
        int numObjects = 0;
        int numVariables = 0;
        CopyPointToSolution(classOnA, point, ref solution, ref numObjects, ref numVariables);
        CopyPointToSolution(classOnB, point, ref solution, ref numObjects, ref numVariables);
        solution.m_lNumObjects = numObjects;
        solution.m_lNumVariables = numVariables;
        return true;
    }
}
