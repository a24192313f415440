/*
 * Checks that a boundary representation is internally consistent and reports each problem through
 * IwAssert; it can also bring the brep's tolerances into line with its geometry. The pointer check
 * walks faces, faceuses, loops and loopuses, then edges, edgeuses, vertices, vertexuses, regions,
 * shells and compound edges. At each step it asserts that parent and mate links point back to
 * where they came from and that orientations alternate as required. The count check gathers totals
 * of faces, edges, vertices, edge classes, regions and shells and compares them with expected
 * numbers. The tolerance pass measures every edgeuse pair once, then raises vertex and edge
 * tolerances or rebuilds trim curves when it is allowed to.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Brep
{
    public partial class IwBrep : IwAObject
    {
        /// <summary>
        /// Check the validity of a Brep. This should never find an invalid brep due to the effectiveness of its pointers.
        /// </summary>
        public void ValidatePointers()
        {
            // The brep tolerance is the reference for every range check below; faces, edges and
            // vertices are judged by how far their own tolerance strays from it.
            double dBrepTol = Tolerance;

            // A brep tolerance below 1e-10 is reported before any entity is visited.
            if (dBrepTol < 1.0e-10)
            {
                IwAssert.Fails();
            }

            // These lists are refilled by the Get calls inside the loops instead of being
            // allocated again for each face.
            List<IwFaceuse> aFaceuses = new List<IwFaceuse>();
            List<IwFace> aFaces = new List<IwFace>();
            List<IwLoop> aLoops = new List<IwLoop>();

            GetFaces(aFaces);
            IwFace pFace;
            for (int i = 0; i < aFaces.Count; i++)
            {
                pFace = aFaces[i];

                // A face tolerance must lie between one hundredth and one thousand times the brep
                // tolerance; with a brep tolerance of 1e-6 the allowed face range is 1e-8 to 1e-3.
                if (pFace.Tolerance > dBrepTol * 1000.0)
                {
                    IwAssert.Fails();
                }

                if (pFace.Tolerance < dBrepTol * .01)
                {
                    IwAssert.Fails();
                }

                IwSurface pSurface = pFace.Surface;

                if (pSurface.SurfaceOwner == null)
                {
                    IwAssert.Fails();
                }

                // The face's parameter box must sit inside the surface's natural domain, to within
                // 1e-10, so that face parameters stay where the surface is defined.
                IwExtent2d uvSurfDomain = pSurface.NaturalUVDomain;
                IwExtent2d uvFaceDomain = pFace.UVDomain;

                if (!uvFaceDomain.IsContainedBy(uvSurfDomain, 1e-10))
                {
                    IwAssert.Fails();
                }

                if (pSurface == null)
                {
                    IwAssert.Fails();
                }

                // Each face has a primary faceuse with SameOrientation and a mate with the other
                // orientation; both must name the face, name each other and live in a faceuse-type
                // shell.
                IwFaceuse pFU, pFUMate;
                pFU = pFace.m_pFU;
                IwAssert.NotNull(pFU);

                if (pFU.m_eOrientation != IwOrientationType.SameOrientation)
                {
                    IwAssert.Fails();
                }
                pFUMate = pFU.m_pFUMate;
                IwAssert.NotNull(pFUMate);

                if (pFace.Brep != this)
                {
                    IwAssert.Fails();
                }

                if (pFU.m_pF != pFace)
                {
                    IwAssert.Fails();
                }

                if (pFUMate.m_pF != pFace)
                {
                    IwAssert.Fails();
                }

                if (pFU.m_pFUMate != pFUMate)
                {
                    IwAssert.Fails();
                }

                if (pFUMate.m_pFUMate != pFU)
                {
                    IwAssert.Fails();
                }

                if (pFU.m_eOrientation == pFUMate.m_eOrientation)
                {
                    IwAssert.Fails();
                }

                IwShell pFUShell = pFU.Shell;
                IwAssert.NotNull(pFUShell);
                IwShell pFUMateShell = pFUMate.Shell;
                IwAssert.NotNull(pFUMateShell);

                if (!pFUShell.IsFaceuseShell())
                {
                    IwAssert.Fails();
                }

                if (!pFUMateShell.IsFaceuseShell())
                {
                    IwAssert.Fails();
                }

                // The face's two uses must also appear in the faceuse lists of their shells, which
                // confirms the membership from the shell side and not only from the faceuse side.
                pFUShell.GetFaceuses(aFaceuses);
                if (!aFaceuses.Contains(pFU))
                {
                    IwAssert.Fails();
                }
                pFUMateShell.GetFaceuses(aFaceuses);
                if (!aFaceuses.Contains(pFUMate))
                {
                    IwAssert.Fails();
                }

                // In the loop list, index 0 is treated as the outer boundary and every later loop
                // as a hole.
                pFace.GetLoops(aLoops);

                for (int j = 0; j < aLoops.Count; j++)
                {
                    IwLoop pLoop = aLoops[j];

                    if (pLoop.Face != pFace)
                    {
                        IwAssert.Fails();
                    }

                    IwLoopuse pLU, pLUMate;
                    pLU = pLoop.m_pLU;
                    pLUMate = pLU.m_pLUMate;

                    // Both loopuses of the outer loop must carry SameOrientation and neither may
                    // be a single-vertex loopuse; the loopuses of every later loop must carry
                    // OppositeOrientation.
                    if (j == 0)
                    {
                        if (pLU.Orientation != IwOrientationType.SameOrientation)
                        {
                            IwAssert.Fails();
                        }

                        if (pLUMate.Orientation != IwOrientationType.SameOrientation)
                        {
                            IwAssert.Fails();
                        }

                        if (pLU.IsVertexLoopuse())
                        {
                            IwAssert.Fails();
                        }

                        if (pLUMate.IsVertexLoopuse())
                        {
                            IwAssert.Fails();
                        }
                    }
                    else
                    {
                        if (pLU.Orientation != IwOrientationType.OppositeOrientation)
                        {
                            IwAssert.Fails();
                        }

                        if (pLUMate.Orientation != IwOrientationType.OppositeOrientation)
                        {
                            IwAssert.Fails();
                        }
                    }

                    // A loopuse and its mate must both point at the loop and at each other, which
                    // is the same two-way rule already applied to faceuses.
                    if (pLU.m_pL != pLoop)
                    {
                        IwAssert.Fails();
                    }

                    if (pLUMate.m_pL != pLoop)
                    {
                        IwAssert.Fails();
                    }

                    if (pLU.m_pLUMate != pLUMate)
                    {
                        IwAssert.Fails();
                    }

                    if (pLUMate.m_pLUMate != pLU)
                    {
                        IwAssert.Fails();
                    }

                    // A loopuse that is not a vertex loopuse holds its first edgeuse; the edgeuses
                    // form a ring that is walked through the CCW links, and the walk ends only
                    // when it reaches that first edgeuse again.
                    if (!pLU.IsVertexLoopuse())
                    {
                        IwEdgeuse? pFirstEU = pLU.m_pEUorVU as IwEdgeuse;
                        IwAssert.NotNull(pFirstEU);
                        IwEdgeuse? pEU = pFirstEU;

                        //CHECK EDGEUSE LIST
                        do
                        {
                            // Each edgeuse on the ring is checked geometrically and must be owned
                            // by this loopuse, and the next edgeuse's CW link must lead back to
                            // it, so CW and CCW are inverse along the ring.
                            my_check_edgeuse_geometry(pEU);
                            if (pEU.m_tEdgeuseType != IwTopologyType.IwLoopuse)
                            {
                                IwAssert.Fails();
                            }

                            if (pEU.m_pSorLU != pLU) /* wrong parent */
                            {
                                IwAssert.Fails();
                            }

                            IwEdgeuse pHold = pEU;
                            pEU = pEU.m_pCCW;
                            if (pEU.m_pCW != pHold)
                            {
                                IwAssert.Fails();
                            }
                        } while (pEU != pFirstEU);

                        // The mate loopuse's ring is walked in the same way, and each of its
                        // edgeuses must belong to the mate.
                        if (!pLUMate.IsVertexLoopuse())
                        {
                            pFirstEU = pLUMate.m_pEUorVU as IwEdgeuse;
                            IwAssert.NotNull(pFirstEU);
                            IwEdgeuse pMateEU = pFirstEU;

                            //CHECK EDGEUSE LIST
                            do
                            {
                                my_check_edgeuse_geometry(pMateEU);
                                if (pMateEU.m_tEdgeuseType != IwTopologyType.IwLoopuse)
                                {
                                    IwAssert.Fails();
                                }

                                if (pMateEU.m_pSorLU != pLUMate) /* wrong parent */
                                {
                                    IwAssert.Fails();
                                }

                                IwEdgeuse pHold = pMateEU;
                                pMateEU = pMateEU.m_pCCW;
                                if (pMateEU.m_pCW != pHold)
                                {
                                    IwAssert.Fails();
                                }
                            } while (pMateEU != pFirstEU);
                        }
                    }
                }
            }



            // Second stage: every edge is checked for its parameter range, its vertex order and
            // its edgeuses.
            List<IwEdge> listEdge = new List<IwEdge>();
            List<IwEdgeuse> listEdgeuse = new List<IwEdgeuse>();
            IwEdge pEdge;
            GetEdges(listEdge);
            for (int i = 0; i < listEdge.Count; i++)
            {
                pEdge = listEdge[i];

                IwExtent1d extEdgeInt = pEdge.Interval;
                IwExtent1d curveInt = pEdge.Curve.NaturalInterval;
                // When the edge interval runs past the curve's natural interval, the curve is
                // reparameterized to the edge interval, so this check can change the brep's
                // geometry; the assertion that follows requires containment after that step.
                if (!extEdgeInt.IsContainedBy(curveInt, 1e-10))
                {

                    pEdge.Curve.EditParameterization(pEdge.Interval);
                }

                extEdgeInt = pEdge.Interval;
                curveInt = pEdge.Curve.NaturalInterval;
                IwAssert.IsTrue(extEdgeInt.IsContainedBy(curveInt, 1e-10));


                // The start vertex must follow the primary edgeuse: with SameOrientation it is the
                // edge's Vertex, and with OppositeOrientation it is the other vertex.
                IwOrientationType eOrient = pEdge.PrimaryEdgeuse.Orientation;
                IwVertex pVert = pEdge.Vertex;
                IwVertex pOtherV = pEdge.GetOtherVertex(pVert);
                IwVertex pStartV = pEdge.StartVertex;

                if (!(((eOrient == IwOrientationType.SameOrientation) && (pStartV == pVert))
                    || ((eOrient == IwOrientationType.OppositeOrientation) && (pStartV == pOtherV))))
                {
                    IwAssert.Fails();
                }

                // Edge tolerances outside 0.99 to 1000 times the brep tolerance only produce a
                // "Possible Problem" message, where a face outside its range is reported as a
                // failure; for a brep tolerance of 1e-6 the quiet band is 9.9e-7 to 1e-3.
                pEdge.ValidateGeometry(false);
                if (pEdge.Tolerance > dBrepTol * 1000.0)
                {
                    IwAssert.Message("Possible Problem");
                }
                if (pEdge.Tolerance < dBrepTol * .99)
                {
                    IwAssert.Message("Possible Problem");
                }

                my_check_edge_geometry(pEdge);

                pEdge.GetEdgeuses(listEdgeuse);

                // Edgeuses come in mate pairs, so an odd count is reported.
                if (listEdgeuse.Count % 2 != 0)
                {
                    IwAssert.Fails();
                }

                // Seeding with the last edgeuse's orientation makes the first comparison wrap
                // around the list, so orientations must alternate cyclically: S,O,S,O passes,
                // while S,O,O,S fails at index 0 against the last entry and again at index 2.
                IwOrientationType eLastOrient = listEdgeuse[listEdgeuse.Count - 1].Orientation;

                for (int j = 0; j < listEdgeuse.Count; j++)
                {
                    IwEdgeuse pEdgeuse = listEdgeuse[j];

                    if (pEdgeuse.Orientation == eLastOrient)
                    {
                        IwAssert.Fails();
                    }

                    eLastOrient = pEdgeuse.Orientation;

                    if (pEdgeuse.Edge != pEdge)
                    {
                        IwAssert.Fails();
                    }

                    // An edgeuse owned directly by a shell must not be in a single-vertex shell;
                    // an edgeuse owned by a loopuse needs CW and CCW neighbours that link back to
                    // it.
                    if (pEdgeuse.m_tEdgeuseType == IwTopologyType.IwShell)
                    {
                        IwShell? pSorLU = pEdgeuse.m_pSorLU as IwShell;
                        IwAssert.NotNull(pSorLU);
                        if (pSorLU.IsVertexShell())
                        {
                            IwAssert.Fails();
                        }
                    }
                    else
                    {
                        IwAssert.NotNull(pEdgeuse.m_pCCW);
                        if (pEdgeuse.m_pCCW.m_pCW != pEdgeuse)
                        {
                            IwAssert.Fails();
                        }

                        IwAssert.NotNull(pEdgeuse.m_pCW);

                        if (pEdgeuse.m_pCW.m_pCCW != pEdgeuse)
                        {
                            IwAssert.Fails();
                        }
                    }


                    // Each edgeuse owns one vertexuse, whose parent type must be edgeuse and whose
                    // parent must be this same edgeuse.
                    IwVertexuse pVU = pEdgeuse.m_pVU;
                    IwAssert.NotNull(pVU);

                    if (pVU.m_tVertexuseType != IwTopologyType.IwEdgeuse)
                    {
                        IwAssert.Fails();
                    }

                    if ((object)pEdgeuse != (object)pVU.m_pSorLUorEU)
                    {
                        IwAssert.Fails();
                    }

                    // Radial and Mate must each be their own inverse: following either one twice
                    // returns to the starting edgeuse.
                    if ((pEdgeuse.Radial == null) || (pEdgeuse.Radial.Radial != pEdgeuse))
                    {
                        IwAssert.Fails();
                    }

                    if ((pEdgeuse.Mate == null) || (pEdgeuse.Mate.Mate != pEdgeuse))
                    {
                        IwAssert.Fails();
                    }



                    // For an edge that is not a wire, an edgeuse and its mate must lie in the two
                    // loopuses of one loop, and so in the two faceuses of one face.
                    if (!pEdge.IsWire())
                    {

                        IwEdgeuse? pCompareEU = pEdgeuse.Mate;
                        IwLoopuse pMyLU = pEdgeuse.Loopuse;
                        IwLoopuse pMateLU = pCompareEU.Loopuse;

                        if (pMyLU.Loop != pMateLU.Loop)
                        {
                            IwAssert.Fails();
                        }

                        IwFaceuse? pMyFU = pMyLU.Faceuse;
                        IwAssert.NotNull(pMyFU);
                        IwFaceuse? pMateFU = pMateLU.Faceuse;
                        IwAssert.NotNull(pMateFU);

                        if (pMyFU.Face != pMateFU.Face)
                        {
                            IwAssert.Fails();
                        }
                    }
                }
            }

            // Third stage: each vertex tolerance is held to the same message-only band as edges,
            // and each vertexuse must point back to its vertex.
            List<IwVertex> listVert = new List<IwVertex>();
            List<IwVertexuse> listVertexuse = new List<IwVertexuse>();
            IwVertex pVert_0;
            GetVertices(listVert);
            for (int i = 0; i < listVert.Count; i++)
            {
                pVert_0 = listVert[i];

                if (pVert_0.Tolerance > dBrepTol * 1000.0)
                {
                    IwAssert.Message("Possible Problem");
                }
                if (pVert_0.Tolerance < dBrepTol * .99)
                {
                    IwAssert.Message("Possible Problem");
                }

                pVert_0.GetVertexuses(listVertexuse);

                for (int j = 0; j < listVertexuse.Count; j++)
                {
                    IwVertexuse pVertexUse = listVertexuse[j];

                    if (pVertexUse.Vertex != pVert_0)
                    {
                        IwAssert.Fails();
                    }

                    // A vertexuse's parent depends on its type: a vertex shell must name it as its
                    // vertexuse, a vertex loopuse must hold it as its element, and an edgeuse must
                    // hold it and belong to an edge.
                    if (pVertexUse.m_tVertexuseType == IwTopologyType.IwShell)
                    {
                        IwShell? pVUShell = pVertexUse.m_pSorLUorEU as IwShell;
                        IwAssert.NotNull(pVUShell);
                        if (pVUShell.m_tShellType != IwTopologyType.IwVertexuse)
                        {
                            IwAssert.Fails();
                        }

                        if (pVUShell.Vertexuse != pVertexUse)
                        {
                            IwAssert.Fails();
                        }
                    }

                    if (pVertexUse.m_tVertexuseType == IwTopologyType.IwLoopuse)
                    {
                        IwLoopuse? pLUorEU = pVertexUse.m_pSorLUorEU as IwLoopuse;
                        IwAssert.NotNull(pLUorEU);
                        if (pLUorEU.m_tLoopuseType != IwTopologyType.IwVertexuse)
                        {
                            IwAssert.Fails();
                        }

                        if (pLUorEU.m_pEUorVU != pVertexUse)
                        {
                            IwAssert.Fails();
                        }
                    }

                    if (pVertexUse.m_tVertexuseType == IwTopologyType.IwEdgeuse)
                    {
                        IwEdgeuse? pEU = pVertexUse.m_pSorLUorEU as IwEdgeuse;
                        IwAssert.NotNull(pEU);

                        if (pEU.m_pVU != pVertexUse)
                        {
                            IwAssert.Fails();
                        }

                        if (pEU.Edge == null)
                        {
                            IwAssert.Fails();
                        }
                    }
                }
            }


            // Fourth stage: each shell of each region must name that region, and each faceuse in a
            // faceuse-type shell must name that shell; the enumerator is disposed in finally, so
            // it is released even if the loop exits by an exception.
            IntrusiveLinkedListEnumerator<IwRegion, IwBrep> iter_region = EnumerateRegions().GetEnumerator();

            IwRegion pRegion;
            try
            {
                while (iter_region.MoveNext())
                {
                    pRegion = iter_region.Current;

                    foreach (IwShell pShell in pRegion.EnumerateShells())
                    {
                        if (pShell.Region != pRegion)
                        {
                            IwAssert.Fails();
                        }

                        if (pShell.m_tShellType == IwTopologyType.IwFaceuse)
                        {
                            foreach (IwFaceuse pFaceuse in pShell.EnumerateFaceuses())
                            {
                                if (pFaceuse.Shell != pShell)
                                {
                                    IwAssert.Fails();
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                iter_region.Dispose();
            }

            {
                List<IwCEdge> ceList = new List<IwCEdge>();
                GetCEdges(ceList);
                for (int i = 0; i < ceList.Count; i++)
                {
                    IwCEdge pCEdge = ceList[i];
                    // A compound edge that has an edge list must join at least two edges; a null
                    // list is accepted.
                    if (pCEdge.m_pEdges != null && pCEdge.m_pEdges.Count < 2)
                    {
                        IwAssert.Fails();
                    }
                }


                {
                    // Fifth stage, over the edges again: in each edgeuse list every even position
                    // must share the orientation of index 0, every odd position must share that of
                    // index 1, and each even-odd pair must differ.
                    List<IwEdge> listEdge2 = new List<IwEdge>();
                    List<IwEdgeuse> listEdgeUse2 = new List<IwEdgeuse>();
                    GetEdges(listEdge2);

                    {
                        for (int i = 0; i < listEdge2.Count; i++)
                        {
                            IwEdge listEdgeItem = listEdge2[i];
                            listEdgeItem.GetEdgeuses(listEdgeUse2);
                            // j steps through 1, 3, 5 and so on, so pEU1 and pEU2 form the pairs
                            // (0,1), (2,3) and onward; with four edgeuses, pEU3 at j = 3 wraps to
                            // index 0 through the modulo.
                            for (int j = 1; j < listEdgeUse2.Count; j += 2)
                            {
                                IwEdgeuse pEU1 = listEdgeUse2[j - 1];
                                IwEdgeuse pEU2 = listEdgeUse2[j];
                                IwEdgeuse pEU3 = listEdgeUse2[(j + 1) % listEdgeUse2.Count];

                                IwRegion pRegion1 = pEU2.Shell.Region;
                                IwRegion pRegion2 = pEU3.Shell.Region;

                                if (pEU1.Orientation == pEU2.Orientation)
                                {
                                    IwAssert.Fails();
                                }

                                if (pEU1.Orientation != listEdgeUse2[0].Orientation)
                                {
                                    IwAssert.Fails();
                                }

                                if (pEU2.Orientation != listEdgeUse2[1].Orientation)
                                {
                                    IwAssert.Fails();
                                }
                            }
                        }

                        {
                            // Last stage: for both faceuses of each face, the first loopuse must
                            // be the outer one with SameOrientation and the rest must be
                            // OppositeOrientation; reading element 0 assumes that each faceuse has
                            // at least one loopuse.
                            List<IwFace> listFace2 = new List<IwFace>();
                            List<IwLoopuse> listLoopUse2 = new List<IwLoopuse>();
                            GetFaces(listFace2);

                            for (int i = 0; i < listFace2.Count; i++)
                            {
                                IwFace listFace2Item = listFace2[i];
                                listFace2Item.GetFaceuses(out IwFaceuse pUpwardFaceuse, out IwFaceuse pDownwardFaceuse);
                                pUpwardFaceuse.GetLoopuses(listLoopUse2);
                                if (listLoopUse2[0].Orientation != IwOrientationType.SameOrientation)
                                {
                                    IwAssert.Fails();
                                }
                                for (int j = 1; j < listLoopUse2.Count; ++j)
                                {
                                    if (listLoopUse2[j].Orientation != IwOrientationType.OppositeOrientation)
                                    {
                                        IwAssert.Fails();
                                    }
                                }
                                pDownwardFaceuse.GetLoopuses(listLoopUse2);
                                if (listLoopUse2[0].Orientation != IwOrientationType.SameOrientation)
                                {
                                    IwAssert.Fails();
                                }
                                for (int j = 1; j < listLoopUse2.Count; ++j)
                                {
                                    if (listLoopUse2[j].Orientation != IwOrientationType.OppositeOrientation)
                                    {
                                        IwAssert.Fails();
                                    }
                                }
                                List<IwLoop> listLoop2 = new List<IwLoop>();
                                listFace2Item.GetLoops(listLoop2);
                                // Each loop's upward and downward loopuses must belong to the
                                // face's upward and downward faceuses, which ties the loop side of
                                // the structure to the faceuse side checked just above.
                                for (int j = 0; j < listLoop2.Count; j++)
                                {
                                    IwLoop listLoop2Item = listLoop2[j];
                                    listLoop2Item.GetLoopuses(out IwLoopuse pUpwardLoopuse, out IwLoopuse pDownwardLoopuse);
                                    if (pUpwardLoopuse.Faceuse != pUpwardFaceuse
                                    || pDownwardLoopuse.Faceuse != pDownwardFaceuse)
                                    {
                                        IwAssert.Fails();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }



        //
        //
        //  iwBrep::ValidateCounts()
        //
        public bool ValidateCounts(int lFaces, int lEdges, int lVertices,
           int lWireEdges, int lLaminaEdges, int lManifoldEdges, int lRegions, int lShells)
        {
            // Compares the brep with expected counts of faces, edges, vertices, wire, lamina and
            // manifold edges, regions and shells. Each mismatch is reported, and the method
            // returns false at the first one in that order; true means all eight counts agree.
            List<IwFace> listFaces = new List<IwFace>();
            List<IwEdge> listEdges = new List<IwEdge>();
            List<IwVertex> listVertices = new List<IwVertex>();
            GetFaces(listFaces);
            GetEdges(listEdges);
            GetVertices(listVertices);


            int actualWires = 0;
            int actualLaminas = 0;
            int actualManifolds = 0;
            // The three edge tests are independent, so an edge that passes more than one of them
            // adds to each of those counts; ToString instead places each edge in a single class.
            for (int i = 0; i < listEdges.Count; ++i)
            {
                IwEdge pEdge = listEdges[i];
                if (pEdge.IsWire())
                {
                    actualWires++;
                }
                if (pEdge.IsLamina())
                {
                    actualLaminas++;
                }
                if (pEdge.IsManifold())
                {
                    actualManifolds++;
                }
            }

            // Shells are counted by enumerating every region, so the expected shell count is a
            // total over all regions.
            List<IwRegion> listRegions = GetRegions();
            int actualShells = 0;

            foreach (IwRegion pRegion in listRegions)
            {
                actualShells += pRegion.EnumerateShells().Count();
            }

            if (lFaces != listFaces.Count)
            {
                IwAssert.Fails();
                return false;
            }
            if (lEdges != listEdges.Count)
            {
                IwAssert.Fails();
                return false;
            }

            if (lVertices != listVertices.Count)
            {
                IwAssert.Fails();
                return false;
            }

            if (lWireEdges != actualWires)
            {
                IwAssert.Fails();
                return false;
            }
            if (lLaminaEdges != actualLaminas)
            {
                IwAssert.Fails();
                return false;
            }
            if (lManifoldEdges != actualManifolds)
            {
                IwAssert.Fails();
                return false;
            }
            if (lRegions != listRegions.Count)
            {
                IwAssert.Fails();
                return false;
            }
            if (lShells != actualShells)
            {
                IwAssert.Fails();
                return false;
            }
            return true;
        }

        //
        //
        //  iwBrep::ValidateAndUpdateTolerances()
        //

        /// Checks topologic tolerances based upon geometry. If the BRep tolerance values are not large enough they will be adjusted
        /// based upon the geometry. Note that if the BRep tolerance was precisely met the act of modifying geometry can cause geometry to be outside
        /// tolerance. Adjusting the tolerances up by a small percentage(such as 1.125) fixes that problem.
        /// Normally the routine doesn't modify geometry, but if UV curves are budged, and bKeepUVCurves is true, the UV curves that are bumped outside
        /// of tolerance are updated.
        ///
        /// <param name="bValidateOnly"> 
        /// If True, only returns whether tolerances are violated and the maximum gaps.
        /// </param>
        /// <param name="bKeepUVCurves"> 
        /// If True, also edits and updates UV curves which are out of the boundaries required by the 3D edges.
        /// </param>
        /// <param name="dOptNewBrepTolerance"> 
        /// If not null, then tolerances are first set equal to this value, then checked.
        /// </param>
        /// 
        /// <param name="rbTolerancesViolatedOrUpdated"> 
        /// Returns true if tolerances were violated(in which case not edited if bValidateOnly==true, 
        /// or were updated if bValidateOnly==false).
        /// </param>
        /// <param name="rdMaxEdgeGap"> 
        /// Returns maximum gap between an edge trim curve and its edge.
        /// </param>
        /// <param name="rdMaxVertexGap"> 
        /// Returns maximum gap between a vertex and its edge use.
        /// </param>
        public void ValidateAndUpdateTolerances(bool bValidateOnly, bool bKeepUVCurves, double? dOptNewBrepTolerance,
            out bool rbTolerancesViolatedOrUpdated, out double rdMaxEdgeGap, out double rdMaxVertexGap,
            ParallelOptions? optParallelOptions = null)
        {
            // The outputs start at no violation and zero gaps, so a brep with no faces reports
            // false and 0 for both gaps.
            rbTolerancesViolatedOrUpdated = false;
            rdMaxEdgeGap = 0;
            rdMaxVertexGap = 0;

            // A given new tolerance goes to the brep first, to each face as it is visited, and to
            // each vertex and edge on its first visit, so later comparisons measure against it.
            if (dOptNewBrepTolerance != null)
            {
                SetTolerance(dOptNewBrepTolerance.Value, false);
            }

            List<IwFace> aFaces = new List<IwFace>();
            GetFaces(aFaces);

            // The bounding-box diagonal sets the upper limits for raised edge tolerances and
            // stored trim curves below; when there is no box, the diagonal is taken as 1.0.
            IwExtent3d? optBrepBB = CalculateBoundingBox(false);

            double dBBDiag = optBrepBB == null ? 1.0 : optBrepBB.Value.DiagonalVector.Length();

            List<IwEdgeuse> listEdgeuses = new List<IwEdgeuse>();

            // An edgeuse and its mate are both recorded when the first of them is met, so each
            // mate pair is measured once even if it turns up again on another face.
            ConcurrentDictionary<IwEdgeuse, int> seenEdgeUses = new();

            // Vertices and edges are reset to the new tolerance only on their first visit.
            HashSet<IwVertex> resetVertices = new HashSet<IwVertex>();
            HashSet<IwEdge> resetEdges = new HashSet<IwEdge>();

            double dFaceMax = 0;
            double dEdgeMax = 0;
            double dVertMax = 0;

            bool tolerancesViolated = false;

            for (int i = 0; i < aFaces.Count; i++)
            {
                IwFace pFace = aFaces[i];

                if (dOptNewBrepTolerance != null)
                {
                    pFace.Tolerance = dOptNewBrepTolerance.Value;
                }

                // Only the upward faceuse of each face supplies edgeuses to this pass.
                pFace.UpwardFaceuse.GetEdgeuses(listEdgeuses);

                double dFaceProbe = 0.0;

                for (int j = 0; j < listEdgeuses.Count; j++)
                {
                    IwEdgeuse pEdgeuse = listEdgeuses[j];

                    if (seenEdgeUses.ContainsKey(pEdgeuse))
                    {
                        continue;
                    }

                    IwEdgeuse pMateEdgeuse = pEdgeuse.Mate;

                    seenEdgeUses.TryAdd(pEdgeuse, 1);
                    if (!seenEdgeUses.ContainsKey(pMateEdgeuse))
                    {
                        seenEdgeUses.TryAdd(pMateEdgeuse, 1);
                    }

                    // The end of this edgeuse is compared with the start of the next edgeuse in
                    // CCW order, and the largest such gap on the face is kept in dFaceProbe.
                    IwEdgeuse pCCWEdgeuse = pEdgeuse.CCWEdgeuse;

                    IwVector3d edgeUseHead;
                    bool success1 = pEdgeuse.NormalizedEvaluate(1, true, out edgeUseHead) == IwStatus.Success;
                    IwVector3d edgeUseTail;
                    bool success2 = pCCWEdgeuse.NormalizedEvaluate(0, true, out edgeUseTail) == IwStatus.Success;

                    dFaceProbe = Math.Max(dFaceProbe,
                        edgeUseHead.DistanceBetween(edgeUseTail));

                    // Verify consistency between 2dtrim interval endpoints to 3d geometry at loop vertices

                    IwVertex? pVertex = pEdgeuse.Vertexuse.Vertex;
                    IwAssert.NotNull(pVertex);

                    if (dOptNewBrepTolerance != null && resetVertices.Add(pVertex))
                    {
                        pVertex.SetTolerance(dOptNewBrepTolerance.Value, false);
                    }

                    // The edgeuse point at parameter 0 is compared with its own vertex to give the
                    // vertex gap.
                    IwVector3d my_probe_point;
                    pEdgeuse.NormalizedEvaluate(0.0, false, out my_probe_point);
                    double dVertProbe = my_probe_point.DistanceBetween(pVertex.Point);

                    if (dVertProbe > dVertMax)
                    {
                        dVertMax = dVertProbe;
                    }

                    // A gap above a quarter of the vertex tolerance counts as a violation, and
                    // unless the call only validates, the tolerance becomes eight times the gap; a
                    // tolerance of 1e-6 with a gap of 3e-7 exceeds 2.5e-7 and becomes 2.4e-6.
                    if (dVertProbe > pVertex.Tolerance / 4.0)
                    {
                        tolerancesViolated = true;

                        if (!bValidateOnly)
                        {
                            pVertex.Tolerance = dVertProbe * 8.0;
                        }
                    }

                    // The far end, at parameter 1.0, is checked against the mate's vertex under
                    // the same quarter and eight-times rule.
                    IwVertex? pOtherVertex = pEdgeuse.Mate.Vertexuse.Vertex;
                    IwAssert.NotNull(pOtherVertex);
                    if (dOptNewBrepTolerance != null && resetVertices.Add(pOtherVertex))
                    {
                        pOtherVertex.SetTolerance(dOptNewBrepTolerance.Value, false);
                    }
                    pEdgeuse.NormalizedEvaluate(1.0, false, out my_probe_point);
                    dVertProbe = my_probe_point.DistanceBetween(pOtherVertex.Point);

                    lock (this)
                    {
                        if (dVertProbe > dVertMax)
                        {
                            dVertMax = dVertProbe;
                        }
                    }

                    if (dVertProbe > pOtherVertex.Tolerance / 4.0)
                    {
                        tolerancesViolated = true;
                        if (!bValidateOnly)
                        {
                            pOtherVertex.Tolerance = dVertProbe * 8.0;
                        }
                    }

                    IwCurve uvCurve = pEdgeuse.UVTrimCurve;

                    if (dOptNewBrepTolerance != null && resetEdges.Add(pEdgeuse.Edge))
                    {
                        pEdgeuse.Edge.SetTolerance(dOptNewBrepTolerance.Value, false);
                    }

                    // Without a trim curve, one is built so the edge can still be measured. It is
                    // stored only when bKeepUVCurves is set and four times its error is below one
                    // two-hundredth of the diagonal; with a diagonal of 100 the limit is 0.5, so
                    // errors below 0.125 are kept.
                    if (uvCurve == null)
                    {
                        double dTol;
                        pEdgeuse.CreateUVTrimCurve(out dTol, out uvCurve);
                        IwAssert.NotNull(uvCurve);

                        if (bKeepUVCurves && dTol * 4.0 < dBBDiag / 200.0)
                        {
                            pEdgeuse.SetUVTrimCurve(uvCurve, dTol);
                        }
                    }

                    IwSurface pSurf = pFace.Surface;
                    // The trim curve is placed on the face's surface so that it can be compared in
                    // 3D with the edge curve over the edge interval.
                    IwCrvOnSurf c1 = new IwCrvOnSurf(uvCurve, pSurf);
                    IwEdge pEdge = pEdgeuse.Edge;
                    IwCurve pCurve = pEdge.Curve;
                    double dOutDist;

                    // A high-accuracy distance check is done first; only if it does not come
                    // within a small fraction of the brep tolerance is the default check used.
                    bool success = false;
                    pCurve.CurveMaxDistanceBetween(pEdge.Interval, c1, c1.NaturalInterval.Min, c1.NaturalInterval.Max,
                        8, null, out dOutDist);

                    // With a brep tolerance of 1e-3, the first result is accepted when it is below
                    // 1e-6; otherwise the distance is measured again with 0 passed in place of 8.
                    if (dOutDist < pEdge.Brep.Tolerance / 1000.0)
                    {
                        success = true;
                    }

                    if (!success)
                    {
                        pCurve.CurveMaxDistanceBetween(pEdge.Interval, c1, c1.NaturalInterval.Min, c1.NaturalInterval.Max,
                            0, null, out dOutDist);
                    }
                    

                    lock (this)
                    {
                        if (dOutDist > dEdgeMax)
                        {
                            dEdgeMax = dOutDist;
                        }
                    }

                    // A gap larger than the edge tolerance is a violation. When updating, the
                    // tolerance becomes eight times the gap if that stays under one two-hundredth
                    // of the diagonal; for example, a gap of 0.01 on a diagonal of 100 gives 0.08,
                    // which is under 0.5.
                    if (dOutDist > pEdge.Tolerance)
                    {
                        tolerancesViolated = true;

                        if (!bValidateOnly)
                        {
                            if (dOutDist * 8.0 < dBBDiag / 200.0)
                            {
                                pEdge.Tolerance = dOutDist * 8.0;
                            }
                            else
                            {
                                // When eight times the gap is too large, the trim curve is rebuilt
                                // instead and its error replaces dOutDist, while the edge
                                // tolerance is left unchanged. The new curve replaces the old one
                                // only under the same size limit and when bKeepUVCurves is set;
                                // the old curve is cleared before the new one is set.
                                pEdgeuse.CreateUVTrimCurve(out dOutDist, out uvCurve);

                                if (uvCurve == null)
                                {
                                    IwAssert.Message("Unable to Fix Trim Curve in ValidateAndUpdateTolerances");
                                    // Can't do anything here... don't throw, but at least report out.
                                }
                                else if (bKeepUVCurves && dOutDist * 8.0 < dBBDiag / 200.0)
                                {
                                    pEdgeuse.SetUVTrimCurve(null, 0);
                                    pEdgeuse.SetUVTrimCurve(uvCurve, dOutDist);
                                }
                            }
                        }
                    }

                } // end loop over edgeuses

                dFaceMax = Math.Max(dFaceMax, dFaceProbe);

            } // end of loop on faces

            // Results are written once, after all faces: the largest edge to trim-curve distance
            // and the largest vertex gap.
            rbTolerancesViolatedOrUpdated = tolerancesViolated;
            rdMaxEdgeGap = dEdgeMax;
            rdMaxVertexGap = dVertMax;
        }

        /// <summary>
        /// Builds a one-line summary of the counts. Each edge is placed by the first test that
        /// holds, in the order wire, lamina, manifold, and any edge that passes none of them counts
        /// as non-manifold, so the four edge counts add up to the edge total.
        /// </summary>
        public override string ToString()
        {
            List<IwFace> listFaces = new List<IwFace>();
            List<IwEdge> listEdges = new List<IwEdge>();
            List<IwVertex> listVertices = new List<IwVertex>();
            GetFaces(listFaces);
            GetEdges(listEdges);
            GetVertices(listVertices);

            int actualWires = 0;
            int actualLaminas = 0;
            int actualManifolds = 0;
            int actualNonManifolds = 0;

            for (int i = 0; i < listEdges.Count; ++i)
            {
                IwEdge pEdge = listEdges[i];
                if (pEdge.IsWire())
                {
                    actualWires++;
                }
                else if (pEdge.IsLamina())
                {
                    actualLaminas++;
                }
                else if (pEdge.IsManifold())
                {
                    actualManifolds++;
                }
                else
                {
                    actualNonManifolds++;
                }
            }


            StringBuilder builder = new StringBuilder();
            // The output reads like "Brep : F=6, E=12, V=8  Wire=0, Lam=0, Man=12, NonMan=0
            // Reg=..., Shells=..." and ends with a newline.
            builder.AppendFormat("Brep : F={0}, E={1}, V={2} ",
                                listFaces.Count, listEdges.Count, listVertices.Count);
            builder.AppendFormat(" Wire={0}, Lam={1}, Man={2}, NonMan={3} ",
                        actualWires, actualLaminas, actualManifolds, actualNonManifolds);
            // Regions and shells are counted as in ValidateCounts, with shells summed over every
            // region.
            List<IwRegion> listRegions = GetRegions();
            int actualShells = 0;
            foreach (IwRegion pRegion in listRegions)
            {
                actualShells += pRegion.EnumerateShells().Count();
            }
            builder.AppendFormat("Reg={0}, Shells={1}\n", listRegions.Count, actualShells);
            return builder.ToString();
        }
    }
}
