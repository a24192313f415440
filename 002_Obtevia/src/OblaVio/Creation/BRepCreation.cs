/*
 * Builds breps from simpler inputs: an extent becomes a box primitive moved to the extent's
 * midpoint, and a pseudo-box becomes a sheared box along its normalized basis axes. A surface with
 * trim curves becomes a one-face brep through one of two translators, neither of which runs
 * cleanup. A plane bounded only by lines goes through the polygon translator using the curves'
 * start points. Every other case wraps each curve as an edge, then builds a loop, a face and a
 * shell description around them.
 */
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using OblaVio.BrepTranslation;
using OblaVio.BrepVariants;
using OblaVio.CurveAnalysis;
using OblaVio.Transformations;
using Brep = OblaVio.BrepVariants.Brep;

namespace OblaVio.Creation
{
    public static class BRepCreation
    {
        public static IwBrep CreateBrep(this IwExtent3d extent)
        {
            // The transform carries only the extent's midpoint and unit X/Y axes at scale 1, so it
            // moves the box without rotating or resizing it.
            var boxTransformation = new TransformSRT(extent.Mid, IwVector3d.UnitX, IwVector3d.UnitY, 1);

            var diag = extent.DiagonalVector;
            // The box sizes are the diagonal's components, so a degenerate extent gives a box with
            // a zero-length side.
            var box = PrimitiveCreation.CreateBox(diag.x, diag.y, diag.z);

            boxTransformation.TransformIwBrep(box);

            return box;
        }

        public static IwBrep CreateBrep(this IwPseudoBox box) 
        {
            // Create brep from pseudoBox
            var boxOrigin = box.Min;

            var boxBasis = box.GetBasis();

            var interval = box.GetIntervals();

            // Each size is the span of the pseudo-box's intervals along one basis axis; an
            // interval from (0,0,0) to (2,3,4) gives sizes 2, 3 and 4.
            var xSize = interval.Max.x - interval.Min.x;
            var ySize = interval.Max.y - interval.Min.y;
            var zSize = interval.Max.z - interval.Min.z;

            // The axes are normalized so that the interval spans alone set the side lengths of the
            // sheared box.
            var xAxis = boxBasis.XAxis.Normalize();
            var yAxis = boxBasis.YAxis.Normalize();
            var zAxis = boxBasis.ZAxis.Normalize();

            var newBox = PrimitiveCreation.CreateShearedBox(xSize, ySize, zSize, boxOrigin, xAxis, yAxis, zAxis);

            return newBox;
        }

        public static Brep BrepFromSurfaceAndTrimCurves(IwSurface surface, List<IwCurve> trimCurves, double tol)
        {
            // Special case: polyline cutters
            if (surface is IwPlane && trimCurves.All(c => CurveAnalysis.CurveAnalysis.IsLine(c)))
            {
                // Polygon vertices follow the order of trimCurves, one per line. An empty
                // trimCurves list also satisfies All and lands here with no points.
                var polyPoints = new List<IwVector3d>(trimCurves.Select(c => c.StartPoint));
                var polyFaceInfo = new PolyFaceInfo(polyPoints, null);
                return (Brep)ExternalToPolyBrepTranslation.TranslateGivenTolNoCleanup([polyFaceInfo], tol);
            }

            // Each curve becomes an edge from its own start point to its end point, and every edge
            // and edge use takes SameOrientation, so curve direction must already run along the
            // loop.
            var edgeUseInfos = trimCurves.Select(c => new EdgeInfo(IwOrientationType.SameOrientation, c, c.StartPoint, c.EndPoint))
                                         .Select(e => new EdgeUseInfo(IwOrientationType.SameOrientation, e)).ToList();
            var loopInfo = new LoopInfo(edgeUseInfos, false);
            // The face gets this single loop and an empty list as its last argument.
            var faceInfo = new FaceInfo(IwOrientationType.SameOrientation, surface, loopInfo, []);
            var shellInfo = new ShellInfo([faceInfo]);
            var brep = ExternalToBrepTranslation.TranslateNoCleanup(shellInfo, tol);
            return (Brep)brep;
        }
    }
}
