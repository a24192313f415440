using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Performance;

namespace Teltazo.SolidsSharp.Brep
{

    /// <summary>
    /// The IwShell class represents a connected set of faces, vertices and/or edges.
    /// </summary>
    public partial class IwShell : IwTopology, IIntrusiveListNode<IwShell, IwRegion>
    {
        #region Public (In)Accessors

        // IIntrusiveListNode implementation:
        public IntrusiveList<IwShell, IwRegion> List { get; set; }
        public IwShell NextListNode { get; set; }
        public IwShell PreviousListNode { get; set; }

        /// <summary>
        /// This method returns the IwFaceuse list for a face shell, null otherwise.
        /// </summary>
        public IntrusiveList<IwFaceuse, IwShell> FaceuseList
        {
            // Holds a face use list, a vertex use or an edge use; each getter returns null unless
            // the slot holds its own kind.
            get => _FULorVUorEU as IntrusiveList<IwFaceuse, IwShell>;
            set
            {
                // Setting any of the three slot properties also switches the shell type, so the
                // type and the slot content stay in step.
                m_tShellType = IwTopologyType.IwFaceuse;
                _FULorVUorEU = value;
            }
        }

        /// <summary>
        /// Attaches a single vertex to this vertex shell.
        /// </summary>
        public IwVertexuse Vertexuse
        {
            get => _FULorVUorEU as IwVertexuse;
            set
            {
                m_tShellType = IwTopologyType.IwVertexuse;
                _FULorVUorEU = value;
            }
        }

        /// <summary>
        /// Attaches a single edge to this wire shell.
        /// </summary>
        public IwEdgeuse Edgeuse
        {
            get => _FULorVUorEU as IwEdgeuse;
            set
            {
                m_tShellType = IwTopologyType.IwEdgeuse;
                _FULorVUorEU = value;
            }
        }


        /// <summary>
        /// Determines whether this shell is empty.
        /// </summary>
        public bool IsEmpty => _FULorVUorEU == null || (FaceuseList?.IsEmpty ?? false);
        #endregion

        #region IwShell realization
        /// <summary>
        /// Defaults to a face shell, so a new empty shell accepts face uses without any type
        /// change.
        /// </summary>
        internal IwTopologyType m_tShellType = IwTopologyType.IwFaceuse;

        object _FULorVUorEU;

        /// <summary>
        /// Cached result; any change to the face uses resets it to unknown so that Orientation
        /// recomputes it.
        /// </summary>
        IwOrientationType _orientation = IwOrientationType.UnknownOrientation;

        public IwShell()
        {
        }
        #endregion

        #region IwSerializable Members

        /// <summary>
        /// Disposes the face uses of this shell and detaches it from its region.
        /// </summary>
        public override void Dispose()
        {
            if(!IsDisposed)
            {
                _orientation = IwOrientationType.UnknownOrientation;
                FaceuseList?.DisposeContents();
                _FULorVUorEU = null;

                IntrusiveListExtensions.Dispose<IwShell, IwRegion>(this);
                base.Dispose();
            }
        }

        #endregion

        #region IwShell Members

        /// <summary>
        /// Retrieves the region list containing this IwShell object.
        /// </summary>
        public IwRegion Region => List?.Owner;

        /// <summary>
        /// Gets the Brep to which this shell belongs (null,if this shell is "floating").
        /// </summary>
        public override IwBrep Brep => Region?.Brep;

        /// <summary>
        /// Retrieves number of faces use in this face shell. Always 0 for non-face shells.
        /// </summary>
        public int ListCount => FaceuseList?.Count ?? 0;

        /// <summary>
        /// Inserts the specified face use at the end of this shell's list of face uses.
        /// </summary>
        public void PostInsert(IwFaceuse pObjectToInsert)
        {
            // A shell already holding a vertex use or edge use cannot also take face uses.
            if(_FULorVUorEU != null && FaceuseList == null)
            {
                throw new InvalidOperationException("Invalid type of shell.");
            }

            lock(this)
            {
                // Adding a face use invalidates the cached orientation.
                _orientation = IwOrientationType.UnknownOrientation;
                if(_FULorVUorEU == null)
                {
                    // The face use list is created lazily on the first insert.
                    FaceuseList = new(this);
                }
                FaceuseList.PostInsert(pObjectToInsert);
            }
        }

