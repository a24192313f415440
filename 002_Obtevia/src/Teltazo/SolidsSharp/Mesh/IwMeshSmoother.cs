/*
 * Static helpers relating mesh points to a surface: DropToSurface finds UV coordinates for a 3D
 * point, and GetPoint evaluates a surface at a 2D vector built from a vertex point.
 */
using System.Collections.Concurrent;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Mesh;

public class IwMeshSmoother
{
    static IwVector2d DropToSurface(IwSurface surface, IwVector3d point3d, IwVector2d guessUV)
    {
        IwVector2d result = new();
        IwSolution oSolution = default;
        // Runs a local minimization over the whole natural UV domain, seeded with guessUV; on
        // success the first two solution entries become the UV, otherwise DropPoint supplies it.
        surface.LocalPointSolve(surface.NaturalUVDomain, IwSolverOperationType.Minimize, point3d, guessUV, out bool pbSolved, ref oSolution);
        if (pbSolved)
        {
            result.x = oSolution.m_vStart[0];
            result.y = oSolution.m_vStart[1];
        }
        else surface.DropPoint(point3d, out result);
   
        return result;
    }
    
    static IwVector3d GetPoint(IwSurface surface, IwPolyVertex vertex)
    {
        IwVector3d point = vertex.Point;
        // With a null surface the vertex point is returned unchanged.
        surface?.EvaluatePoint(new IwVector2d(point), out point);
        return point;
    }
}
