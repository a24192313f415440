/*
 * Clips geometry against section planes and builds planar lids that close the cut. CroppedBounds
 * models a box as corners, edges and signed-edge faces, clips that model against each plane in
 * turn, and takes the bounds of what is left. MeshSectioning splits each triangle against one
 * plane. It collects the kept parts in the clipped list and hands every in-plane segment it
 * creates to an EdgeCollector, whose lid parts go to ExportTriangles. ExportTriangles balances and
 * stitches those edges into integer loops, cuts holes into the material loops, and ear-clips the
 * result into lid triangles. Every temporary list and dictionary comes from the static
 * ObjectPooling pools, which every call shares and which ReleasePool releases.
 */
using Obtevia.SystemNumericsExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using static System.Linq.Enumerable;

namespace Obtevia.MeshModel
{
    using static Discretizer;

    public static partial class Sectioning
    {
        /// <summary>
        /// Passed as the flag of the first edge of the triangle kept when two vertices are cut
        /// away; that edge lies in the section plane.
        /// </summary>
        private const bool _markSectionEdges = true;
        /// <summary>
        /// Half-width of the square that an EdgeCollector.Group starts with around its 2D point, so
        /// each new group covers ±0.0001 in both plane coordinates.
        /// </summary>
        private const double _planarTolerance = 0.0001;
        /// <summary>
        /// Maximum allowed deviation of the squared plane normal length from 1 before
        /// MeshSectioning throws.
        /// </summary>
        private const double _normalizationTolerance = 1e-6;

        /// <summary>
        /// Returns the point on the line through p1 and p2 where the offset, taken as varying
        /// linearly from offset1 to offset2, is zero. The formula is symmetric, so swapping the two
        /// pairs gives the same point. Example: p1 = (0,0,0) with offset −1 and p2 = (10,0,0) with
        /// offset 1 gives (0·1 − 10·(−1)) / 2 = 5, so the result is (5,0,0). The two offsets must
        /// differ, or the denominator is zero.
        /// </summary>
        private static Vector3Double Interpolate(in Vector3Double p1, double offset1, in Vector3Double p2, double offset2)
        {
            // Usually the two offsets lie on opposite sides of zero, so the zero point falls
            // between p1 and p2.
            double denominator = offset2 - offset1;
            return new Vector3Double(
                (p1.X * offset2 - p2.X * offset1) / denominator,
                (p1.Y * offset2 - p2.Y * offset1) / denominator,
                (p1.Z * offset2 - p2.Z * offset1) / denominator);
        }

        /// <summary>
        /// This class computes the section lids implied by a set of
        /// triangles at a plane.  It is assumed that the triangles
        /// represent the closed boundary of a volume.  The boundary might
        /// not be manifold.  The lids inherit the material of the input
        /// triangles.
        /// </summary>
        public enum ESectionResult : byte
        {
            eKeep,    // is inside on n-side of plane
            eCut,     // intersects plane
            eDiscard,  // is inside on p-side of plane
            /// <summary>The box is entirely kept, so the mesh can be used as it is.</summary>
            eCopy = eKeep
        }

        /// <summary>
        /// Outcome of the lid-building steps. Fail has the value 0, so a default-initialized Result
        /// reads as Fail.
        /// </summary>
        public enum Result : byte
        {
            Fail,
            Success
        }

        /// <summary>
        /// Given a box defined by eigth vertices of a box and a list of planes.
        /// returns a list of planes separated by planes on which the box is situated.
        /// </summary>
        /// <param name="box"></param>
        /// <param name="planes"></param>
        /// <remarks>The orientation of the box is not used.</remarks>
        public static (ESectionResult, SectionPlanes) BoxSectioning(in Vector3Bounds box, in SectionPlanes planes) => planes.Count switch
        {
            0 => (ESectionResult.eKeep, SectionPlanes.Empty),
            1 => BoxSectioningOne(in box, in planes),
            _ => BoxSectioningMultiple(in box, in planes)
        };

        /// <summary>
        /// At the very end of the IFC model processing, use the section planes for a more accurate
        /// representation of the boundaries of the box.
        /// </summary>
        /// <param name="original"></param>
        /// <param name="sectionPlanes"></param>
        /// <returns></returns>
        /// <remarks>
        /// This solution is hacky and not really robust.  This is a crutch because
        /// we don't have a mesh clipper.
        /// 
        /// Let's face it.  If the sections were
        /// perfect and worked with every situation, then the bounding box would
        /// have a recomputed bounding box.  However, the shortcomings of the section algorithm,
        /// may lead to mesh that does not touch the section boundaries.  If intersections
        /// with the bounding box were incorrectly detected, they should all involve section
        /// planes and thus be cropped accurately.  The alternative:
        /// 
        /// proves too expensive computationally. ((But what about the large improvement in bounding box accuracy?))
        /// causes further degeneracies due to the fact that the render mesh changes (if we store this) while the instances do not.
        /// 
        /// </remarks>
        public static Vector3Bounds CroppedBounds(in Vector3Bounds original, in SectionPlanes sectionPlanes)
        {
            // An empty box stays empty, whatever the planes are.
            if (original.IsEmpty) return Vector3Bounds.Empty;
            // With no planes there is nothing to crop, so the original bounds are returned
            // unchanged.
            if (sectionPlanes.Count == 0) return original;

            // Corner index bits choose the extremes: bit 0 selects MaxX, bit 1 selects MaxY and
            // bit 2 selects MaxZ. For example, index 5 (binary 101) is (MaxX, MinY, MaxZ).
            List<Vector3Double> vertices = new()
            {
                new(original.MinX, original.MinY, original.MinZ),
                new(original.MaxX, original.MinY, original.MinZ),
                new(original.MinX, original.MaxY, original.MinZ),
                new(original.MaxX, original.MaxY, original.MinZ),
                new(original.MinX, original.MinY, original.MaxZ),
                new(original.MaxX, original.MinY, original.MaxZ),
                new(original.MinX, original.MaxY, original.MaxZ),
                new(original.MaxX, original.MaxY, original.MaxZ)
            };

            // The first four edges run along X (their corners differ in bit 0), the next four
            // along Y, and the last four along Z. Each edge is stored from the lower corner index
            // to the higher.
            List<(int, int)> edges = new()
            {
                (0, 1), (2, 3), (4, 5), (6, 7),
                (0, 2), (1, 3), (4, 6), (5, 7),
                (0, 4), (1, 5), (2, 6), (3, 7)
            };

            // Each face is a closed cycle of edge references. A non-negative e is walked from
            // Item1 to Item2, and ~e walks edge e backwards. Example: {8, 6, ~10, ~4} walks 0→4,
            // 4→6, 6→2, 2→0, which is the MinX face.
            List<List<int>> faces = new()
            {
                new() { 8, 6, ~10, ~4 },
                new() { 5, 11, ~7, ~9 },
                new() { 0, 9, ~2, ~8 },
                new() { 10, 3, ~11, ~1 },
                new() { 4, 1, ~5, ~0 },
                new() { 2, 7, ~3, ~6 },
            };

            // Planes are applied one after another to the growing model. New vertices and edges
            // are appended, and edges that are no longer used are blanked at the end of each pass.
            foreach (SectionPlane clip in sectionPlanes.GetPlanes)
            {
                // Offsets are computed for every vertex in the list, including crossing points
                // added by earlier planes.
                double[] offsets = vertices.Select(point => clip.Offset(in point)).ToArray();

                // SectionPlane.Section(offset) being true marks a vertex as cut away in this
                // routine, which is why a fully sectioned vertex set yields an empty box.
                int countCut = offsets.Where(offset => SectionPlane.Section(offset)).Count();

                // No vertex is removed by this plane, so the model is left untouched.
                if (countCut == 0) continue;
                // Every vertex is removed, so nothing of the box survives.
                if (countCut == vertices.Count) return Vector3Bounds.Empty;

                // edgeMap covers only the edges that existed before this plane. Its values mean:
                // −1 for an edge dropped, the same index for an edge kept whole, and an index at
                // or past edgeMap.Length for the shortened section edge appended in this pass.
                int[] edgeMap = Repeat(-1, edges.Count).ToArray();
                for (int i = 0; i < edgeMap.Length; i++)
                {
                    (int v1, int v2) = edges[i];
                    // Edges blanked to (−1, −1) by an earlier plane are skipped, and their edgeMap
                    // entry stays −1.
                    if (v1 == -1 && v2 == -1) continue;

                    double offset1 = offsets[v1];
                    double offset2 = offsets[v2];

                    if (SectionPlane.Section(offset1))
                    {
                        // Both ends removed: the whole edge disappears.
                        if (SectionPlane.Section(offset2)) edgeMap[i] = -1;
                        else
                        {
                            // Only v1 is removed. A new edge from the kept end v2 to the crossing
                            // point is appended, so every section edge starts at its kept vertex
                            // and ends at the new point.
                            edgeMap[i] = edges.Count;
                            edges.Add((v2, vertices.Count));
                            vertices.Add(Interpolate(vertices[v2], offset2, vertices[v1], offset1));
                        }
                    }
                    else if (SectionPlane.Section(offset2))
                    {
                        // Only v2 is removed: this is the mirror of the case above, again starting
                        // the new edge at the kept end.
                        edgeMap[i] = edges.Count;
                        edges.Add((v1, vertices.Count));
                        vertices.Add(Interpolate(vertices[v1], offset1, vertices[v2], offset2));
                    }
                    else edgeMap[i] = i;
                }

                // Collects the closing edges in the direction the new lid face must use, which is
                // opposite to the direction the adjacent side face uses them.
                List<int> keptEdgePrevs = new();

                for (int i = 0; i < faces.Count; i++)
                {
                    List<int> faceIndices = faces[i];

                    // Finds the first edge of the face whose starting vertex, in traversal
                    // direction, survives this plane.
                    int j;
                    for (j = 0; j < faceIndices.Count; j++)
                    {
                        int e = faceIndices[j];
                        int k = e < 0 ? edges[~e].Item2 : edges[e].Item1;

                        if (!SectionPlane.Section(offsets[k])) break;
                    }

                    // If no edge starts at a kept vertex, the whole face is removed. It is emptied
                    // here and deleted after the loop.
                    if (j >= faceIndices.Count) // the face is completely section out
                    {
                        faceIndices.Clear();
                        continue;
                    }

                    // Starting the walk on a kept vertex means the first crossing met leaves the
                    // kept region and the next one re-enters it. keptPoint alternates between
                    // unset (−1) and holding the exit crossing point.
                    int start = j;
                    List<int> newFace = new();
                    int keptPoint = -1;

                    do
                    {
                        int e = faceIndices[start];
                        // ax is the edgeMap entry of the underlying edge, decoded from ~e when the
                        // face walks it backwards.
                        int ax = edgeMap[e < 0 ? ~e : e];
                        if (ax != -1)
                        {
                            // An index past the old edge range is a section edge created in this
                            // pass, so this face edge crosses the plane.
                            if (ax >= edgeMap.Length)
                            {
                                // section edge
                                int keptNext = edges[ax].Item2;

                                // Exit crossing. The section edge is walked forward (kept vertex
                                // to crossing point) and its crossing point is remembered.
                                if (keptPoint == -1)
                                {
                                    newFace.Add(ax);
                                    keptPoint = keptNext;
                                }
                                else
                                {
                                    // Entry crossing. A closing edge joins the exit crossing point
                                    // to the entry crossing point and is stored with the smaller
                                    // vertex index first. The face uses it in its walking
                                    // direction, and keptEdgePrevs records the opposite
                                    // orientation for the lid.
                                    if (keptPoint < keptNext)
                                    {
                                        keptEdgePrevs.Add(~edges.Count);
                                        newFace.Add(edges.Count);
                                        edges.Add((keptPoint, keptNext));
                                    }
                                    else
                                    {
                                        keptEdgePrevs.Add(edges.Count);
                                        newFace.Add(~edges.Count);
                                        edges.Add((keptNext, keptPoint));
                                    }
                                    // The pair is complete. The section edge of the re-entry is
                                    // then walked backwards, from crossing point to kept vertex.
                                    keptPoint = -1;
                                    newFace.Add(~ax);
                                }
                            }
                            else newFace.Add(e); // kept edge
                        }

                        // Wraps around so that the walk visits every edge once and stops back at
                        // the starting edge.
                        start = (start + 1) % faceIndices.Count;
                    } while (start != j);

                    faces[i] = newFace;
                }

                // Drops the faces that were emptied because they lay entirely on the removed side.
                faces.RemoveAll(face => face.Count == 0);

                if (keptEdgePrevs.Count != 0)
                {
                    // Maps the starting vertex of each lid edge, in lid direction, to its end
                    // vertex and its signed edge reference. Following these links chains the lid
                    // edges into closed cycles.
                    var prevToNext = new Dictionary<int, (int up, int edge)>(keptEdgePrevs.Count);
                    foreach (int edge in keptEdgePrevs)
                    {
                        // Applies the same sign decoding as the face walk: for ~edge the start is
                        // Item2 and the end is Item1.
                        int prev = edge < 0 ? edges[~edge].Item2 : edges[edge].Item1;
                        int cross = edge < 0 ? edges[~edge].Item1 : edges[edge].Item2;
                        prevToNext[prev] = (cross, edge);
                    }

                    while (prevToNext.Count > 0)
                    {
                        var newFace = new List<int>(keptEdgePrevs.Count);
                        // Starts a new cycle from any unused vertex, and removes each link as it
                        // is used so that the outer loop terminates.
                        int firstPrev = prevToNext.First().Key;
                        int prevPrev = firstPrev;
                        do
                        {
                            (int prevNext, int edge) = prevToNext[prevPrev];
                            prevToNext.Remove(prevPrev);
                            newFace.Add(edge);
                            prevPrev = prevNext;
                        } while (prevPrev != firstPrev);

                        faces.Add(newFace);
                    }
                }

                // Nothing was kept after this plane, so the result is empty.
                if (faces.Count == 0) return Vector3Bounds.Empty;

                // Blanks every old edge that was dropped or replaced by a section edge, so later
                // planes skip it. Vertices are never removed, but unreferenced ones do not reach
                // the final bounds.
                for (int i = 0; i < edgeMap.Length; i++)
                {
                    if (edgeMap[i] != i)
                    {
                        edges[i] = (-1, -1);
                    }
                }
            }

            // The bounds are taken over the endpoints of each distinct edge still referenced by a
            // face, with ~e decoded to e. Unused vertices left in the list are ignored.
            return Vector3Bounds.For(faces.SelectMany(f => f.AsEnumerable()).Select(e => e < 0 ? ~e : e).ToHashSet().SelectMany(e => new int[] { edges[e].Item1, edges[e].Item2 }).Select(i => vertices[i]));
        }

