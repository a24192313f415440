/*
 * Checks tessellation results. IsMeshValid tests a mesh against its solid both ways: samples on
 * each triangle must lie on the solid, and samples on the solid must lie near some triangle.
 * AreMeshesSimilar and DistanceBetween compare two meshes by sampling one against a spatial tree
 * of the other's triangles, in both directions. IsEqual compares stored lists item by item, with
 * tolerances only on vectors.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OblaVio.Tessellation
{
    public static class TriangleMeshOutputValidator
    {
        /// <summary>
        /// Steps a along AB and b along AC with a+b ≤ n-1, skipping corner A. For n = 3 this gives
        /// 5 points, and the (1,1) point is the centroid. Corners B and C and edge BC are never
        /// reached, and n ≤ 1 yields nothing.
        /// </summary>
        private static IEnumerable<IwVector3d> SamplePoints(this Triangle triangle, int numberOfSegments)
        {
            for (var a = 0; a < numberOfSegments; a++)
            {
                for (var b = 0; b < numberOfSegments - a; b++)
                {
                    if (a == 0 && b == 0)
                    {
                        continue;
                    }
                
                    yield return triangle.A
                                 + (triangle.B - triangle.A) * a / numberOfSegments
                                 + (triangle.C - triangle.A) * b / numberOfSegments;
                }
            }
        }

        public static bool IsMeshValid(TriangleMeshOutput mesh, IwBrep brep, int numberOfSegments, double chordHeightTolerance, double maxPointDistance)
        {
            // An empty mesh is never valid.
            if (mesh.VertexIndices.Count == 0)
            {
                return false;
            }

            // The converted form supplies the bounding box and the surface samples; the IwBrep
            // answers the closest-point queries.
            var brepVariant = (BrepVariants.Brep)brep;
            var boundingBox = brepVariant.CalculateBoundingBox();
            if (boundingBox == null)
            {
                return false;
            }

            // Triangles are added only after passing the surface test. The first loop returns on
            // any failure, so the tree holds every triangle once it finishes.
            var tree = new IwTree<Triangle>(boundingBox.Value);

            foreach (var triangle in mesh.EnumerateTriangles())
            {
                // Stops at the first sample whose closest solid point is missing or not within
                // chordHeightTolerance under DoubleCompare.Zero.
                foreach (var point in triangle.SamplePoints(numberOfSegments))
                {
                    var closestPoint = brep.ClosestPoint(point);
                    if (closestPoint == null || !DoubleCompare.Zero(closestPoint.Value.DistanceBetween(point), chordHeightTolerance))
                    {
                        return false;
                    }
                }

                tree.AddToSpatialTree(triangle.GetExtents(), triangle, IwNodeGeometryType.Polygon);
            }

            // validate that all surface points are within distance of one of the test points
            var searchRadius2 = chordHeightTolerance * chordHeightTolerance;
            foreach (var referenceSample in Sampler.GenerateSamplePoints(brepVariant, 0.5 * chordHeightTolerance, maxPointDistance))
            {
                // The box query only narrows the candidates. The exact test compares squared
                // distances with the squared tolerance, which avoids a square root.
                var searchBox = new IwExtent3d(referenceSample, chordHeightTolerance);
                var foundNearby = false;
                foreach (var triangle in tree.EnumerateObjectsInBox(searchBox))
                {
                    if (triangle.ClosestPoint(referenceSample).DistanceBetweenSquared(referenceSample) <= searchRadius2)
                    {
                        foundNearby = true;
                        break;
                    }
                }

                if (!foundNearby)
                {
                    return false;
                }
            }

            return true;
        }

        public static bool AreMeshesSimilar(TriangleMeshOutput mesh1, TriangleMeshOutput mesh2, double tol)
        {
            // Sampling one mesh against the other only shows that the first lies near the second,
            // so both directions are needed.
            return mesh1.IsSimilarTo(mesh2, tol) && mesh2.IsSimilarTo(mesh1, tol);
        }

        private static bool IsSimilarTo(this TriangleMeshOutput test, TriangleMeshOutput reference, double tol)
        {
            // The tree holds the test mesh's triangles; the samples come from the reference mesh,
            // five per triangle.
            var tree = new IwTree<Triangle>(test.GetExtents());

            foreach (var triangle in test.EnumerateTriangles())
            {
                tree.AddToSpatialTree(triangle.GetExtents(), triangle, IwNodeGeometryType.Polygon);
            }

            var searchRadius2 = tol * tol;
            foreach (var triangle in reference.EnumerateTriangles())
            {
                foreach (var sample in triangle.SamplePoints(3))
                {
                    var searchBox = new IwExtent3d(sample, tol);
                    var foundNearby = false;
                    foreach (var other in tree.EnumerateObjectsInBox(searchBox))
                    {
                        if (other.ClosestPoint(sample).DistanceBetweenSquared(sample) <= searchRadius2)
                        {
                            foundNearby = true;
                            break;
                        }
                    }

                    if (!foundNearby)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public static double DistanceBetween(TriangleMeshOutput mesh1, TriangleMeshOutput mesh2)
        {
            // Takes the larger directed distance, so a part present in only one of the meshes
            // still shows up.
            return Math.Max(mesh1.DistanceTo(mesh2), mesh2.DistanceTo(mesh1));
        }

        private static double DistanceTo(this TriangleMeshOutput test, TriangleMeshOutput reference)
        {
            var tree = new IwTree<Triangle>(test.GetExtents());

            foreach (var triangle in test.EnumerateTriangles())
            {
                tree.AddToSpatialTree(triangle.GetExtents(), triangle, IwNodeGeometryType.Polygon);
            }

            var result = double.NegativeInfinity;
            var nearbyTriangles = new List<Triangle>();
            foreach (var triangle in reference.EnumerateTriangles())
            {
                // Searches only test triangles whose extents meet this triangle's box widened by
                // GetRelativeExpanded(0.02); if there are none, the distance is treated as
                // infinite.
                var searchBox = triangle.GetExtents().GetRelativeExpanded(0.02);
                tree.GetObjectsInBox(searchBox, nearbyTriangles);
                if (!nearbyTriangles.Any())
                {
                    return double.PositiveInfinity;
                }

                foreach (var sample in triangle.SamplePoints(3))
                {
                    // Keeps the worst sample's squared distance to its nearest candidate; the
                    // square root is taken once, at the end.
                    result = Math.Max(result, nearbyTriangles.Select(other => other.ClosestPoint(sample).DistanceBetweenSquared(sample)).Min());
                }
            }

            // A negative result means nothing was measured, as when the reference has no
            // triangles, and is reported as infinite.
            return result < 0 ? double.PositiveInfinity : Math.Sqrt(result);
        }

        public static bool IsEqual(this TriangleMeshOutput mesh1, TriangleMeshOutput mesh2, double linearTolerance, double unitVectorTolerance)
        {
            // Points and normals use separate tolerances but are compared position by position, so
            // the same mesh with reordered points is not equal. Flags and indices must match
            // exactly.
            if (!CompareVectorLists(mesh1.Points.ToList(), mesh2.Points.ToList(), linearTolerance))
            {
                return false;
            }

            if (!CompareVectorLists(mesh1.Normals.ToList(), mesh2.Normals.ToList(), unitVectorTolerance))
            {
                return false;
            }

            if (!CompareBitArrays(mesh1.TwoSidedTriangle, mesh2.TwoSidedTriangle))
            {
                return false;
            }

            if (!CompareBitArrays(mesh1.ActualEdges, mesh2.ActualEdges))
            {
                return false;
            }
            
            if (!mesh1.VertexIndices.SequenceEqual(mesh2.VertexIndices))
            {
                return false;
            }

            return true;
        }

        private static bool CompareBitArrays(System.Collections.BitArray array1, System.Collections.BitArray array2)
        {
            if (array1.Count != array2.Count)
            {
                return false;
            }

            // Xor changes the array it is called on, so it runs on a copy to leave mesh1's flags
            // untouched. The count check comes first because Xor throws on arrays of different
            // lengths.
            var xor = new System.Collections.BitArray(array1).Xor(array2);
            return xor.OfType<bool>().All(e => !e);
        }

        private static bool CompareVectorLists(List<IwVector3d> list1, List<IwVector3d> list2, double tol)
        {
            return list1.SequenceEqual(list2, new Vector3dComparer(tol));
        }

        public static (IwVector3d start, IwVector3d end) GetEdgePoints(this EdgeMeshOutput mesh, int edgeIndex)
        {
            // Edge meshes store two index entries per edge, so edge 3 uses entries 6 and 7.
            var baseIndex = 2 * edgeIndex;
            return (mesh.Points[mesh.VertexIndices[baseIndex]], mesh.Points[mesh.VertexIndices[baseIndex + 1]]);
        }
    }
}
