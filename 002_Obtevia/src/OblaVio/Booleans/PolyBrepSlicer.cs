/*
 * Splits each piece of a polygon brep held in a slicing graph by a plane, then keeps, removes or
 * separates the resulting parts according to an operation type. Slice checks each graph piece
 * against the plane: pieces wholly on one side are kept or removed whole, and pieces that cross
 * the plane go to SliceImpl. SliceImpl sorts faces into above, below and to-slice lists, splits
 * the crossing faces and detaches the new cut edges from their radial partners. For a closed
 * piece, it also caps the cut with faces built from loops found on the plane. It then deletes or
 * moves faces, separates shells and sews. Cap loops are found by projecting cut-edge vertices into
 * 2D plane coordinates, walking edge uses into closed loops, and sorting those loops by signed
 * area into outlines and holes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using OblaVio;
using OblaVio.BrepAnalysis;
using OblaVio.MathUtilities;

namespace OblaVio.Booleans
{
    public partial class PolyBrepSlicer
    {
        /// <summary>
        /// Slice keeps both sides: the above faces move into a new brep and the rest stay in the
        /// piece. Cut deletes the above faces. Intersect deletes the faces on both sides.
        /// </summary>
        public enum OperationType
        {
            Slice,
            Cut,
            Intersect,
        }

        /// <summary>
        /// Distance tolerance used for every plane-position test, vertex creation and sewing; it
        /// comes from the constructor argument or, when that is null, from the input brep.
        /// </summary>
        private double _tolerance;

        /// <summary>
        /// Holds the current set of pieces; Slice removes pieces from it and adds the results of
        /// each two-sided split.
        /// </summary>
        public PolyBrepSlicingGraph Graph { get; }

        public PolyBrepSlicer(IwPolyBrep brep, double? tolerance = null)
        {
            _tolerance = tolerance ?? brep.Tolerance;
            Graph = new PolyBrepSlicingGraph(new IwPolyBrep(brep, true));
        }

        /// <summary>
        /// Take all pieces of brep and cut it by given plane. This methods alters Graph.
        /// </summary>
        /// <param name="origin">Point on a plane</param>
        /// <param name="normal">Normal of a plane</param>
        /// <param name="opType">Determine what post-slicing polybreps will be remained in instance</param>
        public void Slice(in IwVector3d origin, in IwVector3d normal, OperationType opType = OperationType.Slice) 
        {
            // The position flags are tested with bitwise AND, so a piece only needs one of the two
            // flags in a group to count as being on that side.
            foreach (var piece in Graph.GetPieces())
            {
                var position = PolyBrepSlicerUtils.GetPolyBrepPlanePosition(piece, origin, normal,_tolerance);
                
                // A piece wholly above the plane is removed by Cut and Intersect and left
                // untouched by Slice; in every case it never reaches SliceImpl.
                if ((position & (PositionRelativeToPlane.Above | PositionRelativeToPlane.AboveTouchesPlane)) > 0)
                {
                    if (opType is OperationType.Cut or OperationType.Intersect)
                    {
                        Graph.RemovePiece(piece);    
                        continue;
                    }

                    if (opType is OperationType.Slice)
                    {
                        continue;
                    }
                }   
                // A piece wholly below the plane is left untouched by Cut and Slice and removed by
                // Intersect.
                if ((position & (PositionRelativeToPlane.Below | PositionRelativeToPlane.BelowTouchesPlane)) > 0)
                {
                    if (opType is OperationType.Cut || opType is OperationType.Slice)
                    {
                        continue;
                    }

                    if (opType is OperationType.Intersect)
                    {
                        Graph.RemovePiece(piece);    
                        continue;
                    }
                }
                
                // Only pieces flagged as neither above nor below get here. SliceImpl yields the
                // remaining piece as the first tuple element and the new above brep as the second,
                // so AddSlice receives the above brep first. Cut and Intersect yield a null in one
                // slot, so only Slice adds a pair to the graph.
                foreach ((IwPolyBrep? above, IwPolyBrep? below) in SliceImpl(piece, origin, normal, opType))
                {
                    if (above != null && below != null) Graph.AddSlice(below, above);
                }
            }
        }
        /// <summary>
        /// Works on brepToSlice in place and yields exactly one pair. A piece that does not
        /// intersect the plane is returned as it is, in the slot for its side. Otherwise the faces
        /// are split and redistributed, and the piece comes back as the below part together with a
        /// new above brep (Slice only), or with null.
        /// </summary>
        private IEnumerable<(IwPolyBrep? aboveBrep, IwPolyBrep? belowBrep)> SliceImpl(
            IwPolyBrep brepToSlice, 
            IwVector3d origin, 
            IwVector3d normal, 
            OperationType opType = OperationType.Slice)
        {
            var position = PolyBrepSlicerUtils.GetPolyBrepPlanePosition(brepToSlice, origin, normal, _tolerance);
            
            // For a piece that is not exactly Intersects, Below puts it in the first slot. Any
            // other position puts it in the second slot, or yields two nulls under Cut.
            if (position != PositionRelativeToPlane.Intersects)
            {
                yield return position == PositionRelativeToPlane.Below 
                    ? (brepToSlice, null) 
                    : (null, opType == OperationType.Cut ? null : brepToSlice);
                
                yield break;
            }

            // Closedness is recorded before any face is split or removed. It decides whether cap
            // faces are built and whether sewing must restore a closed result.
            var brepClosed = BrepAnalysis.BrepAnalysis.IsClosed(brepToSlice);
            
            List<IwPolyFace> facesAboveSlice = new List<IwPolyFace>();
            List<IwPolyFace> facesBelowSlice = new List<IwPolyFace>();
            List<IwPolyFace> facesToSlice = new List<IwPolyFace>();
            foreach (var face in brepToSlice.EnumerateFaces())
            {
                var facePosition = PolyBrepSlicerUtils.GetPolyFacePlanePosition(face, origin, normal, _tolerance);
                
                // A face whose side cannot be decided aborts the whole slice with an exception,
                // rather than being guessed into a list.
                if (facePosition == PositionRelativeToPlane.Unknown)
                {
                    throw new Exception("PolyBrepSlicer: Cannot decide that face intersects plane or above/below");
                }
                
                // A face that only has the AboveTouchesPlane flag, or only BelowTouchesPlane, does
                // not count as strictly on one side and is sent to facesToSlice together with
                // crossing faces.
                if ((facePosition & (PositionRelativeToPlane.Above | PositionRelativeToPlane.AboveTouchesPlane)) > 0 && facePosition != PositionRelativeToPlane.AboveTouchesPlane)
                {
                    facesAboveSlice.Add(face);
                }
                else if ((facePosition & (PositionRelativeToPlane.Below | PositionRelativeToPlane.BelowTouchesPlane)) > 0 && facePosition != PositionRelativeToPlane.BelowTouchesPlane)
                {
                    facesBelowSlice.Add(face);
                }
                else 
                {
                    facesToSlice.Add(face);
                }
            }

            // Filled while the faces are sliced: newEdges holds each cut edge with its orientation
            // flag, and closedEdges is passed to SliceFace only.
            List<(IwPolyEdge edge, IwOrientationType flip)> newEdges = new();
            HashSet<IwPolyEdge> closedEdges = new(); 
            
            foreach (var faceToSlice in facesToSlice)
            {
                SliceFace(faceToSlice, origin, normal, newEdges, closedEdges, facesBelowSlice, facesAboveSlice);
            }

            // Making each cut edge and its Radial point only to themselves in the radial ring
            // means the two sides of the cut no longer share these edges. The cap faces built next
            // are then attached to them.
            foreach ((IwPolyEdge? edge, _) in newEdges)
            {
                var edgeRadial = edge.Radial;
                edge.m_pNextRadialE = edge;
                edge.m_pLastRadialE = edge;
                edgeRadial.m_pNextRadialE = edgeRadial;
                edgeRadial.m_pLastRadialE = edgeRadial;
            }
            
            // An open piece gets no cap faces, and neither does a piece where no face was sliced.
            // Under Slice, the reversed cap goes with the above faces. The forward cap stays below
            // except under Intersect, where it is kept out of both lists so the later deletions
            // leave it in the brep.
            if (brepClosed && facesToSlice.Count > 0)
            {
                foreach ((IwPolyFace? polyFace, IwPolyFace? newPolyFace) in CreateSlicingFaces(brepToSlice, 
                             newEdges, 
                             origin,
                             normal,
                             opType
                         ))
                {
                    if (polyFace != null)
                        facesAboveSlice.Add(polyFace);
                    if (newPolyFace != null && opType != OperationType.Intersect) 
                        facesBelowSlice.Add(newPolyFace);
                }
            }

            // The below part is always the original brep object; only Slice allocates a separate
            // brep for the above faces.
            IwPolyBrep brepBelow = brepToSlice;
            IwPolyBrep? brepAbove = opType == OperationType.Slice ? new IwPolyBrep(_tolerance) : null;
            
            // Any face in neither list survives the deletions, including the Intersect cap faces.
            if (opType == OperationType.Cut)
            {
                brepToSlice.DeletePolyFaces(facesAboveSlice, false, true, true);
            }
            else if (opType == OperationType.Slice)
            {
                // MoveFaces transfers the above faces to brepAbove, and SplitNotification is then
                // told which brep holds each half.
                brepToSlice.MoveFaces(facesAboveSlice, brepAbove);
                brepToSlice.SplitNotification(brepAbove, brepBelow);
            }
            else if (opType == OperationType.Intersect)
            {
                // Delete both faces in this case
                brepToSlice.DeletePolyFaces(facesAboveSlice, false, true, true);
                brepToSlice.DeletePolyFaces(facesBelowSlice, false, true, true);

                // Intersect returns here, so its result is neither shell-separated nor sewn, and
                // Slice never adds it to the graph because the second slot is null.
                yield return (brepBelow, null);

                yield break;
            }
            else
            {
                throw new Exception($"PolyBrepSlicer: Cannot find appropriate code for {opType}");
            }

            // A side may consist of several disconnected parts after the split, and SeparateShells
            // runs on each side before sewing.
            brepAbove?.SeparateShells();
            brepBelow?.SeparateShells();
            
            // Sewing is done only when cap faces were built. If a side that started closed comes
            // out open, an exception is thrown rather than returning a broken solid.
            if (brepClosed && facesToSlice.Count > 0)
            {
                if (brepAbove != null)
                {
                    brepAbove.Sew(_tolerance, true, true, true, false, out _, out _, false, true, 1e-2, true);
                
                    if (brepClosed && !BrepAnalysis.BrepAnalysis.IsClosed(brepAbove))
                    {
                        throw new Exception("PolyBrepSlicer: Piece closeness has been lost! (Above)");
                    }
                }

                brepBelow.Sew(_tolerance, true, true, true, false, out _, out _, false, true, 1e-2, true);
                
                if (brepClosed && !BrepAnalysis.BrepAnalysis.IsClosed(brepBelow))
                {
                    throw new Exception("PolyBrepSlicer: Piece closeness has been lost! (Below)");
                }
            }

            // Order is (remaining piece, above brep), and the above brep is null under Cut.
            yield return (brepBelow, brepAbove);
        }
        // returns the vertex inserted at the split point
        private IwPolyVertex SplitEdgeAtPoint(
            IwPolyEdge edgeToSplit, // ! NOT RADIAL
            in IwVector3d pt)
        {
            // The split vertex is first created on its own. The edge and every radial of it are
            // then split at this same vertex object, so all split halves share it.
            var brep = edgeToSplit.PolyBrep;
            brep.MakeStandalonePolyVertex(pt, _tolerance, out var standaloneVertex);
            
            // The radials, ordering direction and start vertex are all read before the first
            // split, which changes the edge's end vertex and radial links.
            var radials = new List<IwPolyEdge>();
            edgeToSplit.GetAllRadials(radials);
            var radialOrderingDirection = edgeToSplit.GetRadialOrderingDirection();
            var oldEdgeStartVertex = edgeToSplit.StartVertex;
            
            brep.PartialSplitPolyEdge(edgeToSplit, standaloneVertex, out var newEdge);

            // Both halves of the edge are reset to single-member radial rings. Each pair of radial
            // halves is then inserted into them, so the rings are rebuilt segment by segment.
            edgeToSplit.m_pNextRadialE = edgeToSplit;
            edgeToSplit.m_pLastRadialE = edgeToSplit;
            newEdge.m_pNextRadialE = newEdge;
            newEdge.m_pLastRadialE = newEdge;
            
            // Skipping the first element assumes GetAllRadials lists the edge itself first.
            foreach (var radial in radials.Skip(1))
            {
                // A radial whose start differs from the edge's start runs the opposite way. Its
                // original half then lies on the newEdge segment, so the halves are crossed when
                // inserted, and each ring only joins halves that cover the same stretch.
                var swapped = radial.StartVertex != oldEdgeStartVertex;

                brep.PartialSplitPolyEdge(radial, standaloneVertex, out var newRadial);

                if (!swapped)
                {
                    edgeToSplit.InsertNonManifoldRadial(radial, radialOrderingDirection);
                    newEdge.InsertNonManifoldRadial(newRadial, radialOrderingDirection);    
                }
                else
                {
                    edgeToSplit.InsertNonManifoldRadial(newRadial, radialOrderingDirection);
                    newEdge.InsertNonManifoldRadial(radial, radialOrderingDirection);    
                }
            }

            return standaloneVertex;
        }
        /// <param name="edgeDir">unit direction of an edge in standard sense</param>
        /// <returns>Best deviation edge and its smallest binormal angle</returns>
        private (IwPolyEdge, double) GetBestRadial(
            IwPolyEdge edge, 
            in IwVector3d edgeDir)
        {
            // Compares the edge's binormal with the binormal of each of its other radials,
            // measured as an unsigned angle about edgeDir, and keeps the radial with the smallest
            // angle.
            var binormal1 = edge.ComputeBinormal();
            
            // Radial without compliment
            var radials = new List<IwPolyEdge>();
            edge.GetAllRadials(radials);
            
            // The search starts at 360, so any measured angle below that replaces it. With no
            // other radial the result is a null edge paired with 360.
            var smallestBinormalAngle = 360d;
            IwPolyEdge? bestRadial = null;
            foreach (var radial in radials.Where(r => r != edge))
            {
                var binormal2 = radial.ComputeBinormal();
                var angle = VectorAngleUtils.GetUnsignedAngleDegreesTo(binormal1, binormal2, edgeDir);

                if (angle < smallestBinormalAngle)
                {
                    smallestBinormalAngle = angle;
                    bestRadial = radial;
                }
            }

            return (bestRadial!, smallestBinormalAngle);
        }
        /// <summary>
        /// One entry per brep vertex on the cut, holding its 2D plane coordinates and the edge uses
        /// that start at it.
        /// </summary>
        private class VertexUse
        {
            public IwVector2d Point;
            public IwPolyVertex Vertex;
            /// <summary>
            /// Only the EdgeUse constructor adds to this set, and only for its Start vertex, so it
            /// holds outgoing edge uses only.
            /// </summary>
            public HashSet<EdgeUse> EdgeUses;
            public VertexUse(IwVector2d point, IwPolyVertex vertex)
            {
                this.Point = point;
                this.Vertex = vertex;
                this.EdgeUses = new();
            }
        }
        /// <summary>
        /// Directed use of a cut edge on the plane, from Start to End. Direction is SameOrientation
        /// when Start is the edge's own start vertex, so the loop can be turned back into oriented
        /// brep edges.
        /// </summary>
        private class EdgeUse
        {
            public VertexUse Start;
            public VertexUse End;
            public IwPolyEdge PolyEdge;
            public IwOrientationType Direction;
            public IwVector3d FaceNormal;
            public EdgeUse(VertexUse start, VertexUse end, IwPolyEdge edge)
            {
                Start = start;
                Start.EdgeUses.Add(this);
                End = end;
                PolyEdge = edge;
                Direction = edge.StartVertex == start.Vertex ? IwOrientationType.SameOrientation : IwOrientationType.OppositeOrientation;
            }
        }
        private enum LoopType
        {
            Unknown,
            ClockWise, 
            CounterClockWise
        }
        
        /// <summary>
        /// Builds cap faces in destShell for each outline-with-holes group found on the plane.
        /// newPolyFace uses the loop order as walked. polyFace, built only for Slice, uses the
        /// reversed order, so the two caps face opposite ways.
        /// </summary>
        private IEnumerable<(IwPolyFace? polyFace, IwPolyFace? newPolyFace)> CreateSlicingFaces(
            IwPolyBrep brep, 
            List<(IwPolyEdge edge, IwOrientationType flip)> newEdges,
            IwVector3d origin,
            IwVector3d normal,
            OperationType opType = OperationType.Slice)
        {
            // Get axes of the sliced plane.
            normal.MakeUnitOrthoVectors(null, out _, out var vx, out var vy);

            // The dictionary caches one VertexUse per brep vertex, so consecutive cut edges share
            // the same vertex use; the loop walk depends on this when it moves from one edge to
            // the next.
            var state = (vertexUses: new Dictionary<IwPolyVertex, VertexUse>(), xAxis: vx, yAxis: vy);
            Dictionary<IwPolyEdge, EdgeUse> edgeUses = new();

            // Figure out which vertices+edges are new and make initialize topology data at the same time
            foreach ((IwPolyEdge? edge, IwOrientationType orientationType) in newEdges)
            {
                var vert1 = DereferenceStartEndPolyVertex(edge.StartVertex, origin, ref state);
                var vert2 = DereferenceStartEndPolyVertex(edge.EndVertex, origin, ref state);
                // The orientation flag picks the direction of use. An OppositeOrientation edge
                // from A to B becomes an edge use from B to A.
                EdgeUse edgeUse = orientationType == IwOrientationType.SameOrientation ? new EdgeUse(vert1, vert2, edge) : new EdgeUse(vert2, vert1, edge);
                
                edgeUse.FaceNormal = normal;
                // Dictionary.Add throws if the same edge appears twice in newEdges.
                edgeUses.Add(edge, edgeUse);
            }

            // Get shell of the source object
            IwPolyShell destShell = GetShell(brep);
            
            foreach (List<List<(IwPolyEdge, IwOrientationType)>> edgesLoopsList in DetectFaceLoopsOnSlicedPlane(newEdges, edgeUses))
            {
                IwPolyFace? polyFace = null;
                
                if (opType == OperationType.Slice)
                {
                    // Each group lists the outer loop first and its holes after it.
                    var (faceVertices, faceVertexObjects) = ConvertToFaceLoop(edgesLoopsList[0], true);
                    brep.CreatePoly(destShell, faceVertices, faceVertexObjects, out polyFace);
                }
                
                // Face (1)
                var (vertices, vertexObjects) = ConvertToFaceLoop(edgesLoopsList[0], false);
                brep.CreatePoly(destShell, vertices, vertexObjects, out IwPolyFace newPolyFace);

                foreach (List<(IwPolyEdge, IwOrientationType)>? edgesLoop in edgesLoopsList.Skip(1))
                {
                    // Inner loops
                    if (opType == OperationType.Slice)
                    {
                        var (innerLoopFaceVertices, innerLoopFaceVertexObjects) = ConvertToFaceLoop(edgesLoop, true);
                        brep.CreatePolyInnerLoop(innerLoopFaceVertices, innerLoopFaceVertexObjects, polyFace!);
                    }
                    
                    var (edgesLoopVertices, edgesLoopVertexObjects) = ConvertToFaceLoop(edgesLoop, false);
                    brep.CreatePolyInnerLoop(edgesLoopVertices, edgesLoopVertexObjects, newPolyFace);
                }
                
                yield return (polyFace, newPolyFace);
            }
        }
        /// <summary>
        /// Returns the first shell of the first region, creating a region or shell only when the
        /// brep has none. All cap faces of one slice go into this shell.
        /// </summary>
        private IwPolyShell GetShell(IwPolyBrep targetBrep)
        {
            if (targetBrep.RegionList.Count == 0)
            {
                // Create Shell and Region from nothing
                return new IwPolyShell(new IwPolyRegion(targetBrep));
            }
            
            var destRegion = targetBrep.RegionList.ListHead;
            return destRegion.ShellList.Count == 0
                ? new IwPolyShell(destRegion)
                : destRegion.ShellList.ListHead;
        }
        
        /// <summary>
        /// Consumes edgeUses: each walked edge is removed until none is left or no start can be
        /// found. A loop is walked from the first remaining entry of newEdges, following edge uses
        /// end to start until it returns to that edge use.
        /// </summary>
        private IEnumerable<List<List<(IwPolyEdge edge, IwOrientationType orientation)>>> DetectFaceLoopsOnSlicedPlane(
            List<(IwPolyEdge edge, IwOrientationType flip)> newEdges, 
            Dictionary<IwPolyEdge, EdgeUse> edgeUses)
        {
            // Keyed by list reference, each value holding the loop's orientation, its 2D vertex
            // points and its signed area for later grouping.
            Dictionary<List<EdgeUse>, (LoopType loopType, IwVector2d[] polygon2d, double signedArea)> allLoops = new();
            var edgesByEdgeUse = edgeUses.ToDictionary(kv => kv.Value, kv => kv.Key);
            (IwPolyEdge, EdgeUse) GetStartingEdge()
            {
                // We are attempting to find loops and for this it is essential to start from an existing EdgeUse (otherwise we will have exceptions
                // These edge uses are not taken before from other loops, and for some reason - this is more closer/makes more sense to real edge vectors directions than edgeUses
                var smallestPosEdge = newEdges.FirstOrDefault(v => edgeUses.ContainsKey(v.edge));

                if (smallestPosEdge.edge == null) return (null, null);
                
                return (smallestPosEdge.edge, edgeUses[smallestPosEdge.edge]);
            }
            
            while (edgeUses.Any())
            {
                var (smallestPosEdge, smallestPosEdgeUse) = GetStartingEdge();
                
                if (smallestPosEdge == null || smallestPosEdgeUse == null) break;
                
                var (current, currentEdgeUse) = (smallestPosEdge, smallestPosEdgeUse);
                
                HashSet<EdgeUse> used = new();

                List<EdgeUse> loop = new();

                (LoopType loopType, IwVector2d[] polygon2d, double signedArea) result;
                do
                {
                    // Revisiting an edge use within the same walk means the loop never returns to
                    // its start, so an exception is thrown instead of looping forever.
                    if (used.Contains(currentEdgeUse))
                    {
                        throw new Exception("PolyBrepSlicer: Cannot correctly detect loop on slicing plane (went to already taken EdgeUse)");
                    }
                    
                    used.Add(currentEdgeUse);
                    
                    // The edge is removed from edgeUses as it is walked, so GetStartingEdge never
                    // starts a later loop from it.
                    edgeUses.Remove(current);
                    
                    loop.Add(currentEdgeUse);
                    
                    currentEdgeUse = GetNextEdgeUse(currentEdgeUse);

                    if (currentEdgeUse == null)
                    {
                        throw new Exception("PolyBrepSlicer: Cannot correctly detect loop on slicing plane (cannot find next EdgeUse)");
                    }
                    
                    current = edgesByEdgeUse[currentEdgeUse];
                } while (current != smallestPosEdge || currentEdgeUse != smallestPosEdgeUse);

                // Walks with fewer than three edge uses are dropped, as are loops whose area is
                // zero within 1e-10, which are left Unknown.
                if (loop.Count >= 3)
                {
                    result = DeterminePolygonSide(loop);
                    if (result.loopType != LoopType.Unknown)
                    {
                        allLoops.Add(loop, result);
                    }
                }

                EdgeUse GetNextEdgeUse(EdgeUse current1)
                {
                    // If this vertex has only this EdgeUse, we can use fast logic, otherwise we have to calculate most "suitable" edge
                    if (current1.End.EdgeUses.Count == 1)
                    {
                        return current1.End.EdgeUses.First();
                    }

                    var radials = new List<IwPolyEdge>();
                    current1.PolyEdge.GetAllRadials(radials);

                    HashSet<IwPolyEdge> radialsSet = radials.ToHashSet();
                    
                    // Filter out edge uses whose edges are radials of the current edge
                    HashSet<EdgeUse> validEdgeUses = new(current1.End.EdgeUses);
                    validEdgeUses.RemoveWhere(eu => radialsSet.Contains(eu.PolyEdge));
                    
                    if (validEdgeUses.Count == 1)
                    {
                        return validEdgeUses.First();
                    }
                    
                    // With several candidates left, the incoming 2D direction is compared with
                    // each outgoing direction as a signed angle about +Z. The candidate with the
                    // greatest angle wins.
                    var normal = (IwVector3d)(current1.End.Point - current1.Start.Point);
                    // Starting at -360 means the first real angle replaces it. An empty candidate
                    // set returns null, which the caller turns into an exception.
                    var smallestSignedAngle = -360d;
                    EdgeUse? smallestEdgeUse = null;
                    
                    foreach (var validEdgeUse in validEdgeUses)
                    {
                        var tangent = (IwVector3d)(validEdgeUse.End.Point - validEdgeUse.Start.Point);
                    
                        var signedAngle = VectorAngleUtils.GetSignedAngleDegreesTo(normal, tangent, IwVector3d.UnitZ);
                
                        if (signedAngle > smallestSignedAngle)
                        {
                            smallestSignedAngle = signedAngle;
                            smallestEdgeUse = validEdgeUse;
                        }
                    }
                
                    return smallestEdgeUse;
                }
            }

            return GroupLoopsIntoFaces();
            
            IEnumerable<List<List<(IwPolyEdge, IwOrientationType)>>> GroupLoopsIntoFaces()
            {
                // Counter-clockwise loops become outlines, each with its own hole list, and
                // clockwise loops wait to be placed as holes.
                Dictionary<List<EdgeUse>, List<List<EdgeUse>>> outlines = new();

                List<List<EdgeUse>> waitList = new List<List<EdgeUse>>();

                foreach (var (loop, (type, _, _)) in allLoops)
                {
                    switch (type)
                    {
                        case LoopType.ClockWise:
                            waitList.Add(loop);
                            break;
                        case LoopType.CounterClockWise:
                            outlines.Add(loop, new List<List<EdgeUse>>());
                            break;
                    }
                }
                
                var outlinesKeys = new List<List<EdgeUse>>(outlines.Keys);
                // Outlines are sorted by ascending signed area, so each hole goes into the
                // smallest outline that contains it. For example, with outlines of area 4 and 25
                // both around a hole, the hole joins the area-4 one.
                outlinesKeys.Sort((l1, l2) =>
                {
                    var (_, _, a1) = allLoops[l1];
                    var (_, _, a2) = allLoops[l2];
                    return a1.CompareTo(a2);
                });
                
                foreach (var holeLoop in waitList)
                {
                    foreach (var outlineLoop in outlinesKeys)
                    {
                        var relation = GetLoopRelation(holeLoop, outlineLoop);
                        // A hole contained by no outline is never added to any group, so it gets
                        // no face.
                        if (relation == PointPolygonRelation.Inside)
                        {
                            outlines[outlineLoop].Add(holeLoop);
                            break;
                        }
                    }
                }

                foreach ((List<EdgeUse>? outline, List<List<EdgeUse>>? holes) in outlines)
                {
                    List<List<(IwPolyEdge edge, IwOrientationType orientation)>> combined = new();

                    // Yellow side is CCW = what we need in IWPolyBrep lib
                    combined.Add(new List<(IwPolyEdge edge, IwOrientationType orientation)>(
                        outline.Select(eu => (eu.PolyEdge, eu.Direction))));
                    
                    foreach (List<EdgeUse> holeLoop in holes)
                    {
                        combined.Add(new List<(IwPolyEdge edge, IwOrientationType orientation)>(
                            holeLoop.Select(eu => (eu.PolyEdge, eu.Direction))));
                    }

                    yield return combined;
                }
            }
            
            // Tests the points of loop1 against polygon loop2 in turn and stops at the first point
            // that is not on loop2's boundary, returning that point's relation. If every point is
            // on the boundary, the result is OnEdge and the loop is not counted as inside.
            PointPolygonRelation GetLoopRelation(List<EdgeUse> loop1, List<EdgeUse> loop2)
            {
                if (loop1 == loop2) return PointPolygonRelation.OnEdge;
                
                var (_, p1Points, _) = allLoops[loop1];
                var (_, p2Points, _) = allLoops[loop2];

                PointPolygonRelation relation = PointPolygonRelation.OnEdge;
                for (int j = 0; j < p1Points.Length && relation == PointPolygonRelation.OnEdge; j++)
                {
                    relation = Misc.CheckPointInPolygon(p1Points[j], p2Points, 1e-10, out _, out _);
                }

                return relation;
            }
        }
        
        // Converts a loop of edges into vertex positions and vertex objects, optionally in reversed order
        internal static (List<IwVector3d> FaceVertices, List<IwPolyVertex> FaceVertexObjects) ConvertToFaceLoop(
            List<(IwPolyEdge edge, IwOrientationType orientation)> loop,
            bool isOpposite)
        {
            List<IwVector3d> vertices = new(loop.Count);
            List<IwPolyVertex> vertexObjects = new(loop.Count);
            
            // Each edge gives the vertex at which it is entered in loop order. Reversing flips
            // both the index order and which orientation picks the start vertex. For example,
            // edges A→B, B→C, C→A, all SameOrientation, give A, B, C forward and A, C, B reversed.
            for (var i0 = 0; i0 < loop.Count; i0++)
            {
                var i = isOpposite ? loop.Count - i0 - 1 : i0;
                
                // What vertex should we extract position from, depending where our edge is pointed.
                var vertex = loop[i].orientation == (isOpposite ? IwOrientationType.OppositeOrientation : IwOrientationType.SameOrientation)
                    ? loop[i].edge.StartVertex
                    : loop[i].edge.EndVertex;

                vertices.Add(vertex.Point);
                vertexObjects.Add(vertex);
            }

            return (vertices, vertexObjects);
        }
        private static (LoopType loopType, IwVector2d[] polygon2d, double signedArea) DeterminePolygonSide(
            List<EdgeUse> loop)
        {
            // One 2D point per edge use, taken from its start, so the polygon has as many corners
            // as the loop has edges.
            IwVector2d[] points = loop.Select(eu => eu.Start.Point).ToArray();
            double signedArea = Misc.GetSignedPolygonArea(points);
            
            LoopType sideType;
            // A positive signed area is labelled counter-clockwise and a negative one clockwise.
            // Areas within 1e-10 of zero are Unknown and are dropped by the caller.
            if (DoubleCompare.Zero(signedArea, 1e-10))
            {
                sideType = LoopType.Unknown;
            }
            else
            {
                sideType = signedArea > 0 ? LoopType.CounterClockWise : LoopType.ClockWise;
            }

            return (sideType, points, signedArea);
        }
        
        /// <summary>
        /// Looks for an edge from start to end first and then from end to start, but only among
        /// edges whose face is in the given list. It returns null when neither direction exists
        /// there.
        /// </summary>
        private IwPolyEdge? FindEdgeBetweenVertices(IwPolyVertex start, IwPolyVertex end, List<IwPolyFace> facesToSlice)
        {
            // Check start vertex
            return start.EnumerateStartingEdges().Where(e => e.EndVertex == end && facesToSlice.Contains(e.PolyFace)).FirstOrDefault()
                      // Check end vertex
                      ?? end.EnumerateStartingEdges().Where(e => e.EndVertex == start && facesToSlice.Contains(e.PolyFace)).FirstOrDefault();
        }
        
        private VertexUse DereferenceStartEndPolyVertex(IwPolyVertex vert, in IwVector3d origin, ref (Dictionary<IwPolyVertex, VertexUse> vertexUses, IwVector3d xAxis, IwVector3d yAxis) state)
        {
            if (state.vertexUses.TryGetValue(vert, out var state1))
            {
                return state1;
            }
            
            // Plane coordinates are the dot products of the offset from origin with the two
            // in-plane axes, and any offset along the normal is discarded. For example, origin
            // (0,0,0) with axes (1,0,0) and (0,1,0) maps (2,3,5) to (2,3).
            var point = new IwVector2d((vert.Point - origin).DotProduct(state.xAxis), (vert.Point - origin).DotProduct(state.yAxis));
            VertexUse edgeVertex = new VertexUse(point, vert);
            state.vertexUses.Add(vert, edgeVertex);
            return edgeVertex;
        }
    }
}