        /// <summary>
        /// Sectioning for triangle meshes.
        /// </summary>
        /// <param name="triangles"></param>
        /// <param name="lidMaterial"></param>
        /// <param name="plane"></param>
        /// <param name="clipped">The triangles left intact by the intersection with the n-plane.</param>
        /// <param name="lids">The triangles representing the s-interior.</param>
        public static Result MeshSectioning(IEnumerable<RealNumVertexMaterialTriangle> triangles, Material lidMaterial, SectionPlane plane, List<RealNumVertexMaterialTriangle> clipped, List<RealNumVertexMaterialTriangle> lids)
        {
            // The normal must be unit length within the tolerance. Example: a length of 1.001
            // gives a squared length of about 1.002, which exceeds 1e−6 and throws.
            Vector3Double normal = plane.Normal;
            if (Math.Abs(normal.LengthSquared() - 1) > _normalizationTolerance) throw new Exception($"MeshSectionResult: Plane normal not normalized: {normal}...");

            // Gathers the in-plane segments produced by cutting triangles. These segments later
            // become the lid outlines.
            EdgeCollector edgeCollector = new(in plane);

            foreach (RealNumVertexMaterialTriangle _tri in triangles)
            {
                RealNumVertexMaterialTriangle tri = _tri;

                // Exact equality tests between vertex positions. When both P1 = P2 and P2 = P3,
                // all three coincide and the triangle is skipped.
                bool v1v2 = tri.P1.Equals(tri.P2);
                bool v2v3 = tri.P2.Equals(tri.P3);
                if (v1v2 && v2v3) continue;
                bool v3v1 = tri.P3.Equals(tri.P1);
                (int, int)? flushEdge = null;
                // Face normal computed from the two edge vectors. It is zero for a collinear
                // triangle and is handed to the edge collector with each cut segment.
                Vector3Double n = Vector3Double.Cross(new Vector3Double(tri.P2) - new Vector3Double(tri.P1), new Vector3Double(tri.P3) - new Vector3Double(tri.P2));

                // Two coincident vertices leave a segment. It is kept only if one of its
                // non-collapsed edges carries an edge flag. (1, 3) is used when P1 = P2, and
                // otherwise (1, 2), the remaining distinct pair.
                if (v1v2 || v2v3 || v3v1)
                {
                    if (!v1v2 && tri.V1V2Edge || !v2v3 && tri.V2V3Edge || !v3v1 && tri.V3V1Edge)
                    {
                        flushEdge = (1, v1v2 ? 3 : 2);
                    }
                }
                else if (n.X == 0 && n.Y == 0 && n.Z == 0)
                {
                    // The triangle is collinear with distinct vertices. A negative dot product at
                    // a vertex means the other two lie on opposite sides of it. Here P1 lies
                    // between P2 and P3, so P2–P3 is the full segment.
                    if (Vector3Double.Dot(new Vector3Double(tri.P2) - new Vector3Double(tri.P1), new Vector3Double(tri.P3) - new Vector3Double(tri.P1)) < 0)
                    {
                        // The full segment is flagged if its own edge is flagged, or if both
                        // shorter flagged edges together cover it. Otherwise, only the one flagged
                        // shorter edge is kept.
                        if (tri.V2V3Edge || tri.V3V1Edge && tri.V1V2Edge) flushEdge = (2, 3);
                        else if (tri.V3V1Edge) flushEdge = (1, 3);
                        else if (tri.V1V2Edge) flushEdge = (1, 2);
                    }
                    else if (Vector3Double.Dot(new Vector3Double(tri.P3) - new Vector3Double(tri.P2), new Vector3Double(tri.P1) - new Vector3Double(tri.P2)) < 0)
                    {
                        // Here P2 lies between P3 and P1, so the full segment is P1–P3, and the
                        // same priority rule applies.
                        if (tri.V3V1Edge || tri.V1V2Edge && tri.V2V3Edge) flushEdge = (1, 3);
                        else if (tri.V1V2Edge) flushEdge = (1, 2);
                        else if (tri.V2V3Edge) flushEdge = (2, 3);
                    }
                    else
                    {
                        // Otherwise P3 is in the middle and P1–P2 is the full segment.
                        if (tri.V1V2Edge || tri.V2V3Edge && tri.V3V1Edge) flushEdge = (1, 2);
                        else if (tri.V2V3Edge) flushEdge = (2, 3);
                        else if (tri.V3V1Edge) flushEdge = (1, 3);
                    }
                }

                // The triangle is reduced to a flagged segment. It is kept as a zero-area triangle
                // (first two vertices equal) so the flag survives, and it uses placeholder UnitX
                // normals.
                if (flushEdge.HasValue)
                {
                    (int after, int before) = flushEdge.Value;
                    // after picks P1 or P2 and before picks P2 or P3. These are the two endpoints
                    // of the chosen segment.
                    Vector3Double edgeAfter = new(after == 1 ? tri.P1 : tri.P2);
                    Vector3Double edgeBefore = new(before == 2 ? tri.P2 : tri.P3);
                    double valueAfter = plane.Offset(in edgeAfter);
                    double valueBefore = plane.Offset(in edgeBefore);

                    // The after endpoint is removed. The part from before to the plane is kept,
                    // unless before is also removed or lies exactly on the plane, where the kept
                    // part would collapse to a point.
                    if (SectionPlane.Section(valueAfter))
                    {
                        // The bool arguments are passed in the same edge order as e01, e12, e20
                        // elsewhere, so only the edge from the cut point to the kept endpoint is
                        // flagged.
                        if (!SectionPlane.Section(valueBefore) && valueBefore != 0)
                        {
                            Vector3Double edgeCut = Interpolate(in edgeBefore, valueBefore, in edgeAfter, valueAfter);
                            Vector3 cut = edgeCut.AsVector3;
                            clipped.Add(RealNumVertexMaterialTriangle.Create(in tri.Material, in cut, in cut, edgeBefore.AsVector3, in NormalUtils.UnitX, in NormalUtils.UnitX, in NormalUtils.UnitX, false, true, false, tri.IsOccluded, tri.Multiple));
                        }
                    }
                    else if (SectionPlane.Section(valueBefore))
                    {
                        // Mirror case: before is removed, and after must be off the plane for
                        // anything to remain.
                        if (valueAfter != 0)
                        {
                            Vector3Double edgeCut = Interpolate(in edgeAfter, valueAfter, in edgeBefore, valueBefore);
                            Vector3 cut = edgeCut.AsVector3;
                            clipped.Add(RealNumVertexMaterialTriangle.Create(in tri.Material, in cut, in cut, edgeAfter.AsVector3, in NormalUtils.UnitX, in NormalUtils.UnitX, in NormalUtils.UnitX, false, true, false, tri.IsOccluded, tri.Multiple));
                        }
                    }
                    else
                    {
                        // Neither endpoint is removed, so the whole flagged segment is kept.
                        clipped.Add(RealNumVertexMaterialTriangle.Create(in tri.Material, edgeAfter.AsVector3, edgeAfter.AsVector3, edgeBefore.AsVector3, in NormalUtils.UnitX, in NormalUtils.UnitX, in NormalUtils.UnitX, false, true, false, tri.IsOccluded, tri.Multiple));
                    }
                }
                else
                {
                    // A proper triangle is classified by which of its vertices the plane removes.
                    Vector3Double v0 = new(tri.P1);
                    Vector3Double v1 = new(tri.P2);
                    Vector3Double v2 = new(tri.P3);

                    double value0 = plane.Offset(in v0);
                    double value1 = plane.Offset(in v1);
                    double value2 = plane.Offset(in v2);

                    // inOut holds the 1-based index of the single removed vertex. inOut1 is set
                    // when two vertices are removed, and its value leads to the kept vertex after
                    // the rotation below. Exactly one of the two is set once the three-way test
                    // finishes.
                    int? inOut = null;
                    int? inOut1 = null;

                    if (SectionPlane.Section(value0))
                    {
                        if (SectionPlane.Section(value1))
                        {
                            if (SectionPlane.Section(value2))
                            {
                                // All three vertices are removed, so nothing of the triangle is
                                // kept and it adds no lid segment.
                                continue;
                            }
                            else inOut1 = 1;
                        }
                        else if (SectionPlane.Section(value2)) inOut1 = 3;
                        else inOut = 1;
                    }
                    else if (SectionPlane.Section(value1))
                    {
                        if (SectionPlane.Section(value2)) inOut1 = 2;
                        else inOut = 2;
                    }
                    else if (SectionPlane.Section(value2)) inOut = 3;
                    else
                    {
                        // No vertex is removed, so the triangle is kept as it is and adds no lid
                        // segment.
                        clipped.Add(tri);
                        continue;
                    }

                    // Rotation selector. Case 1 keeps the order, case 2 starts at the second
                    // vertex, and case 3 starts at the third vertex.
                    int v012 = inOut1 ?? inOut!.Value;
                    Vector3 n0 = tri.N1;
                    Vector3 n1 = tri.N2;
                    Vector3 n2 = tri.N3;
                    // After rotation, v0 is the removed vertex in the one-removed case. In the
                    // two-removed case, v0 and v1 are removed and v2 is kept. Example: value1 and
                    // value2 removed gives inOut1 = 2, which turns (P1, P2, P3) into (P2, P3, P1),
                    // so the kept P1 becomes v2.
                    switch (v012)
                    {
                        case 2: (v0, v1, v2) = (v1, v2, v0); break;
                        case 3: (v0, v1, v2) = (v2, v0, v1); break;
                    }

                    // Normals must be rotated with the same selector so that each normal stays
                    // with its vertex.
                    switch (v012)
                    {
                        case 2: (n0, n1, n2) = (n1, n2, n0); break;
                        case 3: (n0, n1, n2) = (n2, n0, n1); break;
                    }

                    // The offsets are rotated in the same way, so value0..value2 match the rotated
                    // v0..v2.
                    switch (v012)
                    {
                        case 2: (value0, value1, value2) = (value1, value2, value0); break;
                        case 3: (value0, value1, value2) = (value2, value0, value1); break;
                    }

                    bool e01 = false;
                    bool e12 = false;
                    bool e20 = false;
                    // Edge flags follow the rotation too. For example, in case 2 the new edge
                    // v0→v1 is the original P2→P3, so it takes V2V3Edge.
                    switch (v012)
                    {
                        case 2:
                            e01 = tri.V2V3Edge;
                            e12 = tri.V3V1Edge;
                            e20 = tri.V1V2Edge;
                            break;

                        case 3:
                            e01 = tri.V3V1Edge;
                            e12 = tri.V1V2Edge;
                            e20 = tri.V2V3Edge;
                            break;

                        default:
                            e01 = tri.V1V2Edge;
                            e12 = tri.V2V3Edge;
                            e20 = tri.V3V1Edge;
                            break;

                    }

                    if (inOut1.HasValue)
                    {
                        // If the kept vertex lies exactly on the plane, only a point touches it,
                        // so nothing is kept or collected.
                        if (value2!= 0)
                        {
                            // The two removed vertices are moved to the zero points on their edges
                            // towards the kept v2. Normals are interpolated the same way and
                            // renormalized.
                            v0 = Interpolate(in v2, value2, in v0, value0);
                            v1 = Interpolate(in v2, value2, in v1, value1);
                            n0 = Vector3.Normalize(Interpolate(new Vector3Double(n2), value2, new Vector3Double(n0), value0).AsVector3);
                            n1 = Vector3.Normalize(Interpolate(new Vector3Double(n2), value2, new Vector3Double(n1), value1).AsVector3);
                            // The first edge (v0 to v1) now lies in the plane and gets
                            // _markSectionEdges. The other two edges keep their original flags.
                            clipped.Add(RealNumVertexMaterialTriangle.Create(in tri.Material, v0.AsVector3, v1.AsVector3, v2.AsVector3, n0, n1, n2, _markSectionEdges, e12, e20, tri.IsOccluded, tri.Multiple));
                            // The in-plane edge becomes a lid segment, with weight 2 when the
                            // triangle's Multiple flag is set and 1 otherwise.
                            edgeCollector.Insert(in n, in v0, in v1, tri.Multiple ? 2 : 1);
                        }
                    }
                    else
                    {
                        // a and b are the zero points on the edges from the removed v0 to v1 and
                        // to v2. A kept vertex lying exactly on the plane is used directly, which
                        // avoids interpolating with a zero offset.
                        Vector3Double a = value1 == 0 ? v1 : Interpolate(in v1, value1, in v0, value0);
                        Vector3Double b = value2 == 0 ? v2 : Interpolate(in v2, value2, in v0, value0);
                        Vector3 nA = value1 == 0 ? n1 : Vector3.Normalize(Interpolate(new Vector3Double(n1), value1, new Vector3Double(n0), value0).AsVector3);
                        Vector3 nB = value2 == 0 ? n2 : Vector3.Normalize(Interpolate(new Vector3Double(n2), value2, new Vector3Double(n0), value0).AsVector3);

                        if (value1 == 0)
                        {
                            // Both kept vertices lie on the plane, so only the segment v1–v2
                            // remains. It is stored as a zero-area flagged triangle. Its segment
                            // is still added to the collector below.
                            if (value2 == 0)
                                clipped.Add(RealNumVertexMaterialTriangle.Create(in tri.Material, v1.AsVector3, v1.AsVector3, v2.AsVector3, in NormalUtils.UnitX, in NormalUtils.UnitX, in NormalUtils.UnitX, false, true, false, tri.IsOccluded, tri.Multiple));
                            else
                                clipped.Add(RealNumVertexMaterialTriangle.Create(in tri.Material, v1.AsVector3, v2.AsVector3, b.AsVector3, n1, n2, nB, e12, e20, true, tri.IsOccluded, tri.Multiple));
                        }
                        else if (value2 == 0)
                        {
                            // b coincides with v2, so the kept part is the triangle (a, v1, v2).
                            // Its closing edge v2→a lies in the plane and is flagged.
                            clipped.Add(RealNumVertexMaterialTriangle.Create(in tri.Material, a.AsVector3, v1.AsVector3, v2.AsVector3, nA, n1, n2, e01, e12, true, tri.IsOccluded, tri.Multiple));
                        }
                        else
                        {
                            // General case: the kept quadrilateral a, v1, v2, b is split along the
                            // diagonal v2–a. That diagonal is unflagged in both triangles, and
                            // only b→a, in the second triangle, is flagged as the in-plane edge.
                            clipped.Add(RealNumVertexMaterialTriangle.Create(in tri.Material, a.AsVector3, v1.AsVector3, v2.AsVector3, nA, n1, n2, e01, e12, false, tri.IsOccluded, tri.Multiple));
                            clipped.Add(RealNumVertexMaterialTriangle.Create(in tri.Material, v2.AsVector3, b.AsVector3, a.AsVector3, n2, nB, nA, e20, true, false, tri.IsOccluded, tri.Multiple));
                        }
                        // The segment a→b on the plane becomes a lid segment, weighted like the
                        // two-removed case.
                        edgeCollector.Insert(in n, in a, in b, tri.Multiple ? 2 : 1);
                    }
                }
            }

            // A failing lid part sets the result to Fail, but the remaining parts are still
            // exported.
            Result result = Result.Success;
            ObjectPooling.Get(out List<LidPart> lidParts);
            // The collected segments are grouped into lid parts. The collector's own collections
            // are then given back to the pool, since they are not needed after partitioning.
            edgeCollector.Partition(lidParts);
            edgeCollector.ReturnCollections();
            
            for (int i = 0; i < lidParts.Count; i++)
            {
                LidPart lidPart = lidParts[i];
                if (ExportTriangles.Run(in lidPart, in lidMaterial, lids) == Result.Fail) result = Result.Fail;
                // Each lid part's edge list goes back to the pool as soon as that part is
                // exported.
                lidPart.ReturnCollections();
            }

            ObjectPooling.Return(lidParts);
            return result;
        }

