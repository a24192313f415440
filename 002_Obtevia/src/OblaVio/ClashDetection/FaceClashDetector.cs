#nullable disable

using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using OblaVio;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.ClashDetection;
using OblaVio.Enumerators;
using OblaVio.MathUtilities;
using System;
using static Obtevia.QLog;

namespace OblaVio.ClashDetection;

/// <summary>
/// Detects if two faces/surfaces are clashing
/// </summary>
public partial class FaceClashDetector
{
    public ClashOptions Options;

    public FaceClashDetector(ClashOptions options)
    {
        Options = options;
    }

    /// <summary>
    /// Performs a clash detection between two faces and returns the results.
    /// </summary>
    /// <param name="face"></param>
    /// <param name="otherFace"></param>
    /// <returns></returns>
    public FaceClashResult Run(OblaVio.BrepVariants.Face face, OblaVio.BrepVariants.Face otherFace)
    {
        if (face.IsNull() || otherFace.IsNull())
        {
            return new FaceClashResult(face, otherFace, FaceClashType.Unknown);
        }

        // The larger of the two face tolerances is the gap below which the faces count as touching
        // rather than apart.
        double maxTolerance = Math.Max(face.GetTolerance(), otherFace.GetTolerance());

        try
        {
            // Two polygonal faces take the mesh path; any other pairing, including one polygonal
            // and one trimmed face, goes through the closest-point search.
            if (face.Get() is IwPolyFace faceA && otherFace.Get() is IwPolyFace faceB)
            {
                return PolyPolyClash(faceA, faceB);
            }
            else
            {
                if (!face.GetFacesClosestPoints(otherFace, out bool intersection, out IwVector3d ptOnFace1, out IwVector3d ptOnFace2))
                {
                    return new FaceClashResult(face, otherFace, FaceClashType.Unknown);
                }

                // create embedded solution
                var solution = new IwSolution();
                solution.m_lNumObjects = 2;
                solution.m_apObjects[0] = face.Get();
                solution.m_apObjects[1] = otherFace.Get();

                // The solution value carries the closest-point distance even when the result is
                // later classified as an intersection.
                solution.m_vStart.m_dSolutionValue = ptOnFace1.DistanceBetween(ptOnFace2);

                int varNum = 0;
                // A trimmed IwFace adds two variables (its surface uv), and any other face adds
                // three (xyz). So m_lNumVariables ends at 4, 5 or 6. For example, a trimmed face
                // paired with a poly face gives 2 + 3 = 5.
                void FillSolutionEnd(OblaVio.BrepVariants.Face o, IwVector3d pt)
                {
                    if (o.Get() is IwFace oS)
                    {
                        // get the trimmed surface and drop points
                        IwVector2d uv = oS.Surface.DropPoint(pt, oS.Tolerance) ?? IwVector2d.Zero;

                        solution.m_vStart[varNum++] = uv.x;
                        solution.m_vStart[varNum++] = uv.y;
                    }
                    else
                    {
                        solution.m_vStart[varNum++] = pt.x;
                        solution.m_vStart[varNum++] = pt.y;
                        solution.m_vStart[varNum++] = pt.z;
                    }
                }

                FillSolutionEnd(face, ptOnFace1);
                FillSolutionEnd(otherFace, ptOnFace2);

                solution.m_lNumVariables = varNum;

                // An intersection is reported before any distance test, so the tolerance and
                // soft-clash checks apply only to faces that do not intersect. Two faces at distance
                // zero (exact, or one exact and one polygonal) intersect only when they cross;
                // meeting at their boundaries or lying on one another, they touch.
                if (intersection && FacesCross(face, otherFace, maxTolerance))
                {
                    return new FaceClashResult(face, otherFace, FaceClashType.Intersection, solution);
                }

                double distance = ptOnFace1.DistanceBetween(ptOnFace2);

                FaceClashType resultType;
                // A distance within maxTolerance counts as a touch. For example, with tolerances
                // 0.01 and 0.001 and a distance of 0.005, the result is Touch. At 0.02 it becomes
                // Distance if that is below SoftClashDistance, otherwise None.
                if (!DoubleCompare.Zero(distance, maxTolerance))
                {
                    // detect a soft clash
                    if (Options.SoftClashDistance.HasValue && DoubleCompare.Less(distance, Options.SoftClashDistance.Value))
                    {
                        resultType = FaceClashType.Distance;
                    }
                    else
                    {
                        resultType = FaceClashType.None;
                    }

                    return new FaceClashResult(face, otherFace, resultType, solution);
                }

                resultType = FaceClashType.Touch;
                return new FaceClashResult(face, otherFace, resultType, solution);
            }
        }
        catch (Exception e)
        {
            // Any failure inside the check is logged and reported as Unknown instead of being
            // thrown to the caller.
            LogError()?.Message("Face clash detection failed: " + e.Message);
            return new FaceClashResult(face, otherFace, FaceClashType.Unknown);
        }
    }

