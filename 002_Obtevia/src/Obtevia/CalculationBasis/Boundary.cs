/*
 * Holds a brep, a tolerance and a map from edges to bounding information, and tests points against
 * the brep's faces.
 */
using System.Collections.Generic;
using System.Numerics;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.Tessellation;
using Teltazo.SolidsSharp.Core;

namespace Obtevia.CalculationBasis
{
    public class Boundary
    {
        private readonly Brep _brep;
        private readonly double _tol;
        public Brep Brep => _brep;
        public double Tol => _tol;

        private readonly Dictionary<Edge, BoundingElementsFinder.BoundingInfo> _edgeToBoundingMap = new();
        public IReadOnlyDictionary<Edge, BoundingElementsFinder.BoundingInfo> EdgeToBoundingMap => _edgeToBoundingMap;

        /// <summary>
        /// Leaves the tolerance at 0 and the edge map empty.
        /// </summary>
        public Boundary()
        {
            _brep = Brep.Empty();
        }

        public Boundary(Brep brep, Dictionary<Edge, BoundingElementsFinder.BoundingInfo> edgeToBoundingMap, double tol)
        {
            _brep = brep;
            // Keeps the caller's dictionary itself, so later changes to it show through
            // EdgeToBoundingMap.
            _edgeToBoundingMap = edgeToBoundingMap;
            _tol = tol;
        }

        public bool IsEmpty()
        {
            return _brep.IsEmpty();
        }

        public bool IsPointInside(IwVector3d point)
        {
            // first naiv approach: check if the point intersects any face
            foreach (var face in _brep.EnumerateFaces())
            {
                // Only faces are tested, with their boundaries included, so a point enclosed by
                // the brep but lying off every face gives false.
                if (TopologyAnalysis.IsPointOnFace(face, point, allowBoundary: true, tol: _tol))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