        /// <summary>
        /// Removes this face use from the shell that owns it.
        /// </summary>
        public void Remove(IwFaceuse pObjectToRemove)
        {
            // Unlike PostInsert, this checks the shell type rather than the slot content.
            if(!IsFaceuseShell())
            {
                throw new InvalidOperationException("Invalid type of shell.");
            }

            lock(this)
            {
                _orientation = IwOrientationType.UnknownOrientation;
                FaceuseList?.Remove(pObjectToRemove);
            }
        }


        /// <summary>
        /// Enumerates all topologies in this shell.
        /// </summary>
        /// <returns>Enumerable collection of topologies.</returns>
        public IEnumerable<IwTopology> EnumerateAll()
        {
            if(_FULorVUorEU == null)
            {
                return Enumerable.Empty<IwTopology>();
            }
            else if(FaceuseList != null)
            {
                return FaceuseList.Select(faceuse => (IwTopology)faceuse);
            }
            else if(Vertexuse != null)
            {
                // Vertex and edge shells enumerate from their single use node rather than from an
                // owned list.
                return IntrusiveListExtensions.EnumerateFromNode<IwVertexuse, IwVertex>(Vertexuse).Select(vertexuse => (IwTopology)vertexuse);
            }
            else if(Edgeuse != null)
            {
                return IntrusiveListExtensions.EnumerateFromNode<IwEdgeuse, IwEdge>(Edgeuse).Select(edgeuse => (IwTopology)edgeuse);
            }

            // Reached only if the slot holds an object of some other type.
            throw new InvalidDataContractException("_FULorVUorEU is none of acceptable types");
        }

        /// <summary>
        /// Gets an array of face uses for this face shell. Always returns empty list for non face shell.
        /// </summary>
        public void GetFaceuses(List<IwFaceuse> rFaceuses)
        {
            rFaceuses.Clear();

            if(IsFaceuseShell())
            {
                FaceuseList?.GetListObjects(rFaceuses);
            }
        }

        /// <summary>
        /// Gets an array of face uses for this face shell.
        /// </summary>> 
        public List<IwFaceuse> GetFaceuses()
        {
            // Pre-sizes with ListCount, which is 0 for non-face shells.
            List<IwFaceuse> faceUses = new(ListCount);
            GetFaceuses(faceUses);
            return faceUses;
        }

        /// <summary>
        /// Enumerate all face uses belonging to this face shell, or empty collection for other shell types.
        /// </summary>
        public IEnumerable<IwFaceuse> EnumerateFaceuses()
        {
            return (IsFaceuseShell() ? FaceuseList : null) ?? Enumerable.Empty<IwFaceuse>();
        }



        /// <summary>
        /// Gets an array of faces for this face shell. Always returns empty list for non face shell.
        /// </summary>         
        public void GetFaces(List<IwFace> rFaces)
        {
            rFaces.Clear();
            rFaces.AddRange(EnumerateFaces());
        }

        /// <summary>
        /// Gets an array of faces for this face shell.
        /// </summary>    
        public List<IwFace> GetFaces()
        {
            List<IwFace> faces = new();
            GetFaces(faces);

            return faces;
        }

        /// <summary>
        /// Enumerates all faces belonging to this face shell, or empty collection for non shell.
        /// </summary>         
        public IEnumerable<IwFace> EnumerateFaces()
        {
            // A face whose two face uses both lie in this shell is yielded once.
            HashSet<IwFace> uniqueFaces = new();

            foreach(IwFaceuse faceUse in EnumerateFaceuses())
            {
                IwFace face = faceUse.Face;
                if(uniqueFaces.Add(face))
                {
                    yield return face;
                }
            }
        }


        /// <summary>
        /// Gets an array of vertices for this shell.
        /// </summary>
        public IEnumerable<IwVertex> EnumerateVertices()
        {
            using var marker = IwTopology.GetMarker();
            foreach(var face in EnumerateFaces())
            {
                foreach(IwVertex vertex in face.EnumerateVertices())
                {
                    if(marker.TryMark(vertex))
                    {
                        yield return vertex;
                    }
                }
            }
        }


        /// <summary>
        /// Gets the list of wire edges owned by this shell.
        /// </summary>
        public void GetWireEdges(List<IwEdge> rWireEdges)
        {
            rWireEdges.Clear();

            // uses the primary edgeuse to identify if this shell is the owner
            List<IwEdge> edgeList = new();
            // Scans every edge of the brep, so the shell must belong to a brep and the cost grows
            // with the brep's edge count.
            Brep.GetEdges(edgeList);

            for(int i = 0; i < edgeList.Count; i++)
            {
                IwEdge edge = edgeList[i];
                // A wire edge belongs to this shell when its primary edge use points back here.
                if(edge.IsWire() && (edge.PrimaryEdgeuse.m_pSorLU == this))
                {
                    rWireEdges.Add(edge);
                }
            }
        }


