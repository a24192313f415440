/*
 * Models a vertex of a boundary representation: it holds a 3D point and a tolerance, and keeps an
 * intrusive list of vertexuses that link it to edgeuses, faceuses and shells. Every adjacency
 * query walks that vertexuse list. This covers edges, faces, regions and shells, and edges or
 * faces shared with another vertex. Many queries borrow a marker from IwTopology so that an
 * element reached through several vertexuses is reported once. The tolerance is either assigned or
 * recomputed by UpdateTolerance from how far the edgeuse ends and surfaces lie from the point.
 * Serialization writes the vertexuse list, the tolerance and the point, and reads them back in
 * that same order.
 */
using System.Collections.Generic;
using System;
using OblaVio.MathUtilities;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using System.Linq;
using Teltazo.SolidsSharp.Curve;
using Obtevia;

namespace Teltazo.SolidsSharp.Brep
{
    /// <summary>
    /// A vertex is at once a node in its brep's intrusive vertex list and the owner of its own
    /// vertexuse list.
    /// </summary>
    public class IwVertex :IwTopology,
                          IIntrusiveListNode<IwVertex,IwBrep>
    {
        /// <summary>
        /// Position of the vertex; it is serialized after the tolerance.
        /// </summary>
        IwVector3d m_vPoint;
        /// <summary>
        /// Radius around the point within which geometry counts as meeting here; used by
        /// CalculateBoundingBox and IsTopologicalVertex.
        /// </summary>
        double m_dTol;
        /// <summary>
        /// The three link properties below are maintained by the owning IntrusiveList, not by this
        /// class.
        /// </summary>
        public IntrusiveList<IwVertex, IwBrep> List {get;set;}
        public IwVertex NextListNode {get;set;}
        public IwVertex PreviousListNode {get;set;}
        /// <summary>
        /// Created in the constructor with this vertex as owner; its head is the primary vertexuse.
        /// </summary>
        public IntrusiveList<IwVertexuse, IwVertex> VertexuseList { get; private set; }
        /// <summary>
        /// The vertexuses are disposed first, then the vertex unlinks itself from the brep list,
        /// then base disposal runs; the IsDisposed guard makes repeated calls no-ops.
        /// </summary>
        public override void Dispose()
        {
            if(!this.IsDisposed)
            {
                this.VertexuseList.DisposeContents();            
                IntrusiveListExtensions.Dispose<IwVertex, IwBrep>(this);
                base.Dispose();
            }
        }
        public IwVertex()
        {
            VertexuseList = new IntrusiveList<IwVertexuse, IwVertex>(this);
        }
        public IwVector3d Point
        {
            get {return m_vPoint;}
            set {m_vPoint = value;}
        }
        /// <summary>
        /// tang1 is the direction of leaving this vertex along pE1, and tang2 is the direction of
        /// arriving at it along pE2. A smooth chain pE2 → vertex → pE1 therefore gives nearly equal
        /// vectors. Example: vertex at origin, pE1 runs (0,0,0)→(1,0,0) and pE2 runs
        /// (-1,0,0)→(0,0,0); both tangents are (1,0,0), so the angle is 0.
        /// </summary>
        public bool AreEdgesTangent(IwEdge pE1, IwEdge pE2, double dAngleToleranceDeg)
        {
            // Get the tangent at the end of the first edge at this vertex
            IwVector3d tang1;
            if (pE1.StartVertex == this)
            {
                pE1.GetEndTangent(true, out tang1);
            }
            else
            {
                pE1.GetEndTangent(false, out tang1);
                tang1 = -tang1;
            }
            IwVector3d tang2;
            if (pE2.StartVertex == this)
            {
                pE2.GetEndTangent(true, out tang2);
                tang2 = -tang2;
            }
            else
            {
                pE2.GetEndTangent(false, out tang2);
            }
            double angle;
            tang1.AngleBetweenInRadians(tang2, out angle);
            // The angle is converted from radians to degrees, and the comparison is strict, so an
            // angle equal to the tolerance is not tangent.
            angle = angle * 180 / Math.PI;
            return angle < dAngleToleranceDeg;
        }
        /// <summary>
        /// Vertexuses are scanned in list order and the first shell whose Region is cpRegion wins;
        /// rpShell stays null when none matches.
        /// </summary>
        public void GetShellInRegion(IwRegion cpRegion, out IwShell rpShell)
        {
            rpShell = null;
            foreach(var vu in this.EnumerateVertexuses())
            {
                var shell = vu.Shell;
                // The null-forgiving operator assumes every vertexuse here belongs to a shell.
                if(shell!.Region == cpRegion) 
                {
                    rpShell = shell;
                    return;
                }
            }            
        }
        /// <summary>
        /// One shell is yielded per vertexuse with no de-duplication, so a shell shows up once for
        /// each of its vertexuses at this vertex.
        /// </summary>
        public IEnumerable<IwShell> EnumerateShells()
        {
            foreach(var vu in EnumerateVertexuses())
            {
                yield return vu.Shell!;
            }
        }
        /// <summary>
        /// Only the head vertexuse is inspected, and a vertex with no vertexuses reports false.
        /// </summary>
        public bool IsShellVertex()
        {
            bool bRet = false;
            IwVertexuse pVertexuse = this.VertexuseList.ListHead;
            if (pVertexuse == null)
            {
                return (false);
            }
            if (pVertexuse.m_tVertexuseType == IwTopologyType.IwShell)
            {
                bRet = true;
            }
            return bRet;
        }
        /// <summary>
        /// Returns true when every edge is a wire edge; a vertex with no edges is vacuously true.
        /// </summary>
        public bool IsWireVertex()
        {
            var rEdges = new List<IwEdge>();
            this.GetEdges(rEdges);
            int i;
            for (i = 0; i < rEdges.Count; i++)
            {
                if (!rEdges[i].IsWire())
                {
                    return (false);
                }
            }
            return (true);
        }
        /// <summary>
        /// Returns true as soon as one edge is lamina; with no edges the result is false.
        /// </summary>
        public bool IsLaminaVertex()
        {
            var rEdges = new List<IwEdge>();
            this.GetEdges(rEdges);
            int i;
            for (i = 0; i < rEdges.Count; i++)
            {
                if(rEdges[i].IsLamina())
                {
                    return (true);
                }
            }
            return (false);
        }
        /// <summary>
        /// Decides whether the vertex joins exactly two edges that continue straight or smoothly
        /// through it, so that the two could be treated as one. Any other edge count returns false.
        /// </summary>
        public bool IsTopologicalVertex()
        {
            var rEdges = new List<IwEdge>();
            this.GetEdges(rEdges);
            if (rEdges.Count != 2)
            {
                return (false);
            }
            var pEdge1 = rEdges[0];
            var pEdge2 = rEdges[1];
            var pCurve1 = pEdge1.Curve;
            var pCurve2 = pEdge2.Curve;
            // Different underlying curves: lines are compared by direction, anything else by the
            // end tangents.
            if (pCurve1 != pCurve2)
            {
                // Special case is when the curves are line geometries
                if (pCurve1 is IwLine pLine1 && pCurve2 is IwLine pLine2)
                {
                    // The angular tolerance is the vertex tolerance divided by the shorter edge
                    // length. Example: tolerance 0.001 and edges of length 2 and 5 give 0.0005
                    // radians-scale slack. Biparallel accepts both same and opposite directions.
                    var dCurve1Length = Math.Min(pLine1.Length(pEdge1.Interval, Tolerance), pLine2.Length(pEdge2.Interval, Tolerance));
                    var dAngleTol = Tolerance / dCurve1Length;
                    var bMergeable = pLine1.LineVector.IsBiparallel(pLine2.LineVector, dAngleTol);
                    return (bMergeable);
                }
                else
                {
                    // Both tangents point into their own edges, so a straight continuation through
                    // the vertex gives about 180 degrees; within 1 degree counts as smooth.
                    IwVector3d tang1, tang2;
                    if (pEdge1.StartVertex == this)
                    {
                        pEdge1.GetEndTangentIntoEdge(true, out tang1);
                    }
                    else
                    {
                        pEdge1.GetEndTangentIntoEdge(false, out tang1);
                    }
                    if (pEdge2.StartVertex == this)
                    {
                        pEdge2.GetEndTangentIntoEdge(true, out tang2);
                    }
                    else
                    {
                        pEdge2.GetEndTangentIntoEdge(false, out tang2);
                    }
                    if (Math.Abs(tang1.AngleBetweenInDegrees(tang2) - 180) < 1.0)
                    {
                        return (true);
                    }
                    return (false);
                }
            }
            // Same curve on both edges: the edges must chain at this vertex, one's start being the
            // other's end and equal to this vertex.
            var pVertex11 = pEdge1.StartVertex;
            var pVertex12 = pEdge1.GetOtherVertex(pVertex11);
            var pVertex21 = pEdge2.StartVertex;
            var pVertex22 = pEdge2.GetOtherVertex(pVertex21);
            if (pVertex11 == pVertex22 && pVertex11 == this)
            {
                return (true);
            }
            if (pVertex21 == pVertex12 && pVertex21 == this)
            {
                return (true);
            }
            return (false);
        }
        
        /// <summary>
        /// Head of the vertexuse list, or null when the vertex has no uses.
        /// </summary>
        public IwVertexuse? PrimaryVertexuse => this.VertexuseList.ListHead;

        /// <summary>
        /// Walks primary vertexuse → shell → region. At the first missing link it reports through
        /// IwAssert.Message and returns null. The region is only checked for null; the brep itself
        /// comes from the shell.
        /// </summary>
        public override IwBrep? Brep
        {
            get
            {
                IwBrep? pBrep = null;
                var pVertexuse = this.PrimaryVertexuse;
                if (pVertexuse == null)
                {
                    IwAssert.Message("Possible Problem");
                    return (pBrep);
                }
                var pShell = pVertexuse.Shell;
                if (pShell == null)
                {
                    IwAssert.Message("Possible Problem");
                    return (pBrep);
                }
                var pRegion = pShell.Region;
                if (pRegion == null)
                {
                    IwAssert.Message("Possible Problem");
                    return (pBrep);
                }
                pBrep = pShell.Brep;
                return (pBrep);
            }
        }
        /// <summary>
        /// Clears the output, collects the distinct edges of each vertex, and keeps the elements
        /// that both lists contain.
        /// </summary>
        public void GetCommonEdges(IwVertex pOtherVertex, List<IwEdge> rCommonEdges)
        {
            rCommonEdges.Clear();
            List<IwEdge> rEdges1 = new List<IwEdge>();
            List<IwEdge> rEdges2 = new List<IwEdge>();
            this.GetEdges(rEdges1);
            pOtherVertex.GetEdges(rEdges2);
            ArrayListUtils.FindCommonElements(rEdges1, rEdges2, rCommonEdges);
        }
        /// <summary>
        /// The marker ensures each edge of this vertex is tested against the other vertex only
        /// once. The inner loop stops at the first match, so every common edge is yielded once.
        /// </summary>
        public IEnumerable<IwEdge> EnumerateCommonEdges(IwVertex otherVertex)
        {
            using var _mark = IwTopology.GetMarker();
            foreach(var thisUse in VertexuseList)
            {
                var edge = thisUse.Edgeuse?.Edge;
                if(edge != null && _mark.TryMark(edge))
                {
                    foreach(var otherUse in otherVertex.VertexuseList)
                    {
                        var otherEdge = otherUse.Edgeuse?.Edge;
                        if(edge == otherEdge)
                        {
                            yield return edge;
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns the first shared edge in this vertex's list order; no marker is needed because
        /// the first hit ends the search.
        /// </summary>
        public IwEdge? FindCommonEdge(IwVertex otherVertex)
        {
            foreach(var thisUse in  VertexuseList)
            {
                var thisEdge = thisUse.Edgeuse?.Edge;
                if(thisEdge != null)
                {
                    foreach(var otherUse in otherVertex.VertexuseList)
                    {
                        if(thisEdge == otherUse.Edgeuse?.Edge)
                        {
                            return thisEdge;
                        }
                    }
                }
            }
            return null;
        }
        public void GetVertexuses(List<IwVertexuse> rVertexuses)
        {
            this.VertexuseList.GetListObjects(rVertexuses);
        }
        public IntrusiveListEnumerable<IwVertexuse,IwVertex> EnumerateVertexuses()
        {
            return this.VertexuseList.CreateEnumerable();
        }
        /// <summary>
        /// Replaces the list contents with the distinct edges from EnumerateEdges.
        /// </summary>
        public void GetEdges(List<IwEdge> rEdges)
        {
            rEdges.Clear();
            rEdges.AddRange(EnumerateEdges());
        }
        /// <summary>
        /// An edge can be reached through several vertexuses here, and the marker yields it once.
        /// Because this is an iterator, the marker is held until enumeration completes or the
        /// enumerator is disposed.
        /// </summary>
        public IEnumerable<IwEdge> EnumerateEdges()
        {
            using(var _mark = IwTopology.GetMarker())
            {
                foreach (var vertexUse in VertexuseList)
                {
                    if (vertexUse.IsEdgeVertexuse())
                    {
                        var edge = vertexUse.Edgeuse!.Edge;
                        if (_mark.TryMark(edge))
                        {
                            yield return edge;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Counts the same distinct edges as EnumerateEdges without building a list, and also skips
        /// vertexuses whose edgeuse or edge is null.
        /// </summary>
        public int EdgesCount()
        {
            using (var _mark = IwTopology.GetMarker())
            {
                int edges = 0;
                foreach (var vertexUse in VertexuseList)
                {
                    if (vertexUse.IsEdgeVertexuse())
                    {
                        var edge = vertexUse.Edgeuse?.Edge;
                        if (edge != null && _mark.TryMark(edge))
                        {
                            edges++;                                                      
                        }
                    }
                }
                return edges;
            }
        }       
        /// <summary>
        /// Convenience overload that allocates a new list per call.
        /// </summary>
        public List<IwEdge> GetEdges()
        {
            List<IwEdge> rEdges = new List<IwEdge>();
            GetEdges(rEdges);
            return rEdges;
        }
        public void GetFaces(List<IwFace> rFaces)
        {
            rFaces.Clear();
            rFaces.AddRange(EnumerateFaces());
        }
        /// <summary>
        /// Faces reached through several vertexuses are yielded once thanks to the marker; shell
        /// vertexuses are skipped before their faceuse is read.
        /// </summary>
        public IEnumerable<IwFace> EnumerateFaces()
        {
            using(var _mark = IwTopology.GetMarker())
            {
                foreach(var vu in EnumerateVertexuses())
                {
                    if (vu.IsShellVertexuse()) continue; // Shell vertices have no faces
                    var fu = vu.Faceuse;
                    if (fu != null && _mark.TryMark(fu.Face))
                        yield return fu.Face;
                }
            }
        }
        /// <summary>
        /// Matches on the identical faceuse object and ignores faceuses with OppositeOrientation.
        /// Nothing de-duplicates across this vertex's uses, so a faceuse reached through several of
        /// them can be yielded more than once.
        /// </summary>
        public IEnumerable<IwFace> EnumerateCommonFaces(IwVertex otherVertex)
        {
            foreach (var thisUse in VertexuseList)
            {
                var thisFaceUse = thisUse.Faceuse;
                if (thisFaceUse != null && thisFaceUse.Orientation != IwOrientationType.OppositeOrientation)
                {
                    foreach (var otherUse in otherVertex.VertexuseList)
                    {
                        var otherFaceUse = otherUse.Faceuse;
                        if (otherFaceUse != null && otherFaceUse.Orientation != IwOrientationType.OppositeOrientation && thisFaceUse == otherFaceUse)
                        {
                            yield return thisFaceUse.Face;
                            break;
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Returns the face of the first non-opposite faceuse shared by both vertices, or null.
        /// </summary>
        public IwFace? FindCommonFace(IwVertex otherVertex)
        {
            using var _mark = IwTopology.GetMarker();
            foreach (var thisUse in VertexuseList)
            {
                var thisFaceUse = thisUse.Faceuse;
                if (thisFaceUse != null && thisFaceUse.Orientation != IwOrientationType.OppositeOrientation)
                {
                    foreach (var otherUse in otherVertex.VertexuseList)
                    {
                        var otherFaceUse = otherUse.Faceuse;
                        if (otherFaceUse != null && otherFaceUse.Orientation != IwOrientationType.OppositeOrientation && thisFaceUse == otherFaceUse && _mark.TryMark(thisFaceUse))
                        {
                            return thisFaceUse.Face;
                        }
                    }
                }
            }
            return (null);
        }
        /// <summary>
        /// Each vertexuse's shell is assumed non-null, and each region is yielded once.
        /// </summary>
        public IEnumerable<IwRegion> EnumerateRegions()
        {
            using var _mark = IwTopology.GetMarker();
            foreach(var vertexUse in EnumerateVertexuses())
            {
                var shell = vertexUse.Shell;
                var region = shell!.Region;
                if(_mark.TryMark(region))
                    yield return region;
            }
        }
        public void GetRegions(List<IwRegion> rRegions)
        {
            rRegions.Clear();
            rRegions.AddRange(EnumerateRegions());
        }
        /// <summary>
        /// The setter passes bUpdateOnlyIfLarger as true. Once the vertex has a vertexuse, a
        /// smaller value is ignored: with tolerance 0.01, assigning 0.005 leaves 0.01, while 0.02
        /// is accepted.
        /// </summary>
        public double Tolerance
        {
            get
            {
                return m_dTol;
            }
            set
            {
                SetTolerance(value, true);
            }
        }

        /// <summary>
        /// When the vertex has no vertexuse, or the flag is false (the default), the value is
        /// stored as given, even if it is smaller.
        /// </summary>
        public void SetTolerance(double value, bool bUpdateOnlyIfLarger = false)
        {
            if (this.PrimaryVertexuse != null)
            {
                if (bUpdateOnlyIfLarger && value < m_dTol)
                {
                    return;
                }
            }
            m_dTol = value;
        }

        /// <summary>
        /// Vertexuses are copied into a temporary list first, so the removal does not disturb the
        /// iteration. Only the first use on pEdge is unlinked; it is returned to the caller and not
        /// disposed.
        /// </summary>
        public IwVertexuse? FindAndRemoveVertexuseByEdge(IwEdge pEdge)
        {
            var rVertexuses = new List<IwVertexuse>(32);
            this.GetVertexuses(rVertexuses);
            for (int i = 0; i < rVertexuses.Count; i++)
            {
                var pVertexUse = rVertexuses[i];
                if (pVertexUse.Edgeuse.Edge == pEdge)
                {
                    VertexuseList.Remove(pVertexUse);
                    return pVertexUse;
                }
            }
            return null;
        }
        /// <summary>
        /// Draws every vertex in cyan and shows the result once at the end.
        /// </summary>
        public static void dArray(IEnumerable<IwVertex> vertices)
        {
            Gfx.Cyan();
            foreach (var v in vertices)
            {
                v.Draw();
            }
            Gfx.Show();
        }
        /// <summary>
        /// Recomputes the tolerance as the largest gap between the point and the geometry of its
        /// edgeuses. The result is written straight to m_dTol, so unlike the Tolerance setter it
        /// can shrink.
        /// </summary>
        public void UpdateTolerance()
        {
            // The list comes from a pool, pre-sized to the vertexuse count, and is returned when
            // the using scope ends.
            using var _ = ObjectPool.CheckoutList<IwVertexuse>(VertexuseList.Count, out var rVertexuses);
            
            GetVertexuses(rVertexuses);
            double maxTol = 0.0;
            for (int i = 0; i < rVertexuses.Count; i++)
            {
                var pVertexuse = rVertexuses[i];
                if (pVertexuse.IsEdgeVertexuse())
                {
                    var pEdgeuse = pVertexuse.Edgeuse;
                    IwAssert.NotNull(pEdgeuse);

                    //get point on edgeuse
                    pEdgeuse.NormalizedEvaluate(0.0, false, out IwVector3d currentPoint);

                    //compare to vertex point
                    double currentTol = currentPoint.DistanceBetween(this.Point);
                    if (currentTol > maxTol)
                        maxTol = currentTol;

                    // Edgeuses lying on a face with a surface are also checked against the
                    // surface.
                    if (pEdgeuse.Face != null && pEdgeuse.Face.Surface != null)
                    {
                        // With a UV trim curve, the start is evaluated in parameter space (true)
                        // and mapped onto the surface.
                        if (pEdgeuse.UVTrimCurve != null)
                        {
                            pEdgeuse.NormalizedEvaluate(0.0, true, out IwVector3d uvPoint);
                            var inputPt = new IwVector2d(uvPoint.x, uvPoint.y);
                            var onSurf = pEdgeuse.Face.Surface.EvaluatePoint(inputPt);

                            currentTol = onSurf.DistanceBetween(this.Point);
                            if (currentTol > maxTol)
                                maxTol = currentTol;
                        }
                        else
                        {
                            // Without a UV curve, the vertex point is projected onto the surface.
                            // If the projection fails, an assertion fires and only this
                            // vertexuse's surface check is skipped.
                            var dropPt = pEdgeuse.Face.Surface.DropPoint(Point);
                            if (dropPt == null)
                            {
                                IwAssert.Fails();
                                continue;
                            }

                            //evaluate drop point on surface
                            var onSurf = pEdgeuse.Face.Surface.EvaluatePoint((IwVector2d)dropPt);

                            currentTol = onSurf.DistanceBetween(this.Point);
                            if (currentTol > maxTol)
                                maxTol = currentTol;
                        }
                    }
                }
            }
            // A near-zero maximum is raised to a floor of 1e-10. Example: all gaps 0 gives 1e-10,
            // while a largest gap of 0.003 gives 0.003.
            m_dTol = DoubleCompare.Zero(maxTol, 1e-10)?1e-10:maxTol;
        }
        /// <summary>
        /// Unlike dArray, the drawing colour is advanced before each vertex.
        /// </summary>
        public static void DrawArray(IEnumerable<IwVertex> vertices)
        {
            foreach (var v in vertices)
            {
                Gfx.ChangeCurrentColor();
                v.Draw();
            }
            Gfx.Show();
        }
        public override string ToString()
        {
            return string.Format("IwVertex - {0} tol={1}", m_vPoint,this.Tolerance);
        }
        public override void Draw()
        {
            m_vPoint.Draw();
        }

        
        /// <summary>
        /// Box centred on the point, padded by the tolerance unless withTolerance is false.
        /// </summary>
        public IwExtent3d CalculateBoundingBox(bool withTolerance = true)
        {
            return new IwExtent3d(this.Point, withTolerance ? m_dTol : 0);
        }

        /// <summary>
        /// The write order must match ReadFields: base fields, then owned vertexuses, then
        /// tolerance, then point.
        /// </summary>
        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            base.WriteFields(writer, opts);

            writer.WriteList(VertexuseList.Select(listNode => listNode as IwObject).ToList(), ERefType.eOwner);
            writer.Write(m_dTol);
            SerializationUtilities.Write(writer,m_vPoint);
        }
        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            base.ReadFields(reader, opts);
            
            // Each owned vertexuse read back is handed to _addVertexUse, which inserts it into
            // this vertex's list.
            reader.ReadList(this, _addVertexUse, ERefType.eOwner);
            m_dTol = reader.ReadDouble();
            m_vPoint = SerializationUtilities.ReadVector3d(reader);
        }
        public override SerializationType ObjectType()
        {
            return SerializationType.eVertex;
        }
        /// <summary>
        /// Factory used during deserialization: it creates an empty vertex, and Init fills its
        /// fields from the reader.
        /// </summary>
        public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
        {
            var vertex = new IwVertex();
            return vertex.Init(reader, opts);
        }

        /// <summary>
        /// Shared static callback for ReadList; it casts the owner back to IwVertex and inserts the
        /// read object into its vertexuse list with PostInsert.
        /// </summary>
        private static Action<IwObject, IwObject> _addVertexUse = (vertex, obj) =>
        {
            ((IwVertex)vertex).VertexuseList.PostInsert(obj as IwVertexuse);
        };

    }
}
