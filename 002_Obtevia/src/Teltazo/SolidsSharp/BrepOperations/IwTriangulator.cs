/*
 * Triangulates brep faces in phases that share per-face state. Phase1SetupBrepMT takes the given
 * faces and adds every face touching their edges. It builds a tessellation grid per face in
 * parallel, then computes split parameters for each edge so that the faces sharing it divide it
 * consistently. Phase2CreateFacePolygons turns a face's grid and those splits into a UV
 * triangulation. OutputFacePolygons passes that triangulation to a callback, and
 * Phase3DeleteFacePolygons disposes of it and drops the face's entry. Phase 1 must run on a brep
 * before the other phases are used for its faces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Obtevia;
using Obtevia.Telemetry;
using OblaVio.Tessellation;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.BrepOperations
{
    public partial class IwTriangulator
    {
        public int NumberThreads { get; set; }
        private IwBrep? _brep;
        private IwCurveTessDriver _curveTess;
        private TessellationTolerances _surfaceTessTolerances;
        /// <summary>
        /// Per-face grid and triangulation: entries are added in phase 1, the triangulation is
        /// filled in phase 2, and entries are removed in phase 3.
        /// </summary>
        private Dictionary<IwFace, FaceAuxiliaryData> _faceTessData;
        private Dictionary<IwEdge, List<double>> _edgeToSplits;
        private bool _showSeamEdges = true;

        public IwTriangulator(
            IwCurveTessDriver curveTess,
            TessellationTolerances surfaceTessTol, 
            bool showSeamEdges)
        {
            NumberThreads = Environment.ProcessorCount;
            _brep = null;
            _curveTess = curveTess;
            _surfaceTessTolerances = surfaceTessTol;
            _faceTessData = new Dictionary<IwFace, FaceAuxiliaryData>();
            _edgeToSplits = new Dictionary<IwEdge, List<double>>();
            _showSeamEdges = showSeamEdges;
        }
        
        public void CreateFaceTessCache(IwFace face)
        {
            // Cylinders, cones, spheres and tori get a RegularGrid, planes a PlaneGrid, and any
            // other surface a SplineBasedGrid built from the whole face.
            ISurfaceTessellationGrid? grid = face.Surface switch
            {
                IwPlane => new PlaneGrid(),
                IwCylinder cylinder => new RegularGrid(cylinder, _surfaceTessTolerances),
                IwCone cone => new RegularGrid(cone, _surfaceTessTolerances),
                IwSphere sphere => new RegularGrid(sphere, _surfaceTessTolerances),
                IwTorus torus => new RegularGrid(torus, _surfaceTessTolerances),
                _ => new SplineBasedGrid(face, _surfaceTessTolerances)  // General case
            };

            // The lock is needed because phase 1 calls this from Parallel.ForEach; Dictionary.Add
            // throws if the face already has an entry.
            lock (_faceTessData)
            {
                _faceTessData.Add(face, new FaceAuxiliaryData {Grid = grid});
            }
        }
        
        public bool OutputFacePolygons(IwFace face, IwPolygonOutputCallback polygonOutput)
        {
            // Returns false when the face has no entry or phase 2 has not stored a triangulation
            // for it.
            if (_faceTessData.TryGetValue(face, out var data) && data.UVTriangles != null)
                return data.UVTriangles.OutputPolygons(polygonOutput);
            
            return false;
        }
        
        public void Phase1SetupBrepMT(IwBrep brepOnTessellation, ParallelOptions parallelOpt, out bool someFacesFailedToTessellate)
        {
            using var scope = QLog.NamedScope(QLogArea.SolidsKernel, "IwTriangulator.Phase1SetupBrepMT");
            
            if (brepOnTessellation == null)
                throw new ArgumentNullException();

            someFacesFailedToTessellate = false;

            _brep = brepOnTessellation;
            _brep.EditingEnabled = true;
            _brep.MakeComposites = true;
            // Face data and edge splits from any earlier run are cleared here.
            _faceTessData.Clear();
            _edgeToSplits.Clear();
            var kTol = _brep.Tolerance;
            
            var facesOnTessellation = _brep.GetFaces();
            if (!facesOnTessellation.Any())
                return;

            // Determine faces which are adjacent to the surface
            var edgesOnTessellation = new HashSet<IwEdge>();
            var facesOnTessellationSet = new HashSet<IwFace>();
            foreach (var face in facesOnTessellation)
            {
                facesOnTessellationSet.Add(face);
                foreach (var iwEdge in face.EnumerateEdges())
                {
                    edgesOnTessellation.Add(iwEdge);
                }
            }
                
            
            // Adds each face that shares an edge with an input face, so these neighbours also get
            // grids and shared edges split the same way; the set keeps the list free of repeats.
            // Only one ring is added, because edges of the newly added faces are not collected.
            foreach (var edge in edgesOnTessellation)
            {
                foreach (var face in edge.EnumerateFaces())
                {
                    if (facesOnTessellationSet.Add(face))
                        facesOnTessellation.Add(face);
                }
            }

            var anyFaceFailed = false;
            Parallel.ForEach(facesOnTessellation, parallelOpt, (IwFace face) =>
            {
                // Trim curves are created outside the try, so an exception here is not caught per
                // face and leaves Parallel.ForEach as an AggregateException.
                face.CreateTrimCurves(false, null, null, out _, out _, out _,
                    out _, out _, out _);
                try
                {
                    CreateFaceTessCache(face);
                }
                catch (Exception e)
                {
                    // A failed grid is logged and flagged, so that face gets no cache entry, and
                    // GetEdgeSplits skips its edgeuses.
                    QTelemetry.TrackException(QLogLevel.Warning, e, null);
                    // Several threads may write this flag, but they only ever set it to true, so
                    // their writes agree.
                    anyFaceFailed = true;
                }
            });
            someFacesFailedToTessellate = anyFaceFailed;

            // for each edge of the surface mesh we need to calculate split points such that in UV space 
            // the tessellation split points are also on the adjacent faces of the surface mesh
            foreach (var edge in edgesOnTessellation)
            {
                // Splits are computed only after every grid exists, because GetEdgeSplits reads
                // the grids of all faces using the edge.
                _edgeToSplits.Add(edge, GetEdgeSplits(edge, facesOnTessellationSet));
            }
        }
        
        /// <summary>
        /// Returns sorted normalized parameters inside the edge where it must be cut. Base points
        /// come from isolines or curve tessellation. Points closer than the vertex tolerances allow
        /// are merged, then intervals are bisected until every adjacent grid accepts them. The
        /// first and last entries are dropped at the end.
        /// </summary>
        private List<double>? GetEdgeSplits(IwEdge edge, HashSet<IwFace> facesOnTessellation)
        {
            List<(IwEdgeuse Edgeuse, ISurfaceTessellationGrid Grid)> edgeusesOnTessellation = new(4);

            // Checks the segment on each non-degenerate edgeuse, mapping t to 1 - t when the
            // edgeuse runs against the edge. For example, 0.2 to 0.4 on a reversed edgeuse is
            // checked at 0.8 and 0.6. A result above 1 from any grid asks for a split.
            bool IsSplitRequired(double from, double to)
            {
                foreach (var (edgeuse, surfaceGrid) in edgeusesOnTessellation)
                {
                    if (!edgeuse.UVTrimCurve.IsDegenerate())
                    {
                        var sense = edgeuse.Orientation == IwOrientationType.SameOrientation;
                        edgeuse.NormalizedEvaluate(sense ? from : 1 - from, 
                            true, out var pOne);
                        edgeuse.NormalizedEvaluate(sense ? to : 1 - to,
                            true, out var pTwo);

                        if (surfaceGrid.CheckAgainstSurfaceCache(pOne, pTwo, 1,
                                false, _brep!.Tolerance)>1)                            
                            return true;
                    }
                }
                return false;
            }

            // Only edgeuses whose face is in the set and has a grid take part, so faces whose grid
            // creation failed are skipped.
            foreach (var edgeuse in edge.EnumerateEdgeuses())
            {
                if (facesOnTessellation.Contains(edgeuse.Face) &&
                    _faceTessData.TryGetValue(edgeuse.Face, out var faceData) && faceData.Grid != null)
                    edgeusesOnTessellation.Add((edgeuse, faceData.Grid));
            }

            List<double>? uLineSplits = null;

            // The first edgeuse whose GetEdgeSplitsAccordingToIsolines returns non-null supplies
            // the base splits, and the rest are not consulted.
            foreach (var (edgeUse, surfaceGrid) in edgeusesOnTessellation)
            {
                uLineSplits = GetEdgeSplitsAccordingToIsolines(edgeUse, surfaceGrid);
                if (uLineSplits!=null) break;
            }
            
            using var checkout = ObjectPool.CheckoutList(
                4*((uLineSplits != null) ? uLineSplits.Count : 8), out var splits, uLineSplits);
            
            if (uLineSplits == null)
            {
                // Tessellate the original edge to get split locations
                var range = edge.Interval;
                using var edgeSplitParamsCheckout = ObjectPool.CheckoutList<double>(32, 
                    out var edgeSplitParameters);
                _curveTess.TessellateCurve(edge, edge.Curve, range, edgeSplitParameters);
                foreach (var param in edgeSplitParameters)
                {
                    // The tessellation returns parameters in the edge's own interval, which are
                    // mapped back to the normalized scale that range.Evaluate takes.
                    splits.Add(range.GetNormalizedParameter(param));
                }
            }
            else
            {
                var range = edge.Interval;
                // The isoline values are copied aside so splits can be refilled. Each consecutive
                // pair bounds one curve tessellation, so the tessellation points stay between
                // neighbouring isolines.
                using var checkoutUlineSplits = ObjectPool.CheckoutList(splits.Count, 
                    out var ulineSplits, splits);
                splits.Clear();
                for (var i = 1; i < ulineSplits.Count; i++)
                {
                    using var uSplitParamscheckout = ObjectPool.CheckoutList<double>(32, 
                        out var uSplitParams);
                    _curveTess.TessellateCurve(edge, edge.Curve, new IwExtent1d(
                        range.Evaluate(ulineSplits[i-1]), 
                        range.Evaluate(ulineSplits[i])), uSplitParams);
                    foreach (var param in uSplitParams)
                    {
                        splits.Add(range.GetNormalizedParameter(param));
                    }
                }
            }

            // Sorting is required because the filter below compares each point only with the last
            // point it kept.
            splits.Sort();

            // This is compared against squared distance; for vertex tolerances of 0.01 and 0.01,
            // points within 0.01 of the last kept point are dropped.
            var squareKTol = edge.StartVertex.Tolerance * edge.EndVertex.Tolerance;

            //remove splits that are too close


            var newUsplits = new List<double>(splits.Count)
            {
                splits[0]
            };

            var lastPoint = edge.EvaluatePoint(splits[0]);

            for (var i = 1; i < splits.Count; i++)
            {
                var value = splits[i];
                var point = edge.EvaluatePoint(value);
                if (lastPoint.DistanceBetweenSquared(point) > squareKTol)
                {
                    lastPoint = point;
                    newUsplits.Add(value);
                }
            }

            // The true last split replaces the last kept value, so the list still ends at the
            // final parameter even if that point was merged away. With only one value kept, 1.0 is
            // appended so there is an interval to test.
            if (newUsplits.Count > 1)
                newUsplits[^1] = splits[^1];
            else
                newUsplits.Add(1.0);
            
            // i advances only when an interval is accepted, so a new midpoint is retested left
            // half first. For example, a failing [0,1] becomes [0,0.5,1], and [0,0.5] is tested
            // next.
            for (var i = 0; i < newUsplits.Count-1;)
            {
                var start = newUsplits[i];
                var end = newUsplits[i + 1];

                if (IsSplitRequired(start, end)) // add extra split in middle
                    newUsplits.Insert(i+1, 0.5 * (start + end));
                else
                    i++;
            }
            
            // Removing both end entries leaves only the interior split parameters.
            newUsplits.RemoveLast();
            newUsplits.RemoveAt(0);

            return newUsplits;            
        }

        public IwStatus Phase2CreateFacePolygons(IwFace face)
        {
            using var scope = QLog.NamedScope(QLogArea.SolidsKernel, "IwTriangulator.Phase2CreateFacePolygons");
            // A face has no entry if its grid creation threw in phase 1 or it was not part of that
            // run.
            if (!_faceTessData.TryGetValue(face, out var faceAuxiliaryData))
            {
                QLog.LogError()?.Message("No data for face on tessellation");
                return IwStatus.Error;    
            }
            if (faceAuxiliaryData.Grid == null)
            {
                return IwStatus.Error;    
            }
            
            var triangulation2D = new Triangulation2d();
            
            // The whole edge-split map is passed in, so the boundary points on this face match
            // those of neighbouring faces.
            if (!triangulation2D.GenerateFaceUVTriangles(face, 
                    faceAuxiliaryData.Grid, _edgeToSplits, _showSeamEdges))
            {
                QLog.LogError()?.Message("Phase2CreateFacePolygons error from AddQuadBoundaries");
                return IwStatus.Error;
            }

            // The triangulation is stored only on success, and OutputFacePolygons reads it from
            // here.
            faceAuxiliaryData.UVTriangles = triangulation2D;

            return IwStatus.Success;
        }

        public void Phase3DeleteFacePolygons(IwFace face)
        {
            // After removal, OutputFacePolygons returns false and Phase2CreateFacePolygons returns
            // Error for this face.
            lock (_faceTessData)
            {
                if (_faceTessData.TryGetValue(face, out var faceTessData))
                {
                    faceTessData?.UVTriangles?.Dispose();
                    _faceTessData.Remove(face);
                }
            }
        }
    }
}
