/*
 * Smooths a triangle poly brep by Gaussian-weighted averaging over nearby vertices or faces. The
 * constructor refreshes each face's normal and point, fills FaceArea and records the mean edge
 * length, which sets the scale of every later radius and weight. SimpleSmooth moves a given list
 * of vertices permanently. SimpleSmoothComputeNormals smooths all vertices only long enough to
 * read smoothed face normals into AveragedNormals and then restores the points, while
 * NormalAveraging fills AveragedNormals by blending nearby face normals.
 * ProjectionOfPointToFacePlane needs AveragedNormals to have been filled by one of those two
 * methods.
 */
using Teltazo.SolidsSharp.Core;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Collections.Concurrent;

namespace Teltazo.SolidsSharp.Polygon
{
    ///<summary>Smooths the triangle points in an IwPolyBrep without provision for creases if they are not built into the IwPolyBrep topology</summary>
    public class IwTrianglePolygonSmoothing
    {
        #region Constructors 

        public Dictionary<IwPolyFace, IwVector3d> AveragedNormals { get; set; } = new Dictionary<IwPolyFace, IwVector3d>();
        public Dictionary<IwPolyFace, double> FaceArea { get; set; } = new Dictionary<IwPolyFace, double>();
        public IwPolyBrep TriangleBrep { get; set; }

        public IwTrianglePolygonSmoothing(IwPolyBrep triangleBrep)
        {
            TriangleBrep = triangleBrep;

            var polyFaces = TriangleBrep.GetPolyFaces();
            foreach (var polyFace in polyFaces)
            {
                polyFace.GetNormal(true);
                polyFace.GetPoint(true);
            }

            ComputeFaceAreas();

            var edges = TriangleBrep.GetEdges();

            double lengthSum = 0.0;

            foreach (var edge in edges)
            {
                lengthSum += edge.Length();
            }
            // An empty edge list gives 0/0, so MeanEdgeLength becomes NaN.
            MeanEdgeLength = lengthSum/ edges.Count;
        }

        public double MeanEdgeLength { get; set; }


        /// <summary>
        /// Projects onto the plane through the face point, using that face's averaged normal. The
        /// dictionary indexer throws if the face has no entry yet. A normal with squared length
        /// below 1e-20, that is length below 1e-10, cannot define a plane, so the point is returned
        /// unchanged after an assertion.
        /// </summary>
        public IwVector3d ProjectionOfPointToFacePlane(IwVector3d originalPoint, IwPolyFace face)
        {
            var facePoint = face.GetPoint();
            var faceNormal = this.AveragedNormals[face];
            if (faceNormal.LengthSquared() < 1e-20)
            {
                IwAssert.Fails("bad plane ProjectionOfPointToFacePlane");
                return originalPoint;
            }
            IwGeometryUtilities.PointProjectToPlane(originalPoint, facePoint, faceNormal, out var newPoint);
            return newPoint;

        }

        public void ComputeFaceAreas()
        {
            this.FaceArea.Clear();
            var allFaces = this.TriangleBrep.GetPolyFaces();
            var areaTemp = new List<double>();
            // Presizing lets each worker write to its own index without locking. Dictionary is not
            // thread-safe, so the entries are added afterwards in a single loop.
            areaTemp.SetSize(allFaces.Count);

            var nThreads = Environment.ProcessorCount;

            int nItems = allFaces.Count;
            // Ranges hold about nItems / nThreads items, with a minimum of 1; for example, 1000
            // faces on 8 cores give ranges of 125 faces.
            Parallel.ForEach(Partitioner.Create(0, nItems, System.Math.Max(1, nItems / nThreads)), (range, loopState) =>
            {
                for (var j = range.Item1; j < range.Item2; j++)
                {
                    var face = allFaces[j];
                    areaTemp[j] = face.CalculateFaceArea();
                }
            });


            for (int i = 0; i < nItems; i++)
            {
                this.FaceArea.Add(allFaces[i],areaTemp[i]);
            }

        }