    private FaceClashResult PolyPolyClash(IwPolyFace faceA, IwPolyFace faceB)
    {
        // returns true in the bool parameter if the faces are coincident
        faceA.CoincidenceCheck(faceB, faceA.Tolerance + faceB.Tolerance, out bool resultIsTrue);

        if (resultIsTrue)
        {
            return PolyPolyCoincident(faceA, faceB);
        }

        return PolyPolyGeneral(faceA, faceB);
    }

    /// <summary>
    /// This method checks of one Faces is completely contained on the surface of another face
    /// </summary>
    private FaceClashResult PolyPolyCoincident(IwPolyFace faceA, IwPolyFace faceB)
    {
        bool canStop = false;
        bool haveCommonArea = false;
        IwSolution? validSolution = null;

        // One classifier is shared by every edge test of both passes. Each edge test clears and
        // refills its intervals, and the finally block disposes it.
        IwLineSegClass segClass = new IwLineSegClass(16, IwVector3d.Zero, IwVector3d.UnitX, faceA.Tolerance);

        try
        {
            // edges of B vs poly face A
            ClassifyPolyEdgesOnCoincidentPolyFace(faceA, faceB, false);

            // edges of A vs poly face B
            ClassifyPolyEdgesOnCoincidentPolyFace(faceB, faceA, true);

            // handle obvious outcomes
            if (validSolution.HasValue && Options.Mode == ClashMode.Binary)
            {
                return new FaceClashResult(faceA, faceB, FaceClashType.Unclassified, validSolution);
            }

            // Common area takes precedence over a plain touch, because at least one edge point
            // lies inside the other face.
            if (haveCommonArea)
            {
                return new FaceClashResult(faceA, faceB, FaceClashType.Overlapping, validSolution);
            }

            if (validSolution.HasValue)
            {
                return new FaceClashResult(faceA, faceB, FaceClashType.Touch, validSolution);
            }

            // No point on edge was classified on the face,
            if (Options.SoftClashDistance.HasValue)
            {
                if (PolyPolyCoincidentDistanceCheck(faceA, faceB, out validSolution))
                {
                    return new FaceClashResult(faceA, faceB, FaceClashType.Distance, validSolution);
                }
            }

            return new FaceClashResult(faceA, faceB, FaceClashType.None);
        }
        finally
        {
            segClass?.Dispose();
        }

        // For each edge of the given face, classify it on the other coincident poly face
        void ClassifyPolyEdgesOnCoincidentPolyFace(IwPolyFace faceToClassifyOn, IwPolyFace faceWithEdges, bool swapOrder)
        {
            foreach (IwPolyEdge edge in faceWithEdges.EnumerateEdges())
            {
                // Once common area is found, or binary mode has a solution, the remaining edges
                // and the second pass are skipped.
                if (canStop)
                    return;

                // Passing whether a solution already exists lets the classifier skip the edge and
                // vertex checks and look only for on-face points.
                ClassifyPolyEdgeOnCoincidentPolyFace(segClass, faceToClassifyOn, edge, swapOrder, out IwSolution? solution, validSolution.HasValue);

                // Only the first solution found is kept, so later edge or vertex contacts do not
                // replace it.
                if (!validSolution.HasValue)
                    validSolution = solution;

                // The face slot holds the classified face only when an interval midpoint was found
                // on the face, which marks a shared area instead of a boundary contact.
                canStop = haveCommonArea = solution.HasValue && solution.Value.m_apObjects[swapOrder ? 1 : 0] == faceToClassifyOn;

                if (validSolution.HasValue && Options.Mode == ClashMode.Binary)
                {
                    canStop = true;
                }
            }
        }
    }