        /// <summary>
        /// Builds lid triangles from a 2D outline given as points plus index-pair edges. The points
        /// are treated as coordinates in the plane's projected system.
        /// </summary>
        public static Result FromPlanar(List<Vector2> points, List<(int, int)> edges, SectionPlane plane, Material lidMaterial, List<RealNumVertexMaterialTriangle> triangles)
        {
            Projection projector = new(in plane);
            // The discretization grid is fitted to the bounds of all points, including points that
            // no edge uses.
            Vector2Bounds bounds = Vector2Bounds.For(points.Select(p => new Vector2Double(p.X, p.Y)));
            Discretization2 discretizer = Discretization2.Compute(in bounds, 0f);
            // Edge endpoints are snapped to the integer grid. Edges whose two ends land on the
            // same grid point are dropped as zero length.
            List<(Vector2<uint>, Vector2<uint>)> discreteEdges = edges
                .Select(edge => (discretizer.Discretize(points[edge.Item1]), discretizer.Discretize(points[edge.Item2])))
                .Where(edge => !edge.Item1.Equals(edge.Item2))
                .ToList();
            LidPart part = new(in projector, in discretizer, discreteEdges);
            return ExportTriangles.Run(in part, in lidMaterial, triangles);
        }

        /// <summary>
        /// Same export as the first overload, for edges that are already on the integer grid of the
        /// given discretizer.
        /// </summary>
        public static Result FromPlanar(in Discretization2 discretizer, List<(Vector2<uint>, Vector2<uint>)> edges, SectionPlane plane, Material lidMaterial, List<RealNumVertexMaterialTriangle> triangles)
        {
            Projection projector = new(in plane);
            LidPart part = new(in projector, in discretizer, edges);
            return ExportTriangles.Run(in part, in lidMaterial, triangles);
        }

        /// <summary>
        /// Calls Release on every static pool, as listed in ObjectPooling.ReleaseAll.
        /// </summary>
        public static void ReleasePool() => ObjectPooling.ReleaseAll();

        private static partial class Interference
        {
            /// <summary>
            /// Splits a loop's own crossing, touching and overlapping edges by inserting vertices
            /// at the contact points. One list serves as both outputs because both sides of every
            /// hit belong to the same loop.
            /// </summary>
            public static void IntroduceJunctionVertices(List<Vector2<uint>> loop)
            {
                ObjectPooling.Get(out List<Extra> extra);
                FindExtra(true, loop, loop, extra, extra);
                InsertExtra(loop, extra);
                ObjectPooling.Return(extra);
            }

