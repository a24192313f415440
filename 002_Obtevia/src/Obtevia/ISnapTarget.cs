/*
 * Declares a snap target that exposes its subentity path, area and center, answers a snap distance
 * query along a direction, writes its outline points into a caller's span, and draws itself
 * asynchronously through ISnapDrawMethods.
 */
using Teltazo.SolidsSharp.Core;
using System;
using System.Threading.Tasks;

namespace Obtevia
{
    public interface ISnapTarget
    {
        GeometryTable.FullSubentPath FSP { get; }
        double Area { get; }
        public IwVector3d Center { get; }
        /// <summary>
        /// Returns a nullable distance; the angular tolerance is in degrees and defaults to 0.01.
        /// </summary>
        double? GetSnapDistance(IwVector3d basePoint, IwVector3d direction, double angularTolDegrees = 0.01);
        /// <summary>
        /// Takes the caller's span as the buffer for the outline points and returns a span.
        /// </summary>
        Span<IwVector3d> GetOutlines(Span<IwVector3d> points);
        Task Draw(ISnapDrawMethods drawMethods);
    }

    public interface ISnapDrawMethods
    {
        Task DrawFsp(GeometryTable.FullSubentPath fsp);
        void DrawPoint(IwVector3d point, GeometryTable geometryTable);
        void DrawLine(IwVector3d from, IwVector3d to, GeometryTable geometryTable);
    }

    /// <summary>
    /// Flags combine bitwise: each is its own bit, All is 15 and None is 0.
    /// </summary>
    [Flags]
    public enum SnapPointsTypeFlags
    {
        eVertex = 1,
        eMidEdge = 2,
        ePlanarFace = 4,
        eLinearEdge = 8,

        All = eVertex | eMidEdge | ePlanarFace | eLinearEdge,
        None = 0
    }


}