    /// <summary>
    /// For each edge of the current face, check if the vertices touch the given polyface
    /// </summary>
    private void ClassifyPolyEdgeOnCoincidentPolyFace(IwLineSegClass segClass, IwPolyFace face, IwPolyEdge edge, bool swapOrder, out IwSolution? solution, bool hasValidSolution)
    {
        // Frist of two methods to check if a given edge of the current poly face lies on the given poly face.
        // We use line segment classification using multiple tolerances to decide if we have a touching poly edge

        // Check edge against the given face
        solution = null;

        // Clear any old information
        segClass.Intervals.Clear();

        // This line segments spans the full extend as we want to find all overlaps
        segClass.Intervals.Add(new IwLineSegInterval(new IwExtent1d(0, 1, false)));

        edge.GetLine(out segClass.LineStart, out segClass.LineVec);

        // The combined tolerance lets an edge count as lying on the face when both are within
        // their own tolerance.
        segClass.Tolerance = edge.Tolerance + face.Tolerance;

        face.LineSegOnClassify(true, segClass);

        // Examine the results of the classification, searching for coincidences.
        foreach (IwLineSegInterval itvlOut in segClass.Intervals)
        {
            // Create a result for each overlap interval
            IwSolution sol = new IwSolution();
            sol.m_eSolutionType = IwSolutionType.SingleValue;
            sol.m_lNumObjects = 2;
            // The edge goes into the slot opposite the face. With swapOrder true the edge is
            // object 0 and the face or other topology is object 1.
            sol.m_apObjects[swapOrder? 0: 1] = edge; // face and edge could be swapped

            // An on-face midpoint is the strongest result and ends the edge at once.
            if (CheckPointOnFace(itvlOut.m_vInterval.Mid, itvlOut.m_vMid, ref sol))
            {
                solution = sol;
                return;
            }

            // check if the same result point is on the edge too, therefore a vertex-vertex touch exists
            if (!hasValidSolution && !solution.HasValue)
            {
                if (CheckPointOnEdge(itvlOut.m_vInterval.Mid, itvlOut.m_vMid, ref sol) ||
                  CheckPointOnEdge(itvlOut.m_vInterval.Min, itvlOut.m_vStart, ref sol) ||
                  CheckPointOnEdge(itvlOut.m_vInterval.Max, itvlOut.m_vEnd, ref sol))
                {
                    solution = sol;
                    continue;
                }

                if (CheckPointOnVertex(itvlOut.m_vInterval.Min, itvlOut.m_vStart, ref sol) ||
                    CheckPointOnVertex(itvlOut.m_vInterval.Max, itvlOut.m_vEnd, ref sol))
                {
                    solution = sol;
                    continue;
                }
            }
        }

        bool CheckPointOnFace(double param, IwPolyPointClass pointClass, ref IwSolution sol)
        {
            if (pointClass.PointClass != IwPolyPointClassType.OnFace)
            {
                return false;
            }

            sol.m_apObjects[(swapOrder ? 1 : 0)] = face;
            // The four variables are the edge parameter plus xyz. Without swapping they are xyz at
            // 0 to 2 and the parameter at 3. With swapping the parameter is at 0 and xyz at 1 to
            // 3.
            sol.m_lNumVariables = 4;

            sol.m_vStart[(swapOrder ? 0 : 3)] = param;

            // fill the xyz values found for the solution next to the edge parameter
            int offset = swapOrder ? 1 : 0;
            IwVector3d pt = edge.EvaluatePoint(param);

            sol.m_vStart[offset] = pt.x;
            sol.m_vStart[offset + 1] = pt.y;
            sol.m_vStart[offset + 2] = pt.z;

            return true;
        }

        bool CheckPointOnEdge(double param, IwPolyPointClass pointClass, ref IwSolution sol)
        {
            if (pointClass.PointClass != IwPolyPointClassType.OnEdge)
            {
                return false;
            }

            if (pointClass.ObjectUsed is not IwPolyEdge edge2)
            {
                return false;
            }

            // only works if the edge has "uc" values of range 0-1
            sol.m_apObjects[(swapOrder ? 1 : 0)] = edge2;
            sol.m_lNumVariables = 2;

            IwVector3d other = edge.EvaluatePoint(param);
            edge2.DropPoint(other, out double u, out double v);

            // The two edge parameters follow the object slots: the first variable belongs to
            // object 0, the second to object 1.
            sol.m_vStart[0] = swapOrder ? param : u;
            sol.m_vStart[1] = swapOrder ? u : param;

            return true;
        }

        bool CheckPointOnVertex(double param, IwPolyPointClass pointClass, ref IwSolution sol)
        {
            if (pointClass.PointClass != IwPolyPointClassType.OnVertex)
            {
                return false;
            }

            if (pointClass.ObjectUsed is not IwPolyVertex vertex)
            {
                return false;
            }

            sol.m_apObjects[(swapOrder ? 1 : 0)] = vertex;
            sol.m_lNumVariables = 1;

            // A vertex has no parameter of its own, so the single variable is the parameter on the
            // classified edge.
            sol.m_vStart[0] = param;

            return true;
        }
    }

