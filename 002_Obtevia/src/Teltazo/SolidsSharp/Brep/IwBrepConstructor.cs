/*
 * Builds a boundary-representation solid step by step through nested Start/End calls: StartBrep,
 * then an optional StartRegion, StartShell, StartFace with SetFaceSurface, StartLoop, then
 * StartEdge, SetEdgeCurve and EndEdge for each edge, EndLoop, and then the End calls in reverse
 * order. The fields hold the currently open element at each level. Each Start call asserts that
 * the enclosing level is open, creates the entity with its paired uses (outside/inside faceuse,
 * exterior/interior loopuse, forward/reverse edgeuse), links them and records it. Each End call
 * asserts that the nested levels are closed and clears its field. EndLoop attaches loop vertexuses
 * to shared or newly evaluated vertices. EndShell then either sews the shell's edges and vertices
 * or glues vertices that lie within the brep tolerance of each other.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

using OblaVio.MathUtilities;

namespace Teltazo.SolidsSharp.Brep
{
    /// <summary>
    /// brep constructor
    /// </summary>
    public partial class IwBrepConstructor
    {
        /// <summary>
        /// The brep being built; StartBrep asserts it is null, so one constructor builds one brep
        /// at a time.
        /// </summary>
        private IwBrep m_pBrep;
        private IwRegion m_pRegion;
        /// <summary>
        /// Region that receives outer shells. It comes from StartRegion's argument, StartShell
        /// falls back to the brep's infinite region when it is null, and EndRegion clears it.
        /// </summary>
        private IwRegion m_pOuterRegion;
        /// <summary>
        /// Shell pair opened by StartShell; the inner shell stays null when no region is open, and
        /// StartFace then puts both faceuses into the outer shell.
        /// </summary>
        private IwShell m_pOuterShell;
        private IwShell m_pInnerShell;
        private IwFace m_pFace;
        private IwLoop m_pLoop;
        /// <summary>
        /// Last edge started in the current loop and its forward edgeuse. StartLoop resets the edge
        /// so that the first edge of each loop starts a fresh edgeuse cycle, and later edges are
        /// wired next to this edgeuse.
        /// </summary>
        private IwEdge m_pEdge;
        private IwEdgeuse m_pEdgeuse;

        /// <summary>
        /// IwBrepConstructor constructor
        /// </summary>
        public IwBrepConstructor()
        {
            // With every field null, StartBrep is the only Start call whose precondition holds.
            m_pBrep = null;
            m_pRegion = null;
            m_pOuterShell = null;
            m_pInnerShell = null;
            m_pFace = null;
            m_pLoop = null;
            m_pEdge = null;
            m_pEdgeuse = null;
            m_pOuterRegion = null;
        }

        /// <summary>
        /// Function to StartBrep
        /// </summary>
        /// <param name="dTolerance"></param>
        /// <returns></returns>
        public IwBrep StartBrep(double dTolerance)
        {
            // Tolerance must exceed 1e-10 and no other brep may be under construction.
            IwAssert.IsTrue(m_pBrep == null);
            IwAssert.IsTrue(dTolerance > 1e-10);
            m_pBrep = new IwBrep();
            m_pBrep.SetTolerance(dTolerance, false);

            return m_pBrep;
        }

        /// <summary>
        /// Function to EndBrep
        /// </summary>
        public void EndBrep()
        {
            // Regions, shells, faces and loops must all have been ended; the edge field is not
            // checked because EndLoop clears it.
            if (null == m_pBrep || null != m_pRegion || null != m_pOuterShell || null != m_pInnerShell || null != m_pFace || null != m_pLoop)
            {
                IwAssert.Fails();
            }
            // Only the brep field is cleared, so the same constructor can start another brep while
            // the finished one stays with the caller.
            m_pBrep = null;
        }

        /// <summary>
        /// Function to StartRegion
        /// </summary>
        /// <param name="bIsSolidRegion"></param>
        /// <param name="pOuterRegion"></param>
        /// <returns></returns>
        public IwRegion StartRegion(bool bIsSolidRegion, IwRegion pOuterRegion)
        {
            // Regions cannot nest: a second StartRegion before EndRegion fails.
            if (m_pBrep == null || m_pRegion != null)
            {
                IwAssert.Fails();
            }

            m_pRegion = new IwRegion();

            m_pBrep.RegionList.PostInsert(m_pRegion);

            // A null outer region is allowed; StartShell later substitutes the brep's infinite
            // region.
            m_pOuterRegion = pOuterRegion;

            return m_pRegion;
        }

        /// <summary>
        /// Function to EndRegion
        /// </summary>
        public void EndRegion()
        {
            // Shells opened inside the region must be ended first.
            if (null == m_pRegion || null != m_pOuterShell || null != m_pInnerShell)
            {
                IwAssert.Fails();
            }
            m_pRegion = null;
            // Clearing the outer region means the shells of a later region default to the infinite
            // region unless that region is given one.
            m_pOuterRegion = null;
        }

        /// <summary>
        /// Function to StartShell
        /// </summary>
        /// <param name="rpOuterShell"></param>
        /// <param name="rpInnerShell"></param>
        public void StartShell(out IwShell rpOuterShell, out IwShell rpInnerShell)
        {
            if (m_pBrep == null || m_pOuterShell != null || m_pInnerShell != null)
            {
                IwAssert.Fails();
            }
            // Out parameters must be assigned on every path; the inner shell stays null when no
            // region is open.
            rpOuterShell = null;
            rpInnerShell = null;
            m_pOuterShell = new IwShell();
            m_pOuterShell.SetShellType(IwTopologyType.IwFaceuse);
            rpOuterShell = m_pOuterShell;

            // Without an explicit outer region, the outer shell goes to the brep's infinite
            // region.
            if (null == m_pOuterRegion)
            {
                m_pOuterRegion = m_pBrep.InfiniteRegion;
            }

            m_pOuterRegion.ShellList.PostInsert(m_pOuterShell);

            m_pInnerShell = null;
            // An inner shell exists only inside an open region; without one, every face is used
            // only by the outer shell.
            if (null == m_pRegion)
            {
                // no inner shell / no solids
            }
            else
            {
                m_pInnerShell = new IwShell();
                m_pInnerShell.SetShellType(IwTopologyType.IwFaceuse);
                m_pRegion.ShellList.PostInsert(m_pInnerShell);
                rpInnerShell = m_pInnerShell;
            }
        }

        /// <summary>
        /// Function to EndShell
        /// </summary>
        /// <param name="bSewShell"></param>
        public void EndShell(bool bSewShell)
        {
            // The current face must be ended before its shell.
            if (null == m_pOuterShell || null != m_pFace)
            {
                IwAssert.Fails();
            }
            if (bSewShell)
            {
                m_pBrep.ValidatePointers();

                List<IwFaceuse> vFaceuses = new List<IwFaceuse>();
                List<IwEdge> vEdges = new List<IwEdge>();
                List<IwEdge> vFaceEdges = new List<IwEdge>();
                List<IwVertex> vVertices = new List<IwVertex>();
                List<IwVertex> vFaceVertices = new List<IwVertex>();
                // Edges and vertices of every face in the outer shell are collected and appended
                // face by face to feed the sewing pass.
                m_pOuterShell.GetFaceuses(vFaceuses);

                for (int ii =0; ii < vFaceuses.Count; ii++)
                {
                    vFaceuses[ii].Face.GetEdges(vFaceEdges);
                    vFaceuses[ii].Face.GetVertices(vFaceVertices);
                    vEdges.AddRange(vFaceEdges);
                    vVertices.AddRange(vFaceVertices);
                }

                int iGlueCount;
                int iMinSplitCount;
                double dMinGlue;
                double dMinSplit;
                IwSew pIwSew = new IwSew(new IwSewCallBack(), m_pBrep.Tolerance, false, true);
                // Sewing runs on up to one thread per processor; the glue and split counts and
                // distances it reports are not used here.
                pIwSew.DoSewing(m_pBrep, 
                    new ParallelOptions { MaxDegreeOfParallelism = Environment.ProcessorCount }, 
                    vVertices, 
                    vEdges, 
                    out iGlueCount,
                    out iMinSplitCount,
                    out dMinGlue, 
                    out dMinSplit,
                    false);
            }
            else
            {
                // Without sewing, only vertices lying within the brep tolerance of each other are
                // glued together.
                MergeCoincidentVertices();
            }

            // Clearing both shells lets EndRegion and EndBrep pass their checks and lets another
            // StartShell begin.
            m_pOuterShell = null;
            m_pInnerShell = null;
        }

        /// <summary>
        /// Function to StartFace
        /// </summary>
        /// <param name="eOutsideFaceuse"></param>
        /// <returns></returns>
        public IwFace StartFace(IwOrientationType eOutsideFaceuse)
        {
            // Returns null when no brep or shell is open.
            if (m_pBrep == null || m_pOuterShell == null)
            {
                IwAssert.Fails();
                return null;
            }

            m_pFace = new IwFace();
            // The new face goes to the head of the brep's face list and takes the brep tolerance.
            m_pBrep.AddToFaceListHead(m_pFace);
            m_pFace.m_dTol = m_pBrep.Tolerance;

            IwFaceuse pOutsideFaceuse = new IwFaceuse();
            IwFaceuse pInsideFaceuse = new IwFaceuse();

            // The face points to its outside faceuse; the two faceuses point to the face and to
            // each other as mates, and only the outside one has SameOrientation.
            m_pFace.m_pFU = pOutsideFaceuse;
            pOutsideFaceuse.m_pF = m_pFace;
            pInsideFaceuse.m_pF = m_pFace;
            pOutsideFaceuse.m_pFUMate = pInsideFaceuse;
            pInsideFaceuse.m_pFUMate = pOutsideFaceuse;
            pOutsideFaceuse.m_eOrientation = IwOrientationType.SameOrientation;
            pInsideFaceuse.m_eOrientation = IwOrientationType.OppositeOrientation;

            // The argument decides which faceuse faces the outer shell. For example, with
            // OppositeOrientation and a region open, the outside faceuse goes to the inner shell
            // and the inside faceuse goes to the outer shell. Without a region, both always land
            // in the outer shell and only their insertion order changes.
            if (IwOrientationType.SameOrientation == eOutsideFaceuse)
            {
                m_pOuterShell.PostInsert(pOutsideFaceuse);
                if (m_pInnerShell != null)
                {
                    m_pInnerShell.PostInsert(pInsideFaceuse);
                }
                else
                {
                    m_pOuterShell.PostInsert(pInsideFaceuse);
                }
            }
            else
            {
                if (m_pInnerShell != null)
                {
                    m_pInnerShell.PostInsert(pOutsideFaceuse);
                }
                else
                {
                    m_pOuterShell.PostInsert(pOutsideFaceuse);
                }
                m_pOuterShell.PostInsert(pInsideFaceuse);
            }

            return m_pFace;
        }

        /// <summary>
        /// Function to EndFace
        /// </summary>
        public void EndFace()
        {
            // Loops must be ended before their face.
            if (null == m_pFace || null != m_pLoop)
            {
                IwAssert.Fails();
            }
            m_pFace = null;
        }

        /// <summary>
        /// Function to StartLoop
        /// </summary>
        /// <returns></returns>
        public IwLoop StartLoop()
        {
            if (m_pBrep == null || m_pFace == null)
            {
                IwAssert.Fails();
            }

            // Resetting the edge makes the first StartEdge of this loop link its edgeuses to
            // themselves instead of joining the previous loop's cycle.
            m_pEdge = null;

            // The exterior loopuse belongs to the face's outside faceuse and the interior loopuse
            // belongs to its mate, and each loopuse refers back to the loop.
            m_pLoop = new IwLoop();
            IwLoopuse pExtLoopuse = new IwLoopuse();
            IwLoopuse pIntLoopuse = new IwLoopuse();
            m_pLoop.m_pLU = pExtLoopuse;
            pExtLoopuse.m_pL = m_pLoop;
            pIntLoopuse.m_pL = m_pLoop;

            m_pFace.m_pFU.LoopuseList.PostInsert(pExtLoopuse);
            m_pFace.m_pFU.m_pFUMate.LoopuseList.PostInsert(pIntLoopuse);

            // A loopuse that is its own next node is alone in its faceuse's list, so it is the
            // face's first loop. For example, the first StartLoop on a face gives SameOrientation
            // and every later loop gives OppositeOrientation.
            if (pExtLoopuse.NextListNode == pExtLoopuse)
            {
                pExtLoopuse.m_eLoopOrientation = IwOrientationType.SameOrientation;
                pIntLoopuse.m_eLoopOrientation = IwOrientationType.SameOrientation;     // this is an error condition
            }
            else
            {
                pExtLoopuse.m_eLoopOrientation = IwOrientationType.OppositeOrientation;
                pIntLoopuse.m_eLoopOrientation = IwOrientationType.OppositeOrientation;
            }

            pExtLoopuse.m_pLUMate = pIntLoopuse;
            pIntLoopuse.m_pLUMate = pExtLoopuse;

            return m_pLoop;
        }

        /// <summary>
        /// Function to EndLoop
        /// </summary>
        public void EndLoop()
        {
            // The open loop must have at least one edge; single-vertex loops are closed by
            // StartAndEndSingleVertexLoop and never come here.
            if (m_pLoop == null)
            {
                IwAssert.Fails();
            }

            List<IwVertexuse> vLoopVU = new List<IwVertexuse>(64);
            // Vertexuses are gathered from the exterior loopuse; each is owned by an edgeuse,
            // which is why the cast below holds.
            m_pLoop.m_pLU.GetVertexuses(vLoopVU);

            for (int vi = 0; vi < vLoopVU.Count; vi++)
            {
                IwVertexuse pVUInLoop = vLoopVU[vi];
                IwEdgeuse pEUInLoop = (IwEdgeuse)pVUInLoop.m_pSorLUorEU;

                IwEdge pEdge = pEUInLoop.Edge;
                IwVertex pVertex = null;
                // The mate side's vertexuse at the same point is taken from the CCW neighbour of
                // the mate edgeuse.
                IwEdgeuse pMateEU = pEUInLoop.Mate;
                IwEdgeuse pCWEU = pMateEU.m_pCCW;
                IwVertexuse pMateVU = pCWEU.Vertexuse;

                // A radial edgeuse other than the mate comes from another face using this edge,
                // and its neighbour's vertexuse can already carry the vertex.
                IwEdgeuse pRadialEU = pEUInLoop.Radial;
                IwVertexuse pRadialVU = null;
                if (pRadialEU != pMateEU)
                {
                    pRadialVU = pRadialEU.m_pCCW.Vertexuse;
                }

                // An unattached vertexuse reuses the vertex from the mate side, then from the
                // radial side, and then, only for a closed curve, from the radial edgeuse's own
                // vertexuse. It gets a new vertex only when none of these has one.
                if (pVUInLoop.List == null)
                {
                    if (pMateVU.List != null)
                    {
                        pVertex = pMateVU.List.Owner;
                    }
                    else if (pRadialVU != null && pRadialVU.List != null)
                    {
                        pVertex = pRadialVU.List.Owner;
                    }
                    else if (pRadialEU != null && pRadialEU.Vertexuse.List != null && pEdge.Curve.IsClosed(pEdge.Interval, pEdge.Tolerance))
                    {
                        pVertex = pRadialEU.Vertexuse.List.Owner;
                    }

                    if (pVertex == null)
                    {
                        pVertex = new IwVertex();
                        m_pBrep.AddToVertexListHead(pVertex);
                        pVertex.Tolerance = m_pBrep.Tolerance;

                        IwAssert.NotNull(pEUInLoop);
                        IwEdge pEdgeInLoop = pEUInLoop.Edge;
                        IwCurve pCurve = pEdgeInLoop.Curve;
                        // The new vertex lies at the curve start for a same-oriented edgeuse, or
                        // at the end for an opposite one; for example, an interval of [0,1] with
                        // OppositeOrientation evaluates the curve at 1. SetEdgeCurve must have run
                        // by now.
                        double dPoint = pEdgeInLoop.Interval.Min;
                        if (pEUInLoop.Orientation == IwOrientationType.OppositeOrientation)
                        {
                            dPoint = pEdgeInLoop.Interval.Max;
                        }

                        pCurve.EvaluatePoint(dPoint, out IwVector3d ptVertex);
                        pVertex.Point = ptVertex;
                    }

                    pVertex.VertexuseList.PostInsert(pVUInLoop);
                }
                else
                {
                    pVertex = pVUInLoop.List.Owner;
                }

                // The mate vertexuse joins the same vertex, so both loopuses meet at one vertex.
                if (pMateVU.List == null)
                {
                    pVertex.VertexuseList.PostInsert(pMateVU);
                }

                // The CW neighbour's mate must equal the mate's CCW neighbour, otherwise the two
                // edgeuse cycles are inconsistent.
                if (pEUInLoop.CWEdgeuse.Mate != pCWEU)
                {
                    IwAssert.Fails();
                }
            }

            // Both the loop and edge fields are cleared, so the next loop starts a fresh edgeuse
            // cycle.
            m_pLoop = null;
            m_pEdge = null;
        }

        /// <summary>
        /// Function to StartAndEndSingleVertexLoop
        /// </summary>
        /// <param name="crVertexPoint"></param>
        /// <returns></returns>
        public IwLoop StartAndEndSingleVertexLoop(IwVector3d crVertexPoint)
        {
            if (m_pBrep == null || m_pFace == null)
            {
                IwAssert.Fails();
            }

            // StartLoop supplies the loopuse pair and their orientation, as for any other loop.
            IwLoop pLoop = StartLoop();
            IwAssert.NotNull(pLoop);

            pLoop.GetLoopuses(out IwLoopuse pForwardLoopuse, out IwLoopuse pReverseLoopuse);

            // Both loopuses hold a vertexuse of one new vertex instead of an edgeuse, and the type
            // fields mark this.
            IwVertexuse pForwardVertexuse = new IwVertexuse();
            IwVertexuse pReverseVertexuse = new IwVertexuse();
            IwVertex pVertex = new IwVertex();
            pVertex.VertexuseList.PostInsert(pForwardVertexuse);
            pVertex.VertexuseList.PostInsert(pReverseVertexuse);

            pForwardLoopuse.m_pEUorVU = pForwardVertexuse;
            pReverseLoopuse.m_pEUorVU = pReverseVertexuse;

            pForwardLoopuse.m_tLoopuseType = IwTopologyType.IwVertexuse;
            pReverseLoopuse.m_tLoopuseType = IwTopologyType.IwVertexuse;

            pForwardVertexuse.m_pSorLUorEU = pForwardLoopuse;
            pForwardVertexuse.m_tVertexuseType = IwTopologyType.IwLoopuse;
            pReverseVertexuse.m_pSorLUorEU = pReverseLoopuse;
            pReverseVertexuse.m_tVertexuseType = IwTopologyType.IwLoopuse;

            // The vertex is placed at the given point with the brep tolerance, so EndLoop's vertex
            // resolution is not needed.
            pVertex.Point = crVertexPoint;
            pVertex.Tolerance = m_pBrep.Tolerance;
            m_pBrep.AddToVertexListHead(pVertex);

            m_pLoop = null; // specifies that loop has ended
            return pLoop;
        }

        /// <summary>
        /// Function to StartEdge
        /// </summary>
        /// <param name="eOrientationInLoop"></param>
        /// <param name="pOptExistingEdge"></param>
        /// <param name="pOptExistingStartVertex"></param>
        /// <param name="pOptExistingEndVertex"></param>
        /// <returns></returns>
        public IwEdge StartEdge(IwOrientationType eOrientationInLoop,
                                IwEdge pOptExistingEdge = null,
                                IwVertex pOptExistingStartVertex = null, // required only if pEdge is not NULL
                                IwVertex pOptExistingEndVertex = null)   // required only if pEdge is not NULL
        {
            IwAssert.NotNull(m_pLoop);

            IwEdge pEdge;
            // Without an existing edge, a new one is created at the head of the brep's edge list
            // with the brep tolerance. An existing edge is reused so that this loop becomes
            // another use of it.
            if (pOptExistingEdge == null)
            {
                pEdge = new IwEdge();
                m_pBrep.AddToEdgeListHead(pEdge);
                pEdge.m_dTol = m_pBrep.Tolerance;
            }
            else
            {
                pEdge = pOptExistingEdge;
            }

            IwEdgeuse pForwardEdgeuse = new IwEdgeuse();
            IwEdgeuse pReverseEdgeuse = new IwEdgeuse();
            IwVertexuse pStartVertexuse = new IwVertexuse();
            IwVertexuse pEndVertexuse = new IwVertexuse();
            pForwardEdgeuse.m_pVU = pStartVertexuse; // pEdgeu has start vertexuse
            pReverseEdgeuse.m_pVU = pEndVertexuse;   // pEdgev has end vertexuse
            pStartVertexuse.m_pSorLUorEU = pForwardEdgeuse;
            pEndVertexuse.m_pSorLUorEU = pReverseEdgeuse;
            pStartVertexuse.m_tVertexuseType = IwTopologyType.IwEdgeuse;
            pEndVertexuse.m_tVertexuseType = IwTopologyType.IwEdgeuse;

            // The orientation is set per use: SameOrientation makes the forward edgeuse follow the
            // curve and the reverse edgeuse run against it.
            if (eOrientationInLoop == IwOrientationType.SameOrientation) // edge.curve() matches loop curve direction
            {
                pForwardEdgeuse.m_eOrientation = IwOrientationType.SameOrientation;
                pReverseEdgeuse.m_eOrientation = IwOrientationType.OppositeOrientation;
            }
            else
            {
                pForwardEdgeuse.m_eOrientation = IwOrientationType.OppositeOrientation;
                pReverseEdgeuse.m_eOrientation = IwOrientationType.SameOrientation;
            }

            pForwardEdgeuse.m_tEdgeuseType = IwTopologyType.IwLoopuse;
            pReverseEdgeuse.m_tEdgeuseType = IwTopologyType.IwLoopuse;
            // set the parent pointers in the Edgeuses
            pForwardEdgeuse.m_pSorLU = m_pLoop.m_pLU;
            // Each loopuse is pointed at its newest edgeuse, so after several StartEdge calls it
            // refers to the last one.
            m_pLoop.m_pLU.m_pEUorVU = pForwardEdgeuse;
            pReverseEdgeuse.m_pSorLU = m_pLoop.m_pLU.m_pLUMate;
            m_pLoop.m_pLU.m_pLUMate.m_pEUorVU = pReverseEdgeuse;
            if (m_pEdge == null)
            {
                // set up the radial cycle of edgeuses around the edge
                pForwardEdgeuse.m_pCCW = pForwardEdgeuse;
                pForwardEdgeuse.m_pCW = pForwardEdgeuse;
                pReverseEdgeuse.m_pCCW = pReverseEdgeuse;
                pReverseEdgeuse.m_pCW = pReverseEdgeuse;
            }
            else // wire in the new edgeuses to the edgeuses already completed around this edge
            {
                // The new forward edgeuse is inserted CCW of the previous forward edgeuse and the
                // new reverse edgeuse CW of its mate, so the two cycles run in opposite
                // directions. For example, after edges A then B, B.CW is A and A.CCW is B.
                IwEdgeuse pEdgeu = m_pEdgeuse;
                IwEdgeuse pEdgev = pEdgeu.Mate;

                pForwardEdgeuse.m_pCCW = pEdgeu.m_pCCW;
                pForwardEdgeuse.m_pCCW.m_pCW = pForwardEdgeuse;
                pEdgeu.m_pCCW = pForwardEdgeuse;
                pForwardEdgeuse.m_pCW = pEdgeu;
                pReverseEdgeuse.m_pCW = pEdgev.m_pCW;
                pReverseEdgeuse.m_pCW.m_pCCW = pReverseEdgeuse;
                pEdgev.m_pCW = pReverseEdgeuse;
                pReverseEdgeuse.m_pCCW = pEdgev;
            }

            // For a new edge the caller may supply existing start and end vertices, and the
            // same-oriented edgeuse is inserted first in the edge's list.
            if (pOptExistingEdge == null)
            {
                if (pOptExistingStartVertex != null)
                {
                    pOptExistingStartVertex.VertexuseList.PostInsert(pStartVertexuse);
                }

                if (pOptExistingEndVertex != null)
                {
                    pOptExistingEndVertex.VertexuseList.PostInsert(pEndVertexuse);
                }

                if (pForwardEdgeuse.Orientation == IwOrientationType.SameOrientation)
                {
                    pEdge.EdgeuseList.PostInsert(pForwardEdgeuse);
                    pEdge.EdgeuseList.PostInsert(pReverseEdgeuse);
                }
                else
                {
                    pEdge.EdgeuseList.PostInsert(pReverseEdgeuse);
                    pEdge.EdgeuseList.PostInsert(pForwardEdgeuse);
                }
            }
            else
            {
                if (!pEdge.IsLamina())
                {
                    IwAssert.Fails(); // Edge simultaneously in 2 regions
                }
                IwEdgeuse pEdgeu = pEdge.PrimaryEdgeuse;
                IwEdgeuse pEdgev = pEdgeu.Mate;
                pEdge.AddOrientedEUPair(pForwardEdgeuse, pReverseEdgeuse, pEdgev);
                IwVertexuse pVUExisting = pEdgeu.Vertexuse;
                // When orientations match, the new start vertexuse joins the vertex of the primary
                // edgeuse and the end vertexuse joins its mate's vertex; otherwise the two are
                // swapped.
                if (pEdgeu.Orientation == pForwardEdgeuse.Orientation) // existing edge so both loops will have same orientation
                {
                    // attach forward vertexuse to vertex of existing eu
                    IwVertex pVertex = pVUExisting.Vertex; // in case NULL
                    if (pVertex != null)
                    {
                        pVertex.VertexuseList.PostInsert(pStartVertexuse);
                    }

                    // attach reverse vertexuse to vertex of existing mate eu
                    pVertex = pEdgev.Vertexuse.Vertex; // in case NULL
                    if (pVertex != null)
                    {
                        pVertex.VertexuseList.PostInsert(pEndVertexuse);
                    }
                }
                else
                {
                    IwVertex pVertex = pVUExisting.Vertex;
                    if (pVertex != null)
                    {
                        pVertex.VertexuseList.PostInsert(pEndVertexuse);
                    }

                    pVertex = pEdgev.Vertexuse.Vertex;
                    if (pVertex != null)
                    {
                        pVertex.VertexuseList.PostInsert(pStartVertexuse);
                    }
                }
            }

            // The edge and its forward edgeuse are kept for the next StartEdge and for
            // SetEdgeCurve.
            m_pEdge = pEdge;
            m_pEdgeuse = pForwardEdgeuse;
            return m_pEdge;
        }

        /// <summary>
        /// Function to EndEdge
        /// </summary>
        public void EndEdge()
        {
            // Only checks that an edge was started; the edge field stays set because the next
            // StartEdge in this loop links to it.
            IwAssert.NotNull(m_pEdge);
        }

        /// <summary>
        /// Function to SetFaceSurface
        /// </summary>
        /// <param name="pSurface"></param>
        /// <param name="crUVDomain"></param>
        public void SetFaceSurface(IwSurface pSurface, IwExtent2d crUVDomain)
        {
            // A surface already owned by another face is shared: the open face is added to that
            // owner's compound face, or a new compound face is built from the two faces and added
            // to the brep.
            IwFace pFace = pSurface.OwningFace;
            if (pFace == null)
            {
                pSurface.OwningFace = m_pFace;
                m_pFace.m_pSurface = pSurface;
            }
            else
            {
                m_pFace.m_pSurface = pSurface;
                if (pFace is IwCFace pCFace)
                {
                    pCFace.AddFace(m_pFace);
                }
                else
                {
                    pCFace = new IwCFace(pFace, m_pFace);
                    m_pBrep.AddToCFaceListHead(pCFace);
                }
            }

            // The UV domain is stored on every path, including the shared-surface case.
            m_pFace.m_vUVDomain = crUVDomain;
        }

        /// <summary>
        /// Function to SetEdgeCurve
        /// </summary>
        /// <param name="pCurve"></param>
        /// <param name="bUVCurve"></param>
        public void SetEdgeCurve(IwCurve pCurve, bool bUVCurve = false)
        {
            // An edge must have been started; the face of the current edgeuse supplies the surface
            // used for UV curves.
            if (null == m_pEdge || null == m_pEdgeuse)
            {
                IwAssert.Fails();
            }

            IwFace pFace = m_pEdgeuse.Face;
            IwSurface pSurface = pFace.Surface;

            // A 3D curve may be set only once per edge; a second call fails.
            if (!bUVCurve)
            {
                if (m_pEdge.m_pCurve == null)
                {
                    m_pEdge.m_pCurve = pCurve;
                    pCurve.OwningEdge = m_pEdge;
                }
                else
                {
                    IwAssert.Fails();
                }
            }
            else
            {
                // A UV curve is stored on the edgeuse with zero tolerance. If the edge still lacks
                // a 3D curve, one is made by lifting the UV curve onto the face surface, otherwise
                // only the UV curve is kept.
                double dTolerance = 0;

                m_pEdgeuse.SetUVTrimCurve(pCurve, dTolerance);
                IwAssert.NotNull(m_pEdgeuse.UVTrimCurvePointer);

                if (m_pEdge.m_pCurve == null)
                {
                    IwFace pOwningFace = pSurface.OwningFace;
                    // The owning face is cleared only during LiftCurve and then restored to the
                    // earlier owner.
                    pSurface.OwningFace = null;
                    // The lift covers the UV curve's natural interval within the owning face's UV
                    // domain at the edge tolerance; the bubble distance it reports is not used.
                    pSurface.LiftCurve(pOwningFace.UVDomain, m_pEdgeuse.UVTrimCurvePointer, pCurve.NaturalInterval, m_pEdge.Tolerance, out double dBubbleDistanceSquared, out IwCurve m_pLiftedCurve, true);
                    pSurface.OwningFace = pOwningFace;

                    IwAssert.NotNull(m_pLiftedCurve);

                    m_pEdge.m_pCurve = m_pLiftedCurve;
                    m_pLiftedCurve.OwningEdge = m_pEdge;
                }
            }
        }

        /// <summary>
        /// Glues together vertices that lie within the brep tolerance of each other, using a
        /// spatial tree to limit the candidates.
        /// </summary>
        private void MergeCoincidentVertices()
        {
            if (m_pBrep == null)
            {
                IwAssert.Fails("Brep is null in IwBrepConstructor.MergeCoincidentVertices");
            }

            List<IwVertex> vVertices = m_pBrep.GetVertices();
            IwExtent3dBuilder extentBuilder = new IwExtent3dBuilder();
            foreach (IwVertex vtx in vVertices)
            {
                extentBuilder.AddPoint(vtx.Point);
            }

            // A null extent means the brep has no vertices, so nothing is merged.
            IwExtent3d? oGeometryExtent = extentBuilder.ToExtent(0.0);
            if (oGeometryExtent is null)
            {
                return; // no vertices, nothing to do
            }
            IwTree<IwVertex> spatialTree = new IwTree<IwVertex>(oGeometryExtent.Value);
            foreach (IwVertex vtx in vVertices)
            {
                spatialTree.AddToSpatialTree(new IwExtent3d(vtx.Point), vtx);
            }

            HashSet<IwVertex> verticesSpatiallyEvaluated = new HashSet<IwVertex>();
            foreach (IwVertex vtx in vVertices)
            {
                if (!verticesSpatiallyEvaluated.Contains(vtx))
                {
                    // add it here as we already evaluated it against every other vertex in the model
                    verticesSpatiallyEvaluated.Add(vtx);
                    // The candidate box grows with both tolerances, but the exact distance test
                    // below uses only the brep tolerance.
                    IwExtent3d queryBox = new IwExtent3d(vtx.Point, m_pBrep.Tolerance + vtx.Tolerance);
                    foreach (IwVertex possibleDuplicate in spatialTree.EnumerateObjectsInBox(queryBox))
                    {
                        if (!verticesSpatiallyEvaluated.Contains(possibleDuplicate))
                        {
                            double dDistance = vtx.Point.DistanceBetween(possibleDuplicate.Point);
                            if (DoubleCompare.Zero(dDistance, m_pBrep.Tolerance))
                            {
                                // A glued duplicate is marked so that it is neither matched again
                                // nor used as a query point.
                                verticesSpatiallyEvaluated.Add(possibleDuplicate);
                                m_pBrep.GlueVertices(vtx, possibleDuplicate, null);
                            }
                        }
                    }
                }
            }
        }
    }
}