            public partial struct Extra : IEquatable<Extra>, IComparable<Extra>
            {
                /// <summary>
                /// The loop that Index refers to. EdgePosition reads the edge's endpoints from it
                /// each time it is asked.
                /// </summary>
                readonly List<Vector2<uint>> _loop;
                public readonly Vector2<uint> Point;
                public readonly int Index;
                /// <summary>
                /// Dot product of the edge vector with the offset of Point from the edge's first
                /// vertex. It grows as Point moves along the edge from loop[Index] towards the next
                /// vertex.
                /// </summary>
                public long EdgePosition
                {
                    get
                    {
                        Vector2<uint> p1 = _loop[Index];
                        Vector2<uint> p2 = _loop[(Index + 1) % _loop.Count];
                        return Ordering(p1, p2, Point);
                    }
                }

                /// <summary>
                /// Point is to be inserted directly after loop[Index], on the edge that leads to
                /// the next vertex.
                /// </summary>
                public Extra(List<Vector2<uint>> loop, Vector2<uint> point, int index)
                {
                    _loop = loop;
                    Point = point;
                    Index = index;
                }
            }

            public static void IntroduceJunctionVertices(List<Vector2<uint>> loop1, List<Vector2<uint>> loop2)
            {
                // List<T> does not override Equals, so this is a reference comparison: both
                // arguments must be the same list object for the self-interference path to be
                // taken.
                bool same = loop1.Equals(loop2);

                if (same)
                {
                    ObjectPooling.Get(out List<Extra> extra);
                    FindExtra(same, loop1, loop2, extra, extra);
                    InsertExtra(loop1, extra);
                    ObjectPooling.Return(extra);
                }
                else
                {
                    ObjectPooling.Get(out List<Extra> extra1);
                    ObjectPooling.Get(out List<Extra> extra2);
                    // Hits on different loops are gathered into separate lists, so that each loop
                    // only receives the points that lie on its own edges.
                    FindExtra(same, loop1, loop2, extra1, extra2);
                    InsertExtra(loop1, extra1);
                    InsertExtra(loop2, extra2);
                    ObjectPooling.Return(extra1);
                    ObjectPooling.Return(extra2);
                }
            }

            /// <summary>
            /// Computes the dot product (p2 − p1)·(q − p1) from unsigned coordinates. Each unsigned
            /// difference is cast to int to recover its sign. Example: p1.X = 5, p2.X = 3 gives 3u
            /// − 5u = 4294967294, which becomes −2 as an int. The products are formed in long.
            /// </summary>
            private static long Ordering(in Vector2<uint> p1, in Vector2<uint> p2, in Vector2<uint> q)
            {
                uint px = p2.X - p1.X;
                int py = (int)(p2.Y - p1.Y);
                int qx = (int)(q.X - p1.X);
                int qy = (int)(q.Y - p1.Y);
                return (long)(int)px * qx + (long)py * qy;
            }

            private static void InsertExtra(List<Vector2<uint>> loop, List<Extra> extra)
            {
                // Nothing to insert.
                if (extra.Count == 0) return;

                /// <summary>
                /// Reduces the extra objects to the minimum necessary assuming that they need to be sorted.
                /// </summary>
                /// <param name="extra"></param>
                static void Reduce(List<Extra> extra)
                {
                    // Sorts the extras, then compacts them in place so that each run of equal
                    // entries keeps only its first. Equality and order come from Extra's own
                    // comparison members.
                    extra.Sort();
                    int j = 0;
                    for (int i = 1; i < extra.Count; i++)
                    {
                        if (!extra[i].Equals(extra[j]))
                        {
                            if (++j != i) extra[j] = extra[i];
                        }
                    }

                    j++;
                    if (j != extra.Count) extra.RemoveRange(j, extra.Count - j);
                }

                // A single extra needs no sort and no merge. It goes straight after its edge's
                // first vertex.
                if (extra.Count == 1)
                {
                    Extra u = extra[0];
                    loop.Insert(u.Index + 1, u.Point);
                    return;
                }

                Reduce(extra);

                // The list is grown once to its final size, then filled from the back, so each
                // existing element moves at most once.
                int newLoopCount = loop.Count + extra.Count;

                if (loop.Capacity < newLoopCount)
                {
                    loop.Capacity = newLoopCount;
                }

                int lastOldIndex = loop.Count;

                for (int i = 0; i < extra.Count; i++)
                {
                    loop.Add(default);
                }

                int targetIndex = newLoopCount - 1;
                int sourceIndex = lastOldIndex - 1;
                int extraIndex = extra.Count - 1;

                // Backward merge. It assumes the extras are sorted with ascending Index, and an
                // extra is written just after loop[Index]. Example: loop [A, B, C] with X at index
                // 0 and Y at index 2 becomes [A, X, B, C, Y]. The loop stops once all extras are
                // placed, because the remaining elements are already in position.
                while (extraIndex >= 0)
                {
                    if (extra[extraIndex].Index == sourceIndex)
                    {
                        loop[targetIndex] = extra[extraIndex].Point;
                        extraIndex--;
                    }
                    else
                    {
                        loop[targetIndex] = loop[sourceIndex];
                        sourceIndex--;
                    }

                    targetIndex--;
                }
            }

            /// <summary>
            /// Find the locations on edges of two loops where edges interfere in ways for which we need to
            /// insert new vertices to separate the edges.  We need this insertion to isolate easily the non-simple
            /// parts of the loops.
            /// </summary>
            /// <param name="same"></param>
            /// <param name="loop1"></param>
            /// <param name="loop2"></param>
            /// <param name="extra1"></param>
            /// <param name="extra2"></param>
            private static void FindExtra(bool same, List<Vector2<uint>> loop1, List<Vector2<uint>> loop2, List<Extra> extra1, List<Extra> extra2)
            {
                // Compares every edge of loop1 with every edge of loop2, wrapping around to close
                // each loop. For a single loop, only later edges are compared, so each pair is
                // tested once and no edge is compared with itself.
                for (int i1 = 0; i1 < loop1.Count; i1++)
                {
                    Vector2<uint> p1 = loop1[i1];
                    Vector2<uint> p2 = loop1[(i1 + 1) % loop1.Count];

                    for (int i2 = same ? i1 + 1 : 0; i2 < loop2.Count; i2++)
                    {
                        Vector2<uint> q1 = loop2[i2];
                        Vector2<uint> q2 = loop2[(i2 + 1) % loop2.Count];

                        IntegerGeometry.ESegmentInterference interference = IntegerGeometry.SegmentInterference(in p1, in p2, in q1, in q2);

                        // Only crossing, T-touching and partial collinear overlaps need new
                        // vertices. Other interference kinds are ignored.
                        if (IntegerGeometry.IsXTOrFlatPartialOverlap(interference))
                        {
                            switch (interference)
                            {
                                case IntegerGeometry.ESegmentInterference.eX:
                                    // A proper crossing adds the same crossing point to both
                                    // edges.
                                    Vector2<uint> cross = IntegerGeometry.ComputeXCrossing(in p1, in p2, in q1, in q2);
                                    extra2.Add(new Extra(loop2, cross, i2));
                                    extra1.Add(new Extra(loop1, cross, i1));
                                    break;

                                // In the T and partial-overlap cases, only the endpoint that
                                // touches the other edge is inserted. Cases 1 and 2 insert p1 or
                                // p2 into loop2's edge, and cases 3 and 4 insert q1 or q2 into
                                // loop1's edge.
                                case IntegerGeometry.ESegmentInterference.eT1:
                                case IntegerGeometry.ESegmentInterference.eFlatPartialOverlap1:
                                    extra2.Add(new(loop2, p1, i2));
                                    break;

                                case IntegerGeometry.ESegmentInterference.eT2:
                                case IntegerGeometry.ESegmentInterference.eFlatPartialOverlap2:
                                    extra2.Add(new(loop2, p2, i2));
                                    break;

                                case IntegerGeometry.ESegmentInterference.eT3:
                                case IntegerGeometry.ESegmentInterference.eFlatPartialOverlap3:
                                    extra1.Add(new(loop1, q1, i1));
                                    break;

                                case IntegerGeometry.ESegmentInterference.eT4:
                                case IntegerGeometry.ESegmentInterference.eFlatPartialOverlap4:
                                    extra1.Add(new(loop1, q2, i1));
                                    break;

                                // Any other kind that passed the filter above is treated as an
                                // invalid state.
                                default: throw new InvalidOperationException();
                            }
                        }
                    }
                }
            }
        }

        private static partial class EarClipping
        {
            /// <summary>
            /// Unlinks the ear from the index-linked loop by joining its neighbors. It then keeps
            /// unlinking neighbors that have become collinear, first on the prev side and then on
            /// the next side. numRemoved counts every vertex unlinked, and the updated next vertex
            /// is returned. Unlinked entries stay in the list but are no longer reachable.
            /// </summary>
            private static Vertex EraseEar(List<Vertex> loop, Vertex ear, out int numRemoved)
            {
                numRemoved = 1;
                int prevIndex = ear.Prev;
                int nextIndex = ear.Next;
                Vertex prev = loop[prevIndex];
                Vertex next = loop[nextIndex];
                // Vertex is immutable, so every relink writes a new Vertex back into the list. The
                // local copies are refreshed from those writes.
                prev = loop[prevIndex] = new Vertex(prev.Point, prev.Prev, nextIndex);
                next = loop[nextIndex] = new Vertex(next.Point, prevIndex, next.Next);

                while (prev.LinearlyErasable(loop))
                {
                    numRemoved++;
                    prevIndex = prev.Prev;
                    prev = loop[prevIndex];
                    prev = loop[prevIndex] = new Vertex(prev.Point, prev.Prev, nextIndex);
                    next = loop[nextIndex] = new Vertex(next.Point, prevIndex, next.Next);
                }

                while (next.LinearlyErasable(loop))
                {
                    numRemoved++;
                    nextIndex = next.Next;
                    next = loop[nextIndex];
                    prev = loop[prevIndex] = new Vertex(prev.Point, prev.Prev, nextIndex);
                    next = loop[nextIndex] = new Vertex(next.Point, prevIndex, next.Next);
                }

                return next;
            }

            /// <summary>
            /// Node of a loop stored in a List, where Prev and Next are indices of the neighboring
            /// nodes in that same list.
            /// </summary>
            public struct Vertex
            {
                public readonly Vector2<uint> Point;
                public readonly int Prev;
                public readonly int Next;

                public Vertex(Vector2<uint> point, int prev, int next)
                {
                    Point = point;
                    Prev = prev;
                    Next = next;
                }

                /// <summary>
                /// Sign of the corner cross product at this vertex, taken from the previous point
                /// through this point to the next.
                /// </summary>
                public int NormalSign(List<Vertex> loop)
                {
                    Vertex prev = loop[Prev];
                    Vertex next = loop[Next];
                    return IntegerGeometry.CornerCrossSign(in prev.Point, in Point, in next.Point);
                }

                public bool Convex(List<Vertex> loop) => NormalSign(loop) > 0;

