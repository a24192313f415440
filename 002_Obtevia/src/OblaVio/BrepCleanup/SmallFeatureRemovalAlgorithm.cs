using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using OblaVio.BrepAnalysis;
using OblaVio.MathUtilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OblaVio.BrepCleanup
{
    /// <summary>
    /// Finds small features in a brep and sorts its edges into collapse (squeeze) and join (glue)
    /// sets. It then draws the result for a visual check; the brep itself is not modified here.
    /// </summary>
    public static class SmallFeatureRemovalAlgorithm
    {
        /// <summary>
        /// Removes small flat features from the brep model
        /// </summary>
        public static void RemoveSmallFlatFeatures(this IwBrep brep, double featureSize)
        {
            // initialize information
            FeatureRemovalInfo featureRemovalInfo = FeatureRemovalInfo.Create();

            // process small feature removal
            InitializeVertexTargets(brep, featureSize, ref featureRemovalInfo);

            // Must run after every vertex has a target, because an edge is judged by the targets
            // of both of its endpoints.
            CategorizeEdges(ref featureRemovalInfo);

            // The model is cleared, drawn in black, and then overlaid with the coloured
            // classification, so the overlay must be drawn after the brep.
            Gfx.Erase();
            Gfx.Black();
            brep.Draw();
            featureRemovalInfo.Draw();
            Gfx.Show();
        }

        /// <summary>
        /// Visit and assess all vertex targets 
        /// </summary>
        /// <param name="brep">The brep containing the small feature to remove.</param>
        /// <param name="featureSize">The box dimensions used to determine close vertices or edges.</param>
        /// <param name="info">The computed info about the feature removal process.</param>
        private static void InitializeVertexTargets(IwBrep brep, double featureSize, ref FeatureRemovalInfo info)
        {
            // initialize cache
            IwBrepCache cache = brep.GetCache();

            // loop on the brep vertices
            info.VertexMapping.Clear();
            // A vertex may already be mapped when it was picked as the partner of an earlier
            // vertex, so the result depends on the order the vertices are enumerated.
            foreach (IwVertex vertex in brep.EnumerateVertices())
            {
                // skip already defined vertices
                if (info.VertexMapping.ContainsKey(vertex)) continue;

                // get the vertices and edges in close proximity
                IwExtent3d bbox = new IwExtent3d(vertex.Point, featureSize);
                // One list is reused for both tree queries, so it is cleared before the edge
                // query.
                var objects = new List<IwAObject>();
                cache.VertexTree.GetObjectsInBox(bbox, objects);
                // The box query returns the vertex itself, which is removed here. Otherwise it
                // would always be its own closest match at distance zero.
                var closeVertices = objects.Where(o => o != vertex).Select(o => o as IwVertex).ToList();

                // define the vertex target if not null
                if (closeVertices.Any())
                {
                    // Only the single nearest neighbour is paired. With three corners close
                    // together, each corner still gets just one partner.
                    var target = vertex.Point.ClosestVertex(closeVertices);
                    // The pairing is written in both directions, so the partner is skipped by the
                    // ContainsKey check when the loop reaches it.
                    info.VertexMapping[vertex] = new MergeTarget(target);
                    info.VertexMapping[target] = new MergeTarget(vertex);
                }
                else
                {
                    // no close vertex found --> search for close edges instead
                    objects.Clear();
                    // Edges are searched only when no vertex lies within the box, so a nearby
                    // corner always takes precedence over a nearby edge.
                    cache.EdgeTree.GetObjectsInBox(bbox, objects);
                    // Edges ending at this vertex are dropped because their distance to it is
                    // zero. They would otherwise always be chosen.
                    var closeEdges = objects.Select(o => o as IwEdge)
                                            .Where(e => e != null && e.StartVertex != vertex && e.EndVertex != vertex).ToList();
                    // The box test only checks for overlapping extents, so the real distance must
                    // also be within featureSize. The result is null when no edge qualifies.
                    var target = vertex.Point.ClosestEdge(closeEdges, featureSize);
                    if (target != null)
                    {
                        // An edge target is not mirrored, because the edge has no entry of its own
                        // in the vertex mapping.
                        info.VertexMapping[vertex] = new MergeTarget(target);
                    }
                }
            }
        }

        /// <summary>
        /// Visit and categorize Edges
        /// </summary>
        /// <param name="info">The computed info about the feature removal process.</param>
        private static void CategorizeEdges(ref FeatureRemovalInfo info)
        {
            // loop on the vertices
            var treatedEdges = new HashSet<IwEdge>();
            // Each mapped vertex is visited, including both members of a pair.
            foreach (var vertexToTarget in info.VertexMapping)
            {
                var vertex = vertexToTarget.Key;
                var target = vertexToTarget.Value;

                // find connected edges and the vertex at their other end
                foreach (var edge in vertex.EnumerateEdges().Where(e => !treatedEdges.Contains(e)))
                {
                    // Each edge is classified once, from whichever of its endpoints is enumerated
                    // first.
                    treatedEdges.Add(edge);
                    var otherVertex = edge.GetOtherVertex(vertex);
                    // If both ends of the edge are paired with each other, the edge shrinks to a
                    // point and is collapsed.
                    if (target.Is<IwVertex>() && otherVertex == target.Get<IwVertex>())
                    {
                        info.SqueezeEdges.Add(edge);
                        continue;
                    }
                    // if the targets of both vertices can be glued then mark it as a glue edge,
                    // associated with its mating edge when one exists
                    if (info.VertexMapping.TryGetValue(otherVertex, out MergeTarget otherVertexTarget) && DefineGlueEdge(target, otherVertexTarget, edge, out IwEdge matingEdge))
                    {
                        // The mating edge is null unless both targets are vertices. In that case
                        // the edge is glued without a partner.
                        info.GlueEdges[edge] = matingEdge;
                        if (matingEdge != null)
                        {
                            // The mating is stored in both directions, so either edge can be used
                            // to look up the other.
                            info.GlueEdges[matingEdge] = edge;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Determines whether an edge can be glued, given the merge targets of its two vertices.
        /// </summary>
        /// <param name="target1">The merge target of the first vertex of the edge.</param>
        /// <param name="target2">The merge target of the second vertex of the edge.</param>
        /// <param name="edgeToMate">The edge to glue.</param>
        /// <param name="existingEdge">The existing edge the edge is glued on, if any.</param>
        /// <returns>True if the edge can be glued, False in other case.</returns>
        private static bool DefineGlueEdge(MergeTarget target1, MergeTarget target2, IwEdge edgeToMate, out IwEdge existingEdge)
        {
            // Faces of the edge being mated are excluded, so a face that already holds that edge
            // does not count as the shared face.
            bool ShareFace(IwVertex vertex, IwEdge edge, IwEdge notOnface)
            {
                // Step 1 - Get Faces containing edge: foreach
                var facesFromVertex = vertex.EnumerateFaces();
                var facesFromEdge = edge.EnumerateFaces();
                var facesToExclude = notOnface.EnumerateFaces();

                // Step 2: Common Faces = faceFromVertex ^ faceFromEdge - facesToExclude
                return facesFromVertex.Intersect(facesFromEdge).Except(facesToExclude).Any();
            }

            bool IsVertexOnFace(IwVertex vertex, IwFace face)
            {
                // A vertex lies on a face when one of its vertex uses belongs to an edge use on
                // that face.
                return vertex.EnumerateVertexuses().Any(vu => vu.Edgeuse.Face == face);
            }

            bool IsEdgeOnFace(IwEdge edge, IwFace face)
            {
                return edge.EnumerateEdgeuses().Any(eu => eu.Face == face);
            }

            // Initialize edge Glued
            existingEdge = null;

            // Vertex - Vertex 
            if (target1.Is<IwVertex>() && target2.Is<IwVertex>())
            {
                // set a list of created edge (size expected = 1)
                var commonEdges = new List<IwEdge>();

                // fetch edges connecting both vertices and check count
                target1.Get<IwVertex>().GetCommonEdges(target2.Get<IwVertex>(), commonEdges);
                // If there is no connecting edge, or more than one, the mate is ambiguous and the
                // edge is not glued.
                if (commonEdges.Count != 1) return false;

                // keep edge reference
                existingEdge = commonEdges[0];
                // The mating edge is not required to differ from the edge being tested.
                return true;
            }

            // Vertex - Edge 
            if (target1.Is<IwVertex>() && target2.Is<IwEdge>())
                return ShareFace(target1.Get<IwVertex>(), target2.Get<IwEdge>(), edgeToMate);


            // Vertex - Face  
            if (target1.Is<IwVertex>() && target2.Is<IwFace>())
                return IsVertexOnFace(target1.Get<IwVertex>(), target2.Get<IwFace>());


            // Edge - Vertex 
            if (target1.Is<IwEdge>() && target2.Is<IwVertex>())
                return ShareFace(target2.Get<IwVertex>(), target1.Get<IwEdge>(), edgeToMate);


            // Edge - Edge 
            // not managed

            // Edge - Face  
            if (target1.Is<IwEdge>() && target2.Is<IwFace>())
                return IsEdgeOnFace(target1.Get<IwEdge>(), target2.Get<IwFace>());


            // Face - Vertex 
            if (target1.Is<IwFace>() && target2.Is<IwVertex>())
                return IsVertexOnFace(target2.Get<IwVertex>(), target1.Get<IwFace>());


            // Face - Edge 
            if (target1.Is<IwFace>() && target2.Is<IwEdge>())
                return IsEdgeOnFace(target2.Get<IwEdge>(), target1.Get<IwFace>());


            // Face - Face     
            return target1.Get() == target2.Get();
        }

        /// Determines the relevant object to consider to find the mating edge of another edge
        private static MergeTarget? GetEdgeTarget(MergeTarget vertexTarget1, MergeTarget vertexTarget2, IwEdge edgeToMate)
        {
            // Vertex - Vertex 
            if (vertexTarget1.Is<IwVertex>() && vertexTarget2.Is<IwVertex>())
            {
                // set a list of created edge (size expected = 1)
                List<IwEdge> commonEdges = new List<IwEdge>();

                // fetch edges connecting both vertices and check count
                vertexTarget1.Get<IwVertex>().GetCommonEdges(vertexTarget2.Get<IwVertex>(), commonEdges);
                // Without exactly one common edge there is no single curve to use as the target.
                if (commonEdges.Count != 1) return null;

                // keep edge reference
                var curveEdge = commonEdges[0];

                // compute result
                return new MergeTarget(curveEdge);
            }

            // Vertex - Edge 
            if (vertexTarget1.Is<IwVertex>() && vertexTarget2.Is<IwEdge>())
            {
                IwVertex vertex = vertexTarget1.Get<IwVertex>();
                IwEdge edge = vertexTarget2.Get<IwEdge>();

                // when vertices are on the same curve, return the curve
                if (IsVertexOnEdge(vertex, edge))
                    return new MergeTarget(edge);

                // get faces to exclude from scan
                var excludedFacesList = new List<IwFace>();
                // Faces already bounding the edge to mate are left out, so only a different face
                // can be the target.
                edgeToMate.GetFaces(excludedFacesList);

                // search the face sharing the same vertex and supporting the edge 
                var commonFace = GetSharedFace(vertex, edge, excludedFacesList);
                // The result is null when no face, or more than one face, qualifies.
                if (commonFace == null)
                    return null;

                // return face target
                return new MergeTarget(commonFace);
            }

            // Vertex - Face  
            if (vertexTarget1.Is<IwVertex>() && vertexTarget2.Is<IwFace>())
            {
                // valid target for the vertex is to find a face sharing the same vertex
                var face = vertexTarget2.Get<IwFace>();
                // The face is a valid target only if the vertex already lies on it.
                if (IsVertexOnFace(vertexTarget1.Get<IwVertex>(), face))
                    return new MergeTarget(face);
                return null;
            }

            // other combinations are not managed
            return null;
        }

        /// <summary>
        /// Tests if a vertex is part of an edge
        /// </summary>
        /// <param name="vertex">The vertex to test.</param>
        /// <param name="edge">The edge where to test the vertex.</param>
        /// <returns>True if the vertex belongs to the edge, False in other case.</returns>
        private static bool IsVertexOnEdge(IwVertex vertex, IwEdge edge)
        {
            return edge.EnumerateVertices().Any(v => v == vertex);
        }

        /// <summary>
        /// Tests if a vertex is part of a face
        /// </summary>
        /// <param name="vertex">The vertex to test.</param>
        /// <param name="face">The face where to test the vertex.</param>
        /// <returns>True if the vertex belongs to the face, False in other case.</returns>
        private static bool IsVertexOnFace(IwVertex vertex, IwFace face)
        {
            return face.EnumerateVertices().Any(v => v == vertex);
        }

        /// <summary>
        /// Search the common surface to a couple vertex-edge where a vertex is not contained in the edge
        /// </summary>
        /// <param name="vertex">The vertex to search a common surface.</param>
        /// <param name="edge">The edge to search a common surface.</param>
        /// <param name="excludedFaces">Faces to exclude.</param>
        /// <returns>A valid common face, or null if not possible.</returns>
        private static IwFace GetSharedFace(IwVertex vertex, IwEdge edge, List<IwFace> excludedFaces)
        {
            // search common face to vertex and edge
            var facesFromVertex = new List<IwFace>();
            vertex.GetFaces(facesFromVertex);
            var facesFromEdge= new List<IwFace>();
            edge.GetFaces(facesFromEdge);
            var facesFromBoth = facesFromVertex.Intersect(facesFromEdge).Except(excludedFaces).ToList();
            // Exactly one shared face is required. If two faces qualify, the choice is ambiguous
            // and null is returned.
            return facesFromBoth.Count() == 1 ? facesFromBoth[0] : null;
        }

        /// <summary>
        /// Search the closest vertex from a list, with respect to a given point
        /// </summary>
        /// <param name="point">The reference point to compute distance from.</param>
        /// <param name="candidates">The list of vertices where searching vertices.</param>
        /// <returns>The closest vertex found to the reference point.</returns>
        private static IwVertex ClosestVertex(this IwVector3d point, IEnumerable<IwVertex> candidates)
        {
            // when element count == 1, will always return this element
            if (candidates.Count() == 1) return candidates.First();

            // if more than 1 element to compare
            double currentDist = double.MaxValue;
            // The comparison uses squared distances, which keep the same ordering as true
            // distances without a square root. For example, distances 3 and 4 compare as 9 and 16.
            IwVertex currentElement = null;
            foreach (var element in candidates)
            {
                // compute the distance between the point and the element using Teltazo algorithms
                double dist = point.DistanceBetweenSquared(element.Point);
                // store data on the closest element found
                if (DoubleCompare.Less(dist, currentDist, 1e-20))
                {
                    // The comparison is strict, so on a tie the first candidate in the sequence is
                    // kept.
                    currentDist = dist;
                    currentElement = element;
                }
            }
            // The result is null only if the sequence is empty.
            return currentElement;
        }

        /// <summary>
        /// Search the closest element from a list, with respect to a given point
        /// </summary>
        /// <param name="point">The reference point to compute distance from.</param>
        /// <param name="candidates">The list of elements where searching the closest one to the point.</param>
        /// <param name="distThreshold">The maximum distance allowed between the point and the element.</param>
        /// <returns>The closest element found to the reference point.</returns>
        private static IwEdge ClosestEdge(this IwVector3d point, IEnumerable<IwEdge> candidates, double distThreshold)
        {
            // The result stays null when every candidate is skipped or the sequence is empty.
            double currentDist = double.MaxValue;
            IwEdge currentElement = null;
            foreach (var element in candidates)
            {
                // compute the distance between the point and the element using Teltazo algorithms
                var dist = BrepTopologyAnalysis.DistanceToPoint(element, point);
                // Edges for which no distance can be computed are ignored rather than treated as
                // far away.
                if (!dist.HasValue) continue;
                // The threshold has a 1e-10 tolerance, so an edge at featureSize plus 1e-11 is
                // still accepted.
                if (DoubleCompare.Greater(dist.Value, distThreshold, 1e-10)) continue;
                // store data on the closest element found
                if (DoubleCompare.Less(dist.Value, currentDist, 1e-10))
                {
                    // The comparison is strict, so on a near tie within 1e-10 the edge seen first
                    // is kept.
                    currentDist = dist.Value;
                    currentElement = element;
                }
            }
            return currentElement;
        }

        /// <summary>
        /// Colour code: green marks edges to glue (both edges of a mated pair appear, since both
        /// are keys). Red marks edges to collapse and every mapped vertex.
        /// </summary>
        private static void Draw(this FeatureRemovalInfo info)
        {
            Gfx.Green();
            foreach (var edge in info.GlueEdges.Keys)
                edge.Draw();

            Gfx.Red();
            foreach (var edge in info.SqueezeEdges)
                edge.Draw();
            foreach (var vertex in info.VertexMapping.Keys)
                vertex.Draw();
        }
    }
}
