// Stand-in for the Revit API (Autodesk.Revit.DB): BRepBuilder collects faces, loops, edges and co-edges and
// assembles them into a Solid whose faces and edges can be queried. Only the members that the geometry
// translation calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Revit's BRepType also has a Void member. This stub offers only OpenShell and Solid.
    /// </summary>
    public enum BRepType
    {
        OpenShell,
        Solid,
    }

    /// <summary>The id of a face, loop, edge or co-edge added to a BRepBuilder.</summary>
    public class BRepBuilderGeometryId
    {
        internal BRepBuilderGeometryId(int id)
        {
            Id = id;
        }

        internal int Id { get; }
    }

    public class BRepBuilderEdgeGeometry
    {
        private BRepBuilderEdgeGeometry(Curve curve)
        {
            Curve = curve;
        }

        internal Curve Curve { get; }

        public static BRepBuilderEdgeGeometry Create(XYZ startPoint, XYZ endPoint) =>
            new BRepBuilderEdgeGeometry(Line.CreateBound(startPoint, endPoint));

        public static BRepBuilderEdgeGeometry Create(Curve edgeCurve) => new BRepBuilderEdgeGeometry(edgeCurve);
    }

    public class BRepBuilderSurfaceGeometry
    {
        private BRepBuilderSurfaceGeometry(Surface surface, BoundingBoxUV box)
        {
            Surface = surface;
            Box = box;
        }

        internal Surface Surface { get; }
        internal BoundingBoxUV Box { get; }

        public static BRepBuilderSurfaceGeometry Create(Surface surface, BoundingBoxUV surfaceEnvelope) =>
            new BRepBuilderSurfaceGeometry(surface, surfaceEnvelope);

        /// <summary>A NURBS surface; with reverse set its normal is turned round (u and v exchanged).</summary>
        public static BRepBuilderSurfaceGeometry CreateNURBSSurface(int degreeU, int degreeV, IList<double> knotsU,
            IList<double> knotsV, IList<XYZ> controlPoints, IList<double> weights, bool reverseOrientation,
            BoundingBoxUV surfaceEnvelope)
        {
            var surface = new NurbsSurface(degreeU, degreeV, knotsU, knotsV, controlPoints, weights);
            return new BRepBuilderSurfaceGeometry(reverseOrientation ? surface.Transposed() : surface, surfaceEnvelope);
        }

        public static BRepBuilderSurfaceGeometry CreateNURBSSurface(int degreeU, int degreeV, IList<double> knotsU,
            IList<double> knotsV, IList<XYZ> controlPoints, bool reverseOrientation, BoundingBoxUV surfaceEnvelope) =>
            CreateNURBSSurface(degreeU, degreeV, knotsU, knotsV, controlPoints, null, reverseOrientation, surfaceEnvelope);
    }

    /// <summary>
    /// Builds a Solid (closed: every edge bounds two faces, once in each direction) or an open shell from faces,
    /// their loops of co-edges and the edges the co-edges use. A face flipped against its surface has its normal
    /// reversed; a co-edge flipped runs against its edge's curve. Each loop must be a connected chain.
    /// </summary>
    public class BRepBuilder
    {
        private const double ShortEdgeTolerance = 1.0 / 256;

        private readonly BRepType m_type;
        private bool m_allowShortEdges;
        private int m_nextId;
        private readonly Dictionary<int, FaceData> m_faces = new Dictionary<int, FaceData>();
        private readonly Dictionary<int, LoopData> m_loops = new Dictionary<int, LoopData>();
        private readonly Dictionary<int, Edge> m_edges = new Dictionary<int, Edge>();
        private Solid m_result;

        private class FaceData
        {
            public Face Face;
            public List<LoopData> Loops = new List<LoopData>();
            public bool Finished;
        }

        private class LoopData
        {
            public FaceData Face;
            public List<(Edge edge, bool flipped)> CoEdges = new List<(Edge, bool)>();
            public bool Finished;
        }

        public BRepBuilder(BRepType bRepType)
        {
            m_type = bRepType;
        }

        /// <summary>Lets edges shorter than Revit's short-curve tolerance (1/256 ft) in.</summary>
        public void SetAllowShortEdges() => m_allowShortEdges = true;

        public BRepBuilderGeometryId AddFace(BRepBuilderSurfaceGeometry surfaceGeometry, bool flipped)
        {
            CheckOpen();
            var face = Face.Create(surfaceGeometry.Surface, flipped);
            if (surfaceGeometry.Box != null)
            {
                face.SetParameterBox(surfaceGeometry.Box);
            }
            int id = ++m_nextId;
            m_faces[id] = new FaceData { Face = face };
            return new BRepBuilderGeometryId(id);
        }

        public void SetFaceMaterialId(BRepBuilderGeometryId faceId, ElementId materialId) => GetFace(faceId).Face.MaterialElementId = materialId;

        public BRepBuilderGeometryId AddLoop(BRepBuilderGeometryId faceId)
        {
            var face = GetFace(faceId);
            if (face.Finished)
            {
                throw new InvalidOperationException("The face is already finished.");
            }
            var loop = new LoopData { Face = face };
            face.Loops.Add(loop);
            int id = ++m_nextId;
            m_loops[id] = loop;
            return new BRepBuilderGeometryId(id);
        }

        public BRepBuilderGeometryId AddEdge(BRepBuilderEdgeGeometry edgeGeometry)
        {
            CheckOpen();
            if (!m_allowShortEdges && edgeGeometry.Curve.Length < ShortEdgeTolerance)
            {
                throw new ArgumentException("The edge is shorter than the short-curve tolerance.");
            }
            int id = ++m_nextId;
            m_edges[id] = new Edge(edgeGeometry.Curve);
            return new BRepBuilderGeometryId(id);
        }

        public BRepBuilderGeometryId AddCoEdge(BRepBuilderGeometryId loopId, BRepBuilderGeometryId edgeId, bool flipped)
        {
            var loop = GetLoop(loopId);
            if (loop.Finished)
            {
                throw new InvalidOperationException("The loop is already finished.");
            }
            if (!m_edges.TryGetValue(edgeId.Id, out var edge))
            {
                throw new ArgumentException("Unknown edge id.");
            }
            loop.CoEdges.Add((edge, flipped));
            return new BRepBuilderGeometryId(++m_nextId);
        }

        /// <summary>Checks that each co-edge starts where the one before it ends, the last closing on the first.</summary>
        public void FinishLoop(BRepBuilderGeometryId loopId)
        {
            var loop = GetLoop(loopId);
            if (loop.CoEdges.Count == 0)
            {
                throw new InvalidOperationException("A loop needs at least one co-edge.");
            }
            for (int i = 0; i < loop.CoEdges.Count; i++)
            {
                XYZ end = End(loop.CoEdges[i], 1), next = End(loop.CoEdges[(i + 1) % loop.CoEdges.Count], 0);
                if (end.DistanceTo(next) > 1e-6 * (1 + Math.Max(end.Length, next.Length)))
                {
                    throw new InvalidOperationException($"The loop is not connected: a co-edge ends at {end}, the next starts at {next}.");
                }
            }
            loop.Finished = true;
        }

        public void FinishFace(BRepBuilderGeometryId faceId)
        {
            var face = GetFace(faceId);
            if (face.Loops.Any(l => !l.Finished))
            {
                throw new InvalidOperationException("The face has unfinished loops.");
            }
            face.Finished = true;
        }

        /// <summary>Assembles the solid; for BRepType.Solid each edge must be used twice, once in each direction.</summary>
        public void Finish()
        {
            CheckOpen();
            if (m_faces.Values.Any(f => !f.Finished))
            {
                throw new InvalidOperationException("Not every face is finished.");
            }
            var uses = m_loops.Values.SelectMany(l => l.CoEdges).GroupBy(c => c.edge).ToDictionary(g => g.Key, g => g.ToList());
            foreach (var (edge, edgeUses) in uses)
            {
                bool closed = edgeUses.Count == 2 && edgeUses[0].flipped != edgeUses[1].flipped;
                if ((m_type == BRepType.Solid && !closed) || edgeUses.Count > 2)
                {
                    throw new InvalidOperationException($"The edge from {edge.AsCurve().GetEndPoint(0)} is used {edgeUses.Count} times; a closed solid uses each edge twice, once in each direction.");
                }
            }
            foreach (var data in m_faces.Values)
            {
                foreach (var loop in data.Loops)
                {
                    foreach (var (edge, flipped) in loop.CoEdges)
                    {
                        edge.AddUse(data.Face, flipped);
                    }
                }
                data.Face.EdgeLoops = new EdgeArrayArray(data.Loops.Select(l => new EdgeArray(l.CoEdges.Select(c => c.edge))));
            }
            m_result = new Solid(m_faces.Values.Select(f => f.Face), uses.Keys);
        }

        public Solid GetResult() => m_result ?? throw new InvalidOperationException("Finish has not completed.");

        private static XYZ End((Edge edge, bool flipped) coEdge, int index) => coEdge.edge.AsCurve().GetEndPoint(coEdge.flipped ? 1 - index : index);

        private void CheckOpen()
        {
            if (m_result != null)
            {
                throw new InvalidOperationException("The builder is already finished.");
            }
        }

        private FaceData GetFace(BRepBuilderGeometryId id) =>
            m_faces.TryGetValue(id.Id, out var face) ? face : throw new ArgumentException("Unknown face id.");

        private LoopData GetLoop(BRepBuilderGeometryId id) =>
            m_loops.TryGetValue(id.Id, out var loop) ? loop : throw new ArgumentException("Unknown loop id.");
    }
}
