/*
 * Marks which triangle edges of a set of tessellated meshes are drawn as feature edges, then evens
 * out the vertex normals. Predict welds all meshes into one FastTriMesh and scores each welded
 * edge by the normalized angle between its adjacent triangle normals, with border edges scoring 1.
 * It then weakens the weaker visible edges of triangles that have more than one, and repeatedly
 * averages each score with its strongest neighbouring edges so that short or isolated creases
 * fade. Finally it writes per-corner ActualEdges flags back into each TriangleMeshOutput and hands
 * the meshes to the normal-smoothing pass chosen by the algorithm setting. Edge keys are ordered
 * vertex pairs from FastTriMesh.OrderEdge, so both directions of an edge share one score.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Numerics;
using Newtonsoft.Json;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Obtevia.Utils;

namespace OblaVio.Tessellation
{
    public partial class ActualEdgeSimpleClassification : IActualEdgeClassification
    {
        /// <summary>
        /// Edge score, as a fraction of pi, at or above which an edge is flagged visible; half of
        /// it is the floor below which a score is discarded altogether.
        /// </summary>
        private double _normalizedAngleTolerance = 0.12;
        /// <summary>
        /// Selects which normal-smoothing pass runs at the end of Predict.
        /// </summary>
        private ESmoothingAlgorithm _smoothingAlgorithm = ESmoothingAlgorithm.eCluster;

        public enum ESmoothingAlgorithm
        {
            eExpensive,
            eCluster
        }

        /// <summary>
        /// The tolerance is compared against acos(dot)/pi, so it lies between 0 and 1; for example
        /// 0.12 flags creases whose normals differ by at least 0.12 × 180 = 21.6 degrees.
        /// </summary>
        public ActualEdgeSimpleClassification(double normalizedAngleTolerance, ESmoothingAlgorithm smoothingAlgorithm)
        {
            _normalizedAngleTolerance = normalizedAngleTolerance;
            _smoothingAlgorithm = smoothingAlgorithm;
        }

        public bool Predict(List<(TriangleMeshOutput, int)> meshOutput)
        {
            // Welds the meshes into one vertex-shared mesh; the out map turns (mesh index, vertex
            // index) into a welded vertex id and is used for every edge lookup below.
            var fastTriMesh = FastTriMesh.CreateFromTriangleMeshOutput(meshOutput, out var meshOutputToTriMeshVertexMap);

            var visibleTriMeshEdges = new Dictionary<(int, int), double>();
            // Scores under this half tolerance are never stored; with a tolerance of 0.12 the
            // floor is 0.06.
            double dropOutAngle = _normalizedAngleTolerance / 2;
            foreach (var triangle in fastTriMesh.Triangles)
            {
                // Per-triangle buffer, so each edge keeps only its largest angle before being
                // merged into the global map by maximum.
                var borderNormalAngleEdgeBufDict = new Dictionary<(int, int), double>();
                foreach (var (firstPtId, secPtId) in triangle.EnumerateEdges())
                {
                    var orderedEdge = FastTriMesh.OrderEdge(firstPtId, secPtId);
                    List<int> adjacentTriangles = fastTriMesh.GetEdgeAdjacentTriangles(orderedEdge.Item1, orderedEdge.Item2);
                    // An edge with fewer than two adjacent triangles is a border and gets the
                    // maximum score 1, so it starts out visible.
                    if (adjacentTriangles.Count < 2)
                    {
                        borderNormalAngleEdgeBufDict[orderedEdge] = 1;//mind. Einfallswinkel
                        continue;
                    }
                    // On non-manifold edges every pair of adjacent triangles is compared and the
                    // sharpest fold wins.
                    for (int i = 0; i < adjacentTriangles.Count - 1; i++)
                    {
                        for (int j = i + 1; j < adjacentTriangles.Count; j++)
                        {
                            IwVector3d triNormal1 = fastTriMesh.GetTriangleNormal(adjacentTriangles[i], true);
                            IwVector3d triNormal2 = fastTriMesh.GetTriangleNormal(adjacentTriangles[j], true);
                            // With normalized normals acos(dot) lies in 0..pi, so the score is 0
                            // for coplanar triangles, 0.5 for a right-angle fold and 1 for
                            // triangles folded back onto each other.
                            double normalAngle = Math.Acos(triNormal1.Dot(triNormal2)) / Math.PI;
                            // The negated comparison also skips a NaN angle.
                            if (!(normalAngle >= dropOutAngle))
                                continue;
                            double value;
                            bool valueInDict = borderNormalAngleEdgeBufDict.TryGetValue(orderedEdge, out value);
                            if (!valueInDict || normalAngle > value)
                                borderNormalAngleEdgeBufDict[orderedEdge] = normalAngle;
                        }
                    }
                }
                // Each edge is reached from every adjacent triangle, so merging by maximum keeps
                // the result independent of triangle order.
                foreach (var kvp in borderNormalAngleEdgeBufDict)
                {
                    double globalVal;
                    bool valueInGlobalDict = visibleTriMeshEdges.TryGetValue(kvp.Key, out globalVal);
                    if (!valueInGlobalDict || kvp.Value > globalVal)
                        visibleTriMeshEdges[kvp.Key] = kvp.Value;
                }
            }
            // filter P1s
            for (int meshIndex = 0; meshIndex < meshOutput.Count; meshIndex++)
            {
                var outputMesh = meshOutput[meshIndex].Item1;
                // VertexIndices holds three entries per triangle; triInd advances by three through
                // the post-increments below.
                for (int triInd = 0; triInd < outputMesh.VertexIndices.Count;)
                {
                    int p1 = triInd++;
                    int p2 = triInd++;
                    int p3 = triInd++;

                    int pt0 = outputMesh.VertexIndices[p1];
                    int pt1 = outputMesh.VertexIndices[p2];
                    int pt2 = outputMesh.VertexIndices[p3];

                    var checkEdges = new List<(int, int)>() { (pt0, pt1), (pt1, pt2), (pt2, pt0) };
                    List<(int, int)> visibleEdges = new List<(int, int)>();
                    foreach (var checkEdge in checkEdges)
                    {
                        int iMeshV1z = checkEdge.Item1;
                        int iMeshV2z = checkEdge.Item2;
                        var key = FastTriMesh.OrderEdge(meshOutputToTriMeshVertexMap[new FastTriMesh.PointMapKey(meshIndex, iMeshV1z)],
                            meshOutputToTriMeshVertexMap[new FastTriMesh.PointMapKey(meshIndex, iMeshV2z)]);
                        // Only edges already at or above the full tolerance count as visible for
                        // this triangle.
                        if (visibleTriMeshEdges.TryGetValue(key, out double val) && val >= _normalizedAngleTolerance)
                            visibleEdges.Add(key);
                    }
                    // When a triangle has two or three visible edges, all but the strongest are
                    // weakened: with two, the weaker keeps 75%; with three, the two weaker are cut
                    // to 25%. With tolerance 0.12, scores 0.5, 0.3 and 0.2 become 0.5, 0.075 and
                    // 0.05, and 0.05 falls under 0.06 and is removed. The map is updated in place,
                    // so an edge shared by two such triangles can be weakened twice.
                    if (visibleEdges.Count > 1)
                    {
                        double factor = visibleEdges.Count == 2 ? 0.75 : 0.25;
                        foreach (var edge in visibleEdges.OrderBy(e => visibleTriMeshEdges[e]).Take(visibleEdges.Count - 1))
                        {
                            visibleTriMeshEdges[edge] = visibleTriMeshEdges[edge] * factor;
                            if (visibleTriMeshEdges[edge] < dropOutAngle)
                            {
                                visibleTriMeshEdges.Remove(edge);
                            }
                        }
                    }
                }
            }

            //Edge Expansion
            var vertexEdgesLookup = new Dictionary<int, List<(int, int)>>();
            // Indexes every surviving scored edge under both of its endpoints, so the neighbour
            // search can find the edges meeting at a vertex; the index is built once and is not
            // updated as edges are dropped.
            foreach (var visibleTriMeshEdgesKey in visibleTriMeshEdges.Keys)
            {
                if (vertexEdgesLookup.TryGetValue(visibleTriMeshEdgesKey.Item1, out var edgeListVEntry))
                {
                    edgeListVEntry.Add(visibleTriMeshEdgesKey);
                }
                else
                {
                    vertexEdgesLookup[visibleTriMeshEdgesKey.Item1] = new List<(int, int)>() { visibleTriMeshEdgesKey };
                }
                if (vertexEdgesLookup.TryGetValue(visibleTriMeshEdgesKey.Item2, out var edgeListV2Entry))
                {
                    edgeListV2Entry.Add(visibleTriMeshEdgesKey);
                }
                else
                {
                    vertexEdgesLookup[visibleTriMeshEdgesKey.Item2] = new List<(int, int)>() { visibleTriMeshEdgesKey };
                }
            }

            // Returns the highest score among the other edges touching vertex edgeItem that are
            // still in the passed map, or 0 if that score is below the floor. The vertex is always
            // a key of vertexEdgesLookup, because later passes only lower or remove scores and
            // never add edges.
            double MaxNeighbouringPointValAlongEdge(Dictionary<(int, int), double> visibleTriMeshEdges, double dropOutAngle, (int, int) edge, int edgeItem)
            {
                double edgeVal = 0;
                foreach (var edgeVertListEntry in vertexEdgesLookup[edgeItem])
                {
                    if (edgeVertListEntry.Item1 != edge.Item1 || edgeVertListEntry.Item2 != edge.Item2)
                    {
                        double neighbourVal;
                        if (visibleTriMeshEdges.TryGetValue(edgeVertListEntry, out neighbourVal))
                            edgeVal = Math.Max(neighbourVal, edgeVal);
                    }
                }

                if (edgeVal >= dropOutAngle) // some edge was found
                {
                    return edgeVal;
                }

                return 0;
            }

            bool changed = true;
            // Smooths the scores until a pass changes nothing, capped at 100 passes. Each pass
            // reads only the previous map and writes a new one, so the order in which edges are
            // visited does not matter.
            for (int iterCount = 0; iterCount < 100 && changed; iterCount++)
            {
                changed = false;
                var visibleTriMeshEdgesBuf = new Dictionary<(int, int), double>();
                foreach (var kvp in visibleTriMeshEdges)
                {
                    (int, int) edge = kvp.Key;
                    double edgePtA = kvp.Value;
                    double neighbourValP1 = MaxNeighbouringPointValAlongEdge(visibleTriMeshEdges, dropOutAngle, edge, edge.Item1);
                    double neighbourValP2 = MaxNeighbouringPointValAlongEdge(visibleTriMeshEdges, dropOutAngle, edge, edge.Item2);

                    // The new score is the mean of the edge and the strongest neighbour at each
                    // end, and it is taken only if lower, so scores never rise. An isolated 0.5
                    // edge becomes 0.167, then 0.056, and is dropped under a 0.06 floor. An edge
                    // inside a run of 0.5 edges averages to 0.5 and stays, while the run's end
                    // edge drops to (0.5+0.5+0)/3 = 0.333.
                    double edgeSmoothed = edgePtA / 3;
                    edgeSmoothed += neighbourValP1 / 3;
                    edgeSmoothed += neighbourValP2 / 3;
                    if (edgeSmoothed < edgePtA)
                    {
                        // A lowered score under the floor is left out of the new map, which
                        // removes the edge.
                        if (edgeSmoothed >= dropOutAngle)
                            visibleTriMeshEdgesBuf[edge] = edgeSmoothed;
                        changed = true;
                    }
                    else
                    {
                        visibleTriMeshEdgesBuf[edge] = edgePtA;
                    }
                }

                visibleTriMeshEdges = visibleTriMeshEdgesBuf;
            }

            for (int meshIndex = 0; meshIndex < meshOutput.Count; meshIndex++)
            {
                var outputMesh = meshOutput[meshIndex].Item1;
                for (int triInd = 0; triInd < outputMesh.VertexIndices.Count;)
                {
                    int p1 = triInd++;
                    int p2 = triInd++;
                    int p3 = triInd++;

                    int pt0 = outputMesh.VertexIndices[p1];
                    int pt1 = outputMesh.VertexIndices[p2];
                    int pt2 = outputMesh.VertexIndices[p3];

                    // Each corner position in VertexIndices also indexes ActualEdges and flags the
                    // edge that starts at that corner, so p1, p2 and p3 map to the edges pt0-pt1,
                    // pt1-pt2 and pt2-pt0.
                    var checkEdges = new List<(int, int, int)>() { (pt0, pt1, p1), (pt1, pt2, p2), (pt2, pt0, p3) };
                    foreach (var checkEdge in checkEdges)
                    {
                        int iMeshV1z = checkEdge.Item1;
                        int iMeshV2z = checkEdge.Item2;
                        int idx = checkEdge.Item3;
                        var key = FastTriMesh.OrderEdge(meshOutputToTriMeshVertexMap[new FastTriMesh.PointMapKey(meshIndex, iMeshV1z)],
                            meshOutputToTriMeshVertexMap[new FastTriMesh.PointMapKey(meshIndex, iMeshV2z)]);
                        // Edges scored between the floor and the tolerance survive smoothing but
                        // are still flagged false here.
                        if (visibleTriMeshEdges.TryGetValue(key, out double val))
                            outputMesh.ActualEdges[idx] = 0 <= val && val >= _normalizedAngleTolerance;
                        else
                            outputMesh.ActualEdges[idx] = false;
                    }

                }
            }

            // Dot-product threshold passed to the normal-smoothing pass; in ClusterSmoothing,
            // corner normals that meet it against a seed normal are unified.
            double scalarMagnitudeThreshold = 0.80;
            if (ESmoothingAlgorithm.eCluster == _smoothingAlgorithm)
            {
                ClusterSmoothing(meshOutput, fastTriMesh, meshOutputToTriMeshVertexMap, scalarMagnitudeThreshold);
            }
            else
            {
                int smoothingLoops = 1;
                ExpensiveAdjacencySmoothing(meshOutput, fastTriMesh, meshOutputToTriMeshVertexMap, smoothingLoops, scalarMagnitudeThreshold);
            }

            return true;
        }

        /// <summary>
        /// Builds, per mesh, a list of the same length as its Normals with every entry set to
        /// UnitX; the input lists are left unchanged.
        /// </summary>
        private System.Collections.Generic.List<IwVector3d>[] CreateNormals(
            in List<(TriangleMeshOutput, int)> meshOutput)
        {
            var normals = new List<IwVector3d>[meshOutput.Count];
            for (int i = 0; i < meshOutput.Count; ++i)
            {
                TriangleMeshOutput curOutput = meshOutput[i].Item1;
                List<IwVector3d> newMeshNorms = new List<IwVector3d>(curOutput.Normals.Count);
                newMeshNorms.AddRange(System.Linq.Enumerable.Repeat(IwVector3d.UnitX, curOutput.Normals.Count));
                normals[i] = newMeshNorms;
            }

            return normals;
        }

        /// <summary>
        /// Inverts the weld map: for each welded vertex id it lists every (mesh index, corner
        /// position in VertexIndices) that refers to it. The vertex map must contain every
        /// referenced vertex, or the dictionary indexer throws.
        /// </summary>
        private List<(int, int)>[] CreateTriMeshVertexToPolyMeshMap(
            in List<(TriangleMeshOutput, int)> meshOutput,
            in FastTriMesh fastTriMesh,
            in Dictionary<FastTriMesh.PointMapKey, int> meshOutputToTriMeshVertexMap)
        {
            var triMeshVertexToMeshOutputMap = new List<(int, int)>[fastTriMesh.Vertices.Count];
            for (int i = 0; i < triMeshVertexToMeshOutputMap.Length; ++i)
            {
                triMeshVertexToMeshOutputMap[i] = new List<(int, int)>();
            }

            for (int meshIndex = 0; meshIndex < meshOutput.Count; ++meshIndex)
            {
                TriangleMeshOutput output = meshOutput[meshIndex].Item1;
                for (int vertexInTriangleId = 0; vertexInTriangleId < output.VertexIndices.Count; ++vertexInTriangleId)
                {
                    int vertexId = output.VertexIndices[vertexInTriangleId];
                    var point = new FastTriMesh.PointMapKey(meshIndex, vertexId);
                    int triMeshVertexId = meshOutputToTriMeshVertexMap[point];
                    triMeshVertexToMeshOutputMap[triMeshVertexId].Add((meshIndex, vertexInTriangleId));
                }
            }

            return triMeshVertexToMeshOutputMap;
        }

        /// <summary>
        /// For each welded vertex, groups the corners meeting there by normal direction and gives
        /// every corner in a group the same normal, so faces meeting at a shallow angle shade
        /// smoothly while sharp corners keep separate normals.
        /// </summary>
        private void ClusterSmoothing(List<(TriangleMeshOutput, int)> meshOutput, in FastTriMesh fastTriMesh,
            in Dictionary<FastTriMesh.PointMapKey, int> meshOutputToTriMeshVertexMap, double scalarThreshold)
        {
            List<(int, int)>[] triMeshVertexToMeshOutputMap = CreateTriMeshVertexToPolyMeshMap(in meshOutput, in fastTriMesh, in meshOutputToTriMeshVertexMap);

            BitArray viewedListIndicesBuf = null;
            // Returns one shared, cleared bit buffer of at least size bits, reallocating only when
            // it is too small. Every EnumerateNormals call reuses it, so only one enumeration may
            // be active at a time, which the nested foreach below keeps.
            BitArray viewedListIndicesBits(int size)
            {
                if (viewedListIndicesBuf == null || viewedListIndicesBuf.Count < size)
                {
                    viewedListIndicesBuf = new BitArray(size, false);
                }
                else
                {
                    viewedListIndicesBuf.SetAll(false);
                }

                return viewedListIndicesBuf;
            }

            // Greedy clustering: the first unvisited corner seeds a cluster, and every later
            // unvisited corner whose normal has a dot product with the seed at or above the
            // threshold joins it. For example, normals A, B and C with A·B = 0.9 and A·C = 0.5
            // give the clusters {A, B} and {C} under 0.80. Normals are looked up by corner
            // position, matching the positions stored in the map.
            IEnumerable<(List<(int, int)>, IwVector3d)> EnumerateNormals(List<(int, int)> list)
            {
                BitArray viewedListIndices = viewedListIndicesBits(list.Count);
                for (int listIndex = 0; listIndex < list.Count; ++listIndex)
                {
                    if (viewedListIndices[listIndex])
                        continue;
                    viewedListIndices[listIndex] = true;

                    var (meshIndex, vertexInTriangleId) = list[listIndex];
                    IwVector3d clusterNormal = meshOutput[meshIndex].Item1.Normals[vertexInTriangleId];
                    var cluster = new List<(int, int)>() { list[listIndex] };
                    for (int otherIndex = listIndex + 1; otherIndex < list.Count; ++otherIndex)
                    {
                        if (viewedListIndices[otherIndex])
                            continue;
                        var (otherMeshIndex, otherVertexInTriangleId) = list[otherIndex];
                        IwVector3d otherNormal = meshOutput[otherMeshIndex].Item1.Normals[otherVertexInTriangleId];
                        if (clusterNormal.Dot(otherNormal) >= scalarThreshold)
                        {
                            viewedListIndices[otherIndex] = true;
                            cluster.Add(list[otherIndex]);
                        }
                    }

                    // Clusters are yielded lazily and the caller writes normals between yields;
                    // only corners already marked visited are written, so later seeds still read
                    // their own normals.
                    yield return (cluster, clusterNormal);
                }
            }

            foreach (List<(int, int)> vertexList in triMeshVertexToMeshOutputMap)
            {
                foreach ((List<(int, int)>, IwVector3d) it in EnumerateNormals(vertexList))
                {
                    foreach (var meshIndexAndPts in it.Item1)
                    {
                        // Every member receives the seed normal, not an average.
                        meshOutput[meshIndexAndPts.Item1].Item1.Normals[meshIndexAndPts.Item2] = it.Item2;
                    }
                }
            }
        }
    }
}