        /// <summary>
        /// Returns the vertex for this vertex shell. Returns null for a non vertex shell.
        /// </summary>
        public IwVertex GetVertex()
        {
            return !IsVertexShell() ? null : Vertexuse?.Vertex;
        }

        /// <summary>
        /// Returns the polyedge for this wire shell. Returns null for a non wire shell.
        /// </summary>
        public IwEdge GetWireEdge()
        {
            return !IsWireShell() ? null : Edgeuse?.Edge;
        }

        /// <summary>
        /// Returns all non-degenerate wire edges by graph traversal from this shell. This method gets around the problem of
        /// wire shells not always being able to infer the bounding edge - such as when a FU has multiple adjacent edges.
        /// </summary>
        public HashSet<IwEdge> GetWireEdgesByTraversal()
        {
            IwEdge? root = GetWireEdge();
            if(root == null)
            {
                return new();
            }

            List<IwVertexuse> vertUses = new();
            HashSet<IwEdge> rSet = new();

            // Depth-first walk over vertices; an edge is followed only the first time it is added
            // to the result, so cycles end.
            Stack<IwVertex> processing = new();
            processing.Push(root.Vertex);

            while(processing.Count > 0)
            {
                IwVertex pop = processing.Pop();
                pop.GetVertexuses(vertUses);

                //VU loop
                foreach(IwVertexuse vu in vertUses)
                {
                    IwEdge otherEdge = vu.Edgeuse.Edge;
                    if(otherEdge.IsWire() && rSet.Add(otherEdge))
                    {
                        // Pushes the far end of each newly found edge; the walk stays inside the
                        // wire graph reachable from the root edge.
                        processing.Push(otherEdge.GetOtherVertex(pop));
                    }
                }
            }
            return rSet;
        }


        /// <summary>
        /// Returns the first face use of this face shell.
        /// </summary>
        /// <returns>The first face use, or null for a non face shell.</returns>
        public IwFaceuse GetFirstFaceuse()
        {
            return !IsFaceuseShell() ? null : FaceuseList?.ListHead;
        }

        /// <summary>
        /// Determines whether this is a vertex shell.
        /// </summary>
        public bool IsVertexShell()
        {
            return m_tShellType == IwTopologyType.IwVertexuse;
        }

        /// <summary>
        /// Determines whether this is a wire shell.
        /// </summary>
        public bool IsWireShell()
        {
            return m_tShellType == IwTopologyType.IwEdgeuse;
        }

        /// <summary>
        /// Determines whether this is a face shell.
        /// </summary>
        public bool IsFaceuseShell()
        {
            return m_tShellType == IwTopologyType.IwFaceuse;
        }


        /// <summary>
        /// Moves dependent faceuses and polyedges to new loop (shell). Rarely used. 
        /// </summary>
        /// <param name="pRecipient">New owner.</param>
        public void TransferChildrenTo(IwShell pRecipient, List<IwEdge>? pOptBrepWireEdges)
        {
            // Vertex shells have no children to move.
            if(this.IsVertexShell())
            {
                return;
            }

            // Both shells lose their cached orientation, since their face sets are about to
            // change.
            pRecipient._orientation = this._orientation = IwOrientationType.UnknownOrientation;

            List<IwEdge> wireEdges = new();
            List<IwEdgeuse> edgeUses = new();
            List<IwFaceuse> faceUses = new();

            // A caller that already holds the brep's wire edges can pass them in to avoid the full
            // scan in GetWireEdges.
            if(pOptBrepWireEdges != null)
            {
                for(int i = 0; i < pOptBrepWireEdges.Count; ++i)
                {
                    var edge = pOptBrepWireEdges[i];
                    var edgeuse = edge.PrimaryEdgeuse;
                    if(edgeuse != null && edgeuse.m_pSorLU == this)
                    {
                        wireEdges.Add(edge);
                    }
                }
            }
            else
            {
                GetWireEdges(wireEdges);
            }

            // if there are wire edges then we want to transfer the VU/EU slot:
            if(wireEdges.Count > 0)
            {
                // A vertex recipient becomes a wire shell, since it now carries the first wire
                // edge.
                if(pRecipient.IsVertexShell())
                {
                    pRecipient.Edgeuse = wireEdges[0].PrimaryEdgeuse;
                }

                if(this.IsWireShell())
                {
                    // A wire donor gives up its edge use slot because its edges move away.
                    this._FULorVUorEU = null;
                }
            }

            // update the owner of all edge uses:
            for(int i = 0; i < wireEdges.Count; ++i)
            {
                wireEdges[i].GetEdgeuses(edgeUses);
                for(int j = 0; j < edgeUses.Count; ++j)
                {
                    edgeUses[j].m_pSorLU = pRecipient;
                }
            }

            // move our faceuses to the recipient:
            GetFaceuses(faceUses);
            if(faceUses.Count > 0)
            {
                // Clearing the slot through FaceuseList makes the recipient a face shell, so
                // PostInsert creates its list.
                if(pRecipient.IsVertexShell() || pRecipient.IsWireShell())
                {
                    pRecipient.FaceuseList = null;
                }
            }

            for(int i = 0; i < faceUses.Count; ++i)
            {
                var faceUse = faceUses[i];
                this.Remove(faceUse);
                pRecipient.PostInsert(faceUse);
            }

            // A recipient left with no face uses still carries a wire edge, so it is made a wire
            // shell.
            if(pRecipient.IsEmpty && wireEdges.Count > 0)
            {
                pRecipient.Edgeuse = wireEdges[0].PrimaryEdgeuse;
            }
        }