        public void SimpleSmooth(double standardDeviationConstant, List<IwPolyVertex> verticesToSmooth)
        {
            var hp = new HiPerfTimer();
            hp.Start();

            // With sigma = standardDeviationConstant * MeanEdgeLength, the search radius is four
            // sigma; for example, a mean edge of 2 and a constant of 0.5 give sigma 1 and radius
            // 4.
            var maxDistance = this.MeanEdgeLength * standardDeviationConstant * 4.0;
            var allVerts = verticesToSmooth;
            var tempPoints = new List<IwVector3d>();
            tempPoints.SetSize(allVerts.Count);

            var nThreads = Environment.ProcessorCount;

            int nItems = allVerts.Count;
            Parallel.ForEach(Partitioner.Create(0, nItems, System.Math.Max(1, nItems / nThreads)), (range, loopState) =>
            {
                for (var j = range.Item1; j < range.Item2; j++)
                {
                    var vert = allVerts[j];
                    var newAdjPointList = new List<IwVector3d>();
                    var newAdjWeightList = new List<double>();
                    // The vertex's own point goes first with a fixed weight of 0.5. Neighbours at
                    // zero distance are skipped so the same position is not counted twice.
                    newAdjPointList.Add(vert.Point);
                    newAdjWeightList.Add(0.5);
                    var newAdjacentVerts = vert.GetAdjacentVertexRingsInDistance(maxDistance);
                    for (int i = 0; i < newAdjacentVerts.Count; i++)
                    {
                        var tempVert = newAdjacentVerts[i];
                        var myDist = System.Math.Sqrt(tempVert.Point.DistanceBetweenSquared(vert.Point));
                        if (IwMath.WithinTolerance(myDist, 0.0))
                        {
                            //Same as this vert.
                            continue;
                        }
                        newAdjPointList.Add(tempVert.Point);
                        newAdjWeightList.Add(IwMath.GaussFunction(myDist, standardDeviationConstant * this.MeanEdgeLength));
                    }
                    var newPoint = IwMath.AdjustTangentToSurfaceWithGaussWeights(vert.Point, newAdjPointList, newAdjWeightList);
                    // Results are buffered and written only after all workers finish, so every new
                    // point is computed from unmoved neighbours and the outcome does not depend on
                    // thread order.
                    tempPoints[j] = newPoint;

                }
            });

            for (int i = 0; i < allVerts.Count; i++)
            {
                allVerts[i].Point = tempPoints[i];
            }

            hp.ShowAndReStart("SimpleSmooth in IwTrianglePolygonSmoothing");

        }

        public void SimpleSmoothComputeNormals(double standardDeviationConstant)
        {
            var hp = new HiPerfTimer();
            hp.Start();

            // Uses the same scheme as SimpleSmooth, but over all vertices and with a radius of
            // three sigma.
            var maxDistance = this.MeanEdgeLength * standardDeviationConstant * 3.0;
            this.TriangleBrep.UpdateNormalsAndPoints();
            var allVerts = this.TriangleBrep.GetVertices();
            var tempPoints = new List<IwVector3d>();
            tempPoints.SetSize(allVerts.Count);
            var origPoints = new List<IwVector3d>();
            origPoints.SetSize(allVerts.Count);

            var nThreads = Environment.ProcessorCount;

            int nItems = allVerts.Count;
            Parallel.ForEach(Partitioner.Create(0, nItems, System.Math.Max(1, nItems / nThreads)), (range, loopState) =>
            {
                for (var j = range.Item1; j < range.Item2; j++)
                {
                    var vert = allVerts[j];
                    var origPoint = vert.Point;
                    // Original positions are saved so they can be restored once the smoothed
                    // normals have been read.
                    origPoints[j] = origPoint;
                    var newAdjPointList = new List<IwVector3d>();
                    var newAdjWeightList = new List<double>();
                    newAdjPointList.Add(vert.Point);
                    newAdjWeightList.Add(0.5);
                    var newAdjacentVerts = vert.GetAdjacentVertexRingsInDistance(maxDistance);
                    for (int i = 0; i < newAdjacentVerts.Count; i++)
                    {
                        var tempVert = newAdjacentVerts[i];
                        var myDist = System.Math.Sqrt(tempVert.Point.DistanceBetweenSquared(origPoint));
                        if (IwMath.WithinTolerance(myDist, 0.0))
                        {
                            //Same as vert point.
                            continue;
                        }

                        newAdjPointList.Add(tempVert.Point);
                        newAdjWeightList.Add(IwMath.GaussFunction(myDist, standardDeviationConstant * this.MeanEdgeLength));

                    }

                    var newPoint = IwMath.AdjustTangentToSurfaceWithGaussWeights(origPoint, newAdjPointList, newAdjWeightList);

                    tempPoints[j] = newPoint;
                }
            });

            for (int i = 0; i < allVerts.Count; i++)
            {
                allVerts[i].Point = tempPoints[i];
            }

            // Normals are taken while the smoothed points are in place, and GetNormal(false) is
            // read first as a fallback for when the recomputed normal has near-zero length. Add
            // throws if a face already has an entry, so this cannot run after NormalAveraging, or
            // a second time, without clearing AveragedNormals.
            var polyFaces = this.TriangleBrep.GetPolyFaces();
            foreach (var face in polyFaces)
            {
                var avgNormal = face.GetNormal(false);
                var faceNormal = face.GetNormal(true);
                if (faceNormal.LengthSquared() < 1e-20) faceNormal = avgNormal;
                // If both normals are degenerate, the assertion fires but the zero normal is still
                // stored.
                if (faceNormal.LengthSquared() < 1e-20) IwAssert.Fails("Zero Length Face Normal After Smoothing");
                this.AveragedNormals.Add(face, faceNormal);
            }

            // Restoring the points leaves the mesh geometry unchanged; only AveragedNormals keeps
            // the smoothing result.
            for (int i = 0; i < allVerts.Count; i++)
            {
                allVerts[i].Point = origPoints[i];
            }

            this.TriangleBrep.UpdateNormalsAndPoints();//sets vertex normals
            hp.ShowAndReStart("SimpleSmoothComputeNormals in IwTrianglePolygonSmoothingStdDevConst = " + standardDeviationConstant.ToString());
        }