    private bool PolyPolyCoincidentDistanceCheck(IwPolyFace faceA, IwPolyFace faceB, out IwSolution? solution)
    {
        solution = default;

        // Comparisons against SoftClashDistance use the summed tolerance of both faces.
        double tolerance = faceA.Tolerance + faceB.Tolerance;

        double minDist = double.MaxValue;
        IwTopology topoA = null, topoB = null;
        double edgeParam = -1;

        // Method closed edges closest point
        foreach (var edgeA in faceA.EnumerateEdges())
        {
            foreach (var edgeB in faceB.EnumerateEdges())
            {
                // vertex A to edge B
                CheckVertexToEdge(edgeA.StartVertex, edgeB, false);
                if (!DoubleCompare.GreaterOrEqual(minDist, Options.SoftClashDistance.Value, tolerance))
                    break;

                // vertex B to edge A
                CheckVertexToEdge(edgeB.StartVertex, edgeA, true);
                if (!DoubleCompare.GreaterOrEqual(minDist, Options.SoftClashDistance.Value, tolerance))
                    break;
            }

            if (!DoubleCompare.GreaterOrEqual(minDist, Options.SoftClashDistance.Value, tolerance))
                break;
        }

        if (DoubleCompare.GreaterOrEqual(minDist, Options.SoftClashDistance.Value, tolerance))
            return false;

        // create solution
        IwSolution sol = new IwSolution();
        sol.m_lNumObjects = 2;
        sol.m_apObjects[0] = topoA;
        sol.m_apObjects[1] = topoB;

        if (topoA is IwPolyEdge)
        {
            sol.m_vStart[sol.m_lNumVariables++] = edgeParam;
        }

        if (topoB is IwPolyEdge)
        {
            sol.m_vStart[sol.m_lNumVariables++] = edgeParam;
        }

        // The solution value is the smallest vertex-to-edge distance found.
        sol.m_vStart.m_dSolutionValue = minDist;

        solution = sol;
        return true;

        void CheckVertexToEdge(IwPolyVertex vertex, IwPolyEdge edge, bool swapOrder)
        {
            edge.DropPoint(vertex.Point, out double u, out double distance);
            if (DoubleCompare.GreaterOrEqual(distance, minDist))
                return;

            minDist = distance;
            edgeParam = u;

            IwPolyVertex endVertex = null;
            // A foot point at either end of the edge is reported as that end vertex instead of the
            // edge, giving a vertex-vertex contact.
            if (DoubleCompare.Zero(u))
            {
                endVertex = edge.StartVertex;
            }
            else if (DoubleCompare.Equal(u, 1))
            {
                endVertex = edge.EndVertex;
            }

            // swapOrder keeps faceA's topology in topoA, whichever face the vertex came from.
            if (!swapOrder)
            {
                topoA = vertex;
                topoB = endVertex == null ? edge : endVertex;
            }
            else
            {
                topoA = endVertex == null ? edge : endVertex;
                topoB = vertex;
            }
        }
    }

