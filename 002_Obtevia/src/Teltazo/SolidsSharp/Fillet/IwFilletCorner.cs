/*
 * Builds and stores the patch that closes a fillet where several filleted edges meet at one solid
 * vertex. The static Create walks the edgeuses around the vertex radially to collect every edge
 * meeting there. It takes the smallest approximation and tangency tolerances of the fillet
 * solvers, then picks a concrete corner subclass from the filleted and total edge counts, edge
 * closure, G1 continuity, convexity and lamina edges. An instance holds the vertex with its fillet
 * vertices, fillet edges and patch surfaces, and shares the pseudo brep, result brep, topology
 * intersector and extended-surface map through the executive. Per-vertex and per-edge geometry,
 * the blended patch, face creation in MakeFaceBrep and relating the new edges to original faces
 * are separate methods. The static my_ helpers answer local questions about edgeuses, tangents and
 * arcs at a vertex for Create and other corner code.
 */
using Teltazo.SolidsSharp.Core;
using Obtevia.Utils;
using OblaVio.Creation;
using System;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Fillet
{
    /// <summary>
    /// Corner object that represents the surface patch that is built between the edges around a
    /// filleted or blended corner.
    /// </summary>
    /// <seealso cref="T:Teltazo.SolidsSharp.Fillet.IwFilletVertexuse"/>
    /// <seealso cref="T:Teltazo.SolidsSharp.Fillet.IwFilletVertex" />
    /// <seealso cref="T:Teltazo.SolidsSharp.Core.IwAObject"/>
    /// <seealso cref="T:Teltazo.SolidsSharp.Fillet.IwFilletClosedCorner"/>
    /// <seealso cref="T:Teltazo.SolidsSharp.Fillet.IwFilletDegenerateCorner"/>
    /// <seealso cref="T:Teltazo.SolidsSharp.Fillet.IwFilletOpenCorner"/>

    public abstract partial class IwFilletCorner
    {
        /// <summary>
        /// Stores the vertex, both edgeuse lists and both tolerances, and starts every flag false
        /// and the set-back distance at zero. pExec must not be null, because its pseudo brep is
        /// read at the end.
        /// </summary>
        public IwFilletCorner(Brep.IwVertex cpVertex, List<Brep.IwEdgeuse> pSolverEUs, List<Brep.IwEdgeuse> pAllEUs, IwFilletExecutive pExec, 
            double d3DApproximationTol, double dTangencyTolRadians)
        {
            m_cpVertex = cpVertex;
            m_pSolverEUs = pSolverEUs;
            m_pAllEUs = pAllEUs;
            m_pExecutive = pExec;

            m_bBlending = false;
            m_bDegenerate = false;
            m_bChamfer = false;
            m_bTopologyAdjusted = false;
            m_d3DApproximationTol = d3DApproximationTol;
            m_dTangencyTolRadians = dTangencyTolRadians;

            m_bBevel = false;
            m_dSetBackDist = 0.0;

            // Edges and vertices of this corner are removed from and created in this pseudo brep,
            // which is taken from the executive so that the corner works on the same pseudo brep
            // as the executive.
            m_pPseudoBrep = pExec.m_pPseudoBrep;
        }


    
        public IwFilletBrep m_pPseudoBrep;
        /// <summary>
        /// The edgeuses at the vertex that have a fillet solver; Create asks the executive for a
        /// solver for each of them.
        /// </summary>
        public List<Brep.IwEdgeuse> m_pSolverEUs = new List<Brep.IwEdgeuse>();
        /// <summary>
        /// One edgeuse per distinct edge around the vertex, in the radial order in which Create met
        /// them, beginning with the first solver edgeuse.
        /// </summary>
        public List<Brep.IwEdgeuse> m_pAllEUs = new List<Brep.IwEdgeuse>();
        public Brep.IwVertex m_cpVertex;
        /// <summary>
        /// Can hold null entries for a time; CalcCornerEdgeGeom removes them.
        /// </summary>
        public List<IwFilletVertex> m_vVertices = new List<IwFilletVertex>();
        public List<IwFilletEdge> m_vEdges = new List<IwFilletEdge>();
        /// <summary>
        /// Patch surfaces; MakeFaceBrep makes one face bounded by the fillet edges when there is a
        /// single surface, and otherwise one four-sided face per surface.
        /// </summary>
        public List<Surface.IwSurface> m_vSurfaces = new List<Surface.IwSurface>();
        public bool m_bBevel;
        public bool m_bBlending;
        public bool m_bDegenerate;
        public bool m_bChamfer;
        public bool m_bTopologyAdjusted;
        public double m_dSetBackDist;
        public IwFilletExecutive m_pExecutive;
        public double m_d3DApproximationTol;
        public double m_dTangencyTolRadians;
        /// <summary>
        /// Not set by the constructor, so it keeps the enum's default value until SetStatus is
        /// called.
        /// </summary>
        public IwFilStatus m_eStatus;

        /// <summary>Gets the type of this corner.</summary>
        public abstract IwFilletCornerType CornerType { get; }

        /// <summary>Gets the name of this corner.</summary>
        /// <param name="pcMyName">The name.</param>
        public abstract void GetName(string pcMyName);

        /// <summary>Creates the topology of this corner.</summary>
        public abstract void MakeCornerTopology();

        ///<summary>
        ///Add an extended original surface to pExecutive's map.
        ///Check that it doesn't already exist.
        ///If so decide which one to keep
        ///</summary>
        ///<returns>void</returns>
        public void AddExtendedOriginalSurface(Brep.IwFace pOriginalFace, Surface.IwSurface pExtSurface)
        {
            // The map is owned by the executive and keyed by original face, so every corner that
            // reads it sees one extended surface per face.
            var vExtendedSurfacesMap = m_pExecutive.m_vExtendedSurfacesMap;

            if (vExtendedSurfacesMap.ContainsKey(pOriginalFace))
            {
                // An entry already exists for this face. If the new surface's natural UV domain
                // lies within the old one (tolerance 1e-10), the new surface is unlinked and the
                // map is left as it is. Otherwise the old surface is unlinked and replaced. For
                // example, an old domain [0,2]x[0,2] keeps its place against a new [0,1]x[0,1].
                var pOldExtSurface = vExtendedSurfacesMap[pOriginalFace];

                //Unlink old surface

                if (pExtSurface.NaturalUVDomain.IsContainedBy(pOldExtSurface.NaturalUVDomain, 1e-10))
                {
                    pExtSurface.Unlink();
                    return;
                }

                pOldExtSurface.Unlink();

                // The old entry is removed first so that the Add below inserts a new entry instead
                // of meeting an existing key.
                vExtendedSurfacesMap.Remove(pOriginalFace);
            }

            vExtendedSurfacesMap.Add(pOriginalFace, pExtSurface);
        }

        /// <summary>
        /// Virtual with an empty body, so a corner type without an override leaves the topology
        /// unchanged.
        /// </summary>
        public virtual void AdjustTopology()
        {
        }

        /// <summary>
        /// Calculates the geometry and updates the topology for all the fillet edges around this
        /// corner.
        /// </summary>
        /// <exception cref="T:System.Exception">Thrown when an exception error condition occurs.</exception>
        public void CalcCornerEdgeGeom()
        {
            // Walks by index because edges that fail are set to null in place. This keeps every
            // index stable until the compaction loops below.
            for (var j = 0; j < m_vEdges.Count; j++)
            {
                var pFilEdge = m_vEdges[j];

                // A null slot can come from an earlier pass or from code elsewhere.
                if (pFilEdge is null)
                {
                    continue;
                }

                //Calculate all primary fillet edges

                try
                {
                    // Uses the corner's 3D approximation tolerance and the executive's
                    // UsePureAnalytics setting.
                    pFilEdge.CalcCornerEdgeGeom(m_d3DApproximationTol, FilletExecutive.UsePureAnalytics);
                }
                catch
                {
                    // A failure is tolerated only when the executive does a global merge and the
                    // edge is a fillet-x-side-face edge. Any other failure sends the edge's status
                    // to InterpreteStatus and calls IwAssert.Fails. A tolerated edge is deleted
                    // from its brep without further cascade and its slot is nulled.
                    if (!m_pExecutive.m_bDoGlobalMerge || pFilEdge.FilletEdgeType != IwFilletEdgeType.IW_FE_FILLET_X_SIDE_FACE)
                    {
                        var eStatus = pFilEdge.GetStatus();
                        InterpreteStatus(eStatus);
                        IwAssert.Fails();
                    }
                    
                    pFilEdge.Brep.DeleteEdge(pFilEdge, false);

                    m_vEdges[j] = null;

                    continue;
                }

                // Only edges whose geometry computed without an exception reach this point and are
                // marked processed.
                pFilEdge.SetStatus(IwFilStatus.Processed);

                // Every type except ON_EDGE takes its interval from the full natural interval of
                // its new curve. ON_EDGE keeps the interval it already has.
                if (pFilEdge.FilletEdgeType != IwFilletEdgeType.IW_FE_ON_EDGE)
                {
                    // An ON_EDGE has already been calculated, so the interval is correct.
                    //Get interval from edge curve and set it in the fillet edge


                    var pFilCurve = pFilEdge.Curve;

                    IwAssert.NotNull(pFilCurve);

                    var intv = pFilCurve.NaturalInterval;
                    pFilEdge.Interval = intv;
                }
            }

            //Remove NULL elements

            for (var l = 0; l < m_vEdges.Count; l++)
            {
                // After RemoveAt, l is decremented so that the element that shifted into slot l is
                // checked too. For example, in [A,null,null,B] both nulls at slots 1 and 2 are
                // removed, giving [A,B].
                if (m_vEdges[l] is null)
                {
                    m_vEdges.RemoveAt(l);
                    l--;
                }
            }

            //Remove NULL elements

            for (var l = 0; l < m_vVertices.Count; l++)
            {
                // Same compaction for vertices. This method never nulls vertices itself, so any
                // nulls here come from other code.
                if (m_vVertices[l] is null)
                {
                    m_vVertices.RemoveAt(l);
                    l--;
                }
            }
        }

        /// <summary>
        /// Calculates the geometry for all of the data created in the fillet corner including the
        /// edges and edge geometry and the corner patch.
        /// </summary>
        public virtual void CalcCornerGeom()
        {
            int lNumOfEdges = m_vEdges.Count;

            // Bevel corners and corners with fewer than three fillet edges get no patch. For
            // example, a corner with two edges returns here and m_vSurfaces stays empty.
            if ((m_bBevel) || (lNumOfEdges < 3))
            {
                return;
            }

            CreateCornerPatch();
        }

        public void CalcCornerVertGeom()
        {
            // Every vertex must be non-null. A vertex whose geometry fails passes its own status
            // to InterpreteStatus before IwAssert.Fails is called.
            for (var j = 0; j < m_vVertices.Count; j++)
            {
                var pFilVert = m_vVertices[j];

                IwAssert.NotNull(pFilVert);

                try
                {
                    pFilVert.CalcCornerVertGeom();
                }
                catch
                {
                    var eStatus = pFilVert.StatusOfVertex;
                    InterpreteStatus(eStatus);
                    IwAssert.Fails();
                }
            }
        }

        /// <summary>
        /// Checks the degeneracy.
        /// </summary>
        /// <returns>true if it succeeds, false if it fails.</returns>
        /// <exception cref="T:System.Exception">Thrown when an exception error condition occurs.</exception>
        public bool CheckDegeneracy()
        {
            // --- Check every vertices

            var pt3D = m_cpVertex.Point;
            // The corner can collapse only if every fillet vertex is processed and lies within the
            // 3D approximation tolerance of the original vertex. For example, with tolerance 0.01
            // a vertex 0.02 away returns false, and nothing has been changed yet.
            for (int k = 0; k < m_vVertices.Count; k++)
            {
                var pFilVert = m_vVertices[k];

                IwAssert.NotNull(pFilVert);

                if (pFilVert.IsProcessed() == false)
                {
                    return false;
                }

                if (pFilVert.Point.DistanceBetween(pt3D) > m_d3DApproximationTol)
                {
                    return false;
                }
            }

            // --- Remove Every Edge

            for (var k = 0; k < m_vEdges.Count; k++)
            {
                // Each fillet edge is removed from the pseudo brep, disposed and dropped from the
                // executive's list of topology edges, so that no later stage meets it.
                var pFilEdge = m_vEdges[k];

                m_pPseudoBrep.RemoveEdge(pFilEdge);

                pFilEdge.Dispose();

                m_pExecutive.m_vTopoEdges.Remove(pFilEdge);
            }

            m_vEdges.Clear();

            // Vertex 0 survives as the single corner vertex. This needs at least one vertex in the
            // list.
            var pVertexSave = m_vVertices[0];

            // The vertexuses of every other vertex are moved onto the surviving vertex, and their
            // intersection points are marked as singularities.
            for (var k = 1; k < m_vVertices.Count; k++)
            {
                var pFilVert = m_vVertices[k];

                IwAssert.NotNull(pFilVert);

                var pVertexusesVect = new List<Brep.IwVertexuse>();
                pFilVert.GetVertexuses(pVertexusesVect);

                for (int l = 0; l < pVertexusesVect.Count; l++)
                {
                    var pFilVertexuse = (IwFilletVertexuse)pVertexusesVect[l];

                    // Removed from the old vertex's list before PostInsert, so that each vertexuse
                    // sits in one list only.
                    pFilVert.VertexuseList.Remove(pFilVertexuse);

                    pVertexSave.VertexuseList.PostInsert(pFilVertexuse);

                    (pFilVertexuse.IntersectionPoint).m_ePointType = Teltazo.SolidsSharp.BrepOperations.IwIntersectionPointType.IW_IP_SINGULARITY;
                }

                // The vertex is disposed only after it has been emptied of vertexuses.
                pFilVert.Dispose();
            }

            m_vVertices.Clear();
            m_vVertices.Add(pVertexSave);

            // The survivor is now classed as lying on the original brep vertex, with vertex type
            // ON_VERTEX.
            pVertexSave.SetPointClass(Teltazo.SolidsSharp.Core.IwPointClassType.Vertex, m_cpVertex);
            pVertexSave.TypeOfVertex = IwFilletVertexType.IW_FV_ON_VERTEX;

            var pOrgVertexuseVect = new List<Brep.IwVertexuse>();
            m_cpVertex.GetVertexuses(pOrgVertexuseVect);

            var pVertexSaveVertexuseVect = new List<Brep.IwVertexuse>();
            pVertexSave.GetVertexuses(pVertexSaveVertexuseVect);

            // For each merged vertexuse, finds the original face of its fillet edge and the
            // solver's rail index on that face. It then stores the UV of the original vertex on
            // that face into that rail's slot of the intersection point.
            for (int l = 0; l < pVertexSaveVertexuseVect.Count; l++)
            {
                var pFilFilVertexuse = (IwFilletVertexuse)pVertexSaveVertexuseVect[l];
                var pIntPoint = pFilFilVertexuse.IntersectionPoint;
                var pFilEdu = (IwFilletEdgeuse)pFilFilVertexuse.Edgeuse;
                var pOrgFace = ((IwFilletEdge)pFilEdu.Edge).OriginalFace;
                IwAssert.NotNull(pOrgFace);
                var pFilletGeom = pFilEdu.FilletGeom;
                IwAssert.NotNull(pFilletGeom);

                int lAssociatedRailIndex = pFilletGeom.FilletSolver.FindIndexOfRailOnFace(pOrgFace);

                // The UV point is computed against a copy of the original face's surface.
                pOrgFace.Surface.Copy(out var pOrgSurface);

                // Looks among the original vertex's vertexuses for one whose faceuse is on the
                // same face, and the first match wins. If there is no match, the rail's UV entry
                // is left unchanged.
                for (int j = 0; j < pOrgVertexuseVect.Count; j++)
                {
                    var pVertexuse = pOrgVertexuseVect[j];

                    if ((pVertexuse.Faceuse) != null)
                    {
                        if (pVertexuse.Faceuse.Face == pOrgFace)
                        {
                            var uvpt = new IwVector2d();
                            pVertexuse.ComputeUVPoint(ref uvpt, pOrgSurface);

                            // Writes the UV value into row lAssociatedRailIndex, column 0, of the
                            // intersection point's UV table.
                            pIntPoint.m_vUVCurvePV[lAssociatedRailIndex, 0] = uvpt;

                            break;
                        }
                    }
                }
            }

            // Set only after the collapse has finished; IsDegenerateCorner reports this flag.
            m_bDegenerate = true;

            return true;
        }


        /// <summary>
        /// Createss the given cpVertex.
        /// </summary>
        /// <param name="cpVertex">  </param>
        /// <param name="pSolverEUs"></param>
        /// <param name="pExec">     </param>
        /// <returns>The created corner, or null.</returns>
        /// <exception cref="T:System.Exception">Thrown when an exception error condition occurs.</exception>
        public static IwFilletCorner Create(Brep.IwVertex cpVertex, List<Brep.IwEdgeuse> pSolverEUs, IwFilletExecutive pExec)
        {
            // Number of filleted edgeuses at the vertex. Together with the count of all edges
            // found below, it selects the corner class.
            int lNumEdges = pSolverEUs.Count;

            IwFilletCorner pCorner = null;

            bool bNonManifold = false;
            bool bAllG1Cont = true;

            var pAllEdgeusesVect = new List<Brep.IwEdgeuse>();

            // The radial walk starts and ends at the first solver edgeuse, which is also the first
            // entry of the all-edges list.
            Brep.IwEdgeuse pSEU = pSolverEUs[0];
            pAllEdgeusesVect.Add(pSEU);

            Brep.IwEdgeuse pStartEU = pSEU;
            Brep.IwEdgeuse pRad = pSEU;

            // Each step moves to the clockwise neighbour of the current edgeuse in its loop, then
            // to that neighbour's radial partner, which is the next edgeuse around the vertex. The
            // walk ends on returning to the start.
            while (true)
            {
                var pCWEU = pRad;
                var pCCWEU = pCWEU.CWEdgeuse;
                pRad = pCCWEU.Radial;

                if (pRad == pStartEU)
                {
                    break;
                }

                // A step whose clockwise neighbour lies on the same edge adds nothing. Otherwise
                // the edge of pRad is added if the list has no edgeuse of that edge yet.
                if (pCWEU.Edge != pCCWEU.Edge)
                {
                    bool bFoundEdgeInVect = false;

                    for (int j = 0; j < pAllEdgeusesVect.Count; j++)
                    {
                        Brep.IwEdgeuse pTmp = pAllEdgeusesVect[j];

                        if (pRad.Edge == pTmp.Edge)
                        {
                            bFoundEdgeInVect = true;
                            break;
                        }
                    }

                    if (bFoundEdgeInVect == false)
                    {
                        // A lamina edge met at the vertex marks the corner as non-manifold, which
                        // later selects the open corner for a single open fillet edge.
                        if (pRad.Edge.IsLamina())
                        {
                            bNonManifold = true;
                        }

                        // pTmpEU is reset to null after each mismatch, so after the loop it is
                        // non-null only when a different solver edgeuse on the same edge was
                        // found. That solver edgeuse is stored in place of pRad.
                        Brep.IwEdgeuse pTmpEU = null;
                        for (int j = 0; j < lNumEdges; j++)
                        {
                            pTmpEU = pSolverEUs[j];

                            if (pRad != pTmpEU && pRad.Edge == pTmpEU.Edge)
                            {
                                break;
                            }

                            pTmpEU = null;
                        }

                        if (pTmpEU != null)
                        {
                            pAllEdgeusesVect.Add(pTmpEU);
                        }
                        else
                        {
                            pAllEdgeusesVect.Add(pRad);
                        }

                    }
                }
            }

            int lAllNumEdges = pAllEdgeusesVect.Count;

            // Large start values, so that the first solver's tolerances replace them. The minimum
            // over all solvers becomes the corner's tolerance.
            double dMinTolerance = 1.7976931348623158e+307;
            double dMinTangency = 1.7976931348623158e+307;
            for (int j = 0; j < lNumEdges; j++)
            {
                Brep.IwEdgeuse pTmpEU = pSolverEUs[j];

                var pTmpFilSolver = pExec.GetFilletSolverOfEdgeuse(pTmpEU);

                double dApproximationTol = pTmpFilSolver.ApproximationTol;
                double dTangencyTolerance = pTmpFilSolver.TangencyTolerance;

                if (dApproximationTol < dMinTolerance)
                {
                    dMinTolerance = dApproximationTol;
                }


                if (dTangencyTolerance < dMinTangency)
                {
                    dMinTangency = dTangencyTolerance;
                }

                // Stays true only while every solver's surface generator type is Linear. When it
                // holds at the end, the corner is created with the chamfer flag set.
                if (bAllG1Cont)
                {
                    if (pTmpFilSolver.m_pFSG.FilletSurfaceGeneratorType != IwFilletSurfaceGeneratorType.Linear)
                    {
                        bAllG1Cont = false;
                    }
                }
            }

            bool bCheckSanity = false;

            // The cases depend on (filleted edges, all edges): (1 closed, 1) gives 1x1 if tangent;
            // (1 closed, 2 or 3) gives Nx1 closed; (1 open) gives degenerate, open or Nx1; (2,2)
            // gives 2x2 if tangent; (2,3) gives 3x2 or mixed; (2,4) gives 4x2; (3,4) gives 4x3
            // unless a side is concave. Other counts of three or more go to the N x N check.
            switch (lNumEdges)
            {
                case 1:
                    var pEU1 = pSolverEUs[0];

                    var pEdge1 = pEU1.Edge;

                    if (pEdge1.IsClosed())
                    {

                        switch (lAllNumEdges)
                        {
                            case 1:
                                double dAngle;
                                // Passing the same edge twice compares the tangents at the start
                                // and end of the closed edge when the vertex is its start vertex.
                                // The result must lie within the minimum tangency tolerance.
                                if (my_test_G1_continuity(cpVertex, pEdge1, pEdge1, dMinTangency, out dAngle))
                                {
                                    pCorner = new IwFillet1x1Corner(cpVertex, pSolverEUs, pAllEdgeusesVect, pExec, dMinTolerance, dMinTangency);

                                }
                                else
                                {
                                    IwAssert.Warning("Corner Case Not Implemented");
                                }
                                break;

                            case 2:
                            case 3:
                                pCorner = new IwFilletNx1ClosedCorner(cpVertex, pSolverEUs, pAllEdgeusesVect, pExec, dMinTolerance, dMinTangency);
                                break;
                            default:
                                IwAssert.Warning("Corner Case Not Implemented");
                                break;
                        }
                    }
                    else
                    {
                        // An open single fillet edge is first checked for degeneracy. Otherwise
                        // the presence of a lamina edge chooses the open corner over Nx1.
                        if (IwFilletNx1Corner.CheckNx1Degeneracy(cpVertex, pEU1))
                        {
                            pCorner = new IwFilletDegenerateCorner(cpVertex, pSolverEUs, pAllEdgeusesVect, pExec, dMinTolerance, dMinTangency);
                        }
                        else
                        {
                            if (bNonManifold)
                            {
                                pCorner = new IwFilletOpenCorner(cpVertex, pSolverEUs, pAllEdgeusesVect, pExec, dMinTolerance, dMinTangency);
                            }
                            else
                            {
                                pCorner = new IwFilletNx1Corner(cpVertex, pSolverEUs, pAllEdgeusesVect, pExec, dMinTolerance, dMinTangency);
                            }
                        }
                    }
                    break;

                case 2:
                    var pEU00 = pSolverEUs[0];
                    var pEU01 = pSolverEUs[1];

                    switch (lAllNumEdges)
                    {
                        case 2:
                            if (my_test_G1_continuity(cpVertex, pEU00.Edge, pEU01.Edge, dMinTangency, out var dAngle))
                            {
                                pCorner = new IwFillet2x2Corner(cpVertex, pSolverEUs, pAllEdgeusesVect, pExec, dMinTolerance, dMinTangency);
                            }
                            else
                            {
                                IwAssert.Warning("Corner Case Not Implemented");
                            }
                            break;
                        case 3:
                            // The two filleted edgeuses are tested with IsConvexRadialSector(4,
                            // false). When they disagree, the mixed-convexity 3x2 corner is built;
                            // otherwise the plain 3x2 corner is built.
                            if (pEU00.IsConvexRadialSector(4, false) != pEU01.IsConvexRadialSector(4, false))
                            {
                                pCorner = new IwFillet3x2MixedConvexityCorner(cpVertex, pSolverEUs, pAllEdgeusesVect, pExec, dMinTolerance, dMinTangency); ;
                            }
                            else
                            {
                                pCorner = new IwFillet3x2Corner(cpVertex, pSolverEUs, pAllEdgeusesVect, pExec, dMinTolerance, dMinTangency);
                            }
                            break;
                        case 4:
                            pCorner = new IwFillet4x2Corner(cpVertex, pSolverEUs, pAllEdgeusesVect, pExec, dMinTolerance, dMinTangency);
                            break;
                        default:
                            IwAssert.Warning("Corner Case Not Implemented");
                            break;
                    }
                    break;

                case 3:
                    if (lAllNumEdges == 4)
                    {
                        var bCornerCaseNotImplementedYet = false;

                        for (int j = 0; j < lAllNumEdges; j++)
                        {
                            var pEU = pAllEdgeusesVect[j];

                            // The one edgeuse that is not filleted is a side edge. Its two
                            // neighbours in the radial list are tested for concavity, wrapping
                            // with modulo. For example, a side edge at j = 0 has its neighbours at
                            // 3 and 1.
                            if (!pSolverEUs.Contains(pEU))//is side EU
                            {
                                var pSideEU1 = pAllEdgeusesVect[(j - 1 + lAllNumEdges) % lAllNumEdges];
                                var pSideEU2 = pAllEdgeusesVect[(j + 1) % lAllNumEdges];

                                // A concave pair next to the side edge marks this corner case as
                                // not implemented, so no corner is built and null is returned.
                                if (my_check_concavity(cpVertex, pSideEU1, pSideEU2, null))
                                {
                                    bCornerCaseNotImplementedYet = true;
                                    break;
                                }
                            }
                        }

                        if (bCornerCaseNotImplementedYet)
                        {
                            IwAssert.Warning("Corner Case Not Implemented");
                        }
                        else
                        {
                            pCorner = new IwFillet4x3Corner(cpVertex, pSolverEUs, pAllEdgeusesVect, pExec, dMinTolerance, dMinTangency);
                        }
                    }
                    else
                    {
                        bCheckSanity = true;
                    }
                    break;

                // No fillet edges means no corner; pCorner stays null.
                case 0:
                    //Do nothing
                    break;

                default:
                    bCheckSanity = true;
                    break;
            }

            if (bCheckSanity)
            {
                // An N x N corner is made only when every edge at the vertex is filleted. For
                // example, 4 filleted edges among 5 edges gives a warning and null.
                if (lAllNumEdges != lNumEdges)
                {
                    IwAssert.Warning("Corner Case Not Implemented");
                    return null;
                }

                var pvConcaveEdgeusesVect = new List<Brep.IwEdgeuse>();

                //if not all edge fillets are linear, at least one edge is a curve,
                //so maybe we have an concave corner here
                if (!bAllG1Cont)
                {
                    // The concavity search runs only when some solver is not linear. A corner
                    // whose solvers are all linear is always built as the convex N x N corner.
                    my_find_concave_edgeuses(cpVertex, pAllEdgeusesVect, pvConcaveEdgeusesVect);
                }

                if (pvConcaveEdgeusesVect.Count == 0)
                {
                    pCorner = new IwFilletConvexNxNCorner(cpVertex, pSolverEUs, pAllEdgeusesVect, pExec, dMinTolerance, dMinTangency);
                }
                else
                {
                    pCorner = new IwFilletConcaveNxNCorner(cpVertex, pSolverEUs, pAllEdgeusesVect, pExec, dMinTolerance, dMinTangency);
                }
            }

            // A corner built from linear surface generators alone is flagged as a chamfer.
            if (pCorner != null)
            {
                if (bAllG1Cont)
                {
                    pCorner.SetChamfer(true);
                }
            }


            return pCorner;
        }

        public virtual void CreateCornerPatch()
        {
            // An analytic corner skips blending and builds its face at once. A failure is reported
            // to the executive as a corner geometry failure.
            if (IsAnalyticCorner())
            {
                try
                {
                    MakeFaceBrep();
                }
                catch
                {
                    m_pExecutive.FilletCornerErr(this, IwFilletErrorType.CornerGeometryComputationFailure);
                    IwAssert.Fails();
                }
                return;
            }

            // Four parallel lists with one entry per fillet edge, filled in loop order starting at
            // edge j0: UV boundary, 3D curve, orientation and neighbouring surface.
            var vBoundaryCurves = new List<Curve.IwBSplineCurve>();
            var veOrig3DCurves = new List<Curve.IwCurve>();
            var vOrientations = new List<Core.IwOrientationType>();
            var vSrfs = new List<Surface.IwSurface>();

            var lSize = m_vEdges.Count;

            int j0 = 0;
            IwFilletVertex? pCenterVert = null;
            IwFilletEdge? pExtRailEdge = null;

            var eCornerType = CornerType;

            // For a three-sided patch, the boundary starts at the edge that leaves a chosen centre
            // vertex.
            if (lSize == 3)
            {
                if (eCornerType == IwFilletCornerType.IW_FCR_4_x_2 ||
                    eCornerType == IwFilletCornerType.IW_FCR_3_x_2)
                {
                    for (int j = 0; j < m_vEdges.Count; j++)
                    {
                        var pVert = (IwFilletVertex)m_vEdges[j].StartVertex;

                        var vertType = pVert.TypeOfVertex;

                        switch (vertType)
                        {
                            // A RAIL_X_RAIL start vertex always takes over, and a RAIL_X_EDGEUSE
                            // vertex is used only while none is set. So the last rail-rail vertex
                            // wins, and failing that the first rail-edgeuse vertex.
                            case IwFilletVertexType.IW_FV_RAIL_X_RAIL:
                                pCenterVert = pVert;
                                break;

                            case IwFilletVertexType.IW_FV_RAIL_X_EDGEUSE:
                                if (pCenterVert is null)
                                {
                                    pCenterVert = pVert;
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
                else if (eCornerType == IwFilletCornerType.IW_FCR_3_x_2_MIXED)
                {
                    // In the mixed corner, the first edge whose start vertex is RAIL_X_RAIL gives
                    // the centre.
                    for (int j = 0; j < m_vEdges.Count; j++)
                    {
                        var pVert = (IwFilletVertex)m_vEdges[j].StartVertex;

                        if (pVert.TypeOfVertex == IwFilletVertexType.IW_FV_RAIL_X_RAIL)
                        {
                            pCenterVert = pVert;
                            break;
                        }
                    }
                }
                else if (eCornerType == IwFilletCornerType.IW_FCR_N_x_N_CONVEX)
                {
                    // In the convex N x N corner, the centre is the only RAIL_X_RAIL vertex. A
                    // second one clears the choice and leaves it to the distance rule below.
                    for (int j = 0; j < m_vVertices.Count; j++)
                    {
                        var pVert = m_vVertices[j];

                        if (pVert.TypeOfVertex == IwFilletVertexType.IW_FV_RAIL_X_RAIL)
                        {
                            if (pCenterVert is null)
                            {
                                pCenterVert = pVert;
                            }
                            else
                            {
                                pCenterVert = null;
                                break;
                            }
                        }
                    }
                }

                if (pCenterVert is null)
                {
                    //Find closest 3D distance vertex

                    Span<double> dDist = stackalloc double[4];
                    // Side lengths of the vertex triangle: d0 = |V0V1|, d1 = |V1V2|, d2 = |V2V0|.
                    // At least three vertices are needed.
                    for (var j = 0; j < 3; j++)
                    {
                        int k = j + 1;

                        if (k == 3)
                        {
                            k = 0;
                        }

                        var pt0 = m_vVertices[j].Point;
                        var pt1 = m_vVertices[k].Point;
                        dDist[j] = pt0.DistanceBetween(pt1);
                    }

                    dDist[3] = dDist[0];

                    var index = 0;
                    // Chooses the vertex whose two adjacent sides are closest in length. Vertex 0
                    // compares d2 with d0, and vertex j compares d(j-1) with d(j). For example,
                    // with lengths 3, 4 and 3.2 the deviations are 0.2, 1 and 0.8, so vertex 0 is
                    // chosen.
                    var dMinDevi = Math.Abs(dDist[2] - dDist[0]);

                    for (var j = 1; j < 3; j++)
                    {
                        var dDevi = Math.Abs(dDist[j - 1] - dDist[j]);
                        if (dDevi < dMinDevi)
                        {
                            dMinDevi = dDevi;
                            index = j;
                        }
                    }

                    pCenterVert = m_vVertices[index];
                }

                // j0 becomes the index of the edge whose Vertex is the centre. If no edge has it,
                // j0 stays 0.
                for (int j = 0; j < 3; j++)
                {
                    var pVert = m_vEdges[j].Vertex;

                    if (pVert == pCenterVert)
                    {
                        j0 = j;
                        break;
                    }
                }
            }
            else if (lSize == 4)
            {
                // For a four-sided patch, the boundary starts at the edge after the rail-rail
                // interpolation edge. For example, with that edge at index 3, j0 wraps to 0.
                for (int j = 0; j < lSize; j++)
                {
                    var pEdge = m_vEdges[j];

                    if (pEdge.FilletEdgeType == IwFilletEdgeType.IW_FE_RAIL_RAIL_INTERPOLATION)
                    {
                        pExtRailEdge = pEdge;
                        j0 = (j + 1) % lSize;
                        break;
                    }
                }

                // A 4x2 corner without a rail-rail edge whose first edge is not a cross section
                // starts at edge 1 instead.
                if (pExtRailEdge is null && eCornerType == IwFilletCornerType.IW_FCR_4_x_2 && (m_vEdges[0].FilletEdgeType != IwFilletEdgeType.IW_FE_CROSS_SECTION))
                {
                    j0 = 1;
                }
            }

            // Visits every edge once in cyclic order from j0. For example, with four edges and j0
            // = 3 the order is 3, 0, 1, 2.
            for (int k = 0; k < lSize; k++)
            {
                int j = (j0 + k) % lSize;

                var pEdge = this.m_vEdges[j];

                Curve.IwCurve? pUVCurve = null;
                Surface.IwSurface? pOriginalSurface = null;

                var pFilEdu = (IwFilletEdgeuse)pEdge.PrimaryEdgeuse;
                var pFilMateEdu = (IwFilletEdgeuse)pFilEdu.Mate;

                var eEdgeType = pEdge.FilletEdgeType;

                _ = pEdge.Curve;

                // An edge on an original face takes its UV curve from the mate edgeuse and borrows
                // the face's surface as neighbour. In the mixed corner an ON_EXTEND_EDGE gets no
                // surface, as the comment below explains.
                if (pEdge.OriginalFace != null)
                {
                    IwAssert.IsTrue(eEdgeType == IwFilletEdgeType.IW_FE_RAIL_RAIL_INTERPOLATION ||
                        eEdgeType == IwFilletEdgeType.IW_FE_UNDEFINED ||
                        eEdgeType == IwFilletEdgeType.IW_FE_CROSS_SECTION ||
                        eEdgeType == IwFilletEdgeType.IW_FE_ON_EXTEND_EDGE);

                     //else the surfaces are connected by the 3D curve

                    if (eEdgeType != IwFilletEdgeType.IW_FE_ON_EXTEND_EDGE ||
                        eCornerType != IwFilletCornerType.IW_FCR_3_x_2_MIXED)
                    {
                        pOriginalSurface = pEdge.OriginalFace?.Surface;
                    }

                    pUVCurve = pFilMateEdu.UVTrimCurve;
                }
                else
                {
                     // An edge not on an original face lies on a fillet surface. Its UV curve
                     // comes from the primary edgeuse, and the fillet surface becomes the
                     // neighbour.
                     if (eEdgeType == IwFilletEdgeType.IW_FE_CROSS_SECTION)
                    {
                        // this config is complicated, I recomend to display all edges (fil and side)
                        // to see it, too
                        // cornercase: main edge is on one fillet surface and radial is crosssection

                        if (pCenterVert != null || pExtRailEdge != null)
                        {
                            // Neighbours in the loop order. lSize is added before subtracting 1 so
                            // the index never goes negative. For example, with lSize 3, j0 0 and k
                            // 0 the previous edge is index 2.
                            var pOtherEdge = m_vEdges[(j0 + k + 1) % lSize];
                            var pPreEdge = m_vEdges[(lSize + j0 + k - 1) % lSize];

                            if (pPreEdge.FilletEdgeType == IwFilletEdgeType.IW_FE_CROSS_SECTION &&
                                pOtherEdge.FilletEdgeType == IwFilletEdgeType.IW_FE_CROSS_SECTION)
                            {
                                //calculate maximal expected cross section deviation and set it as flatness criteria
                                //for the cross section adjust algorithm

                                var dRatio = 1.0;

                                // The ratio of the first-derivative lengths at the start and end
                                // of the rail-rail curve, clamped to [0.25, 4]. For example,
                                // lengths 1.0 and 0.2 give 5, which is clamped to 4. Without a
                                // rail-rail edge the ratio stays 1.
                                if (pExtRailEdge != null)
                                {
                                    var pRRCurve = pExtRailEdge.Curve;

                                    var range = pRRCurve.NaturalInterval;
                                    var CVs = new Core.IwVector3d[2];
                                    pRRCurve.Evaluate(range.Min, 1, true, CVs);
                                    var dLen1 = CVs[1].Length();

                                    pRRCurve.Evaluate(range.Max, 1, true, CVs);
                                    var dLen2 = CVs[1].Length();

                                    dRatio = dLen1 / dLen2;

                                    if (dRatio < 0.25)
                                    {
                                        dRatio = 0.25;
                                    }
                                    else if (dRatio > 4.0)
                                    {
                                        dRatio = 4.0;
                                    }
                                }

                                // The adjustment tolerance is a tenth of the 3D approximation
                                // tolerance. It is replaced by the owning brep's tolerance
                                // whenever the filleted vertex is set.
                                var dTol = m_d3DApproximationTol / 10.0;
                                var pBrepVertex = this.FilletedVertex;
                                if (pBrepVertex != null)
                                {
                                    dTol = pBrepVertex.Brep.Tolerance;
                                }

                                // Adjusts this cross-section edge, using the tolerance, the ratio
                                // and the centre vertex found above.
                                pEdge.AdjustCrossSection(dTol, dRatio, pCenterVert);
                           }
                        }
                    }

                    var filEdu = (IwFilletEdgeuse)pEdge.PrimaryEdgeuse;

                    pUVCurve = filEdu.UVTrimCurve;

                    var filGeom = filEdu.FilletGeom;
                    IwAssert.NotNull(filGeom);
                    pOriginalSurface = filGeom.FilletSurface;
                }

                // A missing UV curve adds a null entry, so the four lists stay aligned by index.
                vBoundaryCurves.Add(pUVCurve?.GetNURBS(true));

                var curve = pEdge.Curve.GetNURBS(true);

                veOrig3DCurves.Add(curve);

                // Every boundary is passed with the same orientation, since each edge's curve is
                // taken as it is stored.
                vOrientations.Add(Core.IwOrientationType.SameOrientation);

                vSrfs.Add(pOriginalSurface);
            }

            var vNewSrfs = new List<Surface.IwSurface>();

            // The blend is tried only for patches with at most four sides. Larger patches fall
            // through to the B-spline blend below.
            if (lSize <= 4)
            {
                var bNegativeUVChort = false;
                var bCC_CC = false;
                int lNewCurvesType;
                var vNewBoundaryCurves = new List<Curve.IwBSplineCurve>();
                // The mixed corner blends with bCC_CC false and a concavity blending factor of
                // 0.4. The others use bCC_CC true, except a four-sided 4x2 corner.
                if (eCornerType == IwFilletCornerType.IW_FCR_3_x_2_MIXED)
                {
                    bCC_CC = false;

                    const double c_ConcavetyBlending = 0.4;

                    Construction.IwBlendSurface.CreateCornerBlend(veOrig3DCurves, vOrientations, vBoundaryCurves, vSrfs,
                    m_d3DApproximationTol,
                    m_dTangencyTolRadians, bNegativeUVChort, bCC_CC, c_ConcavetyBlending, vNewSrfs, vNewBoundaryCurves, out lNewCurvesType);
                }
                else
                {
                    bCC_CC = true;

                    // The negative UV chord option is used only for a four-sided convex N x N
                    // corner without a rail-rail edge.
                    if (eCornerType == IwFilletCornerType.IW_FCR_N_x_N_CONVEX && lSize == 4 && pExtRailEdge is null)
                    {
                        bNegativeUVChort = true;
                    }

                    if (eCornerType == IwFilletCornerType.IW_FCR_4_x_2 && lSize == 4)
                    {
                        bCC_CC = false;
                    }

                    Construction.IwBlendSurface.CreateCornerBlend(veOrig3DCurves, vOrientations, vBoundaryCurves, vSrfs, m_d3DApproximationTol,
                        m_dTangencyTolRadians, bNegativeUVChort, bCC_CC, null, vNewSrfs, vNewBoundaryCurves, out lNewCurvesType);
                }

                // When the blend returns new boundary curves, they replace the affected edges'
                // curves through UpdateCornerGeometry, which also edits the lists passed in.
                if (vNewBoundaryCurves.Count > 0)
                {
                    UpdateCornerGeometry(veOrig3DCurves, vOrientations, vBoundaryCurves, vSrfs, vNewBoundaryCurves, lNewCurvesType);
                }
            }

            // When no surface was produced, whether the blend ran or not, the B-spline corner
            // blend builds the patch from the same lists.
            if (vNewSrfs.Count == 0)
            {
                Surface.IwBSplineSurface.CreateCornerBlend(veOrig3DCurves, vOrientations, vBoundaryCurves, vSrfs, m_d3DApproximationTol,
                    m_dTangencyTolRadians, vNewSrfs);
            }

            // Appended, not replaced, so surfaces already present stay in the list that
            // MakeFaceBrep reads.
            m_vSurfaces.AddRange(vNewSrfs);

            try
            {
                MakeFaceBrep();
            }
            catch
            {
                m_pExecutive.FilletCornerErr(this, IwFilletErrorType.CornerGeometryComputationFailure);
                IwAssert.Fails();
            }
        }


        public void CreateEndPatch()
        {
            // Only the first fillet-x-side-face edge counts, because the loop breaks after making
            // its face. A corner without such an edge gets no end patch.
            for (var j = 0; j < m_vEdges.Count; j++)
            {
                var pFilEdge = m_vEdges[j];

                IwAssert.NotNull(pFilEdge);

                if (pFilEdge.FilletEdgeType == IwFilletEdgeType.IW_FE_FILLET_X_SIDE_FACE)
                {
                    var pOriginalFace = pFilEdge.OriginalFace;

                    IwAssert.NotNull(pOriginalFace);

                    // The extended surface of the face from the executive's map is used when one
                    // exists. Otherwise the face's own surface is used.
                    Surface.IwSurface? pExtendedOriginalSurface = GetExtendedSurface(pOriginalFace);

                    if (pExtendedOriginalSurface is null)
                    {
                        pExtendedOriginalSurface = pOriginalFace.Surface;
                    }

                    // A copy is added to the patch surfaces, not the surface itself, and
                    // MakeFaceBrep builds a face from it.
                    pExtendedOriginalSurface.CopyAndAddAnalytics(out var resultSrf);
                    m_vSurfaces.Add(resultSrf);

                    try
                    {
                        MakeFaceBrep();
                    }
                    catch
                    {
                        m_pExecutive.FilletCornerErr(this, IwFilletErrorType.CornerGeometryComputationFailure);
                        IwAssert.Fails();
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Gets the approximation tolerance.
        /// </summary>
        /// <returns>A System.Double.</returns>
        public double GetApproximationTol()
        {
            return m_d3DApproximationTol;
        }

        /// <summary>Gets the extended surface.</summary>
        /// <param name="pOriginalFace">The original face.</param>
        /// <returns>The extended surface.</returns>
        public Surface.IwSurface? GetExtendedSurface(Brep.IwFace pOriginalFace)
        {
            // Returns null when no corner has registered an extension for this face.
            var vExtendedSurfacesMap = m_pExecutive.m_vExtendedSurfacesMap;
            if (vExtendedSurfacesMap.ContainsKey(pOriginalFace))
            {
                return vExtendedSurfacesMap[pOriginalFace];
            }

            return null;
        }


        public IwFilletExecutive FilletExecutive
        {
            get
            {
                return m_pExecutive;
            }
        }

        /// <param name="rEdges">The edges.</param>
        public void GetFilletEdges(List<IwFilletEdge> rEdges)
        {
            // Appends to the caller's list without clearing it first.
            rEdges.AddRange(m_vEdges);
        }


        public Brep.IwVertex? FilletedVertex { get => m_cpVertex; }

        /// <summary>Gets the set back distance.</summary>
        /// <returns>A System.Double.</returns>
        public double GetSetBackDist()
        {
            return m_dSetBackDist;
        }

        /// <returns>The status.</returns>
        public IwFilStatus GetStatus()
        {
            return m_eStatus;
        }

        /// <summary>Gets the tangency tol radians.</summary>
        /// <returns>A System.Double.</returns>
        public double GetTangencyTolRadians()
        {
            return m_dTangencyTolRadians;
        }

        public void InsertIntersectionTopology()
        {
            var pIntersector = m_pExecutive.TopologyIntersector;

            // Output lists of RegisterExistingSSI; this method passes them to every call but reads
            // none of them.
            var vNewCurves = new List<Curve.IwCurve>();
            var vNewUVCurvesOnSurf1 = new List<Curve.IwCurve>();
            var vNewUVCurvesOnSurf2 = new List<Curve.IwCurve>();
            var vNewCurveTols = new List<double>();
            var vNewCurveTypes = new List<Surface.IwTsectCurveType>();

            // For a blending corner, every pair of one face at the original vertex and one patch
            // surface is registered with the intersector as an existing surface intersection.
            if (m_bBlending)
            {
                var vFilFaces = new List<Brep.IwFace>();
                m_cpVertex.GetFaces(vFilFaces);

                for (var j = 0; j < vFilFaces.Count; j++)
                {
                    var pFaceC = vFilFaces[j];

                    for (int k = 0; k < m_vSurfaces.Count; k++)
                    {
                        var pSurf = m_vSurfaces[k];

                        pIntersector.RegisterExistingSSI(pFaceC.Surface, pSurf, false, vNewCurves, vNewUVCurvesOnSurf1, vNewUVCurvesOnSurf2,
                            vNewCurveTypes, vNewCurveTols, false);
                    }
                }
            }

            for (var j = 0; j < m_vEdges.Count; j++)
            {
                var pFilEdge = m_vEdges[j];

                if (pFilEdge is null)
                {
                    continue;
                }

                // Only fillet edges that run on an original face are related to that face's
                // topology.
                var pOriginalFace = pFilEdge.OriginalFace;

                if (pOriginalFace is not null)
                {
                    if (pFilEdge.FilletEdgeType == IwFilletEdgeType.IW_FE_ON_EDGE)
                    {
                        var pBrepEdge = pFilEdge.GetFilletBrepEdge();

                        IwAssert.NotNull(pBrepEdge);

                        // The intersector is asked for the counterpart of one end vertex of the
                        // brep edge. If that end has none, the ends swap roles and the other end
                        // is tried.
                        var pFlVert__ = pBrepEdge.Vertex;
                        var pOthVert__ = pBrepEdge.GetOtherVertex(pFlVert__);

                        var pFlVert = (Brep.IwVertex)pIntersector.GetBrep(pFlVert__);
                        var pOthVert = pOthVert__;

                        if (pFlVert is null)
                        {
                            pFlVert = (Brep.IwVertex)pIntersector.GetBrep(pOthVert__);
                            pOthVert = pFlVert__;
                        }

                        if (pFlVert is not null)
                        {
                            Brep.IwEdge pNewEdg = null;

                            var vNewEdges = new List<Brep.IwEdge>();
                            pFlVert.GetEdges(vNewEdges);

                            // Among the edges at the counterpart vertex, the first one whose far
                            // end maps back to the other original end, or lies within that
                            // vertex's tolerance, is taken. In the tolerance case the two vertices
                            // are also related.
                            for (int k = 0; k < vNewEdges.Count; k++)
                            {
                                var pOtherBrepEdge = vNewEdges[k];
                                var pOtherFilVert = pOtherBrepEdge.GetOtherVertex(pFlVert);

                                if (pOthVert == (Brep.IwVertex)pIntersector.GetOther(pOtherFilVert))
                                {
                                    pNewEdg = pOtherBrepEdge;
                                    break;
                                }
                                else if (pOtherFilVert.Point.DistanceBetween(pOthVert.Point) < pOthVert.Tolerance)
                                {
                                    //Same vertex
                                    pIntersector.Relate(pOtherFilVert, pOthVert);

                                    pNewEdg = pOtherBrepEdge;
                                    break;
                                }
                            }

                            // The matching edge, if any, is related to the fillet's brep edge.
                            if (pNewEdg != null)
                            {
                                pIntersector.Relate(pNewEdg, pBrepEdge);
                            }
                        }
                    }

                    var vBrepEdges = new List<Brep.IwEdge>();
                    pFilEdge.GetFilletBrepEdges(vBrepEdges);

                    for (int k = 0; k < vBrepEdges.Count; k++)
                    {
                        var pBrepEdge = vBrepEdges[k];

                        // Only brep edges that carry the executive's attribute and are not
                        // manifold, with exactly one face attached, are merged onto the original
                        // face.
                        if (pBrepEdge is not null && pBrepEdge.ContainsAttribute(m_pExecutive.m_pAttributeE) && !pBrepEdge.IsManifold())
                        {
                            var vConnectedFaces = new List<Brep.IwFace>();
                            pBrepEdge.GetFaces(vConnectedFaces);

                            if (vConnectedFaces.Count == 1)
                            {
                                var pConnectedFace = vConnectedFaces[0];
                                bool bSurfsConnected;

                                Curve.IwCurve? pUVCurveOnOrginalSurface = null;

                                Curve.IwCurve pTmpICurve = pBrepEdge.Curve;

                                //Trim Curve
                                if (vBrepEdges.Count == 1)
                                {
                                    // With a single brep edge the fillet edge's own curve is used,
                                    // trimmed to the fillet interval when either end is farther
                                    // from its brep vertex than the edge tolerance.
                                    pTmpICurve = pFilEdge.Curve;

                                    var curveNatInterval = pTmpICurve.NaturalInterval;
                                    var pWantedInterval = pFilEdge.Interval;

                                    var D1 = pTmpICurve.StartPoint;
                                    var D2 = pTmpICurve.EndPoint;

                                    var d0 = pBrepEdge.StartVertex;
                                    var d1 = pBrepEdge.GetOtherVertex(d0);

                                    var eD1 = d0.Point;
                                    var eD2 = d1.Point;

                                    // Squared distances are compared with the squared tolerance.
                                    // For example, a tolerance of 0.001 gives 1e-6, so an end
                                    // 0.002 away (4e-6) triggers the trim.
                                    var dist_d0 = D1.DistanceBetweenSquared(eD1);
                                    var dist_d1 = D2.DistanceBetweenSquared(eD2);
                                    var mt2 = pBrepEdge.Tolerance * pBrepEdge.Tolerance;

                                    if (dist_d0 > mt2 || dist_d1 > mt2)
                                    {
                                        pTmpICurve.Trim(ref pWantedInterval);
                                    }

                                    // The original-surface UV curve is given only in the
                                    // single-edge case; otherwise the merges receive null.
                                    pUVCurveOnOrginalSurface = pFilEdge.GetOriginalUVCurve();
                                }

                                // Rail-rail edges merge as fillet edges. Other edges merge as
                                // plain curves with their bounding box, and a missing box ends the
                                // whole method at once, leaving any later edges unprocessed.
                                if (pFilEdge.FilletEdgeType == IwFilletEdgeType.IW_FE_RAIL_RAIL_INTERPOLATION)
                                {
#pragma warning disable CS8625 // Cannot convert null literal to non-nullable reference type.
                                    pIntersector.MergeFilletEdgeOnSurfaces(pOriginalFace.Surface, pBrepEdge.Tolerance, pTmpICurve, pUVCurveOnOrginalSurface, pBrepEdge, out bSurfsConnected);
#pragma warning restore CS8625 // Cannot convert null literal to non-nullable reference type.
                                }
                                else
                                {
                                    var extent = pTmpICurve.CalculateBoundingBox(false);

                                    if (extent is null)
                                    {
                                        return;
                                    }

                                    pIntersector.MergeCurveOnSurfaces(  pOriginalFace.Surface, 
                                                                        null,
                                                                        pBrepEdge.Tolerance, 
                                                                        pTmpICurve,
                                                                        extent.Value, 
                                                                        pUVCurveOnOrginalSurface,
                                                                        null,
                                                                        null, 
                                                                        pBrepEdge, 
                                                                        out bSurfsConnected );
                                }

                                // After merging, the original face's surface and the face attached
                                // to the brep edge are registered as an existing intersection.
                                pIntersector.RegisterExistingSSI(pOriginalFace.Surface, pConnectedFace.Surface, false,
                                    vNewCurves, vNewUVCurvesOnSurf1, vNewUVCurvesOnSurf2, vNewCurveTypes, vNewCurveTols,
                                    false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>Interpretes the given status.</summary>
        /// <param name="eStatus">The status.</param>
        public virtual void InterpreteStatus(IwFilStatus eStatus)
        {
        }

        /// <summary>
        /// Checks if if corner is bevel.
        /// </summary>
        /// <returns>true if it succeeds, false if it fails.</returns>
        public bool IsBevelCorner()
        {
            return m_bBevel;
        }

        /// <summary>
        /// Checks if if corner is blending.
        /// </summary>
        /// <returns>true if it succeeds, false if it fails.</returns>
        public bool IsBlendingCorner()
        {
            return m_bBlending;
        }

        /// <summary>
        /// Checks if if corner is degenerate.
        /// </summary>
        /// <returns>true if it succeeds, false if it fails.</returns>
        public bool IsDegenerateCorner()
        {
            return m_bDegenerate;
        }

        public virtual void MakeFaceBrep()
        {
            // Faces are added to the executive's fillet brep in the infinite region.
            var pResultBrep = m_pExecutive.m_pFilletBrep;

            var lCounter = m_vSurfaces.Count;

            // With no patch surfaces, nothing is built.
            if (lCounter == 0)
            {
                return;
            }

            // A single surface becomes one face whose loop is the corner's fillet edges in list
            // order.
            if (lCounter == 1)
            {
                var pSurface = m_vSurfaces[0];

                var lSize = m_vEdges.Count;

                Brep.IwRegion rRegion;
                Brep.IwShell rShell;
                Brep.IwFace rFace;
                var vPoints = new List<Core.IwVector3d>();

                var pInfiniteRegion = pResultBrep.InfiniteRegion;

                var vLoopCount = new List<int>();
                vLoopCount.Add(lSize);

                var vLoopOrient = new List<Core.IwOrientationType>();
                var vLoopCurves = new List<Curve.IwCurve>();
                var vUvLoopCurves = new List<Curve.IwCurve>();

                var bEdgesInOrder = false;

                var aUVPoints = new Core.IwVector2d[4];
                var aMPoints = new Core.IwVector3d[4];

                // For four edges, the four UV corners of the surface domain and their 3D points
                // are taken so that each edge can be matched to two corners and given a straight
                // UV boundary.
                if (lSize == 4)
                {
                    bEdgesInOrder = true;

                    var iwExtent2d = pSurface.NaturalUVDomain;

                    var uvMin = iwExtent2d.Min;
                    var uvMax = iwExtent2d.Max;

                    // The order is (umin,vmin), (umin,vmax), (umax,vmin), (umax,vmax), indexed 0
                    // to 3.
                    aUVPoints[0] = uvMin;
                    aUVPoints[1] = new Core.IwVector2d(uvMin.x, uvMax.y);
                    aUVPoints[2] = new Core.IwVector2d(uvMax.x, uvMin.y);
                    aUVPoints[3] = uvMax;

                    for (int j = 0; j < 4; j++)
                    {
                        pSurface.EvaluatePoint(aUVPoints[j], out aMPoints[j]);
                    }
                }

                for (int j = 0; j < lSize; j++)
                {
                    var pFilEdge = m_vEdges[j];
                    pFilEdge.Curve.Copy(out var pTmpICurve);
                    var range = pTmpICurve.NaturalInterval;

                    // An ON_EDGE copy is trimmed to the edge's interval and takes the primary
                    // edgeuse's orientation. Every other edge uses its full copied curve with the
                    // same orientation.
                    var orientation = Core.IwOrientationType.SameOrientation;
                    //important for postivie normal
                    if (pFilEdge.FilletEdgeType == IwFilletEdgeType.IW_FE_ON_EDGE)
                    {
                        range = pFilEdge.Interval;
                        pTmpICurve.Trim(ref range);
                        orientation = ((IwFilletEdgeuse)pFilEdge.PrimaryEdgeuse).Orientation;
                    }

                    vLoopCurves.Add(pTmpICurve);

                    vLoopOrient.Add(orientation);

                    Curve.IwCurve? pSegment=null;

                    if (bEdgesInOrder)
                    {
                        Core.IwVector3d n0, n1;
                        n0 = default;
                        n1 = default;

                        var range2 = pTmpICurve.NaturalInterval;
                        pTmpICurve.EvaluatePoint(range2.Min, out n0);
                        pTmpICurve.EvaluatePoint(range2.Max, out n1);

                        // 999999 means no matching corner. When a later corner also matches, it
                        // overwrites the earlier one.
                        var i0 = 999999;
                        var i1 = 999999;

                        for (int k = 0; k < 4; k++)
                        {
                            if (n0.DistanceBetween(aMPoints[k]) < m_d3DApproximationTol)
                            {
                                i0 = k;
                            }
                            if (n1.DistanceBetween(aMPoints[k]) < m_d3DApproximationTol)
                            {
                                i1 = k;
                            }
                        }

                        // If either end of any edge matches no corner, UV boundaries are dropped
                        // for the whole face and it is built from 3D curves only. For example, an
                        // edge from corner 0 to corner 1 would otherwise get the UV line from
                        // (umin,vmin) to (umin,vmax).
                        if (i0 == 999999 || i1 == 999999)
                        {
                            bEdgesInOrder = false;
                        }
                        else
                        {
                            // The two UV corners become a line segment, which is then
                            // reparameterised to the 3D curve's range so both curves share
                            // parameters.
                            pSegment = Curve.IwCurve.CreateLineSegment(2, false, (Core.IwVector3d)aUVPoints[i0], (Core.IwVector3d)aUVPoints[i1]);
                            vUvLoopCurves.Add(pSegment);

                            pSegment.EditParameterization(range);
                        }
                    }
                }

                List<Curve.IwCurve>? pUvLoopCurves=null;
                // vUvLoopCurves may hold entries for some edges even when the match failed, so it
                // is passed only when every edge matched.
                if (bEdgesInOrder)
                {
                    pUvLoopCurves = vUvLoopCurves;
                }

                pResultBrep.MakeFaceWithCurves(pInfiniteRegion, vLoopCount,
                    vLoopCurves,
                    pUvLoopCurves, vLoopOrient, vPoints,
                    pSurface,
                    pSurface.NaturalUVDomain,
                    Core.IwOrientationType.SameOrientation,
                    out rRegion, out rShell, out rFace);

                var loops = new List<Brep.IwLoop>();
                rFace.GetLoops(loops);

                // If the first loop's computed orientation is not the same as the surface's, the
                // face is flipped.
                rFace.ComputeLoopOrientation(loops[0], out var eLoopOrient, out var bFlagDummy);

                if (eLoopOrient != Core.IwOrientationType.SameOrientation)
                {
                    rFace.FlipFaceOrientation();
                }
                return;
            }

            //cornercase: ON_EDGE and deficient quad
            for (int j = 0; j < lCounter; j++)
            {
                // With several surfaces, each becomes its own four-sided face bounded by its
                // domain's iso-parameter curves, with no use of the fillet edges.
                Surface.IwSurface pTmpSrf = m_vSurfaces[j];

                var vBoundary3D = new List<Curve.IwCurve>();
                var vOrientation = new List<Core.IwOrientationType>();

                // Boundaries at umin and vmax keep their direction, while those at umax and vmin
                // are reversed, so the four pieces run in one loop.
                for (int k = 0; k < 4; k++)
                {
                    Curve.IwCurve? pTmpCurve;
                    var tmpRangeUV = pTmpSrf.NaturalUVDomain;

                    var b = tmpRangeUV.Min;
                    var a = tmpRangeUV.Max;

                    switch (k)
                    {
                        case 0:
                            pTmpSrf.CreateIsoParametricCurve(Surface.IwSrfParamType.UDirection, b.x, 0.0, out pTmpCurve);
                            vBoundary3D.Add(pTmpCurve);
                            vOrientation.Add(Core.IwOrientationType.SameOrientation);
                            break;

                        case 1:
                            pTmpSrf.CreateIsoParametricCurve(Surface.IwSrfParamType.VDirection, a.y, 0.0, out pTmpCurve);
                            vBoundary3D.Add(pTmpCurve);
                            vOrientation.Add(Core.IwOrientationType.SameOrientation);
                            break;

                        case 2:
                            pTmpSrf.CreateIsoParametricCurve(Surface.IwSrfParamType.UDirection, a.x, 0.0, out pTmpCurve);
                            vBoundary3D.Add(pTmpCurve);
                            vOrientation.Add(Core.IwOrientationType.OppositeOrientation);
                            break;

                        case 3:
                            pTmpSrf.CreateIsoParametricCurve(Surface.IwSrfParamType.VDirection, b.y, 0.0, out pTmpCurve);
                            vBoundary3D.Add(pTmpCurve);
                            vOrientation.Add(Core.IwOrientationType.OppositeOrientation);
                            break;

                        default:
                            break;
                    }
                }

                Brep.IwRegion rRegion;
                Brep.IwShell rShell;
                Brep.IwFace rFace;
                var vPoints = new List<Core.IwVector3d>();

                var pInfiniteRegion = pResultBrep.InfiniteRegion;

                var vLoopCount = new List<int>();
                // Each face has one loop of four curves, built without UV curves.
                vLoopCount.Add(4);

                pResultBrep.MakeFaceWithCurves(pInfiniteRegion, vLoopCount,
                  vBoundary3D, null, vOrientation, vPoints,
                  pTmpSrf,
                  pTmpSrf.NaturalUVDomain,
                  Core.IwOrientationType.SameOrientation,
                  out rRegion, out rShell, out rFace);

                var loops = new List<Brep.IwLoop>();
                rFace.GetLoops(loops);

                rFace.ComputeLoopOrientation(loops[0], out var eLoopOrient, out var bFlagDummy);

                if (eLoopOrient != Core.IwOrientationType.SameOrientation)
                {
                    rFace.FlipFaceOrientation();
                }
            }
        }

        public void ReInitializeCornerEdges()
        {
            // Each edge loses its 3D curve. Each edgeuse that has a trim UV curve, primary or
            // mate, loses its UV curve.
            for (var j = 0; j < m_vEdges.Count; j++)
            {
                var pFilEdge = m_vEdges[j];

                var c_pTmpCurve = pFilEdge.Curve;

                pFilEdge.Curve = null;

                var pFilEdu = (IwFilletEdgeuse)pFilEdge.PrimaryEdgeuse;
                var pFilMateEdu = (IwFilletEdgeuse)pFilEdu.Mate;

                if (pFilEdu.UVTrimCurvePointer != null)
                {
                    pFilEdu.CurveUV = null;
                }

                if (pFilMateEdu.UVTrimCurvePointer != null)
                {
                    pFilMateEdu.CurveUV = null;
                }
            }
        }

        /// <summary>Sets the bevel.</summary>
        /// <param name="bIsBevel">true to is bevel.</param>
        public void SetBevel(bool bIsBevel)
        {
            m_bBevel = bIsBevel;
        }

        /// <summary>Sets a chamfer.</summary>
        /// <param name="bIsChamferCorner">true to is chamfer corner.</param>
        public void SetChamfer(bool bIsChamferCorner)
        {
            m_bChamfer = bIsChamferCorner;
        }

        /// <summary>Sets the set back distance.</summary>
        /// <param name="dSetBackDist">The set back distance.</param>
        public void SetSetBackDist(double dSetBackDist)
        {
            m_dSetBackDist = dSetBackDist;
        }

        /// <summary>Sets the status.</summary>
        /// <param name="eStatus">The status.</param>
        public void SetStatus(IwFilStatus eStatus)
        {
            m_eStatus = eStatus;
        }

        /// <summary>Updates the corner geometry.</summary>
        /// <param name="rOrdered3D">   [in,out] The ordered 3d.</param>
        /// <param name="rOrients">     [in,out] The orients.</param>
        /// <param name="rOrderedUV">   [in,out] The ordered uv.</param>
        /// <param name="rOrderedSurfs">[in,out] The ordered surfs.</param>
        public void UpdateCornerGeometry(List<Curve.IwCurve> rOrdered3D, List<Core.IwOrientationType> rOrients,
            List<Curve.IwBSplineCurve> rOrderedUV, List<Surface.IwSurface> rOrderedSurfs,
            List<Curve.IwBSplineCurve> rNewBoundaryCurves, int lNewCurvesType)
        {
            // Types 0 and 1 replace existing boundaries: new curve 0 replaces boundary 1 and new
            // curve 1 replaces boundary 3. Type 2 splits boundary 3.
            if (lNewCurvesType == 0 || lNewCurvesType == 1)
            {
                for (int j = 0; j < rNewBoundaryCurves.Count; j++)
                {
                    Curve.IwBSplineCurve pNewBoundary3DCurve = rNewBoundaryCurves[j];

                    int lIndex = 1;
                    if (j == 1)
                    {
                        lIndex = 3;
                    }

                   Curve.IwCurve pCurve = rOrdered3D[lIndex];

                    var pFilEdge = pCurve.OwningEdge as IwFilletEdge;

                   Surface.IwSurface pSrf = rOrderedSurfs[lIndex];

                    var vCurvesOutput = new List<Curve.IwCurve>();
                    // The new 3D boundary is dropped onto the neighbouring surface of that
                    // boundary to get its UV curve. Exactly one piece is expected, and any other
                    // count calls IwAssert.Fails.
                    pSrf.DropCurve(pSrf.NaturalUVDomain, pNewBoundary3DCurve, 
                        pNewBoundary3DCurve.NaturalInterval, m_d3DApproximationTol,
                       out var dMinDevi0, out var dMinDevi1, vCurvesOutput);

                    if (vCurvesOutput.Count != 1)
                    {
                        IwAssert.Fails();
                    }

                    var pNewBoundaryUVCurve = vCurvesOutput[0];

                    var pFilEdu = (IwFilletEdgeuse)pFilEdge.PrimaryEdgeuse;
                    var pTrimUVCurve = pFilEdu.UVTrimCurvePointer;

                    // The trim UV curve is taken from the primary edgeuse, or from its mate when
                    // the primary has none. The new UV curve goes to whichever one held it.
                    if (pTrimUVCurve is null)
                    {
                        pFilEdu = (IwFilletEdgeuse)pFilEdu.Mate;
                        pTrimUVCurve = pFilEdu.UVTrimCurvePointer;
                    }

                    // The old 3D and UV curves are unlinked before the new ones are attached to
                    // the edge.
                    pCurve.Unlink();
                    pTrimUVCurve.Unlink();

                    // The caller's ordered lists are updated too, so they match the edge
                    // afterwards.
                    rOrdered3D[lIndex] = pNewBoundary3DCurve;

                    rOrderedUV[lIndex] = pNewBoundaryUVCurve.GetNURBS(true);

                    pFilEdge.Curve = pNewBoundary3DCurve;
                    pNewBoundary3DCurve.OwningEdge = pFilEdge;

                    pFilEdu.CurveUV = pNewBoundaryUVCurve;
                }
            }
            else if (lNewCurvesType == 2)
            {
                var lIndex = 3;

                var pFilEdge = rOrdered3D[lIndex].OwningEdge as IwFilletEdge;

                // Only a rail-rail interpolation edge at boundary 3 can be split; any other type
                // calls IwAssert.Fails.
                if (pFilEdge.FilletEdgeType != IwFilletEdgeType.IW_FE_RAIL_RAIL_INTERPOLATION)
                {
                    IwAssert.Fails();
                }

                var pOriginalFace = pFilEdge.OriginalFace;

                var pFilMteEdu = (IwFilletEdgeuse)pFilEdge.PrimaryEdgeuse.Mate;

                var pOriginalUVCurve = pFilMteEdu.UVTrimCurvePointer;

                //update vertex
                var pVert0 = (IwFilletVertex)pFilEdge.StartVertex;

                var pVert1 = (IwFilletVertex)pFilEdge.GetOtherVertex(pVert0);

                // The old edge is removed from the corner and disposed. Its vertices, original
                // face and mate UV curve were read before this.
                m_vEdges.Remove(pFilEdge);

                pFilEdge.Dispose();

                // With opposite orientation the end vertices are swapped, so the chain pVert0,
                // new, new, pVert1 follows the direction of the new curves.
                if (rOrients[lIndex] == Core.IwOrientationType.OppositeOrientation)
                {
                    Std.Swap(ref pVert0, ref pVert1);
                }

                var pNewVertex11 = new IwFilletVertex(m_pPseudoBrep, this);
                var pNewVertex12 = new IwFilletVertex(m_pPseudoBrep, this);

                m_vVertices.Add(pNewVertex11);
                m_vVertices.Add(pNewVertex12);

                // Three new rail-rail edges join the four vertices in sequence, each on the same
                // original face and already marked processed.
                IwFilletVertex[] pFilVerts = new IwFilletVertex[]{pVert0, pNewVertex11, pNewVertex12, pVert1};

                for (int j = 0; j < 3; j++)
                {
                    IwFilletEdge? pNewEdge=null;

                    IwFilletEdge.MakeFilletEdge(m_pPseudoBrep, pFilVerts[j], pFilVerts[j+1], out pNewEdge, this);

                    pNewEdge.SetFilletEdgeType(IwFilletEdgeType.IW_FE_RAIL_RAIL_INTERPOLATION);
                    pNewEdge.SetOriginalFace(pOriginalFace);
                    pNewEdge.SetStatus(IwFilStatus.Processed);

                    m_vEdges.Add(pNewEdge);

                    // New curves 0 to 2 are the 3D pieces and 3 to 5 are their UV pieces, so type
                    // 2 needs six curves.
                    var pOrdered3DCurve = rNewBoundaryCurves[j];
                    var pOrderedUVCurve = rNewBoundaryCurves[j + 3];

                    pNewEdge.Curve = pOrdered3DCurve;
                    pOrdered3DCurve.OwningEdge = pNewEdge;

                    var pFilNewEdu = (IwFilletEdgeuse)pNewEdge.PrimaryEdgeuse;
                    var pFilNewMteEdu = (IwFilletEdgeuse)pFilNewEdu.Mate;

                    // The UV piece goes on the mate edgeuse, the side that CreateCornerPatch reads
                    // for edges on an original face.
                    pFilNewMteEdu.CurveUV = pOrderedUVCurve;
                }
            }
        }

        public override string ToString()
        {
            return $"{nameof(IwFilletCorner)}: {this.GetType()} #Edges: {m_vEdges.Count} #Vertices: {m_vVertices.Count}";
        }

        /// <summary>My find side Edgeuse.</summary>
        /// <param name="pFilEdgeuse">The filage edgeuse.</param>
        /// <param name="pSideEU">The side Edgeuse.</param>
        /// <returns>The found Edgeuse pOther.</returns>
        /// <exception cref="T:System.Exception">Thrown when an exception error condition occurs.</exception>
        public static Brep.IwEdgeuse? my_find_side_edgeuse(Brep.IwEdgeuse pFilEdgeuse, Brep.IwEdgeuse pSideEU)
        {
            // Returns the side edgeuse itself if its clockwise neighbour lies on the fillet edge.
            // Otherwise it returns the radial partner, if that partner's counter-clockwise
            // neighbour does. If neither holds, the result is null.
            var pEdge0 = pFilEdgeuse.Edge;

            var pOther = pSideEU;
            var pEdge1 = pOther.CWEdgeuse.Edge;

            if (pEdge0 != pEdge1)
            {
                pOther = pOther.Radial;
                pEdge1 = pOther.CCWEdgeuse.Edge;

                if (pEdge0 != pEdge1)
                {
                    return null;
                }
            }

            return pOther;
        }

        /// <summary>Searches for the closest closed side Edgeuse.</summary>
        /// <param name="lRailIndex">Zero-based index of the rail.</param>
        /// <param name="pFilSolver">The filage solver.</param>
        /// <param name="pSideEU">   The side eu.</param>
        /// <returns>The found closed side Edgeuse pFinalEU.</returns>
        /// <exception cref="T:System.Exception">Thrown when an exception error condition occurs.</exception>
        public static Brep.IwEdgeuse? my_find_closed_side_edgeuse(int lRailIndex, IwFilletSolver pFilSolver, Brep.IwEdgeuse pSideEU)
        {
            // Uses the solver's edgeuse 0. The result depends on the rail (0 or other) and on
            // whether the side and fillet edgeuses start at the same vertex.
            var pFilEU = (Brep.IwEdgeuse)pFilSolver.GetEdgeuse(0);

            var pFilChkVert = pFilEU.Vertexuse.Vertex;
            var pSideChkVert = pSideEU.Vertexuse.Vertex;
            Brep.IwEdgeuse? pFinalEU=null;

            // Rail 0: a shared vertex gives the mate of the clockwise neighbour, and a different
            // vertex gives the counter-clockwise neighbour. The other rail gives the clockwise
            // neighbour, or the mate of the counter-clockwise one.
            if (lRailIndex == 0)// lowest parameter on original surface
            {
                if (pSideChkVert == pFilChkVert)
                {
                    pFinalEU = pFilEU.CWEdgeuse.Mate;
                }
                else
                {
                    pFinalEU = pFilEU.CCWEdgeuse;
                }
            }
            else// highest parameter on original surface
            {
                if (pSideChkVert == pFilChkVert)
                {
                    pFinalEU = pFilEU.CWEdgeuse;
                }
                else
                {
                    pFinalEU = pFilEU.CCWEdgeuse.Mate;
                }
            }

            // The candidate is kept only if it lies on the side edgeuse's edge; otherwise null is
            // returned.
            if (pFinalEU.Edge != pSideEU.Edge)
            {
                pFinalEU = null;
            }

            return pFinalEU;
        }

        /// <summary>My test G1 continuity.</summary>
        /// <param name="pVert">              The vert.</param>
        /// <param name="pEdge1">             The first edge.</param>
        /// <param name="pEdge2">             The second edge.</param>
        /// <param name="dG1AngTolRad">       The angle toleration in radiants.</param>
        /// <param name="pdAngle">[in,out]    The pd angle.</param>
        /// <returns>true if it succeeds, false if it fails.</returns>
        /// <exception cref="T:System.Exception">Thrown when an exception error condition occurs.</exception>
        public static bool my_test_G1_continuity(Brep.IwVertex pVert, Brep.IwEdge pEdge1, Brep.IwEdge pEdge2, double dG1AngTolRad, out double pdAngle)
        {
            // The angle stays 0 on every early false return, including null inputs and zero-length
            // derivatives.
            pdAngle = 0.0;

            if (pVert is null || pEdge1 is null || pEdge2 is null)
            {
                return false;
            }

            var vectors1 = new Span<Core.IwVector3d>(new Core.IwVector3d[2]);

            var Crv1 = pEdge1.Curve;
            var range1 = pEdge1.Interval;

            // Evaluate with one derivative fills the point and the first derivative. The
            // derivative is taken at the end of edge 1 that touches the vertex.
            if (pEdge1.StartVertex == pVert)
            {
                Crv1.Evaluate(range1.Min, 1, true, vectors1);
            }
            else
            {
                Crv1.Evaluate(range1.Max, 1, true, vectors1);
            }

            var vectors2 = new Span<Core.IwVector3d>(new Core.IwVector3d[2]);

            var Crv2 = pEdge2.Curve;
            var range2 = pEdge2.Interval;

            // For the same edge passed twice, or when edge 2 does not start at the vertex, the
            // derivative is taken at edge 2's end. For a closed edge this compares start and end.
            if (pEdge2 == pEdge1 || pEdge2.StartVertex != pVert)
            {
                Crv2.Evaluate(range2.Max, 1, true, vectors2);
            }
            else
            {
                Crv2.Evaluate(range2.Min, 1, true, vectors2);
            }

            var Length1 = vectors1[1].LengthSquared();
            var Length2 = vectors2[1].LengthSquared();

            // Both derivatives must have a squared length above 1e-20; otherwise the test fails.
            if (Length1 > 1e-20 && Length2 > 1e-20)
            {
                vectors1[1].AngleBetweenInRadians(vectors2[1], out var dAngle);

                // The angle is folded into [0, π/2], so opposite directions count as tangent. For
                // example, 170° becomes 10°.
                if (dAngle > Math.PI / 2.0)
                {
                    dAngle = Math.PI - dAngle;
                }

                pdAngle = dAngle;

                // Strictly below the tolerance: an angle equal to it fails.
                if (dAngle < dG1AngTolRad)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>My get face by two edgeuses.</summary>
        /// <param name="pEU1">The eu 1.</param>
        /// <param name="pEU2">The eu 2.</param>
        /// <param name="pEU3">The eu 3.</param>
        /// <returns>The face by two edgeuses.</returns>
        public static Brep.IwFace? my_get_face_by_two_edgeuses(Brep.IwEdgeuse pEU1, Brep.IwEdgeuse pEU2, Brep.IwEdgeuse pEU3 = null)
        {
            // Returns null if either of the first two edgeuses is null.
            if (pEU1 is null || pEU2 is null)
            {
                return null;
            }

            var vecFaces1 = new List<Brep.IwFace>();
            var vecFaces2 = new List<Brep.IwFace>();

            // Each edgeuse contributes its own face and its radial partner's face. The first face
            // found in both lists is returned.
            vecFaces1.Add(pEU1.Face);
            vecFaces1.Add(pEU1.Radial.Face);

            vecFaces2.Add(pEU2.Face);
            vecFaces2.Add(pEU2.Radial.Face);

            for (int j = 0; j < vecFaces1.Count; j++)
            {
                var pFace1 = vecFaces1[j];

                // A face of pEU1 equal to pEU3's face is skipped. This lets the caller ask for the
                // other common face when two are shared.
                if (pEU3 is not null && pEU3.Face == pFace1)
                {
                    continue;
                }

                for (int k = 0; k < vecFaces2.Count; k++)
                {
                    var pFace2 = vecFaces2[k];

                    if (pFace1 == pFace2)
                    {
                        return pFace2;
                    }
                }
            }

            return null;
        }

        /// <summary>My check tangential Edgeuse.</summary>
        /// <param name="pEU">           The Edgeuse.</param>
        /// <param name="dAngleTolRad">  The angle toleration in radiants.</param>
        /// <returns>true if it succeeds, false if it fails.</returns>
        public static bool my_check_tangential_edgeuse(Brep.IwEdgeuse pEU, double dAngleTolRad)
        {
            // Both sides are evaluated at the middle of the edge's interval.
            var range = pEU.Edge.Interval;
            var dParam = range.Evaluate(0.5);

            Core.IwVector3d d0, d1, val1, val2, tg0, tg1;
            d0 = default;
            d1 = default;
            val1 = default;
            val2 = default;
            tg0 = default;
            tg1 = default;

            pEU.EvaluateBinormal(dParam, true, out d0, out d1, out val1, out tg0);
            pEU.Radial.EvaluateBinormal(dParam, true, out d0, out d1, out val2, out tg1);

            // The edge counts as tangential when the vectors from the two sides are parallel
            // within the tolerance, which is passed converted to degrees.
            if (tg0.IsParallelTo(tg1, Core.IwMath.RadiansToDegrees(dAngleTolRad)))
            {
                return true;
            }

            return false;
        }

        /// <summary>My check concavity.</summary>
        /// <param name="pCornerVert">          The corner vert.</param>
        /// <param name="pTestEU1">             The test eu 1.</param>
        /// <param name="pTestEU2">             The test eu 2.</param>
        /// <param name="pOptEUInBetween">      (Optional) The opt eu in between.</param>
        /// <returns>true if it succeeds, false if it fails.</returns>
        public static bool my_check_concavity(Brep.IwVertex pCornerVert, Brep.IwEdgeuse pTestEU1, Brep.IwEdgeuse pTestEU2, Brep.IwEdgeuse? pOptEUInBetween)
        {
            var pWantedConvEU1 = pTestEU1;
            var pWantedConvEU2 = pTestEU2;

            Brep.IwFace? pInBetweenFace = null;

            if (pOptEUInBetween != null)
            {
                pInBetweenFace = pOptEUInBetween.Face;
            }
            else
            {
                pInBetweenFace = my_get_face_by_two_edgeuses(pTestEU1, pTestEU2, null);
            }

            // The edgeuse on the face between the two is used. If the face is on the radial side
            // of the second (or else the first) edgeuse, that radial partner replaces it.
            if (pInBetweenFace == pTestEU2.Radial.Face)
            {
                pWantedConvEU2 = pTestEU2.Radial;
            }
            else if (pInBetweenFace == pTestEU1.Radial.Face)
            {
                pWantedConvEU1 = pTestEU1.Radial;
            }

            var dAlfa0 = 0.0;
            var pFilletIterationVertex = pWantedConvEU1.Vertexuse.Vertex;
            // dAlfa0 picks the start (0) or end (1) of the edge interval, whichever end is at the
            // corner, from the vertexuse's vertex and the orientation.
            if ((pCornerVert == pFilletIterationVertex && pWantedConvEU1.Orientation == Core.IwOrientationType.OppositeOrientation) ||
                (pCornerVert != pFilletIterationVertex && pWantedConvEU1.Orientation == Core.IwOrientationType.SameOrientation))
            {
                dAlfa0 = 1.0;
            }

            Core.IwVector3d N, d0, T0;
            N= default;
            d0= default;
            T0 = default;

            var eInt = pWantedConvEU1.Edge.Interval;
            pWantedConvEU1.EvaluateBinormal(eInt.Evaluate(dAlfa0), true, out N, out d0, out T0);


            // The tangent is negated when the corner is not the edgeuse's own vertex. The second
            // edgeuse below gets the same treatment.
            if (pCornerVert != pFilletIterationVertex)
            {
                T0 = -T0;
            }

            var dAlfa1 = 0.0;

            var pFilletIterationVertex2 = pWantedConvEU2.Vertexuse.Vertex;
            if ((pCornerVert == pFilletIterationVertex2 && 
                pWantedConvEU2.Orientation == Core.IwOrientationType.OppositeOrientation) ||
                (pCornerVert != pFilletIterationVertex2 && 
                pWantedConvEU2.Orientation == Core.IwOrientationType.SameOrientation))
            {
                dAlfa1 = 1.0;
            }

            Core.IwVector3d N1, d1, T1;
            N1 = default;
            d1 = default;
            T1 = default;

            var eInt2 = pWantedConvEU2.Edge.Interval;
            pWantedConvEU2.EvaluateBinormal(eInt2.Evaluate(dAlfa1), true, out N1, out d1, out T1);

            if (pCornerVert != pFilletIterationVertex2)
            {
                T1 = -T1;
            }

            d0.Unitize();
            d1.Unitize();
            T0.Unitize();
            T1.Unitize();

            // Each edgeuse's second vector is compared with the other's tangent after unitising.
            // Concave means both dot products are below -1e-10. For example, -0.3 and -0.2 give
            // true, while -0.3 and 0.0 give false.
            double l1 = d0.Dot(T1);
            double l2 = d1.Dot(T0);

            if (l1 < -1e-10 && l2 < -1e-10)
            {
                return true;
            }

            return false;
        }
        /// <summary>My find concave Edgeuses.</summary>
        /// <param name="cpVertex">           The vertex.</param>
        /// <param name="pAllEUs">            The all eus.</param>
        /// <param name="rConcaveEUs">[in,out]    The concave eus.</param>
        /// <exception cref="T:System.Exception">Thrown when an exception error condition occurs.</exception>
        public static void my_find_concave_edgeuses(Brep.IwVertex cpVertex, List<Brep.IwEdgeuse> pAllEUs,
            List<Brep.IwEdgeuse> rConcaveEUs)
        {
            // Pairs are checked cyclically, starting with (last, first). The list must not be
            // empty.
            var lSize = pAllEUs.Count;
            var pPreviousEU = pAllEUs[lSize - 1];

            for (int j = 0; j < lSize; j++)
            {
                var pCurrentEU = pAllEUs[j];

                // Stops at the first concave pair, so at most two edgeuses are added.
                if (my_check_concavity(cpVertex, pPreviousEU, pCurrentEU, null))
                {
                    rConcaveEUs.Add(pPreviousEU);
                    rConcaveEUs.Add(pCurrentEU);
                    break;
                }

                pPreviousEU = pCurrentEU;
            }
        }

        /// <summary>My find angle between Edgeuses.</summary>
        /// <param name="cpCornerVert">The corner vert.</param>
        /// <param name="pEU1">        The eu 1.</param>
        /// <param name="pEU2">        The eu 2.</param>
        /// <returns>A System.Double.</returns>
        public static double my_find_angle_between_edgeuses(Brep.IwVertex cpCornerVert, Brep.IwEdgeuse pEU1, Brep.IwEdgeuse pEU2)
        {
            var bAtStart = true;

            var pIterationVertex = pEU1.Vertexuse.Vertex;
            if ((cpCornerVert == pIterationVertex && pEU1.Orientation == Core.IwOrientationType.OppositeOrientation) || 
                (cpCornerVert != pIterationVertex && pEU1.Orientation == Core.IwOrientationType.SameOrientation))
            {
                bAtStart = false;
            }

            // bAtStart is true when the corner is at the start of the edge. An end tangent is
            // negated so it points back into the edge, as a start tangent does, so both tangents
            // point away from the corner end.
            pEU1.Edge.GetEndTangent(bAtStart, out var tgt0);
            if (!bAtStart)
            {
                tgt0 = -tgt0;
            }

            var bAtStart1 = true;

            var pIterationVertex1 = pEU2.Vertexuse.Vertex;
            if ((cpCornerVert == pIterationVertex1 && pEU2.Orientation == Core.IwOrientationType.OppositeOrientation) || 
                (cpCornerVert != pIterationVertex1 && pEU2.Orientation == Core.IwOrientationType.SameOrientation))
            {
                bAtStart1 = false;
            }

            pEU2.Edge.GetEndTangent(bAtStart1, out var tgt1);
            if (!bAtStart1)
            {
                tgt1 = -tgt1;
            }

            // The result is the angle between those two directions at the corner.
            tgt0.AngleBetweenInRadians(tgt1, out var dAngleBetweenGeomCurves);

            return dAngleBetweenGeomCurves;
        }

        /// <summary>My find surface extension distance at corner.</summary>
        /// <param name="pFilEdgeuse">      The filage edgeuse.</param>
        /// <param name="pFilSolver">       The filage solver.</param>
        /// <param name="cpNx1CornerVert">  The nx 1 corner vert.</param>
        /// <returns>A System.Double.</returns>
        /// <exception cref="T:System.Exception">Thrown when an exception error condition occurs.</exception>
        public static double my_find_surface_extension_dist_at_corner(Brep.IwEdgeuse pFilEdgeuse, IwFilletSolver pFilSolver, Brep.IwVertex cpNx1CornerVert)
        {
            var dMaxRadius = 0.0;

            var eSolverType = pFilSolver.SolverType;

            // Constant radius takes the larger of the two radii, constant distance takes the
            // distance, and variable radius takes the radius at the edge end at the corner. Any
            // other type leaves 0.
            switch (eSolverType)
            {
                case IwFilletSolverType.ConstantRadius:
                case IwFilletSolverType.ConstRadiusAssisted:
                    {
                       var pFilConstSolver = (IwConstantRadiusFS)pFilSolver;
                        for (int j = 0; j < 2; j++)
                        {
                            double dRadius = pFilConstSolver.GetFilletRadius(j);

                            if (dRadius > dMaxRadius)
                            {
                                dMaxRadius = dRadius;
                            }
                        }
                    }
                    break;
                case IwFilletSolverType.ConstantDistance:
                    {
                       var pFilConstSolver = (IwConstantDistanceFS)pFilSolver;
                        dMaxRadius = pFilConstSolver.Distance;
                    }
                    break;

                case IwFilletSolverType.VariableRadius:
                    {
                        var pFilVarSolver = (IwVariableRadiusFS)pFilSolver;

                       var rg = pFilEdgeuse.Edge.Interval;
                        var dStart = rg.Min;

                        var pIterationFilVertex = pFilEdgeuse.Vertexuse.Vertex;
                        if ((cpNx1CornerVert == pIterationFilVertex && pFilEdgeuse.Orientation == Core.IwOrientationType.OppositeOrientation) || 
                            (cpNx1CornerVert != pIterationFilVertex && pFilEdgeuse.Orientation == Core.IwOrientationType.SameOrientation))
                        {
                            // The end of the edge at the corner is chosen by the same
                            // vertex-and-orientation rule used for the concavity test.
                            dStart = rg.Max;
                        }

                        dMaxRadius = pFilVarSolver.GetFilletRadius(dStart);
                    }
                    break;

                default:
                    IwAssert.Message("Possible Problem");
                    break;
            }

            // For example, radii 2 and 5 give 15, and an unhandled solver type gives 0.
            double dSurfaceExtDist = 3.0 * dMaxRadius;
            // Surface extension distance is 3.0 x rolling ball radius

            return dSurfaceExtDist;
        }

        /// <summary>My create surface of revolution.</summary>
        /// <param name="crCurves">          The curves.</param>
        /// <param name="lMajorArcIndex">    Zero-based index of the major arc.</param>
        /// <param name="d3DTolerance">      The 3D tolerance.</param>
        /// <param name="rpNewSurface">[in,out]  The new surface.</param>
        /// <exception cref="T:System.Exception">Thrown when an exception error condition occurs.</exception>
        public static void my_create_surf_of_revo(List<Curve.IwCurve> crCurves, int lMajorArcIndex, double d3DTolerance,
            out Surface.IwSurface? rpNewSurface)
        {
            // The surface stays null unless the major arc is accepted. Checks that fail later
            // throw instead of returning null.
            rpNewSurface = null;

            var lCounter = crCurves.Count;

            Curve.IwCurve pCurve = crCurves[lMajorArcIndex];

            var tmp_pos = new Core.IwAxis2Placement(false);//for initialolize

            // A major curve that is not approximately an arc within the tolerance gives a null
            // surface.
            if (!pCurve.IsApproxArc(5, // Is approx arc constants in class IwGeom3dConstants
                d3DTolerance, ref tmp_pos, out var dStartParam, out var dMiddleParam, out var dEndParam))
            {
                rpNewSurface = null;
                return;
            }

            var dOrigin = tmp_pos.Origin;
            var vZAxis = tmp_pos.ZAxis;

            // The sweep is taken from the middle and end parameters that IsApproxArc returns.
            var dSweepingAngle = dEndParam - dMiddleParam;

            //Check other cell

            if (lCounter == 4)
            {
                // With four curves, the curve opposite the major arc must also be an arc with a
                // colinear axis. Its sweep may differ from the major arc's by at most 2.0;
                // otherwise a computation error is thrown.
                Curve.IwCurve pOtherCurve = crCurves[(lMajorArcIndex + 2) % 4];

                var tmp_pos2 = new Core.IwAxis2Placement(false);

                if (!pOtherCurve.IsApproxArc(5, d3DTolerance,ref tmp_pos2,
                    out var dStart2, out var dMid2, out var dEnd2))
                {
                    IwAssert.Throw(Core.IwThrowExceptions.ComputationError);
                }

                var dOtherOrigin = tmp_pos2.Origin;
                var dOtherZAxis = tmp_pos2.ZAxis;

                var dOtherSweepingAngle = dEnd2 - dMid2;

                if (!vZAxis.IsColinearWith(dOtherZAxis, dOrigin, dOtherOrigin) || Math.Abs(dSweepingAngle - dOtherSweepingAngle) > 2.0)
                {
                   IwAssert.Throw(Core.IwThrowExceptions.ComputationError);
                }
            }

            // The profile is the curve before the major arc, cyclically. For example, with major
            // index 0 and four curves the profile is curve 3, the opposite curve is 2 and the mate
            // is 1.
            var pRadialCurve = crCurves[(lMajorArcIndex - 1 + lCounter) % lCounter];

            //Create Surface Of Revolution
            dSweepingAngle *= 1.1;

            // The sweep was widened by 10% just before this. For example, a sweep of 1.0 becomes
            // 1.1.
            Surface.IwSurface? pResultSurf =null;
            if (pRadialCurve is Curve.IwCircle circle)
            {
                // use special torus constructor when topological conditions are fulfilled
                var axis = circle.Position;

                // A circular profile gives a torus built from the arc and the axis.
                pResultSurf = SurfaceCreation.CreateTorusFromArcAndAxis(
                                                                    in dOrigin, in vZAxis, 
                                                                    in axis, 
                                                                    circle.Radius,
                                                                    circle.StartAngleInDegrees, circle.EndAngleInDegrees,
                                                                    dSweepingAngle, 
                                                                    1e-10);

            }
            else
            {
                // Any other profile is revolved as a B-spline curve.
                pResultSurf = Surface.IwBSplineSurface.CreateSurfOfRevolution(pRadialCurve as Curve.IwBSplineCurve, dOrigin, vZAxis, dSweepingAngle, false);
            }

            IwAssert.NotNull(pResultSurf);

            // The curve after the major arc must lie on the new surface within the tolerance;
            // otherwise a computation error is thrown.
            var pMateCurve = crCurves[(lMajorArcIndex + 1) % lCounter];

            var csolu = new Core.IwSolution();
            var bIsCoincide = false;

            var range = pMateCurve.NaturalInterval;
            var domain = pResultSurf.NaturalUVDomain;

            pResultSurf.SimpleCoincidenceChecker(domain, pMateCurve,  
                range, d3DTolerance, out bIsCoincide, ref csolu);

            if (bIsCoincide == false)
            {
                IwAssert.Throw(Core.IwThrowExceptions.ComputationError);
            }

            rpNewSurface = pResultSurf;
        }
    }
}