                /// <summary>
                /// A zero sign means the vertex is collinear with its neighbors, so removing it
                /// does not change the outline.
                /// </summary>
                public bool LinearlyErasable(List<Vertex> loop) => NormalSign(loop) == 0;

                /// <summary>
                /// Emits the triangle formed by prev, this vertex and next. It is lifted from the
                /// integer grid back to 3D on the section plane. All three normals are the plane
                /// normal encoded as yaw/pitch, and every flag is false.
                /// </summary>
                public RealNumVertexMaterialTriangle ToTriangle(List<Vertex> loop, Material material, in Projection projector, in Discretization2 discretizer)
                {
                    Vector2<byte> normal = projector.NormalYawPitch;
                    Vertex prev = loop[Prev];
                    Vertex next = loop[Next];
                    Vector3 p1 = projector.FromPlane(discretizer.ToVector2Double(in prev.Point)).AsVector3;
                    Vector3 p2 = projector.FromPlane(discretizer.ToVector2Double(in Point)).AsVector3;
                    Vector3 p3 = projector.FromPlane(discretizer.ToVector2Double(in next.Point)).AsVector3;
                    return RealNumVertexMaterialTriangle.Create(in material, in p1, in p2, in p3, in normal, in normal, in normal, false, false, false, false, false);
                }
            }
        }

        /// <summary>
        /// One lid outline to export: the plane projection, the integer grid, and directed grid
        /// edges.
        /// </summary>
        private struct LidPart
        {
            public readonly Projection Projector;
            public readonly Discretization2 Discretizer;
            public readonly List<(Vector2<uint>, Vector2<uint>)> Edges;

            public LidPart(in Projection projector, in Discretization2 discretizer, List<(Vector2<uint>, Vector2<uint>)> edges)
            {
                Projector = projector;
                Discretizer = discretizer;
                Edges = edges;
            }

            /// <summary>
            /// Creates an empty lidpart assuming the some edges will be added later.
            /// </summary>
            /// <param name="projector"></param>
            /// <param name="discretizer"></param>
            public LidPart(in Projection projector, in Discretization2 discretizer)
            {
                Projector = projector;
                Discretizer = discretizer;
                ObjectPooling.Get(out Edges);
            }

            public void ReturnCollections()
            {
                // Gives the edge list back to the pool of discrete edge lists.
                ObjectPooling.Return(Edges);
            }
        }

        /// <summary>
        /// Collects all the section edges on a particular section cut.
        /// </summary>
        private partial struct EdgeCollector
        {
            /// <summary>
            /// Represents a portion of the edges assuming that ths edges are
            /// roughly horizontal or vertical.
            /// </summary>
            public struct Group
            {
                /// <summary>
                /// Bounding box of the group in plane coordinates. It starts as a tolerance square
                /// around one point and grows by union on each merge.
                /// </summary>
                public readonly Vector2Bounds Bounds;
                /// <summary>
                /// Null until the first merge, while GroupIndex alone identifies the single point.
                /// After a merge, the list holds every member point index.
                /// </summary>
                public readonly List<int>? PointIndices;
                public readonly List<int>? EdgeIndices;
                public readonly int GroupIndex;

                /// <summary>
                /// Sentinel group with GroupIndex −1 and no lists. IsVoid is true only for negative
                /// indices.
                /// </summary>
                public static readonly Group Void = new(in Vector2Bounds.Empty, null, null, -1);

                public bool IsVoid => GroupIndex < 0;

                public Group(in Vector2Double point, int v0)
                {
                    Bounds = new(new Vector2Double(point.X - _planarTolerance, point.Y - _planarTolerance), new Vector2Double(point.X + _planarTolerance, point.Y + _planarTolerance));
                    PointIndices = null;
                    EdgeIndices = null;
                    GroupIndex = v0;
                }

                private Group(in Vector2Bounds bounds, List<int>? pointIndices, List<int>? edgeIndices, int groupIndex)
                {
                    Bounds = bounds;
                    PointIndices = pointIndices;
                    EdgeIndices = edgeIndices;
                    GroupIndex = groupIndex;
                }

                /// <summary>
                /// Combines two groups into one. The larger list of each kind is reused and
                /// extended, and the smaller one goes back to the pool. The inputs must not be used
                /// or returned afterwards, because their lists now belong to the result or to the
                /// pool. The merged group takes the smaller of the two GroupIndex values.
                /// </summary>
                public static Group Merge(in Group left, in Group right, int? edgeIndex)
                {
                    List<int> pointIndices;

                    // A side without a list contributes only its own GroupIndex. When neither side
                    // has a list, a pooled list is started with both indices.
                    if (left.PointIndices is null)
                    {
                        if (right.PointIndices is null)
                        {
                            ObjectPooling.Get(out pointIndices);
                            pointIndices.Add(left.GroupIndex);
                            pointIndices.Add(right.GroupIndex);
                        }
                        else
                        {
                            pointIndices = right.PointIndices;
                            pointIndices.Add(left.GroupIndex);
                        }
                    }
                    else if (right.PointIndices is null)
                    {
                        pointIndices = left.PointIndices;
                        pointIndices.Add(right.GroupIndex);
                    }
                    // The union of the incidences.  
                    else if (left.PointIndices.Count > right.PointIndices.Count)
                    {
                        pointIndices = left.PointIndices;
                        pointIndices.AddRange(right.PointIndices);
                        ObjectPooling.Return(right.PointIndices);
                    }
                    else
                    {
                        pointIndices = right.PointIndices;
                        pointIndices.AddRange(left.PointIndices);
                        ObjectPooling.Return(left.PointIndices);
                    }

                    List<int>? edgeIndices;

                    if (left.EdgeIndices is null)
                    {
                        if (right.EdgeIndices is null)
                        {
                            edgeIndices = null;
                        }
                        else
                        {
                            edgeIndices = right.EdgeIndices;
                        }
                    }
                    else if (right.EdgeIndices is null)
                    {
                        edgeIndices = left.EdgeIndices;
                    }
                    else if (left.EdgeIndices.Count > right.EdgeIndices.Count)
                    {
                        edgeIndices = left.EdgeIndices;
                        edgeIndices.AddRange(right.EdgeIndices);
                        ObjectPooling.Return(right.EdgeIndices);
                    }
                    else
                    {
                        edgeIndices = right.EdgeIndices;
                        edgeIndices.AddRange(left.EdgeIndices);
                        ObjectPooling.Return(left.EdgeIndices);
                    }

                    // The edge that caused the merge is recorded, and a list is created if neither
                    // group had one.
                    if (edgeIndex.HasValue)
                    {
                        if (edgeIndices is null) ObjectPooling.Get(out edgeIndices);
                        edgeIndices.Add(edgeIndex.Value);
                    }

                    Vector2Bounds bounds = Vector2Bounds.Union(in left.Bounds, in right.Bounds);

                    return new Group(in bounds, pointIndices, edgeIndices, Math.Min(left.GroupIndex, right.GroupIndex));
                }

                /// <summary>
                /// Gives the group's lists back to the pool. The group must not be used after this.
                /// </summary>
                public void ReturnCollections() // this makes them unreferenceable 
                {
                    if (PointIndices is not null) ObjectPooling.Return(PointIndices);
                    if (EdgeIndices is not null) ObjectPooling.Return(EdgeIndices);
                }
            }

            /// <summary>
            /// Maps 3D section points to 2D plane coordinates for this collector's plane.
            /// </summary>
            private readonly Projection _projector;
            readonly List<Vector2Double> _points;
            /// <summary>
            /// Lookup from an exact 2D point to its index in _points. Points that differ by any
            /// amount get separate indices.
            /// </summary>
            readonly Dictionary<Vector2Double, int> _map;
            /// <summary>
            /// Segments stored as pairs of point indices into _points.
            /// </summary>
            readonly List<(int p1, int p2)> _edges;

            public EdgeCollector(in SectionPlane clip)
            {
                _projector = new Projection(in clip);
                ObjectPooling.Get(out _points);
                ObjectPooling.Get(out _map);
                ObjectPooling.Get(out _edges);
            }

            public void ReturnCollections()
            {
                ObjectPooling.Return(_points);
                ObjectPooling.Return(_map);
                ObjectPooling.Return(_edges);
            }

            /// <summary>
            /// Returns the index of an identical point already seen, or appends the point and
            /// returns its new index.
            /// </summary>
            private int GetPointIndex(in Vector2Double point2d)
            {
                if (!_map.TryGetValue(point2d, out int i))
                {
                    i = _points.Count;
                    _points.Add(point2d);
                    _map.Add(point2d, i);
                }
                return i;
            }
        }

        private static class ExportTriangles
        {
            /// <summary>
            /// Ear-clips each loop on its own. A failing loop marks the result Fail, but the other
            /// loops are still triangulated.
            /// </summary>
            private static Result GetTrianglesIfAllCCW(List<List<Vector2<uint>>> loops, in LidPart part, in Material lidMaterial, List<RealNumVertexMaterialTriangle> triangles)
            {
                Result result = Result.Success;

                for (int i = 0; i < loops.Count; i++)
                {
                    if (EarClipping.Run(loops[i], in part, in lidMaterial, triangles) == Result.Fail) result = Result.Fail;
                }

                return result;
            }

            public static Result Run(in LidPart part, in Material material, List<RealNumVertexMaterialTriangle> triangles)
            {
                // No edges means no lid, which counts as success.
                if (part.Edges.Count == 0) return Result.Success;

                // The balancing tolerance scales with the square of the discretizer's Inverse.
                // Example: Inverse = 0.01 gives 1e−8 × 1e−4 = 1e−12.
                double vertexBalancingTolerance = 1e-8 * part.Discretizer.Inverse * part.Discretizer.Inverse;

                // Maps each grid point to its incident edges. An entry ~i means edge i ends at the
                // point, and i means it starts there. The map's inner lists are given back
                // together with it.
                ObjectPooling.Get(out Dictionary<Vector2<uint>, List<int>> map);

                Result result = VertexBalancing.Run(part.Edges, map, vertexBalancingTolerance);
                if (result == Result.Fail) { ObjectPooling.ReturnRecursive(map); return Result.Fail; }

                // Stitch hands back its loop list on both success and failure, once it gets that
                // far, so it is returned whenever it is non-null.
                result = Stitching.Stitch(part.Edges, map, out List<List<Vector2<uint>>> loops);
                ObjectPooling.ReturnRecursive(map);
                if (result == Result.Fail || loops.Count == 0)
                {
                    if (loops is not null) ObjectPooling.ReturnRecursive(loops);
                    return result;
                }

                ObjectPooling.Get(out List<List<Vector2<uint>>> holes); // clockwise or non-simple loops

                int nonholeCount = 0;

                for (int i = 0; i < loops.Count; i++)
                {
                    List<Vector2<uint>> loop = loops[i];
                    // Loops with negative doubled signed area count as material. All others,
                    // including zero area, are collected as holes.
                    long area2 = IntegerGeometry.DoubleSignedArea(loop);

                    if (area2 < 0) 
                    {
                        // Material loops are compacted to the front in place, keeping their
                        // relative order.
                        loops[nonholeCount++] = loop;
                    }
                    else
                    {
                        holes.Add(loop);
                    }
                }

                // Without holes, every loop is triangulated directly.
                if (holes.Count == 0)
                {
                    result = GetTrianglesIfAllCCW(loops, in part, in material, triangles);
                    ObjectPooling.ReturnRecursive(loops);
                    ObjectPooling.Return(holes);
                    return result;
                }
                else loops.RemoveRange(nonholeCount, loops.Count - nonholeCount);

                // Only holes were found, so no triangles are produced. This still counts as
                // success.
                if (loops.Count == 0)
                {
                    // The non-clockwise loops had been removed.
                    ObjectPooling.Return(loops);
                    ObjectPooling.ReturnRecursive(holes);
                    return Result.Success;
                }

                ObjectPooling.Get(out List<List<Vector2<uint>>> target);
                // CutHoles takes ownership of the material loops, so only the outer list is
                // returned here. Holes are only read or copied, so they are returned recursively.
                Result result0 = HoleRemoval.CutHoles(loops, holes, target);
                ObjectPooling.Return(loops);
                ObjectPooling.ReturnRecursive(holes);
                // Both steps are always run. A failure in either one makes the whole export fail.
                Result result1 = GetTrianglesIfAllCCW(target, in part, in material, triangles);
                ObjectPooling.ReturnRecursive(target);

                if (result0 != Result.Success || result1 != Result.Success)
                {
                    return Result.Fail;
                }

                return Result.Success;
            }
        }