    private FaceClashResult PolyPolyGeneral(IwPolyFace faceA, IwPolyFace faceB)
    {
        // PASS 1: No face penetration. Determine if there is an intersection line between the
        // two faces.
        // PASS 2: Distance checks are done only if soft clashing is enabled.

        // Compute model extent of the faces
        IwExtent3dBuilder overlapRange = new IwExtent3dBuilder();

        foreach (IwPolyVertex v in faceA.EnumerateVertices())
        {
            overlapRange.AddPoint(v.Point);
        }

        foreach (IwPolyVertex v in faceB.EnumerateVertices())
        {
            overlapRange.AddPoint(v.Point);
        }

        IwExtent3d? overlapExtent = overlapRange.ToExtent();

        if (overlapExtent.HasValue)
        {
            // The extent is grown by a relative 0.1 so the intersection line search is not cut off
            // at the faces' exact bounds. With no vertices the extent stays null and is passed on
            // as null.
            overlapExtent = overlapExtent.Value.GetRelativeExpanded(0.1);
        }

        // First method of checking poly face poly face collision.
        // We search for an intersection line between faceA and faceB.

        // try to find an intersecting line between the given polygonal meshes
        if (faceA.FindIntersectionLine(faceB, overlapExtent, out IwVector3d segStart, out IwVector3d segVec))
        {
            // We now have the intersection line between faceA and faceB
            // Next step is to create and customize a line segment classification on this intersection.
            // This line segment classification evaluates if points on this line are on vertices, edges,
            // inside faces or outside.

            if (ClassifyIntersectionSegmentOnPolyFaces(faceA, faceB, segStart, segVec, out IwSolution? solution) && solution.HasValue)
            {
                // Clash/solution found, generate solution
                if (Options.Mode == ClashMode.Binary)
                {
                    return new FaceClashResult(faceA, faceB, FaceClashType.Unclassified, solution);
                }

                // The result is an intersection only when both solution objects are the faces
                // themselves. A solution on an edge or vertex means the faces only touch along
                // their boundary.
                FaceClashType type = solution.Value.m_apObjects[0] == faceA && solution.Value.m_apObjects[1] == faceB ? 
                    FaceClashType.Intersection : FaceClashType.Touch;

                return new FaceClashResult(faceA, faceB, type, solution);
            }
        }

        // here no intersection between the faces could be detected

        // Method of face poly vertex to the other poly face minimum distance
        if (Options.SoftClashDistance.HasValue)
        {
            // Idea from "Touch or Pierce" paper: "A vertex of a component is considered to be an element of the
            // intersection volume, if the distance to the other component is below a certain tolerance."
            
            if (PolyPolyDistanceCheck(faceA, faceB, out IwSolution? solutionMinDist))
            {
                // min distance found, create result
                FaceClashType result = Options.Mode == ClashMode.Binary ? FaceClashType.Unclassified : FaceClashType.Distance;
                return new FaceClashResult(faceA, faceB, result, solutionMinDist);
            }
        }

        // No adverse clash between faceA and faceB was detected.
        return new FaceClashResult(faceA, faceB, FaceClashType.None);
    }

    /// <summary>
    /// Is the point of the given poly class (method return object) the right result.
    /// </summary>
    /// <param name="cl">The point class object retrieved by IwFace.PointOnClassify</param>
    /// <returns>if the result point is a topology (face, edge or vertex)</returns>
    internal static bool IsPointOnTopology(in IwPolyPointClass cl)
    {
        // OnFace, OnEdge and OnVertex count as contact. Any other class lies outside the topology.
        return cl.PointClass == IwPolyPointClassType.OnFace ||
            cl.PointClass == IwPolyPointClassType.OnEdge ||
            cl.PointClass == IwPolyPointClassType.OnVertex;
    }

