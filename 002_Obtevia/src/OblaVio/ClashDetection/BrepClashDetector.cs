/*
 * Classifies how two solids, or a solid and one face, clash. Each Run sets the 3D tolerance, then
 * walks two spatial trees of faces pair by pair, and hands each pair of faces whose boxes overlap
 * to the face clash detector. Face clashes other than None or Unknown go into a list held on the
 * instance; it is cleared at the start of every Run and checked after each addition to decide
 * whether the walk can stop. Finish then reduces the list to one BrepClashType. It uses the
 * topology at each contact and point-containment samples to tell which solid lies inside the
 * other.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Polygon;
using OblaVio.BrepAnalysis;
using OblaVio.MathUtilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using OblaVio.BrepVariants;

namespace OblaVio.ClashDetection
{
    internal partial class BrepClashDetector : IwGlobalSolver<IwAObject>
    {
        /// <summary>
        /// Read for the tolerance, early stopping and Finish on every Run. The face detector got
        /// its own copy of this struct in the constructor, so replacing the options later does not
        /// reach it.
        /// </summary>
        public ClashOptions Options { get; set; }

        public BrepClashDetector(ClashOptions options)
        {
            this.Options = options;
            this._faceClashDetector = new FaceClashDetector(options);
            this.SetSolverOperation(IwSolverOperationType.IntersectionTest);
            this.SetOperationCategory(IwOperationCategory.OperationOther);
            // Two trees match the two-node branches that AreReadyForLocalSolve and LocalSolve
            // index as [0] and [1].
            this.SetNumTrees(2);
        }

        public BrepClashResult Run(Brep brep, Brep other)
        {
            // With no soft distance, tolerances of 0.001 and 0.002 give a 3D tolerance of 0.003
            // for this run.
            this.Set3DTolerance(Options.SoftClashDistance ?? (brep.GetTolerance() + other.GetTolerance()));
            // Clears clashes left from an earlier Run on this instance; the list is still null
            // before the first clash is ever recorded.
            this._faceClashInfos?.Clear();
            if (brep.IsEmpty() || other.IsEmpty())
                return BrepClashResult.Error;
            // Both solids need a cache whose FaceTree indexes their faces; a missing cache yields
            // Error, not an exception.
            var cache = brep.GetCache(true);
            var iwBrepCache = other.GetCache(true);
            if (cache == null || iwBrepCache == null)
                return BrepClashResult.Error;
            
            try
            {
                this.SolveTrees(cache.FaceTree, iwBrepCache.FaceTree);
                return this.Finish(brep, other);
            }
            catch (Exception ex)
            {
                // Any exception during traversal or classification is logged and turned into
                // Error, so callers never see a throw from here.
                Obtevia.QLog.LogError()?.Message("BrepClashSolver failed: " + ex.Message);
                return BrepClashResult.Error;
            }
        }

        public BrepClashResult Run(Brep brep, Face face, IwExtent3d faceExtents)
        {
            // A face of the same solid would clash with that solid's own faces, so this case is
            // rejected as Error.
            if ((IwAObject)brep.Get() == (IwAObject)face.Brep.Get())
                return BrepClashResult.Error;
            this.Set3DTolerance(Options.SoftClashDistance ?? (brep.GetTolerance() + face.GetTolerance()));
            this._faceClashInfos?.Clear();
            if (brep.IsEmpty() || face.IsNull())
                return BrepClashResult.Error;
            var cache = brep.GetCache(true);
            if (cache == null)
                return BrepClashResult.Error;

            // A one-entry tree bounded by the given extents and holding only this face lets the
            // same tree walk serve as in the solid-to-solid case.
            var iwBrepCache = new IwTree<IwAObject>(faceExtents);
            iwBrepCache.AddToSpatialTree(in faceExtents, face.Get());
            try
            {
                this.SolveTrees(cache.FaceTree, iwBrepCache);
                // Finish receives the face's owning solid, so containment samples are taken
                // against that whole solid and not just the face.
                return this.Finish(brep, face.Brep);
            }
            catch (Exception ex)
            {
                Obtevia.QLog.LogError()?.Message("BrepClashSolver failed: " + ex.Message);
                return BrepClashResult.Error;
            }
        }

        /// <summary>
        /// Turns the collected face clashes into one solid-level type; outside Binary mode one
        /// Intersection alone settles it as Interpenetration.
        /// </summary>
        private BrepClashResult Finish(Brep brep, Brep other)
        {
            BrepClashType type = BrepClashType.Unknown;
            var brepInside = Brep.Empty();
            // No face clash means the solids are apart or one holds the other; sampling decides. A
            // contained solid is Unclassified in Binary mode and NoClashWithDistance otherwise.
            if (_faceClashInfos == null || _faceClashInfos.Count == 0)
            {
                brepInside = this.GetBrepInside(brep, other, Face.Empty(), Face.Empty(), out _);
                type = brepInside.IsEmpty() ? BrepClashType.NoClash :
                    (Options.Mode == ClashMode.Binary ? BrepClashType.Unclassified : BrepClashType.NoClashWithDistance);
            }
            else if (Options.Mode == ClashMode.Binary)
            {
                // Binary mode stops at the first face clash, so the list cannot support a finer
                // type.
                type = BrepClashType.Unclassified;
            }
            else if (this._faceClashInfos.Any(info => info.ClashType == FaceClashType.Intersection))
                type = BrepClashType.Interpenetration;
            else if (_faceClashInfos.All(info => info.ClashType == FaceClashType.Overlapping))
                type = BrepClashType.Coincident;
            else if (this._faceClashInfos.All(info => info.ClashType == FaceClashType.Distance))
            {
                // Only Distance pairs were found: NoClashWithDistance if one solid lies inside the
                // other, otherwise Distance.
                brepInside = this.GetBrepInside(brep, other, Face.Empty(), Face.Empty(), out _);
                type = brepInside.IsEmpty() ? BrepClashType.Distance : BrepClashType.NoClashWithDistance;
            }
            else
            {
                // For mixed touch results involving an IwBrep, only the first clash's face pair
                // seeds the sampling. Crossing samples give Interpenetration; otherwise the result
                // is TouchInside if a solid is inside and Touch if not.
                if (brep.Is<IwBrep>() || other.Is<IwBrep>())
                {
                    brepInside = this.GetBrepInside(brep, other, this._faceClashInfos[0].FaceA, this._faceClashInfos[0].FaceB, out bool cross);
                    type = cross ? BrepClashType.Interpenetration : brepInside.IsEmpty() ? BrepClashType.Touch : BrepClashType.TouchInside;
                }
                else
                {
                    // Flags are ORed over all clashes, and the loop stops once both touch kinds
                    // are seen. The outcome is Interpenetration if both were seen, Touch or
                    // TouchInside if only one was, then Touch for Distance plus Overlapping, then
                    // Distance, then Coincident.
                    bool hasTouchOutside = false, hasTouchInside = false, hasCoincidence = false, hasDistance = false;
                    foreach (var clashInfo in _faceClashInfos)
                    {
                        ClassifyClashAdvanced(in clashInfo, out bool touchOutside, out bool touchInside, 
                            out var touchInsideBrep, out bool coincident, out bool distance);
                        
                        // Accumulate classification flags
                        hasTouchOutside |= touchOutside;
                        hasTouchInside |= touchInside;
                        hasCoincidence |= coincident;
                        hasDistance |= distance;
                        
                        // Store brep inside if we found one and don't have one yet
                        if (brepInside.IsEmpty() && !touchInsideBrep.IsEmpty())
                            brepInside = touchInsideBrep;
                        
                        // Early exit optimization - if we find both touch types, it's interpenetration
                        if (hasTouchOutside && hasTouchInside)
                            break;
                    }

                    // Determine final clash type based on collected flags
                    if (hasTouchOutside && !hasTouchInside)
                        type = BrepClashType.Touch;
                    else if (!hasTouchOutside && hasTouchInside)
                        type = BrepClashType.TouchInside;
                    else if (hasTouchOutside && hasTouchInside)
                        type = BrepClashType.Interpenetration;
                    else if (hasDistance && hasCoincidence)
                        type = BrepClashType.Touch;
                    else if (hasDistance)
                        type = BrepClashType.Distance;
                    else if (hasCoincidence)
                        type = BrepClashType.Coincident;
                    else
                        type = BrepClashType.Unknown;
                }
            }

            // The clash list is attached only when it has entries; otherwise the result carries
            // null.
            return new BrepClashResult(type, brepInside, _faceClashInfos?.Count > 0 ? _faceClashInfos : null);
        }

        /// <summary>
        /// Overlapping and Distance pairs set only their own flag and skip topology. Other types
        /// are inspected only when a Solution exists; otherwise all flags stay false.
        /// </summary>
        private void ClassifyClashAdvanced(in FaceClashResult faceClash, out bool touchOutside, out bool touchInside, 
            out Brep brepInside, out bool coincident, out bool distance)
        {
            touchOutside = false;
            touchInside = false;
            brepInside = Brep.Empty();
            coincident = false;
            distance = false;
            
            if (faceClash.ClashType == FaceClashType.Overlapping)
            {
                coincident = true;
                return;
            }
            if (faceClash.ClashType == FaceClashType.Distance)
            {
                distance = true;
                return;
            }
            if (faceClash.Solution.HasValue)
            {
                var solution = faceClash.Solution.Value;
                ClassifyTouchSolution(in solution, out touchOutside, out touchInside, out brepInside);
            }
        }

        private void ClassifyTouchSolution(in IwSolution solution, out bool touchOutside, out bool touchInside, out Brep brepInside)
        {
            touchOutside = false;
            touchInside = false;
            brepInside = Brep.Empty();
            // Dispatches on the kinds of the solution's two objects, reusing one classifier with
            // the arguments swapped for mirrored pairs. A face-face pair has no branch, so its
            // flags stay false.
            if (solution.m_apObjects[0] is IwPolyVertex polyVertexA)
            {
                if (solution.m_apObjects[1] is IwPolyVertex polyVertexB)
                    ClassifyTouchPolyVertexPolyVertex(polyVertexA, polyVertexB, out touchOutside, out touchInside, out brepInside);
                else if (solution.m_apObjects[1] is IwPolyEdge polyEdgeB)
                    ClassifyTouchPolyEdgePolyVertex(polyEdgeB, polyVertexA, out touchOutside, out touchInside, out brepInside);
                else if (solution.m_apObjects[1] is IwPolyFace polyFaceB)
                    ClassifyTouchPolyFacePolyVertex(polyFaceB, polyVertexA, out touchOutside, out touchInside, out brepInside);
            }
            else if (solution.m_apObjects[0] is IwPolyEdge polyEdgeA)
            {
                if (solution.m_apObjects[1] is IwPolyVertex polyVertexB)
                    ClassifyTouchPolyEdgePolyVertex(polyEdgeA, polyVertexB, out touchOutside, out touchInside, out brepInside);
                else if (solution.m_apObjects[1] is IwPolyEdge polyEdgeB)
                    ClassifyTouchPolyEdgePolyEdge(polyEdgeA, polyEdgeB, out touchOutside, out touchInside, out brepInside);
                else if (solution.m_apObjects[1] is IwPolyFace polyFaceB1)
                    ClassifyTouchPolyFacePolyEdge(polyFaceB1, polyEdgeA, out touchOutside, out touchInside, out brepInside);
            }
            else if (solution.m_apObjects[0] is IwPolyFace polyFaceA)
            {
                if (solution.m_apObjects[1] is IwPolyVertex polyVertexB1)
                    ClassifyTouchPolyFacePolyVertex(polyFaceA, polyVertexB1, out touchOutside, out touchInside, out brepInside);
                else if (solution.m_apObjects[1] is IwPolyEdge polyEdgeB1)
                    ClassifyTouchPolyFacePolyEdge(polyFaceA, polyEdgeB1, out touchOutside, out touchInside, out brepInside);
            }
        }

        /// <summary>
        /// Never sets touchOutside, and looks only at the first edge of each vertex.
        /// </summary>
        private void ClassifyTouchPolyVertexPolyVertex(
          IwPolyVertex vertexA,
          IwPolyVertex vertexB,
          out bool touchOutside,
          out bool touchInside,
          out Brep brepInside)
        {
            touchOutside = false;
            touchInside = false;
            brepInside = Brep.Empty();
            var iwPolyEdge1 = vertexA.FirstPolyEdge;
            var iwPolyEdge2 = vertexB.FirstPolyEdge;
            // The direction of A's first edge (GetLine's second output) is tested against vertex
            // B. If it points inside, A's solid is reported inside; otherwise the mirror test runs
            // with B's edge against A.
            iwPolyEdge1.GetLine(out _, out var bin1);
            if (IsVectorInsideVertex(vertexB, bin1))
            {
                touchInside = true;
                brepInside = vertexA.PolyBrep;
            }
            else
            {
                iwPolyEdge2.GetLine(out _, out var bin2);
                if (!IsVectorInsideVertex(vertexA, bin2))
                    return;
                touchInside = true;
                brepInside = vertexB.PolyBrep;
            }
        }

        private void ClassifyTouchPolyEdgePolyVertex(
          IwPolyEdge edge,
          IwPolyVertex vertex,
          out bool touchOutside,
          out bool touchInside,
          out Brep brepInside)
        {
            touchOutside = false;
            touchInside = false;
            brepInside = Brep.Empty();
            // Each edge at the vertex votes, inside when its direction lies in the edge's sector.
            // Three edges all inside give TouchInside with the vertex's solid. Two inside and one
            // outside set both flags, which Finish turns into Interpenetration. No edges means no
            // vote.
            foreach (var polyEdge in vertex.EnumeratePolyEdges())
            {
                polyEdge.GetLine(out IwVector3d _, out IwVector3d line);
                if (ClassifyVectorInSector(edge, line))
                    touchInside = true;
                else
                    touchOutside = true;
            }
            // The solid is reported inside only when at least one edge voted inside and none voted
            // outside.
            if (!touchInside | touchOutside)
                return;
            brepInside = vertex.PolyBrep;
        }

        private void ClassifyTouchPolyEdgePolyEdge(
          IwPolyEdge edgeA,
          IwPolyEdge edgeB,
          out bool touchOutside,
          out bool touchInside,
          out Brep brepInside)
        {
            touchOutside = false;
            touchInside = false;
            brepInside = Brep.Empty();
            // A lamina edge on either side counts only as an outside touch.
            if (edgeA.IsLamina() || edgeB.IsLamina())
            { 
                touchOutside = true;
                return;
            }
            // A non-manifold edge contributes no flag at all.
            if (!edgeA.IsManifold() || !edgeB.IsManifold())
                return;
            // A non-null overlap within the summed edge tolerances means the edges run along each
            // other, which needs the sector tests. Crossing edges take the other branch.
            var tol = edgeA.Tolerance + edgeB.Tolerance;
            var overlapSegment = IwGeometryUtilities.GetOverlapSegment(
                edgeA.StartPoint, edgeA.EndPoint,
                edgeB.StartPoint, edgeB.EndPoint,
                tol);
            if (overlapSegment != null)
                ClassifyTouchPolyEdgePolyEdgeParallel(edgeA, edgeB, out touchOutside, out touchInside, out brepInside);
            else
            {
                // A crossing always counts as outside. When the non-parallel test returns true,
                // inside is added too, and both flags together become Interpenetration.
                touchOutside = true;
                if (!ClassifyTouchPolyEdgePolyEdgeNonParallel(edgeA, edgeB))
                    return;
                touchInside = true;
            }
        }

        private void ClassifyTouchPolyEdgePolyEdgeParallel(
          IwPolyEdge edgeA,
          IwPolyEdge edgeB,
          out bool touchOutside,
          out bool touchInside,
          out Brep brepInside)
        {
            touchOutside = false;
            touchInside = false;
            brepInside = Brep.Empty();
            // flag11 and flag12 test the binormals of edgeA and of edgeA's radial against edgeB's
            // sector; flag21 and flag22 do the reverse.
            bool flag11 = ClassifyVectorInSector(edgeB, edgeA.ComputeBinormal());
            bool flag12 = ClassifyVectorInSector(edgeB, edgeA.Radial.ComputeBinormal());
            bool flag21 = ClassifyVectorInSector(edgeA, edgeB.ComputeBinormal());
            bool flag22 = ClassifyVectorInSector(edgeA, edgeB.Radial.ComputeBinormal());
            // If both A binormals fall in B's sector, A's solid is inside. If only one does, both
            // flags are set. The B tests are used only when flag11 is false.
            if (flag11)
            {
                touchInside = true;
                touchOutside = !flag12;
                if (!flag12)
                    return;
                brepInside = edgeA.PolyBrep;
            }
            else
            {
                if (!flag21)
                    return;
                touchInside = true;
                touchOutside = !flag22;
                if (!flag22)
                    return;
                brepInside = edgeB.PolyBrep;
            }
        }

        private void ClassifyTouchPolyFacePolyVertex(
          IwPolyFace face,
          IwPolyVertex vertex,
          out bool touchOutside,
          out bool touchInside,
          out Brep brepInside)
        {
            touchOutside = false;
            touchInside = false;
            brepInside = Brep.Empty();

            var normal = face.GetNormal();
            foreach (var startingEdge in vertex.EnumerateStartingEdges())
            {
                startingEdge.GetLine(out IwVector3d _, out var bin);
                // The angle between the face normal and each starting edge's direction is checked.
                // 135° votes inside and 45° votes outside; 90.005° lies within 0.01 of 90 and
                // casts no vote.
                double angle = normal.AngleBetweenInDegrees(in bin);
                if (DoubleCompare.Greater(angle, 90.0, 0.01))
                    touchInside = true;
                else if (DoubleCompare.Less(angle, 90.0, 0.01))
                    touchOutside = true;
            }

            // The vertex's solid is inside only when some edge pointed inward and none outward.
            if (touchOutside || !touchInside)
                return;
            brepInside = vertex.PolyBrep;
        }

        private void ClassifyTouchPolyFacePolyEdge(
          IwPolyFace face,
          IwPolyEdge edge,
          out bool touchOutside,
          out bool touchInside,
          out Brep brepInside)
        {
            touchOutside = false;
            touchInside = false;
            brepInside = Brep.Empty();
            // A lamina edge counts only as outside; a non-manifold edge adds nothing.
            if (edge.IsLamina())
            {
                touchOutside = true;
            }
            else
            {
                if (!edge.IsManifold())
                    return;
                var normal = face.GetNormal();
                foreach (var edge1 in edge.EnumerateAllRadials())
                {
                    var polyFace = edge1.PolyFace;
                    var bin = edge1.ComputeBinormal();
                    // Unlike the vertex case, a radial binormal within 0.01 of 90° counts as
                    // outside rather than casting no vote.
                    if (DoubleCompare.Greater(normal.AngleBetweenInDegrees(in bin), 90.0, 0.01))
                    {
                        touchInside = true;
                    }
                    else
                    {
                        touchOutside = true;
                    }
                }

                if (touchOutside || !touchInside)
                    return;
                brepInside = edge.PolyBrep;
            }
        }

        /// <summary>
        /// Tests a sample point of each model, from the given face when one is found, against the
        /// other model; the solids cross when a model has samples both inside and outside the other.
        /// </summary>
        private Brep GetBrepInside(Brep brep, Brep otherBrep, Face face, Face otherFace, out bool cross)
        {
            // Empty faces leave the preferred samples null, and IsSampleInside skips null points.
            IwVector3d? pointInFace = null;
            if (!face.IsNull())
                pointInFace = TopologyAnalysis.GetPointInFace(face);
            IwVector3d? pointInSmallerFace = null;
            if (!otherFace.IsNull())
                pointInSmallerFace = TopologyAnalysis.GetPointInFace(otherFace);
            cross = false;
            // The first solid is tested first, and the second only when the first is not inside.
            // cross can therefore pick up crossings from both calls before the empty result is
            // returned.
            if (IsSampleInside(brep, otherBrep, pointInFace, ref cross))
                return brep;
            if (IsSampleInside(otherBrep, brep, pointInSmallerFace, ref cross))
                return otherBrep;
            return Brep.Empty();
        }

        /// <summary>
        /// A sample on the other model's boundary (a touching face pair's point can lie on the
        /// contact) decides nothing, so the model's face points and vertices are all tested: the
        /// model is inside when those off that boundary all lie inside, and the solids cross when
        /// some lie inside and some outside (faces meeting only at boundaries, as boxes overlapping
        /// with faces in common planes).
        /// </summary>
        private static bool IsSampleInside(Brep brep, Brep otherBrep, IwVector3d? sample, ref bool cross)
        {
            // The given sample comes first, followed by one point per face and every vertex;
            // GetPointInFace can give null, and those entries are filtered out below.
            var samples = brep.EnumerateFaces().Select(f => TopologyAnalysis.GetPointInFace(f))
                .Concat(brep.EnumerateVertices().Select(v => (IwVector3d?)v.GetPoint())).Prepend(sample);
            bool inside = false, outside = false;
            foreach (var point in samples.Where(p => p != null))
            {
                // A point failing the first test counts as outside. A point that passes it but
                // fails the second test counts toward neither flag.
                if (!otherBrep.IsPointInsideBrep(point!.Value, otherBrep.GetTolerance(), true, out _))
                    outside = true;
                else if (otherBrep.IsPointInsideBrep(point.Value, otherBrep.GetTolerance(), false, out _))
                    inside = true;
            }
            // ORed so that a crossing found by an earlier call for the other solid is kept.
            cross |= inside && outside;
            return inside && !outside;
        }

        /// <summary>
        /// The walk starts from the root nodes of both trees.
        /// </summary>
        private void SolveTrees(
        IwTree<IwAObject> tree1,
        IwTree<IwAObject> tree2)
        {
            var nodes = new[] { tree1.TopNode, tree2.TopNode };
            this.SolveBranch(nodes);
        }

        /// <summary>
        /// Checked before descending, so once the stop condition holds, every remaining branch
        /// returns at once.
        /// </summary>
        public override void SolveBranch(IwTreeNode<IwAObject>[] apBranch)
        {
            if (this.CanFinishNow())
            {
                return;
            }
            base.SolveBranch(apBranch);
        }

        /// <summary>
        /// A branch is ready for a local solve as soon as either node holds objects.
        /// </summary>
        public override bool AreReadyForLocalSolve(IwTreeNode<IwAObject>[] apBranch)
        {
            return apBranch[0].NumberOfObjectsInNode > 0 || apBranch[1].NumberOfObjectsInNode > 0;
        }

        /// <summary>
        /// Pairs objects only when both nodes hold some. Each node1 object is first tested against
        /// node2's whole box to skip the inner loop, and the walk stops right after a clash that
        /// satisfies CanFinishNow.
        /// </summary>
        public override void LocalSolve(IwTreeNode<IwAObject>[] branches, out bool rbNeedsMoreSubdivision)
        {
            rbNeedsMoreSubdivision = false;
            IwTreeNode<IwAObject> node1 = branches[0];
            IwTreeNode<IwAObject> node2 = branches[1];
            if (node1.NumberOfObjectsInNode > 0 && node2.NumberOfObjectsInNode > 0)
            {
                foreach (var node1Object in node1.EnumerateObjectsInNode())
                {
                    if (ExtentsClash(in node1Object.m_sBBox, in node2.m_sBBox))
                    {
                        foreach (var node2Object in node2.EnumerateObjectsInNode())
                        {
                            if (ExtentsClash(in node1Object.m_sBBox, in node2Object.m_sBBox))
                            {
                                this.CheckClash(node1Object.m_pObject, node2Object.m_pObject);
                                if (this.CanFinishNow())
                                {
                                    rbNeedsMoreSubdivision = false;
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            // Further subdivision is requested unless neither node has a first child.
            if (node1.m_pChild1 == null)
            {
                if (node2.m_pChild1 == null)
                    return;
            }
            rbNeedsMoreSubdivision = true;
        }

        /// <summary>
        /// Binary mode ends at the first face clash; other modes go on until an Intersection,
        /// because it already fixes the result as Interpenetration.
        /// </summary>
        private bool CanFinishNow()
        {
            if (_faceClashInfos == null || _faceClashInfos.Count == 0)
            {
                return false;
            }
            if (Options.Mode == ClashMode.Binary)
            {
                return true;
            }
            if (this._faceClashInfos[_faceClashInfos.Count - 1].ClashType == FaceClashType.Intersection)
                return true;
            return false;
        }

        /// <summary>
        /// Boxes count as clashing unless they are apart by more than the run's 3D tolerance, so
        /// gaps within tolerance still reach the face test.
        /// </summary>
        private bool ExtentsClash(in IwExtent3d ext1, in IwExtent3d ext2)
        {
            return !ext1.AreDisjoint(in ext2, this.m_d3dTolerance);
        }

        /// <summary>
        /// Objects that are neither IwFace nor IwPolyFace become empty faces and are ignored.
        /// </summary>
        private void CheckClash(IwAObject obj1, IwAObject obj2)
        {
            Face face1 = CastToFace(obj1);
            Face face2 = CastToFace(obj2);
            if (face1.IsNull() || face2.IsNull())
                return;
            var clashResult = this._faceClashDetector.Run(face1, face2);
            // None and Unknown are not recorded, so an empty list means no face clash was found.
            if (clashResult.ClashType == FaceClashType.None || clashResult.ClashType == FaceClashType.Unknown)
                return;
            this._faceClashInfos ??= new List<FaceClashResult>();
            this._faceClashInfos.Add(clashResult);
        }

        private static Face CastToFace(IwAObject obj)
        {
            return obj switch
            {
                IwFace face => new Face(face),
                IwPolyFace iwPolyFace => new Face(iwPolyFace),
                _ => Face.Empty()
            };
        }

        /// <summary>
        /// Created lazily on the first recorded clash and appended in discovery order. CanFinishNow
        /// reads the last entry, and Finish reads the first.
        /// </summary>
        private List<FaceClashResult> _faceClashInfos;
        private FaceClashDetector _faceClashDetector;

        /// <summary>
        /// Gives true when the binormal's dot product with the plane normal is positive beyond tol,
        /// false when it is negative beyond tol, and null when it lies within tol. With tol 0.01, a
        /// dot of 0.5 gives true and 0.004 gives null.
        /// </summary>
        private static bool? ClassifyBinormalSide(
            IwVector3d bin,
            ref DivisionPlane plane)
        {
            double num = bin.Dot(in plane.divisionPlaneNormal);
            if (DoubleCompare.Positive(num, plane.tol))
                return true;
            if (DoubleCompare.Negative(num, plane.tol))
                return false;
            return null;
        }

        [StructLayout(LayoutKind.Auto)]
        private struct DivisionPlane
        {
            public IwVector3d divisionPlaneNormal;
            public double tol;
        }
    }
}
