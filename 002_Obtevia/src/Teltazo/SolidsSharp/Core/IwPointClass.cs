/*
 * Records where a 3D point lies on a brep's topology: the vertex, edge, face or region it lies on,
 * how far off it is, and its curve or surface parameters. LoadFromIntersection or the property
 * setters fill in a classification. Combine picks the more specific of two classifications.
 * ComputePointParameters recomputes the parameters from the point itself. Merge then changes the
 * brep so that the point becomes a real vertex, and switches this struct to describe that vertex.
 * PointClass and ObjectUsed must agree before any of these run, because each method casts
 * ObjectUsed according to PointClass.
 */
using Teltazo.SolidsSharp.Brep;
using Obtevia;
using System;
using System.Collections.Generic;

using Teltazo.SolidsSharp.Curve;

using Edge = Teltazo.SolidsSharp.Brep.IwEdge;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// This is a mutable struct, so Combine returns copies and Merge changes only the variable it
    /// is called on. A copy taken earlier keeps the old classification.
    /// </summary>
    public struct IwPointClass
    {
        IwAObject m_temporaryObject;
        IwPointClassType m_pointClass;
        /// <summary>
        /// The runtime type must match m_pointClass: IwVertex, IwEdge, IwFace, IwRegion,
        /// IwVertexuse, IwEdgeuse or IwCurve. Every method here casts on that assumption.
        /// </summary>
        object m_objectUsed;
        double m_deviation;
        /// <summary>
        /// Meaningful only for Edge and Edgeuse classes. Merge splits the edge at this parameter.
        /// </summary>
        double m_crvParameter;
        /// <summary>
        /// Meaningful only for the Face class: the u and v of the point on the face surface.
        /// </summary>
        IwVector2d m_surfUVParameter;
        bool m_isOnClosedSeam;

        public IwAObject TemporaryObject { get => m_temporaryObject; set => m_temporaryObject = value; }
        public IwPointClassType PointClass { get => m_pointClass; set => m_pointClass = value; }
        public object ObjectUsed { get => m_objectUsed; set => m_objectUsed = value; }
        public double CrvParameter { get => m_crvParameter; set => m_crvParameter = value; }
        public IwVector2d SurfUVParameter { get => m_surfUVParameter; set => m_surfUVParameter = value; }
        public double Deviation { get => m_deviation; set => m_deviation = value; }

        /// <summary>
        /// Ranks classes as Vertex over Edge over Face over Region and returns whichever argument
        /// is more specific. Unknown always gives way to the other. If this is less specific the
        /// other wins; otherwise this is kept. For example, a Face combined with an Edge returns
        /// the Edge, and an Edge combined with a Face returns this Edge. Vertexuse, Edgeuse and
        /// Curve fall to the default branch and keep this.
        /// </summary>
        public IwPointClass Combine(IwPointClass crPointClass)
        {
            switch (m_pointClass)
            {
                case IwPointClassType.Unknown:
                    return crPointClass;

                case IwPointClassType.Vertex:
                    if (crPointClass.m_pointClass == IwPointClassType.Vertex &&
                        crPointClass.m_objectUsed != m_objectUsed)
                    {
                        // Between two different vertices, the one with the smaller deviation wins.
                        // A tie, or the same vertex object, keeps this.
                        return crPointClass.m_deviation < m_deviation ? crPointClass : this;
                    }
                    break;

                case IwPointClassType.Edge:
                    if (crPointClass.m_pointClass == IwPointClassType.Vertex)
                    {
                        return crPointClass;
                    }
                    break;

                case IwPointClassType.Face:
                    if (crPointClass.m_pointClass == IwPointClassType.Vertex ||
                        crPointClass.m_pointClass == IwPointClassType.Edge)
                    {
                        return crPointClass;
                    }
                    break;

                case IwPointClassType.Region:
                    if (crPointClass.m_pointClass == IwPointClassType.Vertex ||
                        crPointClass.m_pointClass == IwPointClassType.Edge ||
                        crPointClass.m_pointClass == IwPointClassType.Face)
                    {
                        return crPointClass;
                    }
                    break;

                default:
                    IwAssert.Message("Possible Problem");
                    break;
            }

            return this;
        }


        /// <summary>
        /// Only Edge and Face classes are handled; any other class leaves the struct unchanged. A
        /// failed edge projection asserts but still stores the values it got back.
        /// </summary>
        public void ComputePointParameters(IwVector3d crPoint)
        {
            if (m_pointClass == IwPointClassType.Edge)
            {
                Edge pEdge = (Edge)m_objectUsed;
                pEdge.Curve.DropPoint(pEdge.Interval, crPoint, null, pEdge.Tolerance * 100.0, null, out bool bFound, out double dCrvParam, out double dDeviation);
                if (!bFound)
                {
                    IwAssert.Fails();
                }
                m_deviation = dDeviation;
                m_crvParameter = dCrvParam;
            }
            if (m_pointClass == IwPointClassType.Face)
            {
                IwFace pFace = (IwFace)m_objectUsed;
                // The solution list is borrowed from a pool, and the using declaration returns it
                // when the method exits.
                using var poSolutions = ObjectPool.CheckoutList<IwSolution>(4, out var pSolutions, null);
                pFace.Surface.GlobalPointSolve(pFace.UVDomain, IwSolverOperationType.Intersect, crPoint, pFace.Tolerance, null, IwSolutionRequestedType.Single, pSolutions);
                if (pSolutions.Count != 1)
                {
                    // If the face tolerance does not give exactly one solution, the solve is
                    // repeated with a tolerance a hundred times larger.
                    pFace.Surface.GlobalPointSolve(pFace.UVDomain, IwSolverOperationType.Intersect, crPoint, 100.0 * pFace.Tolerance, null, IwSolutionRequestedType.Single, pSolutions);

                    if (pSolutions.Count != 1)
                    {
                        IwAssert.Fails();
                    }
                }
                // The solution's first two start values are taken as surface u and v.
                m_surfUVParameter = new IwVector2d(pSolutions[0].m_vStart[0], pSolutions[0].m_vStart[1]);

                m_deviation = pSolutions[0].m_vStart.m_dSolutionValue;
            }
        }

        /// <summary>
        /// Returns 0 when no object is attached, and also for Region, Vertexuse, Edgeuse, Curve and
        /// Unknown classes.
        /// </summary>
        public double GetTolerance()
        {
            if (m_objectUsed is null)
            {
                return 0.0;
            }

            return m_pointClass switch
            {
                IwPointClassType.Vertex => ((IwVertex)m_objectUsed).Tolerance,
                IwPointClassType.Edge => ((IwEdge)m_objectUsed).Tolerance,
                IwPointClassType.Face => ((IwFace)m_objectUsed).Tolerance,
                _ => 0.0,
            };
        }

        /// <summary>
        /// lOffset is the index in the solution end where this object's parameters begin. For
        /// example, a face with lOffset 2 takes u from entry 2 and v from entry 3. An object that
        /// is not a vertex, edge or face leaves the struct unchanged.
        /// </summary>
        public void LoadFromIntersection(object cpObject, IwSolutionEnd crSolutionEnd, int lOffset = 0)
        {
            if (cpObject is IwVertex)
            {
                PointClass = IwPointClassType.Vertex;
                ObjectUsed = cpObject;
                Deviation = crSolutionEnd.m_dSolutionValue;
            }

            if (cpObject is IwEdge)
            {
                PointClass = IwPointClassType.Edge;
                ObjectUsed = cpObject;
                Deviation = crSolutionEnd.m_dSolutionValue;
                CrvParameter = crSolutionEnd[lOffset];
            }

            if (cpObject is IwFace)
            {
                PointClass = IwPointClassType.Face;
                ObjectUsed = cpObject;
                Deviation = crSolutionEnd.m_dSolutionValue;
                SurfUVParameter = new IwVector2d(crSolutionEnd[lOffset], crSolutionEnd[1 + lOffset]);
            }
        }

        /// <summary>
        /// Every branch except the last turns the classification into a vertex of the brep. It adds
        /// any new edges and vertices to the optional lists, then returns with the struct
        /// describing that vertex.
        /// </summary>
        public void Merge(IwVector3d sVertexPoint, double dTolerance, List<Edge> pOptNewEdges = null, List<IwVertex> pOptNewVertices = null)
        {
            IwVertex pVertex;
            double dDeviation;

            if (PointClass == IwPointClassType.Vertex)
            {
                pVertex = (IwVertex)ObjectUsed;
                dDeviation = sVertexPoint.DistanceBetween(pVertex.Point);
                // Widens the tolerance so that the point lies within half of it. For example,
                // tolerance 0.01 and deviation 0.008 exceed 0.005, so the tolerance becomes 0.016.
                // The vertex tolerance is only ever raised here, never lowered.
                if (dDeviation > dTolerance / 2)
                {
                    dTolerance = dDeviation * 2;
                }
                if (pVertex.Tolerance < dTolerance)
                {
                    pVertex.Tolerance = dTolerance;
                }
                return;
            }

            if (PointClass == IwPointClassType.Vertexuse)
            {
                IwVertexuse pVertexuse = (IwVertexuse)ObjectUsed;
                dDeviation = sVertexPoint.DistanceBetween(pVertexuse.Vertex.Point);
                if (dDeviation > dTolerance / 2)
                {
                    dTolerance = dDeviation * 2;
                }
                if (pVertexuse.Vertex.Tolerance < dTolerance)
                {
                    pVertexuse.Vertex.Tolerance = dTolerance;
                }
                return;
            }

            // Splits the used edge at CrvParameter. The two resulting edges are reported only when
            // the split succeeds.
            if (PointClass == IwPointClassType.Edgeuse)
            {
                IwEdge pEdge = (ObjectUsed as IwEdgeuse).Edge;
                IwBrep pBrep = pEdge.Brep;
                double dParam = CrvParameter;
                IwEdge pNewEdge0, pNewEdge1;
                IwVertex pNewVertex = null;

                IwStatus stat = pBrep.MakeVertexSplitEdge(pEdge, dParam, out pNewEdge0, out pNewEdge1, out pNewVertex);

                // A failed split that still returns a vertex moves to that vertex's primary vertex
                // use. A failure without a vertex asserts.
                if (stat != IwStatus.Success && pNewVertex != null)
                {
                    m_pointClass = IwPointClassType.Vertexuse;
                    m_objectUsed = pNewVertex.PrimaryVertexuse;
                }
                else if (stat != IwStatus.Success)
                {
                    IwAssert.Fails();
                }
                if (pOptNewEdges != null && stat == IwStatus.Success)
                {
                    pOptNewEdges.Add(pNewEdge0);
                    pOptNewEdges.Add(pNewEdge1);
                }
                if (pOptNewVertices != null && pNewVertex != null)
                {
                    pOptNewVertices.Add(pNewVertex);
                }

                // Whatever the branch above did, the struct ends up as the primary vertex use of
                // the returned vertex. Its tolerance is widened by the same half-tolerance rule
                // and is never below the edge tolerance.
                PointClass = IwPointClassType.Vertexuse;
                ObjectUsed = pNewVertex.PrimaryVertexuse;
                dDeviation = sVertexPoint.DistanceBetween(pNewVertex.Point);
                if (dDeviation > dTolerance / 2)
                {
                    dTolerance = dDeviation * 2;
                }

                pNewVertex.Tolerance = Math.Max(dTolerance, pEdge.Tolerance);
                pNewVertex.UpdateTolerance();
                return;
            }

            // Same split as the edge-use case, but the result is stored as the vertex itself
            // rather than its vertex use.
            if (PointClass == IwPointClassType.Edge)
            {
                IwEdge pEdge = (IwEdge)ObjectUsed;
                IwBrep pBrep = pEdge.Brep;
                double dParam = CrvParameter;
                IwEdge pNewEdge0, pNewEdge1;
                IwVertex pNewVertex = null;

                IwStatus stat = pBrep.MakeVertexSplitEdge(pEdge, dParam, out pNewEdge0, out pNewEdge1, out pNewVertex);

                if (stat != IwStatus.Success && pNewVertex != null)
                {
                    m_pointClass = IwPointClassType.Vertex;
                    m_objectUsed = pNewVertex;
                }
                else if (stat != IwStatus.Success)
                {
                    IwAssert.Fails();
                }
                if (pOptNewEdges != null && stat == IwStatus.Success)
                {
                    pOptNewEdges.Add(pNewEdge0);
                    pOptNewEdges.Add(pNewEdge1);
                }
                if (pOptNewVertices != null && pNewVertex != null)
                {
                    pOptNewVertices.Add(pNewVertex);
                }

                PointClass = IwPointClassType.Vertex;
                ObjectUsed = pNewVertex;
                dDeviation = sVertexPoint.DistanceBetween(pNewVertex.Point);
                if (dDeviation > dTolerance / 2)
                {
                    dTolerance = dDeviation * 2;
                }

                pNewVertex.Tolerance = Math.Max(dTolerance, pEdge.Tolerance);
                pNewVertex.UpdateTolerance();
                return;
            }

            // Inserts the point into the face as a new vertex loop. The deviation rule is not
            // applied here, and the tolerance is simply the larger of the one passed in and the
            // face tolerance.
            if (PointClass == IwPointClassType.Face)
            {
                IwFace pFace = (IwFace)ObjectUsed;
                pFace.Brep.MakeVertexLoop(pFace, sVertexPoint, out IwLoop pLoop, out IwVertex pNewVertex);
                if (pOptNewVertices != null)
                {
                    pOptNewVertices.Add(pNewVertex);
                }
                PointClass = IwPointClassType.Vertex;
                ObjectUsed = pNewVertex;
                pNewVertex.Tolerance = Math.Max(dTolerance, pFace.Tolerance);
                return;
            }

            // Adds a shell vertex inside the region. Its tolerance is at least the brep tolerance.
            if (PointClass == IwPointClassType.Region)
            {
                IwRegion pRegion = (IwRegion)ObjectUsed;
                pRegion.Brep.MakeShellVertex(pRegion, sVertexPoint, out IwShell pShell, out IwVertex pNewVertex);
                if (pOptNewVertices != null)
                {
                    pOptNewVertices.Add(pNewVertex);
                }

                PointClass = IwPointClassType.Vertex;
                ObjectUsed = pNewVertex;
                pNewVertex.Tolerance = Math.Max(dTolerance, pRegion.Brep.Tolerance);

                return;
            }

            // Reached for Unknown, Curve and any other class that Merge cannot turn into a vertex.
            IwAssert.Message("Possible Problem");
            IwAssert.Fails();
            return;
        }

        /// <summary>
        /// The flag is stored only. Combine returns whole structs, so the flag travels with
        /// whichever classification wins.
        /// </summary>
        public void SetIsOnClosedSeam(bool bIsOnClosedSeam)
        {
            m_isOnClosedSeam = bIsOnClosedSeam;
        }

        public bool IsOnClosedSeam()
        {
            return m_isOnClosedSeam;
        }

        public void Dump() { }

        /// <summary>
        /// A Curve draws its whole natural interval with derivatives and marks the stored
        /// parameter. An Edge draws itself and marks the parameter on its curve. Faces, regions and
        /// the other classes draw nothing.
        /// </summary>
        public void Draw()
        {
            switch (m_pointClass)
            {
                case IwPointClassType.Curve:
                    {
                        IwCurve pCurve = m_objectUsed as IwCurve;

                        IwExtent1d dom = pCurve.NaturalInterval;
                        pCurve.DrawWDeriv(dom);
                        pCurve.DrawAt(m_crvParameter, 0);
                    }
                    break;

                case IwPointClassType.Vertex:
                    IwVertex pVertex = (IwVertex)m_objectUsed;
                    pVertex.Draw();
                    break;

                case IwPointClassType.Edge:
                    IwEdge pEdge = (IwEdge)m_objectUsed;
                    pEdge.Draw();
                    pEdge.Curve.DrawAt(m_crvParameter, 0);
                    break;
                default:
                    break;
            }
        }
    }
}
