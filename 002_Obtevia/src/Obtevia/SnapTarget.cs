/*
 * Three snap targets (a planar face, a linear edge, and a point on a vertex or edge) each pair
 * brep-local data with an instance path and compute global values on demand. Positions go through
 * the leaf-to-world transform and then the geometry table's model-to-global mapping. Each local
 * data class writes its fields in a fixed order that Deserialize reads back in the same order, so
 * the two must change together. GetSnapDistance gives a signed offset along a direction, or null
 * when the target isn't aligned with it. Area scales the stored area by the square of the
 * transform scale.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.Core;
using OblaVio.Transformations;

namespace Obtevia;

public class PlanarFaceSnapTarget : ISnapTarget
{
    /// <summary>
    /// Face data in the leaf's local coordinates: subentity id, a stored position and normal, four
    /// single-precision corner points and an area, all readonly once built.
    /// </summary>
    public sealed class BrepLocalData
    {
        public readonly GeometryTable.SubentId SubentId;
        public readonly IwVector3d Position;
        public readonly IwVector3d Normal;
        public readonly IwVector3f A;
        public readonly IwVector3f B;
        public readonly IwVector3f C;
        public readonly IwVector3f D;
        public readonly double Area;
        public BrepLocalData(GeometryTable.SubentId subentId, IwVector3d position, IwVector3d normal,
            IwVector3f a, IwVector3f b, IwVector3f c, IwVector3f d, double area)
        {
            SubentId = subentId;
            Position = position;
            Normal = normal;
            A = a;
            B = b;
            C = c;
            D = d;
            Area = area;
        }
        public void Serialize(BinaryWriter writer)
        {
            SubentId.Serialize(writer);
            // Position and normal are written with all three components and read back the same
            // way.
            writer.Write(in Position, dimension: 3);
            writer.Write(in Normal, dimension: 3);
            // The corners use the single-precision overload, matching the ReadVector3f calls in
            // Deserialize.
            writer.Write(in A);
            writer.Write(in B);
            writer.Write(in C);
            writer.Write(in D);
            writer.Write(Area);
        }
        public static BrepLocalData Deserialize(BinaryReader reader)
        {
            var subentId = GeometryTable.SubentId.Deserialize(reader);
            var position = reader.ReadVector3d(dimension: 3);
            var normal = reader.ReadVector3d(dimension: 3);
            var a = reader.ReadVector3f();
            var b = reader.ReadVector3f();
            var c = reader.ReadVector3f();
            var d = reader.ReadVector3f();
            var area = reader.ReadDouble();
            return new BrepLocalData(subentId, position, normal, a, b, c, d, area);
        }
    }

    private readonly GeometryTable.InstancePath _instancePath;
    private readonly BrepLocalData _data;

    /// <summary>
    /// Builds a new path on each access; Draw hands it to the draw methods.
    /// </summary>
    public GeometryTable.FullSubentPath FSP => new GeometryTable.FullSubentPath(_instancePath, _data.SubentId);

    public double Area
    {
        get
        {
            var t = _instancePath.LeafToWorld();
            var scale = t.Scale;
            // Area grows with the square of the linear scale: scale 2 and stored area 3 give 12.
            // It is recomputed from the current transform on each read.
            return scale * scale * _data.Area;
        }
    }

    public PlanarFaceSnapTarget(GeometryTable.InstancePath instancePath, BrepLocalData data)
    {
        _instancePath = instancePath;
        _data = data;
    }

    /// <summary>
    /// The face's stored position in global coordinates.
    /// </summary>
    public IwVector3d Center => _instancePath.GeometryTable.PointFromModelToGlobal(_instancePath.LeafToWorld()
        .TransformPoint(_data.Position));

    /// <summary>
    /// The face normal in global coordinates, unit length.
    /// </summary>
    public IwVector3d GlobalNormal
    {
        get
        {
            // The normal is transformed as a vector, so translation has no effect; Normalize
            // restores unit length after any scaling.
            var toGlobal = _instancePath.LeafToWorld().ConcatenateBefore(_instancePath.GeometryTable.GetModelToGlobalTransform());
            return toGlobal.TransformVector(_data.Normal).Normalize();
        }
    }

    /// <summary>
    /// The signed distance of the face plane from the base point along the direction; only a
    /// face whose normal is parallel (or opposite) to the direction within the angular tolerance
    /// has one.
    /// </summary>
    public double? GetSnapDistance(IwVector3d basePoint, IwVector3d direction, double angularTolDegrees = 0.01)
    {
        // A unit normal's dot with the direction is the cosine of the angle between them, which is
        // only an angle test if the direction is unit length. For 0.01° the bound is about
        // 0.99999998, and Abs lets both parallel and opposite normals pass.
        var cosTol = Math.Cos(angularTolDegrees * Math.PI / 180.0);
        if (Math.Abs(GlobalNormal.Dot(direction)) < cosTol)
            return null;
        // Any point on the plane gives the same dot along its normal, so the stored position
        // works. With the center at (0,0,5), the base at the origin and direction (0,0,1) the
        // result is 5; with (0,0,-1) it is -5.
        return (Center - basePoint).Dot(direction);
    }

    /// <summary>
    /// The caller must pass a span of at least four slots. The combined transform is built once and
    /// applied to all four corners, and the first four slots are returned.
    /// </summary>
    public Span<IwVector3d> GetOutlines(Span<IwVector3d> points)
    {
        var t = _instancePath.LeafToWorld();
        var modelToGlobal = _instancePath.GeometryTable.GetModelToGlobalTransform();
        var leafToGlobal = t.ConcatenateBefore(modelToGlobal);
        points[0] = leafToGlobal.TransformPoint(_data.A.GetVector3d());
        points[1] = leafToGlobal.TransformPoint(_data.B.GetVector3d());
        points[2] = leafToGlobal.TransformPoint(_data.C.GetVector3d());
        points[3] = leafToGlobal.TransformPoint(_data.D.GetVector3d());
        return points[0..4];
    }

    public Task Draw(ISnapDrawMethods drawMethods)
    {
        return drawMethods.DrawFsp(FSP);
    }
}

public class LinearEdgeSnapTarget : ISnapTarget
{
    /// <summary>
    /// Edge data in the leaf's local coordinates: subentity id, two endpoints and an area.
    /// </summary>
    public sealed class BrepLocalData
    {
        public readonly GeometryTable.SubentId SubentId;
        public readonly IwVector3d Start;
        public readonly IwVector3d End;
        public readonly double Area;
        public BrepLocalData(GeometryTable.SubentId subentId, IwVector3d start, IwVector3d end, double area)
        {
            SubentId = subentId;
            Start = start;
            End = end;
            Area = area;
        }
        public void Serialize(BinaryWriter writer)
        {
            SubentId.Serialize(writer);
            writer.Write(in Start, dimension: 3);
            writer.Write(in End, dimension: 3);
            writer.Write(Area);
        }
        public static BrepLocalData Deserialize(BinaryReader reader)
        {
            var subentId = GeometryTable.SubentId.Deserialize(reader);
            var start = reader.ReadVector3d(dimension: 3);
            var end = reader.ReadVector3d(dimension: 3);
            var area = reader.ReadDouble();
            return new BrepLocalData(subentId, start, end, area);
        }
    }
    private readonly GeometryTable.InstancePath _instancePath;
    private readonly BrepLocalData _data;

    public GeometryTable.FullSubentPath FSP => new GeometryTable.FullSubentPath(_instancePath, _data.SubentId);

    public double Area
    {
        get
        {
            var t = _instancePath.LeafToWorld();
            var scale = t.Scale;
            return scale * scale * _data.Area;
        }
    }

    public LinearEdgeSnapTarget(GeometryTable.InstancePath instancePath, BrepLocalData data)
    {
        _instancePath = instancePath;
        _data = data;
    }

    /// <summary>
    /// The middle of the edge in global coordinates.
    /// </summary>
    public IwVector3d Center
    {
        get
        {
            // Each endpoint is transformed to global coordinates first, and then the two are
            // averaged.
            var t = _instancePath.LeafToWorld();
            var start = _instancePath.GeometryTable.PointFromModelToGlobal(t.TransformPoint(_data.Start));
            var end = _instancePath.GeometryTable.PointFromModelToGlobal(t.TransformPoint(_data.End));
            return (start + end) * 0.5;
        }
    }

    /// <summary>
    /// The signed distance of the edge from the base point along the direction; only an edge
    /// perpendicular to the direction within the angular tolerance (so that all its points lie
    /// at one distance) has one.
    /// </summary>
    public double? GetSnapDistance(IwVector3d basePoint, IwVector3d direction, double angularTolDegrees = 0.01)
    {
        // GetOutlines fills these two stack slots with the global endpoints.
        Span<IwVector3d> points = stackalloc IwVector3d[2];
        GetOutlines(points);
        var edgeVector = points[1] - points[0];
        var length = edgeVector.Length();
        // A zero-length edge is treated as a point, so it always returns a distance and never
        // null.
        if (length <= 0.0)
            return (points[0] - basePoint).Dot(direction);
        // The edge's component along the direction divided by its length is the sine of its tilt
        // away from perpendicular. An edge of length 10 along x with direction z gives 0 and
        // passes. A 1° tilt gives about 0.0175, which is above sin(0.01°) ≈ 0.000175, so the
        // method returns null.
        var sinTol = Math.Sin(angularTolDegrees * Math.PI / 180.0);
        if (Math.Abs(edgeVector.Dot(direction)) / length > sinTol)
            return null;
        // Every point of a perpendicular edge lies at the same distance, so the midpoint stands
        // for all of them.
        return (Center - basePoint).Dot(direction);
    }

    /// <summary>
    /// The caller must pass a span of at least two slots.
    /// </summary>
    public Span<IwVector3d> GetOutlines(Span<IwVector3d> points)
    {
        var t = _instancePath.LeafToWorld();
        points[0] = _instancePath.GeometryTable.PointFromModelToGlobal(t.TransformPoint(_data.Start));
        points[1] = _instancePath.GeometryTable.PointFromModelToGlobal(t.TransformPoint(_data.End));
        return points[0..2];
    }

    public Task Draw(ISnapDrawMethods drawMethods)
    {
        var t = _instancePath.LeafToWorld();
        // The endpoints are only leaf-to-world transformed here and are handed over with the
        // geometry table, unlike GetOutlines, which maps them all the way to global coordinates.
        drawMethods.DrawLine(t.TransformPoint(_data.Start), t.TransformPoint(_data.End),
            _instancePath.GeometryTable);
        return Task.CompletedTask;
    }
}

public class PointOnEdgeSnapTarget : ISnapTarget
{
    /// <summary>
    /// Point data in the leaf's local coordinates: the subentity id of a vertex or edge, a position
    /// and an area.
    /// </summary>
    public sealed class BrepLocalData
    {
        public readonly GeometryTable.SubentId SubentId;
        public readonly IwVector3d Position;
        public readonly double Area;
        public BrepLocalData(GeometryTable.SubentId subentId, IwVector3d position, double area)
        {
            SubentId = subentId;
            Position = position;
            Area = area;
        }
        public void Serialize(BinaryWriter writer)
        {
            SubentId.Serialize(writer);
            writer.Write(in Position, dimension: 3);
            writer.Write(Area);
        }
        public static BrepLocalData Deserialize(BinaryReader reader)
        {
            var subentId = GeometryTable.SubentId.Deserialize(reader);
            var position = reader.ReadVector3d(dimension: 3);
            var area = reader.ReadDouble();
            return new BrepLocalData(subentId, position, area);
        }
    }
    private readonly GeometryTable.InstancePath _instancePath;
    private readonly BrepLocalData _data;

    public GeometryTable.FullSubentPath FSP => new GeometryTable.FullSubentPath(_instancePath, _data.SubentId);

    public double Area
    {
        get
        {
            var t = _instancePath.LeafToWorld();
            var scale = t.Scale;
            return scale * scale * _data.Area;
        }
    }

    public IwVector3d Center => _instancePath.GeometryTable.PointFromModelToGlobal(_instancePath.LeafToWorld()
        .TransformPoint(_data.Position));

    /// <summary>
    /// A point has a distance along every direction: its signed offset from the base point.
    /// </summary>
    public double? GetSnapDistance(IwVector3d basePoint, IwVector3d direction, double angularTolDegrees = 0.01)
    {
        // There is no alignment test, so the tolerance argument has no effect here.
        return (Center - basePoint).Dot(direction);
    }

    public PointOnEdgeSnapTarget(GeometryTable.InstancePath instancePath, BrepLocalData data)
    {
        // Subentities other than vertices and edges are rejected before any field is set.
        if (data.SubentId.Type is not (GeometryTable.SubentId.EType.Vertex or GeometryTable.SubentId.EType.Edge))
            throw new ArgumentException("Inconsistent arguments.");
        _instancePath = instancePath;
        _data = data;
    }

    /// <summary>
    /// The caller must pass a span of at least one slot.
    /// </summary>
    public Span<IwVector3d> GetOutlines(Span<IwVector3d> points)
    {
        var t = _instancePath.LeafToWorld();
        points[0] = _instancePath.GeometryTable.PointFromModelToGlobal(t.TransformPoint(_data.Position));
        return points[0..1];
    }

    public Task Draw(ISnapDrawMethods drawMethods)
    {
        // As with the edge, the point is drawn in leaf-to-world coordinates together with the
        // geometry table, and a completed task is returned.
        drawMethods.DrawPoint(_instancePath.LeafToWorld().TransformPoint(_data.Position),
            _instancePath.GeometryTable);
        return Task.CompletedTask;
    }
}