        private static partial class HoleRemoval
        {
            /// <summary>
            /// For each material loop, applies its relevant holes one at a time to the current set
            /// of pieces, and appends the final pieces to resolved. Material loops are consumed.
            /// Holes are only read or copied.
            /// </summary>
            public static Result CutHoles(List<List<Vector2<uint>>> materials, List<List<Vector2<uint>>> holes, List<List<Vector2<uint>>> resolved)
            {
                Result result = Result.Success;

                for (int i = 0; i < materials.Count; i++)
                {
                    List<Vector2<uint>> material = materials[i];

                    ObjectPooling.Get(out List<List<Vector2<uint>>> localHoles);

                    Vector2<uint> test;

                    for (int j = 0; j < holes.Count; j++)
                    {
                        List<Vector2<uint>> hole = holes[j];
                        // Because the two loops do not touch, testing one hole vertex decides
                        // whether the hole lies inside the material. A hole that touches the
                        // material is always considered.
                        if (IntegerGeometry.DoesNotTouch(material, hole))
                        {
                            test = hole[0];
                            if (IntegerGeometry.IsInside(IntegerGeometry.LocationOf(material, in test)))
                            {
                                localHoles.Add(hole);
                            }
                        }
                        else localHoles.Add(hole);
                    }

                    ObjectPooling.Get(out List<List<Vector2<uint>>> loops);
                    loops.Add(material);

                    for (int j = 0; j < localHoles.Count; j++)
                    {
                        List<Vector2<uint>> hole = localHoles[j];
                        ObjectPooling.Get(out List<List<Vector2<uint>>> target);

                        // Every current piece is cut by the current hole. The resulting pieces
                        // replace the set before the next hole is applied.
                        for (int k = 0; k < loops.Count; k++)
                        {
                            List<Vector2<uint>> loop = loops[k];
                            if (IntegerGeometry.DoesNotTouch(loop, hole))
                            {
                                test = hole[0];

                                // The hole lies strictly inside this piece, so the piece is split
                                // in two along two bridges.
                                if (IntegerGeometry.IsInside(IntegerGeometry.LocationOf(loop, in test)))
                                {
                                    Result innerResult = CutHoleDisjointAndSplit(loop, hole, target);
                                    ObjectPooling.Return(loop);
                                    if (innerResult == Result.Fail) result = Result.Fail;
                                }
                                else
                                {
                                    // The piece is not around the hole. It is kept unless its
                                    // first vertex lies inside the hole, in which case the whole
                                    // piece is inside the hole and is discarded.
                                    test = loop[0];
                                    if (!IntegerGeometry.IsInside(IntegerGeometry.LocationOf(hole, in test)))
                                    {
                                        target.Add(loop);
                                    }
                                    else ObjectPooling.Return(loop);
                                }
                            }
                            else
                            {
                                // The touching case works on a pooled copy of the hole, so the
                                // shared hole list stays intact for other pieces and materials.
                                ObjectPooling.Get(out List<Vector2<uint>> holeCopy);
                                if (holeCopy.Capacity < hole.Count) holeCopy.Capacity = hole.Count;

                                for (int o = 0; o < hole.Count; o++)
                                {
                                    holeCopy.Add(hole[o]);
                                }

                                Result innerResult = CutHoleOverlap(loop, holeCopy, target);
                                ObjectPooling.Return(holeCopy);
                                ObjectPooling.Return(loop);
                                if (innerResult == Result.Fail) result = Result.Fail;
                            }
                        }

                        ObjectPooling.Return(loops);
                        loops = target;
                    }

                    ObjectPooling.Return(localHoles);
                    resolved.AddRange(loops);
                    ObjectPooling.Return(loops);
                }

                return result;
            }

            /// <summary>
            /// Disjoint edges can be cut into each
            /// </summary>
            /// <param name="piece"></param>
            /// <param name="hole"></param>
            /// <param name="target"></param>
            /// <returns></returns>
            private static Result CutHoleDisjointAndSplit(List<Vector2<uint>> piece, List<Vector2<uint>> hole, List<List<Vector2<uint>>> target)
            {
                // Finds the closest pair of a piece vertex and a hole vertex by DiffSquared whose
                // connecting segment has no crossing, T-contact or partial overlap with either
                // loop. This segment is the first bridge.
                int indexPieceMin = -1;
                int indexHoleMin = -1;

                long dist2Min = long.MaxValue;

                for (int pieceIndex = 0; pieceIndex < piece.Count; pieceIndex++)
                {
                    Vector2<uint> p = piece[pieceIndex];
                    for (int holeIndex = 0; holeIndex < hole.Count; holeIndex++)
                    {
                        Vector2<uint> q = hole[holeIndex];
                        long dist2 = IntegerGeometry.DiffSquared(in p, in q);

                        if (dist2 < dist2Min)
                        {
                            if (!(IntegerGeometry.HasXTOrFlatPartialOverlapWithSegment(piece, in p, in q) || IntegerGeometry.HasXTOrFlatPartialOverlapWithSegment(hole, in p, in q)))
                            {
                                indexPieceMin = pieceIndex;
                                indexHoleMin = holeIndex;
                                dist2Min = dist2;
                            }
                        }
                    }
                }

                // No clean first bridge was found, so the piece cannot be split.
                if (indexPieceMin == -1 || indexHoleMin == -1) return Result.Fail;

                int indexPieceMinSecond = -1;
                int indexHoleMinSecond = -1;

                dist2Min = long.MaxValue;

                // Finds a second clean bridge using other vertices on both loops. It must be
                // disjoint from the first bridge, so the two bridges cut the ring into two
                // separate regions.
                for (int pieceIndex = 0; pieceIndex < piece.Count; pieceIndex++)
                {
                    if (pieceIndex == indexPieceMin) continue;
                    Vector2<uint> p = piece[pieceIndex];

                    for (int holeIndex = 0; holeIndex < hole.Count; holeIndex++)
                    {
                        if (holeIndex == indexHoleMin) continue;
                        Vector2<uint> q = hole[holeIndex];
                        long dist2 = IntegerGeometry.DiffSquared(in p, in q);

                        if (dist2 < dist2Min)
                        {
                            Vector2<uint> pp = piece[indexPieceMin];
                            Vector2<uint> pq = hole[indexHoleMin];
                            if (IntegerGeometry.IsDisjoint(IntegerGeometry.SegmentInterference(in pp, in pq, in p, in q)))
                            {
                                if (!(IntegerGeometry.HasXTOrFlatPartialOverlapWithSegment(piece, in p, in q) || IntegerGeometry.HasXTOrFlatPartialOverlapWithSegment(hole, in p, in q)))
                                {
                                    indexPieceMinSecond = pieceIndex;
                                    indexHoleMinSecond = holeIndex;
                                    dist2Min = dist2;
                                }
                            }
                        }
                    }
                }

                if (indexPieceMinSecond == -1 || indexHoleMinSecond == -1) return Result.Fail;

                // The first piece walks the outer loop from the first bridge to the second, then
                // the hole from the second bridge back to the first. Each endpoint is closed
                // inclusively. The hole has the opposite area sign, so walking it forward keeps
                // each piece's orientation.
                ObjectPooling.Get(out List<Vector2<uint>> piece0);
                int j = indexPieceMin;
                do
                {
                    piece0.Add(piece[j]);
                    j = (j + 1) % piece.Count;

                } while (j != indexPieceMinSecond);
                piece0.Add(piece[j]);

                j = indexHoleMinSecond;
                do
                {
                    piece0.Add(hole[j]);
                    j = (j + 1) % hole.Count;
                } while (j != indexHoleMin);
                piece0.Add(hole[j]);

                target.Add(piece0);

                // The second piece uses the complementary arcs: the outer loop from the second
                // bridge to the first, and the hole from the first bridge to the second.
                ObjectPooling.Get(out List<Vector2<uint>> piece1);
                j = indexPieceMinSecond;
                do
                {
                    piece1.Add(piece[j]);
                    j = (j + 1) % piece.Count;
                } while (j != indexPieceMin);
                piece1.Add(piece[j]);

                j = indexHoleMin;
                do
                {
                    piece1.Add(hole[j]);
                    j = (j + 1) % hole.Count;
                } while (j != indexHoleMinSecond);
                piece1.Add(hole[j]);

                target.Add(piece1);


                return Result.Success;
            }
        }

        /// <summary>
        /// Static pools for each collection type used here. The Get and Return overloads choose the
        /// pool from the argument's type, so every list returned must have come from the matching
        /// Get.
        /// </summary>
        private static class ObjectPooling
        {
            public static void ReleaseAll()
            {
                _discreteEdgeLists.Release();
                _indexEdgeLists.Release();

                _discretePointLists.Release();
                _floatingPointList.Release();
                _indexLists.Release();
                _extraLists.Release();
                _groupList.Release();
                _vertexList.Release();
                _lidPartList.Release();
                _trafficList.Release();

                _loopLists.Release();
                _floatingPointToIntDict.Release();
                _vertexBalancingDict.Release();
                _pointCountDict.Release();
            }

            static Obtevia.MeshModel.ObjectPooling.SimplePool<List<(Vector2<uint>, Vector2<uint>)>, (Vector2<uint>, Vector2<uint>)> _discreteEdgeLists = new(0);
            static Obtevia.MeshModel.ObjectPooling.SingleItemCache<List<(int, int)>, (int, int)> _indexEdgeLists = new(0);

