using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Newtonsoft.Json;
using OblaVio.BrepVariants;
using System.Collections.Generic;

namespace Obtevia.GeometryOperations
{
    public static class OpeningEdgeSweepUtilities
    {
        /// <summary>
        /// Describes an opening contour by its centroid, normal, middle surface, thickness and the
        /// edges that bound it.
        /// </summary>
        public struct EdgesContour
        {
            public readonly IwVector3d Centroid;
            public readonly IwVector3d Normal;
            public readonly IwSurface MiddleSurface;
            public readonly double Thickness;

            /// <summary>
            /// The list is stored by reference, so readonly stops reassignment but not changes to
            /// the list.
            /// </summary>
            public readonly List<OblaVio.BrepVariants.Edge> ContourEdges;

            public EdgesContour(IwVector3d centroid, IwVector3d normal, IwSurface middleSurface, List<OblaVio.BrepVariants.Edge> contourEdges, double thickness)
            {
                Centroid = centroid;
                Normal = normal;
                MiddleSurface = middleSurface;
                ContourEdges = contourEdges;
                Thickness = thickness;
            }
        }
    }
}