    /// <summary>
    /// Copies point info to the given IwSolution object.
    /// </summary>
    /// <param name="ptClass">The point class object holding topology info where the point is placed (face, edge or vertex)</param>
    /// <param name="ptOnSegment">The point on the segment result already calculated</param>
    /// <param name="sol">The output solution the point information is copied to</param>
    /// <param name="numObjects">The current objects count</param>
    /// <param name="numVariables">The current variables count</param>
    internal static void CopyPointToSolution(IwPolyPointClass ptClass, IwVector3d ptOnSegment, ref IwSolution sol, ref int numObjects, ref int numVariables)
    {
        // copy the point class object
        sol.m_apObjects[numObjects++] = (IwObject)ptClass.ObjectUsed;

        // fill variables depending on the class type
        if (ptClass.PointClass == IwPolyPointClassType.OnEdge)
        {
            // The cast relies on OnEdge results always carrying an IwPolyEdge as ObjectUsed.
            IwPolyEdge polyEdge = (IwPolyEdge)ptClass.ObjectUsed;

            // drop point into the edges range
            polyEdge.DropPoint(ptOnSegment, out double u, out double distance);
            sol.m_vStart[numVariables++] = u;
        }
        else if (ptClass.PointClass == IwPolyPointClassType.OnFace)
        {
            // A vertex adds an object but no variables. An edge adds one parameter and a face adds
            // xyz.
            sol.m_vStart[numVariables++] = ptOnSegment.x;
            sol.m_vStart[numVariables++] = ptOnSegment.y;
            sol.m_vStart[numVariables++] = ptOnSegment.z;
        }
    }

    private struct IntersectionSegment
    {
        public IwVector3d segStart;
        public IwVector3d segVec;
    }

    private bool ClassifyIntersectionSegmentOnPolyFaces(IwPolyFace faceA, IwPolyFace faceB, IwVector3d segStart, IwVector3d segVec, out IwSolution? solution)
    {
        solution = null;
        IntersectionSegment a = default;
        a.segStart = segStart;
        a.segVec = segVec;

        using (var segClassA = new IwLineSegClass(16, a.segStart, a.segVec, faceA.Tolerance))
        using (var segClassB = new IwLineSegClass(16, a.segStart, a.segVec, faceB.Tolerance))
        {
            faceA.LineSegOnClassify(true, segClassA); // open = true
            faceB.LineSegOnClassify(true, segClassB); // open = true

            // After homogenizing, both classifiers share the same interval splits. The loop below
            // depends on this when it reads interval i from A and from B together.
            segClassA.Homogenize(segClassB);
            segClassA.CleanupAndValidate(segClassB);
            // Each classifier is rechecked against its own face after cleanup, so the order of
            // these calls matters.
            segClassA.ReCheckForEdgeCoincidences(faceA);
            segClassB.ReCheckForEdgeCoincidences(faceB);

            for (int i = 0; i < segClassA.Intervals.Count; i++)
            {
                var itvlOutFaceA = segClassA.Intervals[i];
                var itvlOutFaceB = segClassB.Intervals[i];

                IwSolution newSolution = new IwSolution();
                newSolution.m_eSolutionType = IwSolutionType.SingleValue;

                if (IsMidpointClash(itvlOutFaceA.m_vInterval.Mid, itvlOutFaceA.m_vMid, itvlOutFaceB.m_vMid, ref newSolution, ref a))
                {
                    solution = newSolution;
                    return true;
                }

                // if the start or end point are on a vertex these results are returned only if no other clashing result is found
                if (!solution.HasValue)
                {
                    // Interval end results are kept only until a better one is found. The loop
                    // continues so a later midpoint result can still return at once.
                    if (IsEndpointClash(itvlOutFaceA.m_vInterval.Min, itvlOutFaceA.m_vStart, itvlOutFaceB.m_vStart, ref newSolution, ref a) ||
                       IsEndpointClash(itvlOutFaceA.m_vInterval.Max, itvlOutFaceA.m_vEnd, itvlOutFaceB.m_vEnd, ref newSolution, ref a))
                    {
                        solution = newSolution;
                        continue;
                    }
                }
            }

            // The method reports success only when a solution was found, so callers checking the
            // return alone skip failed classifications.
            return solution.HasValue;
        }
    }