            static Obtevia.MeshModel.ObjectPooling.SimplePool<List<Vector2<uint>>, Vector2<uint>> _discretePointLists = new(0);
            static Obtevia.MeshModel.ObjectPooling.SingleItemCache<List<Vector2Double>, Vector2Double> _floatingPointList = new(0);
            static Obtevia.MeshModel.ObjectPooling.SimplePool<List<int>, int> _indexLists = new(0);
            static Obtevia.MeshModel.ObjectPooling.SimplePool<List<Interference.Extra>, Interference.Extra> _extraLists = new(0);
            static Obtevia.MeshModel.ObjectPooling.SingleItemCache<List<EdgeCollector.Group>, EdgeCollector.Group> _groupList = new(0);
            static Obtevia.MeshModel.ObjectPooling.SingleItemCache<List<EarClipping.Vertex>, EarClipping.Vertex> _vertexList = new(0);
            static Obtevia.MeshModel.ObjectPooling.SingleItemCache<List<LidPart>, LidPart> _lidPartList = new(0);
            static Obtevia.MeshModel.ObjectPooling.SingleItemCache<List<Stitching.Traffic>, Stitching.Traffic> _trafficList = new(0);

            static Obtevia.MeshModel.ObjectPooling.SimplePool<List<List<Vector2<uint>>>, List<Vector2<uint>>> _loopLists = new(0);
            static Obtevia.MeshModel.ObjectPooling.SingleItemCache<Dictionary<Vector2Double, int>, KeyValuePair<Vector2Double, int>> _floatingPointToIntDict = new(0);
            static Obtevia.MeshModel.ObjectPooling.SingleItemCache<Dictionary<Vector2<uint>, List<int>>, KeyValuePair<Vector2<uint>, List<int>>> _vertexBalancingDict = new(0);
            static Obtevia.MeshModel.ObjectPooling.SingleItemCache<Dictionary<Vector2<uint>, int>, KeyValuePair<Vector2<uint>, int>> _pointCountDict = new(0);

            public static void Get(out List<(Vector2<uint>, Vector2<uint>)> value) => value = _discreteEdgeLists.Get();
            public static void Return(List<(Vector2<uint>, Vector2<uint>)> value) => _discreteEdgeLists.Return(value);
            public static void Get(out List<(int, int)> value) => value = _indexEdgeLists.Get();
            public static void Return(List<(int, int)> value) => _indexEdgeLists.Return(value);
            public static void Get(out List<Vector2<uint>> value) => value = _discretePointLists.Get();
            public static void Return(List<Vector2<uint>> value) => _discretePointLists.Return(value);
            public static void Get(out List<Vector2Double> value) => value = _floatingPointList.Get();
            public static void Return(List<Vector2Double> value) => _floatingPointList.Return(value);
            public static void Get(out List<int> value) => value = _indexLists.Get();
            public static void Return(List<int> value) => _indexLists.Return(value);
            public static void Get(out List<Interference.Extra> value) => value = _extraLists.Get();
            public static void Return(List<Interference.Extra> value) => _extraLists.Return(value);
            public static void Get(out List<EdgeCollector.Group> value) => value = _groupList.Get();
            public static void Return(List<EdgeCollector.Group> value) => _groupList.Return(value);
            public static void Get(out List<EarClipping.Vertex> value) => value = _vertexList.Get();
            public static void Return(List<EarClipping.Vertex> value) => _vertexList.Return(value);

            public static void Get(out List<LidPart> value) => value = _lidPartList.Get();
            public static void Return(List<LidPart> value) => _lidPartList.Return(value);
            public static void Get(out List<Stitching.Traffic> value) => value = _trafficList.Get();
            public static void Return(List<Stitching.Traffic> value) => _trafficList.Return(value);
            public static void Get(out List<List<Vector2<uint>>> value) => value = _loopLists.Get();
            public static void Return(List<List<Vector2<uint>>> value) => _loopLists.Return(value);

            /// <summary>
            /// Returns each inner point list, then the outer list itself.
            /// </summary>
            public static void ReturnRecursive(List<List<Vector2<uint>>> value)
            {
                for (int i = 0; i < value.Count; i++)
                {
                    _discretePointLists.Return(value[i]);
                }

                _loopLists.Return(value);
            }
            public static void Get(out Dictionary<Vector2Double, int> value) => value = _floatingPointToIntDict.Get();
            public static void Return(Dictionary<Vector2Double, int> value) => _floatingPointToIntDict.Return(value);
            public static void Get(out Dictionary<Vector2<uint>, List<int>> value) => value = _vertexBalancingDict.Get();

            /// <summary>
            /// Returns every incidence list in the map, then the dictionary itself.
            /// </summary>
            public static void ReturnRecursive(Dictionary<Vector2<uint>, List<int>> value)
            {
                foreach (var kv in value)
                {
                    _indexLists.Return(kv.Value);
                }

                _vertexBalancingDict.Return(value);
            }
            public static void Get(out Dictionary<Vector2<uint>, int> value) => value = _pointCountDict.Get();
            public static void Return(Dictionary<Vector2<uint>, int> value) => _pointCountDict.Return(value);
        }

        private static partial class VertexBalancing
        {
            /// <summary>
            /// Measure the balance of the entries to determines which vertices are
            /// non-manifold and which vertices are manifold but ambiguously connected, indicating 
            /// that there are possibly in non-CCW and CCW/CW cases mixed up. 
            /// </summary>
            /// <param name="entries"></param>
            /// <returns></returns>
            private static int Balance(List<int> entries)
            {
                // Counts +1 for each entry below zero (an edge ending at the point) and −1 for
                // each other entry (an edge starting there). Example: [~3, 5, ~7] gives +1 − 1 + 1
                // = 1. Zero means incoming and outgoing edges are equal in number.
                int balance = 0;

                for (int i = 0; i < entries.Count; i++)
                {
                    if (entries[i] < 0) balance++;
                    else balance--;
                }

                return balance;
            }
        }

        /// <summary>
        /// Maps between 3D points on a plane and 2D coordinates by dropping the normal's dominant
        /// coordinate. The inverse recomputes that coordinate from the plane equation.
        /// </summary>
        public struct Projection
        {
            enum EAxis12 : byte { eXY, eYX, eZX, eXZ, eYZ, eZY }

            public readonly SectionPlane Clip;
            public readonly Vector2<byte> NormalYawPitch;
            private readonly EAxis12 _axis12;
            /// <summary>
            /// Coefficients that recover the dropped coordinate: dropped = X·u + Y·v + Z.
            /// </summary>
            readonly Vector3Double _reverse;

            public Projection(in SectionPlane clip)
            {
                Clip = clip;
                NormalYawPitch = NormalUtils.EncodeToYawPitch(clip.Normal.AsVector3);
                _axis12 = GetAxis12(in clip.Normal);
                _reverse = GetReverse(in clip, in _axis12);
            }

            /// <summary>
            /// Picks the axis with the largest absolute normal component, preferring Z, then Y,
            /// then X on ties. The two remaining axes are ordered so that first × second points to
            /// the same side as the normal, which preserves winding as seen from the normal side.
            /// Example: (0.6, 0, −0.8) has |Z| largest with Z &lt; 0, which gives eYX.
            /// </summary>
            private static EAxis12 GetAxis12(in Vector3Double normal)
            {
                Vector3Double absNormal = new(Math.Abs(normal.X), Math.Abs(normal.Y), Math.Abs(normal.Z));
                double max = Math.Max(absNormal.X, Math.Max(absNormal.Y, absNormal.Z));
                if (absNormal.Z == max) return normal.Z > 0 ? EAxis12.eXY : EAxis12.eYX;
                if (absNormal.Y == max) return normal.Y > 0 ? EAxis12.eZX : EAxis12.eXZ;
                return normal.X > 0 ? EAxis12.eYZ : EAxis12.eZY;
            }

            /// <summary>
            /// Solves n·p = Position for the dropped coordinate. For a unit normal, the dominant
            /// component has magnitude at least 1/√3, so the divisions stay well away from zero.
            /// </summary>
            private static Vector3Double GetReverse(in SectionPlane clip, in EAxis12 axis12) => axis12 switch
            {
                EAxis12.eXY => new Vector3Double(-clip.Normal.X / clip.Normal.Z, -clip.Normal.Y / clip.Normal.Z, clip.Position / clip.Normal.Z),
                EAxis12.eYX => new Vector3Double(-clip.Normal.Y / clip.Normal.Z, -clip.Normal.X / clip.Normal.Z, clip.Position / clip.Normal.Z),
                EAxis12.eZX => new Vector3Double(-clip.Normal.Z / clip.Normal.Y, -clip.Normal.X / clip.Normal.Y, clip.Position / clip.Normal.Y),
                EAxis12.eXZ => new Vector3Double(-clip.Normal.X / clip.Normal.Y, -clip.Normal.Z / clip.Normal.Y, clip.Position / clip.Normal.Y),
                EAxis12.eYZ => new Vector3Double(-clip.Normal.Y / clip.Normal.X, -clip.Normal.Z / clip.Normal.X, clip.Position / clip.Normal.X),
                _ => new Vector3Double(-clip.Normal.Z / clip.Normal.X, -clip.Normal.Y / clip.Normal.X, clip.Position / clip.Normal.X)
            };

            /// <summary>
            /// Projects the point P onto the plane.
            /// </summary>
            /// <param name="point"></param>
            /// <returns></returns>
            public Vector2Double ToPlane(in Vector3Double point) => _axis12 switch
            {
                EAxis12.eXY => new Vector2Double(point.X, point.Y),
                EAxis12.eYX => new Vector2Double(point.Y, point.X),
                EAxis12.eZX => new Vector2Double(point.Z, point.X),
                EAxis12.eXZ => new Vector2Double(point.X, point.Z),
                EAxis12.eYZ => new Vector2Double(point.Y, point.Z),
                _ => new Vector2Double(point.Z, point.Y)
            };

            /// <summary>
            /// Projects the point P on 2D onto the plane.
            /// </summary>
            /// <param name="point"></param>
            /// <returns></returns>
            public Vector3Double FromPlane(in Vector2Double point)
            {
                // For a point on the plane this inverts ToPlane exactly. The switch then places
                // the two plane coordinates and the recomputed one back into x, y and z.
                double z = _reverse.X * point.X + _reverse.Y * point.Y + _reverse.Z;
                switch (_axis12)
                {
                    case EAxis12.eXY: return new Vector3Double(point.X, point.Y, z);
                    case EAxis12.eYX: return new Vector3Double(point.Y, point.X, z);
                    case EAxis12.eZX: return new Vector3Double(point.Y, z, point.X);
                    case EAxis12.eXZ: return new Vector3Double(point.X, z, point.Y);
                    case EAxis12.eYZ: return new Vector3Double(z, point.X, point.Y);
                    default: return new Vector3Double(z, point.Y, point.X);
                }
            }
        }

        /// <summary>
        /// Appends an edge reference to a point's incidence list, taking a pooled list the first
        /// time the point is seen.
        /// </summary>
        private static void AddEdgeIndex(Dictionary<Vector2<uint>, List<int>> map, Vector2<uint> point, int edgeIndex)
        {
            if (!map.TryGetValue(point, out List<int> incidentEdges))
            {
                ObjectPooling.Get(out incidentEdges);
                map.Add(point, incidentEdges);
            }
            incidentEdges.Add(edgeIndex);
        }