            /// <summary>
            /// Each face normal becomes a Gaussian-weighted sum over the faces that GetLinkedFaces
            /// returns for width. Each term is the unit sum of the neighbour's normal and the
            /// face's own normal, width also serves as sigma, and the sum is normalised at the end.
            /// </summary>
            public void NormalAveraging(double width)
        {
            var hp = new HiPerfTimer();
            hp.Start();
            var allFaces = this.TriangleBrep.GetPolyFaces();
                foreach (var face in allFaces)
                {
                    face.GetNormal(true);
                    face.GetPoint(true);
                }

            var distance = width;
            var averagedNormalsTemp = new List<IwVector3d>();
            averagedNormalsTemp.SetSize(allFaces.Count);
            var areaTemp = new List<double>();
            areaTemp.SetSize(allFaces.Count);

            var nThreads = Environment.ProcessorCount;

            int nItems = allFaces.Count;
            Parallel.ForEach(Partitioner.Create(0, nItems, System.Math.Max(1, nItems / nThreads)), (range, loopState) =>
            {
                for (var j = range.Item1; j < range.Item2; j++)
                {
                    var face = allFaces[j];
                    var faceNormal = face.GetNormal();
                    var facePoint = face.GetPoint();

                    var tempNormal = new IwVector3d();
                    //add averaging nearby faces;
                    var adjacentFaces = face.GetLinkedFaces(distance);
                    for (int i = 0; i < adjacentFaces.Count; i++)
                    {
                        var tempFace = adjacentFaces[i];
                        var tempNorm = tempFace.GetNormal();
                        var tempPoint = tempFace.GetPoint();
                        var myDist = System.Math.Sqrt(tempPoint.DistanceBetweenSquared(facePoint));
                        // Adding the face's own normal before normalising keeps each term between
                        // the two directions; for example, two perpendicular unit normals give a
                        // term at 45 degrees to both.
                        var norm2 = (tempNorm + faceNormal).Unit();
                        norm2 *= IwMath.GaussFunction(myDist, distance);
                        tempNormal += norm2;
                    }

                    var outFaceNorm = tempNormal.Unit();
                    averagedNormalsTemp[j] = outFaceNorm;
                    var faceArea = face.CalculateFaceArea();
                    areaTemp[j] = faceArea;
                }
            });

            // FaceArea uses the indexer and overwrites existing values, but AveragedNormals.Add
            // throws for faces that are already present.
            for (int i = 0; i < nItems; i++)
            {
                this.AveragedNormals.Add(allFaces[i], averagedNormalsTemp[i]);
                this.FaceArea[allFaces[i]] = areaTemp[i];
            }

            hp.ShowAndReStart("NormalAveraging in IwTrianglePolygonSmoothing");

        }

        #endregion
    }
}
