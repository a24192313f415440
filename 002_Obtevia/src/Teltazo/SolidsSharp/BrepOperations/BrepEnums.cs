/*
 * Option sets for Brep operations: boolean kind, face kind, feature kind, fill, intersection
 * points, interval positions, offsets, point classes, polygon output, sweeps and trimming. None of
 * the members has an explicit value, so each is numbered from zero in declaration order. Inserting
 * or reordering members changes the numbers of the ones after them.
 */
namespace Teltazo.SolidsSharp.BrepOperations {
    public enum IwBooleanOperationType {

        Union,
        Intersection,
        Difference,
        Merge,
        PartialMerge,
        InverseDifference,

    }

    public enum IwFaceDescriptorType {

        StandardFace,
        CornerBlendFace,
        FilletOrBlendFace,

    }

    public enum IwFeatureOperationType {

        CutHoles,
        TrimAway,
        PushPull,
        MakeFeatureOnly,
        TrimOffsetFill,

    }

    public enum IwFillType {

        Linear,
        Blend,
        FillCurves,

    }

    /// <summary>
    /// These members share the IW_IP_ prefix, and IW_IP_UNKNOWN comes first, so it takes the value
    /// zero.
    /// </summary>
    public enum IwIntersectionPointType {

        IW_IP_UNKNOWN,
        IW_IP_CLIPPED_POINT,
        IW_IP_CROSSING,
        IW_IP_TANGENT_POINT,
        IW_IP_TANGENT_CURVE,
        IW_IP_SINGULARITY,
        IW_IP_COINCIDENCE,

    }

    public enum IwIntervalPosition {

        Start,
        Inside,
        End,
        Outside,

    }

    public enum IwOffsetOperationType {

        SolidOffset,
        NonManifoldOffset,
        ShellOffset,
        LocalOperationOffset,
        MachineOffset,

    }

    /// <summary>
    /// Has the same four positions as IwIntervalPosition, but is a separate enum, so converting
    /// between the two needs an explicit cast.
    /// </summary>
    public enum IwPolyIntervalPosition {

        OnStart,
        InsideInterval,
        OnEnd,
        OutsideInterval,
    
    }

    /// <summary>
    /// Unknown comes first, so a default-initialized value of this type reads as Unknown.
    /// </summary>
    public enum IwPolyPointClassType {

        Unknown,
        InRegion,
        OnFace,
        OnEdge,
        OnVertex,
        OnPoint,

    }

    public enum IwPolygonOutputType {

        CreateAPolyBrep,
        Triangles,
        Quadralaterals,
        TriangleStrips,
        TriangleFans,
        StripsOrFans,
        TriangleMesh,
        AllPolygonEdges,
        AllNonPlanarEdges,
        BoundaryEdges,
        BoundaryAndSilhouetteEdges,
        QuadTriMesh,

    }

    public enum IwShapeSweepType {

        Parallel,
        Projected,
        AlongCurve,
        Scaled,

    }

    public enum IwTrimmingType {

        Split,
        RemoveLeft,
        RemoveRight,

    }

}