        /// <summary>
        /// Sets the shell type (internal only).
        /// </summary>
        public void SetShellType(IwTopologyType tShellType)
        {
            // Changes only the type tag, not the slot content; the cached orientation is reset.
            m_tShellType = tShellType;
            _orientation = IwOrientationType.UnknownOrientation;
        }

        /// <summary>
        /// Determines the point containment within the shell.
        /// </summary>
        /// <param name="crRayStartPoint">The start point of the ray used to test if the cyclic line is trimming the face.</param>
        /// <param name="crRayVector">The ray vector used to test if the cyclic line is trimming the face.</param>
        /// <param name="rpRegionOfPoint">The region where the point resides.</param>
        /// <param name="rRayIntersection">If the point is on the entities return the type of entities.</param>
        public void RayFire(IwVector3d crRayStartPoint, IwVector3d crRayVector, out IwRegion rpRegionOfPoint, 
                            ref IwPointClass rRayIntersection)
        {
            // Assumes a face shell; for other shell types FaceuseList is null.
            List<IwFace> pFaceArray = new(FaceuseList.Count);
            using(var marker = IwTopology.GetMarker())
            {
                foreach(var faceUse in EnumerateFaceuses())
                {
                    var face = faceUse.Face;
                    var otherFaceUse = faceUse.OtherFaceuse;
                    // Skips faces with both sides in this shell; such faces do not separate inside
                    // from outside here.
                    if(faceUse.Shell != otherFaceUse.Shell &&
                       marker.TryMark(face))
                    {
                        pFaceArray.Add(face);
                    }
                }
                List<IwBrep> pBrepArray = new();
                List<IwEdge> pEdgeArray = new();
                List<IwVertex> pVertexArray = new();
                IwShape shape = new(pBrepArray, pFaceArray, pEdgeArray, pVertexArray);
                // Needs the shell to belong to a brep for its tolerance.
                shape.RayFire(crRayStartPoint, crRayVector, Brep.Tolerance, out rpRegionOfPoint, ref rRayIntersection);
            }
        }

        /// <summary>
        /// Gets the orientation of the shell
        /// </summary>
        public IwOrientationType Orientation
        {
            get
            {
                // Orientation is computed only for face shells; other shell types keep an unknown
                // orientation.
                if(m_tShellType == IwTopologyType.IwFaceuse && _orientation == IwOrientationType.UnknownOrientation)
                {
                    (var shape, var csShells) = ExtractConnectivityCompoenentShells(this);
                    // Computes orientation for the whole set of connected shells at once, not just
                    // this one.
                    CalculateOrientation(shape, csShells, Brep.Tolerance);
                }

                return _orientation;
            }
        }

        /// <summary>
        /// Gets whether the shell has an orientation.
        /// </summary>
        public bool HasOrientation()
        {
            return _orientation != IwOrientationType.UnknownOrientation;
        }


