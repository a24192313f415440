using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;

namespace OblaVio.BrepAnalysis;

public static class PointClassification
{
    /// <summary>
    /// Returns the 3D part of the point classification (point on face, edge or vertex) as <see cref="IwVector3d"/>.
    /// </summary>
    /// <param name="pointClassification">The point classification object for the classification in question.</param>
    /// <returns>The world coordinates of the point classification, <c>null</c> if the point classification points to unclassifiable object.</returns>
    public static IwVector3d? GetPoint(this IwPointClass pointClassification)
    {
        // The face case evaluates the surface at the UV parameter and the edge case evaluates the
        // curve at the curve parameter; only the parameter matching the sub-entity is read.
        switch (pointClassification.GetSubEntity())
        {
            case IwFace face:
                // The evaluated point is returned without checking the outcome of EvaluatePoint.
                face.Surface.EvaluatePoint(pointClassification.SurfUVParameter, out var pPointFace);
                return pPointFace;
            case IwEdge edge:
                edge.Curve.EvaluatePoint(pointClassification.CrvParameter, out IwVector3d pPointEdge);
                return pPointEdge;
            case IwVertex vertex:
                return vertex.Point;
            default:
                return null;
        }
    }

    /// <summary>
    /// Returns the classified <see cref="IwPointHit"/> structure of a point classification, holding the point and the hit topology.
    /// </summary>
    /// <param name="pointClassification">The point classification object for the classification in question.</param>
    /// <returns>The world coordinates of the point classification and one of <see cref="IwVertex"/>, <see cref="IwEdge"/> or <see cref="IwFace"/> depending on the classification of the point, <c>null</c> if the point classification points to unclassifiable object.</returns>
    public static IwPointHit? GetPointAndHit(this IwPointClass pointClassification)
    {
        // Mirrors GetPoint, so the point and the topology it comes from always agree; keep both
        // switches in step when adding a case.
        switch (pointClassification.GetSubEntity())
        {
            case IwFace face:
                face.Surface.EvaluatePoint(pointClassification.SurfUVParameter, out var pPointFace);
                return new IwPointHit(pPointFace, face);
            case IwEdge edge:
                edge.Curve.EvaluatePoint(pointClassification.CrvParameter, out IwVector3d pPointEdge);
                return new IwPointHit(pPointEdge, edge);
            case IwVertex vertex:
                return new IwPointHit(vertex.Point, vertex);
            default:
                return null;
        }
    }

    /// <summary>
    /// Each cast is checked against the classification type, so a mismatched ObjectUsed gives null
    /// rather than an exception; GetPoint and GetPointAndHit then fall to their default branch.
    /// </summary>
    public static IwTopology GetSubEntity(this IwPointClass pointClassification) => pointClassification.PointClass switch
    {
        IwPointClassType.Face => pointClassification.ObjectUsed as IwFace,
        IwPointClassType.Edge => pointClassification.ObjectUsed as IwEdge,
        IwPointClassType.Vertex => pointClassification.ObjectUsed as IwVertex,
        _ => null
    };


    /// <summary>
    /// Classified point hit data structure.
    /// </summary>
    public struct IwPointHit
    {
        /// <summary>
        /// Point coordinates in 3D world space.
        /// </summary>
        public readonly IwVector3d HitPoint;
        /// <summary>
        /// One field of the vertex is set but the others of the triple are unset, another one of the triple is set in the event of a hit being made on a boundary vertex or edge.
        /// </summary>
        public readonly IwFace HitFace;
        public readonly IwEdge HitEdge;
        public readonly IwVertex HitVertex;

        /// <summary>
        /// Constructor for vertex point classification hits.
        /// </summary>
        public IwPointHit(IwVector3d hitPoint, IwVertex hitVertex)
        {
            HitPoint = hitPoint;
            HitVertex = hitVertex;
            // Both enumerations are walked twice, once by Any and once by First, so they must
            // yield the same first element on each pass.
            var faceEnumerated = hitVertex.EnumerateFaces();
            var edgeEnumerated = hitVertex.EnumerateEdges();
            // Only the first adjacent face is kept; a vertex shared by several faces yields
            // whichever the enumeration returns first, and an isolated vertex leaves the face
            // null.
            HitFace = faceEnumerated.Any() ? faceEnumerated.First() : null;
            // Likewise only the first edge is kept, so HitEdge is one of possibly many edges
            // meeting at the vertex, or null when none does.
            HitEdge = edgeEnumerated.Any() ? edgeEnumerated.First() : null;
        }

        /// <summary>
        /// Constructor for edge point classification hits.
        /// </summary>
        public IwPointHit(IwVector3d hitPoint, IwEdge hitEdge)
        {
            HitPoint = hitPoint;
            HitEdge = hitEdge;
            var faceEnumerated = hitEdge.EnumerateFaces();
            // An edge bordered by two faces still records just one of them; a free edge with no
            // face leaves HitFace null.
            HitFace = faceEnumerated.Any() ? faceEnumerated.First() : null;
            // A struct constructor must assign every field, so the unused vertex slot is set to
            // null explicitly.
            HitVertex = null;
        }

        /// <summary>
        /// Constructor for face point classification hits.
        /// </summary>
        public IwPointHit(IwVector3d hitPoint, IwFace hitFace)
        {
            HitPoint = hitPoint;
            HitFace = hitFace;
            // A face hit never sets edge or vertex, so a non-null HitEdge or HitVertex means the
            // hit lay on an edge or vertex.
            HitEdge = null;
            HitVertex = null;
        }
    }

    /// <summary>
    /// Classified point hit on casted rays to polygons.
    /// </summary>
    public struct IwPolyPointHit
    {
        /// <summary>
        /// Point coordinates in 3D world space.
        /// </summary>
        public readonly IwVector3d HitPoint;

        /// <summary>
        /// One field of the vertex is set but the others of the triple are unset, another one of the triple is set in the event of a hit being made on a boundary vertex or edge.
        /// </summary>
        public readonly IwPolyFace HitFace;
        public readonly IwPolyEdge HitEdge;
        public readonly IwPolyVertex HitVertex;

        /// <summary>
        /// Constructor for face point classification hits.
        /// </summary>
        public IwPolyPointHit(IwVector3d hitPoint, IwPolyFace hitFace)
        {
            // As with the solid face constructor, edge and vertex stay null for interior face
            // hits.
            HitPoint = hitPoint;
            HitFace = hitFace;
            HitEdge = null;
            HitVertex = null;
        }
        
        /// <summary>
        /// Constructor for point hits.
        /// </summary>
        public IwPolyPointHit(IwVector3d hitPoint, IwPolyFace hitFace, IwPolyEdge hitEdge, IwPolyVertex hitVertex)
        {
            HitPoint = hitPoint;
            HitFace = hitFace;
            HitEdge = hitEdge;
            HitVertex = hitVertex;
        }
    }
}
