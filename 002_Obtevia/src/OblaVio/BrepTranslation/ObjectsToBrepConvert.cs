/*
 * Turns curves, surfaces, trimmed faces, polygonal faces and 2D/3D profiles into B-rep bodies. The
 * object-level ConvertToBrep dispatches on runtime type to typed overloads. Curves become wire
 * edges between shell vertices, and a bare surface becomes a two-sided sheet built directly
 * through BrepConstructor. Trimmed faces and planar profiles are described as FaceInfo/ShellInfo
 * and passed to ExternalToBrepTranslation. Polygonal faces are reduced to point loops, wrapped in
 * PolyFaceInfo and passed to ExternalToPolyBrepTranslation; PolyFaceInfo, PolyLoopInfo and
 * PolyEdgeInfo store each edge only by its start vertex, so every loop closes implicitly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using OblaVio.Booleans.IntersectionGraph;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.Creation;
using OblaVio.MathUtilities;
using OblaVio.Profiles;
using Obtevia.Utils;
using Face = OblaVio.BrepVariants.Face;
using Vertex = Teltazo.SolidsSharp.Brep.IwVertex;

namespace OblaVio.BrepTranslation
{

    public static class ObjectsToBrepConvert
    {
        #region From IwObject
        /// <summary>
        /// The first matching case wins, so an object that fits several patterns takes the earliest
        /// one. A null object or an unlisted type falls to the default and yields an empty Brep.
        /// Cases that produce an IwBrep rely on a conversion to BrepVariants.Brep.
        /// </summary>
        public static BrepVariants.Brep ConvertToBrep(this IwObject obj)
        {
            switch (obj)
            {
                case IwCurve curve:
                    return curve.ConvertToBrep();
                case IwSurface surface:
                    return surface.ConvertToBrep();
                case IwBrep brep:
                    return new BrepVariants.Brep(brep);
                case IwPolyBrep polyBrep:
                    return new BrepVariants.Brep(polyBrep);
                case IwPolyFace face:
                    return face.ConvertToBrep();
                case Profile2D profile2:
                    return profile2.ConvertToBrep();
                case Profile3D profile3:
                    return profile3.ConvertToBrep();
                default:
                    return BrepVariants.Brep.Empty();
            }
        }
        
        /// <summary>
        /// With asFace the loops trim a planar face on the XY plane through the origin. Otherwise
        /// outer and inner loop curves are flattened into one list of separate wire edges, and
        /// which curve belonged to which loop is lost.
        /// </summary>
        public static IwBrep ConvertToBrep(this Profile2D profile2d,bool asFace = false)
        {
            if (asFace)
            {
                // No tolerance is given, and noCleanUp is false, so the cleanup translation runs
                // and the tolerance argument is never read.
                return ConvertToBrep(profile2d.OuterLoop, profile2d.InnerLoops,
                    new IwPlane(IwVector3d.Zero, IwVector3d.UnitZ), null, false );
            }
            else
            {
                List<IwCurve> loops = new List<IwCurve>();
                loops.AddRange(profile2d.OuterLoop);
                foreach (var innerLoop in profile2d.InnerLoops)
                {
                    loops.AddRange(innerLoop);
                }

                return ConvertToBrep(loops);
            }
        }

        /// <summary>
        /// Always builds wires, like the non-face path of the Profile2D overload; there is no face
        /// option here.
        /// </summary>
        public static IwBrep ConvertToBrep(this Profile3D profile3d)
        {
            List<IwCurve> loops = new List<IwCurve>();
            loops.AddRange(profile3d.OuterLoop);
            foreach (var innerLoop in profile3d.InnerLoops)
            {
                loops.AddRange(innerLoop);
            }

            return ConvertToBrep(loops);
        }

        /// <summary>
        /// Each curve gets two new vertices of its own, so curves whose ends touch are not joined;
        /// the result is a set of unconnected wires. An empty list returns an empty IwBrep.
        /// </summary>
        public static IwBrep ConvertToBrep(List<IwCurve> curves)
        {
            var cons = new IwBrep();

            // Create vertices from the start and end points of each curve
            foreach (var curve in curves)
            {
                // Each call makes a new shell in the infinite region; only the vertex is kept and
                // tempShell is overwritten.
                cons.MakeShellVertex(cons.InfiniteRegion, curve.StartPoint, out var tempShell,out var startVertex);
                cons.MakeShellVertex(cons.InfiniteRegion, curve.EndPoint, out tempShell, out var endVertex);

                var copiedCurve = curve.Copy();
                // Create an edge from the curve
                cons.MakeWireEdge(cons.InfiniteRegion, startVertex, endVertex,copiedCurve, curve.NaturalInterval, IwOrientationType.SameOrientation, out var createEdge);
            }

            return cons;
        }
        
        /// <summary>
        /// Composite curves are merged into a single B-spline first, so the result always has
        /// exactly one edge. Vertices are placed by evaluating the curve at the interval ends, not
        /// at StartPoint/EndPoint, so a sub-interval gives an edge over just that part. Example:
        /// interval [0.25, 0.75] on a curve with natural interval [0, 1] puts the vertices at
        /// parameters 0.25 and 0.75.
        /// </summary>
        public static IwBrep ConvertToBrep(this IwCurve curve, IwExtent1d? interval = null)
        {
            IwCurve outCurve = null;
            if (curve is IwCompositeCurve compCurve)
            {
                compCurve.MakeCompositeNurb(out IwBSplineCurve nurbs);
                 outCurve = nurbs;
                 curve.CopyNotification(outCurve);
            }
            else
            {
                curve.Copy(out outCurve);
            }
            
            // Use the provided interval or the curve's natural interval
            var actualInterval = interval ?? outCurve.NaturalInterval;
            var cons = new IwBrep();
            var startPoint = outCurve.EvaluatePoint(actualInterval.Min);
            cons.MakeShellVertex(cons.InfiniteRegion, startPoint, out var tempShell, out var startVertex);
            var endPoint = outCurve.EvaluatePoint(actualInterval.Max);
            cons.MakeShellVertex(cons.InfiniteRegion, endPoint, out tempShell, out var endVertex);

            // Create an edge from the curve
            cons.MakeWireEdge(cons.InfiniteRegion, startVertex, endVertex, outCurve, actualInterval,
                IwOrientationType.SameOrientation, out var createEdge);
            return cons;
        }
        
        /// <summary>
        /// Builds a two-sided sheet: one face and one loop shared by two face uses of opposite
        /// orientation in one shell. Each boundary curve of the natural UV domain becomes one edge
        /// carrying two edge uses, one per side, traversed in opposite directions.
        /// </summary>
        public static IwBrep ConvertToBrep(this IwSurface surface)
        {
            const double tolerance = 1e-6;
            var surfaces = new List<IwCurve>();
            var surfaceUVs = new List<IwCurve>();
            var orientations = new List<IwOrientationType>();

            // Create trim curves for the surface
            surface.CreateNaturalTrimCurves(
                surface.NaturalUVDomain,
                IwSrfParamType.UDirection,
                true,
                surfaces,
                surfaceUVs,
                orientations,
                true
            );

            var constructor = new BrepConstructor();
            // The brep object is created first and filled by the constructor calls below; it is
            // returned only after FinalizeBrep.
            var brep = constructor.CreateBrep(tolerance);

            // Create the face from the surface
            var face = constructor.AddFace(surface, surface.NaturalUVDomain, null, tolerance);

            // Create a single loop for the face
            var loop = constructor.CreateLoop();

            // Create a region and shell for the face uses
            var region = constructor.CreateRegion(true, true);
            var shell = constructor.CreateShell(region);

            // Create two face uses: one for each orientation
            var faceUseForward = constructor.CreateFaceUse(shell, face, IwOrientationType.SameOrientation);
            var faceUseBackward = constructor.CreateFaceUse(shell, face, IwOrientationType.OppositeOrientation);

            // Create matching loop uses for both face uses
            var loopUseForward = constructor.CreateLoopUse(faceUseForward, loop);
            var loopUseBackward = constructor.CreateLoopUse(faceUseBackward, loop);

            // Dictionary to track edges by their curve
            var edgeDictionary = new Dictionary<IwCurve, IwEdge>();
            // Holds the loop's vertices in traversal order; the last entry is the end of the
            // previous edge, where the next new edge starts.
            var VertexList = new List<Vertex>();

            // Construct edges and their corresponding edge uses
            for (int i = 0; i < surfaces.Count; i++)
            {
                var surfaceCurve = surfaces[i];
                // The UV list may be shorter than the 3D list; a missing UV curve becomes null.
                var uvCurve = i < surfaceUVs.Count ? surfaceUVs[i] : null;
                var outputOrientation = orientations[i];
                // Decides which end of the curve is the loop-order start: StartPoint when forward,
                // EndPoint when reversed.
                var outputForward = outputOrientation == IwOrientationType.SameOrientation;

                Vertex v1;
                Vertex v2;
                // Check if the curve already has an edge
                if (!edgeDictionary.TryGetValue(surfaceCurve, out var edge))
                {
                    // Create a new edge if it doesn't exist
                    edge = constructor.AddEdge(surfaceCurve, surfaceCurve.NaturalInterval, null, tolerance);
                    edgeDictionary[surfaceCurve] = edge;

                    // Create the start vertex for the first edge, otherwise reuse the last one
                    if (i == 0)
                    {
                        v1 = constructor.AddVertex(
                            outputForward ? surfaceCurve.StartPoint : surfaceCurve.EndPoint,
                            null,
                            tolerance
                        );
                        VertexList.Add(v1);
                    }
                    else
                    {
                        v1 = VertexList[VertexList.Count - 1];
                    }

                    // The last curve always ends on the first vertex, closing the loop without a
                    // duplicate vertex; this check comes before the closed-curve check, so a
                    // closed last curve also ends there. A closed curve elsewhere, such as a full
                    // circle, starts and ends at one vertex.
                    if (i == surfaces.Count - 1)
                    {
                        v2 = VertexList[0];
                    }
                    else if (surfaceCurve.IsClosed(surfaceCurve.NaturalInterval, tolerance))
                    {
                        v2 = v1;
                    }
                    else
                    {
                        v2 = constructor.AddVertex(
                            outputForward ? surfaceCurve.EndPoint : surfaceCurve.StartPoint,
                            null,
                            tolerance
                        );
                        VertexList.Add(v2);
                    }
                }
                else
                {
                    // Use existing vertices from the edge
                    v1 = edge.StartVertex;
                    v2 = edge.EndVertex;
                    if (!outputForward)
                    {
                        // Swap vertices if orientation is opposite
                        (v1, v2) = (v2, v1);
                    }
                    
                    VertexList.Add(v2);
                }

                // Create edge uses for the forward and backward loop uses
                var edgeUse = constructor.CreateEdgeUse(loopUseForward, edge, v1, outputOrientation, false);
                var edgeUseReverse = constructor.CreateEdgeUse(loopUseBackward, edge, v2,
                    IGDirectBrepConstruction.Reverse(outputOrientation), true);

                // Set the UV trim curve pointer and add edge uses
                if (outputForward)
                {
                    edgeUse.SetUVTrimCurvePointer(uvCurve);
                    edge.EdgeuseList.PostInsert(edgeUse);
                    edge.EdgeuseList.PostInsert(edgeUseReverse);
                }
                else
                {
                    edgeUseReverse.SetUVTrimCurvePointer(uvCurve);
                    edge.EdgeuseList.PostInsert(edgeUseReverse);
                    edge.EdgeuseList.PostInsert(edgeUse);
                }
            }

            // Finalize the B-rep structure
            constructor.FinalizeBrep(new DummyEdgeUseInserter());
            return brep;
        }

        /// <summary>
        /// Uses the face's own surface and loop curves; noCleanUp is false, so the cleanup
        /// translation runs and face.Tolerance is not used.
        /// </summary>
        public static IwBrep ConvertToBrep(this IwFace face)
        {
            var (outerLoop, innerLoops) = BrepAnalysis.BrepAnalysis.GetLoopCurves(face);
            return ConvertToBrep(outerLoop, innerLoops, face.Surface, face.Tolerance, false);
        }

        /// <summary>
        /// Loops are split into the one equal to polyface.OuterLoop and all others, in enumeration
        /// order. outerLoop stays null until that loop is met.
        /// </summary>
        public static IwPolyBrep ConvertToBrep(this IwPolyFace polyface)
        {
            List<IwVector3d> outerLoop = null;

            var innerLoops = new List<List<IwVector3d>>();
            foreach (var loop in polyface.EnumerateLoops())
            {
                if (loop == polyface.OuterLoop)
                {
                    outerLoop = LoopToArray(loop);
                    continue;
                }

                innerLoops.Add(LoopToArray(loop));
            }

            var polyFaceInfo = new PolyFaceInfo(outerLoop, innerLoops, null);
            // The single face description is translated into a poly brep; the two false flags are
            // passed through as given.
            return ExternalToPolyBrepTranslation.Translate(new List<PolyFaceInfo> { polyFaceInfo }, false, false);
        }

        #endregion
        #region From Brep

        /// <summary>
        /// Dispatches on the wrapped object; anything other than an IwFace or IwPolyFace yields an
        /// empty Brep.
        /// </summary>
        public static BrepVariants.Brep ConvertToBrep(this Face face)
        {
            switch (face.Get())
            {
                case IwFace brepFace:
                    return brepFace.ConvertToBrep();
                case IwPolyFace polyFace:
                    return polyFace.ConvertToBrep();
                default:
                    return BrepVariants.Brep.Empty();
            }
        }

        #endregion
        #region Generic

        /// <summary>
        /// Each loop curve becomes one edge use, and the surface copy is wrapped as the single face
        /// of one shell. Only the no-cleanup path receives tol; the cleanup path ignores it. Inner
        /// loops keep their list order.
        /// </summary>
        public static IwBrep ConvertToBrep(List<IwCurve> outerLoop , List<List<IwCurve>> innerLoops,IwSurface surface, double? tol, bool noCleanUp)
        {
            var outerLoopInfo = CreateFromLoop(outerLoop);
            var innerLoopInfos = innerLoops.Select(loop => CreateFromLoop(loop)).ToList();
            surface.Copy(out var surfaceCopy);
            var faceInfo = new FaceInfo(IwOrientationType.SameOrientation,surfaceCopy, outerLoopInfo, innerLoopInfos);
            var shellInfo = new ShellInfo(new List<FaceInfo> { faceInfo },false, false);

            if(!noCleanUp)
                return ExternalToBrepTranslation.Translate(shellInfo);
            return ExternalToBrepTranslation.TranslateNoCleanup(shellInfo, tol);
        }
        #endregion

        #region Private Methods
        
        /// <summary>
        /// Collects vertex points in loop order; the list capacity is preset to the vertex count.
        /// </summary>
        private static List<IwVector3d> LoopToArray(IwPolyLoop polyLoop)
        {
            var loop = new List<IwVector3d>(polyLoop.NumberOfVertices);

            foreach (var vertex in polyLoop.EnumerateVertices())
            {
                loop.Add(vertex.Point);
            }

            return loop;
        }

        /// <summary>
        /// Curves are taken as given, with no reordering or reorienting, so they must already run
        /// head to tail. Edge end points come from the source curve, not the copy.
        /// </summary>
        private static LoopInfo CreateFromLoop(List<IwCurve> loopCurve)
        {
            //Create the EdgeUseInfo
            var edgeList = new List<EdgeUseInfo>();
            foreach (var loop in loopCurve)
            {
                var loopCopy = loop.Copy();
                var edgeInfo = new EdgeInfo(IwOrientationType.SameOrientation, loopCopy, loop.StartPoint, loop.EndPoint);
                var edgeUse = new EdgeUseInfo(IwOrientationType.SameOrientation,edgeInfo);
                edgeList.Add(edgeUse);
            }
            var loopInfo = new LoopInfo(edgeList, false);

            return loopInfo;
        }

        #endregion
    }

    public partial struct PolyFaceInfo
    {
        /// <summary>
        /// Edges hold only a start vertex; edge i runs to the start of edge i + 1, and the last
        /// edge runs back to the first.
        /// </summary>
        public readonly PolyLoopInfo OuterLoop;
        public readonly List<PolyLoopInfo> InnerLoops;

        /// <summary>
        /// True only for exactly three outer edges and no holes; computed once in the main
        /// constructor.
        /// </summary>
        public readonly bool IsTriangle;
        public readonly IwAObject OriginalObject;

        #region Constructors
        /// <summary>
        /// These constructors convert point or vertex lists into PolyLoopInfo and chain into the
        /// main constructor; overloads without inner loops get an empty hole list.
        /// </summary>
        public PolyFaceInfo(List<IwVector3d> outerLoop, List<List<IwVector3d>> innerLoops, IwAObject originalObject) :
            this(
                ConvertList(outerLoop),
                innerLoops.Select(ConvertList).ToList(),
                originalObject
            ){}
        public PolyFaceInfo(List<IwVector3d> outerLoop, IwAObject originalObject) : this(
            ConvertList(outerLoop),
            originalObject
        ){}
        public PolyFaceInfo(List<PolyVertexInfo> outerLoop, List<List<PolyVertexInfo>> innerLoops,
            IwAObject originalObject) : this(
            ConvertList(outerLoop),
            innerLoops.Select(ConvertList).ToList(),
            originalObject
        ){}
        public PolyFaceInfo(List<PolyVertexInfo> outerLoop, IwAObject originalObject) : this(
            ConvertList(outerLoop),
            originalObject
        ){}
        
        /// <summary>
        /// Each point becomes an edge starting at a new vertex, with no original object recorded
        /// for the vertex or the edge.
        /// </summary>
        private static PolyLoopInfo ConvertList(List<IwVector3d> points)
        {
            var polyVertices = new List<PolyEdgeInfo>(points.Count);
            
            polyVertices.AddRange(points.Select(point => new PolyEdgeInfo(new PolyVertexInfo(point,null),null)));
            
            return new PolyLoopInfo(polyVertices);
        }

        private static PolyLoopInfo ConvertList(List<PolyVertexInfo> vertices)
        {
            var polyVertices = new List<PolyEdgeInfo>(vertices.Count);

            polyVertices.AddRange(vertices.Select(vertex => new PolyEdgeInfo(vertex,null)));
            
            return new PolyLoopInfo(polyVertices);
        }

        /// <summary>
        /// Every other constructor ends here, so IsTriangle is always set from the final loops.
        /// </summary>
        public PolyFaceInfo(PolyLoopInfo outerLoop, List<PolyLoopInfo> innerLoops, IwAObject originalObject)
        {
            OuterLoop = outerLoop;
            InnerLoops =  innerLoops;
            IsTriangle = OuterLoop.Loop.Count == 3 && InnerLoops.Count == 0;
            OriginalObject = originalObject;
        }
        
        public PolyFaceInfo(PolyLoopInfo outerLoop, IwAObject originalObject) : 
            this(outerLoop,new List<PolyLoopInfo>(), originalObject){}

        #endregion
        

        /// <summary>
        /// Gets the Normal from the polyfaceinfo.outerLoop
        /// </summary>
        public IwVector3d? GetNormal()
        {
            // Uses only the outer loop's start points with a very small tolerance (1e-20); the
            // nullable result is passed on when no normal is found.
            var poles = OuterLoop.Loop.Select(edge => edge.StartVertex.Point).ToList();
            return Misc.PlaneNormalFromPointLoop(poles,p => p, 1e-20);
        }

        public IEnumerable<PolyVertexInfo> EnumerateVertices()
        {
            // Inner loops are yielded before the outer loop. Each vertex appears once per loop,
            // since each edge holds only its start vertex.
            var loops = InnerLoops.Concat(OuterLoop.ToEnumerable());
            return loops.SelectMany(list => list.Loop.Select(edge => edge.StartVertex));
        }
        
        public void Draw(bool drawOrientation = true)
        {
            // The plane is fitted to the outer loop with tolerance 1e-10; when none is found the
            // normal stays null and is passed that way to the arrows.
            var planeInfo = Misc.PlaneFromPointLoop(OuterLoop.Loop.Select(edge => edge.StartVertex.Point).ToList(),p => p, 1e-10);
            IwVector3d? normal = null;
            if (planeInfo is { } plane) normal = plane.ZAxis;
        
            
            
            //Draw the Brep
            void DrawLoop(PolyLoopInfo info)
            {
                int nVer = info.Loop.Count;
                
                // An empty loop draws nothing. A one-vertex loop draws its point here, and the
                // loop below then draws it again with an arrow from the point to itself.
                if (nVer == 0) return;
                
                if (nVer == 1)
                {
                    info.Loop[0].StartVertex.Point.Draw();
                }

                for (int i = 0; i < nVer ; i++)
                {
                    info.Loop[i].StartVertex.Point.Draw();
                    // Wraps to the first edge for the closing segment; with four vertices, i = 3
                    // pairs with index 0.
                    var secondPoint = i == nVer - 1 ? info.Loop[0] : info.Loop[i + 1];
                    DrawLineArrow(info.Loop[i].StartVertex.Point, secondPoint.StartVertex.Point,normal,drawOrientation);

                }
            }
            
            // The outer loop is drawn first, then each hole in list order.
            DrawLoop(OuterLoop);
            foreach (var innerLoop in InnerLoops)
            {
                DrawLoop(innerLoop);
            }
        }
    }

    /// <summary>
    /// An ordered ring of edges; the closing edge from the last start vertex back to the first is
    /// implied, not stored.
    /// </summary>
    public class PolyLoopInfo
    {
        public readonly List<PolyEdgeInfo> Loop;

        public PolyLoopInfo(List<PolyEdgeInfo> loop)
        {
            Loop = loop;
        }
    }

    /// <summary>
    /// Only the start is stored; the end vertex is the start of the next edge in the owning loop.
    /// </summary>
    public class PolyEdgeInfo
    {
        public readonly PolyVertexInfo StartVertex;

        public readonly IwAObject OriginalObj;

        public PolyEdgeInfo(PolyVertexInfo startVertex, IwAObject originalObj)
        {
            StartVertex = startVertex;
            OriginalObj = originalObj;
        }
    }


}
