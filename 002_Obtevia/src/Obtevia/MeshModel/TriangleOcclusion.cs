/*
 * Marks triangles as occluded when, viewed along directions derived from their own face normals,
 * they are fully covered by opaque triangles of another material lying just beyond them along that
 * direction. Every input triangle is wrapped in a TriangleRef whose Triangle field is replaced in
 * place when flagged. Each triangle not yet flagged gets lazy 2D projections for up to four
 * quantized directions, grouped per direction. Per direction, projections are sorted by depth, and
 * each one is tested against later entries within the depth tolerance, accepting one covering
 * triangle or two or three edge-sharing ones. The result regroups every wrapped triangle, flagged
 * or not, by material.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

namespace Obtevia.MeshModel
{
    /// <summary>
    /// Helper class to determine triangle occlusion from any angle.
    /// </summary>
    static class TriangleOcclusion
    {
        /// <summary>
        /// Keeps the material outside the Lazy, so per-direction material checks never force a
        /// projection to be computed; only sorting a direction's list evaluates them.
        /// </summary>
        private class LazyTriangle2DProjection
        {
            public readonly Material Material;
            public readonly Lazy<Triangle2DProjection> TriangleProjection;
            public LazyTriangle2DProjection(Material material, Lazy<Triangle2DProjection> triangleProjection)
            {
                Material = material;
                TriangleProjection = triangleProjection;
            }
        }

        /// <summary>
        /// Flattened view of one triangle for a single direction: 2D coordinates in the plane
        /// perpendicular to that direction, plus the range of its vertices' depths along it.
        /// </summary>
        private class Triangle2DProjection
        {
            public readonly TriangleRef TriangleRef;
            public readonly float MinDepth;
            public readonly float MaxDepth;
            public readonly Vector2 P1;
            public readonly Vector2 P2;
            public readonly Vector2 P3;
            /// <summary>
            /// Centroid, e.g. (0,0),(3,0),(0,3) gives (1,1); when two or three occluders are
            /// involved, it must lie inside one of them.
            /// </summary>
            public Vector2 Mid { get => P1 / 3 + P2 / 3 + P3 / 3; }
            /// <summary>
            /// Middle of the depth range, used only as the sort key for a direction's list.
            /// </summary>
            public float Depth { get => (MinDepth + MaxDepth) / 2; }
            public Triangle2DProjection(TriangleRef triangleRef, float minDepth, float maxDepth, Vector2 p1, Vector2 p2, Vector2 p3)
            {
                TriangleRef = triangleRef;
                MinDepth = minDepth;
                MaxDepth = maxDepth;
                P1 = p1;
                P2 = p2;
                P3 = p3;
            }

            /// <summary>
            /// Point-in-triangle test that accepts either winding: the point is inside when all
            /// three edge signs agree. Margin is in cross-product units, not distance; a positive
            /// margin lets points on or just outside edges pass, and a negative one demands they be
            /// strictly inside. Example: for (0,0),(4,0),(0,4) and point (1,1) the signs are 4, 8
            /// and 4, so it is inside even with margin -1.
            /// </summary>
            public bool Contains(Vector2 pt, float margin)
            {
                float d1 = Sign(pt, P1, P2);
                float d2 = Sign(pt, P2, P3);
                float d3 = Sign(pt, P3, P1);
                return ((d1 >= -margin) && (d2 >= -margin) && (d3 >= -margin)) || ((d1 <= margin) && (d2 <= margin) && (d3 <= margin));
            }

            /// <summary>
            /// Counts vertices of t1 lying within sqrt(marginSquared) of some vertex of t2; exactly
            /// two means a shared edge, so coincident triangles (three matches) return false.
            /// Example: (0,0),(4,0),(0,4) and (4,0),(0,4),(4,4) match two vertices and share an
            /// edge.
            /// </summary>
            public static bool ShareEdge(Triangle2DProjection t1, Triangle2DProjection t2, float marginSquared = 1)
            {
                int matchingPoints = 0;
                //p1
                if (Vector2.DistanceSquared(t1.P1, t2.P1) <= marginSquared || Vector2.DistanceSquared(t1.P1, t2.P2) <= marginSquared || Vector2.DistanceSquared(t1.P1, t2.P3) <= marginSquared)
                    matchingPoints++;
                //p2
                if (Vector2.DistanceSquared(t1.P2, t2.P1) <= marginSquared || Vector2.DistanceSquared(t1.P2, t2.P2) <= marginSquared || Vector2.DistanceSquared(t1.P2, t2.P3) <= marginSquared)
                    matchingPoints++;
                //p3
                if (Vector2.DistanceSquared(t1.P3, t2.P1) <= marginSquared || Vector2.DistanceSquared(t1.P3, t2.P2) <= marginSquared || Vector2.DistanceSquared(t1.P3, t2.P3) <= marginSquared)
                    matchingPoints++;

                return matchingPoints == 2;
            }

            public static bool IsConvexUnion(Triangle2DProjection t1, Triangle2DProjection t2, float margin)
            {
                // Combine the vertices from both triangles
                List<Vector2> combinedVertices = new List<Vector2>();
                combinedVertices.Add(t1.P1);
                combinedVertices.Add(t1.P2);
                combinedVertices.Add(t1.P3);
                if (!combinedVertices.Contains(t2.P1))
                    combinedVertices.Add(t2.P1);
                if (!combinedVertices.Contains(t2.P2))
                    combinedVertices.Add(t2.P2);
                if (!combinedVertices.Contains(t2.P3))
                    combinedVertices.Add(t2.P3);

                // Check convexity of the quadrilateral formed by the vertices
                for (int i = 0; i < combinedVertices.Count; i++)
                {
                    Vector2 v1 = combinedVertices[i];
                    Vector2 v2 = combinedVertices[(i + 1) % combinedVertices.Count];
                    Vector3 edge = new Vector3(v2.X - v1.X, v2.Y - v1.Y, 0);

                    for (int j = 0; j < combinedVertices.Count; j++)
                    {
                        if (j != i && j != ((i + 1) % combinedVertices.Count))
                        {
                            Vector2 v3 = combinedVertices[j];
                            Vector3 vertexToP = new Vector3(v3.X - v1.X, v3.Y - v1.Y, 0);
                            float crossProductZ = Vector3.Cross(edge, vertexToP).Z;

                            if (crossProductZ < -margin || crossProductZ > margin)
                            {
                                return false;
                            }
                        }
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Mutable holder for one input triangle, shared by all its projections across directions.
        /// Flagging it through one direction makes the already-occluded check skip it in every
        /// later direction, and the final regrouping picks up the new value.
        /// </summary>
        private class TriangleRef
        {
            public readonly Material Material;
            public PositionTriangle Triangle;

            public TriangleRef(Material material, PositionTriangle triangle)
            {
                this.Material = material;
                this.Triangle = triangle;
            }

            /// <summary>
            /// uint coordinates are converted to float, so values above 2^24 lose precision.
            /// </summary>
            public Vector3 Pt1 => new Vector3((float)Triangle.Positions.P1.X, (float)Triangle.Positions.P1.Y, (float)Triangle.Positions.P1.Z);

            public Vector3 Pt2 => new Vector3((float)Triangle.Positions.P2.X, (float)Triangle.Positions.P2.Y, (float)Triangle.Positions.P2.Z);

            public Vector3 Pt3 => new Vector3((float)Triangle.Positions.P3.X, (float)Triangle.Positions.P3.Y, (float)Triangle.Positions.P3.Z);

            public bool TriOccluded => Triangle.Switches.TriOccluded;

            public void SetOccluded()
            {
                // PositionTriangle is rebuilt with the same positions, normals and switches,
                // except that TriOccluded is set to true.
                Triangle = new PositionTriangle(in Triangle.Positions, Triangle.Normals, new TriangleSwitches(Triangle.Switches.Edge12, Triangle.Switches.Edge23, Triangle.Switches.Edge31, true, Triangle.Switches.Multiple));
            }
        }

        /// <summary>
        /// Add Occlusion Flag to triangles trough continous depth
        /// </summary>
        /// <param name="vectorTrianglesPerMaterial">File Triangles</param>
        /// <param name="depthTolerance">Maximum Depth Tolerance</param>
        public static Dictionary<Material, IEnumerable<PositionTriangle>> AddOccludedFlags(Dictionary<Material, IEnumerable<PositionTriangle>> vectorTrianglesPerMaterial, float depthTolerance)
        {
            // Maps each quantized yaw/pitch direction to the projections of all triangles facing
            // roughly that way.
            var lazy2dProjectionPerPOV = new Dictionary<Vector2<byte>, List<LazyTriangle2DProjection>>();
            // Holds every input triangle, occluded or not, so the result can be rebuilt from it.
            List<TriangleRef> allTriangles = new List<TriangleRef>();

            foreach (var kvp in vectorTrianglesPerMaterial)
            {
                foreach (var triangle in kvp.Value)
                {
                    var triangleRef = new TriangleRef(kvp.Key, triangle);
                    allTriangles.Add(triangleRef);
                    // Triangles already flagged in the input get no projections, so they are
                    // neither tested nor used as occluders.
                    if (!triangleRef.TriOccluded)
                    {
                        Vector3 pt1 = triangleRef.Pt1;
                        Vector3 pt2 = triangleRef.Pt2;
                        Vector3 pt3 = triangleRef.Pt3;

                        // Face normal from the vertex winding; its direction fixes along which way
                        // other triangles count as lying beyond this one.
                        Vector3 n = Vector3.Normalize(Vector3.Cross(pt2 - pt1, pt3 - pt1));

                        // Floor and ceiling encodings bracket the exact normal between
                        // neighbouring byte codes on each axis.
                        Vector2<byte> nPos = NormalUtils.EncodeToYawPitch_Floor(n);
                        Vector2<byte> nNeg = NormalUtils.EncodeToYawPitch_Ceiling(n);

                        var lowX = nPos.X;
                        var highX = nNeg.X;
                        var lowY = nPos.Y;
                        var highY = nNeg.Y;


                        // Combining the bracket ends gives up to four directions; Distinct drops
                        // repeats when floor and ceiling coincide on an axis, e.g. equal X codes
                        // leave two directions and both axes equal leave one.
                        var possibilities = new[] { new Vector2<byte>(highX, highY), new Vector2<byte>(highX, lowY), new Vector2<byte>(lowX, highY), new Vector2<byte>(lowX, lowY) };


                        foreach (var normal in possibilities.Distinct())
                        {
                            // Projection is deferred; it is only computed if this direction's list
                            // gets sorted.
                            var possibility = ComputeTriangleProjectionRef(pt1, pt2, pt3, triangleRef, normal);

                            if (!lazy2dProjectionPerPOV.TryGetValue(normal, out var projections))
                                lazy2dProjectionPerPOV[normal] = new List<LazyTriangle2DProjection>() { possibility };
                            else
                                projections.Add(possibility);
                        }
                    }
                }
            }

            foreach (var kvp in lazy2dProjectionPerPOV)
            {
                _ = kvp.Key;

                List<LazyTriangle2DProjection> pointOfView = kvp.Value;

                // Directions holding fewer than two distinct materials are skipped, since
                // occluders of the occludee's own material are rejected anyway; their projections
                // are never computed.
                if (pointOfView.Select(t => t.Material).Distinct().Count() <= 1)
                    continue;

                // Ascending Depth places triangles lying further along the direction later, so
                // each occludee only scans entries after it; this sort evaluates every lazy
                // projection in the list.
                pointOfView.Sort((a, b) => a.TriangleProjection.Value.Depth.CompareTo(b.TriangleProjection.Value.Depth));

                for (int i = 0; i < pointOfView.Count - 1; i++)
                {
                    Triangle2DProjection occludee = pointOfView[i].TriangleProjection.Value;
                    Material materialOfOccludee = pointOfView[i].Material;

                    if (occludee.TriangleRef.TriOccluded)
                        continue; //skip triangle if already occluded

                    // Slot k keeps the latest occluder found to contain occludee vertex k+1; slots
                    // persist across the scan over j, so coverage can be assembled from several
                    // triangles.
                    Triangle2DProjection[] occleeOccluded = new Triangle2DProjection[3];


                    for (int j = i + 1; j < pointOfView.Count; j++)
                    {
                        Triangle2DProjection otherTriangle = pointOfView[j].TriangleProjection.Value;
                        Material materialOfOtherTriangle = pointOfView[j].Material;

                        // Gap between the other triangle's lowest depth and the occludee's
                        // highest. Example: occludee [2,3] and other [3.5,4] give 0.5, which is
                        // checked under a tolerance of 1, while other [5,6] gives 2 and ends the
                        // scan.
                        float diffDepthAbs = otherTriangle.MinDepth - occludee.MaxDepth;

                        if (diffDepthAbs <= 0)
                            continue; //skip, other triangle behind

                        //it is impossible to determine the depth for 2d projection in between triangles
                        //generic position in between triangles is not available
                        //however distance is known, hence tollerance used

                        if (diffDepthAbs > depthTolerance) // significant depth difference, no need to check further other triangles physically hidden
                            break; // break to next triangle in POV

                        else if (materialOfOtherTriangle.DiffuseColor.A != 255) // non opaque material
                            continue;

                        else if (materialOfOtherTriangle.Equals(materialOfOccludee)) // same color
                            continue;

                        // Margin 1 lets vertices lying on or very near an occluder edge count as
                        // covered.
                        if (otherTriangle.Contains(occludee.P1, 1))
                            occleeOccluded[0] = otherTriangle;
                        if (otherTriangle.Contains(occludee.P2, 1))
                            occleeOccluded[1] = otherTriangle;
                        if (otherTriangle.Contains(occludee.P3, 1))
                            occleeOccluded[2] = otherTriangle;

                        // The combination of occluders is only judged once all three vertices are
                        // covered.
                        if (occleeOccluded.All(po => po != null))
                        {
                            var distinctOccludingTriangles = occleeOccluded.Distinct().ToArray();
                            // One triangle contains all three vertices, so by convexity it covers
                            // the whole occludee; it is flagged and the scan moves to the next
                            // occludee.
                            if (distinctOccludingTriangles.Length == 1)
                            {
                                occludee.TriangleRef.SetOccluded();
                                break;
                            }
                            else if (distinctOccludingTriangles.Length == 2)
                            {
                                // Two occluders must share an edge and keep all their corners out
                                // of the occludee's strict interior, and one of them must contain
                                // the occludee's centroid before it is flagged.
                                var occleeOccluder0 = distinctOccludingTriangles[0];
                                var occleeOccluder1 = distinctOccludingTriangles[1];

                                //<!> Invalid triangles could be also added automatically by not preserving proper edges
                                //to prevent the triangle might need to be splitted where floating point imprecision could allow inbetween triangles at edges.


                                if (!Triangle2DProjection.ShareEdge(occleeOccluder0, occleeOccluder1))
                                    continue;
                                // Contains with margin -1 asks whether an occluder corner lies
                                // strictly inside the occludee; any such corner rejects this pair.
                                if (new[] { occleeOccluder0.P1, occleeOccluder0.P2, occleeOccluder0.P3, occleeOccluder1.P1, occleeOccluder1.P2, occleeOccluder1.P3 }.Distinct().ToArray().Any(p => occludee.Contains(p, -1f)))
                                    continue;

                                if (!distinctOccludingTriangles.Any(t => t.Contains(occludee.Mid, 1)))
                                    continue;

                                occludee.TriangleRef.SetOccluded();
                                break;
                            }
                            else if (distinctOccludingTriangles.Length == 3)
                            {
                                // Three occluders need at least two edge-sharing pairs, no corner
                                // strictly inside the occludee other than one shared by all three,
                                // and the centroid inside one of them.
                                var occleeOccluder0 = distinctOccludingTriangles[0];
                                var occleeOccluder1 = distinctOccludingTriangles[1];
                                var occleeOccluder2 = distinctOccludingTriangles[2];

                                //<!> Invalid triangles could be also added automatically by not preserving proper edges
                                //to prevent the triangle might need to be splitted where floating point imprecision could allow inbetween triangles at edges.

                                int sharedAmount = (Triangle2DProjection.ShareEdge(occleeOccluder0, occleeOccluder1) ? 1 : 0) + (Triangle2DProjection.ShareEdge(occleeOccluder1, occleeOccluder2) ? 1 : 0) + (Triangle2DProjection.ShareEdge(occleeOccluder2, occleeOccluder0) ? 1 : 0);

                                if (sharedAmount < 2)
                                    continue;
                                var o1p = new[] { occleeOccluder0.P1, occleeOccluder0.P2, occleeOccluder0.P3 };
                                var o2p = new[] { occleeOccluder1.P1, occleeOccluder1.P2, occleeOccluder1.P3 };
                                var o3p = new[] { occleeOccluder2.P1, occleeOccluder2.P2, occleeOccluder2.P3 };
                                // Corners present, by exact equality, in all three occluders, such
                                // as the common apex of a fan; only these may lie inside the
                                // occludee.
                                var sharedCorners = o1p.Intersect(o2p).Intersect(o3p);
                                if (new[] { occleeOccluder0.P1, occleeOccluder0.P2, occleeOccluder0.P3, occleeOccluder1.P1, occleeOccluder1.P2, occleeOccluder1.P3, occleeOccluder2.P1, occleeOccluder2.P2, occleeOccluder2.P3 }.Distinct().Except(sharedCorners).Any(p => occludee.Contains(p, -1f)))
                                    continue;

                                if (!distinctOccludingTriangles.Any(t => t.Contains(occludee.Mid, 1)))
                                    continue;

                                occludee.TriangleRef.SetOccluded();
                                break;
                            }
                        }
                    }
                }
            }

            // Groups every wrapped triangle by material in the order read, with flagged ones
            // carrying their updated value; materials whose input sequence was empty do not
            // appear.
            var triangles = new Dictionary<Material, IEnumerable<PositionTriangle>>();

            foreach (var tRef in allTriangles)
            {
                if (!triangles.TryGetValue(tRef.Material, out var materialTriangles))
                    triangles[tRef.Material] = new List<PositionTriangle>() { tRef.Triangle };
                else
                    (materialTriangles as List<PositionTriangle>).Add(tRef.Triangle);
            }

            return triangles;
        }

        /// <summary>
        /// Returns the material at once and defers the projection. nz is the decoded direction, and
        /// nx and ny complete a basis perpendicular to it; depth is the dot product with nz, and 2D
        /// coordinates are the dot products with nx and ny. Example: nz (1,0,0) gives nx (0,1,0)
        /// and ny (0,0,1), so point (5,2,3) gets depth 5 and coordinates (2,3).
        /// </summary>
        private static LazyTriangle2DProjection ComputeTriangleProjectionRef(Vector3 pt1, Vector3 pt2, Vector3 pt3, TriangleRef triangleRef, Vector2<byte> yawPitch)
            => new LazyTriangle2DProjection(triangleRef.Material, new Lazy<Triangle2DProjection>(() =>
            {
                Vector3 nz = NormalUtils.DecodeFromYawPitch(in yawPitch);

                // Pick x and y axes perpendicular to nz
                Vector3 nx, ny;
                // Near the Z axis, (-nz.Y, nz.X, 0) shrinks towards zero length and normalising it
                // becomes unstable, so the world X and Y axes are used instead.
                if (Math.Abs(nz.Z) < 0.999f)
                {
                    nx = Vector3.Normalize(new Vector3(-nz.Y, nz.X, 0)); // arbitrary perpendicular
                    ny = Vector3.Cross(nz, nx);
                }
                else
                {
                    // fallback that is clearly orthogonal to X+
                    nx = new Vector3(1, 0, 0);
                    ny = new Vector3(0, 1, 0);
                }

                // this is approx min, max plane depth
                float p1D = Vector3.Dot(pt1, nz);
                float p2D = Vector3.Dot(pt2, nz);
                float p3D = Vector3.Dot(pt3, nz);
                var triangleProjection = new Triangle2DProjection(triangleRef,
                        Math.Min(p1D, Math.Min(p2D, p3D)),
                        Math.Max(p1D, Math.Max(p2D, p3D)),
                        new Vector2(Vector3.Dot(pt1, nx), Vector3.Dot(pt1, ny)),
                        new Vector2(Vector3.Dot(pt2, nx), Vector3.Dot(pt2, ny)),
                        new Vector2(Vector3.Dot(pt3, nx), Vector3.Dot(pt3, ny)));
                return triangleProjection;
            }));

        /// <summary>
        /// 2D cross product of the vectors from pt to each edge end; its sign tells which side of
        /// the edge pt lies on, and its magnitude is twice the area of triangle pt, edgePt1,
        /// edgePt2.
        /// </summary>
        private static float Sign(in Vector2 pt, in Vector2 edgePt1, in Vector2 edgePt2) => (pt - edgePt1).X * (pt - edgePt2).Y - (pt - edgePt1).Y * (pt - edgePt2).X;
    }
}
