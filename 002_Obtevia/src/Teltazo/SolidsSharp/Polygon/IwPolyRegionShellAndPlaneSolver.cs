/*
 * Models a polygon body as nested ownership: a brep holds regions, a region holds shells and a
 * shell holds faces, each level kept in an intrusive list owned by its parent. Constructors that
 * take a parent append the new node to that parent's list. The private constructors used by Read
 * leave the node unattached until the reader appends it. Write and read walk the child lists as
 * owner references. The plane solver prunes tree branches that lie too far from a plane and passes
 * surviving objects to a local solver, which records close vertices as sorted solutions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Polygon
{
    public class IwPolyModelerPrimitives
    {
        /// <summary>
        /// The brep these primitives were built for, fixed at construction.
        /// </summary>
        private IwPolyBrep m_polyBrep;
        public IwPolyModelerPrimitives(IwPolyBrep polyBrep)
        {
            m_polyBrep = polyBrep;
        }
    }

    /// <summary>
    /// A region of a polygon brep: it sits in the brep's RegionList and owns its shells through
    /// ShellList.
    /// </summary>
    public class IwPolyRegion : IwTopology, IIntrusiveListNode<IwPolyRegion, IwPolyBrep>
    {
        public IntrusiveList<IwPolyRegion, IwPolyBrep> List { get; set; } = null;
        public IwPolyRegion NextListNode { get; set; } = null;
        public IwPolyRegion PreviousListNode { get; set; } = null;
        public IntrusiveList<IwPolyShell, IwPolyRegion> ShellList { get; private set; }

        /// <summary>
        /// ShellList must exist before the region joins the brep, so the region is fully formed by
        /// the time it becomes reachable from the brep.
        /// </summary>
        public IwPolyRegion(IwPolyBrep pPolyBrep)
        {
            ShellList = new IntrusiveList<IwPolyShell, IwPolyRegion>(this);
            pPolyBrep.RegionList.PostInsert(this);
        }

        public override void Draw()
        {
            foreach (IwPolyShell pPolyShell in EnumerateShells())
                pPolyShell.Draw();
        }

        public void GetPolyShells(List<IwPolyShell> rPolyShells)
        {
            ShellList.GetListObjects(rPolyShells);
        }

        public IntrusiveListEnumerable<IwPolyShell, IwPolyRegion> EnumerateShells()
        {
            return ShellList.CreateEnumerable();
        }

        /// <summary>
        /// Null while the region is in no list, or when that list's owner is not a brep.
        /// </summary>
        public IwPolyBrep PolyBrep => List?.Owner as IwPolyBrep;

        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            base.WriteFields(writer, in opts);

            // Each shell is written as an owned reference, so shells are stored as children of
            // this region.
            writer.WriteList(ShellList.Select(listNode => (IwObject)listNode).ToList(), ERefType.eOwner);
        }

        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            base.ReadFields(reader, in opts);

            // Every shell read back is appended to the end of ShellList through _addShell.
            reader.ReadList(this, _addShell, ERefType.eOwner);
        }

        public override void Dispose()
        {
            // The IsDisposed guard makes repeat calls skip the teardown once the flag is set. The
            // shells are disposed first, while this region still holds them in its list.
            if (!IsDisposed)
            {
                this.ShellList.DisposeContents();
                IntrusiveListExtensions.Dispose<IwPolyRegion, IwPolyBrep>(this);

                base.Dispose();
            }
        }

        public override SerializationType ObjectType()
        {
            return SerializationType.ePolyRegion;
        }

        /// <summary>
        /// Used only by Read: it builds an empty shell list without joining any brep, and
        /// ReadFields then fills it.
        /// </summary>
        private IwPolyRegion()
        {
            ShellList = new IntrusiveList<IwPolyShell, IwPolyRegion>(this);
        }

        public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
        {
            return new IwPolyRegion().Init(reader, in opts);
        }

        public int ShellsCount()
        {
            return ShellList.Count;
        }

        private static Action<IwObject, IwObject> _addShell = (polyRegion, obj) => {
            ((IwPolyRegion)polyRegion).ShellList.PostInsert(obj as IwPolyShell);
        };
    }

    /// <summary>
    /// A closed or open set of faces inside a region; it sits in the region's ShellList and owns
    /// its faces through FaceList.
    /// </summary>
    public class IwPolyShell : IwTopology, IIntrusiveListNode<IwPolyShell, IwPolyRegion>
    {
        public IntrusiveList<IwPolyShell, IwPolyRegion> List { get; set; } = null;
        public IwPolyShell NextListNode { get; set; } = null;
        public IwPolyShell PreviousListNode { get; set; } = null;
        public IntrusiveList<IwPolyFace, IwPolyShell> FaceList { get; private set; }

        public IwPolyShell(IwPolyRegion pPolyRegion)
        {
            FaceList = new IntrusiveList<IwPolyFace, IwPolyShell>(this);
            pPolyRegion.ShellList.PostInsert(this);
        }

        public void GetPolyFaces(List<IwPolyFace> rPolyFaces)
        {
            FaceList.GetListObjects(rPolyFaces);
        }

        /// <summary>
        /// Convenience overload that fills a fresh list on every call.
        /// </summary>
        public List<IwPolyFace> GetPolyFaces()
        {
            List<IwPolyFace> result = new List<IwPolyFace>();
            GetPolyFaces(result);
            return result;
        }

        public IntrusiveListEnumerable<IwPolyFace, IwPolyShell> EnumerateFaces()
        {
            return FaceList.CreateEnumerable();
        }

        /// <summary>
        /// Faces share vertices, so the marker yields each vertex once, however many faces touch
        /// it. The iterator is lazy, so the marker is taken on the first MoveNext, not when this
        /// method is called. The finally block runs when the loop ends or when a caller disposes
        /// the enumerator early, so the marker is released either way.
        /// </summary>
        public IEnumerable<IwPolyVertex> EnumerateVertices()
        {
            var marker = IwTopology.GetMarker();
            try
            {
                using (var faceEnum = EnumerateFaces().GetEnumerator())
                {
                    while (faceEnum.MoveNext())
                    {
                        var face = faceEnum.Current;
                        using (var vertEnum = face.EnumerateVertices().GetEnumerator())
                        {
                            while (vertEnum.MoveNext())
                            {
                                var vertex = vertEnum.Current;
                                if (marker.TryMark(vertex))
                                    yield return vertex;
                            }
                        }
                    }
                }
            }
            finally
            {
                if (marker != null)
                    marker.Dispose();
            }
        }

        public IwPolyRegion PolyRegion => List?.Owner as IwPolyRegion;

        /// <summary>
        /// Requires the shell to sit in a region's list, because PolyRegion is dereferenced without
        /// a null check.
        /// </summary>
        public IwPolyBrep PolyBrep => PolyRegion.PolyBrep;

        /// <summary>
        /// Orientation is reversed face by face, so the shell's orientation follows from its faces.
        /// </summary>
        public void ReverseOrientation()
        {
            foreach (var face in EnumerateFaces())
                face.ReverseOrientation();
        }

        /// <summary>
        /// Only the start point of each edge is added to the builder, so the extent spans those
        /// points with no padding.
        /// </summary>
        public IwExtent3d? CalculateBoundingBox()
        {
            var builder = new IwExtent3dBuilder();
            foreach (var face in EnumerateFaces())
            {
                foreach (var edge in face.EnumerateEdges())
                {
                    var p = edge.StartPoint;
                    builder.AddPoint(in p);
                }
            }
            return builder.ToExtent(0.0);
        }

        /// <summary>
        /// Loops are drawn first and edges over them. Each edge is coloured by kind: black for
        /// manifold, green for non-manifold and red for lamina. An edge that matches none keeps the
        /// previous colour. The display is shown once, at the end.
        /// </summary>
        public override void Draw()
        {
            var polyFaces = GetPolyFaces();
            foreach (var face in polyFaces)
                face.DrawLoops();

            var polyEdges = IwPolyEdge.CreateArray();
            foreach (var face in polyFaces)
            {
                face.GetEdges(polyEdges);
                foreach (var edge in polyEdges)
                {
                    if (edge.IsManifold())
                        Gfx.Black();
                    else if (edge.IsNonManifold())
                        Gfx.Green();
                    else if (edge.IsLamina())
                        Gfx.Red();
                    edge.Draw();
                }
            }
            Gfx.Show();
        }

        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            base.WriteFields(writer, in opts);
            writer.WriteList(FaceList.Select(listNode => (IwObject)listNode).ToList(), ERefType.eOwner);
        }

        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            base.ReadFields(reader, in opts);
            // Faces read back are appended to the end of FaceList through _addPolyFace.
            reader.ReadList(this, _addPolyFace, ERefType.eOwner);
        }

        public override void Dispose()
        {
            if (!IsDisposed)
            {
                // Faces are disposed before the shell hands itself to the list extension and then
                // to the base teardown.
                FaceList.DisposeContents();
                IntrusiveListExtensions.Dispose<IwPolyShell, IwPolyRegion>(this);

                base.Dispose();
            }
        }

        public override SerializationType ObjectType()
        {
            return SerializationType.ePolyShell;
        }

        private IwPolyShell()
        {
            FaceList = new IntrusiveList<IwPolyFace, IwPolyShell>(this);
        }

        public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
        {
            return new IwPolyShell().Init(reader, in opts);
        }

        private static Action<IwObject, IwObject> _addPolyFace = (polyShell, obj) => {
            ((IwPolyShell)polyShell).FaceList.PostInsert(obj as IwPolyFace);
        };
    }

    /// <summary>
    /// Searches a tree of objects for the ones nearest a plane. Pruning is only defined for
    /// minimizing.
    /// </summary>
    public class IwPolyPlaneSolver : IwPolySolver
    {
        public IwVector3d m_vPlanePoint;
        public IwVector3d m_vPlaneNormal;

        public IwPolyPlaneSolver(
            IwSolverOperationType eSolverOperation,
            IwVector3d crPlanePoint,
            IwVector3d crPlaneNormal,
            IwSolutionRequestedType eSolutionRequested,
            double d3dTolerance,
            double dBestAnswerSoFarSq,
            IwVector3d[] cpOptVectors,
            List<IwSolution> rSolutions)
        : base(
            eSolverOperation,
            eSolutionRequested,
            d3dTolerance,
            dBestAnswerSoFarSq,
            cpOptVectors,
            rSolutions)
        {
            m_vPlanePoint = crPlanePoint;
            m_vPlaneNormal = crPlaneNormal;
            // The normal is made unit length here, before any distance test uses it.
            m_vPlaneNormal.Unitize();
        }

        /// <summary>
        /// Bounds the branch's box by a sphere and takes the gap from the plane to the sphere. A
        /// branch is dropped only when the gap squared beats the best squared answer and the gap
        /// still beats the best answer after subtracting the tolerance. Example: center 5 from the
        /// plane, radius 2, best answer 2 (squared 4). With tolerance 0.5, the gap is 3, 9 &gt; 4
        /// and 2.5 &gt; 2, so the branch is pruned. With tolerance 1.5, 1.5 is not above 2, so the
        /// branch is kept.
        /// </summary>
        public override bool BranchMayContainAnswers(IwTreeNode<IwAObject>[] apBranch)
        {
            if (m_eSolverOperation == IwSolverOperationType.Minimize)
            {
                IwAssert.IsTrue(m_lNumTrees == 1);

                IwVector3d vCenter = new IwVector3d();
                double dSphereRadius;
                apBranch[0].m_sBBox.ComputeSphereBound(out vCenter, out dSphereRadius);

                double dDistBetweenPlanes;
                IwGeometryUtilities.PlanePointDistance(in m_vPlanePoint, in m_vPlaneNormal, in vCenter, out dDistBetweenPlanes);
                dDistBetweenPlanes -= dSphereRadius;
                // Any negative value is clamped to zero, so a box that reaches the plane is never
                // pruned by the test below.
                if (dDistBetweenPlanes < 0.0)
                    dDistBetweenPlanes = 0.0;

                if (dDistBetweenPlanes * dDistBetweenPlanes > m_dBestAnswerSoFarSq &&
                    dDistBetweenPlanes - m_d3dTolerance > IwMath.Sqrt(m_dBestAnswerSoFarSq))
                    return false;

                return true;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Tests each object's own box before solving it, so the node's box alone is not enough to
        /// admit an object. The empty second extent is not read on the minimize path. Subdivision
        /// is requested whenever the node has a first child.
        /// </summary>
        public override void LocalSolve(IwTreeNode<IwAObject>[] apBranch, out bool rbNeedsMoreSubdivision)
        {
            rbNeedsMoreSubdivision = false;

            IwTreeNode<IwAObject> pNode = apBranch[0];
            foreach (var box in pNode.EnumerateObjectsInNode())
            {
                if (MayContainAnswer(box.m_sBBox, new IwExtent3d()))
                    m_pLocalSolver.SolveIt(box.m_pObject, null);
            }

            if (pNode.m_pChild1 != null)
                rbNeedsMoreSubdivision = true;
        }

        /// <summary>
        /// Applies the same sphere-gap test as BranchMayContainAnswers to a single box. Other
        /// operations assert, then return true so nothing is filtered out.
        /// </summary>
        public override bool MayContainAnswer(IwExtent3d crBox1, IwExtent3d crBox2)
        {
            if (m_eSolverOperation == IwSolverOperationType.Minimize)
            {
                IwVector3d vCenter = new IwVector3d();
                double dSphereRadius;
                crBox1.ComputeSphereBound(out vCenter, out dSphereRadius);

                double dDistBetweenPlanes;
                IwGeometryUtilities.PlanePointDistance(in m_vPlanePoint, in m_vPlaneNormal, in vCenter, out dDistBetweenPlanes);
                dDistBetweenPlanes -= dSphereRadius;
                if (dDistBetweenPlanes < 0.0)
                    dDistBetweenPlanes = 0.0;

                if (dDistBetweenPlanes * dDistBetweenPlanes > m_dBestAnswerSoFarSq &&
                    dDistBetweenPlanes - m_d3dTolerance > IwMath.Sqrt(m_dBestAnswerSoFarSq))
                    return false;
                return true;
            }
            else
            {
                IwAssert.Fails();
                return true;
            }
        }

        /// <summary>
        /// Sets up a single tree with no variables. Only slot 0 of the five-slot branch array is
        /// filled before the top node is handed to SolveBranch.
        /// </summary>
        public void SolveTree(IwTree<IwAObject> rTree, IwPolyLocalSolver rLocalSolve)
        {
            m_pLocalSolver = rLocalSolve;
            m_lNumVariables = 0;
            m_apTrees[0] = rTree;
            m_lNumTrees = 1;

            // If the best squared answer still holds this large constant and the category is
            // maximize, it restarts at zero before the search.
            if (m_dBestAnswerSoFarSq == 1.7976931348623158e+307 &&
                m_eOperationCategory == IwOperationCategory.OperationMaximize)
                m_dBestAnswerSoFarSq = 0.0;

            var pTreeNode = new IwTreeNode<IwAObject>[5];
            pTreeNode[0] = m_apTrees[0].TopNode;
            SolveBranch(pTreeNode);
        }
    }

    public abstract class IwPLSPlane : IwPolyLocalSolver
    {
        public IwVector3d m_vPlanePoint;
        public IwVector3d m_vPlaneNormal;

        /// <summary>
        /// The plane is copied from the solver when this object is built, so every SolveIt measures
        /// against that plane.
        /// </summary>
        public IwPLSPlane(IwPolyPlaneSolver rPolySolver) : base(rPolySolver, false)
        {
            m_vPlanePoint = rPolySolver.m_vPlanePoint;
            m_vPlaneNormal = rPolySolver.m_vPlaneNormal;
        }
    }

    public class IwPLSPlaneVertex : IwPLSPlane
    {
        public IwPLSPlaneVertex(IwPolyPlaneSolver rPolySolver) : base(rPolySolver) { }

        /// <summary>
        /// pObj1 must be a vertex, and pObj2 is ignored. The vertex is the only object recorded in
        /// the solution.
        /// </summary>
        internal override void SolveIt(IwAObject pObj1, IwAObject pObj2)
        {
            IwSolution sSol = new IwSolution();
            sSol.m_apObjects[0] = null;
            sSol.m_apObjects[1] = null;

            Int32 lNumObjects = 0;
            var pVertex = pObj1 as IwPolyVertex;
            IwAssert.NotNull(pVertex);

            sSol.m_apObjects[lNumObjects++] = pVertex;

            IwVector3d vPoint = pVertex.Point;

            double dAnswerSq = 1.7976931348623158e+307;
            double dMaxAnswerSq = 1.7976931348623158e+307;
            m_rPolySolver.GetBestAnswerSoFar(out dMaxAnswerSq, out dAnswerSq);

            double dDistBetweenPts;
            IwGeometryUtilities.PlanePointDistance(in m_vPlanePoint, in m_vPlaneNormal, in vPoint, out dDistBetweenPts);
            // A vertex farther than the current best adds no solution.
            if (m_rPolySolver.m_eSolverOperation == IwSolverOperationType.Minimize)
            {
                // The distance is a plain length, and so is the best answer: GetBestAnswerSoFar
                // returns the square root of the best squared value in this slot.
                if (dDistBetweenPts > dMaxAnswerSq)
                    return;
            }
            else
            {
                IwAssert.Fails();
            }

            // The three variables are the vertex's x, y and z, stored at the start of the
            // solution. The solution value is the distance, and AddSortedSolution orders solutions
            // by that value.
            Int32 i = 0;
            sSol.m_vStart[i] = vPoint.x;
            sSol.m_vStart[i + 1] = vPoint.y;
            sSol.m_vStart[i + 2] = vPoint.z;
            sSol.m_eSolutionType = IwSolutionType.SingleValue;
            sSol.m_lNumVariables = 3;
            sSol.m_vStart.m_dSolutionValue = dDistBetweenPts;
            sSol.m_lNumObjects = lNumObjects;

            m_rPolySolver.AddSortedSolution(sSol, IwSortKeyType.BySolutionValue);
        }
    }

    public partial class IwPLSPlaneEdge : IwPLSPlane
    {
        public IwPLSPlaneEdge(IwPolyPlaneSolver rPolySolver) : base(rPolySolver) { }
    }
}
