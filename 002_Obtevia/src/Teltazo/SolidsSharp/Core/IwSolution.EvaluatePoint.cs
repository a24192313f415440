using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Core
{
    public partial struct IwSolution
    {
        /// <summary>
        /// The point of the solution on object <paramref name="objectIndex"/>: its variables
        /// (one for a curve or an edge, u and v for a surface or a face, none for a vertex) follow
        /// those of the objects before it, at the solution's start, or at its end when
        /// <paramref name="atStart"/> is false. Null when the object can't be evaluated.
        /// </summary>
        public readonly IwVector3d? EvaluatePoint(int objectIndex = 0, bool atStart = true)
        {
            if (objectIndex < 0 || objectIndex >= m_lNumObjects || objectIndex >= 2)
                return null;
            int offset = 0;
            for (int i = 0; i < objectIndex; i++)
            {
                int count = VariableCount(m_apObjects[i]);
                if (count < 0)
                    return null;
                offset += count;
            }
            var end = atStart || m_eSolutionType != IwSolutionType.RangeOfValues ? m_vStart : m_vEnd;
            switch (m_apObjects[objectIndex])
            {
                case IwCurve curve:
                    curve.EvaluatePoint(end[offset], out IwVector3d curvePoint);
                    return curvePoint;
                case IwEdge edge:
                    edge.Curve.EvaluatePoint(end[offset], out IwVector3d edgePoint);
                    return edgePoint;
                case IwSurface surface:
                    surface.EvaluatePoint(new IwVector2d(end[offset], end[offset + 1]), out var surfacePoint);
                    return surfacePoint;
                case IwFace face:
                    face.Surface.EvaluatePoint(new IwVector2d(end[offset], end[offset + 1]), out var facePoint);
                    return facePoint;
                case IwVertex vertex:
                    return vertex.Point;
                case IwPolyVertex polyVertex:
                    return polyVertex.Point;
                default:
                    return null;
            }
        }

        private static int VariableCount(IwObject obj)
        {
            switch (obj)
            {
                case IwCurve:
                case IwEdge:
                    return 1;
                case IwSurface:
                case IwFace:
                    return 2;
                case IwVertex:
                case IwPolyVertex:
                    return 0;
                default:
                    return -1;
            }
        }
    }
}
