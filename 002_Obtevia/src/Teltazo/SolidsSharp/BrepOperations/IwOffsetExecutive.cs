/*
 * Builds the offset of a boundary represented model in a new brep, in stages that must run in
 * order. First every face is offset through the geometry-creation object, or copied unchanged if
 * it is a shell face. Next, edges are bridged with blend faces and vertices with corner faces.
 * Last, the pieces are sewn or merged piecewise. The relation fields link original faceuses,
 * edgeuses, edges and vertices to the faces built from them; the face stage fills the edgeuse map
 * that the edge stage reads, and PiecewiseMerge reads all of them and then clears them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Performance;
using System.Threading.Tasks;

namespace Teltazo.SolidsSharp.BrepOperations
{
    // Builds offset, inset and shell models from a boundary represented model.
    public partial class IwOffsetExecutive
    {
        /// <summary>
        /// Selects operation-specific behaviour: LocalOperationOffset lets a face be built on an
        /// offset surface whose UV domain does not cover the face, and MachineOffset skips the
        /// thin-face check in BuildOffsetOfFaceuse.
        /// </summary>
        private IwOffsetOperationType m_eOffsetOperation;

        /// <summary>
        /// Also the source of the offset distance, the approximation tolerance and the tangency
        /// tolerances used throughout, and the maker of the blend surfaces between offset edgeuses.
        /// </summary>
        private IwOffsetGeometryCreation m_rGeometryCreation;//Creates the offset surfaces and curves

        /// <summary>
        /// Read while offsetting; RemoveExcessFaces switches its editing off around a point solve
        /// and back on afterwards.
        /// </summary>
        private IwBrep m_pOriginalBrep = null;              //The working model for the executive
        /// <summary>
        /// Created new at the start of each solid or extended offset. Paths that hand it to the
        /// caller set this field to null, so GetOffsetBrep returns null afterwards.
        /// </summary>
        private IwBrep m_pOffsetBrep = null;
        /// <summary>
        /// When set, each offset starts from the opposite faceuse, so the offset goes to the other
        /// side of every face; the static entry points set it for a negative distance.
        /// </summary>
        private bool m_bInset = false;
        /// <summary>
        /// Faces in this list are copied into the result without offset. The constructor replaces
        /// the initial list with null, and null means that every face is offset.
        /// </summary>
        private List<IwFace> m_pShellFaces = new List<IwFace>();
        /// <summary>
        /// When true, DoSolidOffset hands the whole job to DoExtendedOffset.
        /// </summary>
        private bool m_bExtendConvexEdges = false;
        private bool m_bMergeResults = false;               //Signals to try to merge as many faces as possible
        /// <summary>
        /// Read in three places: PiecewiseMerge sews into a shell instead of a solid,
        /// DoExtendedOffset builds side walls on lamina edges, and ShellBrep combines the offset
        /// with the input and sews them.
        /// </summary>
        private bool m_bCreateOffsetSolid = false;          //Signals to create an offset solid
        /// <summary>
        /// Set directly by ShellBrep. DoSolidOffset then returns right after the face stage, and
        /// BuildOffsetOfEdgeuses skips the blend when one side has no edgeuse.
        /// </summary>
        private bool m_bSurfaceOffsetOnly = false;          //Signals to create the offset surfaces without connecting them (or closing them for a solid)
        
        /// <summary>
        /// Original faceuse to the offset faces built from it; many-to-many because one faceuse can
        /// yield several faces, e.g. several offset surfaces or faces split at self-intersections.
        /// </summary>
        private IwRelation<IwFaceuse, IwFace> m_vFUToF = new IwRelation<IwFaceuse, IwFace>(IwRelationCardinalityType.ManyToMany);
        /// <summary>
        /// Original edgeuse to matching edgeuses of the offset brep, filled by MapEdgeuses. One
        /// original edgeuse may map to several pieces, which SyncronizeOffsetEdgeuses aligns with
        /// the pieces on the radial side.
        /// </summary>
        private IwRelation<IwEdgeuse, IwEdgeuse> m_vEUToEU = new IwRelation<IwEdgeuse, IwEdgeuse>(IwRelationCardinalityType.ManyToMany);
        /// <summary>
        /// Original edge to the blend and gap-filling faces built along it; PiecewiseMerge uses
        /// this to relate each offset face to the blends at its original edges.
        /// </summary>
        private IwRelation<IwEdge, IwFace> m_vEToF = new IwRelation<IwEdge, IwFace>(IwRelationCardinalityType.ManyToMany);
        /// <summary>
        /// Original vertex to its corner blend face, read with GetSecond during the merge.
        /// </summary>
        private IwRelation<IwVertex, IwFace> m_vVToF = new IwRelation<IwVertex, IwFace>(IwRelationCardinalityType.ManyToMany);

        /// <summary>
        /// Gap-filling face to the faces that hold the edgeuses it was blended between, so the
        /// merge also relates those surfaces.
        /// </summary>
        private IwRelation<IwFace, IwFace> m_vBlendToFaces = new IwRelation<IwFace, IwFace>(IwRelationCardinalityType.ManyToMany);

        /// <summary>
        /// Cache of base surface to extended surface, so each surface is extended at most once per
        /// executive; it is never cleared.
        /// </summary>
        private Dictionary<IwSurface, IwSurface> m_vSurfExtSurf = new Dictionary<IwSurface, IwSurface>();

        public IwOffsetExecutive(IwOffsetOperationType eOperationType,
                                 IwOffsetGeometryCreation rGeometryCreation,
                                 IwBrep pOriginalBrep)
        {
            // Only the operation type, geometry creation and input brep come from the caller; the
            // other flags start false and are changed through the setters before an offset is run.
            m_rGeometryCreation = rGeometryCreation;

            m_eOffsetOperation = eOperationType;

            m_pOriginalBrep = pOriginalBrep;

            m_bInset = false;

            m_pShellFaces = null;

            m_bExtendConvexEdges = false;
            m_bCreateOffsetSolid = false;
            m_bMergeResults = false;
        }

        public void SetOffsetOperation(IwOffsetOperationType eOpType)
        {
            m_eOffsetOperation = eOpType;
        }

        /// <summary>
        /// A very limited method to boundary represent an offset to a free edge, i.e. an edge with only one attached face, preferably by simple extrusion in a direction normal to (the surface of) the face
        /// </summary>
        public void BuildSideWallOfEdgeuse(IwEdgeuse pEdgeuse)
        {
            // GetOffsetEdgeuse returns null unless the edgeuse maps to exactly one offset edgeuse,
            // so this assert rejects unmapped or split edges.
            IwEdgeuse pOffsetEU = GetOffsetEdgeuse(pEdgeuse);
            IwAssert.NotNull(pOffsetEU);

            IwSurface pSideWallSurface;
            // The side wall is an edge-to-edge blend from the original edgeuse to its offset
            // edgeuse, approximated to the offset brep tolerance and checked against the tangency
            // angle.
            IwEdgeEdgeBlend rEEBlend = new IwEdgeEdgeBlend();
            rEEBlend.m_lBlendType = 1;
            rEEBlend.m_dApproximationTol = m_pOffsetBrep.Tolerance;
            rEEBlend.m_dAngleTol = TangencyTolDegrees;
            m_pOffsetBrep.CreateEdgeEdgeBlend(rEEBlend, pEdgeuse, pOffsetEU, out pSideWallSurface);
            IwAssert.NotNull(pSideWallSurface);
            IwFace pOutFace;
            // The wall becomes an untrimmed face spanning its surface's full natural domain; it is
            // joined to its neighbours later by sewing or merging.
            m_pOffsetBrep.CreateFaceFromSurface(pSideWallSurface,
                                                pSideWallSurface.NaturalUVDomain,
                                                out pOutFace);
        }

        public double TangencyTolDegrees
        {
            get
            {
                return m_rGeometryCreation.GetTangencyTolDegrees();
            }
        }

        public bool InsetFlag
        {
            set
            {
                m_bInset = value;
            }
        }

        public void SetExtendConvexEdges(bool bExtendConvexEdges)
        {
            m_bExtendConvexEdges = bExtendConvexEdges;
        }

        public bool CreateOffsetSolidFlag
        {
            set
            {
                m_bCreateOffsetSolid = value;
            }
        }

        public bool ExtendConvexEdgesFlag
        {
            get
            {
                return m_bExtendConvexEdges;
            }
        }

        public bool MergeResultsFlag
        {
            set
            {
                m_bMergeResults = value;
            }
        }

        /// <summary>
        /// Returns a copy of pBase grown on all sides by five times the offset distance, and its UV
        /// domain, e.g. offset 2 extends by 10. Results are cached per base surface.
        /// </summary>
        public void GetCreateExtendedSurface(IwSurface pBase, ref IwExtent2d rUVDomainOfOffset,
                                             out IwSurface rpExtSurface)
        {
            rpExtSurface = null;

            IwAssert.NotNull(pBase);

            double dExtOffset = m_rGeometryCreation.GetOffsetDistance() * 5.0;

            IwSurface? pTemp = null;

            // Try the cache first
            if (m_vSurfExtSurf.ContainsKey(pBase))
            {
                pTemp = m_vSurfExtSurf[pBase];
            }

            // A cache hit returns the stored surface and its domain at once, skipping the
            // extension and the caching below.
            if (pTemp != null)
            {
                rpExtSurface = pTemp;
                rUVDomainOfOffset = pTemp.NaturalUVDomain;
                return;
            }

            IwBSplineSurface? pSpline = pBase.GetSplineRepresentation();
            if (pSpline != null)
            {
                // Surfaces with a B-spline form are extended as splines, asking for
                // curvature-continuous (G1 and G2) joins to the original patch.
                IwBSplineSurface pExtSurface = pSpline.CreateExtendedSurface(dExtOffset, IwContinuityType.GeometricContinuity1And2);
                IwAssert.NotNull(pExtSurface);

                rUVDomainOfOffset = pExtSurface.NaturalUVDomain;
                rpExtSurface = pExtSurface;
            }
            else if (pBase is IwOffsetSurface pOffsetSurface)
            {
                IwSurface? pCopy = null;

                // The copy is extended rather than the cached original offset surface;
                // pOffsetSurface is reassigned to that copy inside the edit scope.
                pOffsetSurface.Copy(out pCopy);
                IwAssert.NotNull(pCopy);

                using (IwAObject.EditScoper SCOPED_EDIT = new IwAObject.EditScoper(pOffsetSurface, false))
                {
                    pOffsetSurface = (IwOffsetSurface)(pCopy);
                    pOffsetSurface.SetAllowExtension(true);

                    //we have to extend the offset surface, not the base
                    IwExtent2d rUVDomain = pOffsetSurface.NaturalUVDomain;
                    IwVector3d rDUV;
                    IwVector3d rDU, rDV;
                    pOffsetSurface.Evaluate1stDerivatives(rUVDomain.Min, true, true, out rDUV, out rDU, out rDV);
                    // Converts the 3D extension length to parameter steps by dividing by the
                    // tangent lengths at the domain corner, e.g. |dS/du| = 4 and an extension of
                    // 10 move u by 2.5.
                    IwVector2d rExtVectMin = new IwVector2d(dExtOffset / rDU.Length(), dExtOffset / rDV.Length());
                    IwVector2d rEvalPt1 = rUVDomain.Min - rExtVectMin;
                    pOffsetSurface.Evaluate1stDerivatives(rUVDomain.Max, true, true, out rDUV, out rDU, out rDV);
                    IwVector2d rExtVectMax = new IwVector2d(dExtOffset / rDU.Length(), dExtOffset / rDV.Length());
                    IwVector2d rEvalPt2 = rUVDomain.Max + rExtVectMax;
                    // Evaluates the extended copy at both points beyond its old domain; the
                    // natural domain is read only after these evaluations.
                    pOffsetSurface.EvaluatePoint(rEvalPt1, out rDUV);
                    pOffsetSurface.EvaluatePoint(rEvalPt2, out rDUV);//help the existing solution stick

                    rUVDomainOfOffset = pOffsetSurface.NaturalUVDomain;
                    rpExtSurface = pOffsetSurface;
                }
            }
            else
            {
                // Surface types with neither a spline form nor an offset form are not supported.
                IwAssert.Fails();
            }

            // Cache it
            m_vSurfExtSurf.Add(pBase, rpExtSurface);
        }

        // Performs an offset on the model. Expects that the model is the model
        // used in the constructor.
        public virtual void DoSolidOffset(out IwBrep rpResult,
                                          bool bSkipSewMerge)
        {
            // check to see if we must do an extended offset
            if (m_bExtendConvexEdges)
            {
                // The extended offset builds its own result, so nothing below runs in that case.
                DoExtendedOffset(out rpResult);
                return;
            }

            IwAssert.NotNull(m_pOriginalBrep);

            // Initialize the resulting brep
            m_pOffsetBrep = new IwBrep();
            // The result's tolerance comes from the approximation tolerance of the geometry
            // creation, not from the input brep.
            m_pOffsetBrep.SetTolerance(m_rGeometryCreation.GetApproximationTol(), false);
            m_pOffsetBrep.MakeComposites = true; //Composite topolgy will be made later.
            m_pOffsetBrep.EditingEnabled = true;

            List<IwFace> rFaces = new List<IwFace>();
            m_pOriginalBrep.GetFaces(rFaces);

            List<IwSurface> rSurfaces = new List<IwSurface>();

            IwSSIData rSelfIntersections = new IwSSIData();
            List<IwCurve> rCurves = new List<IwCurve>();
            List<IwCurve> rUVCurves = new List<IwCurve>();
            List<IwOrientationType> rOrientations = new List<IwOrientationType>();
            List<IwVector3d> rStitches = new List<IwVector3d>();
            List<int> rCurveCounts = new List<int>();

            // Loop through the faces of the model
            for (int i = 0; i < rFaces.Count; i++)
            {
                IwFace pFace = rFaces[i];
                
                // Shell faces keep their original surface and trims: their boundary curves are
                // rebuilt on a copy of the surface, in the same UV domain as the original face.
                if( m_pShellFaces != null && m_pShellFaces.Contains( pFace ) )
                {
                    // we dont want to offset this face - merely copy it

                    pFace.CreateCurvesFromFace(IwOrientationType.SameOrientation,
                                               rCurveCounts,
                                               rCurves,
                                               rUVCurves,
                                               rOrientations,
                                               rStitches);

                    IwSurface pOrigSurface = pFace.Surface;

                    IwAssert.NotNull(pOrigSurface);

                    IwRegion pOutRegion;
                    IwShell pOutShell;
                    IwFace pOutFace;

                    IwSurface pCopyOfSurface;

                    pOrigSurface.CopyAndAddAnalytics(out pCopyOfSurface);

                    m_pOffsetBrep.MakeFaceWithCurves(m_pOffsetBrep.InfiniteRegion, rCurveCounts, rCurves,
                                                     rUVCurves, rOrientations, rStitches,
                                                     pCopyOfSurface, pFace.UVDomain,
                                                     IwOrientationType.SameOrientation,
                                                     out pOutRegion, out pOutShell, out pOutFace);


                    // The faceuse recorded for the copy is the upward one, or its other side when
                    // the upward shell's region is not void; relating it lets edge and merge
                    // stages find this face.
                    IwFaceuse pFaceuse = pFace.UpwardFaceuse;

                    if (!pFaceuse.Shell.Region.IsVoidRegion)
                    {
                        pFaceuse = pFaceuse.OtherFaceuse;
                    }

                    m_vFUToF.RelatePair(pFaceuse, pOutFace);
                    MapEdgeuses(pFaceuse, pOutFace);
                }
                else
                {
                    // start in the upward orientation
                    IwFaceuse pFaceuse = pFace.UpwardFaceuse;
                    // Offsets start from the faceuse whose shell lies in the infinite region, i.e.
                    // the outside of the model; an inset flips to the inner side.
                    if (pFaceuse.Shell.Region != m_pOriginalBrep.InfiniteRegion)
                    {
                        pFaceuse = pFaceuse.OtherFaceuse;
                    }
                    if (m_bInset)
                    {
                        pFaceuse = pFaceuse.OtherFaceuse;
                    }

                    // check self-intersections
                    m_rGeometryCreation.FaceuseOffset(pFaceuse, true, rSurfaces, rSelfIntersections);
                    BuildOffsetOfFaceuse(pFaceuse, rSurfaces, rSelfIntersections);
                }
            }

            // Trims surfaces of the offset brep to their faces before edges are processed.
            m_pOffsetBrep.ShrinkGeometry((List<IwFace>)null);

            if (m_bSurfaceOffsetOnly)
            {
                // Surface-only mode returns the unconnected offset faces; the executive no longer
                // holds the brep afterwards.
                rpResult = m_pOffsetBrep;
                m_pOffsetBrep = null;
                return;
            }

            List<IwEdgeuse> rFeatureEUs = new List<IwEdgeuse>();
            List<IwEdgeuse> rEdgeuses = new List<IwEdgeuse>(65);
            List<IwEdgeuse> rOffsetEdgeuses = new List<IwEdgeuse>(65);

            List<IwEdge> rEdges = new List<IwEdge>(256);
            m_pOriginalBrep.GetEdges(rEdges);

            // Collects every original edgeuse that MapEdgeuses linked to at least one offset
            // edgeuse; edgeuses with no offset piece get no blend.
            for (int i = 0; i < rEdges.Count; i++)
            {
                rEdges[i].GetEdgeuses(rEdgeuses);
                for (int j = 0; j < rEdgeuses.Count; j++)
                {
                    IwEdgeuse pEdgeuse = rEdgeuses[j];
                    m_vEUToEU.GetSeconds(pEdgeuse, rOffsetEdgeuses);
                    if (rOffsetEdgeuses.Count > 0)
                        rFeatureEUs.Add(pEdgeuse);
                }
            }

            // The blended edges come first and the mated ones last: the edgeuses offset are convex
            // at the blended edges (the convex edges outwards, the concave ones inwards). Mating
            // moves the vertices at the ends of a mated edge along the blended edges there and cuts
            // those offset edges back, but the blends run their full length (they cut each other,
            // or the faces mated at the corner, in the merge).
            rFeatureEUs = rFeatureEUs.OrderBy(e => !e.IsConvexRadialSector(3, false)).ToList();

            // Starts a new marking pass, so marks left by earlier passes do not count as handled.
            IwTopology.NewMark();

            for (int i = 0; i < rFeatureEUs.Count; i++)
            {
                IwEdgeuse e1 = rFeatureEUs[i];
                e1.Mark();
                IwEdgeuse pOther = e1.Radial;
                // A marked radial means this pair was handled from the other side; each pair of
                // edgeuses is blended once.
                if (!pOther.IsMarked())
                {
                    // Both sides on the same face (a seam) get no blend; marking the other side
                    // keeps it from being visited again.
                    if (e1.Face == pOther.Face)
                    {
                        pOther.Mark();
                        continue;
                    }

                    // When the radial has no offset piece but its mate does, the mate is used
                    // instead so the blend joins two mapped edgeuses.
                    if (rFeatureEUs.Contains(pOther.Mate) && !rFeatureEUs.Contains(pOther))
                    {
                        pOther = pOther.Mate;
                        if (pOther.IsMarked())
                            continue;
                    }

                    BuildOffsetOfEdgeuses(e1, pOther);
                }
            }

            // build corners
            List<IwVertex> rVertices = new List<IwVertex>();
            m_pOriginalBrep.GetVertices(rVertices);

            // Each vertex may give a corner face; it is trimmed by one loop of the returned
            // curves, or left untrimmed if there are none, and recorded for the merge.
            for (int i = 0; i < rVertices.Count; i++)
            {
                IwSurface pBlendSurface;
                BuildOffsetOfVertex(rVertices[i], rCurves, rOrientations, out pBlendSurface);

                if (pBlendSurface != null) //the vertex is convex  or may not have an offset blend
                {
                    IwFace pOutFace;
                    if (rCurves.Count > 0)
                    {
                        rCurveCounts.Clear();
                        rCurveCounts.Add(rCurves.Count);
                        IwRegion pOutRegion;
                        IwShell pOutShell;
                        m_pOffsetBrep.MakeFaceWithCurves(m_pOffsetBrep.InfiniteRegion, rCurveCounts,
                                                         rCurves, null, rOrientations,
                                                         rStitches, pBlendSurface,
                                                         pBlendSurface.NaturalUVDomain,
                                                         IwOrientationType.SameOrientation, out pOutRegion,
                                                         out pOutShell, out pOutFace);
                    }
                    else
                        m_pOffsetBrep.CreateFaceFromSurface(pBlendSurface, pBlendSurface.NaturalUVDomain, out pOutFace);

                    m_vVToF.RelatePair(rVertices[i], pOutFace);
                }
            }

            // Returns the offset pieces unmerged; the relation maps stay filled and the executive
            // still holds the brep.
            if (bSkipSewMerge)
            {
                rpResult = m_pOffsetBrep;
                return;
            }

            IwBrep? pEvenOffsetBrep;
            PiecewiseMerge(out pEvenOffsetBrep);

            // even if the original was not closed, try to make the result one
            ParallelOptions rParallelOptions = new ParallelOptions()
            {
                MaxDegreeOfParallelism = Environment.ProcessorCount,
            };

            bool bSuccess;
            int nInvalidFaceCount;
            double dMaxDeviation, dMaxEdgeLength;
            // Sewing runs on all processors; its success and deviation outputs are not checked
            // here.
            IwSew.SewIntoSolid(pEvenOffsetBrep, rParallelOptions, out bSuccess, out nInvalidFaceCount, out dMaxDeviation, out dMaxEdgeLength);

            MakeMaterialManifold(pEvenOffsetBrep);

            rpResult = pEvenOffsetBrep;
        }

        // Keeps only the faces between material and void. MakeManifold is only tried when the
        // input was a manifold solid. Failures are swallowed, so the result is returned anyway.
        void MakeMaterialManifold(IwBrep pEvenOffsetBrep)
        {
            // The clean-up runs only for a manifold solid input; otherwise the merged brep is
            // returned as is.
            if (m_pOriginalBrep.IsManifoldSolid())
            {
                try
                {
                    // Material regions are those neither marked void nor infinite; these are
                    // passed to MakeManifold as the solids to keep.
                    List<IwRegion> rSolids = pEvenOffsetBrep.GetRegions().Where(r => !r.IsVoidRegion && r != pEvenOffsetBrep.InfiniteRegion).ToList();
                    pEvenOffsetBrep.MakeManifold(rSolids, false);
                    foreach (IwRegion pReg in pEvenOffsetBrep.GetRegions())
                    {
                        // The regions kept as solids are material. Every other region, the
                        // infinite one and any cavity, is void.
                        pReg.IsVoidRegion = !rSolids.Contains(pReg);
                    }
                }
                catch
                {
                }
            }
        }

        // Do an extended offset. Call this instead of DoSolidOffset, if you already know.
        public void DoExtendedOffset(out IwBrep rpResult)
        {
            // The result stays null unless the run gets to the end.
            rpResult = null;

            IwAssert.NotNull(m_pOriginalBrep);

            // Initialize the resulting brep
            m_pOffsetBrep = new IwBrep();
            m_pOffsetBrep.SetTolerance(m_rGeometryCreation.GetApproximationTol(), false);
            m_pOffsetBrep.MakeComposites = true; //Composite topolgy will be made later.
            m_pOffsetBrep.EditingEnabled = true;

            List<IwFace> rFaces = new List<IwFace>();
            m_pOriginalBrep.GetFaces(rFaces);

            List<IwSurface> rSurfaces = new List<IwSurface>();

            # region primary face offset

            IwSSIData rSelfIntersections = new IwSSIData();
            List<IwCurve> rCurves = new List<IwCurve>();
            List<IwCurve> rUVCurves = new List<IwCurve>();
            List<IwOrientationType> rOrientations = new List<IwOrientationType>();
            List<IwVector3d> rStitches = new List<IwVector3d>();
            List<int> rCurveCounts = new List<int>();

            // Loop through the faces of the model
            for (int i = 0; i < rFaces.Count; i++)
            {
                IwFace pFace = rFaces[i];

                // Shell faces are copied as in DoSolidOffset, but the recorded faceuse is picked
                // by the infinite region and flipped for an inset, like the offset faces.
                if (m_pShellFaces != null && m_pShellFaces.Contains(pFace))
                {
                    // we dont want to offset this face - merely copy it
                    pFace.CreateCurvesFromFace(IwOrientationType.SameOrientation,
                                               rCurveCounts,
                                               rCurves,
                                               rUVCurves,
                                               rOrientations,
                                               rStitches);

                    IwSurface pOrigSurface = pFace.Surface;

                    IwAssert.NotNull(pOrigSurface);

                    IwRegion pOutRegion;
                    IwShell pOutShell;
                    IwFace pOutFace;

                    IwSurface pCopyOfSurface;

                    pOrigSurface.CopyAndAddAnalytics(out pCopyOfSurface);

                    m_pOffsetBrep.MakeFaceWithCurves(m_pOffsetBrep.InfiniteRegion, rCurveCounts, rCurves,
                                                     rUVCurves, rOrientations, rStitches,
                                                     pCopyOfSurface, pFace.UVDomain,
                                                     IwOrientationType.SameOrientation,
                                                     out pOutRegion, out pOutShell, out pOutFace);


                    IwFaceuse pFaceuse = pFace.UpwardFaceuse;

                    if (pFaceuse.Shell.Region != m_pOriginalBrep.InfiniteRegion)
                    {
                        pFaceuse = pFaceuse.OtherFaceuse;
                    }
                    if (m_bInset)
                    {
                        pFaceuse = pFaceuse.OtherFaceuse;
                    }

                    m_vFUToF.RelatePair(pFaceuse, pOutFace);
                    MapEdgeuses(pFaceuse, pOutFace);
                }
                else
                {
                    // start in the upward orientation
                    IwFaceuse pFaceuse = pFace.UpwardFaceuse;

                    // an assumption of this class: we are using an outside-in model - i.e. the infinite region exists in the upward orientation
                    if (!pFaceuse.Shell.Region.IsVoidRegion)
                    {
                        pFaceuse = pFaceuse.OtherFaceuse;
                    }

                    if (m_bInset)
                    {
                        pFaceuse = pFaceuse.OtherFaceuse;
                    }

                    // check self-intersections
                    m_rGeometryCreation.FaceuseOffset(pFaceuse, true, rSurfaces, rSelfIntersections);

                    // A non-shell face must give at least one offset surface.
                    if (rSurfaces.Count == 0)
                    {
                        IwAssert.Fails();
                    }

                    int nSCurveCount = rSelfIntersections.m_v3DCurves.Count;
                    // With merging on, any self-intersection curve is rejected; with convex edge
                    // extension, which is set whenever this method runs from DoSolidOffset, more
                    // than five are.
                    if ((m_bMergeResults && nSCurveCount > 0)
                        || (m_bExtendConvexEdges && nSCurveCount > 5))
                    {
                        IwAssert.Fails();
                    }

                    BuildOffsetOfFaceuse(pFaceuse, rSurfaces, rSelfIntersections);
                }
            }
            #endregion

            //second run through: build fillets and other stuff that needs the full boundary repr of its neighbours
            #region secondary face offset
            for (int i = 0; i < rFaces.Count; i++)
            {
                IwFace pFace = rFaces[i];

                if (m_pShellFaces == null || !m_pShellFaces.Contains(pFace))
                {
                    // start in the upward orientation
                    IwFaceuse pFaceuse = pFace.UpwardFaceuse;

                    // an assumption of this class: we are using an outside-in model - i.e. the infinite region exists in the upward orientation
                    if (!pFaceuse.Shell.Region.IsVoidRegion)
                    {
                        pFaceuse = pFaceuse.OtherFaceuse;
                    }

                    if (m_bInset)
                    {
                        pFaceuse = pFaceuse.OtherFaceuse;
                    }

                    BuildFilletOffsetsOfFaceuse(pFaceuse);
                }
            }

            #endregion

            #region topological link-up of the offset surfaces

            List<IwEdgeuse> rFeatureEUs = new List<IwEdgeuse>();
            // Here the feature edgeuses are all originals mapped by MapEdgeuses, not gathered by
            // walking the input's edges.
            m_vEUToEU.GetAllFirsts(rFeatureEUs);

            IwTopology.NewMark();

            double dTanTol = TangencyTolDegrees;

            // if the brep turned out to completely flat then we don't want to 
            // extend any edges, because that could create zero length edges -
            // a big problem
            bool bTestForFlatness = false;
            // Looks for one non-lamina edgeuse that is not tangent. If all are lamina or tangent,
            // edge blends and the surface extension below are skipped entirely.
            for (int i = 0; i < rFeatureEUs.Count; i++)
            {
                IwEdgeuse e1 = rFeatureEUs[i];
                if (!e1.Edge.IsLamina() && !e1.IsTangentSector(dTanTol))
                {
                    bTestForFlatness = true;
                    break;
                }
            }

            // special case: extend convex edge of max angle 180 degrees a bit
            if (bTestForFlatness && ExtendConvexEdgesFlag)
            {
                // Tangent non-lamina pairs are blended first; both edgeuses and their mates are
                // marked, so the general loop below does not blend them again.
                for (int i = 0; i < rFeatureEUs.Count; i++)
                {
                    IwEdgeuse e1 = rFeatureEUs[i];
                    IwEdgeuse pOther = e1.Radial;

                    if (!pOther.IsMarked())
                    {
                        if (rFeatureEUs.Contains(pOther.Mate) && !rFeatureEUs.Contains(pOther))
                        {
                            pOther = pOther.Mate;
                            if (pOther.IsMarked())
                                continue;
                        }

                        if (!e1.Edge.IsLamina() && e1.IsTangentSector(dTanTol))
                        {
                            BuildOffsetOfEdgeuses(e1, pOther);
                            pOther.Mark();
                            pOther.Mate.Mark();
                            e1.Mark();
                            e1.Mate.Mark();
                        }
                    }
                }
            }

            // General blend pass, like DoSolidOffset but without the seam check; lamina edges get
            // a one-sided blend because BuildOffsetOfEdgeuses drops their radial.
            for (int i = 0; i < rFeatureEUs.Count; i++)
            {
                if (!bTestForFlatness) break;

                IwEdgeuse e1 = rFeatureEUs[i];
                e1.Mark();
                IwEdgeuse pOther = e1.Radial;

                if (!pOther.IsMarked())
                {
                    if (!e1.Edge.IsLamina() && rFeatureEUs.Contains(pOther.Mate) && !rFeatureEUs.Contains(pOther))
                    {
                        pOther = pOther.Mate;
                        if (pOther.IsMarked())
                            continue;
                    }
                    BuildOffsetOfEdgeuses(e1, pOther);
                }
            }

            #endregion

            if (m_bCreateOffsetSolid)
            {
                // build the side walls
                for (int i = 0; i < rFeatureEUs.Count; i++)
                {
                    IwEdgeuse e1 = rFeatureEUs[i];
                    // Lamina (free) edges get a wall down to their offset edgeuse so the offset
                    // and the original can be closed into a solid.
                    if (e1.Edge.IsLamina())
                    {
                        BuildSideWallOfEdgeuse(e1);
                    }
                }
            }

            #region DO CORRECTION OF EVERYTHING TO GET SIMPLIFY EXECUTION
            //   - Filling gaps and close up the openings by extending the surfaces
            List<IwFace> rOffsetFaces = new List<IwFace>();
            m_pOffsetBrep.GetFaces(rOffsetFaces);
            // Each unmarked offset face is moved to its extended surface and its UV domain is
            // refitted to its trims. If the refitted domain still fits inside the old surface's
            // domain (to 1e-10), a copy of the old surface is put back; e.g. trims that now reach
            // past the old patch keep the extension.
            for (int i = 0; i < rOffsetFaces.Count; i++)
            {
                if (!bTestForFlatness) break;

                IwFace pSoloFace = rOffsetFaces[i];
                IwSurface pSSoloSurface = pSoloFace.Surface;
                if (!pSoloFace.IsMarked())
                {
                    pSoloFace.Mark();
                    IwSurface? pExt;
                    IwExtent2d rUVInit = new IwExtent2d();
                    GetCreateExtendedSurface(pSSoloSurface, ref rUVInit, out pExt);

                    IwSurface? pBackup;
                    pSoloFace.Surface.Copy(out pBackup);


                    pSoloFace.UVDomain = rUVInit;
                    m_pOffsetBrep.ReplaceSurface(pSoloFace, pExt,
                                                 false, null, false, false, true);

                    IwExtent2d rFixedUVDomain;
                    pSoloFace.CalculateUVDomainFromTrimCurves(out rFixedUVDomain);
                    pSoloFace.UVDomain = rFixedUVDomain;

                    IwExtent2d rSURVA = pBackup.NaturalUVDomain;
                    if (rFixedUVDomain.IsContainedBy(rSURVA, 1e-10))
                    {
                        m_pOffsetBrep.ReplaceSurface(pSoloFace, pBackup,
                                                     false, null, false, false, true);
                        pSoloFace.UVDomain = rFixedUVDomain;
                    }
                }
            }
            #endregion

            IwBrep? pEvenOffsetBrep;
            // Sews or merges the pieces; afterwards the relation maps are empty.
            PiecewiseMerge(out pEvenOffsetBrep);

            // Does nothing unless merging is on and there are no shell faces.
            RemoveExcessFaces(pEvenOffsetBrep);
            // The merge keeps faces with material on neither side, such as offset walls that
            // came out coincident. They are removed as after the rounded offset's merge.
            if (m_bMergeResults)
                MakeMaterialManifold(pEvenOffsetBrep);
            rpResult = pEvenOffsetBrep;
        }

        public void RemoveExcessFaces(IwBrep pResult)
        {
            List<IwEdge> rEdges = new List<IwEdge>();
            List<IwFace> rFacesToDelete = new List<IwFace>();
            List<IwFace> rFaces = new List<IwFace>();
            // only want to check for possibly thin walls when in self-merging mode,
            // because in the inflation/deflation mode that we use most of the time
            // we know that all resulting walls are about the correct dimension.
            if (!m_bMergeResults)
                return;

            if (m_pShellFaces != null && m_pShellFaces.Count > 0)
                return; // we have faces of the original solid that we want to preserve - even if they are short

            // any edge whose distance to the orig surface is less than this, is a minor surface that we want to delete
            double dMaxDsitForDeleting = m_rGeometryCreation.GetOffsetDistance() * .95;

            using (Obtevia.ObjectPool.CheckoutList(16, out List<IwSolution> pSolutions))
            {
                pResult.GetEdges(rEdges);
                for (int i = 0; i < rEdges.Count; i++)
                {
                    IwEdge pEdge = rEdges[i];
                    IwVector3d rMidPoint;
                    // Each edge is judged by the point at the middle of its primary edgeuse's
                    // parameter range.
                    pEdge.PrimaryEdgeuse.NormalizedEvaluate(.5, false, out rMidPoint);

                    pSolutions.Clear();
                    // Editing on the original is switched off for the distance solve and set back
                    // to true afterwards.
                    m_pOriginalBrep.EditingEnabled = false;
                    IwTopologySolver.BrepPointSolve(m_pOriginalBrep, rMidPoint,
                                                    IwSolverOperationType.Minimize,
                                                    IwSolutionRequestedType.Single,
                                                    m_pOriginalBrep.Tolerance, double.MaxValue, null,
                                                    pSolutions);
                    m_pOriginalBrep.EditingEnabled = true;
                    // Only a single closest solution below the limit counts; faces are gathered
                    // uniquely and deleted together after all edges are checked.
                    if (pSolutions.Count == 1 && pSolutions[0].m_vStart.m_dSolutionValue < dMaxDsitForDeleting)
                    {
                        pEdge.GetFaces(rFaces);

                        bool bKeep = false;
                        for (int j = 0; j < rFaces.Count; j++)
                        {
                            IwFace pFace = rFaces[j];
                            if (m_pShellFaces != null && m_pShellFaces.Contains(pFace))
                            {
                                bKeep = true;
                                break;
                            }
                        }

                        if (!bKeep)
                        {
                            for (int j = 0; j < rFaces.Count; j++)
                            {
                                IwFace pFace = rFaces[j];
                                rFacesToDelete.AddUnique(pFace);
                            }
                        }
                    }
                }

                pResult.DeleteFacesAndSurroundingWireEdgesVertices(rFacesToDelete);
            }
        }

        // Constructs the offset geometry.
        public virtual void BuildOffsetOfEdgeuses(IwEdgeuse pEdgeuse,
                                          IwEdgeuse pOtherEdgeuse)
        {
            List<IwEdgeuse> rOffsetEdgeuses = new List<IwEdgeuse>(16);
            List<IwEdgeuse> rOtherOffsetEdgeuses = new List<IwEdgeuse>(16);

            List<IwEdgeuse> rOffGapEdgeuses = new List<IwEdgeuse>(16);
            List<IwEdgeuse> rOtherOffGapEdgeuses = new List<IwEdgeuse>(16);

            List<IwCurve> rCurves = new List<IwCurve>();
            List<IwOrientationType> rOrientations = new List<IwOrientationType>();
            IwSSIData rSelfIntersections = new IwSSIData();

            List<IwFace> rConnectingFaces = new List<IwFace>();

            IwEdge pEdge = pEdgeuse.Edge;
            IwAssert.NotNull(pEdge);

            IwFace pFace = pEdgeuse.Face;
            IwFace pOtherFace = pOtherEdgeuse.Face;

            // Blends next to shell faces: with both faces shell (and no convex extension) nothing
            // is built; otherwise the blend is skipped when every face at both end vertices is a
            // shell face.
            if( m_pShellFaces != null )
            {
                if( m_pShellFaces.Contains( pFace ) )
                {
                    if (m_pShellFaces.Contains(pOtherFace) && !m_bExtendConvexEdges)
                    {
                        return;
                    }
                    else
                    {
                        IwVertex[] ppVertex = new IwVertex[2];
                        ppVertex[0] = pEdgeuse.Vertexuse.Vertex;
                        ppVertex[1] = pEdgeuse.Mate.Vertexuse.Vertex;

                        bool bSkip = true;
                        for( int i = 0; i < 2 && bSkip; i++ )
                        {
                            List<IwFace> faces = new List<IwFace>();
                            ppVertex[i].GetFaces(faces);
                            for( int j = 0; j < faces.Count; j++ )
                            {
                                if( !m_pShellFaces.Contains( faces[j] ) )
                                {
                                    bSkip = false;
                                    break;
                                }
                            }
                        }
                        if( bSkip )
                        {
                            return;
                        }
                        
                    }
                }
            }

            // Splits both sides' offset pieces to matching breaks and returns the pieces with no
            // partner in the gap lists, which are filled after the blends.
            SyncronizeOffsetEdgeuses(pEdgeuse, pOtherEdgeuse, rOffsetEdgeuses, rOtherOffsetEdgeuses, rOffGapEdgeuses,
                                     rOtherOffGapEdgeuses);
            // A lamina edge has no real second face, so its radial is dropped and the blend is
            // one-sided.
            if (pEdgeuse.Edge.IsLamina())
                pOtherEdgeuse = null;

            for (int i = 0; i < rOffsetEdgeuses.Count; i++)
            {
                IwEdgeuse pOffsetEdgeuse = rOffsetEdgeuses[i];
                IwEdgeuse pOtherOffsetEdgeuse = rOtherOffsetEdgeuses[i];
                if (pEdgeuse.Edge.IsLamina())
                {
                    pOtherOffsetEdgeuse = null;
                }

                IwSurface pBlendSurface = null;
                bool bContinue = false;
                // In surface-only mode a one-sided pair gets no blend surface and so no face.
                if (pEdgeuse == null || pOtherEdgeuse == null)
                {
                    if( m_bSurfaceOffsetOnly )
                    {
                        bContinue = true;
                    }
                }
                
                if( !bContinue )
                {
                    // Creates the blend surface between the paired offset edgeuses and may return
                    // a closed loop of trim curves for it.
                    m_rGeometryCreation.EdgeuseOffset(this,
                                                      pEdgeuse,
                                                      pOtherEdgeuse,
                                                      pOffsetEdgeuse,
                                                      pOtherOffsetEdgeuse,
                                                      out pBlendSurface,
                                                      rCurves,
                                                      rOrientations,
                                                      rSelfIntersections);
                }

                // Note: By default, CreateFaceFromSurface() does very few checks (Brep->CheckValidity()).
                if (pBlendSurface != null)
                {
                    IwFace pOffsetBlendFace;
                    // Without trim curves the blend face spans its full surface; otherwise it is
                    // trimmed by one loop of all returned curves.
                    if (rCurves.Count == 0)
                    {
                        m_pOffsetBrep.CreateFaceFromSurface(pBlendSurface, pBlendSurface.NaturalUVDomain,
                                                            out pOffsetBlendFace);
                    }
                    else
                    {
                        List<int> rCurveCounts = new List<int>();
                        rCurveCounts.Add(rCurves.Count);
                        List<IwVector3d> rStitches = new List<IwVector3d>(); //unknown stitch points...
                        IwRegion pOutRegion;
                        IwShell pOutShell;
                        m_pOffsetBrep.MakeFaceWithCurves(m_pOffsetBrep.InfiniteRegion, rCurveCounts, rCurves, null,
                                                         rOrientations, rStitches, pBlendSurface,
                                                         pBlendSurface.NaturalUVDomain,
                                                         IwOrientationType.SameOrientation, out pOutRegion,
                                                         out pOutShell, out pOffsetBlendFace);
                    }

                    #region select all the connecting faces
                    // Every face on the blend surface is recorded for this edge and offered to the
                    // gap filling as a candidate.
                    foreach (IwFace bface in IwBrep.EnumerateFacesOfSurface(pBlendSurface))
                    {
                        rConnectingFaces.Add(bface);
                        m_vEToF.RelatePair(pEdge, bface);
                    }
                    #endregion
                }
            }

            // build filler faces for the remaining gap(s)
            bool bError = false;
            // Each side's gaps are filled separately; a failure on either is caught and noted.
            try
            {
                FillGapEdgeuses(pEdge, rOffGapEdgeuses, rConnectingFaces);
            }
            catch
            {
                bError = true;
            }

            try
            {
                FillGapEdgeuses(pEdge, rOtherOffGapEdgeuses, rConnectingFaces);
            }
            catch
            {
                bError = true;
            }


            //only do something if something failed
            if (bError)
            {
                // On any gap failure a pipe of offset-distance radius is swept along the original
                // edge, guided by the first offset piece's edge when there is one.
                IwBSplineCurve pFeature = pEdge.CreateNURBSTrimmedCurve();
                IwBSplineCurve? pGuide = null;
                if (rOffsetEdgeuses[0] != null)
                {
                    pGuide = rOffsetEdgeuses[0].Edge.CreateNURBSTrimmedCurve();                    
                }

                IwPrimitiveCreation pCreator = new IwPrimitiveCreation(m_pOffsetBrep.InfiniteRegion);
                List<IwFace> outer = new List<IwFace>(), inner = new List<IwFace>(), or_inner = new List<IwFace>();

                pCreator.CreatePipeSweep(m_rGeometryCreation.GetOffsetDistance(), pFeature, pGuide,
                                         true /* enforce full offset */, m_rGeometryCreation.GetApproximationTol(),
                                         false,
                                         false,
                                         outer, inner, or_inner);
            }
        }

        public void BuildFilletOffsetsOfFaceuse(IwFaceuse pFU)
        {
            IwAssert.NotNull(pFU);

            IwFace pFace = pFU.Face;

            bool bIsSpine, bIsCutface;
            int nMaterialSide, nFilletType;
            IwSrfParamType eSurfParamType;
            List<IwBSplineCurve> filletSweeps = new List<IwBSplineCurve>();

            List<IwFace> filletCaps = new List<IwFace>();
            // Extracts fillet data of the face behind pFU using the face's own tolerance.
            pFace.ExtractFillet(pFace.Tolerance,  // tol
                2,              // may_fail
                out bIsSpine, out nMaterialSide, out nFilletType, out eSurfParamType, out bIsCutface,
                filletSweeps, filletCaps
            );
        }

        // Constructs the offset geometry.
        public void BuildOffsetOfFaceuse(IwFaceuse pFU,
                                         List<IwSurface> rSurfaces,
                                         IwSSIData rSelfIntersections)
        {
            IwAssert.NotNull(pFU);

            // No offset surface means no face and no mapping for this faceuse.
            if (rSurfaces.Count == 0)
            {
                return;
            }

            List<int> rCurveCounts = new List<int>();
            List<IwCurve> rCurves = new List<IwCurve>();
            List<IwCurve> rUVCurves = null;
            List<IwOrientationType> rOrientations = new List<IwOrientationType>();
            List<IwVector3d> rStitches = new List<IwVector3d>();
            List<IwFace> rNewFaces = new List<IwFace>(32);

            for (int i = 0; i < rSurfaces.Count; i++)
            {
                List<IwCurve> rSSCurves = null;
                IwSurface pSurface = rSurfaces[i];

                // The face's trim curves are built for the faceuse orientation and passed in the
                // UV-curve slot below, so each offset face reuses the original face's UV trims on
                // the new surface.
                pFU.Face.CreateCurvesFromFace(pFU.Orientation, rCurveCounts, rUVCurves, rCurves, rOrientations,
                                              rStitches);

                IwExtent2d rExt = pSurface.NaturalUVDomain;
                IwExtent2d rFaceUV = pFU.Face.UVDomain;
                // Usable when the surface domain covers the face's domain (to IwTol.Prec), or
                // always for a local operation; other cases take the clipping path below.
                if (rFaceUV.IsContainedBy(rExt, IwTol.Prec) || m_eOffsetOperation == IwOffsetOperationType.LocalOperationOffset)
                {
                    // Note: By default, CreateFaceFromSurface() does very few checks (Brep->CheckValidity()).
                    IwRegion pRegion;
                    IwShell pShell;
                    IwFace pFace;

                    // For a local operation with a domain too small, the surface is evaluated at
                    // the face domain corners and its domain is read again before the face is
                    // built.
                    if (!rFaceUV.IsContainedBy(rExt, IwTol.Prec))
                    {
                        IwVector3d point;
                        pSurface.EvaluatePoint(rFaceUV.Min, out point);
                        pSurface.EvaluatePoint(rFaceUV.Max, out point);
                    }

                    rExt = pSurface.NaturalUVDomain;
                    try
                    {
                        m_pOffsetBrep.MakeFaceWithCurves(m_pOffsetBrep.InfiniteRegion,
                                                        rCurveCounts,
                                                        rSSCurves,
                                                        rCurves,
                                                        rOrientations,
                                                        rStitches,
                                                        pSurface,
                                                        rExt,
                                                        pFU.Orientation,
                                                        out pRegion,
                                                        out pShell,
                                                        out pFace);
                    }
                    catch
                    {
                        // A surface whose face cannot be built is skipped; the remaining surfaces
                        // are still tried.
                        continue;
                    }

                    IwAssert.NotNull(pFace);

                    IwSurface pEffectiveSCurve = pFace.Surface;

                    List<IwEdge> rEdgesForCleanUp = new List<IwEdge>();
                    if (rSelfIntersections.m_v3DCurves.Count > 0 && m_bMergeResults)
                    {
                        // Composite making is switched off while self-intersection curves split
                        // the face and is restored in finally even if merging throws.
                        bool bStateOrig = m_pOffsetBrep.MakeComposites;
                        m_pOffsetBrep.MakeComposites = false;
                        try {
                            List<IwBSplineCurve> rSelfIntersections1 = new List<IwBSplineCurve>();
                            rSelfIntersections1.Append<IwBSplineCurve, IwBSplineCurve, IwCurve>(rSelfIntersections.m_vUVCurves1);
                            List<IwBSplineCurve> rSelfIntersections2 = new List<IwBSplineCurve>();
                            rSelfIntersections2.Append<IwBSplineCurve, IwBSplineCurve, IwCurve>(rSelfIntersections.m_vUVCurves2);

                            m_pOffsetBrep.MergeSelfIntersectionCurves(pEffectiveSCurve, m_pOffsetBrep.Tolerance, rSelfIntersections.m_v3DCurves, rSelfIntersections1, rSelfIntersections2, rEdgesForCleanUp);
                        }
                        finally
                            {
                            m_pOffsetBrep.MakeComposites = bStateOrig;
                        }
                    }

                    List<IwFace> rTempFaces = new List<IwFace>(32);
                    rNewFaces.Add(pFace);
                    // Faces beside the clean-up edges are the pieces from the split; each is added
                    // once.
                    for (int j = 0; j < rEdgesForCleanUp.Count; j++)
                    {
                        rEdgesForCleanUp[j].GetFaces(rTempFaces);
                        for (int k = 0; k < rTempFaces.Count; k++)
                        {
                            IwFace pNewFace = rTempFaces[k];
                            rNewFaces.AddUnique(pNewFace);
                        }
                    }

                    List<IwEdge> rGatheredEdges = new List<IwEdge>();
                    List<IwFace> rSucBadFaces = new List<IwFace>();

                    for (int k = 0; k < rNewFaces.Count; k++)
                    {
                        // Thin-face check: for each lamina edge, a sample point is solved against
                        // the original face's surface within 1.1 times the offset distance. A
                        // distance under offset minus 100 times the approximation tolerance flags
                        // the face, e.g. offset 2 and tolerance 0.001 flag below 1.9 within 2.2.
                        if (!m_bExtendConvexEdges 
                            && m_eOffsetOperation != IwOffsetOperationType.MachineOffset)
                        {
                            IwFace newface = rNewFaces[k];
                            newface.GetEdges(rGatheredEdges);
                            for (int i1 = 0; i1 < rGatheredEdges.Count; i1++)
                            {
                                IwEdge rEdge = rGatheredEdges[i1];
                                if (rEdge.IsLamina())
                                {
                                    IwVector3d rMidPoint;
                                    rEdge.SameOrientedEdgeuse.NormalizedEvaluate(.4567, false, out rMidPoint);
                                    double dPipeR = m_rGeometryCreation.GetOffsetDistance();
                                    double dMaxDsitFromCenterLine = dPipeR * 1.1;

                                    IwExtent2d rUVDomainOfOrigFace = pFU.Face.UVDomain;
                                    using (Obtevia.ObjectPool.CheckoutList(16, out List<IwSolution> solutions))
                                    {
                                        pFU.Face.Surface.GlobalPointSolve(rUVDomainOfOrigFace, IwSolverOperationType.Minimize,
                                                                          rMidPoint, newface.Tolerance, dMaxDsitFromCenterLine,
                                                                          IwSolutionRequestedType.Single, solutions);

                                        double dApproxTol = m_rGeometryCreation.GetApproximationTol();
                                        // No solution within the search radius means the edge is
                                        // far enough; the next edge is checked.
                                        if (solutions.Count < 1)
                                            continue;

                                        if (solutions[0].m_vStart.m_dSolutionValue < dPipeR - 100.0 * dApproxTol)
                                        {
                                            rSucBadFaces.AddUnique(newface);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Flagged faces are deleted from the offset brep and removed from the list, so
                    // they are never mapped.
                    if (rSucBadFaces.Count > 0)
                    {
                        IwTopologyIntersector rChecker = new IwTopologyIntersector(m_pOffsetBrep, m_pOffsetBrep, 1.0E-10, IwMath.DegreesToRadians(30));

                        rChecker.DeleteFaces(rSucBadFaces, false);
                        for (int k = 0; k < rSucBadFaces.Count; k++)
                        {
                            rNewFaces.Remove(rSucBadFaces[k]);
                        }
                    }
                }
                else //face not longer than pipes --make entire offset event messier
                {
                    // Clipping path: the face's UV trim loop is cut to the surface's UV rectangle
                    // with a 2D Boolean in two helper breps, and each resulting region becomes a
                    // face on the offset surface.
                    IwBrep pHelper = new IwBrep();
                    pHelper.EditingEnabled = true;
                    pHelper.SetTolerance(m_rGeometryCreation.GetApproximationTol());
                    IwExtent3dBuilder rExtentBuilder = new IwExtent3dBuilder();
                    for (int k = 0; k < rCurves.Count; k++)
                    {
                        rCurves[k].ConvertTo3D();
                        IwExtent3d? rCurveExtents = rCurves[k].CalculateBoundingBox(false);
                        rExtentBuilder.AddExtent(rCurveExtents);
                    }
                    IwExtent3d? rBoundingBoxCandidate = rExtentBuilder.ToExtent();
                    // If the trim curves give no bounding box the method returns at once, and
                    // faces already built for this faceuse are left unmapped.
                    if (!rBoundingBoxCandidate.HasValue)
                        return;
                    IwExtent3d rCandidate = rBoundingBoxCandidate.Value;


                    //we will offset the curves a bit, so the new curves are surely larger than the old ones (and the pipess)
                    IwVector3d rDisplacement = new IwVector3d(rExt.Min);
                    IwAxis2Placement pDisplacement = new IwAxis2Placement();
                    pDisplacement.Translate(rDisplacement);

                    List<IwCurve> rHelperLines = new List<IwCurve>(16);

                    // Four line segments trace the edges of the surface's UV rectangle, each
                    // parameterized over the matching u or v range.
                    IwCurve? pCandidate = IwCurve.CreateLineSegment(3, true, new IwVector3d(rExt.Min), new IwVector3d(rExt.Evaluate(1.0, 0)));
                    IwExtent1d rCandidateExtent = new IwExtent1d(rExt.Min.x, rExt.Max.x);
                    pCandidate.EditParameterization(rCandidateExtent);
                    rHelperLines.Add(pCandidate);

                    pCandidate = IwCurve.CreateLineSegment(3, true, new IwVector3d(rExt.Evaluate(0.0, 1.0)), new IwVector3d(rExt.Max));
                    pCandidate.EditParameterization(rCandidateExtent);
                    rHelperLines.Add(pCandidate);

                    pCandidate = IwCurve.CreateLineSegment(3, true, new IwVector3d(rExt.Min), new IwVector3d(rExt.Evaluate(0.0, 1.0)));
                    rCandidateExtent = new IwExtent1d(rExt.Min.y, rExt.Max.y);
                    pCandidate.EditParameterization(rCandidateExtent);
                    rHelperLines.Add(pCandidate);

                    pCandidate = IwCurve.CreateLineSegment(3, true, new IwVector3d(rExt.Evaluate(1.0, 0.0)), new IwVector3d(rExt.Max));
                    pCandidate.EditParameterization(rCandidateExtent);
                    rHelperLines.Add(pCandidate);

                    IwBrep pHelperBrep = new IwBrep();
                    pHelperBrep.SetTolerance(pHelper.Tolerance);
                    pHelperBrep.EditingEnabled = true;
                    IwFace pHFace;
                    pHelperBrep.CreatePlanarFaceWith3DCurves(pHelperBrep.InfiniteRegion, rHelperLines, pHelperBrep.Tolerance, out pHFace);

                    List<IwSurface> rFaceSurfaces = new List<IwSurface>();

                    pHelperBrep.GetSurfaces(rFaceSurfaces);

                    IwSurface pCopySurface;
                    ((IwPlane)(rFaceSurfaces[0])).Copy(out pCopySurface);

                    IwPlane pPlaneCandidate = (IwPlane)pCopySurface;
                    // The plane's UV domain is widened to take in the projected corners of the
                    // trim curves' box, so the loop below fits on it.
                    IwExtent2dBuilder rUVBuilder = new IwExtent2dBuilder();
                    rUVBuilder.AddExtent(pPlaneCandidate.NaturalUVDomain);
                    IwVector2d rUVPoint;
                    pPlaneCandidate.ProjectPointToUVDomain(rCandidate.Min, out rUVPoint);
                    rUVBuilder.AddPoint(rUVPoint);
                    pPlaneCandidate.ProjectPointToUVDomain(rCandidate.Max, out rUVPoint);
                    rUVBuilder.AddPoint(rUVPoint);
                    pPlaneCandidate.ProjectPointToUVDomain(rCandidate.Evaluate(1.0, 0.0, 0.0), out rUVPoint);
                    rUVBuilder.AddPoint(rUVPoint);
                    pPlaneCandidate.ProjectPointToUVDomain(rCandidate.Evaluate(0, 1.0, 0), out rUVPoint);
                    rUVBuilder.AddPoint(rUVPoint);
                    pPlaneCandidate.AdjustSTEPUVDomain(rUVBuilder.ToExtent().Value);

                    List<IwCurve> rCurves2 = new List<IwCurve>();
                    rCurves2.AddRange(rCurves);
                    IwRegion pOutRegion;
                    IwShell pOutShell;
                    pHelper.MakeFaceWithCurves(pHelper.InfiniteRegion, rCurveCounts, rCurves2, null, rOrientations,
                                               rStitches, pPlaneCandidate, pPlaneCandidate.NaturalUVDomain,
                                               pFU.Orientation, out pOutRegion, out pOutShell, out pHFace);
                    IwBrep pIntersect;
                    // Intersection of the rectangle face and the trim-loop face keeps only the
                    // part of the loop inside the surface's domain.
                    IwPrimitiveCreation.Boolean2D(pHelperBrep, pHelper,
                                                    Iw2DBooleanOperationType.Intersection2D,
                                                    out pIntersect);
                    List<IwFace> rNewShitFaces = new List<IwFace>(16);
                    pIntersect.GetFaces(rNewShitFaces);
                    for (int j = 0; j < rNewShitFaces.Count; j++)
                    {
                        rNewShitFaces[j].CreateCurvesFromFace(IwOrientationType.SameOrientation,
                                                              rCurveCounts, rCurves2, null, rOrientations, rStitches);
                        IwFace pShitFaceAsWell;
                        for (int i1 = 0; i1 < rCurves2.Count; i1++)
                        {
                            // The clipped curves are turned back to 2D and used as UV trims on the
                            // offset surface.
                            rCurves2[i1].ConvertTo2D();
                        }
                        m_pOffsetBrep.MakeFaceWithCurves(m_pOffsetBrep.InfiniteRegion, rCurveCounts, null, rCurves2,
                                                         rOrientations, rStitches, pSurface,
                                                         pSurface.NaturalUVDomain,
                                                         pFU.Orientation, out pOutRegion, out pOutShell,
                                                         out pShitFaceAsWell);
                        IwAssert.NotNull(pShitFaceAsWell);
                        rNewFaces.Add(pShitFaceAsWell);
                    }
                }
            }

            // Each new face is linked to the original faceuse, and its edgeuses to the original
            // ones, for the edge and merge stages.
            for (int i = 0; i < rNewFaces.Count; i++)
            {
                IwFace pNewFace = rNewFaces[i];

                m_vFUToF.RelatePair(pFU, pNewFace);
                MapEdgeuses(pFU, pNewFace);
            }
        }

        public void FillGapEdgeuses(IwEdge pEdge,
                                    List<IwEdgeuse> crGapEdgeuses,
                                    List<IwFace> crCanidateFaces)
        {
            // Blends gaps, which are offset pieces left with no partner on the radial side, to
            // nearby candidate faces.
            if (crGapEdgeuses.Count == 0)
                return;

            List<IwVertex> rFirstFaceVertices = new List<IwVertex>();
            List<IwVertex> rAllFacesVertices = new List<IwVertex>();
            // Vertices of all candidate faces are pooled; the same vertex can occur more than
            // once.
            for (int i = 0; i < crCanidateFaces.Count; i++)
            {
                crCanidateFaces[i].GetVertices(rFirstFaceVertices);
                rAllFacesVertices.AddRange(rFirstFaceVertices);
            }

            List<IwEdge> rFarEdges = new List<IwEdge>();
            List<IwEdge> rGatheredEdges = new List<IwEdge>();
            for (int i = 0; i < crGapEdgeuses.Count; i++)
            {
                IwEdgeuse pBusted = crGapEdgeuses[i];
                IwVector3d rMidPoint;
                pBusted.NormalizedEvaluate(0.5, false, out rMidPoint);

                rFarEdges.Clear();
                // Each end vertex of the gap piece is matched with candidate vertices within their
                // combined tolerance. From each match, the edge whose far vertex lies nearest the
                // gap midpoint is taken.
                for (int j = 0; j < 2; j++)
                {
                    IwVertex pVertex = pBusted.Vertexuse.Vertex;
                    if (j == 1)
                    {
                        pVertex = pBusted.Mate.Vertexuse.Vertex;
                    }
                    IwVector3d rLocalVertexPoint = pVertex.Point;
                    for (int k = 0; k < rAllFacesVertices.Count; k++)
                    {
                        IwVertex pFaceVertex = rAllFacesVertices[k];
                        double dTol = pFaceVertex.Tolerance + pVertex.Tolerance;
                        IwVector3d rFaceVertexPoint = pFaceVertex.Point;
                        if (rFaceVertexPoint.DistanceBetween(rLocalVertexPoint) < dTol)
                        {
                            pFaceVertex.GetEdges(rGatheredEdges);
                            IwEdge rFarestEdge = null;
                            // A very large start value, so the first measured distance replaces
                            // it.
                            double dBestDot = 1.7976931348623158e+307;
                            for (int l = 0; l < rGatheredEdges.Count; l++)
                            {
                                IwEdge pTestEdge = rGatheredEdges[l];
                                IwVertex pFarestVertex = pTestEdge.GetOtherVertex(pFaceVertex);

                                double dTestValue;
                                IwVector3d rFarestPt = pFarestVertex.Point;
                                dTestValue = rMidPoint.DistanceBetween(rFarestPt); //need a signed value, maybe better for concave edges
                                if (dTestValue < dBestDot)
                                {
                                    dBestDot = dTestValue;
                                    rFarestEdge = pTestEdge;
                                }
                            }
                            rFarEdges.Add(rFarestEdge);
                        }
                    }
                }

                // Exactly two edges are needed, one per end; otherwise the method returns and any
                // remaining gaps stay open.
                if (rFarEdges.Count != 2)
                {//topological id bullshit brings us nowhere
                    return;
                }

                List<IwFace> rBlendConnectors = new List<IwFace>();
                List<IwEdgeuse> rFillEUs = new List<IwEdgeuse>();
                rFillEUs.Add(pBusted);
                for (int j = 0; j < rFarEdges.Count; j++)
                {
                    IwEdge pMarkedConstraint = rFarEdges[j];
                    rFillEUs.Add(pMarkedConstraint.SameOrientedEdgeuse);
                    rBlendConnectors.AddUnique(rFillEUs[rFillEUs.Count - 1].Face);
                }

                List<IwSurface> rFilletSurfaces = new List<IwSurface>();
                // The corner blend spans the gap piece and the two found edgeuses; the faces of
                // those edgeuses are the blend's connectors.
                m_pOffsetBrep.CreateCornerBlend(rFillEUs,
                                                null,
                                                m_rGeometryCreation.GetApproximationTol(),
                                                m_rGeometryCreation.GetTangencyTolRadians(),
                                                rFilletSurfaces);

                // Each fillet surface becomes an untrimmed face, recorded for the edge and its
                // connectors so the merge relates them.
                for (int j = 0; j < rFilletSurfaces.Count; j++)
                {
                    IwSurface pFilletSurface = rFilletSurfaces[j];
                    IwFace pOutFace;
                    m_pOffsetBrep.CreateFaceFromSurface(pFilletSurface,
                                                        pFilletSurface.NaturalUVDomain,
                                                        out pOutFace);

                    m_vEToF.RelatePair(pEdge, pOutFace);
                    m_vBlendToFaces.RelateToMany(pOutFace, rBlendConnectors);
                }
            }
        }

        // returns the inset flag value
        public bool GetInset()
        {
            return m_bInset;
        }

        // Returns the edgeuse of the offset brep that corresponds to the passed-in 
        // edgeuse of the original brep.
        public IwEdgeuse GetOffsetEdgeuse(IwEdgeuse cpOrigEU)
        {
            // Null unless exactly one offset edgeuse is mapped, e.g. an edge split into two offset
            // pieces gives null.
            List<IwEdgeuse> rOut = new List<IwEdgeuse>(16);
            m_vEUToEU.GetSeconds(cpOrigEU, rOut);

            if (rOut.Count == 1)
                return (rOut[0]);
            return null;
        }

        // Maintains the relationship between the edgeuses in the offset brep and the original brep.
        public void MapEdgeuses(IwFaceuse pOriginalFU,
                                IwFace pOffsetFace)
        {
            List<IwEdgeuse> rOriginalEdgeuses = new List<IwEdgeuse>();
            pOriginalFU.GetEdgeuses(rOriginalEdgeuses);

            List<IwEdgeuse> rOffsetEdgeuses = new List<IwEdgeuse>();
            // Only the upward faceuse of the offset face is used, so the offset edgeuses follow
            // that side's orientation.
            pOffsetFace.UpwardFaceuse.GetEdgeuses(rOffsetEdgeuses);

            // Loop through the edgeuses of the offset brep.
            for (int i = 0; i < rOffsetEdgeuses.Count; i++)
            {
                IwEdgeuse pOffsetEdgeuse = rOffsetEdgeuses[i];

                IwVector3d rOffsetEUMidPt;
                pOffsetEdgeuse.NormalizedEvaluate(0.5,
                                                  true,
                                                  out rOffsetEUMidPt);

                bool bMatched = false;
                double dMultiplier = 1.0;
                // The match limit grows tenfold per pass, giving passes at 1, 10, 100 and 1000
                // times the base limit. The base limit is 1e-5 times one plus the midpoint's
                // largest coordinate, e.g. 99 gives 0.001, then 0.01, 0.1 and 1.
                while (!bMatched && dMultiplier < 10000.0)
                {
                    // Loop through the edgeuses of the original brep.
                    for (int j = 0; j < rOriginalEdgeuses.Count; j++)
                    {
                        IwEdgeuse pOrigEdgeuse = rOriginalEdgeuses[j];

                        if (pOrigEdgeuse != null)
                        {
                            IwVector3d rOrigEUMidPt;
                            pOrigEdgeuse.NormalizedEvaluate(0.5,
                                                            true,
                                                            out rOrigEUMidPt);

                            // See if the midpoints of the original edgeuse and the offset edgeuse are equal
                            double dTol = 1.0E-5 * (1.0 + rOffsetEUMidPt.MaxDimension);
                            if (rOrigEUMidPt.DistanceBetween(rOffsetEUMidPt) < dTol * dMultiplier)
                            {
                                bMatched = true;

                                // Found the edgeuse that corresponds to the offset edgeuse.
                                m_vEUToEU.RelatePair(pOrigEdgeuse, pOffsetEdgeuse);

                                // Don't use this edgeuse again.
                                rOriginalEdgeuses[j] = null;
                                break;
                            }
                            // From the 100-times pass on, the offset midpoint is also dropped onto
                            // the original edgeuse's UV trim curve within the current limit.
                            if (dMultiplier > 10.0) // could use pow, but anyway
                            {
                                // if that isn't sufficient, we need to go a bit more elaborate
                                IwCurve pTrimCurve = pOrigEdgeuse.UVTrimCurve;

                                bool bDropped;
                                double dCurveParam, dDistance;
                                pTrimCurve.DropPoint(pTrimCurve.NaturalInterval,
                                                     rOffsetEUMidPt, null, dTol * dMultiplier, null,
                                                     out bDropped, out dCurveParam, out dDistance);
                                if (bDropped)
                                {
                                    bMatched = true;

                                    // Found the edgeuse that corresponds to the offset edgeuse.
                                    m_vEUToEU.RelatePair(pOrigEdgeuse, pOffsetEdgeuse);

                                    // Don't use this edgeuse again.
                                    rOriginalEdgeuses[j] = null;
                                    break;
                                }
                            }
                        }
                    }
                    // If no pass matches, the offset edgeuse stays unmapped and gets no blend.
                    dMultiplier *= 10.0;
                }
            }
        }

        // Sets the list of faces that are to be put into the brep unchanged
        public void SetShellFaces( List<IwFace> rFaces )
        {
            // Copies the caller's list, so later changes to it do not affect the executive.
            m_pShellFaces = new List<IwFace>();
            m_pShellFaces.AddRange( rFaces );
        }

        // Returns the list of faces that are to be put into the brep unchanged
        public void GetShellFaces( List<IwFace> rFaces )
        {
            rFaces.Clear();
            if( m_pShellFaces != null )
            {
                rFaces.AddRange(m_pShellFaces);
            }
        }

        // Returns the offset model.
        public IwBrep GetOffsetBrep()
        {
            return m_pOffsetBrep;
        }

        // Brings both edgeuse sequences into the same segmentation
        public void SyncronizeOffsetEdgeuses(
            IwEdgeuse pOrigEdgeuse,
            IwEdgeuse pOtherEdgeuse,
            List<IwEdgeuse> rOffsetEdgeuses,
            List<IwEdgeuse> rOtherOffsetEdgeuses,
            List<IwEdgeuse> rOffGapEdgeuses,
            List<IwEdgeuse> rOtherOffGapEdgeuses )
        {
            IwAssert.NotNull(pOrigEdgeuse);

            rOffsetEdgeuses.Clear();
            rOtherOffsetEdgeuses.Clear();

            List<IwEdgeuse> rOrigEUs = new List<IwEdgeuse>();
            List<IwEdgeuse> rOtherUEs = new List<IwEdgeuse>();
            // Pieces are compared by edge parameter values, so both sides must be parameterized
            // over a shared range for the breaks to line up.
            m_vEUToEU.GetSeconds(pOrigEdgeuse, rOrigEUs);
            my_remove_small_stuff(rOrigEUs);
            // When one side has no pieces left, the other side's sorted pieces are returned and
            // the empty side is sized to the same count, so the blend loop pairs each piece with
            // an empty slot.
            if (rOrigEUs.Count == 0)
            {
                m_vEUToEU.GetSeconds(pOtherEdgeuse, rOtherOffsetEdgeuses);
                my_sort_edgeuses(rOtherOffsetEdgeuses);
                rOffsetEdgeuses.SetSize(rOtherOffsetEdgeuses.Count);
                return;
            }
            else
            {
                m_vEUToEU.GetSeconds(pOtherEdgeuse, rOtherUEs);
                my_remove_small_stuff(rOtherUEs);
                if (rOtherUEs.Count == 0)
                {
                    rOffsetEdgeuses.AddRange(rOrigEUs);
                    my_sort_edgeuses(rOffsetEdgeuses);
                    rOtherOffsetEdgeuses.SetSize(rOffsetEdgeuses.Count);
                    return;
                }
            }

            // Each side is split at the other's piece ends, e.g. A = [0,0.5],[0.5,1] and B = [0,1]
            // split B at 0.5, giving matching pairs.
            my_insert_breaks(rOrigEUs, rOtherUEs);
            my_insert_breaks(rOtherUEs, rOrigEUs);
            my_sort_edgeuses(rOrigEUs);
            my_sort_edgeuses(rOtherUEs);

            // Pieces whose middle falls in no piece of the other side become gaps, and the rest
            // are returned in matching order.
            my_extract_gaps(rOrigEUs, rOtherUEs, rOffGapEdgeuses);
            my_extract_gaps(rOtherUEs, rOrigEUs, rOtherOffGapEdgeuses);

            rOffsetEdgeuses.AddRange(rOrigEUs);
            rOtherOffsetEdgeuses.AddRange(rOtherUEs);
        }

        public static void ShellBrep(IwBrep pBrepToShell, double dOffsetDistance, 
                                            bool bDoExtendedOffset, bool bDoSelfInt, 
                                            bool bCreateOffsetSolid, bool bSurfaceOffsetOnly,
                                            List<IwFace> crFacesToShell,
                                            double dOffsetTolerance, out IwBrep crShellBrep)
        {
            crShellBrep = null;
            // create the offset brep
            IwBrep pBrepToOffset = pBrepToShell;
            // The geometry creation gets the magnitude, and the sign chooses the inset below.
            double dOffsetMag = System.Math.Abs(dOffsetDistance);

            double dUsedTolerance = dOffsetTolerance;

            IwBrep pOffsetBrep = null;

            IwOffsetGeometryCreation pOffsetMaker = new IwOffsetGeometryCreation(dOffsetMag, dUsedTolerance);

            IwOffsetExecutive pExecutive = new IwOffsetExecutive(IwOffsetOperationType.SolidOffset,
                                                                 pOffsetMaker, pBrepToOffset);

            pExecutive.m_bSurfaceOffsetOnly = bSurfaceOffsetOnly;

            if (dOffsetDistance < 0.0)
            {
                pExecutive.InsetFlag = true; 
            }

            pExecutive.CreateOffsetSolidFlag = bCreateOffsetSolid;

            // The list must not be null, because it is copied with AddRange.
            pExecutive.SetShellFaces( crFacesToShell );

            pExecutive.SetExtendConvexEdges(bDoExtendedOffset);

            pExecutive.MergeResultsFlag = bDoSelfInt;

            pExecutive.DoSolidOffset(out pOffsetBrep, false);

            if( bSurfaceOffsetOnly)
            {
                crShellBrep = pOffsetBrep;
                return;
            }

            // Without solid creation, only a manifold solid offset goes on to the Boolean step;
            // anything else is returned as it is.
            if (!pOffsetBrep.IsManifoldSolid()
                && !bCreateOffsetSolid)
            {
                crShellBrep = pOffsetBrep;
                return;
            }

            // 2/18 of pi radians, i.e. 20 degrees.
            double dMaxAngleAllowable = System.Math.PI * (2.0 / 18);

            if( bCreateOffsetSolid )
            {
                // combine the offset with the original and sew them together, with a growing tolerance if needed
                pOffsetBrep.MergeBrep(pBrepToOffset, IwMergeOperationType.CombineOnly, 0, false);

                int nInvalidFaceCount, nShellCount;
                double dMaxDeviation, dMaxEdgeLength;
                // Sews the combined faces, retrying at 10 and 100 times the tolerance while more
                // than one shell remains, e.g. 0.01, 0.1, 1.
                pOffsetBrep.SewFaces(dUsedTolerance, out nInvalidFaceCount, out nShellCount, out dMaxDeviation, out dMaxEdgeLength);
                if (nShellCount > 1)
                {
                    pOffsetBrep.SewFaces(dUsedTolerance * 10.0, out nInvalidFaceCount, out nShellCount, out dMaxDeviation, out dMaxEdgeLength);
                }
                if (nShellCount > 1)
                {
                    pOffsetBrep.SewFaces(dUsedTolerance * 100.0, out nInvalidFaceCount, out nShellCount, out dMaxDeviation, out dMaxEdgeLength);
                }
                crShellBrep = pOffsetBrep;
            }
            else if (dOffsetDistance < 0.0)
            {
                // and do a brep subtraction: brep - insetbrep
                IwBrep crOUT;
                // An inset is subtracted from the input, leaving a wall of the offset thickness
                // inside it.
                using (IwMerge pCore = new IwMerge(pBrepToOffset, pOffsetBrep, dOffsetTolerance, dMaxAngleAllowable))
                {
                    pCore.ManifoldBoolean(IwBooleanOperationType.Difference, out crOUT);
                }
                crShellBrep = crOUT;
            }
            else
            {// and do it the other way round);
                IwBrep crOUT;
                // An outward offset has the input subtracted from it, leaving a wall outside it.
                using (IwMerge pCore = new IwMerge(pOffsetBrep, pBrepToOffset, dOffsetTolerance, dMaxAngleAllowable))
                {
                    pCore.ManifoldBoolean(IwBooleanOperationType.Difference, out crOUT);
                }
                crShellBrep = crOUT;
            }

            crShellBrep.EditingEnabled = false;
        }

        /// <summary>
        /// Offsets the whole model with no shell faces and no solid creation, and returns the
        /// merged or sewn result directly.
        /// </summary>
        public static void OffsetBrep(IwBrep pBrepToOffset, double dOffsetDistance,
                                      bool bDoExtendedOffset, bool bDoSelfInt, 
                                      double dOffsetTolerance,
                                      out IwBrep crOffsetBrep)
        {
            crOffsetBrep = null;
            // create the offset brep
            IwBrep pBrepToShell = pBrepToOffset;
            double dOffsetMag = System.Math.Abs(dOffsetDistance);

            double dUsedTolerance = dOffsetTolerance;
            IwBrep pOffsetBrep;

            IwOffsetGeometryCreation pOffsetMaker = new IwOffsetGeometryCreation(dOffsetMag, dUsedTolerance);

            IwOffsetExecutive pExecutive = new IwOffsetExecutive(IwOffsetOperationType.SolidOffset,
                                            pOffsetMaker, pBrepToShell);

            if (dOffsetDistance < 0.0)
            {
                pExecutive.InsetFlag = true;
            }

            pExecutive.SetExtendConvexEdges(bDoExtendedOffset);

            pExecutive.MergeResultsFlag = bDoSelfInt;

            pExecutive.DoSolidOffset(out pOffsetBrep, false);

            crOffsetBrep = pOffsetBrep;
        }

        public static void ReplaceImplicitOffsets(IwBrep pBrepToFix,
                                                  double dApproximationTol)
        {
            // Replaces each face's implicit offset surface with a spline approximation; the loop
            // collects replacements first and swaps them afterwards.
            pBrepToFix.ShrinkGeometry((List<IwFace>)null);

            List<IwFace> Faces = new List<IwFace>();
            pBrepToFix.GetFaces(Faces);

            List<IwFace> Candidate = new List<IwFace>();
            List<IwSurface> Offsets = new List<IwSurface>();
            List<IwSurface> Exchange = new List<IwSurface>();

            for (int i = 0; i < Faces.Count; i++)
            {
                IwFace pCandidatFace = Faces[i];
                IwOffsetSurface pOffsetCandidate = pCandidatFace.Surface as IwOffsetSurface;
                if (pOffsetCandidate != null)
                {
                    IwSurfaceOffsetter pRebuilder = new IwSurfaceOffsetter(pOffsetCandidate);
                    // The polygon-based offsetter is tried first, and its first surface's spline
                    // form is used.
                    pRebuilder.CreateOffsetWithPolygon(dApproximationTol,
                                                       3, Exchange);
                    IwBSplineSurface pSpline = null;
                    if (Exchange.Count > 0)
                    {
                        pSpline = Exchange[0].GetSplineRepresentation();
                    }
                    else
                    {
                        // Otherwise the spline of the base surface, or of its extension if one
                        // exists, is offset by the surface's offset distance.
                        IwSurface pSurface = pOffsetCandidate.BaseSurface;
                        if (pOffsetCandidate.GetExtendedBaseSurface() != null)
                        {
                            pSurface = pOffsetCandidate.GetExtendedBaseSurface();
                        }
                        pSpline = pSurface.GetSplineRepresentation();
                        if (pSpline == null)
                        {
                            IwAssert.Fails();
                        }

                        IwExtent3d? oBox = pSpline.CalculateBoundingBox(false);
                        // Tolerance is the larger of a thousandth of the spline's box diagonal and
                        // the approximation tolerance, e.g. diagonal 500 and 0.01 give 0.5.
                        double dTol = System.Math.Max(((oBox.HasValue) ? oBox.Value.DiagonalVector.Length() : 1.0) / 1000.0, dApproximationTol);
                        pSpline.ApproximateOffsetSurface(pOffsetCandidate.OffsetDistance, dTol, out pSpline);

                    }

                    Candidate.Add(pCandidatFace);
                    Offsets.Add(pSpline);
                }
            }

            for (int i = 0; i < Candidate.Count; i++)
            {
                IwSurface pRebuilt = Offsets[i];
                IwFace pFaceFaseFace = Candidate[i];
                using (IwAObject.EditScoper SCOPED_EDIT = new IwAObject.EditScoper(pFaceFaseFace, false))
                {
                    // The face takes the new surface's full natural domain before the surface is
                    // replaced.
                    IwExtent2d rUVDom = pRebuilt.NaturalUVDomain;
                    pFaceFaseFace.UVDomain = rUVDom;
                    pBrepToFix.ReplaceSurface(pFaceFaseFace, pRebuilt,
                                              true, null,
                                              true, false, true);
                }
            }
        }

        public void PiecewiseMerge(out IwBrep rpResult)
        {
            rpResult = null;
            // Without merging, the maps are cleared, the brep is handed over and sewn: into a
            // shell when building a solid, otherwise into a solid.
            if (!m_bMergeResults)
            {
                m_vFUToF.Clear();
                m_vEUToEU.Clear();
                m_vEToF.Clear();
                m_vVToF.Clear();
                m_vBlendToFaces.Clear();

                rpResult = m_pOffsetBrep;
                m_pOffsetBrep = null;

                // even if the original was not closed, try to make the result one
                ParallelOptions rParallelOptions = new ParallelOptions()
                {
                    MaxDegreeOfParallelism = Environment.ProcessorCount,
                };

                bool bSuccess;
                int nInvalidFaceCount;
                double dMaxDeviation, dMaxEdgeLength;

                if (m_bCreateOffsetSolid)
                {
                    IwSew.SewIntoShell(rpResult, rParallelOptions, true, 0.0001, out nInvalidFaceCount, out dMaxDeviation, out dMaxEdgeLength);
                }
                else
                {
                    IwSew.SewIntoSolid(rpResult, rParallelOptions, out bSuccess, out nInvalidFaceCount, out dMaxDeviation, out dMaxEdgeLength);
                }

                // With more than one region, the infinite region is re-found with editing switched
                // off; the editing state is restored in finally.
                if (rpResult.GetRegions().Count > 1)
                {
                    // Make sure the region and shell containing the surfaces acting as an offset
                    // to the outer surface is void - do so by brute force if neeed
                    bool bEditingState = rpResult.EditingEnabled;
                    rpResult.EditingEnabled = false;
                    try
                    {
                        rpResult.FindAndSetInfiniteRegion(null);
                    }
                    finally
                    {
                        rpResult.EditingEnabled = bEditingState;
                    }
                }
                return;
            }
            // The merge path builds a surface adjacency relation; every pair is added in both
            // directions.
            IwRelation<IwSurface, IwSurface> rSurfSurfRelation = new IwRelation<IwSurface, IwSurface>(IwRelationCardinalityType.ManyToMany);

            List<IwFaceuse> rToolFaceuses = new List<IwFaceuse>();
            m_vFUToF.GetAllFirsts(rToolFaceuses);

            List<IwEdge> rGatheredEdges = new List<IwEdge>();
            List<IwFace> rConnectedFaces = new List<IwFace>();
            List<IwFace> rSecondConnectedFaces = new List<IwFace>();
            List<IwFace> rThirdConnectedFaces = new List<IwFace>();
            List<IwFace> rGatheredBlendFaces = new List<IwFace>();

            List<IwEdgeuse> rGatheredEUs = new List<IwEdgeuse>();
            List<IwVertex> rGatheredVertices = new List<IwVertex>();

            for (int i = 0; i < rToolFaceuses.Count; i++)
            {
                IwFaceuse pToolFaceuse = rToolFaceuses[i];
                IwFace pToolFace = pToolFaceuse.Face;

                m_vFUToF.GetSeconds(pToolFaceuse, rConnectedFaces);
                for (int k = 0; k < rConnectedFaces.Count; k++)
                {
                    IwSurface pFacetSurface = rConnectedFaces[k].Surface;

                    // Edges of the original face are looked up in the edge-to-blend map; each
                    // offset surface is related to those blends, the blends' connectors, and the
                    // corner faces at both ends.
                    pToolFace.GetEdges(rGatheredEdges);
                    for (int jj = 0; jj < rGatheredEdges.Count; jj++)
                    {
                        IwEdge pGatheredEdge = rGatheredEdges[jj];
                        m_vEToF.GetSeconds(pGatheredEdge, rSecondConnectedFaces);

                        for (int j = 0; j < rSecondConnectedFaces.Count; j++)
                        {
                            IwFace BlendFace = rSecondConnectedFaces[j];
                            if (BlendFace != null)
                            {
                                IwSurface BlendSurface = BlendFace.Surface;

                                m_vBlendToFaces.GetSeconds(BlendFace, rGatheredBlendFaces);
                                for (int j1 = 0; j1 < rGatheredBlendFaces.Count; j1++)
                                {
                                    IwFace pGatheredCornerBlend = rGatheredBlendFaces[j1];
                                    rSurfSurfRelation.RelatePair(pGatheredCornerBlend.Surface, BlendSurface);
                                    rSurfSurfRelation.RelatePair(BlendSurface, pGatheredCornerBlend.Surface);
                                }

                                rSurfSurfRelation.RelatePair(pFacetSurface, BlendSurface);
                                rSurfSurfRelation.RelatePair(BlendSurface, pFacetSurface);

                                IwVertex pEndVertex = pGatheredEdge.Vertex;
                                IwFace pCornerBlend = m_vVToF.GetSecond(pEndVertex);
                                if (pCornerBlend != null)
                                {
                                    IwSurface pCornerSurface = pCornerBlend.Surface;
                                    rSurfSurfRelation.RelatePair(BlendSurface, pCornerSurface);
                                    rSurfSurfRelation.RelatePair(pCornerSurface, BlendSurface);
                                }

                                pEndVertex = pGatheredEdge.GetOtherVertex(pEndVertex);
                                pCornerBlend = m_vVToF.GetSecond(pEndVertex);
                                if (pCornerBlend != null)
                                {
                                    IwSurface pCornerSurface = pCornerBlend.Surface;
                                    rSurfSurfRelation.RelatePair(BlendSurface, pCornerSurface);
                                    rSurfSurfRelation.RelatePair(pCornerSurface, BlendSurface);
                                }
                            }
                        }

                        // With no blend on the edge, a manifold tangent edge relates this offset
                        // surface directly to the offset surfaces of the face across it.
                        if (rSecondConnectedFaces.Count == 0)
                        {
                            // special case: tangential edges
                            double dTanTol = TangencyTolDegrees;

                            if (pGatheredEdge.IsManifold()
                                && pGatheredEdge.PrimaryEdgeuse.IsTangentSector(dTanTol))
                            {
                                pGatheredEdge.GetEdgeuses(rGatheredEUs);
                                for (int j = 0; j < rGatheredEUs.Count; j++)
                                {
                                    IwEdgeuse ppEdgeUse = rGatheredEUs[j];
                                    if (ppEdgeUse.Faceuse == pToolFaceuse)
                                    {
                                        IwFaceuse pOtherFaceuse = ppEdgeUse.Radial.Faceuse;
                                        m_vFUToF.GetSeconds(pOtherFaceuse, rThirdConnectedFaces);

                                        for (int k1 = 0; k1 < rThirdConnectedFaces.Count; k1++)
                                        {
                                            IwSurface ppSurfaceOfFaceOfOtherSided = rThirdConnectedFaces[k1].Surface;
                                            rSurfSurfRelation.RelatePair(pFacetSurface, ppSurfaceOfFaceOfOtherSided);
                                            rSurfSurfRelation.RelatePair(ppSurfaceOfFaceOfOtherSided, pFacetSurface);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Corner faces at the original face's vertices are related to its offset
                    // surface as well.
                    pToolFace.GetVertices(rGatheredVertices);
                    for (int k1 = 0; k1 < rGatheredVertices.Count; k1++)
                    {
                        IwVertex pVertex = rGatheredVertices[k1];
                        IwFace pCornerBlend = m_vVToF.GetSecond(pVertex);
                        if (pCornerBlend != null)
                        {
                            IwSurface pCornerSurface = pCornerBlend.Surface;
                            rSurfSurfRelation.RelatePair(pFacetSurface, pCornerSurface);
                            rSurfSurfRelation.RelatePair(pCornerSurface, pFacetSurface);
                        }
                    }
                }
            }

            // The maps are read only above; clearing them here leaves the executive with no links
            // to the merged result.
            m_vFUToF.Clear();
            m_vEUToEU.Clear();
            m_vEToF.Clear();
            m_vVToF.Clear();
            m_vBlendToFaces.Clear();

            m_pOffsetBrep.ShrinkGeometry((List<IwFace>)null);

            IwBrep pAssimilator = new IwBrep();
            IwAssert.NotNull(pAssimilator);
            // The merge target takes the input brep's tolerance and a 20 degree angle limit, and
            // merges only the surface pairs in the relation.
            pAssimilator.SetTolerance(m_pOriginalBrep.Tolerance, false);
            pAssimilator.EditingEnabled = true;
            pAssimilator.MakeComposites = true;

            double dTol = pAssimilator.Tolerance;

            double dMaxAngle = System.Math.PI * (2.0 / 18);

            using (IwMerge pMerge = new IwMerge(pAssimilator, m_pOffsetBrep, dTol, dMaxAngle))
            {
                pMerge.SetIgnoreSurafceTangency(true);
                IwBrep pToSew;
                pMerge.PiecewiseMerge(rSurfSurfRelation,
                                        true,
                                        true,
                                        out pToSew);
                rpResult = pToSew;
            }
        }

        /// <summary>
        /// Sorts edgeuses by increasing order of min curve parameter
        /// </summary>
        static void my_sort_edgeuses(List<IwEdgeuse> rEdgeuses)
        {
            bool bSorted = false;

            // Bubble sort by the minimum of each edge's parameter interval; repeats until a full
            // pass makes no swap.
            while (!bSorted)
            {
                bSorted = true;

                for (int i = 1; i < rEdgeuses.Count; i++)
                {
                    IwEdgeuse pLeft = rEdgeuses[i - 1],
                          pCurrent = rEdgeuses[i];

                    if (pLeft.Edge.Interval.Min > pCurrent.Edge.Interval.Min)
                    {
                        bSorted = false;
                        rEdgeuses[i - 1] = pCurrent;
                        rEdgeuses[i] = pLeft;
                    }
                }
            }
        }

        /// <summary>
        /// Splits edgeuses in rEUToSplit into multiple edgeuses, if any parametric location
        /// in crEdgeuses falls (strictly) within the parameter interval of reEUToSplit
        /// </summary>
        public static void my_insert_breaks(List<IwEdgeuse> crEdgeuses, List<IwEdgeuse> rEUToSplit)
        {
            // The first pass breaks at the start parameters of crEdgeuses, the second at their end
            // parameters.
            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < crEdgeuses.Count; j++)
                {
                    IwEdge pEdge = crEdgeuses[j].Edge;
                    double dParam = pEdge.Interval.Min;
                    if (i == 1)
                        dParam = pEdge.Interval.Max;

                    for (int k = 0; k < rEUToSplit.Count; k++)
                    {
                        IwEdgeuse pBreaker = rEUToSplit[k];
                        IwEdge pBreakerEdge = pBreaker.Edge;
                        IwBrep pBrepContainer = pBreakerEdge.Brep;
                        IwExtent1d rInterval = pBreakerEdge.Interval;
                        // Only a parameter strictly inside a piece (1e-10 tolerance) splits it;
                        // values on a piece's end are skipped.
                        if (rInterval.ContainsValue(dParam, 1e-10) && !rInterval.IsValueOnBoundary(dParam, 1e-10))
                        {
                            IwEdge pNewEdge1, pNewEdge2;
                            IwVertex pNewVertex;
                            IwStatus rStatus;
                            try
                            {
                                rStatus = pBrepContainer.MakeVertexSplitEdge(pBreakerEdge,
                                                                             dParam,
                                                                             out pNewEdge1,
                                                                             out pNewEdge2,
                                                                             out pNewVertex);
                            }
                            catch
                            {
                                continue;
                            }

                            // A split that throws or fails leaves the piece whole, and the next
                            // piece is tried.
                            if (rStatus != IwStatus.Success)
                            {
                                continue;
                            }

                            IwEdgeuse ppCCWEdgeuse, ppCWEdgeuse;
                            // After the split, the neighbouring edgeuses on the new edges are
                            // appended, so later parameters can split them further; the loop then
                            // moves on to the next parameter.
                            ppCCWEdgeuse = pBreaker.CCWEdgeuse;
                            ppCWEdgeuse = pBreaker.CWEdgeuse;

                            if (ppCCWEdgeuse.Edge == pNewEdge1
                                || ppCCWEdgeuse.Edge == pNewEdge2)
                            {
                                rEUToSplit.Add(ppCCWEdgeuse);
                            }

                            if (ppCWEdgeuse.Edge != pNewEdge1
                                && ppCWEdgeuse.Edge != pNewEdge2)
                            {
                                break;
                            }

                            rEUToSplit.Add(ppCWEdgeuse);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes edgeuses that are much shorter than the average length of the passed edge-uses
        /// </summary>
        public static void my_remove_small_stuff(List<IwEdgeuse> rEdgeuses)
        {
            List<IwEdgeuse> rFilteredEUs = new List<IwEdgeuse>();

            List<double> rLengths = new List<double>();
            double dLength = 0.0;
            for (int i = 0; i < rEdgeuses.Count; i++)
            {
                IwEdgeuse pEdgeuse = rEdgeuses[i];
                double dCandidature = pEdgeuse.Edge.Curve.ApproximateLength(pEdgeuse.Edge.Interval, 5);
                rLengths.Add(dCandidature);
                dLength += dCandidature;
            }
            for (int i = 0; i < rLengths.Count; i++)
            {
                // Keeps pieces longer than a tenth of the summed length, e.g. 10, 10 and 0.5
                // (limit 2.05) keep both tens. Ten or more equal pieces are all removed, since
                // none exceeds the limit.
                if (rLengths[i] > dLength / 10.0)
                {
                    rFilteredEUs.Add(rEdgeuses[i]);
                }
            }

            rEdgeuses.Clear();
            rEdgeuses.AddRange(rFilteredEUs);
        }

        static void my_extract_gaps(List<IwEdgeuse> rEdgeuses,
                                                List<IwEdgeuse> rRadialEdgeuses,
                                                List<IwEdgeuse> rGapEdgeuses)
        {
            List<IwEdgeuse> KeepThem = new List<IwEdgeuse>();

            for (int i = 0; i < rEdgeuses.Count; i++)
            {
                IwEdgeuse pEdgeuse = rEdgeuses[i];
                bool bAdded = false;

                // A piece is kept when its middle parameter falls in some piece of the other side;
                // the others are appended to the gap list, which is not cleared here.
                double dTestCenter = pEdgeuse.Edge.Interval.Evaluate(.5);
                for (int j = 0; j < rRadialEdgeuses.Count; j++)
                {
                    if (rRadialEdgeuses[j].Edge.Interval.ContainsValue(dTestCenter, 1.0e-10))
                    {
                        KeepThem.Add(pEdgeuse);
                        bAdded = true;
                        break;
                    }
                }
                if (!bAdded)
                {
                    rGapEdgeuses.Add(pEdgeuse);
                }
            }

            rEdgeuses.Clear();
            rEdgeuses.AddRange(KeepThem);
        }
    }
}
