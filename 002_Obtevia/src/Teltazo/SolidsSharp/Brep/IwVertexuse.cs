/*
 * Links a vertex to one place where topology touches it, a shell, an edge use or a loop use,
 * stored as a type tag plus one owner reference. The object is a node in an intrusive list whose
 * owner is the vertex, so Vertex reads back through that list. The navigation properties branch on
 * the tag and climb through the owner to reach the face use, loop use or shell. ComputeUVPoint
 * projects the vertex's 3D point onto a given surface to get face UV coordinates. For edge uses it
 * tries a local solve seeded from the edge use first and falls back to a global search.
 */
namespace Teltazo.SolidsSharp.Brep
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using Teltazo.SolidsSharp.Core;
    using Teltazo.SolidsSharp.Surface;
    using Obtevia;

    [SuppressMessage("Style", "IDE1006:Naming Styles")]
    public class IwVertexuse : IwTopology, IIntrusiveListNode<IwVertexuse, IwVertex>
    {
        /// <summary>
        /// Tag that decides which type m_pSorLUorEU holds: IwShell means a shell, IwEdgeuse an edge
        /// use, IwLoopuse a loop use. Every accessor casts the owner by this tag, so the two must
        /// always be set together.
        /// </summary>
        internal IwTopologyType m_tVertexuseType;
        internal IwTopology m_pSorLUorEU;

        /// <summary>
        /// Membership in the vertex's intrusive list; List.Owner is the vertex this use belongs to.
        /// </summary>
        public IntrusiveList<IwVertexuse, IwVertex> List { get; set; }
        public IwVertexuse NextListNode { get; set; }
        public IwVertexuse PreviousListNode { get; set; }

        public override void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            // Runs the intrusive-list disposal for this node before the base disposal; the
            // IsDisposed check above keeps a second call from repeating it.
            IntrusiveListExtensions.Dispose<IwVertexuse, IwVertex>(this);
            base.Dispose();
        }

        public IwVertexuse() : base()
        {
            this.m_pSorLUorEU = null;
        }

        /// <summary>
        /// Only edge and loop vertex uses are handled, and any other tag reaches IwAssert.Fails.
        /// The result goes into rUVPoint only at the end. The solve runs on surfaceForDrop, while
        /// the face supplies the UV domain and tolerance.
        /// </summary>
        public void ComputeUVPoint(ref IwVector2d rUVPoint, Surface.IwSurface surfaceForDrop)
        {
            IwVector2d UVPoint = default;

            IwVertex vertex = this.Vertex;
            IwVector3d point = vertex.Point;

            IwFace face = this.Faceuse.Face; IwAssert.NotNull(face);
            IwSurface surface = surfaceForDrop; IwAssert.NotNull(surface);
            IwExtent2d faceDomain = face.UVDomain;

            if (this.IsEdgeVertexuse())
            {
                IwEdgeuse edgeuse = this.Edgeuse; IwAssert.NotNull(edgeuse);
                IwVector3d dum1 = default; IwVector3d dum2 = default;
                // Evaluates the edge use at parameter 0; the x and y of the result serve as the
                // starting UV guess, clamped into the face domain so the local solver starts
                // inside it.
                edgeuse.NormalizedEvaluate(0,
                    true,
                    ref dum1,
                    ref dum2);

                IwVector2d initialPoint = new IwVector2d(dum1.x, dum1.y);
                initialPoint = faceDomain.ClampPoint2d(initialPoint);

                IwSolution lstsrcSol = new IwSolution();

                surface.LocalPointSolve(face.UVDomain,
                    IwSolverOperationType.Minimize,
                    point,
                    initialPoint,
                    out bool converged,
                    ref lstsrcSol);

                // Falls back to a global search when the local solve fails or lands too far away.
                // For example, with vertex tolerance 0.001 and face tolerance 0.001 the limit is
                // 0.002, so a local distance of 0.005 triggers the global search.
                if (!converged || lstsrcSol.m_vStart.m_dSolutionValue > vertex.Tolerance + face.Tolerance)
                {
                    using var co = ObjectPool.CheckoutList<IwSolution>(4, out var globalSearchSolutions, null);

                    surface.GlobalPointSolve(
                        face.UVDomain,
                        IwSolverOperationType.Minimize,
                        point,
                        vertex.Tolerance + face.Tolerance,
                        default,
                        IwSolutionRequestedType.Single,
                        globalSearchSolutions
                    );

                    if (globalSearchSolutions.Count < 1)
                    {
                        IwAssert.Fails();
                    }

                    lstsrcSol = globalSearchSolutions[0];
                }

                // If even the best solution is outside the combined tolerance, the vertex
                // tolerance is widened to twice the distance, which changes shared vertex state. A
                // distance of 0.005 gives a tolerance of 0.01. The message only appears when the
                // distance exceeds 1000 times the limit, which needs a distance above 2.0 for a
                // limit of 0.002.
                if (lstsrcSol.m_vStart.m_dSolutionValue > vertex.Tolerance + face.Tolerance)
                {
                    if ((lstsrcSol.m_vStart.m_dSolutionValue / 1000.0) > (vertex.Tolerance + face.Tolerance))
                    {
                        IwAssert.Message("Possible Problem");
                    }

                    vertex.Tolerance = lstsrcSol.m_vStart.m_dSolutionValue * 2.0;
                }

                // Components 0 and 1 of the solution's start vector are used as u and v.
                UVPoint.Set(lstsrcSol.m_vStart[0], lstsrcSol.m_vStart[1]);
            }
            else if (this.IsLoopVertexuse())
            {
                // Loop vertex uses have no edge to seed a local solve, so only a global Intersect
                // search is used, asking for all solutions and taking the first.
                using var co = ObjectPool.CheckoutList<IwSolution>(4, out var globalSearchSolutions, null);

                surface.GlobalPointSolve(
                    face.UVDomain,
                    IwSolverOperationType.Intersect,
                    point,
                    vertex.Tolerance + face.Tolerance,
                    default,
                    IwSolutionRequestedType.All,
                    globalSearchSolutions
                );

                if (globalSearchSolutions.Count > 0)
                {
                    var solution = globalSearchSolutions[0];
                    UVPoint = new IwVector2d(solution.m_vStart[0], solution.m_vStart[1]);
                }
                else
                {
                    IwAssert.Fails();
                }
            }
            else
            {
                IwAssert.Fails();
            }

            rUVPoint = UVPoint;
        }

        public IwEdgeuse Edgeuse
        {
            [DebuggerStepThrough]
            get
            {
                if (!this.IsEdgeVertexuse())
                {
                    IwAssert.IsTrue(false);
                }
                return this.m_pSorLUorEU as IwEdgeuse;
            }
        }

        public IwFaceuse Faceuse
        {
            // Shell vertex uses and unknown tags have no face use and return null after a message;
            // edge and loop uses ask their owner.
            [DebuggerStepThrough]
            get
            {
                if (this.m_tVertexuseType == IwTopologyType.IwShell)
                {
                    IwAssert.Message("Possible Problem");
                    return null;
                }
                else if (this.m_tVertexuseType == IwTopologyType.IwEdgeuse)
                {
                    var edgeUse = this.m_pSorLUorEU as IwEdgeuse; IwAssert.NotNull(edgeUse);
                    return edgeUse.Faceuse;
                }
                else if (this.m_tVertexuseType == IwTopologyType.IwLoopuse)
                {
                    var loopuse = this.m_pSorLUorEU as IwLoopuse; IwAssert.NotNull(loopuse);
                    return loopuse.Faceuse;
                }
                else
                {
                    IwAssert.Message("Possible Problem");
                    return null;
                }
            }
        }

        public IwLoopuse Loopuse
        {
            [DebuggerStepThrough]
            get
            {
                IwLoopuse lpLoopuse = null;

                if (this.m_tVertexuseType == IwTopologyType.IwEdgeuse)
                {
                    lpLoopuse = this.Edgeuse.Loopuse;
                }
                else if (this.m_tVertexuseType == IwTopologyType.IwLoopuse)
                {
                    lpLoopuse = this.m_pSorLUorEU as IwLoopuse;
                }
                else
                {
                    IwAssert.IsTrue(false);
                }

                return lpLoopuse;
            }
        }

        public override IwShell Shell
        {
            [DebuggerStepThrough]
            get
            {
                IwShell shell = null;
                if (this.m_tVertexuseType == IwTopologyType.IwShell)
                {
                    shell = this.m_pSorLUorEU as IwShell;
                }
                else if (this.m_tVertexuseType == IwTopologyType.IwEdgeuse)
                {
                    var edgeuse = this.m_pSorLUorEU as IwEdgeuse;
                    IwAssert.IsTrue(edgeuse != null);
                    shell = edgeuse.Shell;
                }
                else if (this.m_tVertexuseType == IwTopologyType.IwLoopuse)
                {
                    var loopuse = this.m_pSorLUorEU as IwLoopuse;
                    IwAssert.IsTrue(loopuse != null);
                    var faceuse = loopuse.Faceuse;
                    IwAssert.IsTrue(faceuse != null);
                    shell = faceuse.Shell;
                }
                IwAssert.IsTrue(shell != null);
                return shell;
            }
        }

        public IwVertex Vertex
        {
            // Null when the use is not in any vertex's list.
            [DebuggerStepThrough]
            get => this.List?.Owner;
        }

        public bool IsLoopVertexuse()
        {
            return this.m_tVertexuseType == IwTopologyType.IwLoopuse;
        }

        public bool IsShellVertexuse()
        {
            return this.m_tVertexuseType == IwTopologyType.IwShell;
        }

        public bool IsEdgeVertexuse()
        {
            return this.m_tVertexuseType == IwTopologyType.IwEdgeuse;
        }

        /// <summary>
        /// True when the edge use and its CWEdgeuse are different uses of the same edge. Non-edge
        /// vertex uses always return false.
        /// </summary>
        public bool IsStrutVertexuse()
        {
            bool b = false;
            if (this.IsEdgeVertexuse())
            {
                IwEdgeuse edgeUse = this.Edgeuse;
                IwEdgeuse cwEdgeUse = edgeUse.CWEdgeuse;
                if (edgeUse != null && cwEdgeUse != null &&
                    edgeUse != cwEdgeUse && edgeUse.Edge == cwEdgeUse.Edge)
                {
                    b = true;
                }
            }
            return b;
        }

        public override void Draw()
        {
            // Draws the owning vertex; does nothing when the use is detached.
            this.Vertex?.Draw();
        }

        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
        }

        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
        }

        public override SerializationType ObjectType()
        {
            return SerializationType.eVertexuse;
        }

        /// <summary>
        /// Builds a fresh instance and lets Init fill it from the reader with the given options.
        /// </summary>
        public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
        {
            return new IwVertexuse().Init(reader, in opts);
        }
    }
}