    private bool PolyPolyDistanceCheck(IwPolyFace faceA, IwPolyFace faceB, out IwSolution? solution)
    {
        solution = null;

        // local function checking vertex of face A to face B, 
        // result object may be swapped to the order of solution object based on swapOrder parameter
        IwSolution sol = new IwSolution();
        sol.m_eSolutionType = IwSolutionType.SingleValue;
        sol.m_lNumObjects = 2;

        bool PolyFaceVertexCheck(IwPolyFace face, IwPolyVertex vertex, bool swapOrder)
        {
            IwVector3d point = face.GetPoint();
            IwVector3d normal = face.GetNormal();

            // project to plane and check distance
            IwVector3d projPt = vertex.Point.ProjectPointToPlane(point, normal);
            double distance = vertex.Point.DistanceBetween(projPt);
            if (DoubleCompare.GreaterOrEqual(distance, Options.SoftClashDistance.Value))
                return false;

            // check if the projected point is in the face (or in the hole of it)
            face.PointInPolygon(projPt, out bool inPolygon, out IwPolyEdge edge, out IwPolyVertex endVertex);

            // A projection that falls outside the polygon does not count, even when the plane
            // distance is small.
            if (!inPolygon)
                return false;

            // check for on vertex or on edge or on surface
            sol.m_apObjects[(swapOrder ? 0 : 1)] = vertex;
            // The hit is classified by priority: end vertex first, then edge with its parameter,
            // then face interior with xyz.
            if (endVertex != null)
            {
                sol.m_apObjects[(swapOrder ? 1 : 0)] = endVertex;
                sol.m_lNumVariables = 0;
            }
            else if (edge != null)
            {
                sol.m_apObjects[(swapOrder ? 1 : 0)] = edge;

                edge.DropPoint(projPt, out double u, out double distanceOnClosedCurve);
                sol.m_vStart[sol.m_lNumVariables++] = u;
            }
            else
            {
                sol.m_apObjects[(swapOrder ? 1 : 0)] = face;
                sol.m_vStart[sol.m_lNumVariables++] = projPt.x;
                sol.m_vStart[sol.m_lNumVariables++] = projPt.y;
                sol.m_vStart[sol.m_lNumVariables++] = projPt.z;
            }

            // We insert the distance for later calculations (if needed) as the solution value.
            sol.m_vStart.m_dSolutionValue = distance;

            return true;
        }

        // local function check edge to edge
        // Calculates shortest distance (if result is within soft tolerance)
        bool PolyEdgeCheck(IwPolyEdge edgeA, IwPolyEdge edgeB)
        {
            double tolerance = edgeA.Tolerance + edgeB.Tolerance;

            // Two slots per result cover the parametric-coincidence case. Only the first slot is
            // used.
            Span<double> paramA = stackalloc double[2];
            Span<double> paramB = stackalloc double[2];
            Span<double> minDist = stackalloc double[2];

            // top. result: 0-no point found, 1-point found, 2-param. coincidence 
            IwGeometryUtilities.SegmentSegmentClosestPoint(edgeA.StartPoint, edgeA.EndPoint,
                edgeB.StartPoint, edgeB.EndPoint,
                tolerance,
                out int typeOfResult,
                paramA, paramB, minDist);

            // A result type of 0 means no closest point exists, so the edge pair is skipped.
            if (typeOfResult == 0)
            {
                return false;
            }

            if (DoubleCompare.GreaterOrEqual(minDist[0], Options.SoftClashDistance.Value))
            {
                return false;
            }

            // set found solution
            sol.m_apObjects[0] = edgeA;
            sol.m_apObjects[1] = edgeB;
            sol.m_lNumVariables = 2;
            sol.m_vStart[0] = paramA[0];
            sol.m_vStart[1] = paramB[0];
            sol.m_vStart.m_dSolutionValue = minDist[0];

            return true;
        }

        // run checks of vertex to poly fc vertex and poly edge on poly edge
        foreach (IwPolyVertex vertex in faceA.EnumerateVertices())
        {
            if (PolyFaceVertexCheck(faceB, vertex, true))
            {
                solution = sol;
                return true;
            }
        }

        foreach (IwPolyVertex vertex in faceB.EnumerateVertices())
        {
            if (PolyFaceVertexCheck(faceA, vertex, false))
            {
                solution = sol;
                return true;
            }
        }

        // The edge pairs catch near contacts where no vertex projects inside the other face, such
        // as two skew edges passing close by.
        foreach (IwPolyEdge edgeA in faceA.EnumerateEdges())
        {
            foreach (IwPolyEdge edgeB in faceB.EnumerateEdges())
            {
                if (PolyEdgeCheck(edgeA, edgeB))
                {
                    solution = sol;
                    return true;
                }
            }
        }

        return false;
    }
}