        /// <summary>
        /// Extract connectivity componennt shells and the group of faces.
        /// </summary>
        public static (IwShape shape, List<IwShell> shells) ExtractConnectivityCompoenentShells(IwShell seed)
        {            
                // Capacity comes from the brep's face count, so the seed must belong to a brep.
                var faces = new List<IwFace>(seed.Brep.FacesCount());
                var connectivityComponentShells = new List<IwShell>(8);

                using var marker = IwTopology.GetMarker();
                    marker.Mark(seed);

                    var processing = new Queue<IwShell>();
                    processing.Enqueue(seed);

                    // Breadth-first over shells joined through the two face uses of a shared face.
                    while(processing.TryDequeue(out IwShell current))                      
                    {
                        // Clearing each shell's cache here forces all connected shells to be
                        // recomputed together.
                        current._orientation = IwOrientationType.UnknownOrientation; // will cause orientation recalculation, a side effect 

                        connectivityComponentShells.Add(current);

                        foreach(IwFaceuse fu in current.EnumerateFaceuses())
                        {
                            if(marker.TryMark(fu.Face))
                            {
                                faces.Add(fu.Face);
                            }

                            // The face use on the other side of a face leads to the neighbouring
                            // shell; marking prevents queuing it twice.
                            IwShell otherShell = fu.OtherFaceuse.Shell;
                            if(marker.TryMark(otherShell))
                            {
                                processing.Enqueue(otherShell);
                            }
                        }
                    } 

                    return (shape: new IwShape(null, faces, null, null), connectivityComponentShells);
        }


        /// <summary>
        /// Gets the textual description of this shell.
        /// </summary>
        public override string ToString()
        {
            List<IwFace> faces = GetFaces();
            bool isInfinite = Brep != null && Region == Brep.InfiniteRegion;

            return $"Shell : InfiniteRegion={isInfinite}, Faces={faces.Count}, Faceuses={ListCount}, {_orientation}";
        }
        #endregion

        #region Write/Read

        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            // The type is written before the base fields, so ReadFields must read it first to know
            // which payload comes next.
            writer.Write((short)m_tShellType);
            base.WriteFields(writer, in opts);

            if(IsFaceuseShell())
            {
                writer.WriteList(EnumerateAll().Select(listNode => (IwObject)listNode).ToList(), ERefType.eOwner);
            }
            else
            {
                // Vertex and wire shells store a soft reference to their single use instead of an
                // owned list.
                writer.WriteReference(Edgeuse != null ? Edgeuse : Vertexuse, ERefType.eSoft);
            }
        }
        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            m_tShellType = (IwTopologyType)reader.ReadInt16();
            base.ReadFields(reader, in opts);

            if(IsFaceuseShell())
            {
                reader.ReadList(this, _addFaceUse, ERefType.eOwner);
            }
            else
            {
                // The referenced use may still be unresolved here; OnInitReferences later sets the
                // owner pointers and shell type.
                reader.ReadReference(this, _setTopology);
            }
        }
        public override SerializationType ObjectType()
        {
            return SerializationType.eShell;
        }
        public override bool OnInitReferences()
        {
            if(!base.OnInitReferences())
            {
                return false;
            }

            // Rederives the shell type from what was actually loaded, and points each edge or
            // vertex use back to this shell.
            foreach(IwTopology topo in EnumerateAll())
            {
                if(topo is IwFaceuse)
                {
                    m_tShellType = IwTopologyType.IwFaceuse;
                }
                else if(topo is IwEdgeuse edgeuse)
                {
                    edgeuse.m_tEdgeuseType = IwTopologyType.IwShell;
                    edgeuse.m_pSorLU = this;
                    m_tShellType = IwTopologyType.IwEdgeuse;
                }
                else if(topo is IwVertexuse vertexuse)
                {
                    vertexuse.m_tVertexuseType = IwTopologyType.IwShell;
                    vertexuse.m_pSorLUorEU = this;
                    m_tShellType = IwTopologyType.IwVertexuse;
                }
            }

            return true;
        }
        public new static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
        {
            return new IwShell().Init(reader, in opts);
        }

        static readonly Action<IwObject, IwObject> _addFaceUse = (shell, obj) =>
        {
            ((IwShell)shell).PostInsert(obj as IwFaceuse);
        };
        static readonly Action<IwObject, IwObject> _setTopology = (shell, obj) =>
        {
            IwShell theShell = ((IwShell)shell);
            // Anything other than an edge use or vertex use leaves the slot empty.
            theShell._FULorVUorEU = obj as IwEdgeuse != null || obj as IwVertexuse != null ? obj : null;
        };
        #endregion
    }
}