        private static partial class Stitching
        {
            /// <summary>
            /// Links each edge to the edge that follows it at its end point, then turns these links
            /// into loops. Fails on odd incidence, on a two-edge vertex without one incoming and
            /// one outgoing edge, and on an unbalanced junction.
            /// </summary>
            public static Result Stitch(List<(Vector2<uint>, Vector2<uint>)> edges, Dictionary<Vector2<uint>, List<int>> map, out List<List<Vector2<uint>>> loops)
            {
                loops = null!;
                bool multipleInOut = false;

                ObjectPooling.Get(out List<int> edgeMap);

                // edgeMap[i] will hold the index of the edge that follows edge i, or −1 while it
                // is unlinked.
                for (int i = 0; i < edges.Count; i++) edgeMap.Add(-1);

                foreach (KeyValuePair<Vector2<uint>, List<int>> kv in map)
                {
                    Vector2<uint> center = kv.Key;
                    List<int> incidence = kv.Value;
                    if (incidence.Count == 0) continue;

                    if (incidence.Count % 2 == 1)
                    {
                        ObjectPooling.Return(edgeMap);
                        return Result.Fail;
                    }
                    // Simple vertex: the incoming edge (stored as ~i) is followed by the outgoing
                    // one.
                    if (incidence.Count == 2)
                    {
                        int i1 = incidence[0];
                        int i2 = incidence[1];
                        if (i1 < 0 && i2 >= 0) edgeMap[~i1] = i2;
                        else if (i2 < 0 && i1 >= 0) edgeMap[~i2] = i1;
                        else
                        {
                            ObjectPooling.Return(edgeMap);
                            return Result.Fail;
                        }
                        continue;
                    }

                    // A junction with more than two incident edges. The flag makes Convert insert
                    // junction vertices before breaking loops up.
                    multipleInOut = true;

                    int balance = 0;
                    ObjectPooling.Get(out List<Traffic> localTraffic);
                    if (localTraffic.Capacity < incidence.Count) localTraffic.Capacity = incidence.Count;

                    for (int j = 0; j < incidence.Count; j++)
                    {
                        int i = incidence[j];

                        if (i < 0)
                        {
                            int index = ~i;
                            balance++;
                            // The edges run from Item1 to Item2, so an incoming edge's far end is
                            // Item1 and an outgoing edge's far end is Item2. Both directions point
                            // away from the junction.
                            Vector2<uint> otherPoint = edges[index].Item1;
                            Vector2<int> edgeDir = IntegerGeometry.Difference(in otherPoint, in center);
                            localTraffic.Add(new Traffic(index, in edgeDir, incoming: true));
                        }
                        else
                        {
                            balance--;
                            Vector2<uint> otherPoint = edges[i].Item2;
                            Vector2<int> edgeDir = IntegerGeometry.Difference(in otherPoint, in center);
                            localTraffic.Add(new Traffic(i, in edgeDir, incoming: false));
                        }
                    }

                    if (balance != 0)
                    {
                        ObjectPooling.Return(edgeMap);
                        ObjectPooling.Return(localTraffic);
                        return Result.Fail;
                    }

                    // With equal numbers of incoming and outgoing edges, HandleTraffic can pair
                    // every incoming edge with an outgoing one.
                    HandleTraffic(edgeMap, localTraffic);
                    ObjectPooling.Return(localTraffic);
                }

                Result result = Convert(edges, edgeMap, multipleInOut, out loops);
                ObjectPooling.Return(edgeMap);
                return result;
            }

            /// <summary>
            /// The x-axis is not the normal axis for angular sorting; the x-axis is
            /// oriented along to the boundary.  Thus, we use the direction from entering to
            /// leaving to determine the sectors as four quadrants.
            /// </summary>
            public struct Traffic : IComparable<Traffic>
            {
                /// <summary>
                /// For the first field: index of the edge in the edge list. The sectors below place
                /// directions in clockwise order.
                /// </summary>
                public readonly int ListIndex;
                public readonly int Sector;
                public readonly Vector2<int> Direction;
                public readonly bool Incoming;

                public Traffic(int listIndex, in Vector2<int> direction, bool incoming)
                {
                    ListIndex = listIndex;
                    // Sectors 0 to 7 run clockwise: 0 is quadrant II, 1 is +Y, 2 is quadrant I, 3
                    // is +X, 4 is quadrant IV, 5 is −Y, 6 is quadrant III and 7 is −X. Example:
                    // (−2, 3) is negated to (2, −3) and gets sector (7 + 1) & 7 = 0. Negation
                    // inside a sector does not change the sign of the cross product used to
                    // compare directions.
                    if (direction.X > 0)
                    {
                        Direction = direction;
                        Sector = 3 - Math.Sign(direction.Y);
                    }
                    else if (direction.X < 0)
                    {
                        Direction = new(-direction.X, -direction.Y);
                        Sector = (7 + Math.Sign(direction.Y)) & 7;
                    }
                    else
                    {
                        Direction = direction;
                        Sector = 3 - 2 * Math.Sign(direction.Y);
                    }
                    Incoming = incoming;
                }

                /// <summary>
                /// Orders first by sector, then by cross product so that directions further
                /// counterclockwise sort later. Within a sector, that gives clockwise order.
                /// Identical directions put incoming edges before outgoing ones.
                /// </summary>
                public int CompareTo(Traffic that)
                {
                    if (Sector < that.Sector) return -1;
                    if (Sector > that.Sector) return 1;

                    long cross = (long)Direction.X * that.Direction.Y - (long)Direction.Y * that.Direction.X;
                    if (cross != 0) return Math.Sign(cross);

                    if (Incoming && !that.Incoming) return -1;

                    if (!Incoming && that.Incoming) return 1;

                    // we will not test between two incoming edges or two outgoing edges since
                    // we check this earlier in the calculation. <- Ahem.  There can be two edges 180 degree apart.

                    return 0;
                }
            }

            /// <summary>
            /// Pairs the incoming edges with outgoing edges in the clockwise order around the
            /// junction, linking each pair in edgeMap and removing both entries.
            /// </summary>
            private static void HandleTraffic(List<int> edgeMap, List<Traffic> localTraffic)
            {
                localTraffic.Sort();

                while (localTraffic.Count != 0)
                {
                    int j = 0;

                    // Find the next incoming
                    for (; !localTraffic[j].Incoming; j++) { }

                    // Moves to the last incoming edge of a run, so k is the outgoing edge right
                    // after it in the sorted cyclic order.
                    int k = (j + 1) % localTraffic.Count;
                    while (localTraffic[k].Incoming)
                    {
                        j = k;
                        k = (j + 1) % localTraffic.Count;
                    }

                    int listIndex1 = localTraffic[j].ListIndex;
                    int listIndex2 = localTraffic[k].ListIndex;

                    edgeMap[listIndex1] = listIndex2;

                    // Removes the higher index first so that the lower index still points at the
                    // right element.
                    localTraffic.RemoveAt(Math.Max(k, j));
                    localTraffic.RemoveAt(Math.Min(k, j));
                }
            }

            /// <summary>
            /// Once stitched along section cuts, there might be unnecessary vertices that need to be removed.
            /// </summary>
            /// <param name="loop"></param>
            private static void Compress(List<Vector2<uint>> loop)
            {
                // Fewer than three points cannot enclose area, so the loop is emptied.
                if (loop.Count < 3)
                {
                    loop.Clear();
                    return;
                }

                int i = 0;
                while (i < loop.Count)
                {
                    int prev = i == 0 ? loop.Count - 1 : i - 1;
                    int next = (i + 1) % loop.Count;

                    Vector2<uint> p0 = loop[prev];
                    Vector2<uint> p1 = loop[i];
                    Vector2<uint> p2 = loop[next];

                    // A zero corner sign means the point is collinear with its neighbors, which
                    // covers straight runs, repeats and backtracks. The point is removed and the
                    // same index is checked again against its new neighbors.
                    if (IntegerGeometry.CornerCrossSign(in p0, in p1, in p2) == 0)
                    {
                        loop.RemoveAt(i);
                        if (loop.Count < 3)
                        {
                            loop.Clear();
                            return;
                        }
                    }
                    else i++;
                }
            }

            /// <summary>
            /// Follows the successor links of edgeMap to collect closed cycles of edge start
            /// points. Visited links are cleared to −1. A broken chain fails.
            /// </summary>
            private static Result Convert(List<(Vector2<uint>, Vector2<uint>)> edges, List<int> edgeMap, bool multipleInOut, out List<List<Vector2<uint>>> loops)
            {
                ObjectPooling.Get(out loops);

                int i = 0;
                while (i < edgeMap.Count && edgeMap[i] == -1) i++;

                while (i < edgeMap.Count)
                {
                    ObjectPooling.Get(out List<Vector2<uint>> loop);

                    // The cycle starts at i's successor and ends when the walk returns there.
                    // Along the way it also clears i's own link.
                    int j = edgeMap[i];
                    int last = j;

                    do
                    {
                        loop.Add(edges[j].Item1);
                        int k = edgeMap[j];
                        if (k == -1)
                        {
                            ObjectPooling.Return(loop);
                            return Result.Fail;
                        }
                        edgeMap[j] = -1;
                        j = k;
                    } while (j != last);

                    while (i < edgeMap.Count && edgeMap[i] == -1) i++;

                    // With junctions present, self-contact points are split first and the loop is
                    // then broken into pieces. Otherwise the loop is broken up first, and each
                    // piece is split and broken again. Every resulting piece is compressed, and
                    // empty pieces go back to the pool.
                    if (multipleInOut)
                    {
                        Interference.IntroduceJunctionVertices(loop);
                        List<List<Vector2<uint>>> pieces = BreakUp(loop);
                        for (int k = 0; k < pieces.Count; k++)
                        {
                            List<Vector2<uint>> piece = pieces[k];
                            Compress(piece);
                            if (piece.Count > 0) loops.Add(piece);
                            else ObjectPooling.Return(piece);
                        }
                        ObjectPooling.Return(pieces);
                    }
                    else
                    {
                        List<List<Vector2<uint>>> pieces = BreakUp(loop);
                        for (int j1 = 0; j1 < pieces.Count; j1++)
                        {
                            List<Vector2<uint>> pieceSection = pieces[j1];
                            Interference.IntroduceJunctionVertices(pieceSection);
                            List<List<Vector2<uint>>> subpieces = BreakUp(pieceSection);
                            for (int j2 = 0; j2 < subpieces.Count; j2++)
                            {
                                List<Vector2<uint>> subpiece = subpieces[j2];
                                Compress(subpiece);
                                if (subpiece.Count > 0) loops.Add(subpiece);
                                else ObjectPooling.Return(subpiece);
                            }
                            ObjectPooling.Return(subpieces);
                        }
                        ObjectPooling.Return(pieces);
                    }
                }

                return Result.Success;
            }
        }
    }
}
